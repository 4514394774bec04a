    /*
     * Collects recommendation-slot requests by position for one second, sends them as one HTTP
     * query, parses each returned slot into a RecommendInfo kept under an MD5 key, and launches
     * the recommended game on click. GetRecommendGame queues callbacks in _recommend_index and
     * starts a single timer. When the timer fires, the callbacks move to _recommend_index_back and
     * GetRecommendList fetches all queued positions. ParseData2, ParseData and ParseRecommendData
     * then store each slot and hand it to the batch callback. GetRecommendGameByKey and
     * ClickRecommendGame read only the stored _recommendCfg, so a slot can be clicked only after
     * its position has come back from a request.
     */
    using System.Collections.Generic;
using SimpleJson;
using SDK.Scripts.Utils;
using SDK.Scripts.Plat;
using SDK.Scripts.Module;
using static SDK.Scripts.App.GameSDK;
using SDK.Scripts.App;


namespace FrameWork.Scripts.Module
{
    public class GFW_GameItemMgr : BaseModule
    {
        /// <summary>
        /// 推荐位信息结构
        /// </summary>
        public struct IconInfo
        {
            public string icon;
            public int iconType; //0 文本 1 图片
            public int pos;
            /// <summary>
            /// Runs only when an argument is passed: `new IconInfo()` is the struct's default
            /// value, so icon is null and iconType and pos are 0, not 1.
            /// </summary>
            public IconInfo(string a = "")
            {
                icon = a;
                iconType = 1;
                pos = 1;
            }
        }

        /// <summary>
        /// 推荐注册
        /// </summary>
        public struct GameInfo
        {
            public int gameId;
            public int gameType;
            public string downloadUrl;
            public int newVersion;
            public JsonObject extend;
            /// <summary>
            /// As with IconInfo, `new GameInfo()` skips this constructor, giving gameType 0,
            /// newVersion 0 and a null downloadUrl.
            /// </summary>
            public GameInfo(int id=0)
            {
                gameId = id;
                gameType = 1;
                downloadUrl = "";
                newVersion = -1;
                extend = null;
            }

        }
        /// <summary>
        /// 存储推荐数据
        /// </summary>
        public struct RecommendInfo
        {
            public string key;
            public IconInfo iconInfo;
            public GameInfo gameInfo;
            /// <summary>
            /// iconInfo and gameInfo are filled with default values here, so the defaults written
            /// in their constructors do not apply; `new RecommendInfo()` likewise leaves key null.
            /// </summary>
            public RecommendInfo(string k="")
            {
                key = k;
                iconInfo = new IconInfo();
                gameInfo = new GameInfo();
            }
        }
		// 必须大于 0
        private Dictionary<int, GetRecommendFunc> _recommend_index;
        /// <summary>
        /// Callbacks of batches already sent, by position, waiting for that position's reply; an
        /// entry is removed once it has been called.
        /// </summary>
        private Dictionary<int, GetRecommendFunc> _recommend_index_back;
        /// <summary>
        /// Pending batch timer; null means no batch is open, so the next GetRecommendGame starts
        /// one.
        /// </summary>
        private System.Timers.Timer _recommend_time;
        /// <summary>
        /// A failed request calls back with only ret false, so index keeps its default of -1; the
        /// batch then tells each of its callers still waiting, at that caller's position.
        /// </summary>
        public delegate void GetRecommendFunc(bool ret, RecommendInfo recommendInfo = new RecommendInfo(), int index = -1);
        //转换成字典
        private Dictionary<string, RecommendInfo> _recommendCfg;
        public GFW_GameItemMgr()
        {
            _recommend_time = null;
            _recommend_index = new Dictionary<int, GetRecommendFunc>();
            _recommend_index_back = new Dictionary<int, GetRecommendFunc>();
            _recommendCfg = new Dictionary<string, RecommendInfo>();
        }

        /// <summary>
        /// 清理缓存数据
        /// </summary>
        public void ClearData()
        {
            _recommend_time = null;
            if (null != _recommend_index)
            {
                _recommend_index.Clear();
            }
            if (null != _recommend_index_back)
            {
                _recommend_index_back.Clear();
            }
            // Stored slots are removed too, so ClickRecommendGame finds nothing until positions
            // are requested again.
            if (null != _recommendCfg)
            { 
                _recommendCfg.Clear();
            }
        }

        /// <summary>
        /// 点击推荐进行跳转
        /// </summary>
        /// <param name="key"></param>
        /// <param name="cb"></param>
        public void ClickRecommendGame(string key, GetRecommendFunc cb = null)
        {
            // The lookup returns a RecommendInfo with a null key when the key is unknown, and
            // slots parsed from null data also carry a null key, so both cases end in the
            // not-found log.
            RecommendInfo item = GetRecommendGameByKey(key);
            if (!string.IsNullOrEmpty(item.key))
            {
                GameInfo gameInfo = item.gameInfo;
                JsonObject extend = gameInfo.extend;
                // The launch path depends on gameType, read from the server's mAppType; types
                // other than 4 and 3 only log.
                if (gameInfo.gameType == 4)//h5
                {
                    JsonObject dic = new JsonObject();
                    dic["gameId"] = gameInfo.gameId;
                    dic["fromGameId"] = GamePlat.GameId;
                    dic["isHost"] = 1;
                    // Each extend field falls back to a fixed default when absent; gameEngine and
                    // h5Type are parsed as ints.
                    dic["gameEngine"] = extend.ContainsKey("gameEngine") ? Util.string2int(extend["gameEngine"].ToString()) : 6;
                    dic["gameSrcPath"] = extend.ContainsKey("gameSrcPath") ? extend["gameSrcPath"] : string.Empty;
                    dic["orientation"] = extend.ContainsKey("orientation") ? extend["orientation"] : "portrait";
                    dic["h5Type"] = extend.ContainsKey("h5Type") ? Util.string2int(extend["h5Type"].ToString()) : 3;
                    // The page URL is downloadUrl, then newVersion, then index.html: downloadUrl
                    // "base" with newVersion 7 gives "base/7/index.html".
                    dic["h5GameUrl"] = gameInfo.downloadUrl + "/" + gameInfo.newVersion.ToString() + "/index.html";
                    Debuger.Log("游戏进入：" + SimpleJson.SimpleJson.SerializeObject(dic));
                    GamePlat.DoAction(platActionID.actionBuiltGame, SimpleJson.SimpleJson.SerializeObject(dic));
                }
                else if (gameInfo.gameType == 3)//ysdk
                {
                    //登录
                    JsonObject dic = new JsonObject();
                    dic["os"] = gameInfo.gameType == 4 ? 2: 1;
                    dic["packageName"] = extend.ContainsKey("packageName") ? extend["packageName"] : string.Empty;
                    dic["defaultActivity"] = extend.ContainsKey("activity") ? extend["activity"] : string.Empty;
                    dic["scheme"] = extend.ContainsKey("scheme") ? extend["scheme"] : string.Empty;
                    // Only the fields set above are passed to the platform login action; the game
                    // id is not included.
                    GamePlat.DoAction(platActionID.eventPlatLoginByYSDK, SimpleJson.SimpleJson.SerializeObject(dic));

                }
                else
                {
                    Debuger.Log(string.Format("不支持的推荐游戏类型 = {0}",gameInfo.gameType));
                }
            }
            else
            { 
                Debuger.Log("推荐游戏不存在");
            }
        }

        /// <summary>
        /// 通过唯一key查询推荐游戏信息
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public RecommendInfo GetRecommendGameByKey(string key)
        {
            RecommendInfo reInfo;
            // A null key is checked first because Dictionary.TryGetValue throws
            // ArgumentNullException on null.
            if (key == null || !_recommendCfg.TryGetValue(key, out reInfo))
            {
                reInfo = new RecommendInfo();
            }
            return reInfo;
        }

        /// <summary>
        /// 获取详情数据 合并请求的时间 1000ms
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="cb"></param>
        public void GetRecommendGame(int pos, GetRecommendFunc cb)
        {
            // Positions must be positive; this also keeps -1, the failure index, from ever being a
            // key in the callback dictionaries.
            if (pos <= 0)
            {
                Debuger.LogWarning("位置不能<=0");
                return;
            }

            // A position requested twice before the pending batch is sent tells both callers.
            GetRecommendFunc waiting;
            _recommend_index.TryGetValue(pos, out waiting);
            // Adding to a null delegate gives cb itself, and a second call for the same position
            // combines both. Example: calls for 3 with a, 5 with b, then 3 with c give {3: a+c, 5:
            // b}.
            _recommend_index[pos] = waiting + cb;

            // Only the first call in a window starts the timer; later calls join that batch, so
            // one request goes out about 1000 ms after the first call.
            if (null == _recommend_time)
            {
                _recommend_time = Timer.SetTimeOut(() => 
                {
                    string pos_info = string.Empty;
                    // The snapshot keeps this batch's positions and delegates for the failure
                    // path, since _recommend_index is cleared right after the request is started.
                    Dictionary<int, GetRecommendFunc> batch = new Dictionary<int, GetRecommendFunc>(_recommend_index);
                    foreach (KeyValuePair<int, GetRecommendFunc> e in _recommend_index)
                    {
                        // For the example above, pos_info becomes "3|5|", with a trailing
                        // separator, and is sent as the position parameter.
                        pos_info += e.Key + "|";
                        //请求返回的回调列表 (a newer request replaces a callback still waiting from an earlier batch)
                        _recommend_index_back[e.Key] = e.Value;
                    }

                    Debuger.Log(string.Format("批量请求 = {0}",pos_info));
                    GetRecommendList((ret, obj, index) =>
                    {
                        // On failure each position of this batch is told, but only if
                        // _recommend_index_back still holds this batch's delegate; a later batch
                        // that replaced it keeps its own callback.
                        if (index == -1)
                        {
                            foreach (KeyValuePair<int, GetRecommendFunc> e in batch)
                            {
                                GetRecommendFunc failed;
                                if (_recommend_index_back.TryGetValue(e.Key, out failed) && failed == e.Value)
                                {
                                    _recommend_index_back.Remove(e.Key);
                                    if (null != failed)
                                    {
                                        failed(ret, obj, e.Key);
                                    }
                                }
                            }
                        }
                        // A successful slot reply calls and removes the waiting callbacks for its
                        // position; positions absent from the reply stay waiting until a later
                        // batch replaces them.
                        if (_recommend_index_back.ContainsKey(index))
                        {
                            GetRecommendFunc grf = _recommend_index_back[index];
                            if (null != grf)
                            {
                                grf(ret, obj, index);
                                grf = null;
                                _recommend_index_back.Remove(index);
                            }
                        } 

						
                    }, pos_info);

                    //清理记录
                    _recommend_index.Clear();
                    // Clearing the queue and timer here reopens batching: the next
                    // GetRecommendGame starts a fresh window even while this request is still in
                    // flight.
                    _recommend_time = null;
                }, 1000);
            }

        }
        /// <summary>
        /// 每次尽量拉取配置项中所有的推荐位信息
        /// </summary>
        /// <param name="cb"></param>
        /// <param name="pos"></param>
        private void GetRecommendList(GetRecommendFunc cb, string pos)
        {
            string url = GamePlat.GetUrlByBaseInfo("recommendGame");
            // position takes the pipe-separated list, so one request asks for every queued slot.
            url = string.Format("{0}&position={1}&interfaceVer=1", url, pos);
            HttpClient.Request(url, "", (HttpClient.WebData data) =>
            {
                if (data.isSuccess)
                {
                    Debuger.Log("请求推荐游戏配置成功");
                    Debuger.Log(data.msg);
                    JsonObject jd = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(data.msg);
                    // Success needs both a transport success and ret equal to 1 in the body;
                    // either failure calls cb(false), which reaches the batch callback with index
                    // -1.
                    if (jd.ContainsKey("ret") && Util.string2int(jd["ret"].ToString()) == 1)
                    {
                        ParseData2(jd, cb);
                    }
                    else
                    {
                        Debuger.Log("获取游戏推荐配置失败");
                        cb(false);
                    }
                }
                else
                {
                    Debuger.Log("请求推荐游戏配置失败");
                    cb(false);
                }
            }, "GET", true, 10);
        }

        /// <summary>
        /// 解析批量推荐位信息
        /// </summary>
        /// <param name="data"></param>
        private void ParseData2(JsonObject data, GetRecommendFunc cb = null)
        {
            if (data.ContainsKey("data2"))
            {
                // Each key of data2 is a position as text and its value is that slot's object;
                // string2int turns the key back into the int index the waiting callback is stored
                // under.
                foreach (KeyValuePair<string, object> item in (JsonObject)data["data2"])
                {
                    ParseData((JsonObject)item.Value, Util.string2int(item.Key),cb);
                }
            }
            else
            { 
                Debuger.Log("");
            }
        }

        /// <summary>
        /// 格式化推荐位单项信息
        /// </summary>
        /// <param name="data"></param>
        /// <param name="pos"></param>
        private void ParseData(JsonObject data,int pos, GetRecommendFunc cb)
        {
            // The slot is stored before the callback runs, so the callback can already look it up
            // by reInfo.key.
            RecommendInfo reInfo = ParseRecommendData(data,pos);
            //回调数据
            if (cb != null)
            {
                cb(true,reInfo,pos);
            }
        }

        /// <summary>
        /// 解析数据 并存储
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private RecommendInfo ParseRecommendData(JsonObject data,int pos)
        {
            //唯一索引
            string key = MD5.GetMD5(pos + "_" + pos + "_" + pos);
            // The key depends only on the position: position 3 hashes "3_3_3", so a newer reply
            // for a position overwrites the stored slot.
            RecommendInfo reInfo;
            reInfo = new RecommendInfo();
            // With null data the stored entry keeps default fields, including a null key, while
            // the dictionary key is still the hash.
            if (data != null)
            { 
                //位置信息构造
                IconInfo iconInfo = new IconInfo();
				iconInfo.icon = data["icon"].ToString();
                iconInfo.iconType = Util.string2int(data["iconType"].ToString());
                iconInfo.pos = pos;
                //游戏信息构造
                GameInfo gameInfo = new GameInfo();
				gameInfo.gameId = Util.string2int(data["gameId"].ToString());
                gameInfo.gameType = Util.string2int(data["mAppType"].ToString());
                gameInfo.downloadUrl = data["downloadUrl"].ToString();
                gameInfo.newVersion = Util.string2int(data["newVersion"].ToString());
                // extend arrives as text and is parsed into its own JsonObject; ClickRecommendGame
                // reads launch parameters from it.
                gameInfo.extend = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(data["extend"].ToString());
                reInfo.key = key;
                reInfo.iconInfo = iconInfo;
                reInfo.gameInfo = gameInfo;
            }
            //构建索引
            //构造推荐结构体
            _recommendCfg[key] = reInfo;
            return reInfo;
        }
    }
}

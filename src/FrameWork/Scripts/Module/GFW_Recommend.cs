/*
 * Asks a recommendation service for an item id and keeps the last answer in itemId, which callers
 * read through GetItemId and IdHanRecomId.
 */
using System;
using System.Text;
using SimpleJson;
using SDK.Scripts.Utils;
using SDK.Scripts.Plat;
using SDK.Scripts.Module;
using static SDK.Scripts.App.GameSDK;

namespace FrameWork.Scripts.Module
{
	public class GFW_Recommend:BaseModule
	{
		#region 推荐
        /// <summary>
        /// Stays 0 until a reply sets it, and is reset to 0 whenever a reply is not a ret 1 answer
        /// with an item.
        /// </summary>
        private int itemId;

        public void ReqRecomd()
        {
            ReqRecommend();
        }

        public bool IdHanRecomId()
        {
            // True only for the three ids listed; since itemId is 0 before any reply, it is false
            // until a request has succeeded.
            if (itemId == 958 || itemId == 959 || itemId == 988)
            {
                return true;
            }
            return false;
        }

        public int GetItemId()
        {
            return this.itemId;
        }

        public GFW_Recommend()
        {
        }

        private void ReqRecommend()
        {
			// The query string comes from the platform and is appended as is after paySceneId.
			string sQuery = GamePlat.DoAction(platActionID.actionGet_WebCommomUrlStr, string.Empty);
            StringBuilder sbUrl = new StringBuilder("http://www.recommend-service.example/pay/common/getRecomItem");
            sbUrl.Append("?");
            sbUrl.Append("paySceneId=");
            sbUrl.Append("600000");
            sbUrl.Append("&");
            sbUrl.Append(sQuery);

                sbUrl.Append("&extra=");
                sbUrl.Append("600000");

            // The reply is handled asynchronously, so itemId keeps its earlier value until this
            // callback runs.
            HttpClient.Request(sbUrl.ToString(), "", (HttpClient.WebData data) =>
            {
                //状态
                // A reply that fails to parse leaves itemId at 0, not at the previous reply's id.
                this.itemId = 0;
                if (data.isSuccess)
                {
                    if (string.IsNullOrEmpty(data.msg))
                    {
                        this.itemId = 0;
                    }
                    object jd = null;
                    // An empty or unparseable body fails TryDeserializeObject and ends at 0.
                    if (SimpleJson.SimpleJson.TryDeserializeObject(data.msg, out jd))
                    {
                        JsonObject json = (JsonObject)jd;
                        int ret = Int32.Parse(json["ret"].ToString());
                        if (ret != 1)
                        {
                            this.itemId = 0;
                        }
                        else
                        {
                            // The item value is turned to text and parsed again; a null result
                            // leaves itemId at 0.
                            JsonObject itemRoot = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(json["item"].ToString());

                            if (itemRoot != null)
                            {
                                this.itemId = Int32.Parse(itemRoot["itemId"].ToString());
                            }
                            else
                            {
                                this.itemId = 0;
                            }
                        }
                    }
                    else
                    {
                        this.itemId = 0;
                    }
                }
                else
                {
                    this.itemId = 0;
                }
            }
            , "GET", true, 10);
        }
		#endregion
	}
}

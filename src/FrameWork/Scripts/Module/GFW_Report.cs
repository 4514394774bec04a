/*
 * Builds pipe-delimited report strings and hands them to the platform object through DoAction,
 * plus one JSON pay report. Each Send method other than SendEvent packs its fields into an
 * ArrayList and passes it with a numeric event id to SendEvent, which puts the common header from
 * getCustomBaseInfo in front. StartGame and endGame share _startGame: StartGame stamps the time
 * and sends a start report, and endGame turns the elapsed difference into a play-time report and
 * clears the stamp.
 */
using System.Collections;
using static SDK.Scripts.App.GameSDK;
using SDK.Scripts.Module;
using SDK.Scripts.Plat;
using SDK.Scripts.Utils;

namespace FrameWork.Scripts.Module
{
	public class GFW_Report : BaseModule
	{
		public enum ReportGameStyle
		{
			Start = 1,
			Win = 2,
			Fail = 3
		}

		public enum ReportGameId
		{
			ParkingGame = 1,
			ElegantCarGame = 2,
			RoadGame = 3
		}

		/// <summary>
		/// Time stamp of the running game; 0 means no game is running, and endGame then does
		/// nothing.
		/// </summary>
		private long _startGame;

		public GFW_Report()
		{
			_startGame = 0L;
		}

		/// <summary>
		/// Header fields are joined in the order platform name, time stamp, user id, event id, e.g.
		/// "H5GC|android|&lt;stamp&gt;|42|1001".
		/// </summary>
		private string getCustomBaseInfo(int eventId)
		{
			string platName = GamePlat.PlatName;
			int userID = GamePlat.UserID;
			long timeStamp = Timer.GetTimeStamp(false);
			return string.Format("H5GC|{0}|{1}|{2}|{3}", new object[]
			{
				platName,
				timeStamp,
				userID,
				eventId
			});
		}

		/// <summary>
		/// Only a string or an exact ArrayList is sent; any other type returns without reporting.
		/// data must not be null because GetType is called on it. Each ArrayList item is appended
		/// in its string form, so SendGameToturialEvent(3) yields the header followed by "|3|1".
		/// </summary>
		public void SendEvent(int eventId, object data)
		{
			string customBaseInfo = getCustomBaseInfo(eventId);
			if (data.GetType() == typeof(string))
			{
				customBaseInfo = string.Format("{0}|{1}", customBaseInfo, data);
			}
			else
			{
				if (data.GetType() != typeof(ArrayList))
				{
					return;
				}
				ArrayList arrayList = (ArrayList)data;
				for (int i = 0; i < arrayList.Count; i++)
				{
					customBaseInfo = string.Format("{0}|{1}", customBaseInfo, arrayList[i]);
				}
			}
			GamePlat.DoAction(platActionID.action_SendEvent, customBaseInfo);
		}

		public void SendClickRecommendGame(string appid, string icon, string index)
		{
			Debuger.Log("点击互推小游戏上报 ,账单1025");
			int eventId = 1025;
			ArrayList value = new ArrayList
			{
				appid,
				icon,
				index
			};
			SendEvent(eventId, value);
		}

		public void SendCustomEvent(string module, string eventName, int step = 0)
		{
			int eventId = 1017;
			ArrayList value = new ArrayList
			{
				module,
				eventName,
				step,
				0,
				"0"
			};
			SendEvent(eventId, value);
		}

		public void SendGameToturialEvent(int step)
		{
			int eventId = 1001;
			ArrayList value = new ArrayList
			{
				step,
				1
			};
			SendEvent(eventId, value);
		}

		public void SendGameCustomEvent(int gameLevel, ReportGameStyle status, ReportGameId gameId)
		{
			int eventId = 1017;
			ArrayList value = new ArrayList
			{
				"300",
				"null",
				GamePlat.GameVersion,
				gameLevel,
				(int)status,
				"null",
				"null",
				"null",
				"null",
				"null",
				"null",
				"null",
				(int)gameId,
				"null",
				"null"
			};
			SendEvent(eventId, value);
		}

		public void SendAdClickEvent(string model, string submodel)
		{
			int eventId = 1004;
			ArrayList value = new ArrayList
			{
				"1001",
				model,
				submodel,
				"AdClick",
				0
			};
			SendEvent(eventId, value);
		}

		public void SendPlayGame(int time)
		{
			// Zero or negative durations are not reported.
			if (time <= 0)
			{
				return;
			}
			Debuger.Log(string.Format("游戏时长上报,帐单1021,时长 = {0}", time));
			int eventId = 1021;
			ArrayList value = new ArrayList
			{
				time
			};
			SendEvent(eventId, value);
		}

		public void SendStandStartGame()
		{
			Debuger.Log("开始对局,帐单1009");
			int eventId = 1009;
			ArrayList value = new ArrayList
			{
				1
			};
			SendEvent(eventId, value);
		}

		public void StartGame()
		{
			// Overwrites any earlier stamp, so calling StartGame twice measures from the second
			// call.
			_startGame = Timer.GetTimeStamp(false);
			SendStandStartGame();
		}

		public void endGame()
		{
			if (_startGame == 0L)
			{
				return;
			}
			long timeStamp = Timer.GetTimeStamp(false);
			// The units are those of Timer.GetTimeStamp, and the difference is cast to int before
			// reporting.
			int time = (int)(timeStamp - _startGame);
			// Cleared before reporting so that a second endGame call sends nothing.
			_startGame = 0L;
			SendPlayGame(time);
		}

		/// <summary>
		/// Sends the pay result as a JSON object through the PayBox action, not in the pipe format;
		/// paySceneId is fixed to "600000" and paySceneDetail is empty.
		/// </summary>
		public void RepertPayBox(int payRet, int price, int goodId)
		{
			string str = SimpleJson.SimpleJson.SerializeObject(new SimpleJson.JsonObject
			{
				{
					"payRet",
					payRet
				},
				{
					"paySceneId",
					"600000"
				},
				{
					"paySceneDetail",
					string.Empty
				},
				{
					"goodsPrice",
					price
				},
				{
					"goodsId",
					goodId
				}
			});
			GamePlat.DoAction(platActionID.action_PayBox, str);
		}
	}
}

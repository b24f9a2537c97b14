/*
 * Handles a stage-start request locally. It reads the stage id, player id and mode from the
 * request, looks the player up, may take one point from the player's ep, and passes the reply with
 * succ to DataManager.handleData. Errors and success leave by the same call and differ only in the
 * ec code: 10000 for a missing id or pid, 2 for an unknown player, and 0 otherwise.
 */
using System;
using System.Collections.Generic;
using LitJson;
using Outset;
using SDK;

public class TargetRangeStartService
	{
		private static TargetRangeStartService _instance;

		/// <summary>
		/// Created on first access and reused afterwards.
		/// </summary>
		public static TargetRangeStartService Instance
		{
			get
			{
				bool flag = TargetRangeStartService._instance == null;
				if (flag)
				{
					TargetRangeStartService._instance = new TargetRangeStartService();
				}
				return TargetRangeStartService._instance;
			}
		}

		public void stageStart(Dictionary<string, string> requestParam, Action<JsonData> succ, Action<int> fail = null, Action<int> sysFail = null)
		{
			FrameWork.Singleton<HudManager>.Instance.PopWaitView(null);
			JsonData jsonData = new JsonData();
			string text;
			requestParam.TryGetValue("id", out text);
			string text2;
			requestParam.TryGetValue("pid", out text2);
			string text3;
			requestParam.TryGetValue("mode", out text3);
			// mode is not checked here; a missing mode reaches Convert.ToInt32(null), which yields
			// 0, so it takes the mode 0 path.
			bool flag = string.IsNullOrEmpty(text) || string.IsNullOrEmpty(text2);
			if (flag)
			{
				jsonData["ec"] = 10000;
				DataManager.Instance.handleData(jsonData, true, false, succ, null);
			}
			else
			{
				// A non-numeric pid throws FormatException here instead of producing an ec code.
				int num = Convert.ToInt32(text2);
				T_Player infoWithCondition = DAO<T_Player>.GetInfoWithCondition("player", new object[]
				{
					"id",
					num
				});
				bool flag2 = infoWithCondition == null;
				if (flag2)
				{
					jsonData["ec"] = 2;
					DataManager.Instance.handleData(jsonData, true, false, succ, null);
				}
				else
				{
					int num2 = Convert.ToInt32(text3);
					int id = Convert.ToInt32(text);
					// ep is spent only when the stage id is not 100001 and IsMaxEp is false. Modes
					// 0 and 1 each take one point and any other mode takes none; ep never goes
					// below 0, so a player at 0 stays at 0.
					bool flag3 = id != 100001 && !FrameWork.Singleton<PushgitManager>.Instance.IsMaxEp;
					if (flag3)
					{
						bool flag4 = num2 == 0;
						if (flag4)
						{
							bool flag5 = infoWithCondition.ep >= 1;
							if (flag5)
							{
								infoWithCondition.ep--;
							}
						}
						else
						{
							bool flag6 = num2 == 1;
							if (flag6)
							{
								bool flag7 = infoWithCondition.ep >= 1;
								if (flag7)
								{
									infoWithCondition.ep--;
								}
							}
						}
					}
					// The success reply carries the whole player row as sync.update[0] = {tbl:
					// Constant.tbl_player, data: player.ToString()}, the same shape that
					// getPlayerInfoSyncMap in UpdatePtimeService builds.
					jsonData["ec"] = 0;
					jsonData["em"] = string.Empty;
					JsonData jsonData2 = new JsonData();
					JsonData jsonData3 = new JsonData();
					JsonData jsonData4 = new JsonData();
					jsonData4["tbl"] = Constant.tbl_player;
					jsonData4["data"] = infoWithCondition.ToString();
					jsonData3.Add(jsonData4);
					jsonData2["update"] = jsonData3;
					jsonData["sync"] = jsonData2;
					SniperSDKMgr.GetInstance().gaManager.RewardStart(id, 1);
					DataManager.Instance.handleData(jsonData, true, false, succ, null);
				}
			}
		}
	}

/*
 * Stamps a player row's Create_time with the current UTC seconds and returns that row as sync
 * data. The row is always looked up with id 39, and requestParam is not read. A missing row gives
 * ec 2; otherwise the reply is ec 0 with the map from getPlayerInfoSyncMap.
 */
using System;
using System.Collections.Generic;
using LitJson;
using Outset;

public class UpdatePtimeService
	{
		private static UpdatePtimeService _instance;

		public static UpdatePtimeService Instance
		{
			get
			{
				bool flag = UpdatePtimeService._instance == null;
				if (flag)
				{
					UpdatePtimeService._instance = new UpdatePtimeService();
				}
				return UpdatePtimeService._instance;
			}
		}

		public void upTime(Dictionary<string, string> requestParam, Action<JsonData> succ, Action<int> fail = null, Action<int> sysFail = null)
		{
			JsonData jsonData = new JsonData();
			T_Player infoWithCondition = DAO<T_Player>.GetInfoWithCondition("player", new object[]
			{
				"id",
				39
			});
			bool flag = infoWithCondition == null;
			if (flag)
			{
				jsonData["ec"] = 2;
				DataManager.Instance.handleData(jsonData, true, false, succ, null);
			}
			else
			{
				infoWithCondition.Create_time = ToolUtil.getNowUtcSeconds();
				jsonData["ec"] = 0;
				JsonData playerInfoSyncMap = this.getPlayerInfoSyncMap(infoWithCondition);
				jsonData["sync"] = playerInfoSyncMap;
				DataManager.Instance.handleData(jsonData, true, false, succ, null);
			}
		}

		/// <summary>
		/// Wraps one player as {update: [{tbl: Constant.tbl_player, data: player.ToString()}]}; the
		/// data field holds the player's string form, not a nested object.
		/// </summary>
		public JsonData getPlayerInfoSyncMap(T_Player player)
		{
			JsonData jsonData = new JsonData();
			JsonData jsonData2 = new JsonData();
			JsonData jsonData3 = new JsonData();
			jsonData3["tbl"] = Constant.tbl_player;
			jsonData3["data"] = player.ToString();
			jsonData2.Add(jsonData3);
			jsonData["update"] = jsonData2;
			return jsonData;
		}

		/// <summary>
		/// Returns true only for an exact, case-sensitive match with one of the three listed ids.
		/// </summary>
		private bool isDiscountProduct(string id)
		{
			bool flag = id == "com.zenvazo_5" || id == "com.zenvazo_6" || id == "com.zenvazo_7";
			return flag;
		}
	}

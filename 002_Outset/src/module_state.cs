/*
 * Reads and writes per-player module status records keyed by a type number, each holding six
 * integers. UpdateModule_State checks the string parameters, looks up the player and the existing
 * record, and overwrites the supplied fields. It then passes a JSON result to
 * DataManager.handleData with the success callback. AddModule_State, RecordSku and Record build
 * those parameters for the current user, while GetFirstSku and GetPlayerModule read the status
 * cached by UserRoleManager.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Outset;

public class module_state
	{
	private static module_state _instance;
	/// <summary>
	/// Created on first access and reused afterwards.
	/// </summary>
	public static module_state Instance
		{
		get
			{
			if (_instance == null)
				{
				_instance = new module_state();
				}
			return _instance;
			}
		}

	public void UpdateModule_State(Dictionary<string, string> requestParam, Action<LitJson.JsonData> succ, Action<int> fail = null,
	Action<int> sysFail = null)
		{
		LitJson.JsonData response = new LitJson.JsonData();

		string pid;
		requestParam.TryGetValue("pid", out pid);
		string type;
		requestParam.TryGetValue("type", out type);
		string int1;
		requestParam.TryGetValue("Int_1", out int1);
		string int2;
		requestParam.TryGetValue("Int_2", out int2);
		string int3;
		requestParam.TryGetValue("Int_3", out int3);
		string int4;
		requestParam.TryGetValue("Int_4", out int4);
		string int5;
		requestParam.TryGetValue("Int_5", out int5);
		string int6;
		requestParam.TryGetValue("Int_6", out int6);
		// A missing or empty pid or type answers with error code 10000, and nothing else is done.
		if (string.IsNullOrEmpty(pid) || string.IsNullOrEmpty(type))
			{
			response["ec"] = 10000;
			DataManager.Instance.handleData(response, true, false, succ);

			return;
			}

		// Convert.ToInt32 throws FormatException on non-numeric text.
		int iPID = Convert.ToInt32(pid);
		int iType = Convert.ToInt32(type);


		// check is exist player
		T_Player tRole = DAO<T_Player>.GetInfoWithCondition(
			"player", new object[] { "id", iPID });

		// An unknown player answers with error code 2.
		if (tRole == null)
			{
			response["ec"] = 2;
			DataManager.Instance.handleData(response, true, false, succ);

			return;
			}
		// check is exist
		T_PlayerMouduleStatus tData = DAO<T_PlayerMouduleStatus>.GetInfoWithCondition(
			Constant.tbl_player_module_status, new object[] { "player_id", iPID, "type", iType });

		// If there is no record yet for this player and type, a new one is created and filled
		// below.
		if (tData == null)
			{
			tData = new T_PlayerMouduleStatus();
			}

		tData.Type = iType;
		tData.Player_id = iPID;

		int iInt1 =0, iInt2 = 0, iInt3 = 0, iInt4 = 0 , iInt5 = 0, iInt6 = 0;

		// Only non-empty Int_ values overwrite fields, so an absent key keeps the stored value.
		// The string "0" is non-empty and does overwrite, which is how Record and RecordSku set
		// Int_2 to Int_6 back to 0.
		if(!string.IsNullOrEmpty(int1))
		{
			 iInt1 = Convert.ToInt32(int1);
			tData.Int1 = iInt1;
		}
		if(!string.IsNullOrEmpty(int2))
		{
			 iInt2 = Convert.ToInt32(int2);
			tData.Int2 = iInt2;
		}
		if(!string.IsNullOrEmpty(int3))
		{
			 iInt3 = Convert.ToInt32(int3);
			tData.Int3 = iInt3;
		}
		if(!string.IsNullOrEmpty(int4))
		{
			 iInt4 = Convert.ToInt32(int4);
			tData.Int4 = iInt4;
		}
		if(!string.IsNullOrEmpty(int5))
		{
			 iInt5 = Convert.ToInt32(int5);
			tData.Int5 = iInt5;
		}
		if(!string.IsNullOrEmpty(int6))
		{
			 iInt6 = Convert.ToInt32(int6);
			tData.Int6 = iInt6;
		}

		LitJson.JsonData response2 = new LitJson.JsonData();
		response2 = UpdateMoudle(tData);
		response["ec"] = 0;
		response["sync"] = response2;
		DataManager.Instance.handleData(response, true, false, succ);
		}

	private LitJson.JsonData UpdateMoudle(T_PlayerMouduleStatus tp)
		{
		LitJson.JsonData response = new LitJson.JsonData();

		LitJson.JsonData updateInfo = new LitJson.JsonData();
		LitJson.JsonData deleteInfo = new LitJson.JsonData();

		// The sync payload holds one update item naming the module status table and carrying the
		// record's string form; the delete key appears only for a non-empty array.
		LitJson.JsonData item = new LitJson.JsonData();
		item["tbl"] = Constant.tbl_player_module_status;
		item["data"] = tp.ToString();

		updateInfo.Add(item);

		response["update"] = updateInfo;
		if (deleteInfo.IsArray && deleteInfo.Count > 0)
			response["delete"] = deleteInfo;
		return response;
		}
	public void AddModule_State(int type)
		{
		Dictionary<string, string> requestParam = new Dictionary<string, string>();
		requestParam.Add("pid", UserRoleManager.Instance.userRoleInfo.srvData.id.ToString());
		requestParam.Add("type", type.ToString());
		requestParam.Add("Int_1", "0");
		requestParam.Add("Int_2", "0");
		requestParam.Add("Int_3", "0");
		requestParam.Add("Int_4", "0");
		requestParam.Add("Int_5", "0");
		requestParam.Add("Int_6", "0");
		UpdateModule_State(requestParam, (data) =>
		{
		});
		}

	public void RecordSku(string SkuID)
		{
		List<Recharge> flash = Outset.DAO<Outset.Recharge>.GetAllInfos("Recharge");
		Recharge temp = flash.Find(p => { return p.google_play == SkuID; });
		// Purchase records use type 10000 plus the id of the Recharge row whose google_play
		// matches the SKU, e.g. id 3 gives type 10003, with Int_1 set to 1.
		int type = 10000 + temp.id;
		Dictionary<string, string> requestParam = new Dictionary<string, string>();
		requestParam.Add("pid", UserRoleManager.Instance.userRoleInfo.srvData.id.ToString());
		requestParam.Add("type", type.ToString());
		requestParam.Add("Int_1", "1");
		requestParam.Add("Int_2", "0");
		requestParam.Add("Int_3", "0");
		requestParam.Add("Int_4", "0");
		requestParam.Add("Int_5", "0");
		requestParam.Add("Int_6", "0");
		Instance.UpdateModule_State(requestParam, (data) =>
		{
		});
		}

	/// <returns>If it is first</returns>
	public bool GetFirstSku(string SkuID)
		{
		List<Recharge> flash = Outset.DAO<Outset.Recharge>.GetAllInfos("Recharge");
		Recharge temp = flash.Find(p => { return p.google_play == SkuID; });
		int type = 10000 + temp.id;
		// True when nothing is cached for this SKU's type or its int1 is still 0.
		PlayerModuleStatus player = UserRoleManager.Instance.GetPlayerModuleStatus(type);
		if (player == null)
			{
			return true;
			}
		if (player.int1 == 0)
			{
			return true;
			}
		return false;
		}
	public void Record(int type, int value)
		{
		Dictionary<string, string> requestParam = new Dictionary<string, string>();
		requestParam.Add("pid", UserRoleManager.Instance.userRoleInfo.srvData.id.ToString());
		requestParam.Add("type", type.ToString());
		requestParam.Add("Int_1", value.ToString());
		requestParam.Add("Int_2", "0");
		requestParam.Add("Int_3", "0");
		requestParam.Add("Int_4", "0");
		requestParam.Add("Int_5", "0");
		requestParam.Add("Int_6", "0");
		Instance.UpdateModule_State(requestParam, (data) =>
		{
		});
		}
	/// <summary>
	/// Get the state from player cache
	/// </summary>
	public bool GetPlayerModule(int id)
		{
		// Returns true only for a cached status whose int1 is nonzero; a missing status counts as
		// false.
		PlayerModuleStatus player = UserRoleManager.Instance.GetPlayerModuleStatus(id);
		if (player == null)
			{
			return false;
			}
		if (player.int1 == 0)
			{
			return false;
			}
		return true;
		}
	}

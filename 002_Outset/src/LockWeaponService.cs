/*
 * Sets or clears the locked flag on a player's weapon or skill record. The request must carry
 * type, id, pid and oper. Type 1 selects a player_weapon row and type 7 a player_skill row, each
 * found by id once the player row for pid is confirmed. The changed record is serialized into a
 * sync update list, and each result goes to DataManager.Instance.handleData with the success
 * callback. Access goes through a shared instance created on first use.
 */
using System;
using System.Collections.Generic;
using LitJson;
using Outset;

public class LockWeaponService
{
    /// <summary>
    /// Set on the first read of Instance and reused afterwards.
    /// </summary>
    private static LockWeaponService _instance;
    public LockWeaponService()
    {
    }
    public static LockWeaponService Instance
    {
        get
        {
            if (LockWeaponService._instance == null)
            {
                LockWeaponService._instance = new LockWeaponService();
            }
            return LockWeaponService._instance;
        }
    }

    /** 锁定和解锁 武器
* type {
*   1 武器
*   7 技能
* }
* pid 角色id
* id 要锁定/解锁的武器id
* oper 判断锁定 还是解锁
* 0 解锁 1 锁定
*/
    public void lockWeapon(Dictionary<string, string> requestParam, Action<JsonData> succ)
    {
        string strtype = string.Empty;
        string strid = string.Empty;
        string strpid = string.Empty;
        string stroper = string.Empty;
        // TryGetValue overwrites the empty defaults with null for absent keys, and IsNullOrEmpty
        // below covers both cases.
        requestParam.TryGetValue("type", out strtype);
        requestParam.TryGetValue("id", out strid);
        requestParam.TryGetValue("pid", out strpid);
        requestParam.TryGetValue("oper", out stroper);
        JsonData json = new JsonData();
        if (string.IsNullOrEmpty(strtype) || string.IsNullOrEmpty(strid) || string.IsNullOrEmpty(strpid) || string.IsNullOrEmpty(stroper))
        {
            json["ec"] = 10000;
            DataManager.Instance.handleData(json, true, false, succ);
            return;
        }
        // int.Parse throws on non-numeric or out-of-range text. These three are parsed before the
        // type is checked, so a bad id fails even for an unsupported type, while oper is parsed
        // only for types 1 and 7.
        int pid = int.Parse(strpid);
        int id = int.Parse(strid);
        int type = int.Parse(strtype);
        switch (type)
        {
            case 1:
            case 7:
                int oper = int.Parse(stroper);
                // oper is stored directly as the locked value, so only 0 and 1 are accepted; for
                // example, oper 2 replies with 10000.
                if (oper != 0 && oper != 1)
                {
                    json["ec"] = 10000;
                    DataManager.Instance.handleData(json, true, false, succ);
                    return;
                }
                T_PlayerWeapon playerWeapo = null;
                T_PlayerSkill playerSkill = null;
                JsonData tbldatalist = new JsonData();
                T_Player player = DAO<T_Player>.GetInfoWithCondition("player", "id", pid);
                // An unknown player id replies with error code 2 before the weapon or skill is
                // looked up.
                if (player == null)
                {
                    json["ec"] = 2;
                    DataManager.Instance.handleData(json, true, false, succ);
                    return;
                }
                if (type == 1)
                {
                    playerWeapo = DAO<T_PlayerWeapon>.GetInfoWithCondition("player_weapon", "id", id);
                    // A weapon or skill id with no row replies with error code 401, and nothing is
                    // changed.
                    if (playerWeapo == null)
                    {
                        json["ec"] = 401;
                        DataManager.Instance.handleData(json, true, false, succ);
                        return;
                    }
                    playerWeapo.locked = oper;
                    JsonData tbldatatemp = new JsonData();
                    tbldatatemp["tbl"] = Constant.tbl_player_weapon;
                    tbldatatemp["data"] = playerWeapo.ToString();
                    tbldatalist.Add(tbldatatemp);
                }
                else if (type == 7)
                {
                    playerSkill = DAO<T_PlayerSkill>.GetInfoWithCondition("player_skill", "id", id);
                    if (playerSkill == null)
                    {
                        json["ec"] = 401;
                        DataManager.Instance.handleData(json, true, false, succ);
                        return;
                    }
                    playerSkill.locked = oper;
                    JsonData tbldatatemp = new JsonData();
                    tbldatatemp["tbl"] = Constant.tbl_player_skill;
                    tbldatatemp["data"] = playerSkill.ToString();
                    tbldatalist.Add(tbldatatemp);
                }
                // A success reply carries only the sync update with the one changed row and no
                // data field.
                json["ec"] = 0;
                JsonData sync = new JsonData();
                sync["update"] = tbldatalist;
                json["sync"] = sync;
                DataManager.Instance.handleData(json, true, false, succ);
                return;
        }
        // Reached only for types other than 1 and 7, which reply with 10000.
        json["ec"] = 10000;
        DataManager.Instance.handleData(json, true, false, succ);
    }
}

/*
 * Maps one player weapon record from a dictionary keyed by column name into typed int properties,
 * and can flatten it back into one delimited string. InitWithAttributes reads each snake_case
 * column key, converts it with Convert.ToInt32 and returns the same instance, so the call can be
 * chained after construction. ToString writes the same 25 fields in declaration order, separated
 * by '|'.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class T_PlayerWeapon : Outset.SqlDataBase
{
    public T_PlayerWeapon()
    {

    }

    public int id{get;set;}
    public int playerId{get;set;}
    public int weaponId{get;set;}
    public int star{get;set;}
    public int level{get;set;}
    public int exp{get;set;}
    public int starExp{get;set;}
    public int appraise{get;set;}
    public int lvCrit{get;set;}
    public int lvRof{get;set;}
    public int lvAmmo{get;set;}
    public int lvPrecise{get;set;}
    public int lvPenetrate{get;set;}
    public int lvRecoil{get;set;}
    public int revId{get;set;}
    public int createTime {get;set;}
    public int locked {get;set;}
    public int equiped {get;set;}
    public int expire {get;set;}
    public int Crit_time { get; set; }
    public int Rof_time { get; set; }
    public int Ammo_time { get; set; }
    public int Precise_time { get; set; }
    public int Penetrate_time { get; set; }
    public int Recoil_time { get; set; }

    public override string ToString()
    {
        // Field order here fixes the position of each value in the output. For example, id 5,
        // playerId 7 and weaponId 1001 begin the string as "5|7|1001|…", with 24 separators in
        // all.
        return id + "|" + playerId + "|" + weaponId + "|" + star + "|" + level + "|" + exp + "|" + starExp + "|" + appraise + "|" + lvCrit + "|" + lvRof + "|" + lvAmmo + "|" + lvPrecise + "|" + lvPenetrate + "|" + lvRecoil + "|" + revId + "|" + createTime + "|" + locked + "|" + equiped + "|" + expire + "|" + Crit_time + "|" + Rof_time + "|" + Ammo_time + "|" + Precise_time + "|" + Penetrate_time + "|" + Recoil_time;
    }

    /// <summary>
    /// Every listed key must be present, or the dictionary indexer throws KeyNotFoundException. A
    /// null value converts to 0, a non-numeric string throws FormatException, and a number outside
    /// int range throws OverflowException. Because the assignments run one by one, an exception
    /// leaves the fields read so far already overwritten.
    /// </summary>
    public override Outset.SqlDataBase InitWithAttributes(Dictionary<string, object> data)
    {
        id = Convert.ToInt32(data["id"]);
        playerId = Convert.ToInt32(data["player_id"]);
        weaponId = Convert.ToInt32(data["weapon_id"]);
        star = Convert.ToInt32(data["star"]);
        level = Convert.ToInt32(data["level"]);
        exp = Convert.ToInt32(data["exp"]);
        starExp = Convert.ToInt32(data["star_exp"]);
        appraise = Convert.ToInt32(data["appraise"]);
        lvCrit = Convert.ToInt32(data["lv_crit"]);
        lvRof = Convert.ToInt32(data["lv_rof"]);
        lvAmmo = Convert.ToInt32(data["lv_ammo"]);
        lvPrecise = Convert.ToInt32(data["lv_precise"]);
        lvPenetrate = Convert.ToInt32(data["lv_penetrate"]);
        lvRecoil = Convert.ToInt32(data["lv_recoil"]);
        revId = Convert.ToInt32(data["rev_id"]);
        createTime = Convert.ToInt32(data["create_time"]);
        locked = Convert.ToInt32(data["locked"]);
        equiped = Convert.ToInt32(data["equiped"]);
        expire = Convert.ToInt32(data["expire"]);
        Crit_time = Convert.ToInt32(data["crit_time"]);
        Rof_time = Convert.ToInt32(data["rof_time"]);
        Ammo_time = Convert.ToInt32(data["ammo_time"]);
        Precise_time = Convert.ToInt32(data["precise_time"]);
        Penetrate_time = Convert.ToInt32(data["penetrate_time"]);
        Recoil_time = Convert.ToInt32(data["recoil_time"]);
        // Returning this lets a caller write new T_PlayerWeapon().InitWithAttributes(row) in one
        // expression.
        return this;
    }
}

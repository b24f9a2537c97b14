/*
 * Plain data holders for player records: an empty placeholder, a module status with generic int
 * slots, and a player table row.
 */
using Outset;
using UnityEngine;

public class PlayerDBData
{
    public PlayerDBData()
    {
    }
}

/// <summary>
/// GlobalMiscData reads the Tutorial module's int1 as the tutorial phase and int3 as its advance
/// flag.
/// </summary>
public class PlayerModuleStatus
{
    public int type;
    public int int1;
    public int int2;
    public int int3;
    public int int4;
    public int int5;
    public int int6;
    public int int7;
}

public class PlayerTable
{
    public int id;
    public int uid;
    public int gid;
    public int ot;
    public string name;
    public int skin;
    public int level;
    public int exp;
    public int ep;
    public int ep_update;
    public int vip;
    public int diamond_acc;
    public int create_time;
    public int status;
    public string token;
    public int blocked;
    public int last_login;
}

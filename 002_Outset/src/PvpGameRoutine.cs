/*
 * Positions PVP actors at bunkers found by path under this object, named "Scene_1/Bunkers" plus
 * side and side position, then "Bunker" plus an index, and gives every found bunker a sequential
 * network id.
 */
using UnityEngine;
using FrameWork;
using Outset;
using System;
using Outset.AI;


public class PvpGameRoutine : MonoBehaviour
{
    private static PvpGameRoutine _instance;
    public int _pvpMaxPlayer1Side = 1;


    /// <summary>
    /// Returns null when the group is missing; side 1, position 0 looks up "Scene_1/Bunkers10".
    /// </summary>
    Bunker[] GetBunkers(int side, int sidePos)
    {
        Transform trans = transform.Find("Scene_1/Bunkers" 
            + side + sidePos);

        if (trans != null)
        {
            Bunker[] ret = trans.GetComponentsInChildren<Bunker>();
            return ret;
        }

        return null;
    }

    public int _pvpMaxBunkerCount1Side = 4;

    void Awake()
    {
    }

    /// <summary>
    /// The index wraps by _pvpMaxBunkerCount1Side, so with 4 an index of 5 selects Bunker1.
    /// </summary>
    public void SetPos(int side, int sidePos, int bunkerIdex,int mode,AIAgent app)
    {
        Debug.Log("show side----"+side+"sidePos---"+sidePos+"-----"+bunkerIdex+"name---"+app.gameObject.name);

        Debug.Log("show side----");



        string path = "Scene_1/Bunkers" + side + sidePos + "/Bunker";
        Debug.Log(path + bunkerIdex % 4);
        Bunker dest3 = transform.Find(path + bunkerIdex % _pvpMaxBunkerCount1Side).GetComponent<Bunker>();
        app.Teleport(dest3);
    }

    public Bunker GetRandomBunker(int side, int sidePos)
    {
        // The upper bound is exclusive, so this picks Bunker0 to Bunker3.
        int idex = UnityEngine.Random.Range(0, 4);

        string path2 = "Scene_1/Bunkers" + side + sidePos + "/Bunker";

        Bunker bunker = transform.Find(path2 + idex).GetComponent<Bunker>();
        return bunker;
    }

    /// <summary>
    /// Ids continue across groups from 401: a first group of four gets 401 to 404, the next starts
    /// at 405.
    /// </summary>
    public void InitNetID()
    {
        int offset = 0;
        _pvpMaxPlayer1Side = 1;
        for (int side = 0; side < 2; side ++)
        {
            for (int sidePos = 0; sidePos < _pvpMaxPlayer1Side; sidePos++)
            {
                Bunker[] list = GetBunkers(side, sidePos);

                if (list != null)
                {
                    for (int i = 0; i < list.Length; i++)
                    {
                        list[i].RegisterNetID(400 + i + 1 + offset);
                    }

                    offset += list.Length;
                }
            }
        }
    }
}

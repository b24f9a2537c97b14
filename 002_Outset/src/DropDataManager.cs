/*
 * A singleton buffer of drop ids. Callers queue ids with AddDropID, and GetAllBeKilledAiPkgId
 * hands them back once and then empties the queue.
 */
using System.Collections.Generic;
using FrameWork;
using UnityEngine;

public class DropItemData
{
    public int itemType;
    public int itemId;
    public int itemRevId;
    public int itemWeight;
}

public class ChallengeDrop
{
    public int id;
    public float probability;
    public int dropTypeNum;
    public List<DropItemData> itemDatas = new List<DropItemData>();
}

public class DropDataManager : Singleton<DropDataManager>
{
    Dictionary<int, ChallengeDrop> _challengeDropCfgDict = new Dictionary<int, ChallengeDrop>();

    List<int> dropIDs =new List<int>();

    public DropDataManager()
    {
        
    }

    /// <summary>
    /// Returns a new list holding the queued ids and clears the queue, so a second call right after
    /// returns null. Null, not an empty list, means nothing is queued.
    /// </summary>
    public List<int> GetAllBeKilledAiPkgId()
    {
        if (dropIDs.Count > 0)
        {
            List<int> dropIds = new List<int>();
            for (int i = 0; i < dropIDs.Count; i++)
            {
                dropIds.Add(dropIDs[i]);
            }
            dropIDs.Clear();
            return dropIds;
        }
        return null;
    }

    public void AddDropID(int id)
    {
        dropIDs.Add(id);
    }

    public void ClearDropIDs()
    {
        if (dropIDs.Count > 0)
        {
            dropIDs.Clear();
        }
    }

    public bool Init()
    {
        return true;
    }
}

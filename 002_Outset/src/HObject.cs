/*
 * Gives each object a sequential id from HObjectManager in Awake and a network id of -1 until
 * RegisterNetID assigns one. RegisterNetID relies on Awake having registered the object id first.
 */
using UnityEngine;
using Outset;

public class HObject : MonoBehaviour
{
    protected ObjectID _objID = new ObjectID();
    protected ObjectID _netID = new ObjectID();

    public int NetID
    {
        get
        {
            return _netID.ID;
        }
    }

    public int ObjID
    {
        get { return _objID.ID; }
    }

    public virtual void RegisterNetID(int netID)
    {
        _netID.ID = netID;
        HObjectManager.RegNetID(_objID.ID, netID);
    }

    private static int objectIDCounter = 0;
    protected virtual void Awake()
    {
        _objID.ID = HObjectManager.RegObjID(this);
        _netID.ID = -1;
    }
}

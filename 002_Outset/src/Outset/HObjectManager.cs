/*
 * Keeps static registries that map object ids and network ids to HObjects. HObject.Awake obtains
 * an object id here, and RegisterNetID later adds the network mapping.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Outset
{
    public class HObjectManager
    {
        public static int RegObjID(HObject obj)
        {          
            // Incrementing first makes the first id 1. ClearAllDic does not reset the counter, so
            // ids keep rising.
            _objIDCounter++;
            
            _objDic.Add(_objIDCounter, obj);

            return _objIDCounter;
        }

        public static void RegNetID(int objID, int netID)
        {
            HObject obj = _objDic[objID];
            // The dictionary lookup and Add throw for an unknown objID or for a network id
            // registered twice.
            _netObjDic.Add(netID, obj);
        }
        
        public static void ClearAllDic()
        {
            _netObjDic.Clear();
            _objDic.Clear();
        }

        public static HObject GetObjByNetID(int netID)
        {
            if (netID == -1)
                return null;

            return _netObjDic[netID];
        }

        public static int GetNetID(int objID)
        {
            return _objDic[objID].NetID;
        }


        private static Dictionary<int, HObject> _objDic = new Dictionary<int, HObject>();
        private static Dictionary<int, HObject> _netObjDic = new Dictionary<int, HObject>();
        static int _objIDCounter = 0;// 0是无效ID
    }
}

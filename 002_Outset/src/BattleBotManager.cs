using UnityEngine;
using System.Collections.Generic;
using Outset;

/// <summary>
/// Holds the unit prefabs keyed by id and a single reused battle UI instance.
/// </summary>
public class BattleBotManager : FrameWork.Singleton<BattleBotManager>
{
    #region 断点目录 8.9.2.1          兵种表 BotGameObjectDic
    /// <summary> 断点目录 8.9.2.1 兵种表 BotGameObjectDic
    /// 兵种表
    /// </summary>
    public Dictionary<int, GameObject> BotGameObjectDic = new Dictionary<int, GameObject>();
    /// <summary> 断点目录 8.9.2.1 对象池
    /// </summary>
    private GameObject pool;
    private GameObject BattleUI;
    /// <summary>
    /// 
    /// </summary>
    public void Init()
    {
    }

    #region 断点目录 8.8.5.1.2.1   ResetBattleUI  EnterBattle
    /// <summary> 断点目录 8.8.5.1.2.1 ResetBattleUI  EnterBattle
    /// 生成兵种对象
    /// </summary>
    public GameObject EnterBattle(int id, Vector3 position, Quaternion rotation)
    {
        // Indexing throws KeyNotFoundException for an unknown id; position and rotation are
        // applied to the new object.
        GameObject botGameObject = GameObject.Instantiate(BotGameObjectDic[id], position, rotation) as GameObject;
        return botGameObject;
    }

    /// <summary>
    /// 隐藏战斗UI
    /// </summary>
    public void SetBattleHide()
    {
        // Needs BattleUI to be set; the pool is created on first use and the UI is parented
        // under it to hide it instead of being destroyed.
        if (pool == null)
        {
            pool = new GameObject("pool");
        }
        BattleUI.SetActive(false);
        BattleUI.transform.parent = pool.transform;
    }
    /// <summary>
    /// 重置UI
    /// </summary>
    /// <returns></returns>
    public GameObject ResetBattleUI()
    {
        // Reuses the existing UI by detaching it from the pool; the prefab is loaded only the
        // first time.
        if (BattleUI != null)
        {
            BattleUI.transform.parent = null;
            BattleUI.SetActive(true);
            return BattleUI;
        }
        GameObject battleUI = GameObject.Instantiate(ResManager.GetInstance().Load("Prefabs/Pve/BattleUI_PVE", false) as UnityEngine.Object) as GameObject;
        battleUI.name = "BattleUI";
        BattleUI = battleUI;
        return battleUI;
    }
    #endregion
    #endregion
}

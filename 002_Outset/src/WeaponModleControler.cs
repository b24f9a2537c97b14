/*
 * Loads weapon-part models and keeps them as inactive copies under the GameRoot object, which
 * serves as the pool. Each part id maps to a UI model in WeaponPartModleDic and a battle model in
 * WeaponPartInGameModleDic. Prefabs come from the weapon's asset bundle when one is cached or on
 * disk, else from Resources. The menu paths put the UI model for each part level under a mount
 * point, returning the previous level's model to the pool. The battle path mounts battle models,
 * hanging the silencer on a bone of the barrel. ReturnObj moves a model back under the pool and
 * deactivates it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using garsato;
using Outset;
using FrameWork;
using UnityEngine.UI;
using System.IO;
using FrameWork.HotUpdate;


/// <summary>
/// Part ids follow a numbering where a part's previous level is id - 1, e.g. 312 follows 311. The
/// default set for weapon 3 is 311, 321, 331, 341 and 351.
/// </summary>
public class WeaponModleControler 
{
    /// <summary>
    /// The part info table, loaded once in the constructor and searched by id in every loading
    /// path.
    /// </summary>
    List<WeaponPartInfo> weaponpartinfolist;
    GameObject pool;
    /// <summary>
    /// UI models keyed by part id. An entry is added once and never removed; ReturnObj only
    /// reparents and hides it.
    /// </summary>
    public Dictionary<int,GameObject> WeaponPartModleDic = new Dictionary<int,GameObject>();
    /// <summary>
    /// Battle models keyed by part id, filled by SetObject alongside the UI models.
    /// </summary>
    public Dictionary<int, GameObject> WeaponPartInGameModleDic = new Dictionary<int, GameObject>();
    /// <summary>
    /// Mount objects registered by weapon id through GameMainPageModel and sent back to the pool by
    /// DeletModel and ReleaseWeaponPartDict.
    /// </summary>
    public Dictionary<int, GameObject> CurentweaponPoolModel = new Dictionary<int, GameObject>();
    /// <summary>
    /// The battle parts from the last LoadBattleWaponPartModel call, kept so ReleaseWeaponPartDict
    /// can return them.
    /// </summary>
    Dictionary<int, GameObject> WeaponCurrentPart = new Dictionary<int, GameObject>();
    public WeaponModleControler()
    {
        // GameRoot must exist before construction; its GameObject becomes the parent of every
        // pooled model.
        pool = GameRoot.Instance.gameObject;
        weaponpartinfolist = DAO<WeaponPartInfo>.GetAllInfos("WeaponPartInfo");
    }
    //从Resource路径下读取枪选择界面枪模型的预制体
    void LoadWeapon(WeaponPartInfo info, AssetBundle assetBundle)
    {
        // info must be non-null and its weapon_id known to DAO, or this throws.
        WeaponInfo weapon = DAO<WeaponInfo>.GetById(info.weapon_id);
        string weaponName = weapon.prefab_name;
        string path = string.Format("{0}{1}/UI/{2}/{3}", Constant.Path_Weapon,weapon.prefab_name, info.type, info.id);
        string path2 = string.Format("{0}{1}/Fight/{2}/{3}", Constant.Path_Weapon,weapon.prefab_name, info.type, info.id);
        // With no bundle, both models load from Resources and SetObject skips whichever came back
        // null.
        if (assetBundle == null)
        {
            var modelUI = ResManager.GetInstance().Load(path, false);
            var modelFight = ResManager.GetInstance().Load(path2, false);
            SetObject(modelUI, modelFight, info.id);
        }
        else
        {
            // Bundle assets are named by their full project path, so these strings must match the
            // bundle's build layout exactly.
            var path3 = string.Format("Assets/ABRes/weapon/{0}/UI/{1}/{2}.prefab", weaponName, info.type, info.id);
            var path4 = string.Format("Assets/ABRes/weapon/{0}/Fight/{1}/{2}.prefab", weaponName, info.type, info.id);
            var modelUI = assetBundle.LoadAsset(path3);
            var modelFight = assetBundle.LoadAsset(path4);
            // In the bundle branch a part is stored only when both its UI and battle assets exist.
            if(modelUI!=null && modelFight!= null)
                SetObject(modelUI, modelFight, info.id);
        }
    }
    /// <summary>
    /// Instantiates each model once per id and parks it inactive under the pool. An id already
    /// present is left alone, so repeated loads add no copies.
    /// </summary>
    private void SetObject(UnityEngine.Object modelUI, UnityEngine.Object modelFight ,int id)
    {
        if (modelUI && !WeaponPartModleDic.ContainsKey(id))
        {
            GameObject go = UnityEngine.Object.Instantiate(modelUI, Vector3.zero, Quaternion.identity) as GameObject;
            go.transform.SetParent(pool.transform);
            go.SetActive(false);
            WeaponPartModleDic.Add(id, go);
        }
        if (modelFight && !WeaponPartInGameModleDic.ContainsKey(id))
        {
            GameObject go2 = UnityEngine.Object.Instantiate(modelFight, Vector3.zero, Quaternion.identity) as GameObject;
            go2.transform.parent = pool.transform;
            go2.SetActive(false);
            WeaponPartInGameModleDic.Add(id, go2);
        }
    }
    /// <summary>
    /// For each id in Levels, puts the previous level's UI model back in the pool and mounts the
    /// current level's UI model under pos.
    /// </summary>
    void GetWeaponModlebyPartLevel(List<int> Levels, GameObject pos)
    {
        
        // Resolved at most once per call and reused for every later part, so all Levels are
        // expected to belong to one weapon. The lookup tries the cache, then the file at
        // HUtils.DataPath/weapon/<lower-case prefab name>, and caches a freshly loaded bundle as
        // Temp.
        AssetBundle assetBundle = null;
        for (int i = 0; i < Levels.Count; i++)
        {
            // When the previous level is not pooled, this block finds and loads the part for
            // Levels[i] itself, not for Levels[i] - 1. Every id in Levels must exist in
            // weaponpartinfolist, or info is null and the DAO call throws.
            if (!WeaponPartModleDic.ContainsKey(Levels[i] - 1))
            {
                WeaponPartInfo info = weaponpartinfolist.Find((WeaponPartInfo partInfo) => { return partInfo.id == Levels[i]; });
                if(assetBundle == null)
                {
                    var weapon = DAO<WeaponInfo>.GetById(info.weapon_id);
                    var weaponName = weapon.prefab_name;
                    var path1 = HUtils.DataPath + "weapon/" + weaponName.ToLower();
                    assetBundle = ResMgr.Instance.GetCache(path1) as AssetBundle;
                    if (assetBundle == null && File.Exists(path1))
                    {
                        assetBundle = AssetBundle.LoadFromFile(path1);
                        if (assetBundle != null)
                        {
                            ResMgr.Instance.AddCache(path1, CacheType.Temp, assetBundle);
                        }
                    }
                }
                LoadWeapon(info, assetBundle);
            }
            // Returning the previous level frees its model, e.g. 311, when 312 is shown on the
            // same mount.
            if (WeaponPartModleDic.ContainsKey(Levels[i] - 1))
                ReturnObj(WeaponPartModleDic[Levels[i] - 1].gameObject);
            // Loads the current level if the block above did not already add it.
            if (!WeaponPartModleDic.ContainsKey(Levels[i]))
            {
                WeaponPartInfo info = weaponpartinfolist.Find((WeaponPartInfo partInfo) => { return partInfo.id == Levels[i]; });
                if (assetBundle == null)
                {
                    var weapon = DAO<WeaponInfo>.GetById(info.weapon_id);
                    var weaponName = weapon.prefab_name;
                    var path1 = HUtils.DataPath + "weapon/" + weaponName.ToLower();
                    assetBundle = ResMgr.Instance.GetCache(path1) as AssetBundle;
                    if (assetBundle == null && File.Exists(path1))
                    {
                        assetBundle = AssetBundle.LoadFromFile(path1);
                        if (assetBundle != null)
                        {
                            ResMgr.Instance.AddCache(path1, CacheType.Temp, assetBundle);
                        }
                    }
                }
                // Looks up the same info again; LoadWeapon skips ids already in the dictionary.
                var currInfo = weaponpartinfolist.Find((WeaponPartInfo partInfo) => { return partInfo.id == Levels[i]; });
                LoadWeapon(currInfo, assetBundle);
            }
            // Skipped when neither Resources nor the bundle produced the model.
            if (WeaponPartModleDic.ContainsKey(Levels[i]))
            {
                WeaponPartModleDic[Levels[i]].gameObject.SetActive(true);
                WeaponPartModleDic[Levels[i]].gameObject.transform.parent = pos.transform;
                // The fixed mount pose for UI models: rotated 270 degrees on X and pushed back
                // 0.35 on local Z.
                WeaponPartModleDic[Levels[i]].gameObject.transform.localEulerAngles = new Vector3(270, 0, 0);
                WeaponPartModleDic[Levels[i]].gameObject.transform.localPosition = new Vector3(0, 0, -0.35f);
                // The part type from the info table tells an optional WeponPartSelect on the mount
                // which slot the model fills.
                WeponPartSelect m_WeponPartShow = pos.GetComponent<WeponPartSelect>();
                if (m_WeponPartShow != null)
                {
                    m_WeponPartShow.InitPartGameObj((wpPartShow)DAO<WeaponPartInfo>.GetById(Levels[i]).type, WeaponPartModleDic[Levels[i]].gameObject);
                }
            }
        }
    }
    /// <summary>
    /// type 0 loads the whole part set. Any other value replaces only the part at Levels[type - 1].
    /// </summary>
    public void LoadWaponPartModel(int id, GameObject pos,int type=0)
    {
        WeaponData wd = null;
        // A missing entry leaves wd null and falls to the default set below.
        Singleton<StorageManager>.Instance.weaponDict.TryGetValue(id, out wd);
        if (wd != null)
        {
            List<int> Level = new List<int>();
            // Reads the owned weapon's part ids in key order 0..Count-1, so the dictionary must
            // hold consecutive keys starting at 0.
            for (int i = 0; i < wd.weaponDataPartInfo.CurrentWeaponDataPartInfoDict.Count; i++)
            {
                Level.Add(wd.weaponDataPartInfo.CurrentWeaponDataPartInfoDict[i].id);
            }
            if(type == 0)
                GetWeaponModlebyPartLevel(Level, pos);
            else
                UpdateWeaponPartChangModel(Level, (int)type , pos);
        }
        else
        {
            List<int> Level = new List<int>();
            // Builds five base-level parts: weapon 3 gives 311, 321, 331, 341 and 351, and weapon
            // 12 gives 1211 through 1251.
            for (int i = 0; i < 5; i++)
            {
                Level.Add(id * 100 + (i + 1) * 10 + 1);
            }
            if (type == 0)
                GetWeaponModlebyPartLevel(Level, pos);
            else
                UpdateWeaponPartChangModel(Level, (int)type, pos);
        }
    }
    /// <summary>
    /// Swaps a single part on the mount. keynew is Levels[type - 1] and the model being replaced is
    /// keynew - 1. Levels must contain at least type entries.
    /// </summary>
    public void UpdateWeaponPartChangModel(List<int> Levels, int type , GameObject pos)
    {
        //type 为0 代表 升级
        //type 从1 2 3 4 指代枪械配件类型
        int keyold = Levels[type-1] - 1;
        // E.g. type 2 with Levels [311, 322, ...] gives keynew 322 and keyold 321.
        int keynew = Levels[type-1];
        //旧的物体
        AssetBundle assetBundle = null;
        // The old level is loaded only if it exists in the info table, so a level-1 part with no
        // predecessor just skips this block.
        if (!WeaponPartModleDic.ContainsKey(keyold) && weaponpartinfolist.Exists((WeaponPartInfo partInfo) => { return partInfo.id == keyold; }))
        {
            var info = weaponpartinfolist.Find((WeaponPartInfo partInfo) => { return partInfo.id == keyold; });
            if (assetBundle == null)
            {
                var weapon = DAO<WeaponInfo>.GetById(info.weapon_id);
                var weaponName = weapon.prefab_name;
                var path1 = HUtils.DataPath + "weapon/" + weaponName.ToLower();
                assetBundle = ResMgr.Instance.GetCache(path1) as AssetBundle;
                if (assetBundle == null && File.Exists(path1))
                {
                    assetBundle = AssetBundle.LoadFromFile(path1);
                    if (assetBundle != null)
                    {
                        ResMgr.Instance.AddCache(path1, CacheType.Temp, assetBundle);
                    }
                }
            }
            LoadWeapon(info, assetBundle);
        }
        // The old model goes back to the pool before the new one is mounted.
        if (WeaponPartModleDic.ContainsKey(keyold))
            ReturnObj(WeaponPartModleDic[keyold]);
       //新的物体
        if (!WeaponPartModleDic.ContainsKey(keynew))
        {
            var info = weaponpartinfolist.Find((WeaponPartInfo partInfo) => { return partInfo.id == keynew; });
            if (assetBundle == null)
            {
                var weapon = DAO<WeaponInfo>.GetById(info.weapon_id);
                var weaponName = weapon.prefab_name;
                var path1 = HUtils.DataPath + "weapon/" + weaponName.ToLower();
                assetBundle = ResMgr.Instance.GetCache(path1) as AssetBundle;
                if (assetBundle == null && File.Exists(path1))
                {
                    assetBundle = AssetBundle.LoadFromFile(path1);
                    if (assetBundle != null)
                    {
                        ResMgr.Instance.AddCache(path1, CacheType.Temp, assetBundle);
                    }
                }
            }
            LoadWeapon(info, assetBundle);
        }
        // Read without a ContainsKey check, so if loading keynew produced no model this throws
        // KeyNotFoundException.
        WeaponPartModleDic[keynew].gameObject.SetActive(true);
        WeaponPartModleDic[keynew].gameObject.transform.parent = pos.transform;
        WeaponPartModleDic[keynew].gameObject.transform.localEulerAngles = new Vector3(270, 0, 0);
        WeaponPartModleDic[keynew].gameObject.transform.localPosition = new Vector3(0, 0, -0.35f);
        // Here the slot type is the caller's type value, not the type column from the info table.
        WeponPartSelect m_WeponPartShow = pos.GetComponent<WeponPartSelect>();
        if (m_WeponPartShow != null)
        {
            m_WeponPartShow.InitPartGameObj((wpPartShow)type, WeaponPartModleDic[keynew].gameObject);
        }
    }
    /// <summary>
    /// Returns null when wd is null. Otherwise the returned dictionary is also kept in
    /// WeaponCurrentPart for ReleaseWeaponPartDict.
    /// </summary>
    public  Dictionary<int, GameObject> LoadBattleWaponPartModel(int id, GameObject pos,WeaponData wd)
    {
        if (wd!=null)
        {
            List<int> Level = new List<int>();
            for (int i = 0; i < wd.weaponDataPartInfo.CurrentWeaponDataPartInfoDict.Count; i++)
            {
                Level.Add(wd.weaponDataPartInfo.CurrentWeaponDataPartInfoDict[i].id);
            }
           // Overwrites the previous set without returning it, so call ReleaseWeaponPartDict first
           // if older battle parts are still mounted.
           WeaponCurrentPart = InGameModleInit(Level, pos);
            return WeaponCurrentPart;
        }
        return null;
    }
    /// <summary>
    /// Returns the current battle parts and clears that set. Mounts in CurentweaponPoolModel are
    /// returned, but that dictionary keeps its entries.
    /// </summary>
    public void ReleaseWeaponPartDict()
    {
        if (WeaponCurrentPart.Count > 0)
        {
            foreach (var val in WeaponCurrentPart)
            {
                ReturnObj(val.Value);
            }
            WeaponCurrentPart.Clear();
        }
        if (CurentweaponPoolModel.Count > 0)
        {
            foreach (var val in CurentweaponPoolModel)
            {
                ReturnObj(val.Value);
            }
        }
    }
    /// <summary>
    /// 由等级获取枪模型
    /// </summary>
    /// <param name="Levels"></param>
    /// <param name="pos"></param>
    Dictionary<int, GameObject> InGameModleInit(List<int> Levels, GameObject pos)
    {
        // Set when the barrel is mounted. A silencer that comes before the barrel in Levels finds
        // it null and is neither shown nor returned.
        Transform m_silencerTransform = null;
        Dictionary<int, GameObject> currentWeaponPart = new Dictionary<int, GameObject>();
        AssetBundle assetBundle =null;
        // Same bundle rule as the UI path: the first bundle resolved is reused for every later
        // part.
        for (int i = 0; i < Levels.Count; i++)
        {
            if (!WeaponPartInGameModleDic.ContainsKey(Levels[i]))
            {
                WeaponPartInfo info = weaponpartinfolist.Find((WeaponPartInfo partInfo) => { return partInfo.id == Levels[i]; });
                if (assetBundle == null)
                {
                    var weapon = DAO<WeaponInfo>.GetById(info.weapon_id);
                    var weaponName = weapon.prefab_name;
                    var path1 = HUtils.DataPath + "weapon/" + weaponName.ToLower();
                    assetBundle = ResMgr.Instance.GetCache(path1) as AssetBundle;
                    if (assetBundle == null && File.Exists(path1))
                    {
                        assetBundle = AssetBundle.LoadFromFile(path1);
                        if (assetBundle != null)
                        {
                            ResMgr.Instance.AddCache(path1, CacheType.Temp, assetBundle);
                        }
                    }
                }
                LoadWeapon(info, assetBundle);
            }
            // Skipped when the model could not be loaded.
            if (WeaponPartInGameModleDic.ContainsKey(Levels[i]))
            {
                // Silencers are parented to a bone of the barrel rather than to pos, so they
                // follow the barrel model.
                if (DAO<WeaponPartInfo>.GetById(Levels[i]).type == (int)wpPartShow.Silencer)
                {
                    if (m_silencerTransform!=null)
                    {
                        WeaponPartInGameModleDic[Levels[i]].gameObject.SetActive(true);
                        WeaponPartInGameModleDic[Levels[i]].gameObject.transform.SetParent(m_silencerTransform);
                        // The coroutine runs on GameRoot because this class is not a
                        // MonoBehaviour. It zeroes localPosition at the end of the frame, after
                        // SetParent.
                        GameRoot.Instance.StartCoroutine(AddClip(WeaponPartInGameModleDic[Levels[i]].gameObject));
                        WeaponPartInGameModleDic[Levels[i]].gameObject.transform.localEulerAngles = new Vector3(0, 0, 0);
                        currentWeaponPart.Add(Levels[i], WeaponPartInGameModleDic[Levels[i]].gameObject);
                    }
                }
                else
                {
                    WeaponPartInGameModleDic[Levels[i]].gameObject.SetActive(true);
                    WeaponPartInGameModleDic[Levels[i]].gameObject.transform.SetParent(pos.transform);
                    WeaponPartInGameModleDic[Levels[i]].gameObject.transform.localEulerAngles = new Vector3(270, 0, 0);
                    WeaponPartInGameModleDic[Levels[i]].gameObject.transform.localPosition = Vector3.zero;
                    currentWeaponPart.Add(Levels[i], WeaponPartInGameModleDic[Levels[i]].gameObject);
                    // The barrel's muzzle bone is searched under two possible hierarchy names; if
                    // neither exists, a later silencer is skipped.
                    if (DAO<WeaponPartInfo>.GetById(Levels[i]).type == (int)wpPartShow.Barrel)
                    {
                        m_silencerTransform = WeaponPartInGameModleDic[Levels[i]].transform.Find("Dummy_gun001/Bone003");
                        if (m_silencerTransform == null)
                        {
                            m_silencerTransform = WeaponPartInGameModleDic[Levels[i]].transform.Find("Dummy_gun/Bone003");
                        }
                    }
                }
            }
        }
        return currentWeaponPart;
    }
    /// <summary>
    /// Resets the object's local position once the current frame has finished rendering.
    /// </summary>
    IEnumerator AddClip(GameObject obj)
    {
        yield return new WaitForEndOfFrame();
        obj.transform.localPosition = new Vector3(0, 0, 0);
    }
    /// <summary>
    /// 释放枪的配件资源
    /// </summary>
    /// <param name="obj"></param>
    public void ReturnObj(GameObject obj)
    {
        // Acts only on an object that has a parent other than the pool. Models already pooled, or
        // with no parent, are left unchanged, which makes repeated calls harmless.
        if (obj != null && obj.transform.parent!= null && pool != null && obj.transform.parent != pool.transform)
        {
            // Scale is reset because a model may have been scaled under its mount.
            obj.transform.parent = pool.transform;
            obj.transform.localScale = Vector3.one;
            obj.SetActive(false);
        }
    }
    /// <summary>
    /// 主界面武器更换的接口
    /// </summary>
    /// <param name="id">武器ID</param>
    /// <param name="go">生成的武器挂载地点</param>
    /// <param name="wtype">枪械的类型</param>
    public void GameMainPageModel(int id, GameObject go,int wtype)
    {
        // Registers the mount on the StorageManager singleton's controller, not on this instance.
        // The first mount registered for an id is kept; later ones are ignored.
        if (!Singleton<StorageManager>.Instance.weaponModleController.CurentweaponPoolModel.ContainsKey(id))
        {
            Singleton<StorageManager>.Instance.weaponModleController.CurentweaponPoolModel.Add(id, go);
        }
        // wtype is passed as the type argument: 0 loads all parts, 1 to 4 swaps the part in that
        // slot.
        Singleton<StorageManager>.Instance.weaponModleController.LoadWaponPartModel(id, go, wtype);
    }
    /// <summary>
    /// Sends every mount registered through GameMainPageModel back to the pool, on the singleton's
    /// controller.
    /// </summary>
    public void DeletModel()
    {
       foreach(var modle in Singleton<StorageManager>.Instance.weaponModleController.CurentweaponPoolModel)
        {
            Singleton<StorageManager>.Instance.weaponModleController.ReturnObj(modle.Value);
        }
    }
}

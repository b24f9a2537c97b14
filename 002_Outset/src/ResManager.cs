/*
 * Central singleton that loads assets by two routes. A JSON bundle list registers Bundle objects
 * by name and maps each asset or scene path to its bundle, and LoadBundle and LoadScene then open
 * bundles on demand, with Bundle.Init loading dependencies back through this same instance.
 * Separately, direct loaders open fixed folders under Util.DataPath, copy the bundle assets into
 * public dictionaries keyed by name, and unload the bundle while keeping those objects. Plain
 * loads go to Unity Resources or to ResMgr.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using FrameWork;
using LitJson;
using Object = UnityEngine.Object;
using UnityEngine;

/// <summary>
///资源管理
/// </summary>
public class ResManager
{

    /// <summary>
    /// Bundle name to Bundle, filled only by InitAssetMapFileWithContent; LoadBundle, UnloadBundle
    /// and SetBundlePath require the name to be present here.
    /// </summary>
    private Dictionary<string, Bundle> bundleMap = new Dictionary<string, Bundle>();
    /// <summary>
    /// Lower-case asset or scene path to the name of the bundle that holds it; when a path appears
    /// in several configs, the last one wins.
    /// </summary>
    private Dictionary<string, string> assetsMap = new Dictionary<string, string>();

    /// <summary>
    /// Bots 资源依赖项是否已经加载
    /// </summary>
    public bool hasLoadDepBots = false;
    /// <summary>
    /// UI Bundle 依赖项是否已经加载
    /// </summary>
    public bool hasLoadDepUI = false;

    public bool hasLoadDepLevels = false;

	public AssetBundle weaponsUIAb;
	public AssetBundle abl;
    /// <summary>
    /// Read by LoadBotsPrefabByName with a lower-cased key.
    /// </summary>
    public Dictionary<string, UnityEngine.Object> botsBundles = new Dictionary<string, UnityEngine.Object>();
    public Dictionary<string, UnityEngine.Object> weaponsUIBundles = new Dictionary<string, UnityEngine.Object>();
    public Dictionary<string, UnityEngine.Object> weaponsBundles = new Dictionary<string, UnityEngine.Object>();
    public Dictionary<string, UnityEngine.Object> pagesBundles = new Dictionary<string, UnityEngine.Object>();
    /// <summary>
    /// Stage id text to every asset from that stage bundle, filled by LoadStageByID.
    /// </summary>
    public Dictionary<string, List<UnityEngine.Object>> levelsBundles = new Dictionary<string, List<UnityEngine.Object>>();
    /// <summary>
    /// Keyed by the full file name including ".ab", as passed from LoadAllWeaponPart; the UI
    /// variant below works the same way.
    /// </summary>
    public Dictionary<string, List<Object>> weaponsPartBundles = new Dictionary<string, List<UnityEngine.Object>>();
    public Dictionary<string, List<Object>> weaponsUiPartBundles = new Dictionary<string, List<UnityEngine.Object>>();
    static object locker = new object();

    private ResManager()
    {

    }

    static ResManager instance;
    /// <summary>
    /// Double-checked lock: the outer test skips locking once the instance exists, and the inner
    /// test stops two threads that both saw null from each creating one.
    /// </summary>
    public static ResManager GetInstance()
	{
		if (instance == null) {
			lock(locker){
				if(instance == null){
				    instance = new ResManager();
				} 
			}
			
		}	        
        return instance;

    }

    /// <summary>
    /// 初始化Bundle,检查用应用路径的bundle
    /// 一定要再初始化bundle之后调用 
    /// </summary>
    public void InitAssetBundle()
    {
        // Any exception is logged and swallowed, leaving whatever bundles were registered before
        // the failure.
        try
        {
            var outterVersionFile = Path.Combine(Util.DataPath, "files.txt");
            if (Outset.FileUtil.IsExist(outterVersionFile))
            {
                Outset.Log.W("[ResManager] [InitAssetBundle] Outter version file exist!");
                string outterContent = Outset.FileUtil.GetContent(outterVersionFile);
                // The version file is parsed as the same JSON bundle list as InitAssetMapFile,
                // registering or replacing bundles before paths are assigned.
                InitAssetMapFileWithContent(outterContent);
            }
            foreach (string bundleName in bundleMap.Keys)
            {
                var outterAssetBundle = Path.Combine(Application.persistentDataPath, bundleName);
                if (File.Exists(outterAssetBundle))
                {
                    Outset.Log.D("[ResManager] [InitAssetBundle] bundle [{0}] from Outter", bundleName);
                    // A bundle with no file in persistentDataPath gets no path here, so LoadBundle
                    // on it reaches the path check in Bundle.Init with none set.
                    SetBundlePath(bundleName, outterAssetBundle);
                }

                else
                {
                    Outset.Log.W("[ResManager] [InitAssetBundle] the bundle name [{0}] neither in the inner and outter path", bundleName);
                }
            }
        }
        catch (Exception e)
        {
            Outset.Log.W("can't init internal asset bundle due to {0}", e.Message);
        }
    }

    public void InitAssetMapFile(String versionJsonFile)
    {
        string json = File.ReadAllText(versionJsonFile);
        InitAssetMapFileWithContent(json);
    }
    
    public void InitAssetMapFileWithContent(string content)
    {
        // The content must be a JSON array of BundleConfig entries, and paths, scenePaths, allDeps
        // and directDeps are iterated or copied without a null check.
        List<BundleConfig> bundleConfigs = JsonMapper.ToObject<List<BundleConfig>>(content);
        string[] bundles = content.Split('\n');


        foreach (BundleConfig bundleConfig in bundleConfigs)
        {

            Bundle bundle = new Bundle(bundleConfig.name);

            // A name already registered has its old Bundle unloaded, keeping objects already taken
            // from it, and then replaced by a fresh Bundle with no file path, so SetBundlePath
            // must run again for it.
            if (bundleMap.ContainsKey(bundleConfig.name))
            {
                Bundle oldBundle = bundleMap[bundleConfig.name];
                oldBundle.UnLoad(false);
                bundleMap.Remove(bundleConfig.name);
            }
            bundleMap.Add(bundleConfig.name, bundle);

            foreach (string partPath in bundleConfig.paths)
            {
                assetsMap[partPath] = bundleConfig.name;
            }
            foreach (string scenePath in bundleConfig.scenePaths)
            {
                assetsMap[scenePath] = bundleConfig.name;
            }

            bundle.SetAllDependency(bundleConfig.allDeps);
            bundle.SetDirectDependency(bundleConfig.directDeps);
        }
    }

    public void SetBundlePath(String name, String filePath)
    {
        // Precondition: the bundle must already be registered by a config.
        Assert.Be(bundleMap.ContainsKey(name), "try to set file path of bundle [{0}] which is not in the bundleMap ", name);
        Bundle bundle = bundleMap[name];
        bundle.SetFilePath(filePath);
    }

    public Bundle GetBundleByName(string name)
    {
        // Returns null for an unknown name instead of asserting.
        Bundle ret = null;
        bundleMap.TryGetValue(name, out ret);
        return ret;
    }

    public string[] AllBundles()
    {
        // Returns a copy of the current names, so callers can't change bundleMap through it.
        ArrayList allbundleKeys_AL = new ArrayList(bundleMap.Keys);
        return (string[])allbundleKeys_AL.ToArray(typeof(string));
    }

    public void Reset()
    {
        // Unloading comes first because clearing the map drops the only references to loaded
        // bundles.
        UnloadAll(false);
        bundleMap.Clear();
        assetsMap.Clear();
    }

    public void UnloadAll(bool unLoadUsedObject)
    {
        foreach (string bundleName in bundleMap.Keys)
        {
            bundleMap[bundleName].UnLoad(unLoadUsedObject);
        }
    }

    /// <summary>
    /// Returns the registered Bundle, opening it and, through Init, every bundle in its allDeps if
    /// it isn't loaded yet. Example: A lists B, and LoadBundle("A") runs A.Init, which calls
    /// LoadBundle("B"), so B opens after A.
    /// </summary>
    public Bundle LoadBundle(String name)
    {
        Assert.Be(bundleMap.ContainsKey(name), "The bundle [{0}] is not in bundle cache", name);
        Bundle bundle = bundleMap[name];
        if (!bundle.IsLoaded())
        {
            bundle.Init();
        }
        return bundle;

    }

    public void UnloadBundle(String name, Boolean unloadAllLoadedObjects = false)
    {
        Assert.Be(bundleMap.ContainsKey(name), "The bundle [{0}] is not in bundle cache", name);
        Bundle bundle = bundleMap[name];
        bundle.UnLoad(unloadAllLoadedObjects);
    }

    public String LoadScene(String scenePath)
    {
        // Example: "Levels/Main.unity" returns "Main" and looks up "assets/levels/main.unity",
        // joined with the platform's path separator.
        String sceneName = Path.GetFileNameWithoutExtension(scenePath);
        scenePath = Path.Combine("Assets", scenePath);
        scenePath = scenePath.ToLower();
        if (assetsMap.ContainsKey(scenePath))
        {
            string sceneBundleName = assetsMap[scenePath];
            Outset.Log.D("[ResManager] [LoadScene] [{0}] get the scene bundle [{1}]", scenePath, sceneBundleName);
            LoadBundle(sceneBundleName);
        }
        else
        {
            // With no mapped bundle nothing is loaded, and the name is still returned so the
            // caller can load a scene present in the build settings.
            Outset.Log.W("get bundle failed with the path [{0}], use in build settings", scenePath);
        }
        return sceneName;
    }

    public Object Load(string path, bool cache = false)
    {
        return Singleton<ResMgr>.Instance.LoadAsset(path, cache);
    }

    public T Load<T>(string path) where T : UnityEngine.Object
    {
        return UnityEngine.Resources.Load<T>(path);
    }
	
	public ResourceRequest LoadAsync(string path)
	{
		return Resources.LoadAsync (path);
	}

    /// <summary>
    /// 担当资源异步加载的请求
    /// </summary>
    /// <returns></returns>
    
    public ResourceRequest LoadAsync<T>(string path) where T : UnityEngine.Object
    {
        return Resources.LoadAsync<T>(path);
    }

	/// <summary>
    /// 担当资源异步加载的协程
	/// </summary>
	/// <param name="path">资源相对路径</param>
	/// <param name="callBack">UnityEngine.Object资源处理委托</param>
	/// <typeparam name="T">资源处理的类 如Texture 等等</typeparam>
	public void LoadAsync<T>(string path, Action<T> callBack) where T : UnityEngine.Object{
		// The coroutine runs on GameRoot.Instance, so it needs that object active. The callback
		// gets null when the asset is missing or is not a T.
		GameRoot.Instance.StartCoroutine (LoadAsyncCoroutineT(path,callBack));
	}

		
	IEnumerator LoadAsyncCoroutineT<T> (string path, Action<T> callBack) where T : UnityEngine.Object
	{
		ResourceRequest rr = Resources.LoadAsync<T> (path);
		yield return rr;

		if (callBack != null)
			callBack.Invoke (rr.asset as T);
	}
    /// <summary>
    /// 加载Resources下的T类型目录下的资源数组
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    public T[] LoadAll<T>(string path) where T : UnityEngine.Object
    {
        return Resources.LoadAll<T>(path);
    }

    /// <summary>
    /// 通过名字加载角色
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public UnityEngine.Object LoadBotsPrefabByName(String name)
    {
        // The key is lower-cased before lookup, and the dictionary indexer throws if the name was
        // never cached.
        name = name.ToLower();
        Debug.Log("LoadBotsPrefabByName--->>>" + name);
        return botsBundles[name];
    }

    public UnityEngine.Object LoadGunsUIByName(String name)
    {
        Debug.Log("load gun ui!!!");
        UnityEngine.Object gunsUI = null;
        // The file name is lower-cased but the cache key keeps the caller's casing.
        string path = Util.DataPath + "WeaponsUI/" + name.ToLower() + ".ab";
        if (System.IO.File.Exists(path))
        {
            AssetBundle ab = AssetBundle.LoadFromFile(path);
            weaponsUIAb = ab;
            // Only the first asset of the bundle is taken. When the name is already cached, the
            // old entry stays but this new object is returned.
            gunsUI = (UnityEngine.Object)ab.LoadAllAssets()[0];
            if (!weaponsUIBundles.ContainsKey(name))
            {
                weaponsUIBundles.Add(name, gunsUI);
            }
            // Unload(false) frees the bundle while keeping the objects already loaded from it
            // usable.
            ab.Unload(false);
        }
        return gunsUI;
    }

    public void LoadStageByID(int id)
    {
        Debug.Log("load stage !!!");
        // Example: id 3 opens "Stage/3.ab" and caches under "3". There is no existence check
        // before loading.
        string path = Util.DataPath + "Stage/" + id + ".ab";
        AssetBundle stage = AssetBundle.LoadFromFile(path);
        UnityEngine.Object[] assets = stage.LoadAllAssets();
        List<UnityEngine.Object> objs = new List<UnityEngine.Object>();
        foreach (UnityEngine.Object asset in assets)
        {
            objs.Add(asset);
        }
        string key = id.ToString();
        // A repeated id keeps the first cached list, though the bundle is opened and read again.
        if (!levelsBundles.ContainsKey(key))
        {
            levelsBundles.Add(key, objs);
        }
        stage.Unload(false);
    }

    public void LoadWeaponPartByID(string weaponID)
    {
        Debug.Log("load weapon part !!!");
        string name = weaponID;
        // No extension is appended, because callers pass the full file name.
        string path = Util.DataPath + "WeaponPart/" + name;
        AssetBundle weaponPartBundle = AssetBundle.LoadFromFile(path);
        // Skips a bundle that failed to open instead of reading from null.
        if (weaponPartBundle != null)
        {
            UnityEngine.Object[] assets = weaponPartBundle.LoadAllAssets();
            List<UnityEngine.Object> objs = new List<UnityEngine.Object>();
            foreach (UnityEngine.Object asset in assets)
            {
                objs.Add(asset);
            }
            if (!weaponsPartBundles.ContainsKey(name))
            {
                weaponsPartBundles.Add(name, objs);
            }
            weaponPartBundle.Unload(false);
        }
        
    }

    public void LoadAllWeaponPart()
    {
        string path = Util.DataPath + "WeaponPart/";
        if (!Directory.Exists(path))
        {
            return;
        }
        DirectoryInfo folder = new DirectoryInfo(path);
        foreach (FileInfo file in folder.GetFiles("*.ab"))
        {
            string n = file.Name;
            // Zero-length files are skipped, so an empty file doesn't reach
            // AssetBundle.LoadFromFile.
            if (file.Length != 0)
            {
                LoadWeaponPartByID(n);
            }
        }
        Debug.Log("加载武器部位完毕！！！");
    }

    public void LoadAllWeaponUIPart()
    {
        string path = Util.DataPath + "WeaponUIPart/";
        if (!Directory.Exists(path))
        {
            return;
        }
        DirectoryInfo folder = new DirectoryInfo(path);
        foreach (FileInfo file in folder.GetFiles("*.ab"))
        {
            string n = file.Name;
            if (file.Length != 0)
            {
                LoadWeaponUIPartByID(n);
            }
        }
        Debug.Log("加载武器UI部位完毕！！！");
    }

    public void LoadWeaponUIPartByID(string weaponID)
    {
        Debug.Log("load weapon part !!!");
        string name = weaponID;
        string path = Util.DataPath + "WeaponUIPart/" + name;
        AssetBundle weaponPartBundle = AssetBundle.LoadFromFile(path);
        
        if (weaponPartBundle != null)
        {
            UnityEngine.Object[] assets = weaponPartBundle.LoadAllAssets();
            List<UnityEngine.Object> objs = new List<UnityEngine.Object>();
            foreach (UnityEngine.Object asset in assets)
            {
                objs.Add(asset);
            }
            if (!weaponsUiPartBundles.ContainsKey(name))
            {
                weaponsUiPartBundles.Add(name, objs);
            }
            weaponPartBundle.Unload(false);
        }
        
    }

    IEnumerator LoadWeaponUIDepend()
    {
        // Yields until the shared dependency bundle opens; the result is neither stored nor
        // unloaded here.
        AssetBundleCreateRequest req = AssetBundle.LoadFromFileAsync(Util.DataPath + "WeaponsUI/" + "weapons_ui_depends.ab");
        yield return req;
        Debug.Log("加载武器UI依赖项完毕......");
    }

    IEnumerator LoadGunsDepend()
    {
        AssetBundleCreateRequest req = AssetBundle.LoadFromFileAsync(Util.DataPath + "Weapons/" + "weapons_depends.ab");
        yield return req;
        Debug.Log("加载武器依赖项完毕......");
    }

    IEnumerator LoadGuns()
    {
        string path = Util.DataPath + "Weapons/";
        if (!Directory.Exists(path))
        {
            yield break;
        }
        DirectoryInfo folder = new DirectoryInfo(path);

        foreach (FileInfo file in folder.GetFiles("*.ab"))
        {
            // The shared dependency bundle is excluded because it is not a weapon of its own.
            if (!file.Name.Contains("weapons_depends"))
            {
                if (file.Length != 0)
                {
                    // The key is the text before the first dot. Example: "rifle.ab" gives "rifle",
                    // and "rifle.v2.ab" also gives "rifle".
                    string s1 = file.Name.Split('.')[0];
                    // Each weapon is awaited in turn, so only one weapon bundle is open at a time.
                    yield return LoadGunsByName(s1);
                }
            }
        }
    }

    public IEnumerator LoadGunsByName(string name)
    {
        Debug.Log("load Guns!!!");

        string path = Util.DataPath + "Weapons/" + name.ToLower() + ".ab";
        AssetBundleCreateRequest req = AssetBundle.LoadFromFileAsync(path);
        yield return req;
        // Loads the first asset name the bundle reports, which assumes one main asset per weapon
        // bundle.
        UnityEngine.Object gunObj = req.assetBundle.LoadAsset(req.assetBundle.GetAllAssetNames()[0]);
        if (!weaponsBundles.ContainsKey(name))
        {
            weaponsBundles.Add(name, gunObj);
        }
        req.assetBundle.Unload(false);

    }
    /// <summary>
    /// Synchronous form of LoadGunsByName for use outside a coroutine. It takes the first of all
    /// assets instead of the first listed name.
    /// </summary>
    public void LoadGunsByNameAfterDownload(string name){
        string path = Util.DataPath + "Weapons/" + name.ToLower() + ".ab";
        AssetBundle ab = AssetBundle.LoadFromFile(path);
        if (!weaponsBundles.ContainsKey(name))
        {
            weaponsBundles.Add(name, ab.LoadAllAssets()[0]);
        }
        ab.Unload(false);
    }
    IEnumerator LoadPages()
    {
        string[] pageNames = Enum.GetNames(typeof(Pages));
        for (int i = 0; i < pageNames.Length; i++)
        {
            string name = pageNames[i];
            // Example: a Pages name "MainMenu" loads "Ui/mainmenu.ab" and is cached as "mainmenu".
            string pageName = name.ToLower();
            yield return LoadUIByName(pageName);

        }
    }

    IEnumerator LoadUIDepend()
    {
        AssetBundleCreateRequest req = AssetBundle.LoadFromFileAsync(Util.DataPath + "Ui/" + "ui_depends.ab");
        yield return req;
        Debug.Log("加载UI依赖项完毕......");
    }

    public IEnumerator LoadUIByName(string name)
    {
        Debug.Log("load UI!!!");
        
        string path = Util.DataPath + "Ui/" + name.ToLower() + ".ab";
        AssetBundleCreateRequest req = AssetBundle.LoadFromFileAsync(path);
        yield return req;
        UnityEngine.Object uiObj = req.assetBundle.LoadAsset(req.assetBundle.GetAllAssetNames()[0]);
        // On a repeat name the first object stays cached and the newly loaded one is dropped.
        if (!pagesBundles.ContainsKey(name))
        {
            pagesBundles.Add(name, uiObj);
            Debug.Log("加载UI："+ name+"成功");
        }
        req.assetBundle.Unload(false);
    }

}

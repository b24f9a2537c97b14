/*
 * Keeps loaded Unity objects in a string-keyed cache and loads assets and scenes into it. Each
 * entry is a CacheBase marked Temp or Stable from the caller's cache flag. DisposeTempCache frees
 * Temp entries, while Stable ones stay cached. Assets are sought in the cache, then in Resources,
 * then in an asset bundle through MultiABMgr. Scenes come from the build, or from bundles under
 * HUtils.DataPath together with their manifest dependencies.
 */
using System;
using System.Collections;
using JetBrains.Annotations;
using FrameWork.HotUpdate;
using System.Linq;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.Networking;

namespace FrameWork
{
    public class ResMgr : FrameWork.Singleton<ResMgr>
    {
        /// <summary>
        /// Keyed by asset path, file name or scene name, depending on which loader added the entry;
        /// the property can also replace the whole dictionary.
        /// </summary>
        Dictionary<string, CacheBase> gameCaches = new Dictionary<string, CacheBase>();

        public Dictionary<string, FrameWork.HotUpdate.CacheBase> GameCaches
        {
            get { return gameCaches; }
            set { gameCaches = value; }
        }
        /// <summary>
        /// Bundle paths with a load in progress. LoadAB waits while its path is listed, so the same
        /// bundle is not started twice at once.
        /// </summary>
        public List<string> loadingAbList = new List<string>();
        /// <summary>
        /// Initializes the manifest loader that StartLoadScene queries for scene bundle
        /// dependencies.
        /// </summary>
        public void ResInit()
        {
            ABManifestLoader.GetInstance().Init();
        }
        /// <summary>
        /// Adds only when the name is new; for a duplicate name the first entry stays and the new
        /// object is ignored.
        /// </summary>
        public void AddCache(string name, CacheType type, UnityEngine.Object obj)
        {
            if (!GameCaches.ContainsKey(name))
            {
                var cacheBase = new CacheBase(name, type, obj);
                GameCaches.Add(name, cacheBase);
            }
        }
        /// <summary>
        /// Replaces only existing entries; unlike AddCache, an unknown name is ignored.
        /// </summary>
        public void ModifyCache(string name, CacheType type, UnityEngine.Object obj)
        {
            if (GameCaches.ContainsKey(name))
            {
                var cacheBase = new CacheBase(name, type, obj);
                GameCaches[name] = cacheBase;
            }
        }
        /// <summary>
        /// Returns null both for a missing name and for an entry that holds null.
        /// </summary>
        public UnityEngine.Object GetCache(string cacheName)
        {
            if (GameCaches.ContainsKey(cacheName))
            {
                return GameCaches[cacheName].obj;
            }
            return null;
        }

        public  void RemoveCache(string cacheName)
        {
            if (GameCaches.ContainsKey(cacheName))
            {
                GameCaches.Remove(cacheName);
            }
        }

        public bool ContainsCache(string cacheName)
        {
            return gameCaches.ContainsKey(cacheName);
        }

        /// <summary>
        /// Works on a snapshot of the values so entries can be removed inside the loop. Stable
        /// entries holding an AssetBundle only get DisposeABMirrorMemory and stay cached, while
        /// Temp entries are disposed and removed. Unused assets are then unloaded and a garbage
        /// collection is forced.
        /// </summary>
        public void DisposeTempCache()
        {
            var caches = GameCaches.Values.ToList();
            for (var i = 0; i < caches.Count; i++)
            {
                if (caches[i].type == CacheType.Stable && caches[i].obj is AssetBundle)
                {
                    caches[i].DisposeABMirrorMemory();
                }

                if (caches[i].type == CacheType.Temp)
                {
                    caches[i].Dispose();
                    RemoveCache(caches[i].name);
                }
            }
            Resources.UnloadUnusedAssets();
            GC.Collect();
        }

        /// <summary>
        /// Calls DisposeABMirrorMemory on every AssetBundle entry, Stable or Temp, and drops it
        /// from the cache without calling Dispose.
        /// </summary>
        public void DisposeAssetBundleMirrorMemory()
        {
            var caches = GameCaches.Values.ToList();
            for (var i = 0; i < caches.Count; i++)
            {
                if (caches[i].obj is AssetBundle)
                {
                    caches[i].DisposeABMirrorMemory();
                    RemoveCache(caches[i].name);
                }
            }
        }
        /// <summary>
        /// Unused assets are unloaded and garbage is collected even when the name is not cached.
        /// </summary>
        public void DisposeCache([NotNull] string assetName)
        {
            if (ContainsCache(assetName))
            {
                GameCaches[assetName].Dispose();
                RemoveCache(assetName);
            }
            Resources.UnloadUnusedAssets();
            GC.Collect();
        }

        /// <summary>
        /// Runs StartLoadAsset as a coroutine; the callback gets the loaded object and the same
        /// args array back.
        /// </summary>
        public void LoadAsset(string assetPath, object[] args, Action<UnityEngine.Object, object[]> onAssetComplete, bool cache = false)
        {
            this.StartCoroutine(StartLoadAsset(assetPath, args, onAssetComplete, cache));
        }

        /// <summary>
        /// Looks up the full path first, then the file name after the last '/'. "UI/Panels/Login"
        /// tries "UI/Panels/Login", then "Login", the key the coroutine loader uses. An entry
        /// holding null falls through to Resources.Load, whose result is cached under the full
        /// path. No bundle is read here, so a miss returns null.
        /// </summary>
        public UnityEngine.Object LoadAsset(string assetPath, bool cache = false)
        {
            var assetName = assetPath.Substring(assetPath.LastIndexOf('/') + 1);

            if (ContainsCache(assetPath))
            {
                UnityEngine.Debug.Log("从缓存获取 预制体：" + assetPath);
                var pre = GetCache(assetPath);
                if (pre != null)
                {
                    UnityEngine.Debug.Log("从缓存获取 预制体成功：" + assetPath);
                    return GetCache(assetPath);
                }
                else
                {
                    UnityEngine.Debug.Log("从缓存获取 预制体失败：" + assetPath + "is null");
                }
            }

            if (ContainsCache(assetName))
            {
                UnityEngine.Debug.Log("从缓存获取 预制体：" + assetName);
                var pre = GetCache(assetName);
                if (pre != null)
                {
                    UnityEngine.Debug.Log("从缓存获取 预制体成功：" + assetName);
                    return GetCache(assetName);
                }
                else
                {
                    UnityEngine.Debug.Log("从缓存获取 预制体失败：" + assetName + "is null");
                }
            }

            var pref = Resources.Load(assetPath);
            if (pref != null)
            {
                UnityEngine.Debug.Log("从游戏内获取 预制体：" + assetPath);
                AddCache(assetPath, cache ? CacheType.Stable : CacheType.Temp, pref);
                return pref;
            }
            return null;
        }
        public void LoadScene(string sceneName, Action<string> callBack, bool cache = false)
        {
            UnityEngine.Debug.Log("LoadScene------------------------------------------1 ");
            StartCoroutine(StartLoadScene(sceneName, callBack, cache));
        }
        /// <summary>
        /// When no bundle file exists at DataPath+PATH_SCENE+sceneName, the scene is loaded by name
        /// from the build. Otherwise its dependency bundles and the scene bundle are loaded and
        /// cached before the scene itself.
        /// </summary>
        IEnumerator StartLoadScene(string sceneName, Action<string> callBack, bool cache)
        {
            UnityEngine.Debug.Log("LoadScene------------------------------------------2 ：" + sceneName);
            var pathToLoadFrom = HUtils.DataPath + HConstant.PATH_SCENE + sceneName;
            if (!HUtils.HasFile(pathToLoadFrom))
            {
                UnityEngine.Debug.Log("LoadScene------------------------------------------3");
                yield return SceneManager.LoadSceneAsync(sceneName);
                if (callBack != null)
                {
                    callBack(sceneName);
                }
            }
            else
            {
                UnityEngine.Debug.Log("LoadScene------------------------------------------4");
                // Dependencies are looked up under "scene/" plus the lower-cased scene name. Each
                // one that exists on disk and is not yet cached is loaded from DataPath and cached
                // under its path with PATH_SCENE removed.
                var ss = "scene/" + sceneName.ToLower();
                var dependencies = ABManifestLoader.GetInstance().RetrivaAllAssetName(ss);
                for (var i = 0; i < dependencies.Length; i++)
                {
                    var pathToLoadFromAppContentDependency = HUtils.DataPath + dependencies[i];
                    if (!HUtils.HasFile(pathToLoadFromAppContentDependency))
                    {
                        Debug.Log("依赖项 " + dependencies[i] + "不存在！！！");
                        continue;
                    }
                    var dependencyAssetName = dependencies[i].Replace(HConstant.PATH_SCENE, string.Empty);

                    if (ContainsCache(dependencyAssetName))
                    {
                        continue;
                    }

                    var pathToLoadFromDependency = string.Format("{0}{1}", HUtils.DataPath, dependencies[i]);
                    var setupAssetBundleCreateRequest = AssetBundle.LoadFromFileAsync(pathToLoadFromDependency);

                    yield return setupAssetBundleCreateRequest;

                    var assetBundle = setupAssetBundleCreateRequest.assetBundle;

                    // A dependency that fails to load is skipped and does not stop the scene load.
                    if (assetBundle != null)
                    {
                        Debug.Log("加载场景依赖项成功：" + dependencies[i]);

                        if (!ContainsCache(dependencyAssetName))
                        {
                            AddCache(dependencyAssetName, cache ? CacheType.Stable : CacheType.Temp, assetBundle);
                        }
                    }
                }

                UnityEngine.Debug.Log("加载场景------------------------------------------3 ");
                var pathToLoadFromAppContent = string.Format("file:///{0}{1}{2}", HUtils.DataPath, HConstant.PATH_SCENE, sceneName);
                // The stored SceneVersion counter rises on every call: 0 to 1 on the first call,
                // then 2. LoadFromCacheOrDownload therefore never matches the version of a copy it
                // cached before, and reads the file again.
                if (!PlayerPrefs.HasKey("SceneVersion"))
                {
                    PlayerPrefs.SetInt("SceneVersion", 0);
                }
                var version = PlayerPrefs.GetInt("SceneVersion") + 1;
                PlayerPrefs.SetInt("SceneVersion", version);
                if (!ContainsCache(sceneName))
                {
                    var www = WWW.LoadFromCacheOrDownload(pathToLoadFromAppContent, version);
                    while (!www.isDone)
                    {
                        yield return new WaitForEndOfFrame();
                    }

                    // If the request errors or gives no bundle, only a log line is written and
                    // callBack is never called.
                    if (www.error == null)
                    {
                        var ab = www.assetBundle;


                        if (ab != null)
                        {
                            // The scene bundle is cached before the scene loads, so a later call
                            // takes the branch that loads the scene directly.
                            AddCache(sceneName, cache ? CacheType.Stable : CacheType.Temp, ab);
                            yield return SceneManager.LoadSceneAsync(sceneName);
                            if (callBack != null)
                            {
                                callBack(sceneName);
                            }
                        }
                        else
                        {
                            Debug.Log("场景AB==null！！！");
                        }
                    }
                    else
                    {
                        Debug.Log("加载场景失败: " + www.error);
                    }
                }
                else
                {
                    yield return SceneManager.LoadSceneAsync(sceneName);
                    if (callBack != null)
                    {
                        callBack(sceneName);
                    }
                }

            }
        }

        /// <summary>
        /// The cache is checked by file name only. A Resources hit is cached under that name and
        /// reported at once. A miss goes to LoadAB, with the lower-cased full path as the bundle
        /// path and no load-complete callback.
        /// </summary>
        IEnumerator StartLoadAsset(string assetPath, object[] args, Action<UnityEngine.Object, object[]> onAssetComplete, bool cache)
        {
            var assetname = assetPath.Substring(assetPath.LastIndexOf('/') + 1);
            if (ContainsCache(assetname))
            {
                UnityEngine.Object assetObj = GetCache(assetname);
                if (onAssetComplete != null)
                {
                    onAssetComplete(assetObj, args);
                }
            }
            else
            {
                var pref = Resources.Load(assetPath);
                if (pref != null)
                {
                    AddCache(assetname, cache ? CacheType.Stable : CacheType.Temp, pref);
                    if (onAssetComplete != null)
                    {
                        onAssetComplete(pref, args);
                    }
                    Debug.Log("从游戏内加载资源：" + assetPath);
                }
                else
                {
                    Debug.Log("从AB包加载资源：" + assetPath);
                    yield return LoadAB(assetname, assetPath.ToLower(), null, args, onAssetComplete, cache);
                }
            }
        }

        /// <summary>
        /// Checks each frame while another load of abPath is running, then lists the path. It
        /// creates a MultiABMgr with the asset callback and args and yields on its LoadAssetBundle.
        /// </summary>
        IEnumerator LoadAB(string assetName, string abPath, Action<string> onLoadComplete, object[] args, Action<UnityEngine.Object, object[]> onAssetLoadComplete, bool cache)
        {
            while (loadingAbList.Contains(abPath))
            {
                yield return null;
            }
            if (!loadingAbList.Contains(abPath))
            {
                loadingAbList.Add(abPath);
            }
            if (string.IsNullOrEmpty(abPath))
            {
                yield return null;
            }
            MultiABMgr mAbMgr = new MultiABMgr(assetName, abPath, null, args, onAssetLoadComplete, cache);
            yield return mAbMgr.LoadAssetBundle(abPath);
        }
    }
}

/*
 * Loads a single AssetBundle from a local file under HUtils.DataPath whose path is derived from
 * the bundle path, reusing ResMgr's cache when that file is already cached, and wraps the bundle
 * in an AssetLoader for asset reads. The completion callback is how MultiABMgr learns the bundle
 * is ready; it runs after a cache hit, a successful load, and a load that returns no bundle.
 */
using System;
using System.Collections;
using UnityEngine;

namespace FrameWork.HotUpdate
{
    public class SingleABLoader
    {
        private AssetLoader _assetLoader;
        
        private string _abPath;
        private string _abDownloadPath;
        
        //AssetBundle加载好之后的回调 用来解决先加载A AB 后加载B AB, 加载B AB可能只需要0.1s就完事了 但是加载A AB依赖B AB 比较久 所以加载完成后回调
        private Action<string> onAssetBundleDownloadComplete;
        
        private bool cache;

        public SingleABLoader(string abPath, Action<string> onDownloadComplete,bool cache)
        {
            this._abPath = abPath;
            this.cache = cache;

            onAssetBundleDownloadComplete = onDownloadComplete;

            var downLoadFileDir = string.Empty;
            // The last path segment including its leading '/'. E.g. "res/weapon/weapon_sword_ui"
            // gives "/weapon_sword_ui", which the weapon branch turns into "/sword", so the file
            // is DataPath + "weapon/sword".
            var good = abPath.Substring(abPath.LastIndexOf('/'));

            // Branches are tested in this order by substring, so a path matching several takes the
            // first; a path matching none leaves the local path empty.
            if (abPath.Contains("weapon/"))
            {
                good = good.Replace("weapon_", string.Empty);
                if (good.Contains("_ui"))
                    good = good.Replace("_ui", string.Empty);

                downLoadFileDir = HUtils.DataPath + "weapon" + good;
            }else if (abPath.Contains("ai/"))
            {
                downLoadFileDir = HUtils.DataPath + "ai" + good;
            }else if (abPath.Contains("scene"))
            {
                downLoadFileDir = HUtils.DataPath + "scene" + good;
            }else if (abPath.Contains("common"))
            {
                downLoadFileDir = HUtils.DataPath + "common/" + good;
            }

            //资源下载成本地的地址
            _abDownloadPath = downLoadFileDir;
        }
        
        public IEnumerator loadAssetBundle()
        {
            // The cache is keyed by the local file path, not by the bundle path.
            if (Singleton<ResMgr>.Instance.ContainsCache(_abDownloadPath))
            {
                var asset = Singleton<ResMgr>.Instance.GetCache(_abDownloadPath) as AssetBundle;
                if (asset != null)
                {
                    _assetLoader = new AssetLoader(asset, _abPath);
                    if (onAssetBundleDownloadComplete != null)
                    {
                        onAssetBundleDownloadComplete.Invoke(_abPath);
                    }
                }
                else
                {
                    // A cached entry that is not an AssetBundle logs an error and skips the
                    // callback, so MultiABMgr never goes on to load the asset.
                    Debug.LogError("ERROR:" + _abPath);
                }
                yield return null;
                yield break;
            }

            AssetBundleCreateRequest request = AssetBundle.LoadFromFileAsync(_abDownloadPath);
            yield return request;

            if (request != null && request.isDone && request.progress >= 1.0f)
            {
                if (request.assetBundle != null)
                {
                    _assetLoader = new AssetLoader(request.assetBundle, _abPath);
                    if (onAssetBundleDownloadComplete != null)
                    {
                        onAssetBundleDownloadComplete.Invoke(_abPath);
                    }
                    // The callback runs before this line, so the asset load it triggers happens
                    // before the bundle enters the cache; cache picks a permanent or a normal
                    // entry.
                    Singleton<ResMgr>.Instance.AddCache(_abDownloadPath, cache ? CacheType.Permenant : CacheType.Normal, request.assetBundle);
                }
                else
                {
                    Debug.LogError("ERROR:" + _abDownloadPath);
                    // The callback still runs on a failed load so waiters move on; LoadAsset then
                    // does nothing because _assetLoader stays null.
                    if (onAssetBundleDownloadComplete != null)
                    {
                        onAssetBundleDownloadComplete.Invoke(_abPath);
                    }
                }
            }

        }

        public void LoadAsset(string assetName, object[] args, Action<UnityEngine.Object,object[]> callBack,bool isCache)
        {
            // Before a successful load, or after a failed one, the call is dropped and callBack is
            // not invoked.
            if (_assetLoader != null)
            {
                _assetLoader.LoadAsset(assetName,args ,callBack,isCache);
            }
        }
    }
}

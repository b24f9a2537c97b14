/*
 * Loads single assets by name out of one already opened AssetBundle. LoadAsset runs the
 * LoadAssetAsync coroutine on GameRoot's instance. Once the request finishes with a non-null
 * asset, the asset is registered with ResMgr under its asset name, as Cache or NoCache according
 * to isCache. Only after that is callBack invoked, with the asset and the caller's args passed
 * through unchanged.
 */
using System;
using System.Collections;
using UnityEngine;

namespace FrameWork.HotUpdate
{
    /// <summary>
    /// 解析AB包中的资源文件，使之变为游戏中的资源
    /// </summary>
    public class AssetLoader
    {
        //使用AB包来自AssetBundle.LoadFromFileAsync
        AssetBundle _currentAssetBundle;
        private string _abName;

        public AssetLoader(AssetBundle ab, string abName)
        {
            // A null bundle is only logged, and the instance is still built with no bundle and no
            // name.
            if (ab != null)
            {
                _currentAssetBundle = ab;
                _abName = abName;
            }
            else
            {
                Debug.LogError("Error：初始化AssetLoader资源加载类时，收到的AssetBundle为空");
            }
        }

        public void LoadAsset(string assetName, object[] args, Action<UnityEngine.Object, object[]> callBack, bool isCache)
        {
            GameRoot.Instance.StartCoroutine(LoadAssetAsync(assetName, args, callBack, isCache));
        }

        IEnumerator LoadAssetAsync(string assetName, object[] args, Action<UnityEngine.Object, object[]> callBack, bool isCache)
        {
         
            AssetBundleRequest abRequest = _currentAssetBundle.LoadAssetAsync(assetName);
            yield return abRequest;
            if (abRequest.isDone)
            {
                if (abRequest.asset != null)
                {
                    Singleton<ResMgr>.Instance.AddCache(assetName, isCache ? CacheType.Cache : CacheType.NoCache, abRequest.asset);
                    //成功加载出资源之后在回调返回
                    //实例化并不是创建新的资源，缓存中有资源，调用实例化就是从缓存中取到资源添加到游戏中
                    if (callBack != null)
                    {
                        callBack(abRequest.asset, args);
                    }
                }
                else
                {
                    // An asset name that is not in the bundle yields a null asset. It is logged
                    // and the callback is never called, so the caller receives nothing back.
                    Debug.LogError("abRequest.asset is null!!!!");
                }
            }
            else
            {
                Debug.LogError("Error::AssetLoader加载中");
            }
        }
    }
}

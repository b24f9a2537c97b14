/*
 * Loads one AssetBundle together with the bundles the manifest lists as its dependencies, then
 * loads one named asset from it. LoadAssetBundle records an ABRelation for each bundle, loads
 * every dependency first through LoadReference, which recurses into LoadAssetBundle only for
 * bundles not seen yet, and then loads the bundle itself through a SingleABLoader kept per path.
 * Each loader reports to LoadABComplete, which acts only for the path given to the constructor: it
 * clears that path from ResMgr's loading list, calls onAllABLoadComplete and then loads
 * currentAssetName with the stored args and callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace FrameWork.HotUpdate
{
//     组合式AssetBundleMgr,通常去处理复杂的关系
//     1.一个AssetBundle依赖其它AB资源(个数)
//     2.一个AssetBundle引用计数(不是某个资源,是资源文件)
    public class MultiABMgr
    {
        private SingleABLoader singleABLoader;

        /// <summary>
        /// One SingleABLoader per bundle path, created on first load and reused; LoadAsset looks
        /// bundles up here.
        /// </summary>
        private Dictionary<string, SingleABLoader> dicSingleABLoaderCache;

        private string currentABPath;

        private string currentAssetName;

        /// <summary>
        /// Dependency and reference links by bundle name, shared by all recursive LoadAssetBundle
        /// calls of this manager.
        /// </summary>
        private Dictionary<string, ABRelation> dicABRelation;
        private Action<string> onAllABLoadComplete;
        private Action<UnityEngine.Object, object[]> onAssetLoadComplete;
        private bool cache;
        private object[] args;

        public MultiABMgr(string assetName, string assetPath, Action<string> onAllABLoadComplete, object[] args,Action<UnityEngine.Object,object[]> onAssetLoadComplete, bool cache)
        {
            currentABPath = assetPath;
            currentAssetName = assetName;
            this.dicABRelation = new Dictionary<string, ABRelation>();
            this.dicSingleABLoaderCache = new Dictionary<string, SingleABLoader>();
            this.onAllABLoadComplete = onAllABLoadComplete;
            this.onAssetLoadComplete = onAssetLoadComplete;
            this.cache = cache;
            this.args = args;
        }
        
        private void LoadABComplete(string assetPath)
        {
            // Dependency bundles report here too but are ignored; only the requested bundle
            // triggers the asset load.
            if (assetPath.Equals(currentABPath))
            {
                if (Singleton<ResMgr>.Instance.loadingAbList.Contains(assetPath))
                {
                    Singleton<ResMgr>.Instance.loadingAbList.Remove(assetPath);
                }

                if (onAllABLoadComplete != null)
                {
                    onAllABLoadComplete(assetPath);
                }

                LoadAsset(assetPath, currentAssetName, args, onAssetLoadComplete,cache);
            }
        }
        
        //加载数据
        public IEnumerator LoadAssetBundle(string abPath)
        {
            if (!dicABRelation.ContainsKey(abPath))
            {
                ABRelation newrelation = new ABRelation(abPath);
                this.dicABRelation.Add(abPath, newrelation);
            }

            ABRelation currRelation = this.dicABRelation[abPath];
            var abFileName = abPath;
            // The manifest is queried without the platform folder, so that prefix is stripped;
            // e.g. if GetPlatform returns "Android", "Android/ui/main" is looked up as "ui/main".
            if (abPath.Contains(HUtils.GetPlatform() + "/"))
                abFileName = abPath.Replace(HUtils.GetPlatform() + "/", string.Empty);

            var allAB = ABManifestLoader.GetInstance().RetrivaAllAssetName(abFileName);
            foreach (var item in allAB)
            {
                currRelation.AddDepence(item);
                // Dependencies load one after another and all before the bundle itself.
                yield return LoadReference(item, abPath);
            }

            if (dicSingleABLoaderCache.ContainsKey(abPath))
            {
                yield return dicSingleABLoaderCache[abPath].loadAssetBundle();
            }
            else
            {
                this.singleABLoader = new SingleABLoader(abPath, LoadABComplete, cache);
                this.dicSingleABLoaderCache.Add(abPath, singleABLoader);
                yield return this.singleABLoader.loadAssetBundle();
            }
        }

        public IEnumerator LoadReference(string abName, string refAbName)
        {
            // A known bundle only gains the new referrer and is not loaded again.
            if (dicABRelation.ContainsKey(abName))
            {
                var relation = dicABRelation[abName];
                relation.AddReference(refAbName);
            }
            else
            {
                var relation = new ABRelation(abName);
                relation.AddReference(refAbName);
                this.dicABRelation.Add(abName, relation);
                yield return LoadAssetBundle(abName);
            }
        }

        public void LoadAsset(string abPath, string assetName, object[] args, Action<UnityEngine.Object,object[]> callBack,bool isCache)
        {
            if (dicSingleABLoaderCache.ContainsKey(abPath))
            {
                dicSingleABLoaderCache[abPath].LoadAsset(assetName, args, callBack,isCache);
            }
            else
            {
                // Reached when no SingleABLoader was made for the path; the callback is then never
                // invoked.
                Debug.LogError("no this abPath:");
            }
        }
    }
}

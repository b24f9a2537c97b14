/*
 * Wraps a loaded UnityEngine.Object under a name together with its CacheType. Both disposal
 * methods unload AssetBundles with Unload(false), which frees the bundle's own data but keeps
 * assets already loaded from it.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace FrameWork.HotUpdate
{

    /// <summary>
    /// 用于ab包的加载缓存
    /// </summary>
    public class CacheBase : IDisposable
    {
        public string name;
        public CacheType type;
        public Object obj;

        public CacheBase(string name, CacheType type, Object obj)
        {
            this.name = name;
            this.type = type;
            this.obj = obj;
        }

        public void Dispose()
        {
            //卸载assetBundle
            if (obj is AssetBundle)
            {
                (obj as AssetBundle).Unload(false);
            }
            // Dispose drops the reference for any object type, while DisposeABMirrorMemory leaves
            // non-bundle objects in place.
            obj = null;
            Debug.Log("移除缓存：" + name);
        }

        public void DisposeABMirrorMemory()
        {
            // Unload清掉AB包中的内存镜像，使用AB包加载的资源引用丢失
            if (obj != null && obj is AssetBundle)
            {
                (obj as AssetBundle).Unload(false);
                obj = null;
                Debug.Log("移除AB镜像内存：" + name);
            }
        }

    }
}

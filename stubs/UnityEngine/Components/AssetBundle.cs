// Stand-in for Unity's AssetBundle: there are no bundles, so loads give null and requests complete at once with null.
namespace UnityEngine
{
    public class AssetBundle : Object
    {
        public static AssetBundle LoadFromFile(string path) { return null; }

        public static AssetBundleCreateRequest LoadFromFileAsync(string path) { return new AssetBundleCreateRequest(); }

        public static AssetBundle LoadFromMemory(byte[] binary) { return null; }

        public Object LoadAsset(string name) { return null; }

        public AssetBundleRequest LoadAssetAsync(string name) { return new AssetBundleRequest(); }

        public Object[] LoadAllAssets() { return new Object[0]; }

        public string[] GetAllAssetNames() { return new string[0]; }

        /// <summary>
        /// Unload does nothing here, while Unity frees the bundle and, given true, also destroys
        /// the assets loaded from it.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) { }
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        public AssetBundleCreateRequest()
        {
            isDone = true;
            progress = 1f;
        }

        public AssetBundle assetBundle { get { return null; } }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        public AssetBundleRequest()
        {
            isDone = true;
            progress = 1f;
        }

        public Object asset { get { return null; } }
    }

    public class AssetBundleManifest : Object { }
}

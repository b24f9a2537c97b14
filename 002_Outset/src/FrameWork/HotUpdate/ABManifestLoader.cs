using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

namespace FrameWork.HotUpdate
{
    public class ABManifestLoader : IDisposable
    {
        string allText;
        Dictionary<string, string[]> dic = new Dictionary<string, string[]>();
        private static ABManifestLoader _Instance;
        private  AssetBundleManifest _manifestObj = null;
        private string _strManifestPath;
        private AssetBundle _abReadManifest;

        public bool IsLoadFinish { get; private set; }


        public ABManifestLoader()
        {
            _strManifestPath = "DownloadList/" + HUtils.GetPlatform() + ".manifest";
            Debug.Log("_strManifestPath = " + _strManifestPath);
        }

        public AssetBundleManifest GetABManifestObj()
        {
            if (IsLoadFinish)
            {
                if (_manifestObj != null)
                    return _manifestObj;
                else
                    Debug.LogError("ERROR：null");
            }

            return null;
        }
        public static ABManifestLoader GetInstance()
        {
            if (_Instance == null)
            {
                _Instance = new ABManifestLoader();
            }
            return _Instance;
        }

        public IEnumerator LoadManifestFile()
        {
            AssetBundleCreateRequest readRequest= AssetBundle.LoadFromFileAsync(_strManifestPath);

            yield return readRequest;
            if (readRequest.isDone && readRequest.progress >= 1.0f)
            {
                AssetBundle ab = readRequest.assetBundle;
                if (ab != null)
                {
                    _abReadManifest = ab;
                    _manifestObj = _abReadManifest.LoadAsset("AssetBundleManifest") as AssetBundleManifest;
                    IsLoadFinish = true;
                    _abReadManifest.Unload(false);
                }
                else
                {
                    Debug.LogError("ERROR:加载失败");
                }
            }
        }

        public string[] RetrivaAllAssetName(string abName)
        {
            if (dic.ContainsKey(abName))
            {
                return dic[abName];
            }
            return new string[0];
        }

        public void Dispose()
        {
            if (_abReadManifest != null)
            {
                //卸载，并去出了内存镜像，因此，使用这个AB加载出的Asset都会丢失
                _abReadManifest.Unload(true);
            }
        }

        public void Init()
        {
            GameRoot.Instance.StartCoroutine(StartInit());
        }

        IEnumerator StartInit()
        {
            yield return 0;
#if UNITY_EDITOR && !UPDATEMODE
            allText = Resources.Load<TextAsset>("DownloadList/Android.manifest").text;
#else
            allText = Resources.Load<TextAsset>(_strManifestPath).text;
			
#endif
            string[] sArray = Regex.Split(allText, "Info_.*?:");
            for (int i = 1; i < sArray.Length; i++)
            {
                string[] sArray2 = sArray[i].Replace("Dependencies:\n", string.Empty).Trim().Split('\n');
                string strAbName = string.Empty;
                List<string> list = new List<string>();
                if (sArray2[0].Contains("Name:"))
                {
                    strAbName = sArray2[0].Replace("Name: ", string.Empty);
                }

                for (int j = 1; j < sArray2.Length; j++)
                {
                    string item = sArray2[j].TrimStart();
                    if (item.Contains("Dependency_"))
                    {
                        item = Regex.Replace(item, "Dependency_.*?:", string.Empty);
                        item = item.TrimStart().TrimEnd();
                        list.Add(item);
                    }
                }

                if (strAbName != string.Empty && !dic.ContainsKey(strAbName))
                {
                    dic.Add(strAbName, list.ToArray());
                }
            }
        }
    }
}

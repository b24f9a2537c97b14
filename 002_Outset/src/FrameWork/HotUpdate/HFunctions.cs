/*
 * Prepares and refreshes the local resource folder for hot updates. CheckExtractResource and
 * UpdateResource each start a coroutine on this singleton and return an AsyncLoadProcess at once.
 * The coroutine marks that process complete when it ends. Extraction clears HUtils.DataPath, then
 * copies into it from HUtils.AppContentPath the version file, the first-package file list and each
 * file that list names. Updating downloads a server file list and compares MD5 hashes with the
 * local copies. It then hands the changed files to MultiDownloader and reports through the public
 * Action fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using System.Linq;
using UnityEngine.Networking;

namespace FrameWork.HotUpdate
{
    public class HFunctions : FrameWork.Singleton<HFunctions>
    {
        /// <summary>
        /// Listeners set by callers. OnUpdating and OnUpdateComplete are attached to the
        /// MultiDownloader events, and OnUpdateFaild receives the file-list request error.
        /// </summary>
        public Action<string> OnUpdateStart;
        public Action<string> OnUpdating;
        public Action<string> OnUpdateComplete;
        public Action<DownloadFailedObject> OnUpdateFaild;

        /// <summary>
        /// The copy runs over later frames, so the returned process is the only signal that
        /// extraction has finished.
        /// </summary>
        public AsyncLoadProcess CheckExtractResource()
        {
            AsyncLoadProcess process = new AsyncLoadProcess();
            this.StartCoroutine(OnExtractResource(process));
            return process;
        }



        IEnumerator OnExtractResource(AsyncLoadProcess process)
        {
            string dataPath = HUtils.DataPath;  //数据目录  
            string appContentPath = HUtils.AppContentPath;
            // The whole data folder is deleted first, so any files fetched by an earlier
            // UpdateResource are lost and only the packaged content remains.
            if (Directory.Exists(dataPath))
            {
                Directory.Delete(dataPath, true);
            }

            Directory.CreateDirectory(dataPath);
            //version txt 解压
            string fromFileVersionPath = appContentPath + HConstant.VERSION_TXT;  //来源文件  
            string versionPath = dataPath + HConstant.VERSION_TXT;  //目标文件  
            if (File.Exists(versionPath)) File.Delete(versionPath);
            //判断是否是android平台
            if (HUtils.IsAndroidPlatform())
            {
                // On Android the source is read through a WWW request and its bytes are written
                // out; other platforms copy it with File.Copy.
                WWW version = new WWW(fromFileVersionPath);
                yield return version;
                if (version.isDone)
                {
                    File.WriteAllBytes(versionPath, version.bytes);
                }
                yield return 0;
            }
            else
            {
                File.Copy(fromFileVersionPath, versionPath, true);
            }
            yield return new WaitForEndOfFrame();
            //files
            fromFileVersionPath = appContentPath + HConstant.FIRST_PACKAGE_FILE_LIST;  //来源文件  
            versionPath = dataPath + HConstant.FIRST_PACKAGE_FILE_LIST;  //目标文件  
            if (File.Exists(versionPath)) File.Delete(versionPath);
            //判断是否是android平台
            if (HUtils.IsAndroidPlatform())
            {
                WWW files = new WWW(fromFileVersionPath);
                yield return files;
                if (files.isDone)
                {
                    File.WriteAllBytes(versionPath, files.bytes);
                }

                yield return 0;
            }
            else
            {
                File.Copy(fromFileVersionPath, versionPath, true);
            }
            yield return new WaitForEndOfFrame();

            // The list is read from the copy just written to the data folder. Only the first '|'
            // field is used, as a path relative to both roots: "ui/main.ab|<hash>|2048" copies
            // AppContentPath+"ui/main.ab" to DataPath+"ui/main.ab".
            var lines = File.ReadAllLines(versionPath);
            foreach (var line in lines)
            {
                var info = line.Split('|');

                fromFileVersionPath = appContentPath + info[0];  //来源文件  
                versionPath = dataPath + info[0];  //目标文件  

                Debug.Log("正在解包文件：" + fromFileVersionPath);

                // Subfolders in the path are created first, because File.WriteAllBytes and
                // File.Copy need the target folder to exist.
                string dir = Path.GetDirectoryName(versionPath);
                //创建文件夹  
                if (!Directory.Exists(dir)) Directory.CreateDirectory(dir);

                if (HUtils.IsAndroidPlatform())
                {
                    WWW www = new WWW(fromFileVersionPath);
                    yield return www;

                    if (www.isDone)
                    {
                        File.WriteAllBytes(versionPath, www.bytes);
                    }

                    yield return 0;
                }
                else
                {
                    if (File.Exists(versionPath)) File.Delete(versionPath);
                    File.Copy(fromFileVersionPath, versionPath, true);
                }
                yield return new WaitForEndOfFrame();
            }
            Debug.Log("解包资源完毕！！！");
            // Reached only after every listed file is handled; an exception during any copy stops
            // the coroutine and the process is never completed.
            process.SetComplete();
        }

        public AsyncLoadProcess UpdateResource()
        {
            AsyncLoadProcess process = new AsyncLoadProcess();
            this.StartCoroutine(OnUpdateResource(process));

            return process;
        }
        //从服务器上下载更新资源
        IEnumerator OnUpdateResource(AsyncLoadProcess process)
        {
            string dataPath = HUtils.DataPath;  //数据目录
            // The server root is WEB_ASSETS_BUNDLE_URL, then the server game version, then the
            // platform folder, ending in '/'. List and file URLs are made by appending relative
            // paths to it.
            string url = string.Format("{0}{1}/{2}/", HConstant.WEB_ASSETS_BUNDLE_URL, HConstant.SERVIER_GAME_VERSION, HUtils.GetPlatform()); //资源库服务器地址
            string listUrl = url + HConstant.UPDATE_RESOURCE_FILE_LIST;
            var listReq = UnityWebRequest.Get(listUrl);
            listReq.timeout = 30;
            yield return listReq.Send();
            // On a failed list request the failure callback gets an empty file name and the error
            // text. The process is still completed, so the process alone does not tell success
            // from failure.
            if (listReq.isError)
            {
                Debug.Log(listReq.error);
                if (OnUpdateFaild != null)
                {
                    var failedobj = new DownloadFailedObject(string.Empty, listReq.error);
                    OnUpdateFaild(failedobj);

                }
                process.SetComplete();
            }
            else
            {
                if (!Directory.Exists(dataPath))
                {
                    Directory.CreateDirectory(dataPath);
                }
                File.WriteAllBytes(dataPath + HConstant.UPDATE_RESOURCE_FILE_LIST, listReq.downloadHandler.data);
                string contents = listReq.downloadHandler.text;

                // Carriage returns are removed so lists with Windows line endings split cleanly;
                // blank lines, including a trailing one, are skipped below.
                string[] lines = contents.Replace("\r", string.Empty).Split('\n');
                List<string> filelist = new List<string>();
                long totalsize = 0;
                for (int i = 0; i < lines.Length; ++i)
                {
                    if (string.IsNullOrEmpty(lines[i]))
                    {
                        continue;
                    }

                    string[] keyValue = lines[i].Split('|');
                    string f = keyValue[0];
                    string localfile = (dataPath + f).Trim();
                    // Entries whose resolved path would leave the data folder, such as "../x", are
                    // skipped, so no download is written outside it.
                    if (!IsInsideFolder(dataPath, localfile))
                    {
                        Debug.LogWarning("文件路径超出数据目录，已跳过：" + f);
                        continue;
                    }
                    string path = Path.GetDirectoryName(localfile);
                    if (!Directory.Exists(path))
                        Directory.CreateDirectory(path);

                    string fileUrl = url + f;
                    // A missing file is always queued. An existing file is compared by MD5 with
                    // the second field and deleted when it differs.
                    bool isNew = !File.Exists(localfile);
                    if (!isNew)
                    {
                        string remoteMd5 = keyValue[1].Trim();
                        string localMd5 = HUtils.md5file(localfile);
                        isNew = !remoteMd5.Equals(localMd5);
                        if (isNew)
                        {
                            File.Delete(localfile);
                        }
                    }

                    // The queued entry keeps the path and the last field as size:
                    // "ui/main.ab|<hash>|2048" becomes "ui/main.ab|2048" and adds 2048 to
                    // totalsize. A repeated line is counted once.
                    string entry = f + "|" + keyValue[keyValue.Length - 1];
                    if (isNew && !filelist.Contains(entry))
                    {
                        totalsize += long.Parse(keyValue[keyValue.Length - 1]);
                        filelist.Add(entry);
                    }

                }
                var downloader = new MultiDownloader(filelist, totalsize);

                downloader.OnDownLoading += OnUpdating;
                downloader.OnDownloadSuccess += OnUpdateComplete;
                // Checks each frame until the downloader reports every file done. The local game
                // version is stored only after that, so an update that never finishes leaves the
                // old version stored.
                yield return new WaitUntil(() => downloader.isAllDownloadComplete);
                if (!string.IsNullOrEmpty(HConstant.SERVIER_GAME_VERSION))
                {
                    HUtils.SetLocalGameVersion(HConstant.SERVIER_GAME_VERSION);
                }
                else
                {
                    Debug.LogError("版本错误！！！请检查！！！");
                }
                process.SetComplete();
            }


        }

        /// <summary>
        /// Resolves both paths to absolute form and requires the file path to start with the base
        /// folder plus a trailing separator, so "/d/game2/a" is not inside "/d/game". An empty base
        /// means the current directory, and any path exception counts as outside.
        /// </summary>
        private static bool IsInsideFolder(string baseFolder, string filePath)
        {
            try
            {
                string root = Path.GetFullPath(string.IsNullOrEmpty(baseFolder) ? "." : baseFolder);
                if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()) && !root.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
                {
                    root += Path.DirectorySeparatorChar;
                }
                string full = Path.GetFullPath(filePath);
                return full.StartsWith(root, StringComparison.Ordinal);
            }
            catch (Exception)
            {
                return false;
            }
        }

    }
}

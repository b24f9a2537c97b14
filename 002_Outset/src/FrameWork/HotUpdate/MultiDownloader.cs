/*
 * Downloads a group of files one at a time and reports combined progress. The list-and-size
 * constructor starts at once; the name-and-type constructor waits for StartDownLoadFile, which
 * reads a list from Resources, skips files already on disk, counts partial .temp bytes as done,
 * checks free disk space and then starts StartDownLoad. StartDownLoad registers with DownloadMgr,
 * runs one Downloader per entry and waits for each before the next. Per-file callbacks add bytes
 * to hasDownloadLenth, which OnOneDownloading uses to compute TotalProgress.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.IO;
using Outset;

namespace FrameWork.HotUpdate
{
    public class MultiDownloader
    {
        private string assetName;
        private DownLoadType downLoadType;
        private List<Downloader> downloaders = new List<Downloader>();
        /// <summary>
        /// Entries take the form "path|size"; StartDownLoad splits each at '|' to build a
        /// Downloader.
        /// </summary>
        private List<string> downloadList;
        private List<DownloadItem> downloadedList = new List<DownloadItem>();
        /// <summary>
        /// Count captured when StartDownLoad begins; OnOneDownloading uses it to choose between the
        /// single-file and multi-file progress formulas.
        /// </summary>
        private int totalCount;

        /// <summary>
        /// Set true on every exit, including failure, a missing list and a lack of disk space, so
        /// it does not by itself mean success.
        /// </summary>
        public bool isAllDownloadComplete;

        private long totalSize;
        private long currentSize;

        public bool isDownloading;

        public Action<string> OnDownLoading;

        public Action<string> OnDownloadSuccess;

        public Action<string> OnNetWorkTooLower;

        public Action<string> OnNetWorkNormal;

        public float TotalProgress { get; private set; }

        /// <summary>
        /// Bytes counted as done before the file now downloading: whole files already on disk,
        /// partial .temp bytes, and the new bytes of each file finished in this run.
        /// </summary>
        private long hasDownloadLenth;

        public MultiDownloader(string assetName, DownLoadType type)
        {
            this.assetName = assetName;
            this.downLoadType = type;
            this.downloadList = new List<string>();
        }

        /// <summary>
        /// No list file is read on this path, so the caller supplies the total size and
        /// hasDownloadLenth stays 0.
        /// </summary>
        public MultiDownloader(List<string> downloadList,long totalSize)
        {
            this.TotalSize = totalSize;
            this.downloadList = downloadList;
            GameRoot.Instance.StartCoroutine(StartDownLoad());
        }
        public string AssetName
        {
            get
            {
                return assetName;
            }
        }
        public DownLoadType DownLoadType
        {
            get
            {
                return downLoadType;
            }
        }
        public long TotalSize
        {
            get
            {
                return totalSize;
            }
            set
            {
                totalSize = value;
            }
        }
        public long CurrentSize
        {
            get
            {
                return currentSize;
            }
            set
            {
                currentSize = value;
            }
        }
        /// <summary>
        /// Fields are split at '|': field 0 is the relative path, field 2 the size added for a file
        /// already present, and the last field the size used for TotalSize and the queued entry.
        /// For example, "x|h|300" with a 120-byte x.temp on disk adds 120 to hasDownloadLenth,
        /// queues "x|300" and adds 300 to TotalSize.
        /// </summary>
        private void InitDownloadList(string path)
        {
            TextAsset ta = Resources.Load<TextAsset>(path);
            // A missing asset gives empty text, which leads to the error branch at the end:
            // nothing is downloaded and the flags are reset.
            string txt = ta != null ? ta.text : string.Empty;
            hasDownloadLenth = 0;
            if (txt != string.Empty)
            {
                if (downLoadType == DownLoadType.Weapon)
                {
                    // Only CRLF pairs act as line breaks here.
                    string[] allArray = txt.Replace("\r\n", "@").Split('@');
                    for (int j = 0; j < allArray.Length; j++)
                    {
                        string assetN = assetName.ToLower();
                        // Only lines whose first field, with "weapon/" removed, equals the
                        // lowercased asset name are taken. The list side is compared as written.
                        string assName = allArray[j].Split('|')[0].Replace("weapon/", string.Empty);
                        if (assName.Equals(assetN))
                        {
                            if (allArray[j] == string.Empty)
                            {
                                continue;
                            }
                            string[] arr = allArray[j].Split('|');
                            var tempFile = HUtils.DataPath + arr[0] + ".temp";
                            if (File.Exists(HUtils.DataPath + arr[0]))
                            {
                                hasDownloadLenth += long.Parse(arr[2]);
                            }
                            else if (File.Exists(tempFile))
                            {
                                FileStream fsTemp = File.OpenRead(tempFile);
                                hasDownloadLenth += fsTemp.Length;
                                downloadList.Add(arr[0] + "|" + arr[arr.Length - 1]);
                                fsTemp.Close();
                                fsTemp.Dispose();
                            }
                            else
                            {
                                downloadList.Add(arr[0] + "|" + arr[arr.Length - 1]);
                            }

                            // TotalSize includes bytes already on disk, so progress starts from
                            // hasDownloadLenth rather than from zero.
                            TotalSize += long.Parse(arr[arr.Length - 1]);
                        }
                    }
                }
                else
                {
                    string[] allArray = txt.Replace("\r\n", "@").Split('@');
                    for (int j = 0; j < allArray.Length; j++)
                    {
                        // Manifest entries are neither queued nor added to TotalSize.
                        if (allArray[j] == string.Empty || allArray[j].Contains(".manifest"))
                        {
                            continue;
                        }
                        string[] arr = allArray[j].Split('|');
                        var tempFile = HUtils.DataPath + arr[0] + ".temp";
                        if (File.Exists(HUtils.DataPath + arr[0]))
                        {
                            hasDownloadLenth += long.Parse(arr[2]);
                        }
                        else if (File.Exists(tempFile))
                        {
                            FileStream fsTemp = File.OpenRead(tempFile);
                            hasDownloadLenth += fsTemp.Length;
                            downloadList.Add(arr[0] + "|" + arr[arr.Length - 1]);
                            fsTemp.Close();
                            fsTemp.Dispose();
                        }
                        else
                        {
                            downloadList.Add(arr[0] + "|" + arr[arr.Length - 1]);
                        }
                        TotalSize += long.Parse(arr[arr.Length - 1]);
                    }
                }
                Debug.Log("初始化下载列表完毕：TotalSize --->>>" + TotalSize);
                long freeSpace = HUtils.GetFreeDiskSpace();
                // The check uses the full TotalSize, including bytes already on disk.
                if (freeSpace >= TotalSize)
                {
                    Debug.Log("剩余空间：" + freeSpace + "    文件大小：" + totalSize);
                    GameRoot.Instance.StartCoroutine(StartDownLoad());
                }
                else
                {
                    Debug.Log("没有足够的下载空间：剩余空间：" + freeSpace + "    文件大小：" + totalSize);
                    SimplePopPage.Options popOption = new SimplePopPage.Options();
                    popOption.style = SimplePopPage.Style.OneBtn;
                    popOption.title = string.Empty;
                    popOption.content = Localization.Instance.GetText("warn003");
                    popOption.tipMBtn = Localization.Instance.GetText("Equip014");
                    // The button callback does nothing. The flags below are set at once, without
                    // waiting for the popup.
                    popOption.actionMBtn = ()=> 
                    {
                        return;
                    };
                    Singleton<HudManager>.Instance.PopSimplePopView(popOption);
                    isAllDownloadComplete = true;
                    isDownloading = false;
                }

            }
            else
            {
                Debug.LogError("下载列表不存在：" + path);
                isAllDownloadComplete = true;
                isDownloading = false;
            }
        }
        public void StartDownLoadFile()
        {
            string fileName = assetName;
            if (downLoadType == DownLoadType.Weapon)
            {
                fileName = "weapon";
            }
            string path = string.Format("DownloadList/{0}", fileName);
            Debug.Log("StartDownLoadFile--->>>path = " + path);
            // Nothing starts if DownloadMgr already holds a downloader for this asset name or this
            // instance is busy. isDownloading is set before InitDownloadList so that its failure
            // paths can clear it.
            MultiDownloader downloader = Singleton<DownloadMgr>.Instance.GetDownloadingDownloader(assetName);
            if (downloader == null && !isDownloading)
            {
                isDownloading = true;
                InitDownloadList(path);
            }
        }

        public IEnumerator StartDownLoad()
        {
            // A lack of network only sends a notice; the loop below still runs.
            if (!HUtils.isNetworking)
            {
                if (OnNetWorkTooLower != null)
                    OnNetWorkTooLower(DownloadFaildCode.NetworkSpeedTolower.ToString());
            }
            // Registering lets GetDownloadingDownloader find this group. Both exit paths remove it
            // again.
            Singleton<DownloadMgr>.Instance.AddDownloader(this);
            totalCount = downloadList.Count;
            for (int i = 0; i < downloadList.Count; i++)
            {
                string[] arr = downloadList[i].Split('|');
                Downloader d = new Downloader(arr[0], long.Parse(arr[1]));
                d.onDownloadSuccess += OnOneDownloadSuccess;
                d.onDownloading += OnOneDownloading;
                d.StartDownload();
                d.item.AssetName = AssetName;
                downloaders.Add(d);
                // Waiting here makes the files download strictly one after another.
                yield return new WaitUntil(() => d.item.IsDownloadComplete);
                // A failed file ends the group unmarked: its failure goes to the fail listeners and
                // the queue goes on.
                if (d.item.Faild != null)
                {
                    // Entries after the failed one are never started, and neither
                    // OnDownloadSuccess nor the PlayerPrefs flag is set.
                    if (OnNetWorkTooLower != null)
                        OnNetWorkTooLower(d.item.Faild.ToString());
                    downloadList.Clear();
                    downloaders.Clear();
                    isAllDownloadComplete = true;
                    isDownloading = false;
                    Singleton<DownloadMgr>.Instance.RemoveDownloader(this);
                    yield break;
                }
            }

            downloadList.Clear();
            downloaders.Clear();
            if (OnDownloadSuccess != null)
                OnDownloadSuccess(this.AssetName);
            isAllDownloadComplete = true;
            isDownloading = false;
            Singleton<DownloadMgr>.Instance.RemoveDownloader(this);
            // A PlayerPrefs key named after the asset is set to 1 only after every file succeeds.
            // Groups made with the list constructor have no asset name and are not marked.
            if (!string.IsNullOrEmpty(AssetName))
            {
                PlayerPrefs.SetInt(AssetName, 1);
            }
        }

        void OnOneDownloading(DownloadItem item)
        {
            // For several files, progress is the earlier total plus this file's new bytes, that
            // is, its current length minus the .temp size already counted. For example, 500 + (250
            // - 100) = 650, which against a TotalSize of 1000 gives 0.65. A zero length is skipped
            // so that subtracting TempFileSize cannot push progress backwards.
            if (totalCount > 1)
            {
                if (item.GetCurrentLength() != 0)
                {
                    CurrentSize = hasDownloadLenth + (item.GetCurrentLength() - item.TempFileSize);
                    TotalProgress = (float)CurrentSize / (float)TotalSize;
                }
            }
            else
            {
                // With a single file, the item's own length is used directly and hasDownloadLenth
                // is ignored.
                CurrentSize = item.GetCurrentLength();
                TotalProgress = (float)CurrentSize / (float)TotalSize;
            }
        }

        void OnOneDownloadSuccess(DownloadItem item)
        {
            // Only newly fetched bytes are added, since the .temp portion was counted when the
            // list was built. The next file's progress builds on this total.
            hasDownloadLenth += item.GetLength() - item.TempFileSize;
        }
    }
}

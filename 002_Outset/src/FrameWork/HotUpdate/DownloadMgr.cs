/*
 * Tracks hot-update file downloads: a frame loop takes MultiDownloader objects from DownloadQueue
 * one at a time, starts each and waits for it to finish, while a second coroutine samples its byte
 * count each second to raise slow-network and recovered-network callbacks. Names of files in
 * progress are kept with their DownLoadType in downloadList and written to incompleteDownload.json
 * under HUtils.DataPath on every add or remove, so StartIncompleteDownloadList can rebuild those
 * downloaders into DownloadingList later. BegainDownloadChapter1 walks three fixed chapter names
 * and waits on a new downloader for each one neither downloaded nor already downloading.
 * DownloadFailedObject pairs an asset name with a failure reason.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using LitJson;

namespace FrameWork.HotUpdate
{
    //下载失败时的报错信息
    public class DownloadFailedObject
    {
        public string assetName;
        public string reason;

        public DownloadFailedObject(string assetName, string reason)
        {
            this.assetName = assetName;
            this.reason = reason;
        }
    }
    /// <summary>
    /// Shared through Singleton&lt;DownloadMgr&gt;; BegainDownloadChapter1 reaches it via
    /// DownloadMgr.Instance.
    /// </summary>
    public class DownloadMgr:Singleton<DownloadMgr> {

        /// <summary>
        /// Asset name to DownLoadType for every download registered through AddDownloader and not
        /// yet removed; it is the only collection SaveToLocation writes.
        /// </summary>
        private Dictionary<string, DownLoadType> downloadList = new Dictionary<string, DownLoadType>();
        /// <summary>
        /// Filled only by StartIncompleteDownloadList from the JSON file; it is not merged into
        /// downloadList or written back.
        /// </summary>
        private Dictionary<string, DownLoadType> incompleteDownloadList;

        /// <summary>
        /// Live downloaders by asset name; AddDownloader, RemoveDownloader and
        /// StartIncompleteDownloadList keep it, and IsDownloadingAsset checks it.
        /// </summary>
        private Dictionary<string, MultiDownloader> downloadingList = new Dictionary<string, MultiDownloader>();

        //等待下载的文件队列
        public Queue<MultiDownloader> DownloadQueue = new Queue<MultiDownloader>();

        public bool IsDownloadInfoInit;

        public bool IsDownloadingInfoList;

        /// <summary>
        /// Downloader the Check loop started last; CheckNetWorkSpeed reads its CurrentSize,
        /// TotalSize and network callbacks.
        /// </summary>
        private MultiDownloader curDownloader;

        /// <summary>
        /// Threshold in kb per second: an average at or below it counts as too slow.
        /// </summary>
        private const int minSpeed = 1;

        /// <summary>
        /// Length in seconds of each sampling wait and of the averaging window.
        /// </summary>
        private const int mTime = 1;

        /// <summary>
        /// Set once a too-slow callback has fired, so the normal-speed callback runs only on the
        /// first good window after it.
        /// </summary>
        private bool flag = false;

        private float averageSpeed;

        public DownloadMgr()
        {
         
        }

        public void StartCheckDownloader()
        {
            // Each call starts a separate Check loop over the same queue.
            StartCoroutine(Check());
        }
        
        /// <summary>
        /// 每帧检测下载队列中是否有等待下载的文件
        /// </summary>
        /// <returns></returns>
        IEnumerator Check()
        {
            while (true)
            {
                yield return CoroutineUtil.WaitForOneFrame;
                // Only one downloader runs per loop: the loop blocks below until it reports
                // isAllDownloadComplete, and queued items wait their turn.
                if (DownloadQueue.Count > 0)
                {
                    var downloader = DownloadQueue.Dequeue();
                    downloader.StartDownLoadFile();
                    // Set before the speed coroutine starts, because that coroutine reads
                    // curDownloader after its first wait.
                    curDownloader = downloader;

                    GameRoot.Instance.StartCoroutine(CheckNetWorkSpeed());
                    yield return CoroutineUtil.WaitUntil(()=>downloader.isAllDownloadComplete, null);

                    GameRoot.Instance.StopCoroutine("CheckNetWorkSpeed");
                }
            }
        }

        /// <summary>
        /// 是不是一个正在下载的资源
        /// </summary>
        /// <returns></returns>
        public bool IsDownloadingAsset(string assetName)
        {
            // Looks only at DownloadingList, so downloads restored by StartIncompleteDownloadList
            // count as downloading too.
            return DownloadingList.ContainsKey(assetName);
        }

        /// <summary>
        /// 获得正在下载的下载器
        /// </summary>
        /// <returns></returns>
        public MultiDownloader GetDownloadingDownloader(string assetName)
        {
            if (IsDownloadingAsset(assetName))
                return DownloadingList[assetName];
            return null;
        }

        public Dictionary<string, MultiDownloader> DownloadingList
        {
            get
            {
                return downloadingList;
            }

            set
            {
                downloadingList = value;
            }
        }

        public void AddDownloader(MultiDownloader downloader)
        {
            // Downloaders without an asset name are ignored, since the name is the key in both
            // dictionaries.
            if (string.IsNullOrEmpty(downloader.AssetName))
                return;
            
            // A name already in downloadList is a duplicate: nothing is saved and the downloader
            // is not added to DownloadingList.
            if (!downloadList.ContainsKey(downloader.AssetName))
            {
                downloadList.Add(downloader.AssetName, downloader.DownLoadType);
                // The file is rewritten on every add so it matches downloadList.
                SaveToLocation();

                if (!downloadingList.ContainsKey(downloader.AssetName))
                    DownloadingList.Add(downloader.AssetName, downloader);
            }
        }
        
        public void RemoveDownloader(MultiDownloader downloader)
        {
            if (string.IsNullOrEmpty(downloader.AssetName))
                return;
            // Only names in downloadList are removed; a downloader restored from the file sits
            // only in DownloadingList and so stays there.
            if (downloadList.ContainsKey(downloader.AssetName))
            {
                downloadList.Remove(downloader.AssetName);
                SaveToLocation();

                if (downloadingList.ContainsKey(downloader.AssetName))
                    DownloadingList.Remove(downloader.AssetName);
            }
        }

        /// <summary>
        /// 将正在下载的文件保存到数据目录中
        /// </summary>
        private void SaveToLocation()
        {
            string path = HUtils.DataPath + "incompleteDownload.json";
            // The old file is deleted first because FileMode.CreateNew below fails when the file
            // already exists.
            if (HUtils.HasFile(path))
                File.Delete(path);
            if (!Directory.Exists(HUtils.DataPath))
                Directory.CreateDirectory(HUtils.DataPath);

            // With an empty list no file is written, so after the last removal the file is gone
            // and StartIncompleteDownloadList returns early.
            if (downloadList.Count > 0)
            {
                FileStream fileStream = new FileStream(path, FileMode.CreateNew);
                StreamWriter sw = new StreamWriter(fileStream);
                // Written as a JSON object mapping asset name to DownLoadType, the shape
                // StartIncompleteDownloadList reads back.
                sw.Write(JsonMapper.ToJson(downloadList));
                sw.Close();
                sw.Dispose();
                fileStream.Close();
                fileStream.Dispose();

                Debug.Log("将下载文件信息写入本地");
            }
        }
        
        /// <summary>
        ///  从数据目录中取未完成下载的列表
        /// </summary>
        public void StartIncompleteDownloadList()
        {
            string path = HUtils.DataPath + "incompleteDownload.json";
            if (!HUtils.HasFile(path))
                return;
            string str = File.ReadAllText(path);
            // Entries are only rebuilt into DownloadingList; they are not put into DownloadQueue
            // or downloadList here.
            incompleteDownloadList = JsonMapper.ToObject<Dictionary<string, DownLoadType>>(str);
            if (incompleteDownloadList != null && incompleteDownloadList.Count > 0)
            {
                foreach (string key in incompleteDownloadList.Keys)
                {
                    MultiDownloader downloader = new MultiDownloader(key, incompleteDownloadList[key]);
                    //还未下载完成的文件 加入正在下载的列表
                    if (!DownloadingList.ContainsKey(downloader.AssetName))
                        DownloadingList.Add(downloader.AssetName, downloader);
                }
            }
        }

        //主动去下载第一章的所有资源
        
        public void DownloadChapter1()
        {
            GameRoot.Instance.StartCoroutine(BegainDownloadChapter1());
        }
        
        IEnumerator BegainDownloadChapter1()
        {
            string[] chapter = new[] { "chapter1_1", "chapter1_2", "chapter1_3" };
            for (int i = 0; i < chapter.Length; i++)
            {
                Debug.Log("开始下载资源：" + chapter[i]);
                // Chapters already downloaded, or already being downloaded, are skipped without
                // waiting.
                if (!HUtils.IsDownloaded(chapter[i]))
                {
                    var downloader = DownloadMgr.Instance.GetDownloadingDownloader(chapter[i]);
                    //还不在下载 创建下载器
                    if (null == downloader)
                    {
                        downloader = new MultiDownloader(chapter[i], DownLoadType.Chapter);
                        // Waits for this chapter to finish before checking the next, so the three
                        // parts run one after another.
                        yield return new WaitUntil(()=>downloader.isAllDownloadComplete);
                    }
                }
            }
            UnityEngine.Debug.Log("下载第一张资源完毕！！！");
        }

        public void Clear()
        {
            // Only the in-memory map is emptied; DownloadingList and the saved file stay as they
            // are.
            this.downloadList.Clear();
        }
        
        IEnumerator CheckNetWorkSpeed()
        {
            float bytes = 0;
            int time = 0;
            float totalBytes = 0;
            float speed;

            while (true)
            {
                // Samples once every mTime seconds.
                yield return CoroutineUtil.WaitTime(mTime, false, null);
                
                // Bytes gained since the last sample, in kb; bytes holds the CurrentSize recorded
                // at the end of the previous pass.
                speed = (curDownloader.CurrentSize - bytes) / 1024f; // kb
                totalBytes += speed;
                Debug.Log("current download speed: " + speed + " kb/s");

                // Because time starts at 0 and mTime is 1, the first pass only records bytes and
                // every later pass closes a window. E.g. CurrentSize going from 5120 to 6144 gives
                // speed 1 and averageSpeed 1, which is <= minSpeed, so OnNetWorkTooLower fires if
                // set.
                if (time == mTime)
                {
                    time = 0;
                    averageSpeed = totalBytes / mTime;
                    Debug.Log("averageSpeed: " + averageSpeed + " kb/s");
                    if (averageSpeed <= minSpeed)
                    {
                        Debug.Log("下载失败，网速太差 请检查网络");
                        if (curDownloader.OnNetWorkTooLower != null)
                        {
                            flag = true;
                            curDownloader.OnNetWorkTooLower(DownloadFaildCode.NetworkSpeedTolower.ToString());
                        }
                    }

                    // Recovery is reported only if an earlier too-slow callback set flag.
                    if (averageSpeed > minSpeed && flag)
                    {
                        flag = false;
                        if (curDownloader.OnNetWorkNormal != null)
                        {
                            curDownloader.OnNetWorkNormal(DownloadFaildCode.NetworkNormal.ToString());
                        }
                    }

                    // Counters reset so the next window starts fresh; bytes is set again just
                    // below.
                    averageSpeed = 0;
                    bytes = 0;
                    time = 0;
                    totalBytes = 0;
                }
                bytes = curDownloader.CurrentSize;
                time += 1;
                // The loop ends by itself once the current downloader reports every byte received.
                if (curDownloader.CurrentSize >= curDownloader.TotalSize)
                    break;
            }
        }
    }
}

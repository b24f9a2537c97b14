/*
 * Turns one relative file path and its size into a download job: the constructor builds the remote
 * URL from the CDN base, game version, platform and path, and the local folder from the data path
 * plus the path's directory part. StartDownload then creates the HTTP item, attaches the callbacks
 * and starts it.
 */
using System;
using FrameWork.HotUpdate.http;

namespace FrameWork.HotUpdate
{
    public class DownloadResult
    {
        public string ResultCode;
        
        public DownloadResult(string resultCode)
        {
            ResultCode = resultCode;
        }
    }
    //每一个实例对象就是一个需要下载的文件
    public class Downloader
    {
        //每一个文件下载的具体请求
        public HttpDownloadItem item;

        public Action<HttpDownloadItem> onDownloading;
        public Action<HttpDownloadItem> onDownloadSuccess;

        public long totalSize;

        public long currentSize;

        // the resource CDN's address; a host may point it elsewhere
        public static string CDN_URL = "https://res-cdn.example/";

        //在线下载地址
        public string url { get; set; }

        //本地保存地址
        public string localPath { get; set; }

        public Downloader(string path, long size)
        {
            url = CDN_URL + HConstant.SERVIER_GAME_VERSION + "/" + HUtils.GetPlatform() + "/" + path;
            if (path.Contains("/"))
            {
                // Keeps only the directory part, so "ab/ui/main.bundle" gives localPath DataPath +
                // "ab/ui" and the file name is dropped.
                string recordPath = path.Substring(0, path.LastIndexOf('/'));
                localPath = HUtils.DataPath + recordPath;
            }else
            {
                localPath = HUtils.DataPath;
            }

            totalSize = size;
        }

        public void StartDownload()
        {
            item = new HttpDownloadItem(url, localPath, totalSize);
            // The handlers are copied in at this moment, so callbacks must be set before
            // StartDownload; reassigning them later does not reach the item.
            item.OnSingleDownloading += onDownloading;
            item.OnSingleDownloadSuccess += onDownloadSuccess;
            item.StartDownload();
        }
    }
}

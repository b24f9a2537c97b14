namespace FrameWork.HotUpdate
{
    /// <summary>
    /// One file being downloaded into "name.temp" next to its final place.
    /// </summary>
    public class DownloadItem
    {
        protected string url;
        protected string localDir;
        protected string fileName;

        // full length of the file
        protected long fileLength;

        // bytes on disk so far, including an earlier temp file
        protected long currentLength;

        // length of the temp file that existed when this download started
        public long TempFileSize { get; protected set; }

        public DownloadItem(string url, string localDir, long totalSize)
        {
            this.url = url;
            this.localDir = localDir;
            this.fileName = url.Substring(url.LastIndexOf('/') + 1);
            this.fileLength = totalSize;
        }

        public long GetCurrentLength()
        {
            return currentLength;
        }

        public long GetLength()
        {
            return fileLength;
        }
    }
}

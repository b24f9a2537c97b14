namespace FrameWork.HotUpdate
{
    // network state reported while downloading
    public enum DownloadFaildCode
    {
        NetworkSpeedTolower,
        NetworkNormal,
    }
}

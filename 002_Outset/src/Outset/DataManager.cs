namespace Outset
{
    /// <summary>
    /// The name the services use for the reply handler: DataManager.Instance is the ClientNet singleton.
    /// </summary>
    public class DataManager : FrameWork.Singleton<NetBase.ClientNet>
    {
    }
}

using System;

/// <summary>
/// The build's version config, read from Resources "DownloadList/config" with JsonUtility.
/// </summary>
[Serializable]
public class GameConfig
{
    public string version;
    public string resVersion;
}

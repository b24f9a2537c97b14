/*
 * Resets local data: ClearLocal deletes every PlayerPrefs key and then, on Android or iOS only,
 * overwrites the writable player database with the copy bundled in streaming assets.
 */
using UnityEngine;
using Outset;

public class ClearLocalData : MonoBehaviour
{
    public void ClearLocal()
    {
        PlayerPrefs.DeleteAll();
        ClearPlayerData();
    }

    public void ClearPlayerData()
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            CopyFileFromStreamingAssetsToPersistentDataPath("/DB/player.db");
        }
    }

    private void CopyFileFromStreamingAssetsToPersistentDataPath(string relativePath)
    {
        string path = Application.streamingAssetsPath + relativePath;
        string targetPath = Application.persistentDataPath + relativePath;
        // Android streaming assets live inside the package and can't be read as plain files, so
        // WWW fetches them and the loop waits until the download completes.
        if (Application.platform == RuntimePlatform.Android)
        {
            WWW www = new WWW(path);
            while (!www.isDone) ;
            FileUtil.WriteFile(targetPath, www.bytes);
        }
        else
        {
            byte[] bytes = FileUtil.ReadFile(path);
            FileUtil.WriteFile(targetPath, bytes);
        }
    }
}

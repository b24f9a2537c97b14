using UnityEngine;

/// <summary>
/// The controller of the "Loading" and "LeaveGame" scenes that PageManager.GoScene passes through:
/// it loads the scene GoScene was asked for and, once it is in, lets GoScene take the next change.
/// </summary>
public class LoadingPage : MonoBehaviour
{
    void Start()
    {
        FrameWork.Singleton<FrameWork.ResMgr>.Instance.LoadScene(FrameWork.Singleton<PageManager>.Instance.GetLoadingSceneName(), OnSceneLoaded);
    }

    private static void OnSceneLoaded(string sceneName)
    {
        PageManager._inLoadingS = false;
    }
}

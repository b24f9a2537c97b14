using UnityEngine;

 

/// <summary>
/// Result page whose only action leads back to the main menu.
/// </summary>
public class WinResultPage : PageBase
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    public void OnReturnGame()
    {
        // Loads the scene named UIScene and opens GameMainPage inside it.
        FrameWork.Singleton<PageManager>.Instance.GoScene("UIScene", "GameMainPage");
    }
}

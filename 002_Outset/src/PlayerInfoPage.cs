/*
 * Player info page. The helmet button, found by path in Awake, and the enter button both load the
 * CSTest2 scene, and the back button returns through PageManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerInfoPage : PageBase
{
    public Button _testBtn;

    void Awake()
    {
        _testBtn = transform.Find("UpdateBtnsBg/Helmet/Button").GetComponent<Button>();
        _testBtn.onClick.AddListener(btnClicked);
    }

    void btnClicked()
    {
        FrameWork.Singleton<PageManager>.Instance.GoScene("CSTest2");
        Debug.Log("BtnClicked");
    }
    public void BackBtnClicked()
    {
        FrameWork.Singleton<PageManager>.Instance.Back();
    }

    public void EnterBtnClicked()
    {
        FrameWork.Singleton<PageManager>.Instance.GoScene("CSTest2");
    }
}

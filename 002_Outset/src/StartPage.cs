/*
 * OnNextPage gets the current StageSelect from SectionManager and opens the WeaponReplace page
 * with that selection as its option.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class StartPage : PageBase
{
    // Use this for initialization
    void Start()
    {

    }
    public void OnNextPage()
    {

        StageSelect stageSelect = FrameWork.Singleton<SectionManager>.Instance.GetStageSelect();
     
        FrameWork.Singleton<PageManager>.Instance.GoPage("WeaponReplace", stageSelect);
    }


}

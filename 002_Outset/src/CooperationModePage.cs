/*
 * Coop mode page that tracks a boss-level page index, starting at 1, and opens HousePage on
 * request.
 */
using UnityEngine;
using FrameWork;
using UnityEngine.UI;

public class CooperationModePage : PageBase
{
    int curPageIndex = 1;
    

    public override void Init(params object[] options)
    {
        base.Init(options);        
    }

    public void OnLeftbtn()
    {
        // Sends the new index (current minus one) before storing it, so listeners get the new
        // value; nothing limits the range.
        EventDispatcher.SendEvent(UIEventKeyDef.UI_BossLevel_Change, curPageIndex - 1);
        curPageIndex = curPageIndex - 1;      
    }

    public void OnRight()
    {
       EventDispatcher.SendEvent(UIEventKeyDef.UI_BossLevel_Change, curPageIndex + 1);
       curPageIndex = curPageIndex + 1;
    }

    public void CreateHouseBtn()
    {
        PageManager.Instance.GoPage("HousePage");
    }

}

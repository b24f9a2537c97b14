/*
 * Switches the shared lock, download and start controls of the survival page between a locked look
 * and an unlocked look for whichever chapter page is current. StageMSChangeCtrl first sends the
 * refresh event with its chapter number, so Init can point UnLock and StageDownloadBtn at that
 * page's own objects. It then sends the lock or unlock event that sets those objects.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI;


public class SurvivalModeSetActive : MonoBehaviour
{
    public GameObject RightLock;
    public GameObject RightNoLock;
    public GameObject CurrentBg;
    public GameObject StageDownloadBtn;
    public Button RightDownloadBtn;
    
    public Transform Scr;
    private GameObject UnLock;
    public GameObject NeedPower;
    public Button StartButton;
    private int chapter;
    private Dictionary<ClickMode,object[]> ObjDic=new Dictionary<ClickMode, object[]>();
    private Slider curSlider;
    private Text curText;


    private void OnEnable()
    {
        EventDispatcher.RegEvent(UIEventKeyDef.UI_SurvivalModePage_UiLock, UILock);
        EventDispatcher.RegEvent(UIEventKeyDef.UI_SurvivalModePage_UiUnLock, UIUNLock);
        EventDispatcher.RegEvent(UIEventKeyDef.UI_SurvivalModePage_UiLockRefresh, Init);
    }

    private void OnDisable()
    {
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_SurvivalModePage_UiLock, UILock);
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_SurvivalModePage_UiUnLock, UIUNLock);
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_SurvivalModePage_UiLockRefresh, Init);
    }

    object[] Init(bool hasCallBack,object[] options)
    {
        
        if (options[0] != null)
        {
            chapter = (int) options[0];
            // The chapter page is taken as the Scr child at index chapter, so the child order must
            // follow chapter numbers. A null options[0] leaves the previous page's objects in
            // place.
            CurrentBg = Scr.GetChild(chapter).gameObject;
            var msc = CurrentBg.GetComponent<StageMSChangeCtrl>();
            UnLock = msc.UnLock;
            StageDownloadBtn = msc.DownLoad.gameObject;
        }

        return null;
    }
    object[] UILock(bool hasCallBack, object[] options)
    {
        UnLock.SetActive(true);
        // options[0] true shows the download button on top of the lock overlay.
        StageDownloadBtn.SetActive((bool)options[0]);
        RightLock.SetActive(true);
        RightNoLock.SetActive(false);
        NeedPower.SetActive(false);
        // Disabling the Button component stops start clicks while the chapter is locked.
        StartButton.enabled = false;
        return null;
    }
    object[] UIUNLock(bool hasCallBack, object[] options)
    {

        UnLock.SetActive(false);
        // Null options, as sent by StageMSChangeCtrl.DownloadEnd, hide the download button.
        // Chapter 1 never shows it, whatever options[0] holds.
        if (options != null)
        {
            bool IsDown = (bool) options[0];
            if (chapter == 1)
            {
                StageDownloadBtn.SetActive(false);
            }
            else{
                StageDownloadBtn.SetActive((bool) options[0]);
            }
            
        }
        else
        {
            StageDownloadBtn.SetActive(false);
        }

        RightLock.SetActive(false);
        RightNoLock.SetActive(true);
        NeedPower.SetActive(true);
        StartButton.enabled = true;
        return null;
    }
}

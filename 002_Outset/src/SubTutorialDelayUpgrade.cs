/*
 * Tutorial step that places its prefab last under the tutorial UI root and listens for the
 * sub-tutorial button event, without showing a mask at start. On the event, it records the step as
 * saved, closes, hides the mask, drops the listener and runs the constructor's callback.
 */
using UnityEngine;
using System;
public class SubTutorialDelayUpgrade : TutorialPhaseBase
{
    TutorialEvent te;
    private Transform _uiRoot;
    private TutorialExcute tutorialExcute;
    private Action _Callback;
    public SubTutorialDelayUpgrade (System.Action callback)
    {
        _Callback = callback;
    }

    public override void Start(GameObject prefab, SubTutorialManager manager)
    {
        GameObject item = UnityEngine.Object.Instantiate(ResManager.GetInstance().Load("Prefabs/Tutorial/SubTutorialDelayUpgrade",false)) as GameObject;
        _uiRoot = FrameWork.Singleton<PageManager>.Instance.TuorialUIRoot;
        item.transform.SetParent(this._uiRoot,false);
        // Being the last sibling puts the step's UI in front of everything else under the root.
        item.transform.SetAsLastSibling();
        if (_uiRoot == null)
        {
            return;
        }

        tutorialExcute = item.GetComponent<TutorialExcute>();
        RegEvent();
    }


    void RegEvent()
    {
        EventDispatcher.RegEvent(TutorialEventType.SubTutorialButtonEvent.ToString(), new EventDispatcher.OnEvent(TutorialFunc));
    }

    void UnRegEvent()
    {
        // Removal works with a fresh delegate because delegates for the same method and instance
        // compare equal.
        EventDispatcher.UnRegEvent(TutorialEventType.SubTutorialButtonEvent.ToString(), new EventDispatcher.OnEvent(TutorialFunc));
    }

    object[] TutorialFunc(bool hasCallBack, object[] options)
    {
        FrameWork.Singleton<SubTutorialManager>.Instance.SaveSubTutorial(SubTutorialPhase.SubTutorialDelayUpgrade);
        Close();
        tutorialExcute.HideMask();
        UnRegEvent();
        if (this._Callback != null)
        {
            _Callback();
        }
        Close();
        return null;
    }

}

/*
 * One tutorial step that loads its prefab under the tutorial UI root, shows the mask and waits for
 * the sub-tutorial button event. When the event comes, TutorialFunc saves the step as done, hides
 * the mask and unregisters. It then runs the callback given to the constructor and closes the
 * step.
 */
using UnityEngine;
using System;

public class SubTutorialBlackListMode : TutorialPhaseBase
{
    TutorialEvent te;
    private Transform _uiRoot;
    private TutorialExcute tutorialExcute;
    private Action _Callback;
    public SubTutorialBlackListMode (System.Action callback)
    {
        _Callback = callback;
    }

    public override void Start( GameObject prefab, SubTutorialManager manager)
    {
        GameObject item = UnityEngine.Object.Instantiate(ResManager.GetInstance().Load("Prefabs/Tutorial/SubTutorialBlackListMode",false)) as GameObject;
       _uiRoot = FrameWork.Singleton<PageManager>.Instance.TuorialUIRoot;
        // SetParent with false keeps the prefab's local layout, and SetAsLastSibling draws it
        // above the root's other children.
        item.transform.SetParent(this._uiRoot,false);
        item.transform.SetAsLastSibling();
        if (_uiRoot == null)
        {
            return;
        }
        tutorialExcute = item.GetComponent<TutorialExcute>();
        RegEvent();
        tutorialExcute.ShowMask(0);
    }


    void RegEvent()
    {
        EventDispatcher.RegEvent(TutorialEventType.SubTutorialButtonEvent.ToString(), new EventDispatcher.OnEvent(TutorialFunc));
    }

    void UnRegEvent()
    {
        // A new delegate for the same method and instance equals the registered one, so this
        // removes that registration.
        EventDispatcher.UnRegEvent(TutorialEventType.SubTutorialButtonEvent.ToString(), new EventDispatcher.OnEvent(TutorialFunc));
    }

    object[] TutorialFunc(bool hasCallBack, object[] options)
    {
        FrameWork.Singleton<SubTutorialManager>.Instance.SaveSubTutorial(SubTutorialPhase.SubTutorialBlackListMode);
        tutorialExcute.HideMask();
        UnRegEvent();
        if (this._Callback!=null)
        {
            _Callback();
        }
        Close();
        return null;
    }

}

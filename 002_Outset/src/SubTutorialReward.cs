/*
 * Tutorial step for rewards that loads its prefab on top of the tutorial UI root and subscribes to
 * the sub-tutorial button event. When the event fires, the step is stored as done, closed, its
 * mask hidden and its listener removed. Finally the callback passed to the constructor runs.
 */
using UnityEngine;
using System;

public class SubTutorialReward : TutorialPhaseBase
{
    TutorialEvent te;
    private Transform _uiRoot;
    private TutorialExcute tutorialExcute;
    private Action _Callback;
    public SubTutorialReward(System.Action callback)
    {
        _Callback = callback;
    }

    public override void Start(GameObject prefab, SubTutorialManager manager)
    {
        GameObject item = UnityEngine.Object.Instantiate(ResManager.GetInstance().Load("Prefabs/Tutorial/SubTutorialReward", false)) as GameObject;
        _uiRoot = FrameWork.Singleton<PageManager>.Instance.TuorialUIRoot;
        // SetParent with false keeps the prefab's local layout, and SetAsLastSibling draws it
        // above the root's other children.
        item.transform.SetParent(this._uiRoot, false);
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
        FrameWork.Singleton<SubTutorialManager>.Instance.SaveSubTutorial(SubTutorialPhase.SubTutorialReward);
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

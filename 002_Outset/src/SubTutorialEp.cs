/*
 * Tutorial step that, unlike its siblings, sits under the main UI root rather than the tutorial
 * root, loading the TutorialEp prefab there. It then waits for the sub-tutorial button event. The
 * handler saves the step, closes it, hides the mask, unregisters itself and calls the
 * constructor's callback.
 */
using UnityEngine;
using System;

public class SubTutorialEp : TutorialPhaseBase
{
    TutorialEvent te;
    private GameObject _uiRoot;
    private TutorialExcute tutorialExcute;
    private Action _Callback;
    public SubTutorialEp (System.Action callback)
    {
        _Callback = callback;
    }

    public override void Start(GameObject prefab, SubTutorialManager manager)
    {
        GameObject item = UnityEngine.Object.Instantiate(ResManager.GetInstance().Load("Prefabs/Tutorial/TutorialEp",false)) as GameObject;
        _uiRoot = FrameWork.Singleton<PageManager>.Instance.mainUIRoot;
        // mainUIRoot is a GameObject, so its RectTransform is used as the parent; false keeps the
        // prefab's local layout.
        item.transform.SetParent(this._uiRoot.GetComponent<RectTransform>(),false);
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
        // A new delegate for the same method and instance equals the registered one, so this
        // removes that registration.
        EventDispatcher.UnRegEvent(TutorialEventType.SubTutorialButtonEvent.ToString(), new EventDispatcher.OnEvent(TutorialFunc));
    }

    object[] TutorialFunc(bool hasCallBack, object[] options)
    {
        FrameWork.Singleton<SubTutorialManager>.Instance.SaveSubTutorial(SubTutorialPhase.SubTutorialEp);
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

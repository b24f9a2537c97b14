/*
 * Tracks the wait view with a single flag and routes popups through PageManager. The popups are a
 * one- or two-button SimplePopView page, or a UserLevelUpView built from a prefab. The dialog
 * helpers turn localisation keys into text, build a SimplePopPage.Options and pass it on.
 * HideLater ties the two together: after a real-time delay it clears the wait flag and may show a
 * tip dialog.
 */
using System;
using System.Collections;
using UnityEngine;
using Outset;

/// <summary>
/// The heads-up layer over the pages: the wait view, the simple dialogs built on SimplePopPage,
/// and the user level-up view.
/// </summary>
public class HudManager : FrameWork.Singleton<HudManager>
{
    /// <summary>
    /// The only wait-view state here; PopWaitView sets it and every hide method clears it.
    /// </summary>
    private bool _waitViewShown;

    public void Init()
    {
        _waitViewShown = false;
    }

    public void PopWaitView(Action onShown = null)
    {
        _waitViewShown = true;
        if (onShown != null)
        {
            // Called at once, in the same call, after the flag is set.
            onShown();
        }
    }

    public void HideWaitView()
    {
        _waitViewShown = false;
    }

    public void HideWaitViewFull()
    {
        _waitViewShown = false;
    }

    /// <summary>
    /// Hides the wait view after delay seconds and then shows tip, when one is given, in a dialog.
    /// </summary>
    public void HideWaitViewDelay(float delay, string tip = null)
    {
        StartCoroutine(HideLater(delay, tip));
    }

    public void HideWaitViewDelayFull(float delay, string tip)
    {
        StartCoroutine(HideLater(delay, tip));
    }

    private IEnumerator HideLater(float delay, string tip)
    {
        // Waits in real time, so a time scale of 0 does not stall it.
        yield return new WaitForSecondsRealtime(delay);
        // If the wait view was hidden during the delay, the tip is dropped too.
        if (!_waitViewShown)
        {
            yield break;
        }
        HideWaitViewFull();
        if (!string.IsNullOrEmpty(tip))
        {
            // Tip dialog with an empty title and a "Equip014" button that has no action.
            PopOneBtn(null, string.Empty, tip, Localization.Instance.GetText("Equip014"), false);
        }
    }

    public bool WaitViewIsShow()
    {
        return _waitViewShown;
    }

    public bool IsWaitViewOpen()
    {
        return _waitViewShown;
    }

    public void PopSimplePopView(SimplePopPage.Options options)
    {
        FrameWork.Singleton<PageManager>.Instance.PopPage("SimplePopView", options);
    }

    public void PopOneBtnCuStom(Action ok, string titleKey, string contentKey, string btnKey, bool needX)
    {
        // All three text arguments are localisation keys.
        PopOneBtn(ok, Localization.Instance.GetText(titleKey), Localization.Instance.GetText(contentKey), Localization.Instance.GetText(btnKey), needX);
    }

    public void PopTwoBtnCustom(Action ok, Action cancel, string titleKey, string contentKey, string lBtnKey, string rBtnKey, bool needX)
    {
        SimplePopPage.Options options = new SimplePopPage.Options();
        options.style = SimplePopPage.Style.TwoBtn;
        options.title = Localization.Instance.GetText(titleKey);
        options.content = Localization.Instance.GetText(contentKey);
        options.tipLBtn = Localization.Instance.GetText(lBtnKey);
        options.tipRBtn = Localization.Instance.GetText(rBtnKey);
        // The left button runs ok and the right button runs cancel.
        options.actionLBtn = ok;
        options.actionRBtn = cancel;
        options.needX = needX;
        PopSimplePopView(options);
    }

    public void PopErrPopView(int errorCode, string content, Action onOk)
    {
        // The content is shown as given, not looked up as a key.
        PopOneBtn(onOk, Localization.Instance.GetText("warn001"), content, Localization.Instance.GetText("Equip014"), false);
    }

    public void PopUpdateVersionWarnTip(Action ok, string content)
    {
        PopOneBtn(ok, Localization.Instance.GetText("warn001"), content, Localization.Instance.GetText("Equip014"), false);
    }

    public void PopPromoteWarnTip(Action ok, string content)
    {
        PopOneBtn(ok, Localization.Instance.GetText("warn001"), content, Localization.Instance.GetText("Equip014"), false);
    }

    public void PopGVEWillExitDialog(Action exit)
    {
        // Exit is bound to the right ("set005") button; the left button has no action.
        PopTwoBtnCustom(null, exit, "warn001", "warn070", "set006", "set005", false);
    }

    public void PopUserLevelUpView(int lvFrom, int lvTo, Action onClose, bool unNeedClose)
    {
        UnityEngine.Object prefab = ResManager.GetInstance().Load(Constant.UIPopPagesPath + "UserLevelUpView", false);
        // Parented under popUI with worldPositionStays false, so it keeps its local layout.
        GameObject view = UnityEngine.Object.Instantiate(prefab, FrameWork.Singleton<PageManager>.Instance.popUI, false) as GameObject;
        UserLevelUpView levelUp = view.GetComponent<UserLevelUpView>();
        levelUp.Init(lvFrom, lvTo, unNeedClose);
        levelUp.SetClickCallback(onClose);
    }

    /// <summary>
    /// Builds a dialog whose single middle button runs ok.
    /// </summary>
    private void PopOneBtn(Action ok, string title, string content, string btn, bool needX)
    {
        SimplePopPage.Options options = new SimplePopPage.Options();
        options.style = SimplePopPage.Style.OneBtn;
        options.title = title;
        options.content = content;
        options.tipMBtn = btn;
        options.actionMBtn = ok;
        options.needX = needX;
        PopSimplePopView(options);
    }
}

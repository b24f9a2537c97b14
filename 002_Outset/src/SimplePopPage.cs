/*
 * The page is set up entirely by Init, which reads an Options object from the first argument and
 * fills labels, visibility and button handlers from it. Each button is rewired on every Init, so a
 * reused page only runs the actions of its latest options. Every button closes the page first and
 * then runs its action. The close button has no action of its own.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The generic dialog: a title, a text and one, two, or an icon and two buttons. Each button runs
/// its action, if any, and closes the dialog.
/// </summary>
public class SimplePopPage : PopPageBase
{
    public enum Style
    {
        OneBtn,
        TwoBtn,
        HaveIcon,
    }

    public class Options
    {
        public Style style;
        public string title;
        public string content;
        public string tipLBtn;
        public string tipRBtn;
        public string tipMBtn;
        public Action actionLBtn;
        public Action actionRBtn;
        public Action actionMBtn;
        public Action actionVideoBtn;
        public Sprite Icon;
        public string AddCoinNum;
        public bool needX;
    }

    public Label title;
    public Label content;
    public Button lBtn;
    public Button rBtn;
    public Button mBtn;
    public Button videoBtn;
    public Button closeBtn;
    public Label lBtnText;
    public Label rBtnText;
    public Label mBtnText;
    public Image icon;
    public Label addCoinNum;

    private Options _options;

    public override void Init(params object[] options)
    {
        base.Init(options);
        // The first argument must be an Options instance; anything else throws on the cast.
        _options = (Options)options[0];
        title.Text = _options.title;
        content.Text = _options.content;
        lBtnText.Text = _options.tipLBtn;
        rBtnText.Text = _options.tipRBtn;
        mBtnText.Text = _options.tipMBtn;
        // Visibility by style: OneBtn shows only the middle button. TwoBtn shows left and right.
        // HaveIcon shows left, video and the icon, but no right or middle button.
        bool oneBtn = _options.style == Style.OneBtn;
        mBtn.gameObject.SetActive(oneBtn);
        lBtn.gameObject.SetActive(!oneBtn);
        rBtn.gameObject.SetActive(_options.style == Style.TwoBtn);
        videoBtn.gameObject.SetActive(_options.style == Style.HaveIcon);
        icon.gameObject.SetActive(_options.style == Style.HaveIcon);
        icon.sprite = _options.Icon;
        addCoinNum.Text = _options.AddCoinNum;
        closeBtn.gameObject.SetActive(_options.needX);
        Wire(lBtn, _options.actionLBtn);
        Wire(rBtn, _options.actionRBtn);
        Wire(mBtn, _options.actionMBtn);
        Wire(videoBtn, _options.actionVideoBtn);
        // The close button is wired with no action, so it only closes.
        Wire(closeBtn, null);
    }

    private void Wire(Button btn, Action action)
    {
        // Old listeners are removed so handlers from an earlier Init on the same page do not fire
        // as well.
        btn.onClick.RemoveAllListeners();
        btn.onClick.AddListener(() =>
        {
            // Close runs before the action, so an action that opens another page does so after
            // this one has closed.
            Close();
            if (action != null)
            {
                action();
            }
        });
    }
}

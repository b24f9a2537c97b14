/*
 * Pop-up that fills two localized texts with static config values scaled by 100, redraws itself on
 * top every frame, and on request opens FreeVipPopPage_Two before closing itself.
 */
using FrameWork;
using Outset;
using UnityEngine;
using FrameWork.Commercialization;
using UnityEngine.UI;

public class FreeVipPopPage_One : PopPageBase
{
    public Text _coindesc;
    public Text _eptext;

    private void Start()
    {
        
    }

    public override void Init(params object[] options)
    {
        // The config value is multiplied by 100 before formatting, so a stored 0.2 is shown as 20.
        _coindesc.text = string.Format(Localization.Instance.GetText("Member3"), DAO<StaticValue>.GetById(25).value * 100);
        _eptext.text = string.Format(Localization.Instance.GetText("Member5"), DAO<StaticValue>.GetById(26).value * 100);
    }

    void Update()
    {
        transform.SetAsLastSibling();
    }
    public void GoFreeVipPopPage_Two()
    {
        PageManager.Instance.PopPage("FreeVipPopPage_Two");
        Close();
    }
}

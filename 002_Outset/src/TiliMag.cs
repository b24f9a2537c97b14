using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Energy (tili) display of the top menu: current energy over the maximum, and the button that
/// buys more. TopMenu keeps one for normal and one for VIP players.
/// </summary>
public class TiliMag : MonoBehaviour
{
    public Text tiliText;
    public Button addBtn;

    /// <summary>
    /// The "+" opens the energy pop-up, as the game's other energy entries do.
    /// </summary>
    void Awake()
    {
        addBtn.onClick.AddListener(() => FrameWork.Singleton<PushgitManager>.Instance.NoHaveEp());
    }

    public void ChangeTili(int ep)
    {
        tiliText.text = ep + "/" + UserRoleManager.Instance.userRoleInfo.GetMaxEp();
    }

    public void Refresh()
    {
        ChangeTili(UserRoleManager.Instance.userRoleInfo.srvData.ep);
    }

    /// <summary>
    /// In battle the buy button is shown only when show is true.
    /// </summary>
    public void BattleHide(bool show)
    {
        addBtn.gameObject.SetActive(show);
    }
}

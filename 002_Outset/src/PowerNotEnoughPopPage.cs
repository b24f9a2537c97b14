/*
 * Pop-up shown when player power is too low for a level. Init reads a mode and level data from
 * options, shows only the middle button in mode 2, and displays the primary weapon's power.
 * RefreshUI then picks the title, button and content texts. LevelUpBtnClick closes the pop-up and
 * follows the same decision tree to open a weapon page, so the button leads where its text says.
 */
using UnityEngine;
using Outset;
using UnityEngine.UI;
using FrameWork.Commercialization;

public class PowerNotEnoughPopPage : PopPageBase
{
    public GameObject left_btn;
    public GameObject right_btn;
    public GameObject middle_btn;
    public Text PowerNum;
    /// <summary>
    /// Layout used here: [0] int mode, [1] int compared with the primary weapon's chapter id, [2]
    /// passed on to Weaponpartinfopage, and [3] float compared with the highest weapon power.
    /// Unboxing to a different type throws, so a boxed int in [3] fails the float cast.
    /// </summary>
    private object[] _options;
    /// <summary>
    /// Set only when mode is 2 and never cleared.
    /// </summary>
    bool IsBlackList;

    public Label Title;
    public Label CheckBtnText;
    public Label BlackCheckBtnText;
    public Label Content;

    public override void Init(params object[] options)
    {
        base.Init(options);
        _options = options;
        //设置按钮状态
        if ((int)options[0] == 2)
        {
            IsBlackList = true;
            middle_btn.SetActive(true);
            left_btn.SetActive(false);
            right_btn.SetActive(false);
        }
        //show power
        PowerNum.text = UserRoleManager.Instance.userRoleInfo.GetRolePrimaryFire().ToString();
        RefreshUI();
    }

    private void RefreshUI()
    {
        // In mode 2 the texts depend only on whether the primary weapon's parts are full.
        if (IsBlackList)
        {
            if (UserRoleManager.Instance.userRoleInfo.GetRolePrimaryPartFull())
            {
                Title.Text = Localization.Instance.GetText("Recommend6");
                BlackCheckBtnText.Text = Localization.Instance.GetText("Recommend6");
                Content.Text = Localization.Instance.GetText("Recommend3");
            }
            else
            {
                Title.Text = Localization.Instance.GetText("Equip028");
                BlackCheckBtnText.Text = Localization.Instance.GetText("Equip028");
                Content.Text = Localization.Instance.GetText("Recommend2");
                Debug.Log(22);
            }
        }
        else
        {
            // Order of checks: chapter reached gives Equip028 with Recommend2; otherwise power at
            // least options[3] gives Recommend1; otherwise full parts give Recommend3; otherwise
            // Recommend2. For example, chapter 3 with options[1] = 4 and power 500 against 450
            // shows Recommend1.
            if (UserRoleManager.Instance.userRoleInfo.GetRolePrimaryChapterid() >= (int)_options[1]) //如果已经比较过本章节
            {
                Title.Text = Localization.Instance.GetText("Equip028");
                CheckBtnText.Text = Localization.Instance.GetText("Equip028");
                Content.Text = Localization.Instance.GetText("Recommend2");
            }
            else
            {
                if (StorageManager.Instance.heightPowerofPlayersWeapon().power.Value >= (float)_options[3])
                {
                    Title.Text = Localization.Instance.GetText("Recommend6");
                    CheckBtnText.Text = Localization.Instance.GetText("Recommend6");
                    Content.Text = Localization.Instance.GetText("Recommend1");
                }
                else
                {
                    if (UserRoleManager.Instance.userRoleInfo.GetRolePrimaryPartFull())
                    {
                        Title.Text = Localization.Instance.GetText("Recommend6");
                        CheckBtnText.Text = Localization.Instance.GetText("Recommend6");
                        Content.Text = Localization.Instance.GetText("Recommend3");
                    }
                    else
                    {
                        Title.Text = Localization.Instance.GetText("Equip028");
                        CheckBtnText.Text = Localization.Instance.GetText("Equip028");
                        Content.Text = Localization.Instance.GetText("Recommend2");
                    }
                }
            }
        }
    }

    /// <summary>
    /// 提升已获取功率的场景-点击直接进入关卡
    /// </summary>
    public void EnterBtnClick()
    {
        EventDispatcher.SendEvent(UIEventKeyDef.SurvivalModePage_EnterBatter, GlobalMiscData.GameMode.SinglePVE);
    }
    /// <summary>
    /// 提升已获取功率的场景-关闭按钮点击事件
    /// </summary>
    public void CloseBtnClick()
    {
        Close();
    }
    /// <summary>
    /// 提升已获取功率的场景-更改武器事件 ///仅剩武器完整关或黑名单
    /// </summary>
    public void LevelUpBtnClick()
    {
        // Closes before navigating, then checks the conditions in the same order as RefreshUI.
        Close();
        if (IsBlackList)//如果是黑名单
        {
            if (UserRoleManager.Instance.userRoleInfo.GetRolePrimaryPartFull()) //如果本关卡配件已经全部拿到
            {
                // Runs in a callback. A null result opens WeaponSystemPage with no index,
                // otherwise it opens order - 1, so order 3 opens index 2.
                StoreManager.Instance.GetUnlockWeaponMaxPower(pi => {
                    if (pi == null)
                    { PageManager.Instance.GoPage("WeaponSystemPage"); }
                    else
                    { PageManager.Instance.GoPage("WeaponSystemPage", pi.order - 1); }
                });
                Debug.Log(11);
            }
            else//如果本关卡未全拿到 跳转到weaponinfopage
            { 
                // Mode 2 passes options[1] to this page, while the other branch below passes
                // options[2].
                PageManager.Instance.GoPage("Weaponpartinfopage", UserRoleManager.Instance.userRoleInfo.srvData.primary, _options[1]);
                Debug.Log(22);
            }
        }
        else
        {
            if (UserRoleManager.Instance.userRoleInfo.GetRolePrimaryChapterid() >= (int)_options[1]) //如果已经比较过本章节，跳转weaponpartinfopage
            {
                PageManager.Instance.GoPage("Weaponpartinfopage", UserRoleManager.Instance.userRoleInfo.srvData.primary, _options[2]);
            }
            else //如果没有比较过本章节配件功率
            {
                if (StorageManager.Instance.heightPowerofPlayersWeapon().power.Value >= (float)_options[3]) //跳转到当前已拥有最高功率武器的界面
                {
                    // Looks up the highest-power weapon's id in PurchaseItem and opens
                    // WeaponSystemPage at its order minus one.
                    PageManager.Instance.GoPage("WeaponSystemPage", DAO<Outset.PurchaseItem>.GetById(StorageManager.Instance.heightPowerofPlayersWeapon().weaponInfo.id).order - 1);
                }
                else //如果已拥有武器最高武器功率小于本关卡推荐功率
                {
                    if (UserRoleManager.Instance.userRoleInfo.GetRolePrimaryPartFull()) //如果本关卡配件已经全部拿到
                    {
                        StoreManager.Instance.GetUnlockWeaponMaxPower(pi => {
                            if (pi == null)
                            { PageManager.Instance.GoPage("WeaponSystemPage"); }
                            else
                            { PageManager.Instance.GoPage("WeaponSystemPage", pi.order - 1); }
                        });
                    }
                    else
                    {
                        PageManager.Instance.GoPage("WeaponSystemPage"); //本关卡没拿齐零件，先去拿零件吧
                    }
                }
            }
        }
    }
}

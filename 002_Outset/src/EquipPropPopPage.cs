/*
 * Shows the player's two equipped skill items, primary and secondary, and lets the item passed to
 * Init be placed into them or swapped between them. Init stores that item, and RefashUI fills both
 * slots from consumable storage using the role's primarySkill and secondarySkill ids, setting
 * IsPrimary and IsSecondary along the way. ClickItem records the chosen slot in pos and shows the
 * buttons that fit it. EquipBtnClick and ChangeBtnClicked then send ReqItemSkillChange requests
 * with server slot number pos + 1. Their final success callback reruns RefashUI, hides that slot's
 * controls and sends BuyItemChangeInfo.
 */
using UnityEngine;
using UnityEngine.UI;
using FrameWork;
using Outset;

public class EquipPropPopPage : PopPageBase
{
    public Image PropIcon;
    public Text PropCountText;
    public Text PropNameText;
    public Button EquipBtn;
    public Button ChangeBtn;
    public Image HightLight;
    public Text Equiped;
    public Button JiaoHuanbtn;
    public bool IsPrimary;          //是否是主技能
    public bool IsPrimaryLight;     //是否是主技能高亮
    public Image PropIcon2;
    public Text PropCountText2;
    public Text PropNameText2;
    public Button EquipBtn2;
    public Button ChangeBtn2;
    public Image HightLight2;
    public Text Equiped2;
    public Button JiaoHuanbtn2;
    public bool IsSecondary;
    public bool IsSecondaryLight;

    /// <summary>
    /// Item this popup acts on, taken from the first Init option.
    /// </summary>
    PurchaseItem item;
    float count;
    float count2;
    /// <summary>
    /// The initial instances are overwritten by the TryGetValue calls in RefashUI.
    /// </summary>
    PropInfo propinfo = new PropInfo();
    PropInfo propinfo2 = new PropInfo();

    /// <summary>
    /// 0 selects the primary slot and 1 the secondary; the value starts at -1 until ClickItem sets
    /// it.
    /// </summary>
    int pos = -1;
    public string NoEquipDesc = "NoEquip"; //"没有装备该技能"

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    public override void Init(params object[] options)
    {
        // Expects options[0] to be a PurchaseItem; any other type makes this cast throw.
        item = (PurchaseItem)options[0];
        RefashUI();
    }

    //更新界面
    public void RefashUI()
    {
        // All six slot widgets start hidden. Each slot's icon and count return only when that slot
        // is filled, while its name label is re-enabled in either case below.
        PropIcon.enabled = false;
        PropCountText.enabled = false;
        PropNameText.enabled = false;
        PropIcon2.enabled = false;
        PropCountText2.enabled = false;
        PropNameText2.enabled = false;

        //已装备主技能的数量
        StorageManager.Instance.consumableDict.TryGetValue(UserRoleManager.Instance.userRoleInfo.srvData.primarySkill, out propinfo);
        //已装备副技能的数量
		StorageManager.Instance.consumableDict.TryGetValue (UserRoleManager.Instance.userRoleInfo.srvData.secondarySkill, out propinfo2);

        // TryGetValue leaves the out value at its default when the skill id is absent, so null
        // marks the slot as empty. A fresh PropInfo then replaces it so the id lookups below do
        // not dereference null.
        if (propinfo != null)
        {
            IsPrimary = true;
        } else
        {
            IsPrimary = false;
            propinfo = new PropInfo();
        }

        if(propinfo2 != null)
        {
            IsSecondary = true;
        }
        else{
            IsSecondary = false;
            propinfo2 = new PropInfo();
        }

		// For an empty slot the lookup uses the fresh PropInfo's id. When no item is found, icon,
		// count and name keep their earlier values until the blocks below hide them or overwrite
		// the name.
		PurchaseItem posItem = DAO<PurchaseItem>.GetById (propinfo.id);
        if (posItem != null)
        {
            PropIcon.sprite = ResUtil.GetItemBigIconById(posItem.icon);
            count = propinfo.count;
            PropCountText.text = count.ToString();
            PropNameText.text = Localization.Instance.GetText(posItem.name);
        }

		PurchaseItem posItem2 = DAO<PurchaseItem>.GetById (propinfo2.id);
        if (posItem2 != null)
        {
            PropIcon2.sprite = ResUtil.GetItemBigIconById(posItem2.icon);
            count2 = propinfo2.count;
            PropCountText2.text = count2.ToString();
            PropNameText2.text = Localization.Instance.GetText(posItem2.name);
        }

        // An empty slot shows only its name label, set to the localized NoEquipDesc text.
        if (IsPrimary)
        {
            PropIcon.enabled = true;
            PropCountText.enabled = true;
            PropNameText.enabled = true;
        }
        else
        {
            PropNameText.enabled = true;
            PropNameText.text = Localization.Instance.GetText(NoEquipDesc);
        }

        if(IsSecondary)
        {
            PropIcon2.enabled = true;
            PropCountText2.enabled = true;
            PropNameText2.enabled = true;
        }
        else
        {
            PropNameText2.enabled = true;
            PropNameText2.text = Localization.Instance.GetText(NoEquipDesc);
        }
    }

    //关闭当前页面
    public override void Close()
    {
        base.Close();
    }

    public void ClickItem(int index)
    {
        // pos is kept for the Equip and Change handlers, which map it to server slot pos + 1 (0 to
        // 1, 1 to 2).
        pos = index;
        if (index == 0)
        {
            HightLight.gameObject.SetActive(true);
            HightLight2.gameObject.SetActive(false);
            // Change appears for an occupied slot and Equip for an empty one. The other slot's
            // buttons and both swap buttons are reset at the same time.
            ChangeBtn.gameObject.SetActive(IsPrimary);
            EquipBtn.gameObject.SetActive(!IsPrimary);
            ChangeBtn2.gameObject.SetActive(false);
            EquipBtn2.gameObject.SetActive(false);
            JiaoHuanbtn.gameObject.SetActive(false);
            JiaoHuanbtn2.gameObject.SetActive(false);
            // When the item already sits in this slot, the Equiped label takes the place of both
            // buttons.
            if (item.id == UserRoleManager.Instance.userRoleInfo.srvData.primarySkill)
            {
                Equiped.gameObject.SetActive(true);
                Equiped2.gameObject.SetActive(false);
                ChangeBtn.gameObject.SetActive(false);
                EquipBtn.gameObject.SetActive(false);
            }
            else {
                Equiped.gameObject.SetActive(false);
                Equiped2.gameObject.SetActive(false);
            }

            // When the item sits in the secondary slot instead, this slot's swap button is shown
            // as well.
            if (item.id == UserRoleManager.Instance.userRoleInfo.srvData.secondarySkill) {
                JiaoHuanbtn.gameObject.SetActive(true);
                JiaoHuanbtn2.gameObject.SetActive(false);
            }
        }
        else
        {
            // Mirror of the primary branch, with the two slots' widgets exchanged.
            HightLight2.gameObject.SetActive(true);
            HightLight.gameObject.SetActive(false);
            ChangeBtn2.gameObject.SetActive(IsSecondary);
            EquipBtn2.gameObject.SetActive(!IsSecondary);
            ChangeBtn.gameObject.SetActive(false);
            EquipBtn.gameObject.SetActive(false);
            JiaoHuanbtn.gameObject.SetActive(false);
            JiaoHuanbtn2.gameObject.SetActive(false);
            if (item.id == UserRoleManager.Instance.userRoleInfo.srvData.secondarySkill)
            {
                Equiped2.gameObject.SetActive(true);
                Equiped.gameObject.SetActive(false);
                ChangeBtn2.gameObject.SetActive(false);
                EquipBtn2.gameObject.SetActive(false);
            }
            else {
                Equiped2.gameObject.SetActive(false);
                Equiped.gameObject.SetActive(false);
            }

            if (item.id == UserRoleManager.Instance.userRoleInfo.srvData.primarySkill)
            {
                JiaoHuanbtn2.gameObject.SetActive(true);
                JiaoHuanbtn.gameObject.SetActive(false);
            }
        }

    }

    public void EquipBtnClick()
    {
        PropInfo propinfo = new PropInfo();
        // The count sent is the item's stored quantity capped at 99: 150 in storage sends 99,
        // while 40 sends 40.
        StorageManager.Instance.consumableDict.TryGetValue(item.id, out propinfo);
        int count = propinfo.count;
        if (count > 99)
        {
            count = 99;
        }

        if (pos == 0)
        {
            // pos 0 asks for server slot 1. On success the popup is rebuilt from storage and
            // BuyItemChangeInfo is sent; the failure callback is empty, so a failed request leaves
            // the UI unchanged.
            StorageManager.Instance.ReqItemSkillChange(item.id, UserRoleManager.Instance.userRoleInfo.srvData.id, pos + 1 , count,
                () =>
                {
                    RefashUI();
                    ChangeBtn.gameObject.SetActive(false);
                    EquipBtn.gameObject.SetActive(false);
                    HightLight.gameObject.SetActive(false);
                    JiaoHuanbtn.gameObject.SetActive(false);
                    EventDispatcher.SendEvent("BuyItemChangeInfo");
                },
                (int ec, string em) =>
                {
                });
        }
        else
        {
            // Same request for the secondary slot (pos + 1 = 2), hiding the secondary controls on
            // success.
            StorageManager.Instance.ReqItemSkillChange(item.id, UserRoleManager.Instance.userRoleInfo.srvData.id, pos + 1, count,
                () =>
                {
                    RefashUI();
                    ChangeBtn2.gameObject.SetActive(false);
                    EquipBtn2.gameObject.SetActive(false);
                    HightLight2.gameObject.SetActive(false);
                    JiaoHuanbtn2.gameObject.SetActive(false);
                    EventDispatcher.SendEvent("BuyItemChangeInfo");
                },
                (int ec, string em) =>
                {
                });
        }
    }

    public void ChangeBtnClicked()
    {
        PropInfo propinfo = new PropInfo();
        StorageManager.Instance.consumableDict.TryGetValue(item.id, out propinfo);
        int count = propinfo.count;
        if (count > 99)
        {
            count = 99;
        }

        // Ids and counts of both slots are read before any request is sent, so every request below
        // uses the values from before the change.
        int pre = UserRoleManager.Instance.userRoleInfo.srvData.primarySkill;
        int precountvalue = UserRoleManager.Instance.userRoleInfo.GetPrimarySkillCount();
        int suf = UserRoleManager.Instance.userRoleInfo.srvData.secondarySkill;
        int sufcountvalue = UserRoleManager.Instance.userRoleInfo.GetSecondarySkillCount();
        if (pos == 0)
        {
            // With both slots filled, a change on the primary slot swaps them. Slots 2 and 1 are
            // cleared with count 0, then the old primary id goes to slot 2 with its count and the
            // old secondary id goes to slot 1 with its count.
            if (UserRoleManager.Instance.userRoleInfo.srvData.secondarySkill != 0 && UserRoleManager.Instance.userRoleInfo.srvData.primarySkill != 0)
            {
                StorageManager.Instance.ReqItemSkillChange(suf, UserRoleManager.Instance.userRoleInfo.srvData.id, 2, 0,
                () =>
                {
                    
                },
                (int ec, string em) =>
                {

                });

                StorageManager.Instance.ReqItemSkillChange(pre, UserRoleManager.Instance.userRoleInfo.srvData.id, 1, 0,
                () =>
                {
                   
                },
                (int ec, string em) =>
                {

                });

                StorageManager.Instance.ReqItemSkillChange(pre, UserRoleManager.Instance.userRoleInfo.srvData.id, 2, precountvalue,
                () =>
                {
                   
                },
                (int ec, string em) =>
                {

                });
                // The four requests are sent back to back without waiting for replies, and only
                // this last one has a callback that refreshes the UI.
                StorageManager.Instance.ReqItemSkillChange(suf, UserRoleManager.Instance.userRoleInfo.srvData.id, 1, sufcountvalue,
                () =>
                {
                    RefashUI();
                    ChangeBtn.gameObject.SetActive(false);
                    EquipBtn.gameObject.SetActive(false);
                    HightLight.gameObject.SetActive(false);
                    Equiped.gameObject.SetActive(false);
                    JiaoHuanbtn.gameObject.SetActive(false);
                    EventDispatcher.SendEvent("BuyItemChangeInfo");
                },
                (int ec, string em) =>
                {
                });    
            }
            else
            {  
                // With a slot empty, item.id is cleared from slot 2 and then placed in slot 1 with
                // the secondary slot's count. For example, a secondary count of 5 equips the item
                // as primary with 5.
                StorageManager.Instance.ReqItemSkillChange(item.id, UserRoleManager.Instance.userRoleInfo.srvData.id, 2, 0,
                () =>
                {
                    
                },
                (int ec, string em) =>
                {

                });

                StorageManager.Instance.ReqItemSkillChange(item.id, UserRoleManager.Instance.userRoleInfo.srvData.id, 1, sufcountvalue,
                () =>
                {
                    RefashUI();
                    ChangeBtn.gameObject.SetActive(false);
                    EquipBtn.gameObject.SetActive(false);
                    HightLight.gameObject.SetActive(false);
                    Equiped.gameObject.SetActive(false);
                    JiaoHuanbtn.gameObject.SetActive(false);
                    EventDispatcher.SendEvent("BuyItemChangeInfo"); 
                },
                (int ec, string em) =>
                {
                }); 
            }
        }
        else
        {
            // Secondary-slot swap: the same four steps in a different order. Slot 1 and then slot
            // 2 are cleared, then slot 1 is refilled with the old secondary and slot 2 with the
            // old primary.
            if (UserRoleManager.Instance.userRoleInfo.srvData.primarySkill != 0 && UserRoleManager.Instance.userRoleInfo.srvData.secondarySkill != 0)
            {               
                StorageManager.Instance.ReqItemSkillChange(pre, UserRoleManager.Instance.userRoleInfo.srvData.id, 1, 0,
                () =>
                {

                },
                (int ec, string em) =>
                {

                });

                StorageManager.Instance.ReqItemSkillChange(suf, UserRoleManager.Instance.userRoleInfo.srvData.id, 2, 0,
                () =>
                {

                },
                (int ec, string em) =>
                {

                });

                StorageManager.Instance.ReqItemSkillChange(suf, UserRoleManager.Instance.userRoleInfo.srvData.id, 1, sufcountvalue,
                () =>
                {

                },
                (int ec, string em) =>
                {

                });

                StorageManager.Instance.ReqItemSkillChange(pre, UserRoleManager.Instance.userRoleInfo.srvData.id, 2, precountvalue,
                () =>
                {
                    RefashUI();
                    ChangeBtn2.gameObject.SetActive(false);
                    EquipBtn2.gameObject.SetActive(false);
                    HightLight2.gameObject.SetActive(false);
                    Equiped2.gameObject.SetActive(false);
                    JiaoHuanbtn2.gameObject.SetActive(false);
                    EventDispatcher.SendEvent("BuyItemChangeInfo");
                },
                (int ec, string em) =>
                {
                });
            }
            else
            {
                // With a slot empty, item.id is cleared from slot 1 and then placed in slot 2 with
                // the primary slot's count.
                StorageManager.Instance.ReqItemSkillChange(item.id, UserRoleManager.Instance.userRoleInfo.srvData.id, 1, 0,
                () =>
                {

                },
                (int ec, string em) =>
                {

                });                

                StorageManager.Instance.ReqItemSkillChange(item.id, UserRoleManager.Instance.userRoleInfo.srvData.id, 2, precountvalue,
                () =>
                {
                    RefashUI();
                    ChangeBtn2.gameObject.SetActive(false);
                    EquipBtn2.gameObject.SetActive(false);
                    HightLight2.gameObject.SetActive(false);
                    Equiped2.gameObject.SetActive(false);
                    JiaoHuanbtn2.gameObject.SetActive(false);
                    EventDispatcher.SendEvent("BuyItemChangeInfo");
                },
                (int ec, string em) =>
                {
                });
            }
        }
        
    }
}

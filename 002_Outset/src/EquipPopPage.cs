/*
 * Shows the player's two item slots and lets the player place the item given to Init into slot 1
 * or slot 2. Init stores that item in pi and calls RefreshUi, which reads the slot IDs from the
 * user role data and the held counts from the storage manager's consumable dictionary. ClickItem1
 * and ClickItem2 send item-skill-change requests through the storage manager. On success the page
 * redraws, raises the EquipPopPage_ClickItem event and plays a scale tween on that slot's
 * transform. Each click also locks every button in btn and plays the equip sound.
 */
using UnityEngine;
using UnityEngine.UI;
using Outset;
using DG.Tweening;

public class EquipPopPage : PopPageBase {
    public Image item1icon;
    public Text item1num;
    public Image item2icon;
    public Text item2num;
    public Sprite defute;
    /// <summary>
    /// Item offered for placing in a slot; set by Init and read by both click handlers for its ID.
    /// </summary>
    public PurchaseItem pi;

    public Button[] btn;
    public Text item1Name;
    public Text item2Name;
    /// <summary>
    /// Scale is the end scale of the slot tween after a success, and Speed is its duration in
    /// seconds; the tween first snaps to scale 1 over 0.05 seconds.
    /// </summary>
    public float Scale = 0.85f, Speed = 0.2f;
    public Transform Item1Pos, Item2Pos;

    private void Start()
    {

    }

    private void Update () {
    }
    
    public override void Init(params object[] options)
    {
        // options[0] must be a PurchaseItem, or the cast throws.
        pi = (PurchaseItem)options[0];
        RefreshUi();
    }

    public void RefreshUi()
    {
        // A slot ID of 0 means the slot is empty, so the else branch hides the icon and blanks
        // both texts.
        if (FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.primarySkill != 0)
        {
            item1icon.sprite = ResUtil.GetItemBigIconById(DAO<PurchaseItem>.GetById(FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.primarySkill).icon);
            item1icon.enabled = true;
            PropInfo _tempInfo = new PropInfo();
            FrameWork.Singleton<StorageManager>.Instance.consumableDict.TryGetValue(FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.primarySkill, out _tempInfo);
            // A missing dictionary entry leaves _tempInfo null, which shows 0; counts above 999
            // are capped, so 1500 displays as 999.
            item1num.text = (_tempInfo == null ? 0 : (_tempInfo.count > 999 ? 999 : _tempInfo.count)).ToString();
            item1Name.text = Localization.Instance.GetText(DAO<PurchaseItem>.GetById(FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.primarySkill).name);
        }
        else
        {
            item1icon.sprite = defute;
            item1icon.enabled = false;
            item1num.text = string.Empty;
            item1Name.text = string.Empty;
        }
        // Slot 2 repeats the slot 1 logic using secondarySkill.
        if (FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.secondarySkill != 0)
        {
            item2icon.sprite = ResUtil.GetItemBigIconById(DAO<PurchaseItem>.GetById(FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.secondarySkill).icon);
            item2icon.enabled = true;
            PropInfo _tempInfo = new PropInfo();
            FrameWork.Singleton<StorageManager>.Instance.consumableDict.TryGetValue(FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.secondarySkill, out _tempInfo);
            item2num.text = (_tempInfo == null ? 0 : (_tempInfo.count > 999 ? 999 : _tempInfo.count)).ToString();
            item2Name.text = Localization.Instance.GetText(DAO<PurchaseItem>.GetById(FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.secondarySkill).name);
        }
        else
        {
            item2icon.sprite = defute;
            item2icon.enabled = false;
            item2num.text = string.Empty;
            item2Name.text = string.Empty;
        }
    }

    public override void Close()
    {
        base.Close();
    }
    #region ButtonEvents
    public void ClickItem1()
    {
        // When slot 1 already holds an item, a request with that item's ID and a count of 0 goes
        // out first, followed by a request for pi; the second is sent without waiting for the
        // first reply, and only its success callback does anything.
        if (FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.primarySkill != 0)
        {
            FrameWork.Singleton<StorageManager>.Instance.
               ReqItemSkillChange(FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.primarySkill,
               FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id,
               1,
               0,
               onSuccessed: () =>
               {

               }, 
               onFailed: (int ec, string em) =>
               {

               });

            PropInfo _tempInfo = new PropInfo();
            FrameWork.Singleton<StorageManager>.Instance.consumableDict.TryGetValue(pi.id, out _tempInfo);
            // The count sent is pi's current stored amount, read straight from _tempInfo, so
            // consumableDict is expected to hold an entry for pi.
            int _count = _tempInfo.count;
            FrameWork.Singleton<StorageManager>.Instance.
            ReqItemSkillChange(pi.id,
            FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id,
            1,
            _count, 
            onSuccessed: () =>
            {
                RefreshUi();
                EventDispatcher.SendEvent("EquipPopPage_ClickItem");
                // Success tween: snap to full size, show the slot object, then shrink to Scale
                // over Speed seconds.
                Item1Pos.DOScale(1, 0.05f).OnComplete(() =>
                {
                    Item1Pos.gameObject.SetActive(true);
                    Item1Pos.DOScale(Scale, Speed);
                });
            }, onFailed: (int ec, string em) =>
            {
            });
            
         }
        else
        {
            // When slot 1 is empty, only the request that places pi is sent, with the same success
            // handling.
            PropInfo _tempInfo = new PropInfo();
            FrameWork.Singleton<StorageManager>.Instance.consumableDict.TryGetValue(pi.id, out _tempInfo);
            int _count = _tempInfo.count ;
            FrameWork.Singleton<StorageManager>.Instance.
            ReqItemSkillChange(pi.id,
            FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id,
            1,
            _count,
            onSuccessed: () =>
            {
                RefreshUi();
                EventDispatcher.SendEvent("EquipPopPage_ClickItem");
                Item1Pos.DOScale(1, 0.05f).OnComplete(() =>
                {
                    Item1Pos.gameObject.SetActive(true);
                    Item1Pos.DOScale(Scale, Speed);
                });


            },
            onFailed: (int ec, string em) =>
            {

            });
         }
        // The buttons lock as soon as the requests go out, before any reply arrives and whatever
        // the outcome.
        for (int i = 0; i < btn.Length; i++)
        {
            btn[i].interactable=false;
        }
        // The equip sound plays on every click, regardless of how the requests end.
        FrameWork.Singleton<UIAudioManager>.Instance.PlayEffect(UIAudioDefs.UI_Equip);
        }

    public void ClickItem2()
    {
        // Mirrors ClickItem1, using slot number 2, secondarySkill and Item2Pos.
        if (FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.secondarySkill != 0)
        {
            FrameWork.Singleton<StorageManager>.Instance.
                ReqItemSkillChange(FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.secondarySkill,
                FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id,
                2,
                0,
                onSuccessed: () =>
                {

                }, onFailed: (int ec, string em) =>
                {
                });
            PropInfo _tempInfo = new PropInfo();
            FrameWork.Singleton<StorageManager>.Instance.consumableDict.TryGetValue(pi.id, out _tempInfo);
            int _count = _tempInfo.count ;
            FrameWork.Singleton<StorageManager>.Instance.
            ReqItemSkillChange(pi.id,
            FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id,
            2,
            _count,
            onSuccessed: () =>
            {
                RefreshUi();
                EventDispatcher.SendEvent("EquipPopPage_ClickItem");
                Item2Pos.DOScale(1, 0.05f).OnComplete(() =>
                { 
                    Item2Pos.gameObject.SetActive(true);
                    Item2Pos.DOScale(Scale, Speed);
                });
            },
            onFailed: (int ec, string em) =>
            {
            });
        }
        else
        {
            // When slot 2 is empty, only the request for pi is sent.
            PropInfo _tempInfo = new PropInfo();
            FrameWork.Singleton<StorageManager>.Instance.consumableDict.TryGetValue(pi.id, out _tempInfo);
            int _count = _tempInfo.count;
            FrameWork.Singleton<StorageManager>.Instance.
            ReqItemSkillChange(pi.id,
            FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id,
            2,
            _count,
            onSuccessed: () =>
            {
                RefreshUi();
                EventDispatcher.SendEvent("EquipPopPage_ClickItem");
                Item2Pos.DOScale(1, 0.05f).OnComplete(() =>
                {
                    Item2Pos.gameObject.SetActive(true);
                    Item2Pos.DOScale(Scale, Speed);
                });
            },
            onFailed: (int ec, string em) =>
            {
            });
          }
        for (int i = 0; i < btn.Length; i++)
        {
            btn[i].interactable = false;
        }
        FrameWork.Singleton<UIAudioManager>.Instance.PlayEffect(UIAudioDefs.UI_Equip);
        }
    #endregion
}

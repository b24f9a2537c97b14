using UnityEngine;
using UnityEngine.UI;
using Outset;
using DG.Tweening;

public class Weaponshow : MonoBehaviour
{

    public Text WeaponName;
    public Image WeaponSprite;
    public Text WeaponPower;
    public Image EquipButton;
    public Text Equippedtext;


    WeaponData data;
    public Image InfoImage;
    public Image Yellow;
    public Sprite yellow;
    public Image BG;
    public Sprite bg;
    public Image EquipBtn;
    public Sprite equipbtn;
    int imageRefreshCount = 0;

    bool IsEquipped = false;
    public Image HightLight;
    public bool IsPitchOn = false;

    // Use this for initialization
    void Start()
    {
    }

    public void init(params object[] options)
    {
        if (imageRefreshCount == 0)
        {
            RefreshImage();
        }
        data = (WeaponData)options[0];

        Props props = FrameWork.Singleton<StorageManager>.Instance.GetProps(data.weaponInfo.id);
        PurchaseItem item = DAO<PurchaseItem>.GetById(props.id);
        WeaponSprite.sprite = ResUtil.GetPropIconByIconName(item.icon, true, false);
        WeaponName.text = Localization.Instance.GetText(data.weaponInfo.name);
        WeaponPower.text = data.power.Value.ToString();

        RefreshUi();
    }

    void RefreshImage()
    {
        imageRefreshCount++;
        Yellow.sprite = yellow;
        BG.sprite = bg;
        EquipBtn.sprite = equipbtn;
    }
    bool first = true;

    private void Update()
    {
    }

    public void RefreshUi()
    {

        WeaponData equippedWeapon = FrameWork.Singleton<StorageManager>.Instance.GetWeaponData(FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.primary);
        if (data.weaponInfo.id == equippedWeapon.weaponInfo.id)
        {
            IsEquipped = true;

        }
        else
        {
            IsEquipped = false;
        }

        if (IsEquipped)
        {

            if (IsPitchOn)
            {//高亮
                HightLight.enabled = true;
                InfoImage.enabled = true;
                Equippedtext.enabled = true;
                EquipButton.enabled = false;


            }
            else
            {//无
                HightLight.enabled = false;
                InfoImage.enabled = false;
                Equippedtext.enabled = false;
                EquipButton.enabled = false;

            }
            if (first)
            {
                HightLight.enabled = true;
                InfoImage.enabled = true;
                Equippedtext.enabled = true;
                EquipButton.enabled = false;
                first = false;

            }
            Equippedtext.enabled = true;

        }
        else
        {
            if (IsPitchOn)
            {
                //有无高亮无
                HightLight.enabled = true;
                InfoImage.enabled = true;
                Equippedtext.enabled = false;
                EquipButton.enabled = true;


            }
            else
            {
                HightLight.enabled = false;
                InfoImage.enabled = false;
                Equippedtext.enabled = false;
                EquipButton.enabled = false;

            }

        }
    }



    /*
     * 显示武器信息
     * 隐藏武器其他信息
     */
    public void weaponinfobtn()
    {

        int id = data.weaponInfo.id;
        string wid = id.ToString();

        int huanWei = DAO<PurchaseItem>.GetById(data.weaponInfo.id).order - 1;
        FrameWork.Singleton<PageManager>.Instance.GoPage("WeaponSystemPage", huanWei, data, transform.GetSiblingIndex());

    }



    public void click()
    {
        EventDispatcher.SendEvent("clickweapon", transform.GetSiblingIndex());
    }

    public void Equipbtn()
    {

        FrameWork.Singleton<StorageManager>.Instance.ReqEquipWeaponChange(0, WeaponPosType.Primary, data.props.id, 
            () => {
                EventDispatcher.SendEvent("clickweapon", transform.GetSiblingIndex());

                EventDispatcher.SendEvent("SurvivalLeftRefreshWeapon");
            EventDispatcher.SendEvent("WeaponEquipChangeStageInfo"); //重刷界面
            RefreshUi();
        }, (ec, em) =>
        {
            //睁一只眼闭一只眼
#if UNITY_EDITOR
        Debug.LogError("播放成功，【装备武器】回包失败： errorCode=" + ec + "，错误消息：" + em);
#endif
        });
    }




}

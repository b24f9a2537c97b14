/*
 * Announces a newly obtained weapon and plays the obtain sound in Start. Init takes a weapon id, a
 * rev id and an optional mail flag, loads the props, rev and weapon info, then fills the icon,
 * type, name, stars and appraise colours. It also broadcasts StoreGetWeaponPopPageShow with the
 * page itself. OK closes the page and sends close events. Equip looks up the owned instance of the
 * weapon and requests that it go into the primary slot. Every Equip outcome ends on GameMainPage.
 */
using UnityEngine;
using Outset;

public class StoreGetWeaponPopPage : PopPageBase
{
	public UnityEngine.UI.Image weaponIcon;
	public UnityEngine.UI.Image frame;
	public Label weaponType;
	public Label weaponName;
	public StarLvWidget starLvWidget;

	private int _weaponId;
	private int _revId;
	private Props _props;
	private PropsRev _propsRev;
	private bool _isMailReciver;

    public UnityEngine.UI.Button _ok;
    public UnityEngine.UI.Button _equip;
    public UnityEngine.UI.Text startQuality;

    private Outset.WeaponInfo _weaponinfo;
    void Start() 
    {
        FrameWork.Singleton<UIAudioManager>.Instance.PlayEffect(UIAudioDefs.Ef_Obtain_Gun, 1.0f, false);
    }

	public override void Init(params object[] options)
	{	
		base.Init(options);

		_weaponId = (int)options[0];
		_revId = (int)options[1];
		// The third option is optional; when it is absent, the flag keeps its current value, which
		// is false on a new instance.
		if (options.Length > 2)
			_isMailReciver = (bool)options[2];
		RefreshData();
		RefreshUI();

		EventDispatcher.SendEvent("StoreGetWeaponPopPageShow", new object[] { this });
	}

	public override void Close()
	{
		
	}

	public void OkBtnClicked()
	{		
		Debug.Log("StoreGetWeaponPopPage(OkBtnClicked)");		
		// The achievement-award close event is sent before this page closes, whether or not the
		// weapon came from mail.
		EventDispatcher.SendEvent(UIEventKeyDef.UI_DAW_AchiveAward_Close, new object[] { });
		base.Close();
		// The mail popup close event is sent only when the page was opened as a mail receipt.
		if (_isMailReciver)
			EventDispatcher.SendEvent(UIEventKeyDef.UI_MP_PopPage_Close, new object[] { });
	}

    private void EquipSuccess() 
    { 
        FrameWork.Singleton<PageManager>.Instance.GoPage("GameMainPage"); 
    }

    /// <summary>
    /// The failure path also goes to GameMainPage, so the user sees the same result whether
    /// equipping succeeds or fails.
    /// </summary>
    private void EquipFailed(int code, string msg)
    {
        FrameWork.Singleton<PageManager>.Instance.GoPage("GameMainPage");
    }

    public void EquipBtnClicked()
    {
        var weaponDict = FrameWork.Singleton<StorageManager>.Instance.weaponDict;
        // Zero is used as the not-found marker; the first dictionary key whose propsCfg.id equals
        // _weaponId is taken.
        int search = 0;
        foreach (var key in weaponDict.Keys)
        {
            if (weaponDict[key].propsCfg.id == _weaponId)
            {
                search = key;
                break;
            }
        }
        Debug.Log("*************" + search);
        if (search == 0)
        {
            FrameWork.Singleton<PageManager>.Instance.GoPage("GameMainPage");
        }
        else
        {
            // The request runs asynchronously; its callbacks change pages later, after
            // base.Close() below has already run.
            FrameWork.Singleton<StorageManager>.Instance.ReqEquipWeaponChange(
            0,
            WeaponPosType.Primary,
            search,
            EquipSuccess,
            EquipFailed);
            
        }
        base.Close();
    }

	private void RefreshData()
	{
        _props = FrameWork.Singleton<StorageManager>.Instance.GetProps(_weaponId);
        _propsRev = DAO<PropsRev>.GetById(_revId);
        // WeaponInfo is keyed by the props id, so GetProps must return a record here or RefreshUI
        // cannot run.
        _weaponinfo = DAO<WeaponInfo>.GetById(_props.id);
	}

	private void RefreshUI()
	{
        weaponIcon.overrideSprite = ResUtil.GetPropIconByIconName(_props.icon, true, false);
        weaponType.Key = _weaponinfo.type_desc;
		weaponName.Key = _props.name;
        // The name and the frame share one colour, which is derived from the rev's appraise value.
        weaponName.gameObject.GetComponent<UnityEngine.UI.Text>().color = ResUtil.GetWeaponColorByPropColor(_propsRev.appraise);
		starLvWidget.SetShowLv(_propsRev.star);
        frame.color = ResUtil.GetWeaponColorByPropColor(_propsRev.appraise);
	}
}

/*
 * Popup shown after a weapon exchange. Init takes the weapon's server id from options[0],
 * RefreshData fetches its WeaponData from storage, and RefreshUI writes the type, the name, a name
 * colour from appraise and the star level into the widgets. Close is overridden to do nothing, so
 * only OKBtnClicked closes the page, through base.Close.
 */
using UnityEngine;
using UnityEngine.UI;
using FrameWork;
using Outset;

public class ExchangeWeaponSuccPopPage : PopPageBase
{
    /// <summary>
    /// 恭喜获得的文本
    /// </summary>
    public Label congraturationWord;
    /// <summary>
    /// 武器类型文本
    /// </summary>
    public Label weaponTypeName;
    /// <summary>
    /// 武器名字文本
    /// </summary>
    public Label weaponName;
    /// <summary>
    /// 武器星级组件
    /// </summary>
    public StarLvWidget _starLvWidget;

    /// <summary>
    /// 请求的武器服务id
    /// </summary>
    private int _weaponSrvId;
    /// <summary>
    /// 后端武器数据
    /// </summary>
    private WeaponData _weaponData;

    public override void Init(params object[] options)
    {
        base.Init(options);
        _weaponSrvId = (int)options[0];
        RefreshData();
        RefreshUI();
    }

    public override void Close() { }

    public void OKBtnClicked()
    {
        base.Close();
    }

    /// <summary>
    /// 刷新数据
    /// </summary>
    private void RefreshData()
    {
        _weaponData = StorageManager.Instance.GetWeaponData(_weaponSrvId);
    }

    /// <summary>
    /// 刷新ui
    /// </summary>
    private void RefreshUI()
    {
        // When storage has no data for the id, the widgets keep their prefab contents.
        if (_weaponData == null)
        {
            return;
        }

        weaponTypeName.Key = _weaponData.typeDesc;
        weaponName.Key = _weaponData.name;
        weaponName.OriginalText.color = ResUtil.GetWeaponColorByPropColor(_weaponData.appraise);

        _starLvWidget.SetShowLv(_weaponData.Star);
    }
}

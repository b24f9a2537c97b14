/*
 * A popup that lists weapons in a table for one preview type. Init reads the type from options[0]
 * and picks the title key: shop046 for Blue and shop045 for any other type. It then wires the
 * table's row count and row refresh to _showWeaponList and reloads the table.
 */
using System.Collections.Generic;
using UnityEngine;
using Outset;
/// <summary>
/// 装备分解预览界面
/// </summary>
public class StoreWeaponPreViewPopPage : PopPageBase
{
    public Label title;
    public UITableView weaponTableView;

    private WeaponPreviewType _previewType = WeaponPreviewType.Blue;
    private List<WeaponData> _showWeaponList = new List<WeaponData>();

    #region Impl PopPageBase
    public override void Init(params object[] options)
    {
        base.Init(options);
        // options[0] must be a WeaponPreviewType value or the cast throws.
        _previewType = (WeaponPreviewType)options[0];
        RefreshUI();
    }

    public override void Close()
    {
        base.Close();
    }

    #endregion

    #region Click Events
    public void CloseBtnClicked()
    {
        Close();
    }
    #endregion

    #region Private Methods
    private void RefreshUI()
    {
        title.Key = _previewType == WeaponPreviewType.Blue ? "shop046" : "shop045";
        RefreshWeaponTableView();
    }

    private void RefreshWeaponTableView()
    {
        if (weaponTableView == null)
        {
            return;
        }

        // Both delegates read _showWeaponList when the table reloads, so the rows reflect the
        // list's contents at that moment.
        weaponTableView.CellTotalOfTable = () =>
        {
            return _showWeaponList.Count;
        };

        weaponTableView.CellRefreshWithIndex = (cell, index) =>
        {
            cell.Refresh(_showWeaponList[index]);
        };

        weaponTableView.Reload();
    }
    #endregion
}

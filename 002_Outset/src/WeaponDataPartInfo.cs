using System.Collections.Generic;
using Outset;

/// <summary>
/// The current WeaponPartInfo of each part of a weapon (part p at widgets[p], under key p - 1; widgets[0]
/// is no part), at the part's level or level 1 when it has none yet.
/// </summary>
public class WeaponDataPartInfo
{
    public Dictionary<int, WeaponPartInfo> CurrentWeaponDataPartInfoDict = new Dictionary<int, WeaponPartInfo>();

    public WeaponDataPartInfo(int weaponId, int[] widgets)
    {
        Fill(weaponId, widgets);
    }

    /// <summary>
    /// Reads the parts again after the weapon's part levels changed.
    /// </summary>
    public void GetWeaponPartInfo(WeaponData wd)
    {
        CurrentWeaponDataPartInfoDict.Clear();
        Fill(wd.weaponInfo.id, wd.props.widgets);
    }

    private void Fill(int weaponId, int[] widgets)
    {
        for (int part = 1; part < widgets.Length; part++)
        {
            WeaponPartInfo wpi = DAO<WeaponPartInfo>.GetById(weaponId * 100 + part * 10 + System.Math.Max(widgets[part], 1));
            if (wpi != null)
            {
                CurrentWeaponDataPartInfoDict.Add(CurrentWeaponDataPartInfoDict.Count, wpi);
            }
        }
    }
}

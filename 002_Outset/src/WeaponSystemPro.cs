/*
 * Drives one stat row of a weapon panel. Number picks the stat: 0–8 read a weapon property plus
 * Attribute row Number+1 for unit, bar maximum and direction, and 9 stands for weapon power. init
 * shows one weapon's value and fills MHWeapon. Changevalue compares the equipped primary weapon
 * with a weapon of a given type id and passes both values to changepro, which writes the text,
 * colors and orders the two bars and sets the difference text. IsShowChangeValue decides whether
 * NumberText stays visible after either call.
 */
using UnityEngine;
using System;
using Outset;
using FrameWork;
using UnityEngine.UI;
using DG.Tweening;

public class WeaponSystemPro : MonoBehaviour
{
    public ProgressBar MHWeapon;
    public ProgressBar weapon;
    /// <summary>
    /// Stat selector: 0–8 map to Attribute ids 1–9 and the matching Entity_Attribute property; 9 is
    /// power and takes separate branches in init and changepro.
    /// </summary>
    public int Number;
    public Color Red = Color.red;

    public Color Green = Color.green;
    public Text NumberText;
    /// <summary>
    /// Moved to first sibling whenever the compared value differs, which places it behind the other
    /// children of its parent.
    /// </summary>
    public Transform Trans;
    public Image PrimaryPro;
    public Image SecondaryPro;
    public Color Yellow;
    public Text ChangeText;
    /// <summary>
    /// Checked at the end of changepro and of init (except the power row) to enable or disable
    /// NumberText.
    /// </summary>
    public bool IsShowChangeValue;

    /// <summary>
    /// Color given to both bars when the compared values are equal.
    /// </summary>
    public Color hui;
    /// <summary>
    /// Used by init: true shows power as "p / m" and fills stat bars as plain v / Max; false uses
    /// the offset scale that starts at 0.2.
    /// </summary>
    public bool IsDiff;
    
    public void Changevalue(int id)
    {
        // May be null when no primary weapon is stored; each case below then uses 0 for the
        // current value.
        WeaponData pWeaponData = StorageManager.Instance.GetWeaponData(UserRoleManager.Instance.userRoleInfo.srvData.primary);// 当前武器
        WeaponData vWeaponData = new WeaponData();
       
        //在当前背包里找装备信息
        Boolean isnew = false;
        // Takes the first stored weapon whose type id matches; isnew ends true only when no entry
        // matches. With an empty weaponDict the loop never runs, isnew stays false and vWeaponData
        // keeps the uninitialised instance created above.
        foreach (var kvp in StorageManager.Instance.weaponDict)
        {
            if (kvp.Value.weaponInfo.id == id)
            {
                vWeaponData = StorageManager.Instance.GetWeaponData(kvp.Key);
                isnew = false;
                break;
            }
            else
            {
                isnew = true;
            }
        }

        if (isnew)  //假如没有找到相应id的装备，设为新装备
        {
            // With no stored match, a level-1, star-1 record with all six widget slots at 1 is
            // initialised so the candidate still has stats to compute.
            WeaponSrvData wsrv = new WeaponSrvData();
            wsrv.id = 0;
            wsrv.weapon_id = id;
            wsrv.lv = 1;
            wsrv.star = 1;
            wsrv.rev_id = 1101;
            wsrv.widgets = new int[6] { 1, 1, 1, 1, 1, 1 };
            vWeaponData = new WeaponData();
            vWeaponData.Init(wsrv);
        }

        float v1 = 0;
        float v2 = 0;
        float rate = 0;
        float sta = 0.0f;
        Outset.Attribute att = null;

        // Each case reads the same property for the equipped weapon (v1) and the candidate (v2)
        // and loads Attribute row Number+1; a Number outside 0–8, such as 9, leaves v1, v2 and
        // rate at 0 and att null.
        switch (Number)
        {
            case 0:// 开火频率
                // Every case guards against no equipped weapon and falls back to 0.
                if (pWeaponData != null)
                {
                    v1 = pWeaponData.CalcWeaponProperty(pWeaponData.weaponInfo, (int)Entity_Attribute.Wq_FireRate);
                }
                else
                {
                    v1 =0;
                }
                v2 = vWeaponData.CalcWeaponProperty(vWeaponData.weaponInfo, (int)Entity_Attribute.Wq_FireRate);
                Outset.Attribute att1 = DAO<Outset.Attribute>.GetById(1);
                rate = att1.max_num;
                // changepro colors a gain green when this value is above 0 and red when it is 0 or
                // below.
                sta = att1.color;
                att = att1;
                break;
            case 1:// 伤害
                if (pWeaponData != null)
                {
                    v1 = pWeaponData.CalcWeaponProperty(pWeaponData.weaponInfo, (int)Entity_Attribute.Wq_Damage);
                }
                else
                {
                    v1 = 0;
                }
                v2 = vWeaponData.CalcWeaponProperty(vWeaponData.weaponInfo, (int)Entity_Attribute.Wq_Damage);
                Outset.Attribute att2 = DAO<Outset.Attribute>.GetById(2);
                rate = att2.max_num;
                sta = att2.color;
                att = att2;
                break;
            case 2:// 装弹数量
                v1 = pWeaponData != null ? pWeaponData.CalcWeaponProperty(pWeaponData.weaponInfo, (int)Entity_Attribute.Wq_BulletCap) : 0;
                v2 = vWeaponData.CalcWeaponProperty(vWeaponData.weaponInfo, (int)Entity_Attribute.Wq_BulletCap);
                Outset.Attribute att3 = DAO<Outset.Attribute>.GetById(3);
                rate = att3.max_num;
                sta = att3.color;
                att = att3;
                break;
            case 3: // 弹道
                v1 = pWeaponData != null ? pWeaponData.CalcWeaponProperty(pWeaponData.weaponInfo, (int)Entity_Attribute.Wq_ShotRange) : 0;
                v2 = vWeaponData.CalcWeaponProperty(vWeaponData.weaponInfo, (int)Entity_Attribute.Wq_ShotRange);
                Outset.Attribute att4 = DAO<Outset.Attribute>.GetById(4);
                rate = att4.max_num;
                sta = att4.color;
                att = att4;
                break;
            case 4:// 换子弹速度
                if (pWeaponData != null)
                {
                    v1 = pWeaponData.CalcWeaponProperty(pWeaponData.weaponInfo, (int)Entity_Attribute.Wq_BulletChangeTime);
                }
                else
                {
                    v1 = 0;
                }
                v2 = vWeaponData.CalcWeaponProperty(vWeaponData.weaponInfo, (int)Entity_Attribute.Wq_BulletChangeTime);
                Outset.Attribute att5 = DAO<Outset.Attribute>.GetById(5);
                rate = att5.max_num;
                sta = att5.color;
                att = att5;
                break;
            case 5:
                v1 = pWeaponData != null ? pWeaponData.CalcWeaponProperty(pWeaponData.weaponInfo, (int)Entity_Attribute.Wq_Critical_Hit_Chance) : 0;
                v2 = vWeaponData.CalcWeaponProperty(vWeaponData.weaponInfo, (int)Entity_Attribute.Wq_Critical_Hit_Chance);
                Outset.Attribute att6 = DAO<Outset.Attribute>.GetById(6);
                rate = att6.max_num;
                sta = att6.color;
                att = att6;
                break;
            case 6:
                v1 = pWeaponData != null ? pWeaponData.CalcWeaponProperty(pWeaponData.weaponInfo, (int)Entity_Attribute.Wq_Critical_Hit_Damage) : 0;
                v2 = vWeaponData.CalcWeaponProperty(vWeaponData.weaponInfo, (int)Entity_Attribute.Wq_Critical_Hit_Damage);
                Outset.Attribute att7 = DAO<Outset.Attribute>.GetById(7);
                rate = att7.max_num;
                sta = att7.color;
                att = att7;
                break;
            case 7:// 精准度
                if (pWeaponData != null)
                {
                    v1 = pWeaponData.CalcWeaponProperty(pWeaponData.weaponInfo, (int)Entity_Attribute.Wq_Accuracy);
                }
                else
                {
                    v1 = 0;
                }
                v2 = vWeaponData.CalcWeaponProperty(vWeaponData.weaponInfo, (int)Entity_Attribute.Wq_Accuracy);
                Outset.Attribute att8 = DAO<Outset.Attribute>.GetById(8);
                rate = att8.max_num;
                sta = att8.color;
                att = att8;
                break;
            case 8:// 重量
                if (pWeaponData != null)
                {
                    v1 = pWeaponData.CalcWeaponProperty(pWeaponData.weaponInfo, (int)Entity_Attribute.Wq_weight);
                }
                else
                {
                    v1 = 0;
                }
                v2 = vWeaponData.CalcWeaponProperty(vWeaponData.weaponInfo, (int)Entity_Attribute.Wq_weight);
                Outset.Attribute att9 = DAO<Outset.Attribute>.GetById(9);
                rate = att9.max_num;
                sta = att9.color;
                att = att9;
                break;
        }
                
        changepro(v1, v2, rate, sta, att);
    }

    /// <summary>
    /// Renders current v1 against candidate v2. Max is replaced from the Attribute table when
    /// Number is below 9, and num only serves as the lower end of the Number 9 bar.
    /// </summary>
    public void changepro(float v1, float v2, float Max,float color,Outset.Attribute ab, float num = 0f)
    {
        if(Number<9)
        {
            Outset.Attribute att = DAO<Outset.Attribute>.GetById(Number + 1);
            Max = att.max_num;
        }

        string str = string.Empty;
        // Unit suffix appended to printed values; a units value of "0" means no unit.
        if (ab != null)
        {
            str = ab.units;
            if (str == "0")
            {
                str = string.Empty;
            }
        }

        //小数点后两位
        v1 = (float)Mathf.Floor(v1 * 100) / 100;
        v2 = (float)Mathf.Floor(v2 * 100) / 100;
        NumberText.text = v1.ToString()+str;
        // Plain current-value text, kept so the no-change branches can restore it.
        string s = NumberText.text;

        //改变值的计算和输出
        float z = v2-v1;
        // The difference is taken from the truncated values and cut again: v1 10.5 and v2 12.25
        // give z 1.75.
        z = (float)Mathf.Floor(z * 100) / 100;
        // Above 0 means higher is better. A gain sets PrimaryPro yellow and SecondaryPro green and
        // puts MHWeapon right after weapon so it draws on top; a loss sets PrimaryPro red and puts
        // weapon on top instead; no change greys both.
        if(color>0)
        {
            if(PrimaryPro!=null)
            {
                if (z > 0)
                {
                    PrimaryPro.color = Yellow;
                    SecondaryPro.color = Green;
                    MHWeapon.transform.SetSiblingIndex(weapon.transform.GetSiblingIndex() + 1);
                    Trans.SetAsFirstSibling();
                    // Rich-text tag; the "+" is added by hand because ToString prints a sign only
                    // for negatives.
                    NumberText.text += "<color=green>+"+z.ToString()+str+"</color>";
                }
                else if (z < 0)
                {
                    SecondaryPro.color = Yellow;
                    PrimaryPro.color = Red;
                    weapon.transform.SetSiblingIndex(MHWeapon.transform.GetSiblingIndex() + 1);
                    Trans.SetAsFirstSibling();
                    NumberText.text += "<color=red>" + z.ToString()+str + "</color>";
                }
                else
                {
                    PrimaryPro.color = hui;
                    SecondaryPro.color = hui;
                    NumberText.color = Color.white;
                    if (z == 0)
                    {
                        NumberText.text = s;
                    }
                }
            }
        }
        else if(color<=0)
        {
            if (PrimaryPro != null)
            {
                if (z > 0)
                {
                    SecondaryPro.color = Red;
                    PrimaryPro.color = Yellow;
                    MHWeapon.transform.SetSiblingIndex(weapon.transform.GetSiblingIndex() + 1);
                    Trans.SetAsFirstSibling();
                    NumberText.text += "<color=red>+" + z.ToString()+str + "</color>";
                }
                else if(z<0)
                {
                    PrimaryPro.color = Green;
                    SecondaryPro.color = Yellow;
                    weapon.transform.SetSiblingIndex(MHWeapon.transform.GetSiblingIndex() + 1);
                    Trans.SetAsFirstSibling();
                    NumberText.text += "<color=green>" + z.ToString()+ str + "</color>";
                }
                else
                {
                    PrimaryPro.color = hui;
                    SecondaryPro.color = hui;
                    NumberText.color = Color.white;
                    if (z == 0)
                    {
                        NumberText.text = s;
                    }                    
                }
            }
        }
        
        if (!IsShowChangeValue)
        {
            NumberText.enabled = false;
        }
        else
        {
            NumberText.enabled = true;
        }

        // Both branches below replace NumberText.text entirely, so the colored suffix built above
        // does not remain: Number 9 shows v1 when unchanged or the new value in green rich text,
        // and other stats show v1+z with the unit.
        if(Number==9)
        {
            if (z == 0)
            {
                NumberText.text = v1.ToString();
            }
            else
            {
                string value;
                value = (v1 + z).ToString();
                NumberText.text ="<color=#00FF00FF>"+ value+"</color>";
            }

        }
        else
        {
            NumberText.text = (v1 + z).ToString()+str;
            // Any nonzero difference, better or worse, turns the text green and enables an
            // Animator if NumberText has one; no change restores white and disables it.
            Animator an = NumberText.transform.GetComponent<Animator>();
            if (z != 0)
            {
                NumberText.color = Green;
                if (an!=null)
                {
                    an.enabled = true;
                }
            }
            else
            {
                NumberText.color = Color.white;
                if (an != null)
                {
                    an.enabled = false;
                }
            }
        }
        

        // Skipped when Max is 0 to avoid dividing by it. Number 9 maps num to 0.2 and Max to 1.0:
        // num 100, Max 300, v 200 gives 0.2 + 0.5 * 0.8 = 0.6. Other stats use v / Max, so 30 of
        // 60 fills 0.5.
        if (Max != 0 && MHWeapon!=null&&weapon!=null)
        {
            if(Number==9)
            {
                MHWeapon.SetProgress(0.2f + (v1-num)/(Max-num)*0.8f);
                weapon.SetProgress(0.2f + ( v2-num) / (Max-num) * 0.8f);
            }
            else
            {
                MHWeapon.SetProgress(v1 / Max);
                weapon.SetProgress(v2 / Max);
            }
        }

        //插入
        if (ChangeText != null)
        {
            if (z > 0)
            {
                ChangeText.text = "+"+z+str;
            }
            else if (z < 0)
            {
                ChangeText.text = z.ToString() + str;
            }
            else
            {
                ChangeText.text = string.Empty;
            }
        }
    }

    /// <summary>
    /// Shows one weapon's stat: wd is used when given, otherwise id is looked up in storage as a
    /// key, and nothing changes when neither yields a weapon.
    /// </summary>
    public void init(int id, WeaponData wd = null)
    {
        WeaponData weaponData = new WeaponData();
        if (wd != null)
        {
            weaponData = wd;
        }
        else
        {
            weaponData = StorageManager.Instance.GetWeaponData(id);
        }
        if (weaponData == null)
        {
            return;
        }
        float Max = 0;
        float v=0;
        Outset.Attribute att =new Outset.Attribute();

        switch (Number)
        {
            case 0:// 开火频率
                v = weaponData.CalcWeaponProperty(weaponData.weaponInfo, (int)Entity_Attribute.Wq_FireRate);
                Outset.Attribute att1 = DAO<Outset.Attribute>.GetById(1);
                Max = att1.max_num;
                att = att1;
                break;
            case 1:// 伤害
                v = weaponData.CalcWeaponProperty(weaponData.weaponInfo, (int)Entity_Attribute.Wq_Damage);
                Outset.Attribute att2 = DAO<Outset.Attribute>.GetById(2);
                Max = att2.max_num;
                att = att2;
                break;
            case 2:// 装弹数量
                v = weaponData.CalcWeaponProperty(weaponData.weaponInfo, (int)Entity_Attribute.Wq_BulletCap);
                Outset.Attribute att3 = DAO<Outset.Attribute>.GetById(3);
                Max = att3.max_num;
                att = att3;
                break;
            case 3: // 弹道
                v = weaponData.CalcWeaponProperty(weaponData.weaponInfo, (int)Entity_Attribute.Wq_ShotRange);
                Outset.Attribute att4 = DAO<Outset.Attribute>.GetById(4);
                Max = att4.max_num;
                att = att4;
                break;
            case 4:// 换子弹速度
                v = weaponData.CalcWeaponProperty(weaponData.weaponInfo, (int)Entity_Attribute.Wq_BulletChangeTime);
                Outset.Attribute att5 = DAO<Outset.Attribute>.GetById(5);
                Max = att5.max_num;
                att = att5;
                break;
            case 5:
                v = weaponData.CalcWeaponProperty(weaponData.weaponInfo, (int)Entity_Attribute.Wq_Critical_Hit_Chance);
                Outset.Attribute att6 = DAO<Outset.Attribute>.GetById(6);
                Max = att6.max_num;
                att = att6;
                break;
            case 6:
                v = weaponData.CalcWeaponProperty(weaponData.weaponInfo, (int)Entity_Attribute.Wq_Critical_Hit_Damage);
                Outset.Attribute att7 = DAO<Outset.Attribute>.GetById(7);
                Max = att7.max_num;
                att = att7;
                break;
            case 7:// 精准度
                v = weaponData.CalcWeaponProperty(weaponData.weaponInfo, (int)Entity_Attribute.Wq_Accuracy);
                Outset.Attribute att8 = DAO<Outset.Attribute>.GetById(8);
                Max = att8.max_num;
                att = att8;
                break;
            case 8:// 重量
                v = weaponData.CalcWeaponProperty(weaponData.weaponInfo, (int)Entity_Attribute.Wq_weight);
                Outset.Attribute att9 = DAO<Outset.Attribute>.GetById(9);
                Max = att9.max_num;
                att = att9;
                break;
            // Power row: the bar maps weaponInfo.fire to 0.2 and the maximum power m to 1.0, so
            // fire 100, m 300 and power 200 fill 0.6. Returning here skips the unit text and the
            // IsShowChangeValue toggle below.
            case 9:
                float p = weaponData.power.Value;
                float m = weaponData.GetWeaponMaxPower(weaponData.weaponInfo);
                if (IsDiff)
                {
                    NumberText.text = p + " / " + m.ToString();
                    if (MHWeapon != null)
                    {
                        MHWeapon.SetProgress(0.2f +( p-weaponData.weaponInfo.fire) / (m-weaponData.weaponInfo.fire)*0.8f);
                    }
                }
                else
                {
                    if (MHWeapon != null)
                    {
                        MHWeapon.SetProgress(0.2f + (p - weaponData.weaponInfo.fire) / (m - weaponData.weaponInfo.fire) * 0.8f);
                    }
                    // Without IsDiff only the " / m" part is written; the current power is left
                    // out of this text.
                    NumberText.text = " / " + m.ToString();
                }
                               
                if(PrimaryPro!=null)
                {
                    PrimaryPro.color = Yellow;
                }
                return;
        }

        if (PrimaryPro != null)
        {
            PrimaryPro.color = Yellow;
        }

        string str = att.units;
        if (str == "0")
        {
            str = string.Empty;
        }
        NumberText.text = v.ToString()+str;
                
        // The bar is left as is when the table maximum is 0.
        if (Max != 0)
        {
            if (IsDiff)
            {
                // Plain ratio: 30 of Max 60 fills half the bar.
                float pro = v / Max;

                if (MHWeapon != null)
                {
                    MHWeapon.SetProgress(pro);
                }
            }
            else
            {
                // Offset scale with weaponInfo.fire as the floor for every stat: v at fire fills
                // 0.2 and v at Max fills 1.0, so fire 10, Max 50 and v 30 give 0.2 + 0.5 * 0.8 =
                // 0.6.
                float pro = (v-weaponData.weaponInfo.fire) / (Max-weaponData.weaponInfo.fire);

                if (MHWeapon != null)
                {
                    MHWeapon.SetProgress(0.2f + pro * 0.8f);
                }
            }
        }

        if (!IsShowChangeValue)
        {
            NumberText.enabled = false;
        }
        else
        {
            NumberText.enabled = true;
        }
        
    }
    
    /// <summary>
    /// Hides the value text without touching bars or colors.
    /// </summary>
    public void textclose()
    {
        NumberText.enabled = false;
    }
    

}

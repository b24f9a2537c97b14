/*
 * Turns names, ids, enum values and grade numbers into asset paths under a Resources folder and
 * loads them, mostly as Sprites through LoadSpriteWithPath, with materials loaded separately. Many
 * icon getters retry with a shared default icon when the first load returns nothing, while others
 * hand back null for the caller to handle. The colour getters map quality, star level or appraisal
 * codes to fixed RGBA values. Prop icon lookups first fetch records through DAO or StorageManager,
 * then pick a folder and file name from fields such as type, icon and icon_special before loading.
 */
using System;
using UnityEngine;

namespace Outset
{
    /// <summary>
    /// Derives from MonoBehaviour, but SwitchStar is the only member that needs an instance; every
    /// other member is static and can be called without a component.
    /// </summary>
    public class ResUtil : MonoBehaviour
    {
        /// <summary>
        /// Each value selects a subfolder in GetCommonPath. The switch matches by value rather than
        /// by position, so reordering these entries does not change any path.
        /// </summary>
        public enum CommonPathType
        {
            bar,
            bord,
            button,
            down_bar,
            frame_photo_and_equip,
            Icon,
            mission_and_friend,
            pro_bar,
            PropIcons,
            pub,
            Stage,
            up_bar,
            WeaponIcons,
            zhangyu,
            status,
            avatars,
            lans_icon
        }

        /// <summary>
        /// Starts from "Textures/common/" and appends a folder named after the value, so button
        /// gives "Textures/common/button/". The result always ends in a slash, ready for a file
        /// name to be appended. An integer cast to this enum that matches no case returns the bare
        /// base path.
        /// </summary>
        public static string GetCommonPath(CommonPathType type)
        {
            string path = "Textures/common/";
            switch (type)
            {
                case CommonPathType.bar:
                    path += "bar/";
                    break;
                case CommonPathType.bord:
                    path += "bord/";
                    break;
                case CommonPathType.button:
                    path += "button/";
                    break;
                case CommonPathType.down_bar:
                    path += "down_bar/";
                    break;
                case CommonPathType.Icon:
                    path += "Icon/";
                    break;
                case CommonPathType.frame_photo_and_equip:
                    path += "frame_photo_and_equip/";
                    break;
                case CommonPathType.mission_and_friend:
                    path += "mission_and_friend/";
                    break;
                case CommonPathType.pro_bar:
                    path += "pro_bar/";
                    break;
                case CommonPathType.PropIcons:
                    path += "PropIcons/";
                    break;
                case CommonPathType.pub:
                    path += "pub/";
                    break;
                case CommonPathType.Stage:
                    path += "Stage/";
                    break;
                // This value does not follow its own name: it maps to the MenuIcon folder.
                case CommonPathType.up_bar:
                    path += "MenuIcon/";
                    break;
                case CommonPathType.WeaponIcons:
                    path += "WeaponIcons/";
                    break;
                case CommonPathType.zhangyu:
                    path += "zhangyu/";
                    break;
                case CommonPathType.status:
                    path += "status/";
                    break;
                case CommonPathType.avatars:
                    path += "avatars/";
                    break;
                // Assigns instead of appending, so this value ignores the common base and points
                // at a separate texture tree.
                case CommonPathType.lans_icon:
                    path = "Textures/NewUITextures/Avatars/";
                    break;
            }
            return path;
        }
        /// <summary>
        /// 加载Sprite
        /// </summary>
        public static Sprite LoadSpriteWithPath(string path)
        {
            // Paths are relative to a Resources folder and have no file extension. Resources.Load
            // returns null when nothing is found, and the as cast also yields null for an asset of
            // another type, so callers get null rather than an exception.
            Sprite icon = Resources.Load(path, typeof(Sprite)) as Sprite;
            return icon;
        }

        /// <summary>
        /// No default fallback here, so a missing item texture comes back as null.
        /// </summary>
        public static Sprite GetEquipIcon(string name)
        {
            string path = "Textures/Item/" + name;
            Sprite icon = LoadSpriteWithPath(path);
            return icon;
        }

        /// <summary>
        /// Maps the weapon type to a digit: Rifle 0, Snipe 1, Shotgun 2, MachineGun 3, and any
        /// other type also 0. That digit and i are joined with no separator, so Snipe with i = 3
        /// loads "weapon_icon_13". There is no default-icon fallback.
        /// </summary>
        public static Sprite GetWeaponWidgetIcon(WeaponType type, int i)
        {
            string path = "Textures/Common/PropIcons/weapon_icon_{0}{1}";
            int index = 0;
            switch (type)
            {
                case WeaponType.Rifle:
                    index = 0;
                    break;
                case WeaponType.Snipe:
                    index = 1;
                    break;
                case WeaponType.Shotgun:
                    index = 2;
                    break;
                case WeaponType.MachineGun:
                    index = 3;
                    break;
                default:
                    index = 0;
                    break;
            }
            path = string.Format(path, index, i);
            return LoadSpriteWithPath(path);
        }

        /// <summary>
        /// The ! test uses Unity's Object bool conversion, which is false for a null sprite, so a
        /// missing frame is replaced by the shared icon_default. The three frame getters below work
        /// the same way and differ only in the file name.
        /// </summary>
        public static Sprite GetWeaponWidgeteFrameIcon(string appraise)
        {
            string path = "Textures/NewUITextures/WeaponFram/Frame_" + appraise;
            Sprite icon = LoadSpriteWithPath(path);
            if (!icon)
            {
                icon = LoadSpriteWithPath("Textures/Common/PropIcons/icon_default");
            }
            return icon;
        }

        public static Sprite GetWeaponWidgeteFrameIconInStore(string appraise)
        {
            // The store variant adds an "_S" suffix, so appraise "COMMON" loads "Frame_COMMON_S".
            string path = "Textures/NewUITextures/WeaponFram/Frame_" + appraise + "_S";
            Sprite icon = LoadSpriteWithPath(path);
            if (!icon)
            {
                icon = LoadSpriteWithPath("Textures/Common/PropIcons/icon_default");
            }
            return icon;
        }

        public static Sprite GetWeaponWidgeteEquipFrameIcon(string appraise)
        {
            // Uses the "EquipFrame_" prefix in the same WeaponFram folder as the other frame
            // getters.
            string path = "Textures/NewUITextures/WeaponFram/EquipFrame_" + appraise;
            Sprite icon = LoadSpriteWithPath(path);
            if (!icon)
            {
                icon = LoadSpriteWithPath("Textures/Common/PropIcons/icon_default");
            }
            return icon;
        }

        public static Sprite GetlevelInfoIcon(string levelname)
        {
            // The level name gets an "_icon" suffix, so "abc" loads "StageIcon/abc_icon"; a
            // missing icon falls back to icon_default.
            string path = "Textures/NewUITextures/StageIcon/" + levelname + "_icon";
            Sprite icon = LoadSpriteWithPath(path);
            if (!icon)
            {
                icon = LoadSpriteWithPath("Textures/Common/PropIcons/icon_default");
            }
            return icon;
        }

        /// <summary>
        /// Maps 1 to 10 onto grade letters from "G" up to "SSS"; 8 gives "S". Any other count
        /// returns an empty string. The table is duplicated in static_SwitchStar, so both copies
        /// must be changed together.
        /// </summary>
        public string SwitchStar(int startCount)
        {
            string strStart = string.Empty;
            switch (startCount)
            {
                case 1: strStart = "G"; break;
                case 2: strStart = "F"; break;
                case 3: strStart = "E"; break;
                case 4: strStart = "D"; break;
                case 5: strStart = "C"; break;
                case 6: strStart = "B"; break;
                case 7: strStart = "A"; break;
                case 8: strStart = "S"; break;
                case 9: strStart = "SS"; break;
                case 10: strStart = "SSS"; break;
            }
            return strStart;
        }

        /// <summary>
        /// Static copy of the SwitchStar table, used by GetQualityIcon.
        /// </summary>
        public static string static_SwitchStar(int startCount)
        {
            string strStart = string.Empty;
            switch (startCount)
            {
                case 1: strStart = "G"; break;
                case 2: strStart = "F"; break;
                case 3: strStart = "E"; break;
                case 4: strStart = "D"; break;
                case 5: strStart = "C"; break;
                case 6: strStart = "B"; break;
                case 7: strStart = "A"; break;
                case 8: strStart = "S"; break;
                case 9: strStart = "SS"; break;
                case 10: strStart = "SSS"; break;
            }
            return strStart;
        }

        public static Sprite GetQualityIcon(int star)
        {
            // A star of 0 returns null without loading anything. A star of 8 loads
            // "Textures/UpgradeSuccseed/S". Any other value outside 1 to 10 gives an empty name,
            // so the load path is just the folder. There is no fallback sprite.
            if (star != 0)
            {
                string strName = static_SwitchStar(star);
                string path = "Textures/UpgradeSuccseed/";
                Sprite sp = LoadSpriteWithPath(path + strName);
                return sp;
            }
            return null;
        }

        /// <summary>
        /// 获取时装名替预览图片
        /// </summary>
        public static Sprite GetFashionShowSprite(string id)
        {
            // Only null is rejected; an empty id is still appended and loaded as the bare folder
            // path.
            if (id != null)
            {
                string path = "Textures/Common/Decoration/";
                Sprite sp = LoadSpriteWithPath(path + id);
                return sp;

            }
            return null;

        }

        /// <summary>
        /// 根据物品品质获取贴纸的贴图
        /// </summary>
        /// <param name="propColor">物品品质.</param>
        public static Sprite GetTriangleSpriteByPropColor(int propColor)
        {
            string path = ResUtil.GetCommonPath(CommonPathType.frame_photo_and_equip);
            string spName = string.Empty;
            switch ((PropColor)propColor)
            {
                case PropColor.White:
                    spName = "triangle_frame_gray";
                    break;
                case PropColor.Green:
                    spName = "triangle_frame_green";
                    break;
                case PropColor.Blue:
                    spName = "triangle_frame_blue";
                    break;
                case PropColor.Purple:
                    spName = "triangle_frame_purple";
                    break;
                case PropColor.Orange:
                    spName = "triangle_frame_gray";
                    break;
                default:
                    spName = "triangle_frame_gray";
                    break;
            }
            return null;
        }

        /// <summary>
        /// 根据武器或则盔甲的星级获取颜色.
        /// </summary>
        public static Color GetColorByStarLv(int slvl)
        {
            Color color = Color.white;
            if (slvl == 1)
            {
                // Unity's Color takes channels from 0 to 1, so each 0–255 value is divided by
                // 255f.
                color = new Color(230f / 255f, 230f / 255f, 230f / 255f, 1);
            }
            // The range checks decide the colour: below 3 gives cyan (35,255,235), 3 to 5 gives
            // blue (50,150,255), and 6 or more gives purple (165,35,255). A slvl of 4 therefore
            // returns the blue.
            if (slvl < 3)
            {
                color = new Color(35f / 255f, 255f / 255f, 235f / 255f, 1);
            }
            else if (slvl < 6)
            {
                color = new Color(50f / 255f, 150f / 255f, 255f / 255f, 1);
            }
            else
            {
                color = new Color(165f / 255f, 35f / 255f, 255f / 255f, 1);
            }
            return color;
        }

        /// <summary>
        /// 根据物品配置表品质获取颜色.
        /// </summary>
        /// <param name="propCfgColor">物品品质.</param>
        public static Color GetColorByPropColor(int propCfgColor)
        {
            Color color = Color.white;
            // The int is cast to PropColor. Values that match no case keep Color.white, and every
            // colour here is fully opaque.
            switch ((PropColor)propCfgColor)
            {
                case PropColor.White:
                    color = new Color(136f / 255f, 136f / 255f, 136f / 255f, 1);
                    break;
                case PropColor.Green:
                    color = new Color(109f / 255f, 189f / 255f, 67f / 255f, 1);
                    break;
                case PropColor.Blue:
                    color = new Color(59f / 255f, 123f / 255f, 197f / 255f, 1);
                    break;
                case PropColor.Purple:
                    color = new Color(120f / 255f, 0f / 255f, 200f / 255f, 1);
                    break;
                case PropColor.Orange:
                    color = new Color(255f / 255f, 116f / 255f, 2f / 255f, 1);
                    break;
                default:
                    break;
            }
            return color;
        }

        /// <summary>
        /// 根据物品配置表品质获取颜色.
        /// </summary>
        /// <param name="propCfgColor">物品品质.</param>
        public static Color GetLineColorByPropColor(int propCfgColor)
        {
            // This grey, with alpha 200/255 (about 0.78), is also the result for any value that
            // matches no case, including the -1 that GetPropColorByIdOrRevId passes for missing
            // records.
            Color color = new Color(169f / 255f, 169f / 255f, 169f / 255f, 200f / 255f);
            switch ((PropColor)propCfgColor)
            {
                case PropColor.White:
                    color = new Color(169f / 255f, 169f / 255f, 169f / 255f, 200f / 255f);
                    break;
                case PropColor.Green:
                    color = new Color(100f / 255f, 205f / 255f, 36f / 255f, 200f / 255f);
                    break;
                case PropColor.Blue:
                    color = new Color(44f / 255f, 141f / 255f, 213f / 255f, 200f / 255f);
                    break;
                case PropColor.Purple:
                    color = new Color(127f / 255f, 0f / 255f, 202f / 255f, 200f / 255f);
                    break;
                case PropColor.Orange:
                    color = new Color(255f / 255f, 116f / 255f, 2f / 255f, 1);
                    break;
                default:
                    break;
            }
            return color;
        }

        /// <summary>
        /// 根据武器的评价获取颜色
        /// </summary>
        public static Color GetWeaponColorByPropColor(string appraise)
        {
            Color color = new Color(169f / 255f, 169f / 255f, 169f / 255f, 200f / 255f);
            // The match is exact and case-sensitive. A null or unknown string falls through to
            // default, because a C# switch on a null string does not throw, and the grey set above
            // is returned.
            switch (appraise)
            {
                case "COMMON":
                    color = new Color(50f / 255f, 200f / 255f, 50f / 255f, 200f / 255f);
                    break;
                case "EXCELLENT":
                    color = new Color(55f / 255f, 50f / 255f, 200f / 255f, 200f / 255f);
                    break;
                case "PRECISE":
                    color = new Color(122f / 255f, 1f / 255f, 224f / 255f, 200f / 255f);
                    break;
                case "PERFECT":
                    color = new Color(249f / 255f, 90f / 255f, 1f / 255f, 200f / 255f);
                    break;
                case "FLAW":
                    color = new Color(96f / 255f, 96f / 255f, 96f / 255f, 200f / 255f);
                    break;
                default:
                    break;
            }
            return color;
        }

        /// <summary>
        /// 根据武器的评价获取颜色
        /// </summary>
        public static Color GetWeaponColorByPropColor(int appraise)
        {
            Color color = new Color(169f / 255f, 169f / 255f, 169f / 255f, 200f / 255f);
            // Integer form of the string overload, with the same colours: 1 matches FLAW, 2
            // COMMON, 3 EXCELLENT, 4 PRECISE and 5 PERFECT. The two overloads must be kept in
            // step.
            switch (appraise)
            {
                case 2:
                    color = new Color(50f / 255f, 200f / 255f, 50f / 255f, 200f / 255f);
                    break;
                case 3:
                    color = new Color(55f / 255f, 50f / 255f, 200f / 255f, 200f / 255f);
                    break;
                case 4:
                    color = new Color(122f / 255f, 1f / 255f, 224f / 255f, 200f / 255f);
                    break;
                case 5:
                    color = new Color(249f / 255f, 90f / 255f, 1f / 255f, 200f / 255f);
                    break;
                case 1:
                    color = new Color(96f / 255f, 96f / 255f, 96f / 255f, 200f / 255f);
                    break;
                default:
                    break;
            }
            return color;
        }

        public static Sprite GetMissionIcon(string iconName)
        {
            Sprite iconSp = null;
            // Mission icons have their own folder but share the icon_default fallback.
            string path = "Textures/Common/MissionIcons/" + iconName;
            iconSp = LoadSpriteWithPath(path);
            if (!iconSp)
            {
                iconSp = LoadSpriteWithPath("Textures/Common/PropIcons/icon_default");
            }
            return iconSp;
        }

        public static Color GetPropColorByIdOrRevId(int propId, int propRevId = 0)
        {
            // A positive revision id takes priority and uses PropsRev.star as the colour key.
            // Otherwise the prop's color field from StorageManager is used. When either record is
            // missing, -1 is passed, which lands on the default grey line colour.
            if (propRevId > 0)
            {
                PropsRev prev = DAO<PropsRev>.GetById(propRevId);
                if (prev == null)
                    return ResUtil.GetLineColorByPropColor(-1);
                else
                {
                    return ResUtil.GetLineColorByPropColor(prev.star);
                }
            }
            else
            {
                Props props = FrameWork.Singleton<StorageManager>.Instance.GetProps(propId);
                if (props == null)
                    return ResUtil.GetLineColorByPropColor(-1);
                else
                {
                    return ResUtil.GetLineColorByPropColor(props.color);
                }
            }
        }

        /// <summary>
        /// The WeaponIcons folder is chosen only when isWeapon and IsIcon are both true; every
        /// other combination uses Textures/Item/. A failed load is replaced by icon_default.
        /// </summary>
        public static Sprite GetPropIconByIconName(string iconName, bool isWeapon = false, bool IsIcon = false)
        {
            Sprite icon = null;
            string path = null;
            if (isWeapon)
            {
                if (!IsIcon)
                {
                    path = "Textures/Item/";
                }
                else
                {
                    path = "Textures/Common/WeaponIcons/";
                }
            }
            else
            {
                path = "Textures/Item/";
            }
            icon = LoadSpriteWithPath(path + iconName);
            if (!icon)
            {
                icon = LoadSpriteWithPath("Textures/Common/PropIcons/icon_default");
            }

            return icon;
        }
        /// <summary>
        /// 获取武器属性图标 WeaponSkillData weaponData
        /// </summary>
        /// <param name="isWeapon">是否是武器</param>
        public static Sprite GetWeaponPropIconByWeaponSubType(WeaponSkillData weaponData, bool isWeapon)
        {
            Sprite icon = null;
            string path = null;
            if (isWeapon)
            {
               path = "Textures/NewUITextures/WeaponProperty/";
            }
            else
            {
                path = "Textures/NewUITextures/WeaponProperty/";
            }
            // The file name is skill_attribute, so weaponData and its skillbase must be non-null.
            // A missing sprite is replaced by the one named "10" in the same folder.
            icon = LoadSpriteWithPath(path + weaponData.skillbase.skill_attribute);
            if (!icon)
            {
                icon = LoadSpriteWithPath("Textures/NewUITextures/WeaponProperty/10");
            }
            return icon;
        }

        public static Sprite GetWeaponPropIconByWeaponPrimaryType(WeaponInfo weaponinfo, bool isweapon)
        {
            Sprite icon = null;
            string path = null;
            if (isweapon)
            {
                path = "Textures/NewUITextures/WeaponProperty/";
            }
            else
            {
                path = "Textures/NewUITextures/WeaponProperty/";
            }
            // A literal "1" is placed before s_type, so an s_type of 2 loads
            // ".../WeaponProperty/12". The sub-type getters append their value without that
            // prefix.
            icon = LoadSpriteWithPath(path + "1" + weaponinfo.s_type);

            if (!icon)
            {
                icon = LoadSpriteWithPath("Textures/NewUITextures/WeaponProperty/10");
            }
            return icon;
        }

        public static Sprite GetWeaponPropIconByWeaponSubType(int property, bool isweapon)
        {
            Sprite icon = null;
            string path = null;
            if (isweapon)
            {
                path = "Textures/NewUITextures/WeaponProperty/";
            }
            else
            {
                path = "Textures/NewUITextures/WeaponProperty/";
            }
            // The property number is appended as is, so 7 loads ".../WeaponProperty/7". Like the
            // other property getters, it falls back to "10".
            icon = LoadSpriteWithPath(path + property);

            if (!icon)
            {
                icon = LoadSpriteWithPath("Textures/NewUITextures/WeaponProperty/10");
            }
            return icon;
        }
        public static Sprite GetWeaponPropIconByWeaponPrimaryType(WeaponData weaponData, bool isweapon)
        {
            Sprite icon = null;
            string path = null;
            if (isweapon)
            {
                path = "Textures/NewUITextures/WeaponProperty/";
            }
            else
            {
                path = "Textures/NewUITextures/WeaponProperty/";
            }
            // Same "1"-prefixed naming as the WeaponInfo overload, so both overloads resolve the
            // same sprite for the same s_type.
            icon = LoadSpriteWithPath(path + "1" +  weaponData.s_type);

            if (!icon)
            {
                icon = LoadSpriteWithPath("Textures/NewUITextures/WeaponProperty/10");
            }
            return icon;
        }
        /// <summary>
        /// Loads the same "10" sprite that the property getters use as a fallback. It has no
        /// fallback of its own, so it returns null if that sprite is missing.
        /// </summary>
        public static Sprite DefaultWeaponPropertyIcon()
        {
            Sprite icon = null;
            icon = LoadSpriteWithPath("Textures/NewUITextures/WeaponProperty/10");

            return icon;
        }
        /// <summary>
        /// 获取武器属性图标SkillBase weaponData
        /// </summary>
        /// <param name="isWeapon">是否是武器</param>
        public static Sprite GetWeaponPropIconByWeaponSubType(SkillBase weaponData, bool isWeapon)
        {
            Sprite icon = null;
            string path = null;
            if (isWeapon)
            {
                path = "Textures/Common/WeaponIcons/";
            }
            else
            {
                path = "Textures/NewUITextures/WeaponProperty/";
            }
            // The attribute is written twice around an underscore, so an attribute of 5 loads
            // "5_5". Unlike the other property getters, the folder depends on isWeapon and the
            // fallback is icon_default rather than "10".
            icon = LoadSpriteWithPath(path + weaponData.skill_attribute + "_"+ weaponData.skill_attribute);
            if (!icon)
            {
                icon = LoadSpriteWithPath("Textures/Common/PropIcons/icon_default");
            }
            return icon;
        }
        /// <summary>
        /// 获取成就主页图标
        /// </summary>
        public static Sprite GetAchievementIcon(string iconName)
        {
            Sprite icon = null;
            // Achievement icons come from their own folder and fall back to icon_default.
            string path = "Textures/Common/AchivementIcons/";
            icon = LoadSpriteWithPath(path + iconName);

            if (!icon)
            {
                icon = LoadSpriteWithPath("Textures/Common/PropIcons/icon_default");
            }

            return icon;
        }
        /// <summary>
        /// 根据带图标对象，小图标获取
        /// </summary>
        public static Sprite GetSmallPropIconByProp(Props prop)
        {
            Sprite icon = null;
            // Prop types 1, 4 and 12 take the weapon branch. prop is dereferenced without a null
            // check, and both branches use icon_special rather than icon.
            if (prop.type == 1 || prop.type == 4 || prop.type == 12)//武器，车
            {
                icon = ResUtil.GetPropIconByIconName(prop.icon_special, true, false);
            }
            else
            {
                icon = ResUtil.GetPropIconByIconName(prop.icon_special, false, false);
            }
            return icon;
        }

        /// <summary>
        /// 根据带图标对象，大图标获取
        /// </summary>
        public static Sprite GetBigPropIconByProp(Props prop, bool IsSmallIcon = false)
        {
            // The small-icon request skips the PurchaseItem lookup and the type test, and always
            // reads icon_special from the WeaponIcons folder.
            if (IsSmallIcon)
            {
                return ResUtil.GetPropIconByIconName(prop.icon_special, true, true);
            }

            Sprite icon = null;
            //根据道具的id，查找道具对应的 道具皮肤名 字段
            PurchaseItem temp = DAO<PurchaseItem>.GetById(prop.id);//查找道具
            if (prop.type == 1 || prop.type == 4 || prop.type == 12)//武器，车
            {
                if (temp != null)
                {
                    icon = ResUtil.GetPropIconByIconName(temp.icon + "UINew", true, false);
                }
                else
                {
                    icon = ResUtil.GetPropIconByIconName(prop.icon, true, false);
                }

            }
            else
            {
                if (temp != null)
                {
                    icon = ResUtil.GetPropIconByIconName(temp.icon, false, false);
                }
                else
                {
                    icon = ResUtil.GetPropIconByIconName(prop.icon, false, false);
                }

            }
            return icon;
        }

        public static Material GetRandomMatByModles(string modles, int num)
        {
            // Unity's integer Random.Range excludes the upper bound, so num = 3 picks 0, 1 or 2
            // and loads, for example, "Materials/<modles>/2". The explicit cast throws if the
            // asset found is not a Material, and each call writes the chosen index to the log.
            int random = UnityEngine.Random.Range(0, num);
            Material mat = (Material)Resources.Load(string.Concat("Materials/", modles, "/", random));
            Debug.Log(string.Format("{0}:随机材质：{1}", modles, random));

            return mat;
        }

        public static UnityEngine.Material GetOneMatByModles(string modles, int num)
        {
            // Loads the material at index num exactly, with no random pick, through ResManager
            // instead of Resources.
            Material mat = (Material)ResManager.GetInstance().Load(string.Concat("Materials/", modles, "/", num), false);
            return mat;
        }

        public static Material GetCarMatByIndex(int num)
        {
            // The number is appended to "Car_", so 3 loads "Materials/Car/Car_3".
            Material mat = (Material)Resources.Load(string.Concat("Materials/Car/Car_", num.ToString()));
            return mat;
        }

        public static Sprite GetSmallPropIconByPropId(int id)
        {
            // The DAO result is passed on unchecked, and GetSmallPropIconByProp dereferences it.
            Outset.Props p = Outset.DAO<Outset.Props>.GetById(id);
            return GetSmallPropIconByProp(p);
        }


        /// <summary>
        /// 根据道具ID 大图标获取
        /// </summary>
        public static Sprite GetBigPropIconByPropId(int id)
        {
            // The DAO result is passed on unchecked, and GetBigPropIconByProp dereferences it.
            Outset.Props p = Outset.DAO<Outset.Props>.GetById(id);
            return GetBigPropIconByProp(p);

        }

        /// <summary> 
        /// 根据ID寻找武器icon 
        /// </summary> 
        public static Sprite GetWeaponSmallIconById(int id)
        {
            Sprite icon = null;
            // The id fills the "weapon_256_" name, so 12 loads "weapon_256_12"; a missing sprite
            // falls back to icon_default.
            string path = string.Format("Textures/Common/WeaponIcons/weapon_256_{0}", id);
            icon = LoadSpriteWithPath(path);
            if (!icon)
            {
                icon = LoadSpriteWithPath("Textures/Common/PropIcons/icon_default");
            }
            return icon;
        }

        public static Sprite GetWeaponTypeSign(int type)
        {
            string spStyle = string.Empty;
            return null;
        }
        /// <summary> 
        /// 根据图标名寻找物品大图标 
        /// </summary> 
        public static Sprite GetItemBigIconById(string icon)
        {
            // Tries the plain name first, then the name with "UINew" appended, so "gun" tries
            // "Textures/Item/gun" and then "Textures/Item/gunUINew". If both fail it logs a
            // warning with the suffixed name and returns null, with no default icon.
            string path = "Textures/Item/";
            Sprite sp = LoadSpriteWithPath(path + icon);
            if (sp != null)
                return sp;
            icon += "UINew";
            sp = LoadSpriteWithPath(path + icon);
            if (sp == null)
            {
                Debug.LogWarning("无" + icon + "icon");
                return null;
            }
            return sp;
        }

        public static Sprite Store_GetIconByGroup(string NameGroup)
        {
            // The group name is the file name inside the Store folder; a missing sprite comes back
            // as null.
            string path = "Textures/Common/Store/" + NameGroup;
            Sprite sp = LoadSpriteWithPath(path);
            return sp;
        }

        public static Sprite ATMSprite(string name)
        {
            // Loads from the ATM folder with no fallback, so a missing sprite is null.
            string path = "Textures/ATM/" + name;
            Sprite sp = LoadSpriteWithPath(path);
            return sp;
        }
    }
}

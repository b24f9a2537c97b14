/*
 * Gathers the game's shared values in one class: reply codes, tutorial keys, sync entry keys,
 * database table names, type and achievement identifiers, timer identifiers and asset path
 * prefixes. None of them can change at run time. Const members are copied into calling code at
 * compile time. Static readonly members are computed when the type initializes, so the path fields
 * read Const.ABPath and HUtils.GetPlatform() at that point.
 */
using UnityEngine;
using FrameWork.HotUpdate;

public class Constant{
    /// <summary>
    /// Update is 0, so an unset field of this enum holds update rather than insert.
    /// </summary>
    public enum moduleDbStatus { update = 0, insert = 1 }
    /// <summary>
    /// Reply codes of the weapon upgrade services.
    /// </summary>
    public class Code
    {
        /// <summary>
        /// Only OK is zero and every other code is nonzero, so comparing a reply with OK separates
        /// success from all failures.
        /// </summary>
        public const int OK = 0;
        public const int DATA_WRONG = 10000;
        public const int NO_GOLD_CANNOT_UPGRADE = 104;
        public const int NO_DIAMOND_CANNOT_UPGRADE = 105;
        public const int USER_WEAPON_NOT_EXIT = 401;
        public const int CANNOT_UPGRADE_WEAPON_AS_HAVE_MAX = 404;
        public const int WEAPON_UPGRADE_CONSUME_NUM_WRONG = 405;
        public const int NOT_SAME_WEAPON_CANNOT_STAR_UPGRADE = 406;
        public const int Max_Level_Can_Not_Upgrade = 407;
    }
    /// <summary>
    /// Tutorial phases the lobby waits for.
    /// </summary>
    public class TutorialKeys
    {
        /// <summary>
        /// As a const of enum type, this alias is compiled into callers and compares equal to
        /// TutorialPhase.TutorialBattle; callers in other assemblies keep the old value until
        /// rebuilt.
        /// </summary>
        public const TutorialPhase SuperBossTalk = TutorialPhase.TutorialBattle;
    }
    /// <summary>
    /// WeaponInfo.type_desc: Have marks the weapons the shop sells.
    /// </summary>
    public enum WeaponState { Have = 0 }
    /// <summary>
    /// Keys of a sync entry: {tbl, data}, under sync.update.
    /// </summary>
    public const string tbl = "tbl";
    /// <summary>
    /// Being const, reading these keys never triggers the static initialization that the readonly
    /// fields below depend on.
    /// </summary>
    public const string data = "data";
    public const string update = "update";
    public const int zero = 0;
    /// <summary>
    /// tableName
    /// </summary>
    public static readonly string tbl_player_weapon = ("player_weapon");
    public static readonly string tbl_player = ("player");
    public static readonly string tbl_player_money = ("player_money");
    public static readonly string tbl_player_challenge = ("player_challenge");
    public static readonly string tbl_player_consumable = ("player_consumable");
    public static readonly string tbl_player_decoration = ("player_decoration");
    public static readonly string tbl_player_main_task = ("player_main_task");
    public static readonly string tbl_player_achivement = ("player_achivement");
    public static readonly string tbl_player_force = ("player_force");
    public static readonly string tbl_player_skill = ("player_skill");
    public static readonly string tbl_player_friend = ("player_friend");
    public static readonly string tbl_player_lansq = ("player_lansq");
    public static readonly string tbl_player_lansq_force = ("player_lansq_force");
    public static readonly string tbl_player_team = ("player_team");
    public static readonly string tbl_player_module_status = ("player_module_status");
    public static readonly string tbl_user = ("user");
    public static readonly string tbl_player_fragment = ("player_fragment");
    public static readonly string tbl_player_material = ("player_material");
    /// <summary>
    /// Field names do not always mirror the stored names: tbl_stage_level holds
    /// "player_stage_level" and tbl_gve_level holds "player_gve_stage", so match tables by the
    /// string rather than the field name.
    /// </summary>
    public static readonly string tbl_stage_level = ("player_stage_level");
    public static readonly string tbl_gve_level = ("player_gve_stage");
    public static readonly string tbl_multiple_level = ("player_multiple_stage");
    public static readonly string tbl_player_pvp_rank = ("player_pvp_rank");
    public static readonly int goldFactor = 2;
    public static readonly string tbl_player_daily_task= ("player_daily_task");
    public static readonly string tbl_player_purchaseLimit_record = ("player_puchase_limit_record");
    /// <summary>
    /// weaponType
    /// </summary>
    public const int masterWeapon = 1;
    public const int skillWeapon = 12;
    public const int lansquenet = 2;
    /// <summary>
    ///  //item type
    /// </summary>
    public const int consumeType = 3;
    public const int propAwardType = 22;
    public const int propStarType = 23;
    /// <summary>
    /// achieve constant
    /// </summary>
    public static readonly int random_widget = 20;
    public static readonly int random_equipment = 21;
    /// <summary>
    /// Values repeat across groups: this and propAwardType are both 22, and decoration and
    /// achieve_lans_level are both 8, so a number identifies a kind only within the group it is
    /// compared against.
    /// </summary>
    public static readonly int random_weapon_from_lootItem= 22;
    public static readonly int levelMoudle = 2; //1-pve 2-pvp
    public static readonly int decoration = 8; //8 decoration 
    public static readonly int achieve_bless = 4;
    public static readonly int achieve_weapon_collect_num=2;
    public static readonly int achieve_challenge_score = 6;
    public static readonly int achieve_actor_level = 7;
    public static readonly int achieve_lans_level = 8;
    public static readonly int achieve_weapon_level = 9;
    public static readonly int achieve_to_challenge_level = 10;
    public static readonly int achieve_to_pve_level = 11;
    public static readonly int achieve_headshot = 13;
    public static readonly int achieve_kill_enemy = 14;
    public static readonly int achieve_collect_decoration = 15;
    public static readonly int achieve_view_ads = 16;
    /// <summary>
    /// The four achievement states take the distinct values 0 to 3, and any other number matches
    /// none of them.
    /// </summary>
    public static readonly int achieve_unlock = 0;
    public static readonly int achieve_proceed = 1;
    public static readonly int achieve_finish = 2;
    public static readonly int achieve_award = 3;
    /// <summary>
    /// task constant
    /// </summary>
    public static readonly string addGold = "addGold";
    public static readonly string addDiamond = "addDiamond";
    public static readonly string addEp = "addEp";
    /// <summary>
    /// else
    /// </summary>
    public static readonly int playerMinLevelChallenge = 0;
    public static readonly int defultLansqWeapon = 0;
    public static readonly int storeType=1;
    public static readonly int awardTye = 7;
    public static readonly int Atm = 305;
    public static readonly int DailyTaskModTimeID=601;
    public static readonly int OnlineRewardTimeID=602;
    public static readonly int TaskPageRandomTimeID=603;
    public static readonly int InsertTimeID=604;
    public static readonly int MainPageLimitTimeID = 605;
    public static readonly int OnlineReward=801;
    public static readonly int Advertisement=310;//销毁广告
    /// <summary>
    /// Each prefix ends with a slash, so callers append a bare name: UIPagesPath + "Shop" gives
    /// Const.ABPath followed by "Prefabs/UI/Pages/Shop". The value is computed once, so later
    /// changes to Const.ABPath are not seen here.
    /// </summary>
    public static readonly string Bot = Const.ABPath + "Characters/Prefabs/Bots/";
    public static readonly string UIPagesPath      = Const.ABPath + "Prefabs/UI/Pages/";
    public static readonly string UIPopPagesPath   = Const.ABPath + "Prefabs/UI/PopPages/";
    public static readonly string UIWidgetsPath    = Const.ABPath + "Prefabs/UI/Widgets/";
    public static readonly string StagePath        = Const.ABPath +"Stage/";

    /// <summary>
    /// HUtils.GetPlatform() runs during type initialization, so if it throws, the first use of any
    /// static readonly field here fails with TypeInitializationException and the type stays
    /// unusable.
    /// </summary>
    public static readonly string Path_Weapon       = HUtils.GetPlatform() + "/weapon/";
    public static readonly string Path_AI           = HUtils.GetPlatform() + "/ai/";
    /// <summary>
    /// Unlike the fields above, this path carries no Const.ABPath or platform prefix.
    /// </summary>
    public static readonly string UIGunPreViewPartPath = "PVE/GunsPreview/";
}

/*
 * Holds one row of the stage table as public fields: requirement, cost, reward and scoring
 * columns, timing and enemy factors, and display values. InitWithAttributes reads each field from
 * a column dictionary by name and returns the same instance. Each of the six award columns is read
 * twice: award_sN keeps the full text, and awardN holds the leading integer that ToString4
 * extracts. Copy duplicates all 76 fields into a new instance, and the private ToString4 is used
 * only for the award reduction.
 */
using System;
using System.Collections.Generic;

namespace Outset
{
    public class StageLevel : SqlDataBase 
        {
        #region 基础属性
        public int id;//关卡id
        public int level_id;//关卡等级id
        public int chapter_id;//章节id
        public int stage_no;//关卡编号
        /// <summary>
        /// Stored as an int; the load does not restrict it to 0 or 1.
        /// </summary>
        public int is_elite;//是否精英
        public int level;//等级
        public int series_id;//系列ID
        public string scene_name;//场景名称
        public int req_stage_level_id;//前置关卡id
        public int req_lv;//玩家等级
        public int req_star;//前置关卡要求累计星数
        public int mode_lv;//开放等级
        public int lv_bunker;//掩体等级
        public int ep;//挑战消耗体力
        public int power;//战斗力
        public float fire;//弹药
        public int mode_enter;
        public int mode_leave;
        public int gold_base;
        public int gold_base_mk;
        public int gold_mk;
        public int gold_hs;
        public int gold_max;
        public int score_base;
        public int score_base_mk;
        public int score_mk;
        public int score_hs;
        public int score_time;
        public int time_min;
        public int time_max;
        public int times;
        /// <summary>
        /// Leading integer of the award1 column as returned by ToString4, or 0 when the column is
        /// "0" or shorter than four characters; the full text is kept in award_s1.
        /// </summary>
        public int award1;
        public int award2;
        public int award3;
        public int award4;
        public int award5;
        public int award6;
        /// <summary>
        /// Raw award1 text, kept alongside award1 because ToString4 drops everything after the
        /// first semicolon.
        /// </summary>
        public string award_s1;
        public string award_s2;
        public string award_s3;
        public string award_s4;
        public string award_s5;
        public string award_s6;
        public int weight;
        public int exp;
        public float real_fov;
        public float delay;
        public float guardtime;
        /// <summary>
        /// The six time and four enemy float columns are held as separate fields rather than
        /// arrays, and each is read under its own key.
        /// </summary>
        public float time_0;
        public float time_1;
        public float time_2;
        public float time_3;
        public float time_4;
        public float time_5;
        public float enemy_0;
        public float enemy_1;
        public float enemy_2;
        public float enemy_3;
        public float power_revise;
        public int rewardlevel;
        public int levellimit;
        public int music;
        public int atm_gold;
        public int atm_gem1;
        public int atm_gem2;
        public int atm_gem3;
        public int atm_gem4;
        public int atm_gem5;
        public float distance;
        /// <summary>
        /// Kept as text, unlike the numeric columns around it, and not parsed at load time.
        /// </summary>
        public string hitheadnum1;
        public string hitheadnum2;
        public string hitheadnum3;
        public float discount1;
        public float discount2;
        public float discount3;
        public float fGuardFac;
        #endregion
        public StageLevel() { 
        }

        /// <summary>
        /// Copies all 76 fields; atm_gold is assigned after the gem fields rather than in
        /// declaration order, which has no effect because each assignment stands alone. A new
        /// column must be added here as well as in InitWithAttributes.
        /// </summary>
        public static StageLevel Copy(StageLevel other)
        {
            StageLevel instance = new StageLevel();
            instance.id = other.id;
            instance.level_id = other.level_id;
            instance.chapter_id = other.chapter_id;
            instance.stage_no = other.stage_no;
            instance.is_elite = other.is_elite;
            instance.level = other.level;
            instance.series_id = other.series_id;
            instance.scene_name = other.scene_name;
            instance.req_stage_level_id = other.req_stage_level_id;
            instance.req_lv = other.req_lv;
            instance.req_star = other.req_star;
            instance.mode_lv = other.mode_lv;
            instance.lv_bunker = other.lv_bunker;
            instance.ep = other.ep;
            instance.power = other.power;
            instance.fire = other.fire;
            instance.mode_enter = other.mode_enter;
            instance.mode_leave = other.mode_leave;
            instance.gold_base = other.gold_base;
            instance.gold_base_mk = other.gold_base_mk;
            instance.gold_mk = other.gold_mk;
            instance.gold_hs = other.gold_hs;
            instance.gold_max = other.gold_max;
            instance.score_base = other.score_base;
            instance.score_base_mk = other.score_base_mk;
            instance.score_mk = other.score_mk;
            instance.score_hs = other.score_hs;
            instance.score_time = other.score_time;
            instance.time_min = other.time_min;
            instance.time_max = other.time_max;
            instance.times = other.times;
            instance.award1 = other.award1;
            instance.award2 = other.award2;
            instance.award3 = other.award3;
            instance.award4 = other.award4;
            instance.award5 = other.award5;
            instance.award6 = other.award6;
            instance.award_s1 = other.award_s1;
            instance.award_s2 = other.award_s2;
            instance.award_s3 = other.award_s3;
            instance.award_s4 = other.award_s4;
            instance.award_s5 = other.award_s5;
            instance.award_s6 = other.award_s6;
            instance.weight = other.weight;
            instance.exp = other.exp;
            instance.real_fov = other.real_fov;
            instance.delay = other.delay;
            instance.guardtime = other.guardtime;
            instance.time_0 = other.time_0;
            instance.time_1 = other.time_1;
            instance.time_2 = other.time_2;
            instance.time_3 = other.time_3;
            instance.time_4 = other.time_4;
            instance.time_5 = other.time_5;
            instance.enemy_0 = other.enemy_0;
            instance.enemy_1 = other.enemy_1;
            instance.enemy_2 = other.enemy_2;
            instance.enemy_3 = other.enemy_3;
            instance.power_revise = other.power_revise;
            instance.rewardlevel = other.rewardlevel;
            instance.levellimit = other.levellimit;
            instance.music = other.music;
            instance.atm_gem1 = other.atm_gem1;
            instance.atm_gem2 = other.atm_gem2;
            instance.atm_gem3 = other.atm_gem3;
            instance.atm_gem4 = other.atm_gem4;
            instance.atm_gem5 = other.atm_gem5;
            instance.atm_gold = other.atm_gold;
            instance.distance = other.distance;
            instance.hitheadnum1 = other.hitheadnum1;
            instance.hitheadnum2 = other.hitheadnum2;
            instance.hitheadnum3 = other.hitheadnum3;
            instance.discount1 = other.discount1;
            instance.discount2 = other.discount2;
            instance.discount3 = other.discount3;
            instance.fGuardFac = other.fGuardFac;
            return instance;
        }

        /// <summary>
        /// Column names must match exactly, and the award1 to award6 keys are each read twice; a
        /// missing key throws KeyNotFoundException partway and leaves earlier fields set.
        /// </summary>
        override public SqlDataBase InitWithAttributes(Dictionary<String, Object> data)
        {
            id = Convert.ToInt32(data["id"]);
            level_id = Convert.ToInt32(data["level_id"]);
            chapter_id = Convert.ToInt32(data["chapter_id"]);
            stage_no = Convert.ToInt32(data["stage_no"]);
            is_elite = Convert.ToInt32(data["is_elite"]);
            level = Convert.ToInt32(data["level"]);
            series_id = Convert.ToInt32(data["series_id"]);
            scene_name = Convert.ToString(data["scene_name"]);
            req_stage_level_id = Convert.ToInt32(data["req_stage_level_id"]);
            req_lv = Convert.ToInt32(data["req_lv"]);
            req_star = Convert.ToInt32(data["req_star"]);
            mode_lv = Convert.ToInt32(data["mode_lv"]);
            lv_bunker = Convert.ToInt32(data["lv_bunker"]);
            ep = Convert.ToInt32(data["ep"]);
            power = Convert.ToInt32(data["power"]);
            // fire is a float column among int neighbours, so it is read with Convert.ToSingle.
            fire = Convert.ToSingle(data["fire"]);
            mode_enter = Convert.ToInt32(data["mode_enter"]);
            mode_leave = Convert.ToInt32(data["mode_leave"]);
            gold_base = Convert.ToInt32(data["gold_base"]);
            gold_base_mk = Convert.ToInt32(data["gold_base_mk"]);
            gold_mk = Convert.ToInt32(data["gold_mk"]);
            gold_hs = Convert.ToInt32(data["gold_hs"]);
            gold_max = Convert.ToInt32(data["gold_max"]);
            score_base = Convert.ToInt32(data["score_base"]);
            score_base_mk = Convert.ToInt32(data["score_base_mk"]);
            score_mk = Convert.ToInt32(data["score_mk"]);
            score_hs = Convert.ToInt32(data["score_hs"]);
            score_time = Convert.ToInt32(data["score_time"]);
            time_min = Convert.ToInt32(data["time_min"]);
            time_max = Convert.ToInt32(data["time_max"]);
            times = Convert.ToInt32(data["times"]);
            // ToString4 works on the text form of the cell, so a numeric cell is first turned into
            // its digits; for example, a 0 becomes "0" and yields 0.
            award1 = ToString4(Convert.ToString(data["award1"]));
            award2 = ToString4(Convert.ToString(data["award2"]));
            award3 = ToString4(Convert.ToString(data["award3"]));
            award4 = ToString4(Convert.ToString(data["award4"]));
            award5 = ToString4(Convert.ToString(data["award5"]));
            award6 = ToString4(Convert.ToString(data["award6"]));
            // Same keys as the awardN reads above, stored unchanged.
            award_s1 = Convert.ToString(data["award1"]);
            award_s2 = Convert.ToString(data["award2"]);
            award_s3 = Convert.ToString(data["award3"]);
            award_s4 = Convert.ToString(data["award4"]);
            award_s5 = Convert.ToString(data["award5"]);
            award_s6 = Convert.ToString(data["award6"]);
            weight = Convert.ToInt32(data["weight"]);
            exp = Convert.ToInt32(data["exp"]);
            real_fov = Convert.ToSingle(data["real_fov"]);
            delay = Convert.ToSingle(data["delay"]);
            guardtime = Convert.ToSingle(data["guardtime"]);
            time_0 = Convert.ToSingle(data["time_0"]);
            time_1 = Convert.ToSingle(data["time_1"]);
            time_2 = Convert.ToSingle(data["time_2"]);
            time_3 = Convert.ToSingle(data["time_3"]);
            time_4 = Convert.ToSingle(data["time_4"]);
            time_5 = Convert.ToSingle(data["time_5"]);
            enemy_0 = Convert.ToSingle(data["enemy_0"]);
            enemy_1 = Convert.ToSingle(data["enemy_1"]);
            enemy_2 = Convert.ToSingle(data["enemy_2"]);
            enemy_3 = Convert.ToSingle(data["enemy_3"]);
            power_revise = Convert.ToSingle(data["power_revise"]);
            rewardlevel = Convert.ToInt32(data["rewardlevel"]);
            levellimit = Convert.ToInt32(data["levellimit"]);
            music = Convert.ToInt32(data["music"]);
            atm_gem1 = Convert.ToInt32(data["atm_gem1"]);
            atm_gem2 = Convert.ToInt32(data["atm_gem2"]);
            atm_gem3 = Convert.ToInt32(data["atm_gem3"]);
            atm_gem4 = Convert.ToInt32(data["atm_gem4"]);
            atm_gem5 = Convert.ToInt32(data["atm_gem5"]);
            atm_gold = Convert.ToInt32(data["atm_gold"]);
            distance = Convert.ToSingle(data["distance"]);
            hitheadnum1 = Convert.ToString(data["hitheadnum1"]);
            hitheadnum2 = Convert.ToString(data["hitheadnum2"]);
            hitheadnum3 = Convert.ToString(data["hitheadnum3"]);
            discount1 = Convert.ToSingle(data["discount1"]);
            discount2 = Convert.ToSingle(data["discount2"]);
            discount3 = Convert.ToSingle(data["discount3"]);
            fGuardFac = Convert.ToSingle(data["fGuardFac"]);

            // Returns this, so the caller receives the same object that was filled.
            return this;
        }


        /// <summary>
        /// Returns the integer before the first ';' in an award string. Traces: "0" returns 0;
        /// "5;1" has length 3 and returns 0; "12;3" has length 4 and returns 12; "1001;5;2" returns
        /// 1001; "1001" has no ';', so Split yields the whole string and the result is 1001. A
        /// first segment that is not an integer throws FormatException.
        /// </summary>
        private int ToString4(string _awards)
        {
            // Exact match only: "00" is not caught here and falls through to the length check,
            // where its length of 2 also returns 0.
            if (_awards.Equals("0"))
            {
                return 0;
            }
            else 
            {
                // Strings of one to three characters, such as "7" or "5;1", return 0 even when
                // they start with a valid number.
                if (_awards.Length < 4)
                {
                    return 0;
                }
                // Only awards[0] is parsed; later segments are ignored here and survive only in
                // the matching award_sN field.
                string[] awards = _awards.Split(';');
                return Convert.ToInt32(awards[0]);
            }
            
        }
    }
}

/*
 * Maps one mercenary's loadout row. InitWithAttributes copies nine integer columns from the
 * dictionary by key, and ToString joins the same nine properties with '|' in that order.
 */
using System;
using System.Collections.Generic;

namespace Outset
{
    /// <summary>
    /// The weapons and equipment levels of one mercenary.
    /// Row of player_lansq_force; ToString joins its columns with '|' in schema order, primary key first.
    /// </summary>
    public class T_PlayerLansqForce : SqlDataBase
    {
        /// <summary>
        /// Read from player_lansq_id and written first by ToString, ahead of PlayerId.
        /// </summary>
        public int PlayerLansqId { get; set; }
        public int PlayerId { get; set; }
        /// <summary>
        /// There are only two weapon columns, primary and secondary; T_PlayerForce also has a
        /// tertiary weapon and three skills.
        /// </summary>
        public int PrimaryWeapon { get; set; }
        public int SecondaryWeapon { get; set; }
        public int LvHelmet { get; set; }
        public int LvVest { get; set; }
        public int LvUniform { get; set; }
        public int LvBoot { get; set; }
        public int LvGlove { get; set; }

        public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
        {
            PlayerLansqId = Convert.ToInt32(data["player_lansq_id"]);
            PlayerId = Convert.ToInt32(data["player_id"]);
            PrimaryWeapon = Convert.ToInt32(data["primary"]);
            SecondaryWeapon = Convert.ToInt32(data["secondary"]);
            LvHelmet = Convert.ToInt32(data["lv_helmet"]);
            LvVest = Convert.ToInt32(data["lv_vest"]);
            LvUniform = Convert.ToInt32(data["lv_uniform"]);
            LvBoot = Convert.ToInt32(data["lv_boot"]);
            LvGlove = Convert.ToInt32(data["lv_glove"]);
            return this;
        }

        public override string ToString()
        {
            // For example, ids 40 and 7, weapons 101 and 0, and all levels at 1 give
            // 40|7|101|0|1|1|1|1|1.
            return PlayerLansqId + "|" + PlayerId + "|" + PrimaryWeapon + "|" + SecondaryWeapon + "|" + LvHelmet + "|" + LvVest + "|" + LvUniform + "|" + LvBoot + "|" + LvGlove;
        }
    }
}

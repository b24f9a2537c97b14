/*
 * Holds a player's loadout row. InitWithAttributes fills the properties from dictionary keys, and
 * ToString writes them back joined by '|' in declaration order.
 */
using System;
using System.Collections.Generic;

namespace Outset
{
    /// <summary>
    /// What the player carries: weapon ids, skill item ids and equipment levels.
    /// Row of player_force; ToString joins its columns with '|' in schema order, primary key first.
    /// </summary>
    public class T_PlayerForce : SqlDataBase
    {
        public int Player_id { get; set; }
        /// <summary>
        /// The three weapon properties are read from the keys primary, secondary and tertiary, so a
        /// search by property name will not find their columns.
        /// </summary>
        public int PrimaryWeapon { get; set; }
        public int SecondaryWeapon { get; set; }
        public int TertiaryWeapon { get; set; }
        /// <summary>
        /// The skill columns are primaryskill, secondaryskill and tertiaryskill; the property names
        /// differ from them in letter case.
        /// </summary>
        public int Primaryskill { get; set; }
        public int Secondaryskill { get; set; }
        public int TertiarySkill { get; set; }
        public int LvHelmet { get; set; }
        public int LvVest { get; set; }
        public int LvUniform { get; set; }
        public int LvBoot { get; set; }
        public int LvGlove { get; set; }

        public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
        {
            Player_id = Convert.ToInt32(data["player_id"]);
            PrimaryWeapon = Convert.ToInt32(data["primary"]);
            SecondaryWeapon = Convert.ToInt32(data["secondary"]);
            TertiaryWeapon = Convert.ToInt32(data["tertiary"]);
            Primaryskill = Convert.ToInt32(data["primaryskill"]);
            Secondaryskill = Convert.ToInt32(data["secondaryskill"]);
            TertiarySkill = Convert.ToInt32(data["tertiaryskill"]);
            LvHelmet = Convert.ToInt32(data["lv_helmet"]);
            LvVest = Convert.ToInt32(data["lv_vest"]);
            LvUniform = Convert.ToInt32(data["lv_uniform"]);
            LvBoot = Convert.ToInt32(data["lv_boot"]);
            LvGlove = Convert.ToInt32(data["lv_glove"]);
            return this;
        }

        public override string ToString()
        {
            // Twelve values give eleven separators. A reader that splits the line must expect the
            // weapons before the skills and the five equipment levels last, in exactly this order.
            return Player_id + "|" + PrimaryWeapon + "|" + SecondaryWeapon + "|" + TertiaryWeapon + "|" + Primaryskill + "|" + Secondaryskill + "|" + TertiarySkill + "|" + LvHelmet + "|" + LvVest + "|" + LvUniform + "|" + LvBoot + "|" + LvGlove;
        }
    }
}

/*
 * Maps a player_skill row to nineteen integer properties and back. InitWithAttributes copies each
 * snake_case column by key through Convert.ToInt32, and ToString joins all of them with '|' in
 * declaration order, id first.
 */
using System;
using System.Collections.Generic;

namespace Outset
{
    /// <summary>
    /// One skill item owned by a player, laid out like T_PlayerWeapon; by convention id = skill_id.
    /// Row of player_skill; ToString joins its columns with '|' in schema order, primary key first.
    /// </summary>
    public class T_PlayerSkill : SqlDataBase
    {
        public int id { get; set; }
        public int playerId { get; set; }
        public int skillId { get; set; }
        public int star { get; set; }
        public int level { get; set; }
        public int exp { get; set; }
        public int starExp { get; set; }
        public int appraise { get; set; }
        /// <summary>
        /// The six lv properties come from lv_crit, lv_rof, lv_ammo, lv_precise, lv_penetrate and
        /// lv_recoil, and they keep that order in the output line.
        /// </summary>
        public int lvCrit { get; set; }
        public int lvRof { get; set; }
        public int lvAmmo { get; set; }
        public int lvPrecise { get; set; }
        public int lvPenetrate { get; set; }
        public int lvRecoil { get; set; }
        public int revId { get; set; }
        /// <summary>
        /// Read with Convert.ToInt32, so the stored value must fit in 32 bits; a larger number
        /// throws OverflowException instead of wrapping.
        /// </summary>
        public int createTime { get; set; }
        public int locked { get; set; }
        public int equiped { get; set; }
        public int expire { get; set; }

        /// <summary>
        /// All nineteen keys must exist. A missing one throws KeyNotFoundException, and the
        /// properties read before it are already overwritten.
        /// </summary>
        public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
        {
            id = Convert.ToInt32(data["id"]);
            playerId = Convert.ToInt32(data["player_id"]);
            skillId = Convert.ToInt32(data["skill_id"]);
            star = Convert.ToInt32(data["star"]);
            level = Convert.ToInt32(data["level"]);
            exp = Convert.ToInt32(data["exp"]);
            starExp = Convert.ToInt32(data["star_exp"]);
            appraise = Convert.ToInt32(data["appraise"]);
            lvCrit = Convert.ToInt32(data["lv_crit"]);
            lvRof = Convert.ToInt32(data["lv_rof"]);
            lvAmmo = Convert.ToInt32(data["lv_ammo"]);
            lvPrecise = Convert.ToInt32(data["lv_precise"]);
            lvPenetrate = Convert.ToInt32(data["lv_penetrate"]);
            lvRecoil = Convert.ToInt32(data["lv_recoil"]);
            revId = Convert.ToInt32(data["rev_id"]);
            createTime = Convert.ToInt32(data["create_time"]);
            locked = Convert.ToInt32(data["locked"]);
            equiped = Convert.ToInt32(data["equiped"]);
            expire = Convert.ToInt32(data["expire"]);
            return this;
        }

        public override string ToString()
        {
            // Nineteen fields give eighteen separators. Any change to the property list must be
            // made here and in InitWithAttributes together, or a reader that splits the line gets
            // fields out of place.
            return id + "|" + playerId + "|" + skillId + "|" + star + "|" + level + "|" + exp + "|" + starExp + "|" + appraise + "|" + lvCrit + "|" + lvRof + "|" + lvAmmo + "|" + lvPrecise + "|" + lvPenetrate + "|" + lvRecoil + "|" + revId + "|" + createTime + "|" + locked + "|" + equiped + "|" + expire;
        }
    }
}

using System;
using System.Collections.Generic;

namespace Outset
{
    /// <summary>
    /// One consumable stack of a player; equiped is the slot key it is equipped in.
    /// Row of player_consumable; ToString joins its columns with '|' in schema order, primary key first.
    /// </summary>
    public class T_PlayerConsumable : SqlDataBase
    {
        public int Player_id { get; set; }
        public int Prop_id { get; set; }
        public int Count { get; set; }
        public int Equiped { get; set; }
        public int EquipedCount { get; set; }

        public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
        {
            Player_id = Convert.ToInt32(data["player_id"]);
            Prop_id = Convert.ToInt32(data["prop_id"]);
            Count = Convert.ToInt32(data["count"]);
            Equiped = Convert.ToInt32(data["equiped"]);
            EquipedCount = Convert.ToInt32(data["equiped_count"]);
            return this;
        }

        public override string ToString()
        {
            return Player_id + "|" + Prop_id + "|" + Count + "|" + Equiped + "|" + EquipedCount;
        }
    }
}

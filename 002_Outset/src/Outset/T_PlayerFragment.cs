using System;
using System.Collections.Generic;

namespace Outset
{
    /// <summary>
    /// One fragment stack of a player.
    /// Row of player_fragment; ToString joins its columns with '|' in schema order, primary key first.
    /// </summary>
    public class T_PlayerFragment : SqlDataBase
    {
        public int Player_id { get; set; }
        public int Prop_id { get; set; }
        public int Count { get; set; }

        public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
        {
            Player_id = Convert.ToInt32(data["player_id"]);
            Prop_id = Convert.ToInt32(data["prop_id"]);
            Count = Convert.ToInt32(data["count"]);
            return this;
        }

        public override string ToString()
        {
            return Player_id + "|" + Prop_id + "|" + Count;
        }
    }
}

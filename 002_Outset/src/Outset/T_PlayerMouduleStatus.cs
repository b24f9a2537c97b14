using System;
using System.Collections.Generic;

namespace Outset
{
    /// <summary>
    /// Six free integers of one module (type) of a player; each module gives them its own meaning.
    /// Row of player_module_status; ToString joins its columns with '|' in schema order, primary key first.
    /// </summary>
    public class T_PlayerMouduleStatus : SqlDataBase
    {
        public int Player_id { get; set; }
        public int Type { get; set; }
        public int Int1 { get; set; }
        public int Int2 { get; set; }
        public int Int3 { get; set; }
        public int Int4 { get; set; }
        public int Int5 { get; set; }
        public int Int6 { get; set; }

        public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
        {
            Player_id = Convert.ToInt32(data["player_id"]);
            Type = Convert.ToInt32(data["type"]);
            Int1 = Convert.ToInt32(data["int1"]);
            Int2 = Convert.ToInt32(data["int2"]);
            Int3 = Convert.ToInt32(data["int3"]);
            Int4 = Convert.ToInt32(data["int4"]);
            Int5 = Convert.ToInt32(data["int5"]);
            Int6 = Convert.ToInt32(data["int6"]);
            return this;
        }

        public override string ToString()
        {
            return Player_id + "|" + Type + "|" + Int1 + "|" + Int2 + "|" + Int3 + "|" + Int4 + "|" + Int5 + "|" + Int6;
        }
    }
}

using System;
using System.Collections.Generic;

namespace Outset
{
    /// <summary>
    /// How many of a limited store item the player bought, and when last.
    /// Row of player_puchase_limit_record; ToString joins its columns with '|' in schema order, primary key first.
    /// </summary>
    public class T_PlayerPuchaseLimitRecord : SqlDataBase
    {
        public int player_id { get; set; }
        public int prop_id { get; set; }
        public int totalNum { get; set; }
        public int buyTime { get; set; }

        public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
        {
            player_id = Convert.ToInt32(data["player_id"]);
            prop_id = Convert.ToInt32(data["prop_id"]);
            totalNum = Convert.ToInt32(data["total_num"]);
            buyTime = Convert.ToInt32(data["buy_time"]);
            return this;
        }

        public override string ToString()
        {
            return player_id + "|" + prop_id + "|" + totalNum + "|" + buyTime;
        }
    }
}

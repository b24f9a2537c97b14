using System;
using System.Collections.Generic;

namespace Outset
{
    /// <summary>
    /// The player's record on one challenge. Row of player_challenge; ToString joins its columns
    /// with '|' in schema order, primary key first.
    /// </summary>
    public class T_PlayerChallenge : SqlDataBase
    {
        public int Player_id { get; set; }
        public int Challenge_id { get; set; }
        public int Count { get; set; }

        public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
        {
            Player_id = Convert.ToInt32(data["player_id"]);
            Challenge_id = Convert.ToInt32(data["challenge_id"]);
            Count = Convert.ToInt32(data["count"]);
            return this;
        }

        public override string ToString()
        {
            return Player_id + "|" + Challenge_id + "|" + Count;
        }
    }
}

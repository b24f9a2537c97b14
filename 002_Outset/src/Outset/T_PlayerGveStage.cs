using System;
using System.Collections.Generic;

namespace Outset
{
    /// <summary>
    /// The player's record on one blacklist (GVE) stage.
    /// Row of player_gve_stage; ToString joins its columns with '|' in schema order, primary key first.
    /// </summary>
    public class T_PlayerGveStage : SqlDataBase
    {
        public int Player_id { get; set; }
        public int Stage_id { get; set; }
        public int Count { get; set; }
        public int Score { get; set; }

        public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
        {
            Player_id = Convert.ToInt32(data["player_id"]);
            Stage_id = Convert.ToInt32(data["stage_id"]);
            Count = Convert.ToInt32(data["count"]);
            Score = Convert.ToInt32(data["score"]);
            return this;
        }

        public override string ToString()
        {
            return Player_id + "|" + Stage_id + "|" + Count + "|" + Score;
        }
    }
}

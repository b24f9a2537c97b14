using System;
using System.Collections.Generic;

namespace Outset
{
    /// <summary>
    /// The player's wins and losses on one multiple (sweep) stage.
    /// Row of player_multiple_stage; ToString joins its columns with '|' in schema order, primary key first.
    /// </summary>
    public class T_PlayerMultipleStage : SqlDataBase
    {
        public int Stage_Level_ID { get; set; }
        public int Player_id { get; set; }
        public int Win { get; set; }
        public int Lose { get; set; }
        public int Count { get; set; }

        public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
        {
            Stage_Level_ID = Convert.ToInt32(data["stage_level_id"]);
            Player_id = Convert.ToInt32(data["player_id"]);
            Win = Convert.ToInt32(data["win"]);
            Lose = Convert.ToInt32(data["lose"]);
            Count = Convert.ToInt32(data["count"]);
            return this;
        }

        public override string ToString()
        {
            return Stage_Level_ID + "|" + Player_id + "|" + Win + "|" + Lose + "|" + Count;
        }
    }
}

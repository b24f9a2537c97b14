using System;
using System.Collections.Generic;

namespace Outset
{
    /// <summary>
    /// The player's result on one stage level; stars is a JSON object of task id to 0/1.
    /// Row of player_stage_level; ToString joins its columns with '|' in schema order, primary key first.
    /// </summary>
    public class T_PlayerStageLevel : SqlDataBase
    {
        public int Player_id { get; set; }
        public int Stage_level_id { get; set; }
        public int Status { get; set; }
        public string Stars { get; set; }
        public int Times { get; set; }
        public int Score { get; set; }
        public int Day { get; set; }
        public int Reset { get; set; }
        public int Sc { get; set; }

        public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
        {
            Player_id = Convert.ToInt32(data["player_id"]);
            Stage_level_id = Convert.ToInt32(data["stage_level_id"]);
            Status = Convert.ToInt32(data["status"]);
            Stars = Convert.ToString(data["stars"]);
            Times = Convert.ToInt32(data["times"]);
            Score = Convert.ToInt32(data["score"]);
            Day = Convert.ToInt32(data["day"]);
            Reset = Convert.ToInt32(data["reset"]);
            Sc = Convert.ToInt32(data["sc"]);
            return this;
        }

        public override string ToString()
        {
            return Player_id + "|" + Stage_level_id + "|" + Status + "|" + Stars + "|" + Times + "|" + Score + "|" + Day + "|" + Reset + "|" + Sc;
        }
    }
}

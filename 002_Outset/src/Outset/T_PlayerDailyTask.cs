/*
 * Maps a player_daily_task row in both directions. InitWithAttributes reads the snake_case columns
 * into PascalCase properties, and ToString writes them back as one '|'-separated line.
 */
using System;
using System.Collections.Generic;

namespace Outset
{
    /// <summary>
    /// The player's progress on one daily task of the day.
    /// Row of player_daily_task; ToString joins its columns with '|' in schema order, primary key first.
    /// </summary>
    public class T_PlayerDailyTask : SqlDataBase
    {
        public int PlayerId { get; set; }
        public int TaskId { get; set; }
        public int Series { get; set; }
        public int Degree { get; set; }
        public int Day { get; set; }
        /// <summary>
        /// Param1 to Param3 are plain integers whose meaning is not fixed here; nothing in this
        /// class reads them.
        /// </summary>
        public int Param1 { get; set; }
        public int Param2 { get; set; }
        public int Param3 { get; set; }
        public int Status { get; set; }

        public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
        {
            PlayerId = Convert.ToInt32(data["player_id"]);
            TaskId = Convert.ToInt32(data["task_id"]);
            Series = Convert.ToInt32(data["series"]);
            Degree = Convert.ToInt32(data["degree"]);
            Day = Convert.ToInt32(data["day"]);
            Param1 = Convert.ToInt32(data["param1"]);
            Param2 = Convert.ToInt32(data["param2"]);
            Param3 = Convert.ToInt32(data["param3"]);
            Status = Convert.ToInt32(data["status"]);
            return this;
        }

        public override string ToString()
        {
            // Nine integers give nine fields and eight separators, for example
            // 7|12|1|3|20|0|0|0|1. Since an int holds no '|', splitting on it recovers the fields
            // in this order.
            return PlayerId + "|" + TaskId + "|" + Series + "|" + Degree + "|" + Day + "|" + Param1 + "|" + Param2 + "|" + Param3 + "|" + Status;
        }
    }
}

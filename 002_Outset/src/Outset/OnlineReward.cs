/*
 * A row type for the online reward table. It holds one reward's online time, gold, gem and cd, and
 * follows the same Copy and InitWithAttributes pattern as Advertising.
 */
using System;
using System.Collections.Generic;

namespace Outset
{
    public class OnlineReward : SqlDataBase
    {
        public int id;											//Id
        public int onlinetime;                                  //在线时长
        public int gold;                                        //金币
        public int gem;                                         //钻石
        public int cd;                                          //cd

        public OnlineReward()
        {
        }


        public static OnlineReward Copy(OnlineReward other)
        {
            OnlineReward newActivity = new OnlineReward();
            newActivity.id = other.id;
            newActivity.onlinetime = other.onlinetime;
            newActivity.gold = other.gold;
            newActivity.gem = other.gem;
            newActivity.cd = other.cd;

            return newActivity;
        }

        /// <summary>
        /// All five columns go through Convert.ToInt32, so a stored "60" or a numeric 60.0 both
        /// give 60. A missing column throws KeyNotFoundException.
        /// </summary>
        public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
        {
            id = Convert.ToInt32(data["id"]);
            onlinetime = Convert.ToInt32(data["onlinetime"]);
            gold = Convert.ToInt32(data["gold"]);
            gem = Convert.ToInt32(data["gem"]);
            cd = Convert.ToInt32(data["cd"]);

            return this;
        }
    }
}

using System;
using System.Collections.Generic;
using FrameWork.Commercialization;

namespace Outset
{
    /// <summary>
    /// The player's currencies. Row of player_money; ToString joins its columns with '|' in schema
    /// order, primary key first.
    /// </summary>
    public class T_PlayerMoney : SqlDataBase
    {
        public int Player_id { get; set; }
        public int Gold { get; set; }
        public int Diamond { get; set; }
        public int Pvp_gold { get; set; }
        public int Clg_gold { get; set; }

        /// <summary>
        /// Stage rewards (promote = true) are raised by the current VIP card's gold promote; sales
        /// are not.
        /// </summary>
        public void addGold(int amount, bool promote)
        {
            if (promote)
            {
                amount = (int)(amount * FrameWork.Singleton<VipController>.Instance.currentCard.goldPromote);
            }
            Gold += amount;
        }

        public void adddDiamond(int amount)
        {
            Diamond += amount;
        }

        public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
        {
            Player_id = Convert.ToInt32(data["player_id"]);
            Gold = Convert.ToInt32(data["gold"]);
            Diamond = Convert.ToInt32(data["diamond"]);
            Pvp_gold = Convert.ToInt32(data["pvp_gold"]);
            Clg_gold = Convert.ToInt32(data["clg_gold"]);
            return this;
        }

        public override string ToString()
        {
            return Player_id + "|" + Gold + "|" + Diamond + "|" + Pvp_gold + "|" + Clg_gold;
        }
    }
}

/*
 * A row type for an advertising config table. InitWithAttributes fills the fields from a
 * dictionary keyed by column name, and Copy builds an independent duplicate field by field.
 * Neither member keeps shared state.
 */
using System;
using System.Collections.Generic;

namespace Outset
{
    public class Advertising : SqlDataBase
    {
        public int id;
        public int type;	// 广告类型
        public float trigger;	// 触发场景
        public float cd;	// CD
        public float cd1;	// CD1
        public int viewnum;	// 每日看广告次数
        public int gem;    // 看广告获得钻石
        public int gold;   // 看广告获得金币
        public float random;   // 看广告获得constant系数
        public int power;   // 看广告获得体力
        public string admob_Andriod; // 安卓安置id
        public string admob_IOS; // IOS安置id

        public Advertising()
        {
        }
        
        /// <summary>
        /// Copies every field declared here into a new instance, so later changes to the copy leave
        /// other unchanged.
        /// </summary>
        public static Advertising Copy(Advertising other)
        {
            Advertising newAdvertising = new Advertising();
            newAdvertising.id = other.id;
            newAdvertising.type = other.type;
            newAdvertising.trigger = other.trigger;
            newAdvertising.cd = other.cd;
            newAdvertising.cd1 = other.cd1;
            newAdvertising.viewnum = other.viewnum;
            newAdvertising.gem = other.gem;
            newAdvertising.gold = other.gold;
            newAdvertising.random = other.random;
            newAdvertising.power = other.power;
            newAdvertising.admob_Andriod = other.admob_Andriod;
            newAdvertising.admob_IOS = other.admob_IOS;
            return newAdvertising;
        }

        /// <summary>
        /// Every column must be present, because the indexer throws KeyNotFoundException otherwise.
        /// Convert turns a null value into 0 for numeric fields and accepts strings or other
        /// numeric types, so "30" becomes 30. Returns this so the caller can use the result
        /// directly.
        /// </summary>
        public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
        {
            id = Convert.ToInt32(data["id"]);
            type = Convert.ToInt32(data["type"]);
            trigger = Convert.ToSingle(data["trigger"]);
            cd = Convert.ToSingle(data["cd"]);
            cd1 = Convert.ToSingle(data["cd1"]);
            viewnum = Convert.ToInt32(data["viewnum"]);
            gem = Convert.ToInt32(data["gem"]);
            gold = Convert.ToInt32(data["gold"]);
            random = Convert.ToSingle(data["random"]);
            power = Convert.ToInt32(data["power"]);
            admob_Andriod = Convert.ToString(data["admob_Andriod"]);
            admob_IOS = Convert.ToString(data["admob_IOS"]);
            return this;
        }
    }
}

using System;
using System.Collections.Generic;

namespace Outset
{
    /// <summary>
    /// One mercenary owned by a player; ids come from id_generator.
    /// Row of player_lansq; ToString joins its columns with '|' in schema order, primary key first.
    /// </summary>
    public class T_PlayerLansq : SqlDataBase
    {
        public int Id { get; set; }
        public int PlayerId { get; set; }
        public int LansqId { get; set; }
        public int Star { get; set; }
        public int Level { get; set; }
        public int Exp { get; set; }
        public int Locked { get; set; }
        public int RevId { get; set; }

        public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
        {
            Id = Convert.ToInt32(data["id"]);
            PlayerId = Convert.ToInt32(data["player_id"]);
            LansqId = Convert.ToInt32(data["lansq_id"]);
            Star = Convert.ToInt32(data["star"]);
            Level = Convert.ToInt32(data["level"]);
            Exp = Convert.ToInt32(data["exp"]);
            Locked = Convert.ToInt32(data["locked"]);
            RevId = Convert.ToInt32(data["rev_id"]);
            return this;
        }

        public override string ToString()
        {
            return Id + "|" + PlayerId + "|" + LansqId + "|" + Star + "|" + Level + "|" + Exp + "|" + Locked + "|" + RevId;
        }
    }
}

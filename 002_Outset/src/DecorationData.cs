/*
 * Fills a decoration entry from a row dictionary, taking its type and icon from the Props config
 * that has the same prop id.
 */
using System.Collections.Generic;
using Outset;
using UnityEngine;

public class DecorationData
{
   public int player_id;
   public int props_id;
   public string icon;
   public int count;
   public DecorationType type;
   public string name;
   public void init(Dictionary<string, object> data)
   {
      this.player_id =(int) data["player_id"];
      this.props_id = (int)data["prop_id"];
      this.count = (int) data["count"];
      Props p = DAO<Props>.GetById(props_id);
      // When no Props row matches, type and icon keep their defaults.
      if (p != null)
      {
         type = (DecorationType)p.sub_type;
         icon = p.icon;
      }
         
   }
}

/*
 * Holds one stage row that points to a chapter through chapter_id, with its number, the integer
 * flags is_elite and type, the display strings name, desc and icon, and the entry and leave modes.
 * InitWithAttributes loads it from a column dictionary, and Copy clones it.
 */
using System;
using System.Collections.Generic;

namespace Outset
{
    public class Stage : SqlDataBase
    {
        public int id;
        public int chapter_id;                   //途径编号
        public int no;                          //关卡编号
        public int is_elite;                    //是否是精英关卡
        public int type;                        // 副本种类，标准副本(不会对玩家属性产生变化)，精英副本(会使玩家属性不同)
        public string name;                     //名称
        public string desc;                     //描述
        public string icon;                     //界面地图图片
        public int mode_enter;                  //进入模式（1普通副本，2精英副本）
        public int mode_leave;                  //离开模式（1失败， 2超时，3胜利）

		/// <summary>
		/// Copies all ten fields into a new Stage; name, desc and icon share their string
		/// references with other.
		/// </summary>
		public static Stage Copy(Stage other)
		{
			Stage result = new Stage();
			result.id = other.id;
			result.chapter_id = other.chapter_id;
			result.no = other.no;
			result.is_elite = other.is_elite;
			result.type = other.type;
			result.name = other.name;
			result.desc = other.desc;
			result.icon = other.icon;
			result.mode_enter = other.mode_enter;
			result.mode_leave = other.mode_leave;
			return result;
		}

        /// <summary>
        /// Integers such as is_elite and the two mode columns go through Convert.ToInt32, so a
        /// boolean source arrives as 1 for true and 0 for false. A missing column throws
        /// KeyNotFoundException and leaves the later fields unset.
        /// </summary>
        public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
        {
            id = Convert.ToInt32(data["id"]);
            chapter_id = Convert.ToInt32(data["chapter_id"]);
            no = Convert.ToInt32(data["no"]);
            is_elite = Convert.ToInt32(data["is_elite"]);
            type = Convert.ToInt32(data["type"]);
            name = Convert.ToString(data["name"]);
            desc = Convert.ToString(data["desc"]);
            icon = Convert.ToString(data["icon"]);
            mode_enter = Convert.ToInt32(data["mode_enter"]);
            mode_leave = Convert.ToInt32(data["mode_leave"]);
            return this;
        }
    }
}

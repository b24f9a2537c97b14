/*
 * Typed access to game tables, turning each row dictionary into a T through InitWithAttributes.
 * GetById and GetAllInfos build objects from the rows preloaded in DBListManager.GameDataObjct and
 * keep them in static caches for the rest of the run, so later changes to those rows are not seen.
 * The condition and SQL methods instead query DBManager on every call and cache nothing. Static
 * fields belong to each closed generic type, so every T has its own caches.
 */
using System.Collections.Generic;
using FrameWork;
using UnityEngine;
using System;
namespace Outset
{
    public class DAO<T> where T : SqlDataBase, new()
    {
        /// <summary>
        /// GetById keys this cache by typeof(T).Name, not by a table name argument.
        /// </summary>
        private static Dictionary<string, Dictionary<int, T>> TableTDDictionary = new Dictionary<string, Dictionary<int, T>>(); //存储每张表基于Id->Bean的Map,方便通过ID获取其它非id属性
        
        private static Dictionary<string, List<T>> TableListDic = new Dictionary<string, List<T>>();//存储每张表的基于List的Map

        public static T GetById(int id)
        {
            Dictionary<int, T> tdDictionary = new Dictionary<int, T>();
            T bean = new T();
            // On a miss, TryGetValue replaces the placeholder dictionary with null, which is how
            // an uncached table is detected.
            TableTDDictionary.TryGetValue(typeof(T).Name, out tdDictionary);
            if (tdDictionary != null)
            {
                // An unknown id leaves bean null, so callers get null rather than an exception.
                tdDictionary.TryGetValue(id, out bean);
                return bean;
            }
            tdDictionary = new Dictionary<int, T>();
            List<Dictionary<string, System.Object>> list = new List<Dictionary<string, object>>();
            // Rows are looked up under the class name, so a type whose name differs from its table
            // finds nothing.
            DBListManager.GameDataObjct.TryGetValue(typeof(T).Name, out list);
            // Nothing is cached on this path, so a later call retries once the table is loaded.
            if (list == null)
            {
                return null;
            }
            for (int i = 0; i < list.Count; i++)
            {
                T t = new T();
                t.InitWithAttributes(list[i]);
                // With duplicate ids, the first row is kept and each later one is only logged;
                // rows with ids 5 and 5 keep the first.
                if (!tdDictionary.ContainsKey(Convert.ToInt32(list[i]["id"])))
                {
                    tdDictionary.Add(Convert.ToInt32(list[i]["id"]), t);
                }
                else
                {
                    Debug.LogError("SameKey:" + Convert.ToInt32(list[i]["id"])); 
                }
            }
            TableTDDictionary.Add(typeof(T).Name, tdDictionary);
            tdDictionary.TryGetValue(id, out bean);
            return bean;        
        }

        public static List<T> GetAllInfos(string tableName)
        {
            List<T> allInfos = new List<T>();
            // A cache hit returns a new list holding the same cached objects. Callers may reorder
            // or trim it, but editing an element changes the cache.
            TableListDic.TryGetValue(tableName, out allInfos);
            if (allInfos != null)
            {
                List<T> allInfos1 = new List<T>();
                for (int i = 0; i < allInfos.Count; i++)
                {
                    allInfos1.Add(allInfos[i]);
                }
                return allInfos1;
            }
            allInfos = new List<T>();
            List<Dictionary<string, System.Object>> list = new List<Dictionary<string, object>>();
            DBListManager.GameDataObjct.TryGetValue(tableName, out list);
            if (list == null)
            {
                return null;
            }
            for (int i = 0; i < list.Count; i++)
            {
                T t = new T();
                t.InitWithAttributes(list[i]);
                allInfos.Add(t);
            }
            TableListDic.Add(tableName, allInfos);
            return new List<T>(allInfos);
        }

        /// <summary>
        /// Options alternate column and value: ("id", 5, "lv", 2) builds "select * from T where
        /// id=? and lv=?" with values [5, 2]. Column and table names go into the SQL text, while
        /// values go through the placeholders.
        /// </summary>
        public static T GetInfoWithCondition(string tableName, params object[] options)
        {
            Assert.Be(options.Length % 2 == 0, "[DAO GetInfoFromTable] options error.");
            
            string condition = string.Empty;
            object[] values = new object[options.Length / 2];
            for (int i = 0; i < options.Length; i += 2)
            {
                if (i != 0)
                {
                    condition += " and ";
                }
                condition += options[i] + "=?";
                values[i / 2] = options[i + 1];
            }

            string sqlstatment = string.Format("select * from {0} where {1}", tableName, condition);
            T t = GetInfoWithSqlPrepare(sqlstatment, values);
            return t;
        }

        public static List<T> GetInfosWithCondition(string tableName, params object[] options)
        {
            Assert.Be(options.Length % 2 == 0, "[DAO GetInfoFromTable] options error.");
           
			string condition = string.Empty;
			object[] values = new object[options.Length / 2];
			for (int i = 0; i < options.Length; i += 2)
			{
				if (i != 0)
				{
					condition += " and ";
				}
				condition += options[i] + "=?";
				values[i / 2] = options[i + 1];
			}
			
			string sqlstatment = string.Format("select * from {0} where {1}", tableName, condition);
			List<T> tList = GetInfosWithSqlPrepare(sqlstatment, values);
			// An empty result becomes null, unlike GetInfosWithSqlPrepare, which returns an empty
			// list.
			return tList.Count == 0 ? null : tList;
        }

        public static T GetInfoWithSql(string sql)
		{
            Assert.Be(!string.IsNullOrEmpty(sql), "[DAO GetInfoWithSql] sql cant be null or empty");
           
			List<Dictionary<string, System.Object>> list = DBManager.Instance.execute(sql);
			// Only the first row is used, and an empty result gives null.
			if ( list.Count == 0)
			{
                return null;
			}
			
			T t = new T();
			t.InitWithAttributes(list[0]);
            return t;
		}

        public static List<T> GetInfosWithSql(string sql)
		{
            Assert.Be(!string.IsNullOrEmpty(sql), "[DAO GetInfoWithSql] sql cant be null or empty");
            
			List<Dictionary<string, System.Object>> list = DBManager.Instance.execute(sql);
			// An empty result gives null instead of an empty list.
			if ( list.Count == 0)
			{
                return null;
			}

            List<T> tList = new List<T>();
            for (int i = 0; i < list.Count; i++)
            {
                T t = new T();
			    t.InitWithAttributes(list[i]);
                tList.Add(t);
            }

			return tList;
		}

        public static T GetInfoWithSqlPrepare(string sql, params object[] options)
        {
            Assert.Be(!string.IsNullOrEmpty(sql), "[DAO GetInfoWithSql] sql cant be null or empty");

            // The options are passed to DBManager, in order, as the bound values for the
            // placeholders.
            List<Dictionary<string, System.Object>> list = DBManager.Instance.execute(sql, options);
            if (list.Count == 0)
            {
                return null;
            }

            T t = new T();
            t.InitWithAttributes(list[0]);
            return t;
        }

        public static List<T> GetInfosWithSqlPrepare(string sql, params object[] options)
        {
            Assert.Be(!string.IsNullOrEmpty(sql), "[DAO GetInfoWithSql] sql cant be null or empty");

            List<Dictionary<string, System.Object>> list = DBManager.Instance.execute(sql, options);
            List<T> tList = new List<T>();
            for (int i = 0; i < list.Count; i++)
            {
                T t = new T();
                t.InitWithAttributes(list[i]);
                tList.Add(t);
            }
            return tList;
        }
    }
}

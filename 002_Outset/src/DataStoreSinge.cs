/*
 * Extends DataStore with a direct UPDATE builder and a raw SQL call, both of which go straight to
 * DBManager and never touch the notify queue. It keeps its own lazily created Instance, separate
 * from DataStore.Instance, and its private init and getColumnValue hide the base versions rather
 * than override them.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using FrameWork;
using Outset;

public class DataStoreSinge : DataStore
{

	private static DataStoreSinge _instance; 
	public static DataStoreSinge Instance 
	{
		get 
		{
			if (_instance == null)
			{
				_instance = new DataStoreSinge();
				_instance.init();
			}
			return _instance;
		}
	}

	private  void init()
	{
		RegistEventMapping();
	}
	
	private  void RegistEventMapping()
    {
       
    }

	public void executeUpdate(List<string> flds,List<string> types,List<string> vals,List<string> conditions,List<string> conditionsValues, string tableName)
	{
		List<object> valData = new List<object>();
		List<string> holder = new List<string>();
		List<string> holder2 = new List<string>();
		// For flds [hp, lv] and conditions [uid], this builds update tbl set "hp"=?,"lv"=? where
		// "uid"=?. Set values are bound first, converted by types, and condition values follow as
		// strings, matching the order of the placeholders. With no conditions the WHERE clause is
		// left out and every row is updated.
		string insertVal = "update " + tableName + " set ";
		foreach (string col in flds)
		{
			holder.Add("\"" + col + "\"=?");
		}
		string where = "where ";
		if (conditions != null && conditions.Count > 0)
		{
			for (int i = 0;i<conditions.Count;i++)
			{
				if (i == 0)
				{
					where += "\"" + conditions[i] + "\"=?";
				}
				else
				{
					where +=" and \"" + conditions[i] + "\"=?";
				}
				holder2.Add(conditionsValues[i]);
			}
		}

		
		for (int i = 0;i<vals.Count;i++)
			
		{
			object obj = getColumnValue(types[i], vals[i]);
			valData.Add(obj);
		}
		foreach (string conditionValue in holder2)
		{
			valData.Add(conditionValue);
		}
		insertVal += string.Join(",", holder.ToArray())+(holder2.Count > 0 ? " " + where : "");
		DBManager.Instance. executeUpdate(insertVal, valData.ToArray());  //更新sqlite的数据库

	}

	public void excuteSql(string sql)
	{
		// A null options array skips binding, so the SQL must contain no placeholders.
		DBManager.Instance.executeUpdate(sql, null);
	}
	
	private  object getColumnValue(string type, string value)
    {
        if (type == "INTEGER")
        {
            return int.Parse((value));
        }
        else if (type == "FLOAT")
        {
            return float.Parse((value));
        }
        else
        {
            return value;
        }
    }	
}

/*
 * Loads every table of the open main SQLite database into the static GameDataObjct cache, keyed by
 * table name, with each row stored as a column-name-to-value dictionary. It reads through
 * DBManager, whose Init must already have created the session, and the returned load process is
 * complete before it is returned.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using FrameWork;
using Outset;

public class DBListManager : Singleton<DBListManager>
{
	//此类用于记载静态数据初始化时的异步进度 
	
	public static Dictionary<string,List<Dictionary<string, object>>> GameDataObjct = new Dictionary<string, List<Dictionary<string, object>>>(); //将数据库中的数据缓存至内存
	
	public DBListManager () 
	{
		
		
	}
	public AsyncLoadProcess Init()
	{
		AsyncLoadProcess loadProcess = new AsyncLoadProcess();
		List<Dictionary<string,object>> tableNames = Singleton<DBManager>.Instance.execute("SELECT name FROM sqlite_master WHERE type='table'"); //查询所有表名
		for(int i=0;i<tableNames.Count;i++)  //遍历查询结果
		{
			foreach( KeyValuePair<string,object> kv in tableNames[i])  //遍历每一条表的信息
			{
				string tableName = kv.Value.ToString(); //获得表名
				// Double quotes inside the name are doubled, so the name stays a single quoted
				// identifier.
				List<Dictionary<string,object>> result = Singleton<DBManager>.Instance.execute("select * from \"" + tableName.Replace("\"", "\"\"") + "\""); //查询该表所有的信息
				// Add rejects a key that is already present, so running Init a second time throws
				// on the first table that is already cached.
				GameDataObjct.Add(tableName,result); //将表的信息添加至缓存中						
			}
		}

		loadProcess.SetComplete();

		return loadProcess;
	}
}

/*
 * Applies server data syncs to the player tables in the local SQLite database and tells listeners
 * what changed. The player table schemas come from JSON into PlayerTables, through SetSchema or
 * InitPlayerTables. Each sync entry is matched to its table, its pipe-separated values are
 * converted by column type, and it is written with REPLACE or DELETE inside one BEGIN/COMMIT, with
 * one notify item queued per applied entry. After the commit, handleDataSync sends the queued
 * items as events, but only after Ready has been called; Reset turns this off again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using System;
using FrameWork;
using Outset;

public class DataStore
{
    /// <summary>
    /// Describes one change to report: the table, 0 for an upsert or 1 for a delete, and the column
    /// values that were written or matched.
    /// </summary>
    public class NotifyItem
    {
        public string tbl;
        public int type;
        public Dictionary<string, object> data;
    }
    private static DataStore _instance;

    /// <summary>
    /// Created on first access, and init runs once at that moment.
    /// </summary>
    public static DataStore Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new DataStore();
                _instance.init();
            }
            return _instance;
        }
    }

    private Dictionary<string, DataDesc> _playerTables = new Dictionary<string, DataDesc>();
    public Dictionary<string, DataDesc> PlayerTables
    {
        get { return _playerTables; }
        set { _playerTables = value; }
    }

    private bool _initialized = false;
    private List<NotifyItem> _notifyList = new List<NotifyItem>();

    private void RegistEventMapping()
    {
       
    }

    public void SetSchema(JsonData json)
    {
        // A non-empty table map counts as already loaded, so a second schema is ignored;
        // InitPlayerTables instead clears the map and reloads it.
        if (PlayerTables.Count > 0)
        {
            //already initialized - do not need to init it
            return;
        }

        for (int i = 0; i < json.Count; i++)
        {
            JsonData tableJson = json[i];
            DataDesc d = new DataDesc();
            d.tableName = (string)tableJson["tbl"];
            for (int j = 0; j < tableJson["pk"].Count; j++)
            {
                d.primaryKeys.Add((string)tableJson["pk"][j]);
            }
            foreach (string colKey in tableJson["cols"].Keys)
            {
                // Type code 1 becomes INTEGER, 2 becomes TEXT, and any other code becomes FLOAT;
                // for example {"id":1,"name":2,"rate":0} gives id INTEGER, name TEXT and rate
                // FLOAT.
                int typeCode = (int)tableJson["cols"][colKey];
                string colType = "FLOAT";
                if (typeCode == 1)
                {
                    colType = "INTEGER";
                }
                else if (typeCode == 2)
                {
                    colType = "TEXT";
                }
                d.columns.Add(colKey, colType);
            }
            // Add throws if two schema entries share a table name.
            PlayerTables.Add(d.tableName, d);
        }
    }

    private void AddToNotifyList(string tbl, int type, Dictionary<string, object> data)
    {
        NotifyItem notify = new NotifyItem();
        notify.tbl = tbl;
        notify.type = type;
        notify.data = data;
        _notifyList.Add(notify);
    }

    private void NotifyListeners(string tbl, int type, Dictionary<string, object> data)
    {
        //check if ready first
        if (_initialized == false)
        {
            return;
        }

        string eventName = null;
        // The table name serves as both the event name and the first argument, followed by the
        // change type and the row values.
        EventDispatcher.SendEvent(tbl, tbl, type, data);
    }

    /// <summary>
    /// 数据库重置后调用
    /// </summary>
    public void Reset()
    {
        _initialized = false;
    }

    /// <summary>
    /// stage_sync 后调用
    /// 在stage_sync rsp数据包的解析函数调用
    /// </summary>
    public void Ready()
    {
        _initialized = true;
    }

    private void init()
    {
        RegistEventMapping();
    }

	public void UpdatePlayerData(JsonData json)
    {
        string tbl = (string)json["tbl"];
        DataDesc d = null;
        // Entries for tables missing from PlayerTables are skipped with no write and no
        // notification.
        if (PlayerTables.TryGetValue(tbl, out d))
        {
            // REPLACE inserts the row or overwrites the row it conflicts with on a unique key, so
            // an update can also create a row.
            string insertVal = "REPLACE INTO " + tbl + " ";
            string val = (string)json["data"];
            // Values are matched to columns by position, in the order d.columns enumerates its
            // keys. With columns id INTEGER and name TEXT, the data 7|Bob becomes REPLACE INTO tbl
            // ("id","name") VALUES (?,?) bound to 7 and "Bob". Fewer fields than columns throws
            // IndexOutOfRangeException, and extra fields are ignored.
            string[] vals = val.Split('|');
            List<string> flds = new List<string>();
            List<string> holder = new List<string>();
            List<object> valData = new List<object>();
            Dictionary<string, object> data = new Dictionary<string, object>();
            int dataItr = 0;
            foreach (string col in d.columns.Keys)
            {
                flds.Add("\"" + col + "\"");
                holder.Add("?");
                object obj = getColumnValue(d.columns[col], vals[dataItr++]);
                valData.Add(obj);
                data[col] = obj;
            }
            insertVal += "(" + string.Join(",", flds.ToArray()) + ") VALUES (" + string.Join(",", holder.ToArray()) + ")";
            Query(insertVal, valData.ToArray());
            AddToNotifyList(tbl, 0, data);
        }
    }

    private object getColumnValue(string type, string value)
    {
        if (type == "INTEGER")
        {
            // INTEGER values become int and FLOAT values become double, which are the types the
            // session binder accepts; TEXT passes through unchanged.
            return System.Convert.ToInt32(value);
        }
        else if (type == "FLOAT")
        {
            return System.Convert.ToDouble(value);
        }
        else
        {
            return value;
        }
    }

	public void DeletePlayerData(JsonData json)
    {
        string tbl = (string)json["tbl"];
        DataDesc d = null;
        if (PlayerTables.TryGetValue(tbl, out d))
        {
            string insertVal = "DELETE FROM " + tbl + " WHERE ";
            string val = (string)json["data"];
            string[] vals = val.Split('|');
            List<string> holder = new List<string>();
            List<object> valData = new List<object>();
            Dictionary<string, object> data = new Dictionary<string, object>();
            int dataItr = 0;
            // Only primary-key fields are read from the data, in primaryKeys order, and joined
            // with AND; for pk [uid, slot] and 5|2 this gives DELETE FROM tbl WHERE "uid"=? AND
            // "slot"=? bound to the converted values.
            foreach (string pkCol in d.primaryKeys)
            {
                holder.Add("\"" + pkCol + "\"=?");
                object obj = getColumnValue(d.columns[pkCol], vals[dataItr++]);
                valData.Add(obj);
                data[pkCol] = obj;
            }
            insertVal += string.Join(" AND ", holder.ToArray());
            Query(insertVal, valData.ToArray());

            AddToNotifyList(tbl, 1, data);
        }
    }

	public List<Dictionary<string, object>> Query(string sql, params object[] options)
    {
        // Returns null when the statement fails, and otherwise the rows, which may be an empty
        // list.
        List<Dictionary<string, object>> result = DBManager.Instance.execute(sql, options);
        return result;
    }

    public void handleDataSync(JsonData json)
    {
        if (json != null)
        {
            // The queue is cleared first, so only this sync's changes are announced. All writes
            // share one transaction, and events go out after COMMIT, so listeners that read the
            // database see the finished state.
            _notifyList.Clear();
            Query("BEGIN");

            JsonData jd = json as JsonData;
            // Either key may be missing; updates are always applied before deletes.
            if (((IDictionary)jd).Contains("update"))
            {
                JsonData updates = jd["update"];
                for (int i = 0; i < updates.Count; i++)
                {
                    UpdatePlayerData(updates[i]);
                }
            }
            if (((IDictionary)jd).Contains("delete"))
            {
                JsonData deletes = jd["delete"];
                for (int i = 0; i < deletes.Count; i++)
                {
                    DeletePlayerData(deletes[i]);
                }
            }

            Query("COMMIT");

            for (int i = 0; i < _notifyList.Count; i++)
            {
                NotifyItem notify = _notifyList[i];
                NotifyListeners(notify.tbl, notify.type, notify.data);
            }
        }
        else
        {
            Debug.Log(string.Format("handleDataSync json is null"));
        }
    }

    /// <summary>
    /// Makes the same writes as handleDataSync but sends no events; the queued items stay until the
    /// next sync clears them.
    /// </summary>
    public void NotRefreshhandleDataSync(JsonData json)
    {
        if (json != null)
        {
            _notifyList.Clear();
            Query("BEGIN");

            JsonData jd = json as JsonData;
            if (((IDictionary)jd).Contains("update"))
            {
                JsonData updates = jd["update"];
                for (int i = 0; i < updates.Count; i++)
                {
                    UpdatePlayerData(updates[i]);
                }
            }
            if (((IDictionary)jd).Contains("delete"))
            {
                JsonData deletes = jd["delete"];
                for (int i = 0; i < deletes.Count; i++)
                {
                    DeletePlayerData(deletes[i]);
                }
            }

            Query("COMMIT");
        }
        else
        {
            Debug.Log(string.Format("handleDataSync json is null"));
        }
    }
    List<Dictionary<string, object>> WriteDB(string sql , params object[] options)
    {
        List<Dictionary<string, object>> res = DBManager.Instance.execute(sql , options);
        return res;
    }

    public void handleDataSyncWithJsonString(string json)
    {
        // A null or empty string is logged and ignored; any other string is parsed by LitJson and
        // applied with events.
        if (json == null || json == string.Empty)
        {
            Debug.Log(string.Format("handleDataSyncWithJsonString json string is empty"));
            return;
        }
        JsonData jd = JsonMapper.ToObject(json);
        handleDataSync(jd);
    }

    public static void PrintResult(List<Dictionary<string, object>> result)
    {
        Debug.Log("Query Result:\n*********************************");
        // Writes one log line per row as key=value pairs.
        foreach (Dictionary<string, object> row in result)
        {
            string tmp = string.Empty;
            foreach (var kv in row)
            {
                tmp += kv.Key + "=" + kv.Value + ", ";
            }
            Debug.Log("Row: " + tmp);
        }
    }	
	
	/// <summary>
	/// 初始化玩家表的数据结构
	/// </summary>
	public void InitPlayerTables()
	{

    // Clearing first makes this a full reload, unlike SetSchema, which keeps an existing map.
    _playerTables.Clear();
    // The schema is read from the PlayerTableSchame text resource, whose data array has the same
    // tbl, pk and cols layout that SetSchema reads.
    TextAsset textAsset = Resources.Load<TextAsset>("PlayerTableSchame");
    JsonData json = JsonMapper.ToObject(textAsset.text);
    JsonData jsonData = json["data"];

    for (int i = 0; i < jsonData.Count; i++)
			{
				JsonData tableJson = jsonData[i];
				DataDesc d = new DataDesc();
				d.tableName = (string)tableJson["tbl"];
				for (int j = 0; j < tableJson["pk"].Count; j++)
				{
					d.primaryKeys.Add((string)tableJson["pk"][j]);
				}
				foreach (string colKey in tableJson["cols"].Keys)
				{
					int typeCode = (int)tableJson["cols"][colKey];
					string colType = "FLOAT";
					if (typeCode == 1)
					{
						colType = "INTEGER";
					}
					else if (typeCode == 2)
					{
						colType = "TEXT";
					}
					d.columns.Add(colKey, colType);
				}
				_playerTables.Add(d.tableName, d);
			}
	}
}

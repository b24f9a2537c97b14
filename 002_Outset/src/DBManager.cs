/*
 * Owns the one SQLite session the game uses. Init works out where the static data database and the
 * player database live, copies them out of streaming assets on mobile, opens the data database and
 * attaches the player database under the schema name player. Init must run before execute or
 * executeUpdate, because it creates the session, and the GameRoot destroy event later closes that
 * session. execute returns every row as a column-name dictionary, while executeUpdate steps once
 * and discards any output. _encrpted decides whether the locked file names and the password are
 * used.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.IO;
using FrameWork;
using Outset;

public class DBManager : Singleton<DBManager>
{ 
    Outset.DBSession _session;//数据库交互的句柄

    string _dataDBName; //数据库文件名
    private string _systemDBPath;
    private string _systemPlayerPath;
    private string _playerDBDir;
    private string _playerDBName;
    private string _rootPath; //不管内部还是外部，数据库都存储的头部
    private int _encrpted = 1; //0不加密 1加密
    private string _password = string.Empty;

    public DBManager()
    {
		
		
    }

    public AsyncLoadProcess Init()
    {
        AsyncLoadProcess loadProcess = new AsyncLoadProcess();
        // Hooking OnDestroy here closes the session when the game root is destroyed.
        GameRoot.Instance.onDestroy += OnDestroy;
        _session = new DBSession();

        Debug.Log("*-> DBManager->Init");
        
		// With hot update on, the databases live under Util.DataPath; otherwise the streaming
		// assets folder is the root, so on desktop the files are read in place.
		if (CommonConstants.isHotUpdata)
		{
			_rootPath = Util.DataPath;
		}
        else{
			
			_rootPath = Application.streamingAssetsPath;
				
		}

        if (_encrpted == 0)
        {
            _dataDBName = CommonConstants.SINGLE_DATA_DB;
        }
        else if (_encrpted == 1)
        {
            _dataDBName = CommonConstants.SINGLE_DATA_DB_LOCK;
        }


        _playerDBName = CommonConstants.PLAYER_DB;
        if (_encrpted == 1)
        {
            _password = CommonConstants.PASSWORD;
            _playerDBName = CommonConstants.PLAYER_DB_LOCK;
        }
		
        // On desktop these paths point straight into the root; the mobile branch below computes
        // them again after copying the files.
        _systemDBPath =  _rootPath + _dataDBName;
        _systemPlayerPath = _rootPath + "/DB/" + _playerDBName;
        _playerDBDir = _rootPath + "/DB/";

        // On Android and iOS the files are first copied to a writable location. The data database
        // is copied on every Init, while the player database is copied only when no player file
        // exists there yet, so an existing player file is kept.
        if (Application.platform == RuntimePlatform.Android
        || Application.platform == RuntimePlatform.IPhonePlayer
        )
        {
			
			
			if (CommonConstants.isHotUpdata)
			{

				// The DB folder has to exist before the player file can be written into it.
				if (!Directory.Exists(_rootPath + "/DB"))
				{
					Directory.CreateDirectory(_rootPath + "/DB");
				}
				
				_systemDBPath =  _rootPath + _dataDBName;
				CopyFileFromStreamingAssetsToPersistentDataPath(_dataDBName);
							
				_playerDBDir = _rootPath + "/DB/";
				_systemPlayerPath = _rootPath + "/DB/" + _playerDBName;
				
				if (!File.Exists( _systemPlayerPath )) 
				{
	            	CopyFileFromStreamingAssetsToPersistentDataPath("/DB/" + _playerDBName);
	        	}
	        	
			}
			else
			{
				
				if (!Directory.Exists(Application.persistentDataPath + "/DB"))
				{
					Directory.CreateDirectory(Application.persistentDataPath + "/DB");
				}
				
	            _systemDBPath = Application.persistentDataPath + _dataDBName;
	            CopyFileFromStreamingAssetsToPersistentDataPath(_dataDBName);

	            _playerDBDir = Application.persistentDataPath + "/DB/";
	            _systemPlayerPath = Application.persistentDataPath + "/DB/" + _playerDBName;
	        	
	        	if (!File.Exists(Application.persistentDataPath + "/DB/" + _playerDBName)) 
				{
	            	CopyFileFromStreamingAssetsToPersistentDataPath("/DB/" + _playerDBName);
	        	}
				
			}

			
        }

        // Open runs before the existence checks, so the log lines below only report whether each
        // file was there and do not affect the open.
        Open();

        if (FileUtil.IsExist(_systemDBPath))
        {
			Debug.Log(_systemDBPath+"*-> DOES exist!");
            Outset.Log.D("{0} DOES exist!", _systemDBPath);
        }
        else
        {
			Debug.Log(_systemDBPath+"*-> DOES NOT exist!");
            Outset.Log.D("{0} DOES NOT exist!", _systemDBPath);
        }

        if (FileUtil.IsExist(_systemPlayerPath))
        {
			Debug.Log(_systemPlayerPath+"*-> DOES exist!");
            Outset.Log.D("{0} DOES exist!", _systemPlayerPath);
        }
        else
        {
			Debug.Log(_systemPlayerPath+"*-> DOES NOT exist!");
            Outset.Log.D("{0} DOES NOT exist!", _systemPlayerPath);
        }
        
        loadProcess.SetComplete();

        return loadProcess;
    }

	public string GetSystemDBPath()
	{
		return _systemDBPath;	
	}
	
    /// <summary>
    /// 在游戏包写入安装的时候，将datadb和playerdb 读取出来写到指定的路径
    /// </summary>
    /// <param name="relativePath"></param>
    void CopyFileFromStreamingAssetsToPersistentDataPath(string relativePath)
    {
        string originalPath = Application.streamingAssetsPath + relativePath;
		
        string newPath = string.Empty;
		
		// The destination follows the same hot-update switch as Init, so relativePath lands on the
		// same path that Init computed.
		if (CommonConstants.isHotUpdata)
		{
			newPath = Util.DataPath + relativePath;
		}
        else {
			newPath = Application.persistentDataPath + relativePath;

		}
		
        // On Android, streaming assets sit inside the package and cannot be read with ordinary
        // file calls, so WWW is used there; the empty loop blocks the calling thread until the
        // download is done.
        if (Application.platform == RuntimePlatform.Android)
        {
            WWW www = new WWW(originalPath);
            while (!www.isDone) ;
            FileUtil.WriteFile(newPath, www.bytes);
        }
        else
        {
            byte[] data = FileUtil.ReadFile(originalPath);
            FileUtil.WriteFile(newPath, data);
        }
    }

    private bool Open()
    {
        // A failed open is tried once more. Only a second failure logs an error and returns false,
        // and the player database is attached only after the main one has opened.
        if(!_session.Open(_systemDBPath,_password))
        {
            if(!_session.Open(_systemDBPath,_password))
            {
                Debug.LogError(string.Format("can not open db : {0}", _systemDBPath));
                return false;
            }
        }
        if(!Attach())
        {
            Debug.LogError("attach playerDB failed");
            return false;
        }
        return true;
    }

    public List<Dictionary<string, object>> execute(string sql, params object[] options)
    {
        IntPtr statement = _session.PrepareWithParam(sql, options);
        int ret = _session.Step(statement);
        // A first step that is neither a row nor done means the statement failed, and null is
        // returned; Attach treats null as failure and an empty list as success.
        if (SqliteDLL.SQLITE_ROW != ret && SqliteDLL.SQLITE_DONE != ret)
        {
            return null;
        }

        List<Dictionary<string, object>> result = new List<Dictionary<string, object>>();
        while (ret == SqliteDLL.SQLITE_ROW)
        {
            int count = _session.ColumnCount(statement);
            Dictionary<string, object> col = new Dictionary<string, object>();
            for (int i = 0; i < count; i++)
            {
                string colName = _session.ColumnName(statement, i);
                // Duplicate column names, as in SELECT a.id, b.id, collapse into one key that
                // holds the later column's value.
                if (col.ContainsKey(colName))
                {
                    col[colName] = _session.ColumnObject(statement, i);
                }
                else
                {
                    col.Add(colName, _session.ColumnObject(statement, i));
                }
            }
            result.Add(col);
            // Each step advances one row; the loop ends at SQLITE_DONE or at any other code,
            // keeping the rows read so far.
            ret = _session.Step(statement);
        }

        _session.Finalize(statement);
        return result;
    }

    private bool Attach()
    {

        Debug.Log("Player.db Attach");
        string playerStorePath = string.Format("{0}{1}", _playerDBDir, _playerDBName);
        // Single quotes are doubled in the path and in the key because both are spliced into the
        // SQL as string literals.
        string escapedPath = playerStorePath.Replace("'", "''");
        string sql = null;
        if (_encrpted == 1)
        {
            // The KEY clause opens the attached file with the same password as the main database.
            sql = string.Format("ATTACH '{0}' AS 'player' KEY '{1}'", escapedPath, _password.Replace("'", "''"));
            Debug.Log(string.Format("ATTACH '{0}' AS 'player' KEY '***'", playerStorePath));
        }
        else
        {
            sql =  string.Format("ATTACH '{0}' AS 'player'", escapedPath);
            Debug.Log(string.Format("ATTACH '{0}' AS 'player'", playerStorePath));
            Debug.Log(string.Format("ATTACH '{0}' AS 'player' KEY '{1}'", playerStorePath, _password));
        }

        // ATTACH returns no rows, so success shows up as an empty list and failure as null.
        return execute(sql) == null ? false : true;

       
    }

    /// <summary>
    /// Steps the statement once without reading any rows, so it suits statements with no output;
    /// the step's result code is not passed back to the caller.
    /// </summary>
    public void executeUpdate(string sql, params object[] options)
    {
        IntPtr statement = _session.PrepareWithParam(sql, options);
        _session.Step(statement);
        _session.Finalize(statement);
    }

    

    /// <summary>
    /// 创建多人副本 player_multiple_stage表
    /// </summary>
    public void CreateMultipleStageDB()
    {
        // The table is created in the attached player schema, not in the main data database.
        List<Dictionary<string, object>> tableNames = DBManager.Instance.execute("CREATE TABLE IF NOT EXISTS   player.player_multiple_stage(stage_level_id INT PRIMARY KEY  NOT NULL,player_id  INT    NOT NULL, win  INT  NOT NULL,lose INT,count INT);");
 
        
    }

    private void OnDestroy()
    {
        // Setting _session to null after closing makes any further call do nothing.
        if (_session != null)
        {
            _session.Close();
            _session = null;
        }
    }
}

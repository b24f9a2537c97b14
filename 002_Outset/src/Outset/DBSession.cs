/*
 * Wraps one native SQLite connection through SqliteDLL: it opens the connection, can key it with a
 * password, prepares statements, binds parameters, reads columns and finalizes. Prepare records
 * each result column's name and index in _resultCache, which ColumnObjectWithName reads and
 * Finalize clears, so one statement is prepared at a time. Callers prepare, step until done while
 * reading columns between steps, and then finalize. Values cross the boundary as int, double,
 * UTF-8 text or null.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

namespace Outset
{
    public class DBSession
    {
        /// <summary>
        /// IntPtr.Zero means there is no connection, and IsOpen relies on this.
        /// </summary>
        private IntPtr _connection;
        private Dictionary<string, int> _resultCache = new Dictionary<string, int>();

        public DBSession()
        {
            _connection = IntPtr.Zero;
        }

        public IntPtr PrepareWithParam(string sql, params object[] param)
        {
            IntPtr statement = Prepare(sql);

            // A null array means there are no parameters, and the statement is returned unbound.
            if (param == null)
            {
                return statement;
            }

            for (int i = 0; i < param.Length; i++)
            {
                // SQLite parameter indexes start at 1, so element i binds to placeholder i+1. On
                // the first failed bind the statement is finalized and IntPtr.Zero is returned.
                if (!BindParamObject(statement, i + 1, param[i]))
                {
                    Log.E(string.Format("PrepareWithParam bindParam error {0}", sql));
                    Finalize(statement);
                    return IntPtr.Zero;
                }
            }
            return (statement);
        }

        public bool BindParamObject(IntPtr stmHandle, int idx, object obj)
        {
            if (obj == null)
            {
                Assert.Be(false, "BindParamObject obj is null");
                return (false);
            }

            // Types are matched exactly: int binds as an integer, float and double bind as double,
            // and string binds as UTF-8 text; null, long, bool and any other type fail.
            if (obj.GetType() == typeof(int))
            {
                return BindParamInt(stmHandle, idx, Convert.ToInt32(obj));
            }
            else if (obj.GetType() == typeof(float) || obj.GetType() == typeof(double))
            {
                return BindParamDouble(stmHandle, idx, Convert.ToDouble(obj));
            }
            else if (obj.GetType() == typeof(string))
            {
                return BindParamString(stmHandle, idx, Convert.ToString(obj));
            }

            Assert.Be(false, "BindParamObject does not supper");
            return (false);
        }

        public object ColumnObjectWithName(IntPtr stmHandle, string colName)
        {
            int idx;
            // Names come from the most recent Prepare; an unknown name asserts and returns null.
            if (!_resultCache.TryGetValue(colName, out idx))
            {
                Assert.Be(false, string.Format("colName={0} error", colName));
                return null;
            }
            return ColumnObject(stmHandle, idx);
        }

        public object ColumnObject(IntPtr stmHandle, int col)
        {
            int type = ColumnType(stmHandle, col);
            // INTEGER columns are read with the 32-bit getter, FLOAT as double, TEXT as a UTF-8
            // string and NULL as null; any other type takes the assert path and returns null.
            if (type == SqliteDLL.SQLITE_INTEGER)
            {
                return ColumnInt(stmHandle, col);
            }
            else if (type == SqliteDLL.SQLITE_FLOAT)
            {
                return ColumnDouble(stmHandle, col);
            }
            else if (type == SqliteDLL.SQLITE_TEXT)
            {
                return ColumnString(stmHandle, col);
            }
            else if (type == SqliteDLL.SQLITE_NULL)
            {
                return null;
            }

            Assert.Be(false, string.Format("does not supper {0}", type));
            return null;
        }

        //-------------------session start-------------------------
        public bool Open(string dbPath, string pwd = "")
        {
            // Opening twice fails instead of replacing the handle, so Close must be called first.
            if (IsOpen())
            {
                Log.E("There is already an open connection {0}", dbPath);
                return (false);
            }


            int res = (SqliteDLL.sqlite3_open(dbPath, out _connection));
            if (res != SqliteDLL.SQLITE_OK)
            {
                Log.E("Could not open database file: {0}", dbPath);
                return (false);
            }


            // An empty password skips sqlite3_key, so the file is opened without a key.
            if (pwd != string.Empty && SqliteDLL.sqlite3_key(_connection, pwd, pwd.Length) != SqliteDLL.SQLITE_OK)
            {
                Log.E("Bad password for database file");
                return (false);
            }

            return (true);
        }

        public void Close()
        {
            // The handle is reset, so IsOpen is false after Close and the session can open again.
            if (IsOpen())
            {
                SqliteDLL.sqlite3_close(_connection);
                _connection = IntPtr.Zero;
            }
        }

        public bool IsOpen()
        {
            int check = (_connection.Equals(IntPtr.Zero) ? 0 : 1);
            return (check != 0);
        }

        public IntPtr Prepare(string sql)
        {
            if (!IsOpen())
            {
                Log.E("DB not open");
                return IntPtr.Zero;
            }

            IntPtr ret;
            if (SqliteDLL.sqlite3_prepare_v2(_connection, sql, sql.Length, out ret, IntPtr.Zero) != SqliteDLL.SQLITE_OK)
            {
                Log.E(Errmsg());
                return IntPtr.Zero;
            }

            // The cache must be empty here, meaning the previous statement was finalized, or
            // column names from two statements would mix.
            Assert.Be(_resultCache.Count == 0, "resultCache no empty, do call Finalize?");
            int count = SqliteDLL.sqlite3_column_count(ret);
            for (int i = 0; i < count; i++)
            {
                string colName = Marshal.PtrToStringAnsi(SqliteDLL.sqlite3_column_name(ret, i));
                // A repeated column name keeps the index of its last occurrence.
                _resultCache[colName] = i;
            }

            return ret;
        }

        public int Step(IntPtr stmHandle)
        {
            return SqliteDLL.sqlite3_step(stmHandle);
        }

        public void Finalize(IntPtr stmHandle)
        {
            if (SqliteDLL.sqlite3_finalize(stmHandle) != SqliteDLL.SQLITE_OK)
            {
                Log.E("Could not finalize SQL statement");
            }
            // Clearing the cache here is what lets the next Prepare pass its assert, even when
            // finalizing failed.
            _resultCache.Clear();
        }

        public string Errmsg()
        {
            return Marshal.PtrToStringAnsi(SqliteDLL.sqlite3_errmsg(_connection));
        }
        //-------------------session end-------------------------


        //-------------------session column start-------------------------
        /// <summary>
        /// Column count for the current statement step
        /// </summary> 
        public int ColumnCount(IntPtr stmHandle)
        {
            return SqliteDLL.sqlite3_column_count(stmHandle);
        }

        /// <summary>
        /// Column name for index
        /// </summary>
        public string ColumnName(IntPtr stmHandle, int col)
        {
            return Marshal.PtrToStringAnsi(SqliteDLL.sqlite3_column_name(stmHandle, col));
        }

        public int ColumnType(IntPtr stmHandle, int col)
        {
            return (SqliteDLL.sqlite3_column_type(stmHandle, col));
        }

        public int ColumnInt(IntPtr stmHandle, int col)
        {
            return (SqliteDLL.sqlite3_column_int(stmHandle, col));
        }

        public double ColumnDouble(IntPtr stmHandle, int col)
        {
            return (SqliteDLL.sqlite3_column_double(stmHandle, col));
        }

        // don't free
        public IntPtr ColumnText(IntPtr stmHandle, int col)
        {
            return SqliteDLL.sqlite3_column_text(stmHandle, col);
        }

        public string ColumnString(IntPtr stmHandle, int col)
        {
            // The text pointer belongs to SQLite and stays valid only until the next step or
            // finalize, so it is copied into a managed string at once.
            return (Marshal.PtrToStringUTF8(ColumnText(stmHandle, col)));
        }

        public byte[] ColumnBytes(IntPtr stmHandle, int col)
        {
            // The blob is copied into a new array of len bytes, so a zero length gives an empty
            // array.
            IntPtr ptr = SqliteDLL.sqlite3_column_blob(stmHandle, col);
            int len = SqliteDLL.sqlite3_column_bytes(stmHandle, col);
            byte[] result = new byte[len];
            Marshal.Copy(ptr, result, 0, len);
            return result;
        }
        //-------------------session column end-------------------------


        //-------------------session bind start-------------------------
        public bool BindParamInt(IntPtr stmHandle, int idx, int value)
        {
            int ret = (SqliteDLL.sqlite3_bind_int(stmHandle, idx, value));
            return ret == SqliteDLL.SQLITE_OK;
        }

        public bool BindParamDouble(IntPtr stmHandle, int idx, double value)
        {
            return (SqliteDLL.sqlite3_bind_double(stmHandle, idx, value) == SqliteDLL.SQLITE_OK);
        }

        public bool BindParamString(IntPtr stmHandle, int idx, string value)
        {
            byte[] utf8 = ToUtf8(value);
            // The length leaves out the trailing zero byte. A null destructor pointer means
            // SQLITE_STATIC, so the array must stay alive until the step.
            return (SqliteDLL.sqlite3_bind_text(stmHandle, idx, utf8, utf8.Length - 1, IntPtr.Zero) == SqliteDLL.SQLITE_OK);
        }

        public bool BindParamBytes(IntPtr stmHandle, int idx, byte[] value, int valueLen)
        {
            // IntPtr.Zero here also means SQLITE_STATIC, so value must stay alive until the
            // statement is stepped.
            return (SqliteDLL.sqlite3_bind_blob(stmHandle, idx, value, valueLen, IntPtr.Zero) == SqliteDLL.SQLITE_OK);
        }

        private static byte[] ToUtf8(string sText)
        {
            byte[] utf;
            // One extra byte holds the terminating zero. For "héllo", GetByteCount is 6, the array
            // has 7 bytes, GetBytes writes 6 and index 6 is set to 0, and the bind then passes
            // length 6.
            int l = System.Text.Encoding.UTF8.GetByteCount(sText) + 1;
            utf = new byte[l];
            l = System.Text.Encoding.UTF8.GetBytes(sText, 0, sText.Length, utf, 0);
            utf[l] = 0;
            return utf;
        }
        //-------------------session bind end-------------------------
    }
}

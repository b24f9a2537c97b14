/*
 * Native bindings to the SQLCipher build of SQLite, with its standard result and column type
 * codes. Calls follow SQLite's order: open a handle and set the key with sqlite3_key before other
 * use. Then prepare a statement, bind values, and step until SQLITE_DONE, reading columns on each
 * SQLITE_ROW. Finally, finalize the statement and close the handle.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;


namespace Outset
{
    public class SqliteDLL
    {
        /// <summary>
        /// Result codes returned by open, prepare, step and the others; step gives SQLITE_ROW for
        /// each row and SQLITE_DONE at the end.
        /// </summary>
        public const int SQLITE_OK = 0;
        public const int SQLITE_ERROR = 1;

        public const int SQLITE_ROW = 100;
        public const int SQLITE_DONE = 101;

        /// <summary>
        /// Values returned by sqlite3_column_type for a column of the current row.
        /// </summary>
        public const int SQLITE_INTEGER = 1;
        public const int SQLITE_FLOAT = 2;
        public const int SQLITE_TEXT = 3;
        public const int SQLITE_BLOB = 4;
        public const int SQLITE_NULL = 5;

        private const string SQLCIPHERDLL = "sqlcipher";

        [DllImport(SQLCIPHERDLL)]
        public static extern int sqlite3_open(string filename, out System.IntPtr db);
        
        [DllImport(SQLCIPHERDLL)]
        public static extern int sqlite3_close(System.IntPtr db);
        
        [DllImport(SQLCIPHERDLL)]
        public static extern int sqlite3_key(System.IntPtr db, string key, int keyLen);
        
        [DllImport(SQLCIPHERDLL)]
        public static extern int sqlite3_prepare_v2(IntPtr db, string zSql, int nByte,
            out IntPtr ppStmpt, IntPtr pzTail);
        
        [DllImport(SQLCIPHERDLL)]
        public static extern int sqlite3_step(IntPtr stmHandle);

        [DllImport(SQLCIPHERDLL)]
        public static extern int sqlite3_finalize(IntPtr stmHandle);

        /// <summary>
        /// Returns a pointer to a UTF-8 message owned by SQLite for the last failed call on this
        /// handle; copy it with Marshal before the next call.
        /// </summary>
        [DllImport(SQLCIPHERDLL)]
        public static extern IntPtr sqlite3_errmsg(IntPtr db);

        [DllImport(SQLCIPHERDLL)]
        public static extern int sqlite3_column_count(IntPtr stmHandle);

        [DllImport(SQLCIPHERDLL)]
        public static extern IntPtr sqlite3_column_name(IntPtr stmHandle, int iCol);

        [DllImport(SQLCIPHERDLL)]
        public static extern int sqlite3_column_type(IntPtr stmHandle, int iCol);

        [DllImport(SQLCIPHERDLL)]
        public static extern int sqlite3_column_int(IntPtr stmHandle, int iCol);

        [DllImport(SQLCIPHERDLL)]
        public static extern IntPtr sqlite3_column_text(IntPtr stmHandle, int iCol);

        [DllImport(SQLCIPHERDLL)]
        public static extern double sqlite3_column_double(IntPtr stmHandle, int iCol);

        [DllImport(SQLCIPHERDLL)]
        public static extern IntPtr sqlite3_column_blob(IntPtr stmHandle, int iCol);

        [DllImport(SQLCIPHERDLL)]
        public static extern int sqlite3_column_bytes(IntPtr stmHandle, int iCol);

        /// <summary>
        /// Parameter indexes start at 1, while column indexes start at 0.
        /// </summary>
        [DllImport(SQLCIPHERDLL)]
        public static extern int sqlite3_bind_double(IntPtr stmHandle, int idx, double value);

        [DllImport(SQLCIPHERDLL)]
        public static extern int sqlite3_bind_int(IntPtr stmHandle, int idx, int value);

        /// <summary>
        /// The last argument is SQLite's destructor for the value; -1 (SQLITE_TRANSIENT) makes
        /// SQLite copy the bytes during the call.
        /// </summary>
        [DllImport(SQLCIPHERDLL)]
        public static extern int sqlite3_bind_text(IntPtr stmHandle, int idx, byte[] value, int length, IntPtr callback);

        [DllImport(SQLCIPHERDLL)]
        public static extern int sqlite3_bind_blob(IntPtr stmHandle, int idx, byte[] value, int valueLen, IntPtr callback);
    }
}

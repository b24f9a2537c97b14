/*
 * Holds one player table's schema: its name, its primary-key columns, and the SQLite type name of
 * each column.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using FrameWork;
using Outset;

public class DataDesc
{
    public string tableName = string.Empty;
    public List<string> primaryKeys = new List<string>();
    public Dictionary<string, string> columns = new Dictionary<string, string>();
}

/*
 * Loads every StaticValue row into an id-to-value dictionary and returns a load process that is
 * already complete. GetStaticValue returns 0 for an empty table or a missing id.
 */
using UnityEngine;
using System.Collections.Generic;
using Outset;
using FrameWork;

public class StaticValueManager : Singleton<StaticValueManager>
{
	public Dictionary<int, float> StaticValueDict = new Dictionary<int, float>();

	public AsyncLoadProcess Init()
	{
		AsyncLoadProcess process = new AsyncLoadProcess();
        //加载StaticValue.cvs并把表格中的数据存储到相应的变量中
		List<StaticValue> staticValues = DAO<StaticValue>.GetAllInfos("StaticValue");

		for (int i = 0; i < staticValues.Count; i++)
		{
			// Dictionary.Add throws on a duplicate id, so a repeated id in the table or a second
			// Init call fails.
			StaticValueDict.Add(staticValues[i].id, staticValues[i].value);
		}
		
		process.SetComplete();

		return process;
	}

	public float GetStaticValue(StaticType statictype)
	{
		float value = 0;
		if (StaticValueDict.Count > 0)
		{
			StaticValueDict.TryGetValue((int)statictype, out value);
		}
		return value;
	}
}

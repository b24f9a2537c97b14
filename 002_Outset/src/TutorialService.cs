/*
 * Records a tutorial step from three values read from the request. The second value selects a
 * T_PlayerTutorial row by tutorial_id, and the third becomes its tutorialphase_id. A found row is
 * updated in place; otherwise a new T_PlayerTutorial is filled in. Either way the reply has ec 0
 * and the tutorial object as the single entry of sync.update, and it is passed with succ to
 * DataManager.handleData.
 */
using System;
using System.Collections.Generic;
using LitJson;
using Outset;

public class TutorialService
	{
		private static TutorialService _instance;

		public static TutorialService Instance
		{
			get
			{
				bool flag = TutorialService._instance == null;
				if (flag)
				{
					TutorialService._instance = new TutorialService();
				}
				return TutorialService._instance;
			}
		}

		public void RecordTutorial(Dictionary<string, string> requestParam, Action<JsonData> succ, Action<int> fail = null, Action<int> sysFail = null)
		{
			JsonData jsonData = new JsonData();
			string text;
			requestParam.TryGetValue("", out text);
			string text2;
			requestParam.TryGetValue("", out text2);
			string text3;
			requestParam.TryGetValue("", out text3);
			// All three values must be present and non-empty, else the reply is ec 10000 and no
			// lookup happens.
			bool flag = string.IsNullOrEmpty(text) || string.IsNullOrEmpty(text2) || string.IsNullOrEmpty(text3);
			if (flag)
			{
				jsonData["ec"] = 10000;
				DataManager.Instance.handleData(jsonData, true, false, succ, null);
			}
			else
			{
				// Each value must parse as an int; a non-numeric one throws FormatException
				// instead of giving an ec code.
				int num = Convert.ToInt32(text);
				int num2 = Convert.ToInt32(text2);
				int num3 = Convert.ToInt32(text3);
				T_PlayerTutorial infoWithCondition = DAO<T_PlayerTutorial>.GetInfoWithCondition("player_Tutorial", new object[]
				{
					"tutorial_id",
					num2
				});
				bool flag2 = infoWithCondition == null;
				if (flag2)
				{
					jsonData["ec"] = 0;
					JsonData jsonData2 = new JsonData();
					JsonData jsonData3 = new JsonData();
					infoWithCondition = new T_PlayerTutorial();
					infoWithCondition.tutorial_id = num2;
					infoWithCondition.tutorialphase_id = num3;
					// The object itself goes into the update array, not a {tbl, data} pair as in
					// the player syncs of the other services.
					jsonData3.Add(infoWithCondition);
					jsonData2["update"] = jsonData3;
					jsonData["sync"] = jsonData2;
					DataManager.Instance.handleData(jsonData, true, false, succ, null);
				}
				else
				{
					jsonData["ec"] = 0;
					JsonData jsonData4 = new JsonData();
					JsonData jsonData5 = new JsonData();
					infoWithCondition.tutorial_id = num2;
					infoWithCondition.tutorialphase_id = num3;
					jsonData5.Add(infoWithCondition);
					jsonData4["update"] = jsonData5;
					jsonData["sync"] = jsonData4;
					DataManager.Instance.handleData(jsonData, true, false, succ, null);
				}
			}
		}
	}

/*
 * Shows a mission-complete panel. Show fills it with the mission name and one icon per award and
 * plays the receive sound. Hide closes it, first playing the level-up popup when SetUserLvChanged
 * has recorded an earlier level.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Outset;

public class MissionCompletePage : MonoBehaviour
{
	public Text  missionName;
	public GameObject awardList;
	public GameObject awardPrefab;
	public Button  okButton;
	public Text    okButtonText;

	//用户等级变化标志，用于当前界面所有元素展示后触发
	private bool _isNeedUserLvUpAni;
	private int _userOldLv;

	public void Show(string missionName, List<int[]> awards)
	{
		gameObject.SetActive(true);

		ClearTemp();
		this.missionName.text = missionName;
		for (int i = 0; i < awards.Count; i++)
		{
			// Entries with item id 0 are skipped; [0] and [2] go to the icon, and [1] is not read.
			if (awards[i][0] == 0) { continue; }
			GameObject go = UnityEngine.Object.Instantiate(awardPrefab) as GameObject;
			go.GetComponent<ItemIconController>().Init(awards[i][0], awards[i][2]);
			go.transform.SetParent(awardList.transform, false);
		}

		okButtonText.text = Localization.Instance.GetText("button017");

		//播放任务完成音效
		FrameWork.Singleton<UIAudioManager>.Instance.PlayEffect(UIAudioDefs.Ef_Task_Receive, 1f, false);
	}

	/// <summary>
	/// 玩家等级发生变化
	/// </summary>
	public void SetUserLvChanged(int oldUserLv)
	{
		_isNeedUserLvUpAni = true;
		_userOldLv = oldUserLv;
	}
	
	public void Hide()
	{
		if(_isNeedUserLvUpAni)
		{
			// Shown once per recorded change, from the stored old level to the current server
			// level; the flag is then cleared.
			FrameWork.Singleton<HudManager>.Instance.PopUserLevelUpView(_userOldLv, FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.lv, null, false);
			_isNeedUserLvUpAni = false;
			_userOldLv = 0;
		}

		gameObject.SetActive(false);
	}

	// 每次关掉界面回来需要清理.
	private void ClearTemp()
	{
		// Destroy takes effect at frame end, so child indices stay valid while this loop runs.
		int childCount = awardList.gameObject.transform.childCount;
		if (childCount > 0) 
		{
			for(int i = 0; i < childCount; i++)
			{
				Destroy(awardList.gameObject.transform.GetChild(i).gameObject);
			}
		}
	}
}

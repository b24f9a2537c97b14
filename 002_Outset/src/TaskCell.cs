/*
 * One row of the mission list. Init stores a task, and RefreshUI fills in the title, description,
 * awards, progress, background, buttons and tags from the task's server data and config tables. Go
 * and Finish clicks are forwarded to the task. The advert button plays an ad, completes the daily
 * task through the service, then sends the mission page refresh event so the list is rebuilt.
 */
using Outset;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TaskCell : MonoBehaviour
	{
	public Text desc;

	public Text progressText;
	public GameObject awardList;
	public GameObject normalBackground;
	public GameObject completeBackground;
	public GameObject awardPrefab;
	public Button OkBtn;
	public Button AdverBtn;
	public Image Icon;

	public Outset.ProgressBar TaskPro;
	public Text NameText;
	public Image DoubleTag;
	public Image FreeTag;
	public Image OverTag;
	/// <summary>
	/// True when the completed background is showing, which RefreshUI sets for status 2.
	/// </summary>
	public bool IsCompleted
		{
		get
			{
			return completeBackground.activeSelf;
			}
		}

	private AwardCell[] AwardCells;
	private SysTaskBase _task;
	/// <summary>
	/// Set on the first finish click and never cleared here, so a cell requests its award at most
	/// once.
	/// </summary>
	private bool _clickFinish = false;

	public void Init(SysTaskBase task)
		{
		_task = task;
		RefreshUI();
		}

	void RefreshUI()
		{
		if(awardList.transform.childCount > 0)
		{
			for(int i = 0; i < awardList.transform.childCount; i++)
			{
				UnityEngine.Object.Destroy(awardList.transform.GetChild(i).gameObject);
			}
		}
		ShowAwards(_task.GetAwards(), _task.serverData);
		int taskID = _task.GetDailyTaskID();
		DailyTask dt = DAO<DailyTask>.GetById(taskID);
		// The description template receives param2 of the DailyTask row found by the task's daily
		// id.
		desc.text = string.Format(_task.GetExDesc(), dt.param2);

		NameText.text = _task.GetTitle();
		string str = _task.GetProgressText();
		string result = string.Empty;
		for(int j = 0; j < str.Length; j++)
		{
			result += string.Empty + str[j];
		}

		string[] st = result.Split('/');
		result = string.Empty;
		result = st[0] + "/" + st[1];
		progressText.text = result;
		string[] split = str.Split('/');
		float cur = 0;
		float max = 0;
		// The bar shows cur/max only when there are exactly two parts, e.g. "3/5" gives 0.6;
		// otherwise it is hidden and cur and max stay 0.
		if(split.Length == 2)
		{
			TaskPro.transform.parent.gameObject.SetActive(true);
			string curVal = split[0];
			string maxVal = split[1];
			cur = Convert.ToSingle(curVal);
			max = Convert.ToSingle(maxVal);
			float val = cur / max;
			TaskPro.SetProgress(val);
		}else
		{
			TaskPro.transform.parent.gameObject.SetActive(false);
		}

		// Status 2 is shown as completed with the OK button. Status 1 and any other value use the
		// normal background, and status 1 leaves OverTag to ShowTag.
		if (_task.serverData.status == 1)
			{
			normalBackground.SetActive(true);
			completeBackground.SetActive(false);
			OkBtn.gameObject.SetActive(false);
			TaskPro.transform.parent.gameObject.SetActive(true);
			}
		else if (_task.serverData.status == 2)
			{
			normalBackground.SetActive(false);
			completeBackground.SetActive(true);
			OkBtn.gameObject.SetActive(true);
			OverTag.gameObject.SetActive(false);
			TaskPro.transform.parent.gameObject.SetActive(false);
			}else
			{
				normalBackground.SetActive(true);
				completeBackground.SetActive(false);
				OkBtn.gameObject.SetActive(false);
				OverTag.gameObject.SetActive(false);
				TaskPro.transform.parent.gameObject.SetActive(true);
			}
		if(_task.serverData.param3 == 1)
		{
			DoubleTag.gameObject.SetActive(true);
		}else
		{
			DoubleTag.gameObject.SetActive(false);
		}
		DailyTask sys = DAO<DailyTask>.GetById(_task.GetDailyTaskID());
		if(sys != null)
		{
			Icon.sprite = ResUtil.GetAchievementIcon(sys.icon);	
		}
		ShowTag(cur, max, _task.serverData);
		// The advert shortcut needs progress of at least 0.8 and a loaded ad, and is then hidden
		// again unless the status is 1.
		if(_task.GetProgress() >= 0.8f && AdvertisingManager.Instance.IsLoadedAdvertisiment())
		{
			AdverBtn.gameObject.SetActive(true);
			AdverBtn.onClick.AddListener(OnClickAdvertisementCompleteTask);
		}else
		{
			AdverBtn.gameObject.SetActive(false);
		}
		if(_task.serverData.status != 1)
		{
			AdverBtn.gameObject.SetActive(false);
		}
	}

	public void ShowTag(float cur, float max, TaskServerData dt)
	{
		// The first matching check wins: full progress or status 2 hides both tags, over half
		// shows OverTag, a nonzero param3 hides both, and id 1 shows FreeTag; otherwise the tags
		// keep their state. With cur and max both 0 the ratio is NaN, so only the last two checks
		// can apply.
		if((cur / max) >= 1.0f || dt.status == 2)
		{
			OverTag.gameObject.SetActive(false);
			FreeTag.gameObject.SetActive(false);
			return;
		}
		if((cur / max) > 0.5)
		{
			OverTag.gameObject.SetActive(true);
			FreeTag.gameObject.SetActive(false);
			return;
		}
		
		if(dt.param3 != 0)
		{
			OverTag.gameObject.SetActive(false);
			FreeTag.gameObject.SetActive(false);
			return;
		}
		if(dt.id == 1)
		{
			OverTag.gameObject.SetActive(false);
			FreeTag.gameObject.SetActive(true);
			return;
		}
	}
	public void OnClickGoTo()
		{
		_task.OnGoTo();
		}

	public void OnClickFinish()
		{
		if (_clickFinish)
			return;

		_clickFinish = true;

		_task.OnGetAward(null);
		}

	private void OnClickAdvertisementCompleteTask()
		{
		AdvertisingManager.Instance.FunctionAdvertisiment(AdvertisementType.DailyTaskQuicklyComplete, () =>
		{
			DailyTaskService.Instance.CompleteDailyTaskForHandle(_task.GetDailyTaskID(), jason =>
			{
				EventDispatcher.SendEvent(UIEventKeyDef.UI_MissionPage_RrefreshUI);
			});
		});
		}

	private void ShowAwards(List<int[]> awards, TaskServerData dt)
		{
		// Each award is an int array where index 0 is the Props id and index 2 the amount. Unknown
		// props are skipped, and the icon comes from a PurchaseItem with the same id if one
		// exists, else from Props.
		for (int i = 0; i < awards.Count; i++)
			{
			Props p = DAO<Props>.GetById(awards[i][0]);
			if (p == null)
				{
				continue;
				}

			PurchaseItem pt = DAO<PurchaseItem>.GetById(p.id);
			bool isDouble = false;
			if(dt.param3 != 0)
			{
				isDouble = true;
			}
			if (pt != null)
				{
				Sprite sp = ResUtil.GetItemBigIconById(pt.icon);
				GameObject newAward = GameObject.Instantiate<GameObject>(awardPrefab);
				newAward.GetComponent<AwardCell>().OnCreate(sp, awards[i][2], p.color, p.id, isDouble);
				newAward.transform.SetParent(awardList.transform, false);
				newAward.name = awards[i][0].ToString();
				}
			else
				{
				Sprite sp = ResUtil.GetItemBigIconById(p.icon);
				GameObject newAward = GameObject.Instantiate<GameObject>(awardPrefab);

				newAward.GetComponent<AwardCell>().OnCreate(sp, awards[i][2], p.color, p.id, isDouble);
				newAward.transform.SetParent(awardList.transform, false);
				newAward.name = awards[i][0].ToString();
				}

			}
		}
	}

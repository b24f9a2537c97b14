/*
 * Task list page with a daily tab and a main tab, each a RectTransform that is swapped in as the
 * ScrollRect content. Init picks the tab from its first option, daily by default, and runs the
 * refresh pipeline: destroy old cells, fetch fresh lists from SystemTaskManager, instantiate one
 * TaskCell per task, show the chosen tab and toggle the Tomorrow marker. The refresh event runs
 * the same pipeline, while a gold-purchase event rebuilds only the daily list.
 */
using DG.Tweening;
using Outset;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using FrameWork;

public class MissionPage : PageBase
	{
	private TaskMode _showMode;
	private List<SysDailyTask> _dailyTasks;
	private List<SysMainTask> _mainTasks;

    public ScrollRect scrollRect;
	public RectTransform dailyRect;
	public RectTransform mainRect;
	public MissionCompletePage completePage;
	public TapBarWidget _buttonGroup;

	public GameObject dailyTaskNotice;
	public GameObject mainTaskNotice;
    public GameObject backButton;
    public GameObject Tomorrow;
	/// <summary>
	/// Unregisters the two handlers registered in OnAwake so the dispatcher stops calling into a
	/// destroyed page.
	/// </summary>
	protected override void OnDestroy()
		{
		UnRegEvent();
		}

	public override void OnAwake()
		{
		base.OnAwake();
		RegEvent();
		}

	public override void Init(params object[] options)
		{
		// Callers pass a TaskMode as the first option, e.g. TopMenuMissionWidget passes
		// TaskMode.Daily or TaskMode.Main.
		_showMode = (options.Length > 0) ? (TaskMode)options[0] : TaskMode.Daily;
        Refresh();
		}
	
	void Refresh()
		{
		ClearAllData();
		UpdateData();
		CreateTaskList();
		ShowList();
        TomorrowFunc();
    }

    /// <summary>
    /// Handler for the refresh event; runs the same steps as Refresh and returns null because
    /// nothing goes back to the sender.
    /// </summary>
    private object[] RefreshPage(bool needCallBack, object[] options)
    {
        ClearAllData();
        UpdateData();
        CreateTaskList();
        ShowList();
        TomorrowFunc();

        return null;
    }
    void TomorrowFunc()
    {
        // Tomorrow is shown only when there are no daily tasks; this relies on UpdateDailyData
        // having assigned _dailyTasks.
        if (_dailyTasks.Count == 0)
        {
            Tomorrow.SetActive(true);
        }
        else
        {
            Tomorrow.SetActive(false);
        }
    }
    public void OnDailyButtonClick()
		{
		dailyRect.gameObject.SetActive(true);
		mainRect.gameObject.SetActive(false);
		scrollRect.content = dailyRect;
		_showMode = TaskMode.Daily;
    }

	public void OnMainButtonClick()
		{
		dailyRect.gameObject.SetActive(false);
		mainRect.gameObject.SetActive(true);
		scrollRect.content = mainRect;
		_showMode = TaskMode.Main;
    }

	public void ShowMissionComplete(string missionName, List<int[]> awards, bool isUserLvUp, int oldUserLv)
		{
		}

	/// <summary>
	/// Returns the first TaskCell under the main list only when it is completed; with no cells or
	/// an uncompleted first cell it returns null.
	/// </summary>
	public GameObject GetTutorialMission()
		{
		TaskCell[] cells = mainRect.gameObject.GetComponentsInChildren<TaskCell>();
		if (cells.Length == 0 || (cells[0].IsCompleted == false))
			{
			return null;
			}
		return cells[0].gameObject;
		}

	#region Private Methods

	private void RegEvent()
		{
		EventDispatcher.RegEvent(UIEventKeyDef.UI_MissionPage_RrefreshUI, RefreshPage);
		EventDispatcher.RegEvent(UIEventKeyDef.UI_MissionPage_BuyGoldSuccess, OnBuyGoldSuccess);
		}

	private void UnRegEvent()
		{
		EventDispatcher.UnRegEvent(UIEventKeyDef.UI_MissionPage_RrefreshUI, RefreshPage);
		EventDispatcher.UnRegEvent(UIEventKeyDef.UI_MissionPage_BuyGoldSuccess, OnBuyGoldSuccess);
		}

	private object[] OnBuyGoldSuccess(bool needCallBack, object[] options)
		{
		// Rebuilds the daily list only while the daily tab is visible; the main list is left as it
		// is.
		if (dailyRect.gameObject.activeSelf == true)
			{
			ClearDailyData();
			UpdateDailyData();
			CreateDailyTaskList();
            
            }

		return null;
		}



	private void UpdateData()
		{
		UpdateDailyData();
		UpdateMainData();
		}

	private void UpdateDailyData()
		{
		if (_dailyTasks != null)
			{
			// Empties the previous list object before it is replaced by the one SystemTaskManager
			// returns.
			_dailyTasks.Clear();
			_dailyTasks = null;
			}
		_dailyTasks = SystemTaskManager.Instance.GetDailyTask();
		}

	private void UpdateMainData()
		{
		if (_mainTasks != null)
			{
			_mainTasks.Clear();
			_mainTasks = null;
			}
		_mainTasks = SystemTaskManager.Instance.GetMainTask();
		}

	private void CreateDailyTaskList()
		{
		RectTransform cachedRect = dailyRect.GetComponent<RectTransform>();
		Vector2 detal = cachedRect.sizeDelta;
		// Content height is 205 per daily row plus 10, e.g. 3 tasks give 625.
		detal.y = 205 * _dailyTasks.Count + 10;
		cachedRect.sizeDelta = detal;
		for (int i = 0; i < _dailyTasks.Count; i++)
			{
			GameObject cell = CreateTaskCell(_dailyTasks[i].serverData);
			TaskCell taskCell = cell.GetComponent<TaskCell>();
			taskCell.Init(_dailyTasks[i]);
			cell.transform.SetParent(dailyRect.gameObject.transform, false);
			cell.name = _dailyTasks[i].serverData.id.ToString();
			}
		}

	private void CreateMainTaskList()
		{
		RectTransform cachedRect = mainRect.GetComponent<RectTransform>();
		Vector2 detal = cachedRect.sizeDelta;
		// Main rows are 145 high plus 65 extra, e.g. 2 tasks give 355.
		detal.y = 145 * _mainTasks.Count + 65;
		cachedRect.sizeDelta = detal;
		for (int i = 0; i < _mainTasks.Count; i++)
			{
			GameObject cell = CreateTaskCell(_mainTasks[i].serverData);
			TaskCell taskCell = cell.GetComponent<TaskCell>();
			taskCell.Init(_mainTasks[i]);
			cell.transform.SetParent(mainRect.gameObject.transform, false);
			cell.name = _mainTasks[i].serverData.id.ToString();
			}
		}

	private void CreateTaskList()
		{
		CreateDailyTaskList();
		CreateMainTaskList();
		}

	private void ShowList()
		{
		if (_showMode == TaskMode.Daily)
			{
			dailyRect.gameObject.SetActive(true);
			mainRect.gameObject.SetActive(false);

			scrollRect.content = dailyRect;
			}
		else if (_showMode == TaskMode.Main)
			{
			dailyRect.gameObject.SetActive(false);
			mainRect.gameObject.SetActive(true);

			scrollRect.content = mainRect;
			}
		}

	private GameObject CreateTaskCell(TaskServerData data)
		{
		GameObject gameObj = Instantiate(ResManager.GetInstance().Load(Constant.UIWidgetsPath + "TaskCell", false)) as GameObject;
		return gameObj;
		}

	private void ClearAllData()
		{
		ClearDailyData();
		ClearMainData();
		}

	private void ClearDailyData()
		{
		if (_dailyTasks != null)
			{
			_dailyTasks.Clear();
			}

		// Destroy takes effect at the end of the frame, so childCount stays fixed during the loop
		// and every old cell is reached. Cells created later in the same frame sit alongside them
		// until then.
		for (int i = 0; i < dailyRect.transform.childCount; i++)
			{
			Destroy(dailyRect.transform.GetChild(i).gameObject);
			}
		}

	private void ClearMainData()
		{
		if (_mainTasks != null)
			{
			_mainTasks.Clear();
			}

		for (int i = 0; i < mainRect.transform.childCount; i++)
			{
			Destroy(mainRect.transform.GetChild(i).gameObject);
			}
		}

	public void OnClickClose()
	{
		Close();
	}

	#endregion
	}

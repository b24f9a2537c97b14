/*
 * Countdown task: on start it loads data.param1 seconds as the remaining time. Every update event
 * pushes the remaining time to the UI and takes off one second per full second passed. It is
 * complete when the remainder reaches zero, and FailedWhenComplete is true when data.ctype is 2.
 */
using Outset;
using PathologicalGames;
using UnityEngine;

public class TaskTimeReached : Task
{
	public TaskTimeReached()
	{
	}

	public override bool FailedWhenComplete
	{
		get
		{
			return this.data.ctype == 2;
		}
	}

	public override bool IsComplete
	{
		get
		{
			return this.data != null && this._remainTime <= 0f;
		}
	}

	public override void Register()
	{
		FrameWork.Singleton<TaskManager>.Instance.onTaskStart += this.OnStart;
		FrameWork.Singleton<TaskManager>.Instance.onUpdate += this.OnUpdate;
	}

	public void OnStart(TaskEventData eventData)
	{
		this._startTime = PVELevelManager.Instance.GameStartTime;
		this._uiManager = PVEUIManager.Instance;
		this._remainTime = (float)this.data.param1;
		this._isStart = true;
	}

	public void OnUpdate(TaskEventData eventData)
	{
		if (!this._isStart || this._uiManager == null)
		{
			return;
		}
		this._uiManager.SetTimeText(this._remainTime);
		// Only unscaled time counts, and only while timeScale is above zero, so pausing stops the
		// clock.
		if (Time.timeScale > 0f)
		{
			this._deltaTime += Time.unscaledDeltaTime;
		}
		if (this._deltaTime >= 1f)
		{
			// Each trigger subtracts exactly one second and drops any excess: 0.4 + 0.4 + 0.4 =
			// 1.2 takes one second off, and the extra 0.2 is lost.
			this._deltaTime = 1f;
			this._remainTime -= this._deltaTime;
			this._deltaTime = 0f;
		}
	}

	protected float _remainTime;

	protected float _startTime;

	protected bool _isStart;

	protected PVEUIManager _uiManager;

	private float _deltaTime;
}

/*
 * Completes when the game finished within data.param1 seconds of the level start. Task start
 * stores PVELevelManager's game start time, and game end stores Time.time.
 */
using Outset;
using PathologicalGames;
using UnityEngine;

public class TaskTimeLimit : Task
{
	public TaskTimeLimit()
	{
	}

	public override bool IsComplete
	{
		get
		{
			// With start 10 and end 70, the elapsed 60 seconds passes a limit of 90 but not one of
			// 45.
			return this.data != null && this._endTime - this._startTime <= (float)this.data.param1;
		}
	}

	public override void Register()
	{
		FrameWork.Singleton<TaskManager>.Instance.onTaskStart += this.OnStart;
		FrameWork.Singleton<TaskManager>.Instance.onGameEnd += this.OnEnd;
	}

	public void OnStart(TaskEventData eventData)
	{
		this._startTime = PVELevelManager.Instance.GameStartTime;
	}

	public void OnEnd(TaskEventData eventData)
	{
		this._endTime = Time.time;
	}

	private float _startTime;

	private float _endTime;
}

/*
 * Counts task-phase updates since task start and completes when the count equals a target. The
 * target is every wave in TaskLevel when data.task_phase is 0, and task_phase itself otherwise.
 * FailedWhenComplete is true when data.ctype is 2.
 */
using Outset;
using PathologicalGames;
using UnityEngine;

public class TaskWaveReached : Task
{
	public TaskWaveReached()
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
			if (this.data.task_phase == 0)
			{
                // The test is equality, so with task_phase 3 only a count of exactly 3 reads as
                // complete; a fourth update makes it false again.
                this.iscomplete = (this._count == TaskLevel.Instance._waves.Length);
			}
			else
			{
                this.iscomplete = (this._count == this.data.task_phase);
			}
			return this.iscomplete;
		}
	}

	public void OnStart(TaskEventData eventData)
	{
		this._count = 0;
		this.iscomplete = false;
	}

	public override void Register()
	{
		FrameWork.Singleton<TaskManager>.Instance.onTaskStart += this.OnStart;
		FrameWork.Singleton<TaskManager>.Instance.onUpdateTaskPhase += this.OnUpdateTaskPhase;
	}

	public void OnUpdateTaskPhase(TaskEventData eventData)
	{
		this._count++;
	}

	private bool iscomplete;
}

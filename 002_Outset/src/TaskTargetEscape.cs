/*
 * Counts escapes of pawns tagged data.param1, reported through TaskManager's target-escape event.
 * It completes once escapes reach data.param2, or one when param2 is missing or not positive.
 * Register subscribes the escape handler.
 */
using Outset;
using PathologicalGames;
using UnityEngine;

public class TaskTargetEscape : Task
{
	public TaskTargetEscape()
	{
	}

	public override bool IsComplete
	{
		get
		{
			int a = 1;
			if (this.data != null)
			{
				a = ((this.data.param2 <= 0) ? 1 : this.data.param2);
			}
			return this._count >= a;
		}
	}

	public void OnStart(TaskEventData eventData)
	{
		this._count = 0;
	}

	public override void Register()
	{
		FrameWork.Singleton<TaskManager>.Instance.onTargetEscape += this.OnTargetEscape;
	}

	public void OnTargetEscape(TaskEventData eventData)
	{
		if (eventData.victim is Pawn)
		{
			Pawn pawn = eventData.victim as Pawn;
			if (pawn.ConfigData.tag == this.data.param1)
			{
				this._count++;
			}
		}
	}
}

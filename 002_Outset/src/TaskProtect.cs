/*
 * Counts kill events on pawns whose config tag matches data.param1 and is complete once that count
 * reaches data.param2, or one if param2 is missing or not positive. Unlike TaskKillTarget, it
 * leaves TaskManager's IsNeedClose_Up unchanged.
 */
using Outset;
using PathologicalGames;
using UnityEngine;

public class TaskProtect : Task
{
	public TaskProtect()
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

	public Pawn lastKilled;

	public void OnStart(TaskEventData eventData)
	{
		this._count = 0;
	}

	public void OnKill(TaskEventData eventData)
	{
		if (eventData.victim is Pawn)
		{
			Pawn pawn = eventData.victim as Pawn;
			if (pawn.ConfigData.tag == this.data.param1)
			{
                this._count++;
                this.lastKilled = pawn;
			}
		}
	}

	public override void Register()
	{
		FrameWork.Singleton<TaskManager>.Instance.onTaskStart += this.OnStart;
		FrameWork.Singleton<TaskManager>.Instance.onKill += this.OnKill;
	}
}

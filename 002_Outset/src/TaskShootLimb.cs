/*
 * Counts limb-shot events on pawns whose config tag equals data.param1, resetting on task start.
 * It completes when the count reaches data.param2, or one if param2 is missing or not positive.
 * Each completion check also sets TaskManager's IsNeedClose_Up to the result.
 */
using Outset;
using PathologicalGames;
using UnityEngine;

public class TaskShootLimb : Task
{
	public TaskShootLimb()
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
			FrameWork.Singleton<TaskManager>.Instance.IsNeedClose_Up = (this._count >= a);
			return this._count >= a;
		}
	}

	public Pawn lastKilled;

	public void OnStart(TaskEventData eventData)
	{
		this._count = 0;
	}

	public void OnLimbShoot(TaskEventData eventData)
	{
		if (eventData.victim is Pawn)
		{
			Pawn pawn = eventData.victim as Pawn;
			if (pawn.ConfigData.tag == this.data.param1)
			{
				this._count++;
				// Keeps the latest matching pawn that was shot.
				this.lastKilled = pawn;
			}
		}
	}

	public override void Register()
	{
		FrameWork.Singleton<TaskManager>.Instance.onTaskStart += this.OnStart;
		FrameWork.Singleton<TaskManager>.Instance.onLimbaShoot += this.OnLimbShoot;
	}
}

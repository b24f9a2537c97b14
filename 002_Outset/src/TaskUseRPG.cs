/*
 * Counts RPG skill uses reported as TaskEventSkillData for a controller whose agent is an
 * AIPlayer. It completes once the count reaches data.param1.
 */
using Outset;
using PathologicalGames;
using UnityEngine;

public class TaskUseRPG : Task
{
	public TaskUseRPG()
	{
	}

	public override bool IsComplete
	{
		get
		{
			return this.data != null && this._count >= this.data.param1;
		}
	}

	public override void Register()
	{
		FrameWork.Singleton<TaskManager>.Instance.onUseSkill += this.OnUseSkill;
	}

	public void OnUseSkill(TaskEventData eventData)
	{
		if (eventData.victim is ActionController && eventData is TaskEventSkillData && (eventData.victim as ActionController)._aiAgent is AIPlayer && (eventData as TaskEventSkillData).skillType == SkillType.RPG)
		{
			this._count++;
		}
	}
}

/*
 * Counts Cure skill uses by the local player and completes once that count reaches data.param1. It
 * identifies the player through IsLocalPlayer on the AI agent rather than by the agent's type.
 */
using Outset;
using PathologicalGames;
using UnityEngine;

public class TaskUseMedkit : Task
{
	public TaskUseMedkit()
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
		if (eventData.victim is ActionController && eventData is TaskEventSkillData && (eventData.victim as ActionController)._aiAgent.IsLocalPlayer)
		{
			TaskEventSkillData taskEventSkillData = eventData as TaskEventSkillData;
			if (taskEventSkillData.skillType == SkillType.Cure)
			{
				this._count++;
			}
		}
	}
}

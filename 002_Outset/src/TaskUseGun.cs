/*
 * Tracks which weapon types the player fires during a task and completes once data.param1 is among
 * them. Task start clears the list. Each fire event adds the type of the shooter's master weapon
 * if it is not already listed, so the list holds each type once, which TaskOnlyUseWeapon relies
 * on.
 */
using System;
using System.Collections.Generic;
using Outset;
using PathologicalGames;
using UnityEngine;

public class TaskUseGun : Task
{
	public TaskUseGun()
	{
	}

	public override bool IsComplete
	{
		get
		{
			// With nothing fired yet, or no data, the task is not complete.
			if (this.data == null || this.usedWeapon.Count == 0)
			{
				return false;
			}
			for (int i = 0; i < this.usedWeapon.Count; i++)
			{
				if (this.data.param1 == this.usedWeapon[i])
				{
					return true;
				}
			}
			return false;
		}
	}

	public override void Register()
	{
		TaskManager singleton = FrameWork.Singleton<TaskManager>.Instance;
		singleton.onTaskStart += this.OnGameStart;
		singleton.onFire += this.OnPlayerFire;
	}

	public void OnGameStart(TaskEventData eventData)
	{
		this.usedWeapon.Clear();
	}

	public void OnPlayerFire(TaskEventData eventData)
	{
		if (eventData.victim is AIPlayerBase)
		{
			AIPlayerBase aiplayerBase = eventData.victim as AIPlayerBase;
			HWeapon masterWeapon = aiplayerBase._weaponManager.MasterWeapon;
			if (!this.usedWeapon.Contains(masterWeapon.WeaponInfo.type))
			{
				this.usedWeapon.Add(masterWeapon.WeaponInfo.type);
			}
		}
	}

	protected List<int> usedWeapon = new List<int>();
}

/*
 * Completes only if data.param1 is the one and only weapon type fired, using the weapon list that
 * TaskUseGun builds.
 */
using Outset;
using PathologicalGames;
using UnityEngine;

public class TaskOnlyUseWeapon : TaskUseGun
{
	public TaskOnlyUseWeapon()
	{
	}

	public override bool IsComplete
	{
		get
		{
			return this.usedWeapon.Count == 1 && this.usedWeapon[0] == this.data.param1;
		}
	}
}

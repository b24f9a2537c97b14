/*
 * Fills an ActorData for debugging, in the editor only. DebugMe copies the player stats, skill
 * counts, weapons and NPC entries set in DebugPlayer into the ActorData. Outside the editor it
 * returns without changing anything. DebugPlayer and DebugLans are serializable holders for those
 * values.
 */
using UnityEngine;
using Outset;

[System.Serializable]
public class DebugMode
{
	public bool isDebug;
	public DebugPlayer debugPlayer;

	public void DebugMe(ActorData data)
	{
		if (!Application.isEditor)
		{
			return;
		}

		DebugPlayer debug = debugPlayer;
		data.hp = debug.hp;
		data.armor = debug.armor;
		data.criticalPercent = debug.critPercent;
		data.speed = debug.speed;
		data.propStrength = debug.propStrength;
		data.propCdFactor = debug.propCdFactor;
        data.reloadSpeedFactor = 1f;

		data.skills.Add(new EquipSkill(0, 1001, debug.grenadeCount, 0));
		data.skills.Add(new EquipSkill(0, 1002, debug.rpgCount, 0));
		data.skills.Add(new EquipSkill(0, 1003, debug.medicalKitCount, 0));
		// The fourth skill's count is fixed at 99 instead of being read from DebugPlayer.
		data.skills.Add(new EquipSkill(0, 1004, 99, 0));

		// Two slots are allocated and filled by index from debugPlayer.playerWeapons.
		data.playerWeapons = new WeaponData[2];

		DebugWeapon[] debugWeapons = debugPlayer.playerWeapons;
		for (int i = 0; i < debugWeapons.Length; i++)
		{
			WeaponSrvData weapon1 = new WeaponSrvData();
			weapon1.lv = debugWeapons[i].level;
			weapon1.star = debugWeapons[i].star;
			weapon1.weapon_id = debugWeapons[i].id;
			// With fewer than six widgets, every widget level equals the weapon level, so level 3
			// gives {3,3,3,3,3,3}. Otherwise the configured array is used as it is.
			if (debugWeapons != null && debugWeapons[i].widgets.Length < 6)
			{
				weapon1.widgets = new int[] {weapon1.lv,weapon1.lv,weapon1.lv,
				weapon1.lv,weapon1.lv,weapon1.lv};
			}
			else
			{
				int[] widget = debugWeapons[i].widgets;
				weapon1.widgets = widget;
			}
			WeaponData weaponData = new WeaponData();
			weaponData.Init(weapon1);
			data.playerWeapons[i] = weaponData;
		}

		//npc信息

		int num = debugPlayer.debugLans.Length;
		ActorData[] actorDatas = new ActorData[num];
		for(int i = 0; i < actorDatas.Length; i++)
		{
			ActorData data1 = new ActorData();

			data1.id = debugPlayer.debugLans[i].id;
			data1.hp = debugPlayer.debugLans[i].hp;

			// All NPC entries share the single hit percent from DebugPlayer.
			data1.aiHitPercent = debugPlayer.lansHitPercent;
            data1.reloadSpeedFactor = 1f;

			actorDatas[i] = data1;
		}

		data.lansDatas = actorDatas;


    }
}

[System.Serializable]
public class DebugPlayer
{
	public int hp;
	public int armor;
	public float speed;
	public float critPercent;
	public DebugWeapon[] playerWeapons;
	public int propStrength;
	public int propCdFactor;

	public int grenadeCount;
	public int rpgCount;
	public int medicalKitCount;

	public int lansHitPercent;

	public DebugLans[] debugLans;
	
}

[System.Serializable]
public class DebugLans
{
	public int id;
	public int hp;
}

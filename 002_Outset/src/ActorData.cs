using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The configured values of one unit for a battle: filled from the role data for the player and
/// from the bot tables for enemies, read by the pawn and its agents.
/// </summary>
public class ActorData
{
    public int id;
    public int dbid;
    public string name;
    public string icon;
    public string headIcon;
    public string titleColor;
    public int level;
    public int tag;

    public int hp;
    public float sp;
    public float totalSp;
    public float armor;
    public float attack;
    public float st;
    public float defaultHP;
    public float defaultST;
    public float speed;
    public float speed2;
    public float criticalPercent;
    public float reloadSpeedFactor = 1f;
    public float propCdFactor;
    public float propStrength;
    public int hat;
    public int mask;

    public WeaponData[] playerWeapons;
    public List<EquipSkill> skills = new List<EquipSkill>();
    public ActorData[] lansDatas;

    public float rewardScoreFactor = 1f;
    public float atkLansChance;
    public TeammateReceiveEventID[] WaveEventIDs;
    public int weaponDamage;
    public float fSkillPowerFactor;
    public float skillPower;
    public float aiHitPercent;
    public int[] botWeaponIds;
    public int dropId;
    public int killDropId;
    public float DropRate;
    public Transform spawnPoint;
    public bool _needBornAnim;
    public float BornAnimTime;
    public float damagePercent;
    public float energyFactor;
    public int iUnitype;
    public float CSpeed_health;
    public int pulse_off;
    public float stoic_hurt;
    public float stoic_value1;
    public float stoic_value2;
    public int Color;
    public string clothes = "0";
    public int number;

    // Damage multipliers by the body part hit.
    public float heatBeHit = 1f;
    public float limbBeHit = 1f;
    public float chestBeHit = 1f;
    public float shieldBeHit = 1f;
    public int head;
    public int back;

    public StrickData strick = new StrickData();
}

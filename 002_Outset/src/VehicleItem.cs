using System;
using UnityEngine;

/// <summary>
/// A vehicle of a spawn wave: which vehicle row and where it appears, the path it drives (and
/// for a drone the path it attacks on), the passengers it brings and the pause before it comes.
/// </summary>
[Serializable]
public class VehicleItem
{
    public int dbid;
    public int incLevel;
    public SPawnType _type;
    public GameObject SpawnPoint;
    public GameObject MovePath;
    public GameObject AttackPath;
    public SpawnItem[] SpawnItems = new SpawnItem[0];
    public bool CheckDead;
    public float _intervalTime;

    [NonSerialized]
    public GameObject VehicleObject;
    [NonSerialized]
    public bool IsStart;

    // True once _intervalTime seconds have passed since the given time.
    public bool CanSpawn(float lastSpawnTime)
    {
        return (Time.time - lastSpawnTime) >= _intervalTime;
    }
}

/*
 * Defines serializable bullet settings and an agent that indexes a BulletSet's configs by
 * bulletName in Awake and clears that index when destroyed. Fire returns null.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


/// <summary>
/// 子弹配置
/// </summary>
[Serializable]
public class BulletConfig
{
    public string bulletName;
    public string prefab;
    public float maxSpeed;
    public float toMaxSpeed;
    public AnimationCurve curve;
    public BodyPart startPos;
    public BodyPart endPos;

    public float moveTime = 3;

    public TargetType targetType;
    public HitType hitType = HitType.LOCK_TARGET;


    public enum HitType
    {
        LOCK_TARGET = 1,
        AOE = 2,
        SINGLE = 3,
    }

    public enum TargetType
    {
        TARGET = 0,
        SELF = 1,
        HERO = 2,
    }
}

[Serializable]
public class BulletSet
{
    public BulletConfig[] configs;
}




public class BulletAgent : HObject, HLAgent
{
    public BulletSet _bulletSet;

    private Dictionary<string, BulletConfig> _bulletDic;

    protected override void Awake()
    {
        _bulletDic = new Dictionary<string, BulletConfig>();
        InitConfigDic();
    }

    public void Init(HObject owner)
    {

    }

    private void InitConfigDic()
    {
        for (int i = 0; i < _bulletSet.configs.Length; i++)
        {
            // Dictionary.Add throws ArgumentException on a repeated bulletName, so names in the
            // set must be unique.
            _bulletDic.Add(_bulletSet.configs[i].bulletName, _bulletSet.configs[i]);
        }
    }

    public GameObject Fire(string bulletName, Pawn target, float damage)
    {
        return null;
    }

    private void OnDestroy()
    {
        if (_bulletDic != null)
        {
            _bulletDic.Clear();
            _bulletDic = null;
        }
    }
}

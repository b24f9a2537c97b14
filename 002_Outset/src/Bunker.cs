/*
 * A cover spot in the level. It holds camera angles, movement and rotation settings, links to
 * neighbouring bunkers and routes, and a list of melee attack points. Awake gives an attached
 * AIAttackPosition a back-reference to this bunker and turns CameraYaw around for side index 1.
 * Callers add attack points through AddMeleeAttackPoint. They query them three ways: the nearest
 * free point to an object, optionally within a range of a center; a random point; or the nearest
 * free point to a world position. OnDestroy clears the list and drops it.
 */
using UnityEngine;
using System.Collections.Generic;
using Outset;

public class Bunker : HObject
{
    public CameraProperty _cameraProperty;
    public Bunker _leftBunker;
    public Route _leftBunkerRoute;
    public Route _rightBunkerRoute;

    [Tooltip("是否是初始点")]
    public bool IsInitPoint;
    [Tooltip("下一个bunker")]
    public Bunker _rightBunker;
    [Tooltip("本Bunker左右轴")]
    public float CameraYaw;
    [Tooltip("本Bunker上下轴")]
    public float CameraPitch;

    public float PlayerYaw;

    [Tooltip("移动后转向点")]
    public Transform TargetBornPoint;

    [Tooltip("移动前转向点")]
    public Transform PreMoveTargetBornPoint;
    public BunkerSideType sideType;
    public PlayerTowards towards;
    
    public GameObject NextStageStartBunker;
    public GameObject Route;
    AIAgent _owner;
    public AIAgent Owner
    {
        get
        {
            return _owner;
        }
        set
        {
            _owner = value;
        }
    }
    private bool _isHealBunker = false;
    public bool IsHealBunker   // 该bokerkernel是否可以回血
    {
        get
        {
            return _isHealBunker;
        }
        set
        {
            _isHealBunker = value;
        }
    }
    public int _sideIndex;
    public  AIAttackPosition _atkPos;
    /// <summary>
    /// When non-null, GetCoverPosition and GetCoverRotation return this waypoint's values instead
    /// of the bunker transform's.
    /// </summary>
    protected WayPoint _wayPoint;
    List<MeleeAttackPoint> _meleeAttackPoints = new List<MeleeAttackPoint>();
    [Tooltip("是否跳跃")]
    public bool isJump;
	[Tooltip("是否转移场景")]
	public bool IsChangeScene;
    [Tooltip("是否移动后旋转")]
    public bool IsRotation;
    [Tooltip("是否移动前旋转")]
    public bool IsPreRotation;
    [Tooltip("移动后旋转速度越大越快")]
    public float RotateSpeed;
    [Tooltip("移动前旋转速度越大越快")]
    public float PreRotateSpeed;
    [Tooltip("玩家移动速度")]
    public float PlayerSpeed;
    [Tooltip("玩家移动后过场动画ID")]
    public int MoveAnimaitonID;
    [HideInInspector]
    public bool isJumping = false;
    protected override void Awake()
	{
		base.Awake ();
        // The AIAttackPosition is optional. Only when one sits on the same GameObject does it get
        // a reference back to this bunker.
        _atkPos = GetComponent<AIAttackPosition>();
        if (_atkPos != null)
        {
            _atkPos.bunker = this;
        }
        // Side index 1 faces the other way, so the yaw is turned by half a circle; e.g. a
        // CameraYaw of 30 becomes 210. The Inspector holds the unturned value.
        if (_sideIndex == 1)
        {
            CameraYaw += 180f;
        }
	}
    public Vector3 GetCoverPosition()
    {
        if (_wayPoint != null)
            return _wayPoint.GetPosition();
        return transform.position;
    }

    public Quaternion GetCoverRotation()
    {
        if (_wayPoint != null)
            return _wayPoint.GetRotation();
        return transform.rotation;
    }
    /// <summary>
    /// Picks the free point closest to self, where free means neither Used nor WillBeUsed. It
    /// compares squared distances, so no square roots are taken. If center is given, only points
    /// within range of center count, and range is squared once to match; e.g. range 3 becomes 9.
    /// Returns null when self is null or no point qualifies.
    /// </summary>
    public MeleeAttackPoint GetUnoccupiedMeleeAttackPoint(GameObject self,
                                                            GameObject center = null,
                                                            float range = 9999.0f)
    {
        if (self == null)
        {
            return null;
        }

        // This is a squared-distance cap, so points whose squared distance from self is 999999 or
        // more (about 1000 units) are never chosen.
        float minDistance = 999999.0f;
        float searchRange = range * (float)range;
        int index = -1;
        for (int i = 0; i < _meleeAttackPoints.Count; i++)
        {
            if (_meleeAttackPoints[i] != null
                && !_meleeAttackPoints[i].WillBeUsed
                && !_meleeAttackPoints[i].Used)
            {
                float dis = Vector3.SqrMagnitude(_meleeAttackPoints[i].transform.position - self.transform.position);
                if (center == null || Vector3.SqrMagnitude(_meleeAttackPoints[i].transform.position - center.transform.position) <= searchRange)
                {
                    if (dis < minDistance)
                    {
                        index = i;
                        minDistance = dis;
                    }
                }
            }
        }
        if (index != -1)
        {
            return _meleeAttackPoints[index];
        }
        
        return null;
    }

    /// <summary>
    /// Returns the point at a uniformly random index, without checking occupancy or distance. If
    /// that slot is null, it returns null instead of drawing again. It returns null for a null self
    /// or an empty or null list.
    /// </summary>
    public MeleeAttackPoint GetChaseAttackPoint(GameObject self,
                                GameObject center = null,
                                float range = 9999.0f)
    {
        if (self == null)
        {
            return null;
        }
        float searchRange = range * (float)range;
        if (_meleeAttackPoints != null && _meleeAttackPoints.Count > 0)
        {
            // Random.Range with int arguments excludes the upper bound, so the index runs from 0
            // to Count-1.
            int ran = Random.Range(0, _meleeAttackPoints.Count);
            if (_meleeAttackPoints[ran] != null)
            {
                return _meleeAttackPoints[ran];
            }
        }
        return null;
    }

    /// <summary>
    /// Uses the same free-point test as above, but reads the _willBeUsed field directly and
    /// compares real distances from a world position. Points 1,000,000 units or farther away are
    /// never returned, and the result is null when none is free.
    /// </summary>
    public MeleeAttackPoint GetNearestUnoccupiedMeleeAttackPoint(Vector3 pos)
    {
        float minDist = 1000000.0f;
        MeleeAttackPoint minMap = null;
        for (int i = 0; i < _meleeAttackPoints.Count; i++)
        {
            MeleeAttackPoint map = _meleeAttackPoints[i];
            if (map != null && !map._willBeUsed && !map.Used)
            {
                Vector3 delta = map.transform.position - pos;
                if (delta.magnitude < minDist)
                {
                    minDist = delta.magnitude;
                    minMap = map;
                }
            }
        }
        return minMap;
    }

    /// <summary>
    /// Duplicates are not checked, so a point added twice appears twice in every search.
    /// </summary>
    public void AddMeleeAttackPoint(MeleeAttackPoint map)
    {
        _meleeAttackPoints.Add(map);
    }

    void OnDestroy()
    {
		_meleeAttackPoints.Clear ();
		_meleeAttackPoints = null;
	}
}

/*
 * Flee action built on Movement. OnStart searches for buried points with FindBuriedPoint(4). If
 * none are found it retries with the default search, and it stops if there are still none.
 * Otherwise it switches the actor to walking and reorders the points. OnUpdate runs the base
 * movement and succeeds once agent.IsArrived is true. The warning is stopped on pause and on end.
 */
using UnityEngine;
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("Custom")]
public class HPFlee : Movement
{
    public SharedFloat fleeTime = 10f;
    public SharedFloat closeOffset = 1f;

    public SharedBool sawPlayer;

    protected float starFleeTime;
    protected float nextCheckTime = 0f;

    protected HObject curPlayer;
    protected Actor curTarget;

    private List<Point> buried_pointList = new List<Point>();
    private Point curFleePoint;
    private int curPointIndex;
    private bool oldSide;
    private bool newSide;

    /// <summary>
    /// Holds agent.SawPlayer as it was when the task started. OnStart then clears the agent's flag,
    /// and OnPause writes this saved value back.
    /// </summary>
    bool isSawPlayer;

    public override void OnAwake()
    {
        base.OnAwake();
    }

    public override void OnReset()
    {
        base.OnReset();
        curPlayer = null;
        curTarget = null;
        agent.BuriedPointManager = null;
        buried_pointList.Clear();
    }

    public override void OnStart()
    {
        isSawPlayer = agent.SawPlayer;
        agent.SawPlayer = false;
        ///寻找脱逃点
        agent.FindBuriedPoint(4);
        /// 第一次搜不到 再扩大距离搜
        if (agent.BuriedPointManager.ListBuriedPoint.Count == 0)
        {
            agent.FindBuriedPoint();
            if (agent.BuriedPointManager.ListBuriedPoint.Count == 0)
            {
                // With no points after both searches, the task stops here and skips ChangeToWalk
                // and the point reordering.
                OnStop();
                return;
            }
        }
        agent.Actor.ChangeToWalk();

        starFleeTime = float.MaxValue;
        var ListBuriedPoint = agent.BuriedPointManager.ListBuriedPoint;
        modifyBuriedPointPositionY();
       
    }

    public override void OnEnd()
    {
        /// 停止警报
        agent.StopWarning();
        base.OnEnd();

    }
    /// <summary>
    /// 当点的位置为玩家视野可见处时过滤  
    /// </summary>
    private void modifyBuriedPointPositionY()
    {
        var unuseBuriedPointainer = agent.BuriedPointManager.ListBuriedPoint;
        int removeindex = 0;
        Point tmpBuriedPoint = null;
        List<int> buried_pointremoveList = new List<int>();
        for (int i = 0; i < unuseBuriedPointainer.Count; i++)
        {
            tmpBuriedPoint = unuseBuriedPointainer[i];
            foreach (Transform item in tmpBuriedPoint.VehiclePointList)
            {
                if (removeindex < buried_pointList.Count && i < buried_pointList[removeindex].VehiclePointList.Count && item.position.y >= buried_pointList[removeindex].VehiclePointList[i].position.y)
                {
                    item.position = new Vector3(item.position.x, buried_pointList[removeindex].VehiclePointList[i].position.y + 3f, item.position.z);
                }
            }
            // Only the first point whose first vehicle point is level with or above the actor is
            // removed. The loop breaks there, so later points are never checked. For example, with
            // y offsets of -2, 0 and 1, the second point is removed and the third is kept. Each
            // point needs at least one entry in VehiclePointList.
            Vector3 offset = tmpBuriedPoint.VehiclePointList[0].position - agent.Actor.Position;
            if (offset.y >= 0)
            {
                buried_pointremoveList.Add(i);
                break;
            }

        }
        for (int i = 0; i < buried_pointremoveList.Count; i++)
        {
            unuseBuriedPointainer.RemoveAt(buried_pointremoveList[i]);
        }
        ///将身下点放入队列尾端
        if (unuseBuriedPointainer.Count > 1)
        {
            // For example, [A, B, C] becomes [B, C, A]; a single point stays where it is.
            unuseBuriedPointainer.Add(unuseBuriedPointainer[0]);
            unuseBuriedPointainer.RemoveAt(0);

        }

    }
    public override void OnPause()
    {
        agent.SawPlayer = isSawPlayer;
        ///停止警报
        agent.StopWarning();
        base.OnPause();
    }

    public override void OnConditionalAbort(int childIndex)
    {
        OnStop();
    }

    public override TaskStatus OnUpdate()
    {
        // The base result is discarded. Success depends only on agent.IsArrived; otherwise the
        // task keeps running.
        TaskStatus status = base.OnUpdate();

        /// 停止跑路 表示完成任务
        if( agent.IsArrived )
        {
            return TaskStatus.Success;
        }

        return TaskStatus.Running;

       
    }
}

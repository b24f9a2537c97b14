/*
 * Moves the player's transform each frame through a queue of points built by StartMove: for a
 * navmesh move only the destination, otherwise the way points (for BUNKER_PATH alone) followed by
 * the bunker's cover position. Update walks toward the first point at MoveSpeed and drops it once
 * reached; when the queue is empty, Arrive turns to the cover and reports the end to the player.
 * Init must run before StartMove, since StartMove and Arrive call into the player.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Walks the player: along a bunker's route, sideways to a neighbouring bunker, or straight to a
/// point. It tells the player when the move animation starts and when the goal is reached.
/// </summary>
public class PVEMoveAgent : MonoBehaviour
{
    public enum MoveType
    {
        BUNKER,
        BUNKER_PATH,
        NAVMESH,
    }

    public enum MoveDirectionType
    {
        LEFT,
        RIGHT,
    }

    public class MoveInfo
    {
        public Bunker curBunker;
        public Vector3 destPos;
        public MoveDirectionType MoveDirection;
        public float MoveSpeed = 5f;
        public MoveType type;
        public List<WayPoint> wayPoints;
    }

    private AIPlayerBase _player;
    private Transform _cacheTransform;
    private MoveInfo _info;
    private readonly List<Vector3> _points = new List<Vector3>();
    private bool _isMoving;

    public Transform CacheTransform
    {
        get
        {
            if (_cacheTransform == null)
            {
                _cacheTransform = transform;
            }
            return _cacheTransform;
        }
    }

    public bool IsMoving
    {
        get { return _isMoving; }
    }

    public void Init(AIPlayerBase player)
    {
        _player = player;
    }

    public void StartMove(MoveInfo info)
    {
        _info = info;
        _points.Clear();
        if (info.type == MoveType.NAVMESH)
        {
            _points.Add(info.destPos);
        }
        else
        {
            // Null way points are skipped, so the route stays usable with gaps; a BUNKER move uses
            // only the cover position.
            if (info.type == MoveType.BUNKER_PATH && info.wayPoints != null)
            {
                for (int i = 0; i < info.wayPoints.Count; i++)
                {
                    if (info.wayPoints[i] != null)
                    {
                        _points.Add(info.wayPoints[i].GetPosition());
                    }
                }
            }
            if (info.curBunker != null)
            {
                _points.Add(info.curBunker.GetCoverPosition());
            }
        }
        _isMoving = true;
        // Only the sideways move to a neighbouring bunker starts a slide.
        if (info.type == MoveType.BUNKER)
        {
            _player.BeginSlide();
        }
        _player.OnStartMoveAni();
    }

    /// <summary>
    /// Ends the walk without calling Arrive, so neither OnGoEnd nor OnMoveEnd is sent.
    /// </summary>
    public void StopMove(bool stopAnimation)
    {
        _isMoving = false;
        _points.Clear();
    }

    void Update()
    {
        if (!_isMoving)
        {
            return;
        }
        // An empty queue, e.g. a bunker move with no bunker, arrives on the next frame.
        if (_points.Count == 0)
        {
            Arrive();
            return;
        }
        Vector3 pos = CacheTransform.position;
        Vector3 target = _points[0];
        float step = _info.MoveSpeed * Time.deltaTime;
        Vector3 dir = target - pos;
        // The final step snaps to the point so it never overshoots: at speed 5 and 0.02 s per
        // frame the step is 0.1, so a point 0.08 away is reached this frame.
        if (dir.magnitude <= step)
        {
            CacheTransform.position = target;
            _points.RemoveAt(0);
        }
        else
        {
            CacheTransform.position = pos + dir.normalized * step;
        }
    }

    // At the goal the player takes the bunker's cover rotation, ends the walk and stands up.
    private void Arrive()
    {
        _isMoving = false;
        // A navmesh walk keeps its rotation even when a bunker is set.
        if (_info.curBunker != null && _info.type != MoveType.NAVMESH)
        {
            CacheTransform.rotation = _info.curBunker.GetCoverRotation();
        }
        _player.OnGoEnd();
        _player.OnMoveEnd();
    }
}

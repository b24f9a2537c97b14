using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Walks a bot with its nav agent: speed from its data, pausing and going on, and placing it at
/// its spawn point.
/// </summary>
public class BotMoveAgent : MonoBehaviour
{
    [System.NonSerialized]
    public float defaultSpeed = 3.5f;

    private NavMeshAgent _nav;

    public NavMeshAgent NavAgent
    {
        get
        {
            if (_nav == null)
            {
                _nav = GetComponent<NavMeshAgent>();
                if (_nav == null)
                {
                    _nav = gameObject.AddComponent<NavMeshAgent>();
                }
            }
            return _nav;
        }
    }

    public void SetMoveSpeed(float speed)
    {
        defaultSpeed = speed;
        NavAgent.speed = speed;
    }

    // Goes on at the default speed, or at the given one when it is above zero.
    public void ContinueMove(float speed = 0f)
    {
        NavAgent.speed = speed > 0f ? speed : defaultSpeed;
    }

    public void PauseMove()
    {
        NavAgent.speed = 0f;
    }

    public void StopMove()
    {
        NavAgent.Stop(true);
    }

    public void EnableNavMesh()
    {
        NavAgent.enabled = true;
    }

    public void DisableNavMesh()
    {
        NavAgent.enabled = false;
    }

    // Puts the bot down on the ground below it.
    public void DropToSurface()
    {
        RaycastHit hit;
        if (Physics.Raycast(transform.position + new Vector3(0f, 1f, 0f), new Vector3(0f, -1f, 0f), out hit, 100f))
        {
            transform.position = hit.point;
        }
    }

    public void TranslateToSpawnPos(Transform spawnPoint)
    {
        if (spawnPoint != null)
        {
            transform.position = spawnPoint.position;
            transform.rotation = spawnPoint.rotation;
        }
    }
}

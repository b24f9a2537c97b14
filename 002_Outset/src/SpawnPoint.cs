using UnityEngine;

/// <summary>
/// Where a wave's bot appears, with the attack positions of each advance level and the points
/// and path of its patrol, route and retreat.
/// </summary>
public class SpawnPoint : MonoBehaviour
{
    public AttackPositionSet[] attackPositionSets = new AttackPositionSet[0];
    public GameObject patrolPoints;
    public GameObject routePoints;
    public GameObject retreatPoints;
    public Route path;
}

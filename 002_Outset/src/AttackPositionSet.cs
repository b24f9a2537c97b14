using UnityEngine;

/// <summary>
/// The attack positions of one advance level of a spawn point.
/// </summary>
[System.Serializable]
public class AttackPositionSet
{
    public GameObject[] attackPositions;

    // Index of the position object in this set, -1 if it is not in it.
    public int GetAttackPositionIndex(GameObject position)
    {
        return System.Array.IndexOf(attackPositions, position);
    }
}

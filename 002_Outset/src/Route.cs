using UnityEngine;

/// <summary>
/// A path of way points, e.g. the player's walk to the next bunker or a vehicle's drive; the
/// seat type says which side passengers get off.
/// </summary>
public class Route : MonoBehaviour
{
    public GameObject[] wayPoints;
    public SeatType seatType;

    public Vector3 GetStartPosition()
    {
        if (wayPoints != null && wayPoints.Length > 0 && wayPoints[0] != null)
        {
            return wayPoints[0].transform.position;
        }
        return transform.position;
    }
}

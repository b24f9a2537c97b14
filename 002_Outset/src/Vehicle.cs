using System;
using UnityEngine;

/// <summary>
/// What a vehicle carries: its seats on the left and right, the passengers in them and the
/// animation of the drive. Passengers ride until the vehicle lets them off at the end of its path.
/// </summary>
public class Vehicle : MonoBehaviour
{
    [Serializable]
    public class Seat
    {
        public GameObject seatPositionObject;
        [NonSerialized]
        public ActionController passenger;
    }

    public Seat[] LeftSeats = new Seat[0];
    public Seat[] RightSeats = new Seat[0];

    [NonSerialized]
    public Pawn Target;
    [NonSerialized]
    public SeatType SeatSide;
    [NonSerialized]
    public SpawnWaveConfig MyWave;
    [NonSerialized]
    public TaskLevel MyLevel;
    [NonSerialized]
    public VehicleItem SpawnConfig;

    protected VehicleType _vehicleType;
    protected AniAgent _aniAgent;

    public int MaxPassengerCount
    {
        get { return LeftSeats.Length + RightSeats.Length; }
    }

    protected virtual void Awake()
    {
        _aniAgent = GetComponentInChildren<AniAgent>();
    }

    // Called when the vehicle is spawned.
    public void Born()
    {
        OnBorn();
    }

    protected virtual void OnBorn()
    {
        PlayMove();
    }

    /// <summary>
    /// Seats the passenger on the vehicle's seat side (AUTO: left seats first) and carries him
    /// along.
    /// </summary>
    public virtual void LoadPassenger(ActionController passenger)
    {
        Seat seat = FreeSeat(SeatSide == SeatType.RIGHT ? RightSeats : LeftSeats);
        if (seat == null && SeatSide == SeatType.AUTO)
        {
            seat = FreeSeat(RightSeats);
        }
        if (seat == null)
        {
            return;
        }
        seat.passenger = passenger;
        if (seat.seatPositionObject != null)
        {
            passenger.transform.SetParent(seat.seatPositionObject.transform, false);
            passenger.transform.localPosition = Vector3.zero;
            passenger.transform.localRotation = Quaternion.identity;
        }
    }

    private static Seat FreeSeat(Seat[] seats)
    {
        foreach (Seat s in seats)
        {
            if (s.passenger == null)
            {
                return s;
            }
        }
        return null;
    }

    // Lets every passenger off at once.
    public virtual void PopupPassengers()
    {
        LeaveAllPassengers();
    }

    public void LeaveAllPassengers()
    {
        Leave(LeftSeats);
        Leave(RightSeats);
    }

    private void Leave(Seat[] seats)
    {
        foreach (Seat s in seats)
        {
            ActionController p = s.passenger;
            s.passenger = null;
            if (p == null)
            {
                continue;
            }
            p.transform.SetParent(null, true);
            p.gameObject.SetActive(true);
            if (p._aiAgent != null)
            {
                p._aiAgent.OnNotifyTakeOff(_vehicleType);
            }
        }
    }

    public virtual void PlayMove()
    {
        if (_aniAgent != null)
        {
            _aniAgent.Resume();
        }
    }

    public virtual void PlayPause()
    {
        if (_aniAgent != null)
        {
            _aniAgent.Pause();
        }
    }
}

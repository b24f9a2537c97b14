/*
 * Elevator vehicle that carries passengers in their Riding AI state and lets them off one seat at
 * a time. Awake tags the vehicle as an elevator, LoadPassenger switches each boarding passenger's
 * AI to Riding, and PopupPassengers starts a coroutine that releases the left seats first, then
 * the right seats. The birth, pause and move hooks have empty bodies.
 */
using System.Collections;
using System.Collections.Generic;
using Outset;
using UnityEngine;

public class Elevator : Vehicle
{
    protected override void Awake()
    {
        base.Awake();
        this._vehicleType = VehicleType.Elevator;
    }

    protected override void OnBorn()
    {
    }

    public override void LoadPassenger(ActionController passenger)
    {
        base.LoadPassenger(passenger);
        // The passenger object stays active and visible while aboard; only its AI moves into the
        // Riding state.
        passenger.AIAgent.StateMech.SetNextState(AI_STATE.Riding, false);
    }

    public override void PopupPassengers()
    {
        base.StartCoroutine(this.PopPassenger());
    }

    /// <summary>
    /// Walks every seat, left array then right, waiting 0.3 seconds after each seat whether or not
    /// it was occupied. An occupied seat has its passenger reactivated, told of the takeoff with
    /// this vehicle type and given its UI panel back, and the seat is then cleared. With 4 seats a
    /// side the release spans about 2.4 seconds.
    /// </summary>
    private IEnumerator PopPassenger()
    {
        float interval = 0.3f;
        WaitForSeconds offsetLastSec = new WaitForSeconds(interval);
        for (int i = 0; i < this.LeftSeats.Length; i++)
        {
            if (this.LeftSeats[i].passenger != null)
            {
                this.LeftSeats[i].passenger.gameObject.SetActive(true);
                this.LeftSeats[i].passenger._aiAgent.OnNotifyTakeOff(this._vehicleType);
                this.LeftSeats[i].passenger.SelfUIAgent.SetPanelEnable(true);
            }
            this.LeftSeats[i].passenger = null;
            yield return offsetLastSec;
        }
        for (int j = 0; j < this.RightSeats.Length; j++)
        {
            if (this.RightSeats[j].passenger != null)
            {
                this.RightSeats[j].passenger.gameObject.SetActive(true);
                this.RightSeats[j].passenger._aiAgent.OnNotifyTakeOff(this._vehicleType);
                this.RightSeats[j].passenger.SelfUIAgent.SetPanelEnable(true);
            }
            this.RightSeats[j].passenger = null;
            yield return offsetLastSec;
        }
        yield break;
    }

    public override void PlayPause()
    {
    }

    public override void PlayMove()
    {
    }
}

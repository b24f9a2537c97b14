/// <summary>
/// Kind of vehicle; Vehicle passes it to each passenger's AIAgent when letting them off.
/// </summary>
public enum VehicleType
{
    Truck,
    Helicopter,
    Elevator,
}

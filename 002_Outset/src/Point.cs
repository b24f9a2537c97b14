using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A hiding place a fleeing unit can run to, with the spots around it.
/// </summary>
public class Point
{
    public List<Transform> VehiclePointList = new List<Transform>();
}

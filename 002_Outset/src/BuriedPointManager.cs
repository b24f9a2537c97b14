using System.Collections.Generic;

/// <summary>
/// The hiding places a unit has found.
/// </summary>
public class BuriedPointManager
{
    public List<Point> ListBuriedPoint = new List<Point>();
}

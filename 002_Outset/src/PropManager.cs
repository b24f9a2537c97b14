/*
 * Converts between prop ids and PropType in both directions. Only Bazooka (3021) and Grenade
 * (3031) are mapped; any other input logs a message and yields None or 0.
 */
using UnityEngine;

public class PropManager : MonoBehaviour
{
	public enum PropType
	{
		None = 0,
		Bazooka = 1,
		Grenade = 2,
		Barrel = 3
	}

	public static PropType GetTypeWithId(int propId)
	{
		PropType type = PropType.None;
		switch (propId)
		{
			case 3021:
				type = PropType.Bazooka;
				break;

			case 3031:
				type = PropType.Grenade;
				break;
			default:
				break;
		}

		if (type == PropType.None)
		{
			Debug.Log(string.Format("Prop id={0} error", propId));
		}

		return type;
	}

	public static int GetIdWithType(PropType type)
	{
		int id = 0;
		switch (type)
		{
			case PropType.Bazooka:
				id = 3021;
				break;

			case PropType.Grenade:
				id = 3031;
				break;
			default:
				break;
		}

		if (id == 0)
		{
			Debug.Log(string.Format("prop type={0} error", type));
		}

		return id;
	}

}

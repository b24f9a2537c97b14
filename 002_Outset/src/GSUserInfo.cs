/*
 * A user-info type with no fields, whose constructor does nothing.
 */
using UnityEngine;  

public class GSUserInfo  
{  
	public GSUserInfo()
	{
	}
}

/*
 * Component with empty Start and Update, so attaching it adds no behaviour.
 */
using UnityEngine;

using Outset;
using FrameWork;

public class DemoStartup : MonoBehaviour
{
	void Start()
	{
		
	}

	void Update()
	{
		
	}

	
}

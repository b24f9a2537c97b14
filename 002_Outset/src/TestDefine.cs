using UnityEngine;

/// <summary>
/// Logs two error messages once at start. Update does nothing.
/// </summary>
public class TestDefine : MonoBehaviour 
{

	// Use this for initialization
	void Start () 
	{
        Debug.LogError("Debug version and V7 is false");
		Debug.LogError("we are here");
	}

	// Update is called once per frame
	void Update () {
		
	}
}

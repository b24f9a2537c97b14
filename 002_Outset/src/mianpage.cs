using UnityEngine;
using FrameWork;

/// <summary>
/// Page with no behaviour of its own beyond PageBase.
/// </summary>
public class mianpage : PageBase {

	// Use this for initialization
	void Start () {
	
	}
}

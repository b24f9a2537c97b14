using Outset;
using UnityEngine;

public class TipsUtils : MonoBehaviour {

    /// <summary>
    /// Label for the loading tip text, assigned in the inspector.
    /// </summary>
    public Label _loadingTips;

	// Use this for initialization
	void Start () {
        
	}	
}

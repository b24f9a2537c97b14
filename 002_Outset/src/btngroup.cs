/*
 * MonoBehaviour holding a fram GameObject, with Showfram and Hidefram methods that do nothing.
 */
using UnityEngine;

public class btngroup : MonoBehaviour {
	public GameObject fram;

	public void Showfram()
    {
    }
	public void Hidefram()
    {
    }
}

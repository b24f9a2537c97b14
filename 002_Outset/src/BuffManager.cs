/*
 * Records the owning Pawn in Init, then runs the global-buff setup step.
 */
using UnityEngine;
using Outset;

public class BuffManager : MonoBehaviour {
    Pawn _owner;
	public void Init(Pawn owner) {
		_owner = owner;
        InitGlobalBuffs();
	}
    void InitGlobalBuffs()
    {
    }
}

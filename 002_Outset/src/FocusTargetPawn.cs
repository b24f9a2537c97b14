/*
 * Pawn that reports itself alive whatever its hit points are.
 */
using UnityEngine;
using Outset;

public class FocusTargetPawn : Pawn
{
    public override bool IsAlived { get { return true; } }
}

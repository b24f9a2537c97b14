// Stand-in for Behavior Designer Movement's MovementUtility: only the gizmo drawing the game calls, which draws nothing headless.
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Movement
{
    public static class MovementUtility
    {
        public static void DrawLineOfSight(Transform transform, Vector3 positionOffset, float fieldOfViewAngle, float angleOffset, float viewDistance, bool usePhysics2D)
        {
        }
    }
}

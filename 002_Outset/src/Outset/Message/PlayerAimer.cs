using UnityEngine;

namespace Outset.Message
{
    /// <summary>
    /// The player shoots where the camera looks: from the camera along its view, turned by the
    /// weapon's punch.
    /// </summary>
    public class PlayerAimer : Aimer
    {
        public PlayerAimer(HWeapon weapon) : base(weapon)
        {
        }

        public override void GetShootOriginAndDirection(ref Vector3 origin, ref Vector3 direction)
        {
            PVECameraController cam = PVECameraController.Instance;
            if (cam == null || cam.Core == null)
            {
                base.GetShootOriginAndDirection(ref origin, ref direction);
                return;
            }
            Transform core = cam.Core.transform;
            origin = core.position;
            direction = Quaternion.Euler(cam.WeaponPunchAngle) * core.forward;
        }
    }
}

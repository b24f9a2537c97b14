/*
 * Shotgun variant of the sniper weapon: each trigger pull fires _bullPerShot rays, each scattered
 * around the camera aim. It then kicks the camera once and sets spread to the configured maximum.
 * Its own ray check skips KickBack, so recoil happens once per pull rather than once per pellet.
 */
using Outset;
using UnityEngine;

public class HWeapon_ShotGun : Weapon_Snipe
{
    protected override void TryToShotTheTarget()
    {

        if (OnPreFire())
        {
            OnFireStateChange();
            _isPlayShellSound = false;

            _weaponEffect.PlayShootSound();

            if (_owner._aiAgent.IsLocalPlayer)
            {
                _weaponEffect.OnFireEffect(true);
            }

            for (int i = 0; i < _bullPerShot; i++)
            {
                _brustNum = i + 1;
                OnChecktHit(IsCritShot());

            }
                        
            _shotsFired++;
            // Spread is set on every shot, with no _StartRandomNum threshold.
            RefreshCurAccuracyByShotsFired(true);
            KickBack();
            OnPostFire();
        }
    }

    protected override void KickBack()
    {
        if (!_owner._aiAgent.IsLocalPlayer)
            return;
        float baseValue = _crossAndKickInfo.up_base;
        float modifierValue = _crossAndKickInfo.up_modifier;
        float up_max = _crossAndKickInfo.up_max;
        // Kick grows linearly with _shotsFired. For example, the third shot with up_base 0.5 and
        // up_modifier 0.175 lifts by 1.025, and the total is capped at -up_max.
        float upValue = (baseValue + _shotsFired * modifierValue);
        Vector3 angle = PVECameraController.Instance.WeaponPunchAngle;

        angle.x -= upValue;

        if (angle.x < -1f * up_max)
            angle.x = -1f * up_max;
 
        PVECameraController.Instance.WeaponPunchAngle = angle;
    }

    /// <summary>
    /// Refreshes the current accuracy by shots fired.
    /// </summary>
    protected override void RefreshCurAccuracyByShotsFired(bool calculateCrosshair)
    {
        if (_crossAndKickInfo != null)
        {
            if (calculateCrosshair)
                _inAccuracy = _crossAndKickInfo.accu_max;
        }
    }

    protected override void OnRayCastHit(Vector3 origin, Vector3 direction, bool isCrit)
    {
        // Non-local pawns, or a divisor of 0, use this fixed scatter.
        float value = 0.1475f; //散布的大小
        if (_owner._aiAgent.IsLocalPlayer)
        {
            // For the local player the given direction is replaced by the camera eye angles plus
            // the current punch, so the pellets follow the recoiled view.
            direction = Quaternion.Euler(PVECameraController.Instance.EyeAngles() + PVECameraController.Instance.WeaponPunchAngle) * Vector3.forward;
            if (_crossAndKickInfo.accu_divisor != 0)
            {
                // For example, accu_divisor 200 gives a scatter of 0.05.
                value = 10f / _crossAndKickInfo.accu_divisor;
            }
        }
        direction = CalculateFireDirectionOffset(direction.normalized, value);
        Debug.DrawLine(origin, direction, Color.green);
        Debug.Log("@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@" + origin + "^^^^^^^^^^^^^^^" + direction);
        RaycastHit hitInfo;
        // Pellets reach only 100 units.
        var hitted = Physics.Raycast(origin, direction, out hitInfo, 100, (int)_layermask);
        if (hitted)
        {
            OnHit(hitInfo, origin, direction, isCrit);
            _weaponEffect.PlayEffectWhenHit(hitInfo);
        }
        else
        {
            OnMiss(hitInfo, direction * 5f);
        }
    }
}

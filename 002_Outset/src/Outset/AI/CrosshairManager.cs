/*
 * Switches the battle UI between the default ring and the sniper scope, and forwards effects to
 * whichever one is current. currCrosshair is set in Awake and changed by ChangeWeaponCrosshair,
 * ShowUseItemCrosshair and SetDefaultCrossfireEnable. DrawCrosshair and the recoil, hold-breath
 * and move calls all reach it, but ShowSinperRecoil always goes to the scope. ShowCoolDown stores
 * an end time that Update turns into the cool-down image's fill each frame, until StopCoolDown
 * clears it.
 */
using Multiple.Core.Components;
using UnityEngine;
using UnityEngine.UI;

namespace Outset.AI
{
    /// <summary>
    /// The crosshairs of the battle UI: the default ring for guns, the scope for sniper rifles
    /// while standing, the reload indicator and the item cool-down.
    /// </summary>
    public class CrosshairManager : MonoBehaviour
    {
        public Crosshair defaultCrosshair;
        public Crosshair_Snipe CS;
        public GameObject reloadIndicator;
        public Image coolDownImage;
        // Ring distance of the widest spread.
        public float maxSpread = 60f;

        /// <summary>
        /// Awake points this at defaultCrosshair; it is null when the chosen crosshair is
        /// unassigned, which every forwarding method checks.
        /// </summary>
        [System.NonSerialized]
        public Crosshair currCrosshair;

        /// <summary>
        /// The Time.time at which the cool-down ends; 0 means none is running, and Update checks
        /// that first.
        /// </summary>
        private float _coolDownEnd;
        private float _coolDownTime;

        void Awake()
        {
            currCrosshair = defaultCrosshair;
        }

        // The weapon's crosshair; a sniper rifle shows its scope only when asked to.
        public void ChangeWeaponCrosshair(HWeapon weapon, bool show)
        {
            // Both are hidden first, so with show false the switch still happens but nothing is
            // visible, and DrawCrosshair keeps moving the hidden one.
            HideAllCrosshairs();
            if (weapon != null && weapon.IsSnipeGun())
            {
                // With CS unassigned, currCrosshair becomes null and the ring calls do nothing
                // until another crosshair is chosen.
                currCrosshair = CS;
            }
            else
            {
                currCrosshair = defaultCrosshair;
            }
            if (show && currCrosshair != null)
            {
                currCrosshair.gameObject.SetActive(true);
            }
        }

        // Opens the ring by the spread (0..1).
        public void DrawCrosshair(float accuracy)
        {
            if (currCrosshair != null)
            {
                // For example, spread 0.5 with maxSpread 60 puts each ring part 30 units from the
                // centre.
                currCrosshair.SetCrosshairDistance(accuracy * maxSpread);
            }
        }

        public void HideAllCrosshairs()
        {
            if (defaultCrosshair != null)
            {
                defaultCrosshair.gameObject.SetActive(false);
            }
            if (CS != null)
            {
                CS.gameObject.SetActive(false);
            }
        }

        public void HideSniperCrosshair()
        {
            if (CS != null)
            {
                CS.gameObject.SetActive(false);
            }
        }

        public void SetDefaultCrossfireEnable(bool enable)
        {
            if (defaultCrosshair != null)
            {
                defaultCrosshair.gameObject.SetActive(enable);
                // Disabling leaves currCrosshair unchanged, so effects can still reach the hidden
                // ring.
                if (enable)
                {
                    currCrosshair = defaultCrosshair;
                }
            }
        }

        // The scope while the player stands out to shoot.
        public void ShowUseItemCrosshair(CrosshairType type)
        {
            HideAllCrosshairs();
            // Only the three sniper types take the scope, and only when CS is set; any other type
            // falls back to the default ring.
            Crosshair c = CS != null && (type == CrosshairType.ZMAIM_SINPER || type == CrosshairType.M21_SINPER || type == CrosshairType.SnipeAim) ? CS : defaultCrosshair;
            if (c != null)
            {
                c.crosshairType = type;
                c.gameObject.SetActive(true);
                currCrosshair = c;
            }
        }

        public void ShowReloadIndicator(HWeapon weapon)
        {
            if (reloadIndicator != null)
            {
                reloadIndicator.SetActive(true);
            }
        }

        public void HideReloadIndicator()
        {
            if (reloadIndicator != null)
            {
                reloadIndicator.SetActive(false);
            }
        }

        // A shot kicks the crosshair; an ammo refresh (as at the battle's start) does not.
        public void OnFireAmmo()
        {
            // The local player must already be registered in ActorManager, and recoil plays only
            // while its agent reports firing.
            if (currCrosshair != null && ActorManager.Instance.LocalPlayer.AIAgent.IsFiring)
            {
                currCrosshair.RecoilEffect();
            }
        }

        public void ShowSinperRecoil()
        {
            if (CS != null)
            {
                CS.RecoilEffect();
            }
        }

        public void ShowBx()
        {
            if (currCrosshair != null)
            {
                currCrosshair.BxEffext();
            }
        }

        public void QuitBx()
        {
            if (currCrosshair != null)
            {
                currCrosshair.QuitBX();
            }
        }

        public void ShowMoveAni(float x, float y)
        {
            if (currCrosshair != null)
            {
                currCrosshair.ShowMoveAni(x, y);
            }
        }

        public void ShowCoolDown(float time)
        {
            _coolDownTime = time;
            // For example, time 2 at Time.time 10 ends at 12; at 11.5, Update sets the fill to 0.5
            // / 2 = 0.25.
            _coolDownEnd = Time.time + time;
            if (coolDownImage != null)
            {
                coolDownImage.gameObject.SetActive(true);
                coolDownImage.fillAmount = 1f;
            }
        }

        public void StopCoolDown()
        {
            _coolDownEnd = 0f;
            if (coolDownImage != null)
            {
                coolDownImage.gameObject.SetActive(false);
            }
        }

        void Update()
        {
            if (_coolDownEnd <= 0f || coolDownImage == null)
            {
                return;
            }
            float left = _coolDownEnd - Time.time;
            // Once the end passes, the image is hidden and the end is cleared; a time of 0 ends on
            // the next Update.
            if (left <= 0f)
            {
                StopCoolDown();
                return;
            }
            coolDownImage.fillAmount = _coolDownTime > 0 ? left / _coolDownTime : 0f;
        }
    }
}

/*
 * Keeps one direction marker per enemy Pawn as a child of the damage-from indicator canvas. Add
 * creates a marker hidden, and Remove destroys it. ShowDirect looks only at sniper-type enemies.
 * It hides the marker when the enemy is within half the camera's field of view from the gun line;
 * otherwise it shows the marker and spins it on Z by the gap between the player's yaw and the
 * enemy's bearing. Awake reads PVEUIManager and the local player's master weapon, so both must
 * already exist when this component wakes.
 */
using System;
using System.Collections.Generic;
using Outset;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pairs an Image with a start value. The froms array starts with eight null slots.
/// </summary>
public class DamageFrom
{
    public Image image;
    public float start;
}


public class DamageFromIndicator : MonoBehaviour
{
    protected RectTransform _canvasTransform;
    /// <summary>
    /// Keyed by enemy; Dictionary.Add throws if the same Pawn is added twice.
    /// </summary>
    Dictionary<Pawn, GameObject> _DamageFromIndicator = new Dictionary<Pawn, GameObject>();
    public GameObject indicateDirection;
    private const float Constant_DisplayDuration = 1f;
    public DamageFrom[] froms = new DamageFrom[8];

    private HWeapon playerWeapon;
    void Awake()
    {
        _canvasTransform = PVEUIManager.Instance.indicator.damageFromIndicator.GetComponent<RectTransform>();
        // Hide and ShowDirect fetch the weapon again when this is null, but RotateIconDirect does
        // not.
        playerWeapon = Outset.ActorManager.Instance.LocalPlayer._aiAgent._weaponManager.MasterWeapon;

    }

    public void Add(Pawn enemy)
    {
        GameObject UItem = GameObject.Instantiate(indicateDirection);
        // Passing false keeps the prefab's local layout values instead of its world position.
        UItem.transform.SetParent(_canvasTransform, false);
        _DamageFromIndicator.Add(enemy, UItem);
        // Markers start hidden until ShowDirect finds the enemy out of view.
        UItem.gameObject.SetActive(false);
    }

    void Update()
    {
        if (ActorManager.Instance.LocalPlayer != null)
        {
                // Runs every frame only while a local player exists.
                Hide();
        }
    }

    private void Hide()
    {
        var enumerator = _DamageFromIndicator.GetEnumerator();
        while (enumerator.MoveNext())
        {
            KeyValuePair<Pawn, GameObject> pair = enumerator.Current;
            // Only sniper-type enemies are checked; markers for other enemies are left as they
            // are.
            if (pair.Key.AIAgent.AcOwner.Type == SPawnType.Sniper)
            {
                if (playerWeapon == null)
                { playerWeapon = Outset.ActorManager.Instance.LocalPlayer._aiAgent._weaponManager.MasterWeapon; }

                Vector3 m_cross = playerWeapon.Direction;//枪线↓
                Vector3 Buttledir1 = pair.Key.gameObject.transform.position - playerWeapon.Origin;
                // With a field of view of 60 the limit is 30 degrees, so an enemy 20 degrees off
                // the gun line counts as on screen.
                float a12 = Vector3.Angle(m_cross, Buttledir1);
                if (a12 <= Camera.main.fieldOfView / 2)
                {
                    HideAll(pair.Key);
                }
            }
        }
    }

    public void RotateIconDirect()
    {
        var enumerator = _DamageFromIndicator.GetEnumerator();
        while (enumerator.MoveNext())
        {
            KeyValuePair<Pawn, GameObject> pair = enumerator.Current;
            Vector3 a1;
            // The yaw of LookRotation from the player to the enemy is the enemy's bearing. The
            // marker's Z angle is the player's yaw minus that bearing.
            Quaternion quater = Quaternion.LookRotation(pair.Key.gameObject.transform.position - ActorManager.Instance.LocalPlayer.transform.position);
            a1 = quater.eulerAngles;


            Vector3 TestLocal = ActorManager.Instance.LocalPlayer.transform.eulerAngles;
            if (a1.y > 360)
            {
                a1.y = a1.y - 360;
            }
            if (a1.y < 0)
            {
                a1.y = a1.y + 360;
            }
            if (TestLocal.y>360)
            {
                TestLocal.y = TestLocal.y - 360;
            }
            if (TestLocal.y<0)
            {
                TestLocal.y = TestLocal.y + 360;
            }

            Vector3 m_cross = playerWeapon.Direction;//枪线↓
            Vector3 Buttledir1 = pair.Key.gameObject.transform.position - playerWeapon.Origin;
            Vector3 crossNor = m_cross.normalized;
            // The sign of the Z angle flips by whether the gun line points higher than the enemy.
            // For example, with player yaw 90 and bearing 30 the Z angle is -60 if the gun points
            // higher, and 60 otherwise.
            if (crossNor.y > Buttledir1.normalized.y)
            {
                pair.Value.gameObject.transform.eulerAngles = new Vector3(0, 0, -(TestLocal.y - a1.y));
            }
            else
            {
                pair.Value.gameObject.transform.eulerAngles = new Vector3(0, 0, (TestLocal.y - a1.y));
            }
        }
    }

    private void Show(Pawn enemy)
    {
        // An enemy with no marker is ignored.
        if (_DamageFromIndicator.ContainsKey(enemy))
        {
            GameObject UItem;
            _DamageFromIndicator.TryGetValue(enemy, out UItem);
            UItem.gameObject.SetActive(true);
        }
    }

    private void ShowColor()
    {
        var enumerator = _DamageFromIndicator.GetEnumerator();
        while (enumerator.MoveNext())
        {
        }
    }

    /// <summary>
    /// 方向指示器
    /// </summary>
    public void ShowDirect()
    {
        var enumerator = _DamageFromIndicator.GetEnumerator();
        while (enumerator.MoveNext())
        {
            KeyValuePair<Pawn, GameObject> pair = enumerator.Current;
            if(pair.Key.AIAgent.AcOwner.Type == SPawnType.Sniper)
            {
                if (playerWeapon == null)
                {
                    playerWeapon = Outset.ActorManager.Instance.LocalPlayer._aiAgent._weaponManager.MasterWeapon;
                }
                Vector3 a1;
                Quaternion quater = Quaternion.LookRotation(pair.Key.gameObject.transform.position - ActorManager.Instance.LocalPlayer.transform.position);
                a1 = quater.eulerAngles;


                Vector3 TestLocal = ActorManager.Instance.LocalPlayer.transform.eulerAngles;
               
                Vector3 m_cross = playerWeapon.Direction;//枪线↓
                Vector3 Buttledir1 = pair.Key.gameObject.transform.position - playerWeapon.Origin;
                float a12 = Vector3.Angle(m_cross, Buttledir1);
                if (a12 <= Camera.main.fieldOfView / 2)
                {
                    HideAll(pair.Key);
                }
                else
                {
                    Show(pair.Key);
                    float son;
                    Vector3 facing = pair.Key.gameObject.transform.position - ActorManager.Instance.LocalPlayer.transform.position;
                    son = facing.magnitude;
                    // The marker prefab needs a child named from0Icon; Transform.Find returns null
                    // otherwise, and the next lines then throw.
                    Transform ICON = pair.Value.transform.Find("from0Icon");
                    Vector3 crossNor = m_cross.normalized;
                    // When the gun line points above the enemy, the arrow is turned 180 degrees
                    // and placed 360 below the centre; otherwise it points up, 360 above.
                    if (crossNor.y > Buttledir1.normalized.y)
                    {

                        ICON.localEulerAngles = new Vector3(0, 0, 180);
                        ICON.localPosition = new Vector3(0, -360, 0);
                        pair.Value.gameObject.transform.eulerAngles = new Vector3(0, 0, -(TestLocal.y - a1.y));

                    }
                    else
                    {
                        ICON.localEulerAngles = new Vector3(0, 0, 0);
                        ICON.localPosition = new Vector3(0, 360, 0);
                        pair.Value.gameObject.transform.eulerAngles = new Vector3(0, 0, (TestLocal.y - a1.y));
                    }
                }

            }
           
        }
    }

    private void ShowRotaBtn()
    {
        List<Pawn> Alive = Pawn.AlivedPawns;
        if(Alive.Count>0)
        {
            Vector3 a1;
            Quaternion quater = Quaternion.LookRotation(Alive[0].gameObject.transform.position - ActorManager.Instance.LocalPlayer.transform.position);
            a1 = quater.eulerAngles;


            Vector3 TestLocal = ActorManager.Instance.LocalPlayer.transform.eulerAngles;
            if (a1.y > 360)
            {
                a1.y = a1.y - 360;
            }
            if (a1.y < 0)
            {
                a1.y = a1.y + 360;
            }
            if (TestLocal.y > 360)
            {
                TestLocal.y = TestLocal.y - 360;
            }
            if (TestLocal.y < 0)
            {
                TestLocal.y = TestLocal.y + 360;
            }
            // a2 is the player's yaw minus the bearing to the first alive pawn. A value below -180
            // gets 360 added (-200 becomes 160), and any other negative value becomes positive
            // (-50 becomes 50).
            float a2 = TestLocal.y - a1.y;
            if (a2 < 0)
            {
                if (a2 < -180)
                {
                    a2 += 360;
                }
                else
                {
                    a2 = Mathf.Abs(a2);
                }
            }
        }
       
    }

    public void HideAll(Pawn enemy)
    {
    }
    /// <summary>
    /// Destroys the marker and drops the entry; an unknown enemy is ignored. Calling it while one
    /// of the loops above is enumerating the dictionary would invalidate that enumerator.
    /// </summary>
    public void Remove(Pawn enemy)
    {
        if (_DamageFromIndicator.ContainsKey(enemy))
        {
            Destroy(_DamageFromIndicator[enemy]);
            _DamageFromIndicator.Remove(enemy);
        }
    }
}

/*
 * Set damage, and call InitWithWeaponBulletInfo before GetHurtInfo if body and distance scaling
 * are wanted; without bullet info GetHurtInfo returns damage unchanged.
 */
using Outset;
using UnityEngine;

/// <summary>
/// Damage of a weapon's bullet: the base damage scaled by the body part hit (critical scales for
/// a critical shot) and weakened with distance between the bullet's min and max hurt range.
/// </summary>
public class AttackInfo
{
    public float damage;
    public float crit;
    private WeaponBulletInfo _info;

    public void InitWithWeaponBulletInfo(WeaponBulletInfo info)
    {
        _info = info;
    }

    public float GetHurtInfo(float distance, BodyType bodyType, bool isCrit)
    {
        if (_info == null)
        {
            return damage;
        }
        float scale;
        switch (bodyType)
        {
            case BodyType.Head:
                scale = isCrit ? _info.head_scale_crit : _info.head_scale;
                break;
            case BodyType.Chest:
                scale = isCrit ? _info.chest_scale_crit : _info.chest_scale;
                break;
            case BodyType.Limb:
                scale = isCrit ? _info.limb_scale_crit : _info.limb_scale;
                break;
            case BodyType.Shield:
                scale = isCrit ? _info.shield_scale_crit : _info.shield_scale;
                break;
            case BodyType.None:
                scale = isCrit ? _info.chunk_scale_crit : _info.chrunk_scale;
                break;
            default:
                scale = isCrit ? _info.widget_scale_crit : _info.widget_scale;
                break;
        }
        // A zero or negative scale from the data counts as 1, so an unset column leaves the damage
        // unscaled.
        if (scale <= 0f)
        {
            scale = 1f;
        }
        float range = 1f;
        // Falloff applies only when max is above min and the distance passes min; e.g. min 10, max
        // 30, distance 20 and atten 0.5 give t 0.5 and range 0.75.
        if (_info.max_hurt_range > _info.min_hurt_range && distance > _info.min_hurt_range)
        {
            float t = Mathf.Clamp((distance - _info.min_hurt_range) / (_info.max_hurt_range - _info.min_hurt_range), 0f, 1f);
            range = 1f - t * _info.range_atten_factor;
        }
        // An attenuation factor above 1 can drive range below zero; Max keeps the damage at zero
        // or more.
        return damage * scale * Mathf.Max(0f, range);
    }
}

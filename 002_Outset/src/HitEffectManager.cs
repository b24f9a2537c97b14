/*
 * Keeps a scene-wide lookup from surface type name to an impact effect prefab and a bullet hole
 * prefab. The lookup is filled in Awake from the inspector-set EffectConfigs and reached through
 * the static Instance accessor. PlayEffect picks both prefabs by the tag string, falls back to the
 * Other entry when the tag is unknown, and spawns whichever of the two is non-null at the hit
 * point.
 */
using UnityEngine;
using System.Collections.Generic;

public class HitEffectManager : MonoBehaviour
{
    public enum HitEffectType
    {
        None,
        Stone,
        Metal,
        Other
    }

    [System.Serializable]
    public class HitEffectConfig
    {
        public HitEffectType EffectType;
        public GameObject EffectPrefab;
        public GameObject HolePrefab;
    }

    public HitEffectConfig[] EffectConfigs;

    private static HitEffectManager mgr;

    Dictionary<string, GameObject> hitEffectDic;
    Dictionary<string, GameObject> holeEffectDic;

    void Awake()
    {
        mgr = this;
        hitEffectDic = new Dictionary<string, GameObject>();
        holeEffectDic = new Dictionary<string, GameObject>();
        for (int i = 0; i < EffectConfigs.Length; i++)
        {
            // Keys are the enum names, so tags must read exactly "Stone", "Metal" and so on. Two
            // configs with the same EffectType make Add throw.
            hitEffectDic.Add(EffectConfigs[i].EffectType.ToString(),EffectConfigs[i].EffectPrefab);
            holeEffectDic.Add(EffectConfigs[i].EffectType.ToString(), EffectConfigs[i].HolePrefab);
        }
    }

    public static HitEffectManager Instance()
    {
        // Returns null until some HitEffectManager has run Awake.
        return mgr;
    }

    public void PlayEffect(string tag,Vector3 pos,Quaternion quat,bool isLoop=false)
    {
        GameObject effectpre = null;
        GameObject holepre = null;


        if (hitEffectDic.ContainsKey(tag))
        {
            effectpre = hitEffectDic[tag];
            holepre = holeEffectDic[tag];
        }
        else
        {
            if (hitEffectDic.ContainsKey(HitEffectType.Other.ToString()))
            {
                effectpre = hitEffectDic[HitEffectType.Other.ToString()];
                holepre = holeEffectDic[HitEffectType.Other.ToString()];
            }
        }

        if (effectpre != null)
        {
            GameObject.Instantiate(effectpre, pos, quat);
        }
        if (holepre != null)
        {
            GameObject.Instantiate(holepre, pos, quat);
        }
    }
}

using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Asset holding a list of serializable per-configuration light settings, each with defaults set on
/// its fields.
/// </summary>
public class SceneLightSet : ScriptableObject
{
    [Serializable]
    public class SceneLightDetail
    {
        public float agonyTint = 1f;
        public string cfgName = string.Empty;
        public Color colorMix;
        public float colorMixBlend = -0.4f;
        public float colorScale = 1f;
        public float Intensity = 0.5f;
    }
    public List<SceneLightSet.SceneLightDetail> _details;
}

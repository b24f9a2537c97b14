using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shield-break parts of the boss HUD panel, driven by BossBattleInforUIAgent.
/// </summary>
public class BossPanel : MonoBehaviour
{
    public Text BreakTimeText;
    public GameObject BreakShieldLight;
    public GameObject Loricae;
    public ParticleSystem Particle;
}

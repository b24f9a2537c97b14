using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The hold-breath icon of the battle UI: when a hold ends it cools down, its fill showing the
/// progress; while cooling the breath cannot be held.
/// </summary>
public class HeartChanged : MonoBehaviour
{
    public static HeartChanged Instance { get; private set; }

    public GameObject Heart;
    public Image ProcessImage;
    public float cdTime = 5f;
    public bool isInCD;

    private float _cdStart;
    private bool _wasHolding;

    void Awake()
    {
        Instance = this;
    }

    private void StartCD()
    {
        isInCD = true;
        _cdStart = Time.unscaledTime;
        if (ProcessImage != null)
        {
            ProcessImage.fillAmount = 0f;
        }
    }

    void Update()
    {
        bool holding = HeartCD.Instance != null && HeartCD.Instance.isInHeartCd;
        if (_wasHolding && !holding)
        {
            StartCD();
        }
        _wasHolding = holding;
        if (!isInCD)
        {
            return;
        }
        float t = cdTime > 0 ? (Time.unscaledTime - _cdStart) / cdTime : 1f;
        if (ProcessImage != null)
        {
            ProcessImage.fillAmount = Mathf.Clamp(t, 0f, 1f);
        }
        if (t >= 1f)
        {
            isInCD = false;
        }
    }
}

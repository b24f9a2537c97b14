using UnityEngine;

/// <summary>
/// A way point a bot attacks from, usually at a bunker. A bot first books it (WillBeUsed) while
/// it walks there, then holds it (Used) until it leaves; Clear drops both.
/// </summary>
public class AIAttackPosition : WayPoint
{
    public Bunker bunker;
    public EHiddenPoseType hidePoseType;
    public bool IsSpecialPos;

    [System.NonSerialized]
    public bool _willBeUsed;
    [System.NonSerialized]
    public GameObject WillUsedObj;
    [System.NonSerialized]
    public bool Used;

    public bool WillBeUsed
    {
        get { return _willBeUsed; }
        set { _willBeUsed = value; }
    }

    protected virtual void Awake()
    {
        if (bunker == null)
        {
            bunker = GetComponentInParent<Bunker>();
        }
    }

    public void Use(ActionController user)
    {
        Used = true;
        _willBeUsed = false;
        WillUsedObj = user != null ? user.gameObject : null;
    }

    public void UnUse()
    {
        Used = false;
    }

    public void Clear()
    {
        Used = false;
        _willBeUsed = false;
        WillUsedObj = null;
    }
}

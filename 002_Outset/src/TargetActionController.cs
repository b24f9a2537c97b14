/*
 * Target that falls and removes itself. After standTime seconds (8 by default), or on any hit, it
 * cross-fades to Base.Down and destroys its GameObject 0.2 seconds later. The flag keeps the timed
 * fall to a single call.
 */
using UnityEngine;

public class TargetActionController : ActionController
{
    private float startTime;
    private bool flag = false;
    public float standTime = 8;

    private Animator animator;
    // Use this for initialization
    void Start()
    {
        startTime = Time.time;
        animator = transform.GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Time.time - startTime >= standTime && !flag)
        {
            flag = true;
            PlayDown();
        }

    }

    public override void OnHit(Pawn targ, float damage, Vector3 hitPoint, Vector3 hitDir, Outset.BodyType type = Outset.BodyType.None, GameObject hitPart = null, bool isCrit = false)
    {
        PlayDown();
        // Only the first four arguments are passed on, so the base receives the default body type,
        // hit part and crit values.
        base.OnHit(targ, damage, hitPoint, hitDir);
    }

    private void PlayDown()
    {
        animator.CrossFade("Base.Down", 0.1f);
        Invoke("DestorySelf", 0.2f);
    }

    private void DestorySelf()
    {
        Destroy(this.gameObject);
    }
}

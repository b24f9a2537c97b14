/*
 * A Pawn that ignores the passed ActorData and builds its own with 10 hit points, or
 * _defaultHitPoint truncated when that is non-zero. Each hit costs one point whatever the damage;
 * at death it runs OnDead and the SpiderController's KillSelf.
 */
using UnityEngine;

public class ExPawn : Pawn
{
    public override void InitWithData(ActorData data)
    {
        ConfigData = new ActorData();
        ConfigData.hp = 10;
        if (_defaultHitPoint != 0f)
        {
            ConfigData.hp = (int)_defaultHitPoint;
        }
        LoadData();
    }

    public void OnAttack()
    {
    }

    public override void OnHit(Pawn targ, float damage, Vector3 hitPoint, Vector3 hitDir, Outset.BodyType type = Outset.BodyType.None, GameObject hitPart = null, bool isCrit = false)
    {
        if (ConfigData != null)
        {
            HPChange(-1.0f);
            if (!IsAlived)
            {
                OnDead();
                //蜘蛛死亡 删除掉
                gameObject.GetComponent<SpiderController>().KillSelf();
            }
        }

        
    }

}

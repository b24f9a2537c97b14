/*
 * A pawn that ignores damage amounts: every hit takes one hit point, and the one-shot _onDie
 * callback fires when it dies.
 */
using UnityEngine;
using Outset;

public class BallPawn : Pawn {
    #region Type
    public delegate void DieEvent();
    #endregion

    public DieEvent _onDie;

    public override void InitWithData(ActorData data) {
        // The passed data is ignored. Hit points are 10 unless _defaultHitPoint is nonzero, in
        // which case it is truncated to int, e.g. 3.9 gives 3.
        ConfigData = new ActorData();
        ConfigData.hp = 10;
        if (_defaultHitPoint != 0) {
            ConfigData.hp = (int)_defaultHitPoint;
        }
        LoadData();
    }

    public override void OnHit(Pawn targ, float damage, Vector3 hitPoint, Vector3 hitDir, BodyType type = BodyType.None, GameObject hitPart = null, bool isCrit = false) {
        if (ConfigData != null) {
            // The damage argument is not used, so a 10 hp ball dies on its tenth hit whatever each
            // hit deals.
            HPChange(-1f);
            if (!IsAlived) {
                OnDead();
                // The callback is cleared after it is invoked, so it fires once. Without a
                // callback OnDead still runs, but BallController.KillSelf is not called.
                if (_onDie != null) {
                    gameObject.GetComponent<BallController>().KillSelf();
                    _onDie.Invoke();
                    _onDie = null;
                }
            }
        }
    }
}

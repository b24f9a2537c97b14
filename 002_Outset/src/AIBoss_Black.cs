/*
 * Boss agent whose death ends the fight: after the base death handling it stops enemy spawning and
 * kills every pawn still on the alive list, except in Challenge mode.
 */
using UnityEngine;
using System.Collections.Generic;
using Outset;

public class AIBoss_Black : BotAgent
{
    

    #region UnityMessage------------------------------------------------------------
    public AIBoss_Black()
        : base()
    {
        
    }
    #endregion

    #region CustomMethod------------------------------------------------------------
    public override void OnDie(bool isSuicide = false)
    {
        base.OnDie(isSuicide);
        MakeAllBotsDie();
    }

    private void MakeAllBotsDie()
    {
        if (GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.Challenge)
            return;

        TaskLevel.Instance.StopSpawnEnemy();

        List<Pawn> tmpAlivedAIPlayer = Pawn.AlivedPawns;
        // The loop always takes index 0 and stops only on an empty list, so each killSelf must
        // take its pawn out of Pawn.AlivedPawns.
        while (tmpAlivedAIPlayer.Count > 0)
        {
            tmpAlivedAIPlayer[0].killSelf();
        }
    }
    
    #endregion
}

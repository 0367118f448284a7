/*
 * Before the next hero is chosen after one dies, the AngelEye boss stage manager checks for game
 * over.
 */
using UnityEngine;
using Assets.Scripts.Battle.Controller.ActorPackage;

public class AngelEyeBossActorManager : ActorManager {
    public override Hero GetNextCanHero(Hero DieHero)
    {
        (StageManager.instance as AngelEyeBossBattleStageManager).CheckGameOverStatus(DieHero);
        return base.GetNextCanHero(DieHero);
    }
}

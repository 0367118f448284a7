/*
 * On start, buff id 9999 removes the actor's bad buffs and 9998 removes its good buffs. Every id
 * then runs base.OnStart(true).
 */
using UnityEngine;
using Assets.Scripts.Battle.Controller.ActorPackage;
using Assets.Scripts.Battle.Controller.Flow;
using Assets.Scripts.Battle.View.Effect;

public class Buff_999 : Buff {
    public override void OnStart(bool buffText = true) {
        if(buffData.id == 9999) {
            actor.model.RemoveActorBadBuff();
        }
        else if(buffData.id == 9998) {
            actor.model.RemoveActorGoodBuff();
        }
        base.OnStart(true);
    }
}

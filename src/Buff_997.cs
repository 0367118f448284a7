/*
 * Makes the actor invincible for the two listed buff ids while the buff lasts, and clears it on
 * destroy. Every id starts through base.OnStart with false.
 */
using UnityEngine;
using Assets.Scripts.Battle.Controller.ActorPackage;
using Assets.Scripts.Battle.Controller.Flow;
using Assets.Scripts.Battle.View.Effect;

/// <summary>
/// 回合开始debuff
/// </summary>
public class Buff_997 : Buff
{
    public override void OnStart(bool buffText = true)
    {
        if (buffData.id == 9995 || buffData.id == 9990)
        {
            actor.model.SetInvincible(true);
        }
        base.OnStart(false);
    }

    public override void OnDestroy()
    {
        if (buffData.id == 9995 || buffData.id == 9990)
        {
            actor.model.SetInvincible(false);
        }
        base.OnDestroy();
    }
}

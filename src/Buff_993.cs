/*
 * Seals the actor for as long as the buff lasts. Seal is set on start and cleared on destroy, and
 * both calls are logged with the buff id, name and actor.
 */
using UnityEngine;
using Assets.Scripts.Battle.Controller.ActorPackage;
using Assets.Scripts.Battle.Controller.Flow;
using Assets.Scripts.Battle.View.Effect;

/// <summary>
/// 封印类型 不能使用技能
/// </summary>
public class Buff_993 : Buff
{
    public override void OnStart(bool buffText = true)
    {
        Debug.Log(string.Format("Buff_OnStart:ID={0},Name={1},Actor={2}", buffData.id, buffData.name, actor));
        actor.model.SetSeal(true);
        base.OnStart(true);
    }

    public override void OnDestroy()
    {
        Debug.Log(string.Format("Buff_OnDestroy:ID={0},Name={1},Actor={2}", buffData.id, buffData.name, actor));
        actor.model.SetSeal(false);
        base.OnDestroy();
    }

}

/*
 * Plays the buff text over the player's hero's head and starts the rank buff UI on the battle
 * view. The view must be an InfiniteBattleView, and base.OnStart is not called.
 */
using UnityEngine;
using Assets.Scripts.Battle.Controller.ActorPackage;
using Assets.Scripts.Battle.Controller.Flow;
using Assets.Scripts.Battle.View.Effect;

/// <summary>
/// 无限副本使用
/// </summary>
public class Buff_995 : Buff
{
    public override void OnStart(bool buffText = true)
    {
        Hero useHero = ActorManager.instance.GetUseHero();
        //播放Buff特效
        HurtTextManager.Instance.PlayBuffText(useHero.GetActorView().GetBuffRootHead(), buffData.battleUI);
        ((InfiniteBattleView)BattleView.instance).StartRankBuffUI();
    }
}

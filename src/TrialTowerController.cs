/*
 * Routes battle notifications to the hero currently in use in a Trial Tower battle. It reads the
 * event type from e.ToString() and from the type of the sender. It ignores every notification once
 * the game has ended or while isActivation is false, and ReInstance sets that flag to false. Roll
 * requests, joystick movement and gesture taps are turned into hero actions, and hero changes go
 * to ChangeHero. When a HeroModel reports an HP or SP change, every rival icon on the Trial Tower
 * UI is refreshed.
 */
using Assets.Scripts.Battle;
using Assets.Scripts.Battle.Event;
using Assets.Scripts.Battle.View;
using UnityEngine;
using Assets.Scripts.Battle.Model;
using Assets.Scripts.Battle.Controller.ActorPackage;
using Assets.Scripts.Battle.Controller;
using Assets.Scripts.Battle.View.Effect;

public class TrialTowerController : Assets.Scripts.Battle.Controller.BattleController
{
    public bool isActivation;

    /// <summary>
    /// Claims the static controller instance only if it is empty, and always leaves the controller
    /// inactive until isActivation is set.
    /// </summary>
    public void ReInstance()
    {
        if (BattleController.instance == null)
            BattleController.instance = this;
        isActivation = false;
    }

    public override void OnNotification(object sender, System.EventArgs e)
    {
        if (StageManager.instance != null && StageManager.instance.isEndGame)
            return;

        if (!isActivation)
        {
            return;
        }
        string eventName = e.ToString();
        // NormalEventArgs2 events are checked first. Apart from RollButtonDown, they are passed
        // straight to the current hero, and only if one exists.
        if (e is NormalEventArgs2)
        {
            Hero useHero = ActorManager.instance.GetUseHero();
            //若是twoDown進來
            if (eventName == NormalEventArgs2.Action.RollButtonDown.ToString())
            {
                if (useHero == null)
                    return;
                if (moveHit != null)//moveHit 為攝機打出來的落地點
                {
                    //帶入移動的位置參數
                    useHero.OnNotification(sender, NormalEventArgs.GetInstance(NormalEventArgs.Action.Roll, moveHit));
                }
                else//或者是不帶入
                    useHero.OnNotification(sender, NormalEventArgs.GetInstance(NormalEventArgs.Action.Roll));
            }
            else if (useHero != null)
                useHero.OnNotification(sender, e);
        }
        else if (eventName == NormalEventArgs.Action.ChangeHero.ToString())
        {
            // The new hero is taken from model[1] of the event, and the hero currently in use is
            // passed along as the one being replaced.
            var hero = (e as NormalEventArgs).model[1] as Hero;
            var oldHero = ActorManager.instance.GetUseHero();
            ChangeHero(hero, oldHero);
        }
        else if (eventName == NormalEventArgs.Action.Ult.ToString())
        {
            //目前改由直接呼叫方法
            Hero hero = ActorManager.instance.GetUseHero();
            hero.OnNotification(sender, e);
        }
        else if (eventName == NormalEventArgs.Action.ChangeControlType.ToString())
        {
            Hero useHero = ActorManager.instance.GetUseHero();
            int type = ChangeContorlType();
            // Only a switch into joystick mode needs cleanup: the hero drops its attack target,
            // goes idle and the tap-to-move marker is hidden.
            if (type == (int)OutSideData.ControllerType.Joystick)
            { //摇桿模式
                //移除選定英雄
                useHero.RemoveAttackTarget();
                //切換Idle
                useHero.OnNotification(sender, NormalEventArgs.GetInstance(NormalEventArgs.Action.Idle));
                EffectManager.Instance.ShowMovePoint(false);
            }
        }
        else if (eventName == NormalEventArgs.Action.JoystickMove.ToString())
        {
            //有搖桿
            Vector2 joystickMove = (Vector2)((NormalEventArgs)e).model[1];
            Hero useHero = ActorManager.instance.GetUseHero();
            if (useHero == null) return;

            // A null result means the joystick input gives no move, so no command is sent.
            Vector3? movePosition = GetJoystickMove(joystickMove, useHero);

            if (movePosition != null)
            {
                // Moves are sent only to an active hero, turning the joystick input into the same
                // FingerDown action that a tap produces.
                if (useHero.gameObject.activeSelf)
                    useHero.OnNotification(sender, NormalEventArgs.GetInstance(NormalEventArgs.Action.FingerDown, movePosition));
            }
        }
        else if (eventName == NormalEventArgs.Action.JoystickMoveEnd.ToString())
        {
            Hero useHero = ActorManager.instance.GetUseHero();
            if (useHero == null) return;

            useHero.OnNotification(sender, NormalEventArgs.GetInstance(NormalEventArgs.Action.JoystickMoveEnd));
        }
        else if (sender is GestureManager)
        {
            // Gesture events carry a world position in model[1]. FingerDown also shows the move
            // marker there, and DoubleDown is passed on without a marker.
            Vector3 vec = (Vector3)((NormalEventArgs)e).model[1];
            if (eventName == NormalEventArgs.Action.FingerDown.ToString())
            {
                var useHero = ActorManager.instance.GetUseHero();
                useHero.OnNotification(this, NormalEventArgs.GetInstance(NormalEventArgs.Action.FingerDown, vec));
                EffectManager.Instance.PlayMovePointAt(vec);
            }
            else if (eventName == NormalEventArgs.Action.DoubleDown.ToString())
            {
                var useHero = ActorManager.instance.GetUseHero();
                useHero.OnNotification(this, NormalEventArgs.GetInstance(NormalEventArgs.Action.DoubleDown, vec));
            }
        }
        else if (sender is HeroModel)
        {
            HeroModel model = sender as HeroModel;
            //資訊更新
            if (eventName == MvEventArgs.Action.HpCahnge.ToString() ||
              eventName == MvEventArgs.Action.SpChange.ToString())
            {
                // Both HP and SP changes refresh the same rival icons.
                UpdateDefHeroHpSp(model);
            }
        }
    }

    //更新在下方與狀態列的防守方的勇士血量
    private void UpdateDefHeroHpSp(HeroModel model)
    {
        var heroUI = (BattleView.instance as TrialTowerBattleView).trialTowerBattleViewTop.revalIcons;
        // Each rival icon gets every model update; HeroIcon.UpdateHpSp receives the model and acts
        // on it.
        foreach (var hero in heroUI)
        {
            hero.UpdateHpSp(model);
        }
    }
}

/*
 * Routes battle input events to heroes in the AngelEye boss fight and drops all input once the
 * stage has ended or while isActivation is false. NormalEventArgs2 events go to the hero in use,
 * and the roll button becomes a Roll event that carries moveHit when it has a value. Every other
 * event is matched by comparing e.ToString() with action names: hero change, ultimate, friend
 * ultimate, control-type toggle, joystick move and move end, and taps from GestureManager.
 */
using UnityEngine;
using Assets.Scripts.Battle.Controller.ActorPackage;
using Assets.Scripts.Battle.Event;
using System;
using Assets.Scripts.Battle.View.Effect;

public class AngelEyeBossBattleController : Assets.Scripts.Battle.Controller.BattleController
{
    /// <summary>
    /// Starts false, so OnNotification drops every event until it is set; ReInstance puts it back
    /// to false.
    /// </summary>
    public bool isActivation = false;

    /// <summary>
    /// Claims the shared instance only if none is set yet, and turns input handling off.
    /// </summary>
    public void ReInstance()
    {
        if (instance == null)
            instance = this;

        isActivation = false;
    }

    public override void OnNotification(object sender, EventArgs e)
    {
        if (StageManager.instance != null && StageManager.instance.isEndGame)
            return;

        if (!isActivation)
            return;

        // Events are dispatched by their string form, so each branch compares against an action's
        // ToString().
        string action = e.ToString();
        if (e is NormalEventArgs2)
        {
            Hero useHero = ActorManager.instance.GetUseHero();
            if (action == NormalEventArgs2.Action.RollButtonDown.ToString())
            {
                if (useHero == null) return;
                if (moveHit.HasValue)
                    useHero.OnNotification(sender, NormalEventArgs.GetInstance(NormalEventArgs.Action.Roll, moveHit));
                else
                    useHero.OnNotification(sender, NormalEventArgs.GetInstance(NormalEventArgs.Action.Roll));
            }
            else if (useHero != null)
                useHero.OnNotification(sender, e);
        }
        else if (action == NormalEventArgs.Action.ChangeHero.ToString())
        {
            // model[1] holds the hero to switch to; the current hero is read before ChangeHero
            // replaces it.
            Hero newHero = ((NormalEventArgs)e).model[1] as Hero;
            Hero oldHero = ActorManager.instance.GetUseHero();
            ChangeHero(newHero, oldHero);   //換人
        }
        else if (action == NormalEventArgs.Action.Ult.ToString())
        {
            Hero hero = ActorManager.instance.GetUseHero();
            hero.OnNotification(sender, e);
        }
        else if (action == NormalEventArgs.Action.FriendUlt.ToString())
        {
            Hero assistHero = ActorManager.instance.GetFriend();
            if (assistHero != null)
            {
                assistHero.OnNotification(sender, e);
            }
        }
        else if (action == NormalEventArgs.Action.ChangeControlType.ToString())
        {
            Hero hero = ActorManager.instance.GetUseHero();
            // On type 0 the hero drops its attack target, goes idle, and the move marker is
            // hidden.
            int type = ChangeContorlType();
            if (type == 0)
            {
                hero.RemoveAttackTarget();
                hero.OnNotification(sender, NormalEventArgs.GetInstance(NormalEventArgs.Action.Idle));
                EffectManager.Instance.ShowMovePoint(false);
            }
        }
        else if (action == NormalEventArgs.Action.JoystickMove.ToString())
        {
            Vector2 dir = (Vector2)((NormalEventArgs)e).model[1];
            Hero hero = ActorManager.instance.GetUseHero();
            if (hero == null) return;
            // Nothing is sent when no target point comes back or the hero's object is inactive.
            Vector3? target = GetJoystickMove(dir, hero);
            if (target.HasValue && hero.gameObject.activeSelf)
            {
                hero.OnNotification(sender, NormalEventArgs.GetInstance(NormalEventArgs.Action.FingerDown, target));
            }
        }
        else if (action == NormalEventArgs.Action.JoystickMoveEnd.ToString())
        {
            Hero hero = ActorManager.instance.GetUseHero();
            if (hero == null) return;
            hero.OnNotification(sender, NormalEventArgs.GetInstance(NormalEventArgs.Action.JoystickMoveEnd));
        }
        else if (sender is GestureManager)
        {
            // Only GestureManager events that matched no earlier action name reach here, and
            // model[1] is cast to the tap position.
            Vector3 target = (Vector3)((NormalEventArgs)e).model[1];

            if (action == NormalEventArgs.Action.FingerDown.ToString())
            {
                Hero hero = ActorManager.instance.GetUseHero();
                hero.OnNotification(this, NormalEventArgs.GetInstance(NormalEventArgs.Action.FingerDown, target));
                // A single tap moves the hero and also shows the move marker at that spot; a
                // double tap only notifies the hero.
                EffectManager.Instance.PlayMovePointAt(target);
            }
            else if (action == NormalEventArgs.Action.DoubleDown.ToString())
            {
                Hero hero = ActorManager.instance.GetUseHero();
                hero.OnNotification(this, NormalEventArgs.GetInstance(NormalEventArgs.Action.DoubleDown, target));
            }
        }
    }
}

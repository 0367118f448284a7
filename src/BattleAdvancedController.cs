/*
 * Routes battle input notifications to the hero currently in use during an advanced battle.
 * Nothing is routed once the stage manager reports the game has ended. Until isActivation is set,
 * only ChangeHero requests during the two change-hero steps get through. When active, roll,
 * joystick and gesture inputs become hero notifications, and the Boss_BattleStar stage also
 * handles hero switching, ultimates and control-type changes. Actions are matched by comparing the
 * event's ToString() with the enum member's name.
 */
using System;

using UnityEngine;

using Assets.Scripts.Battle.Controller;
using Assets.Scripts.Battle.Controller.ActorPackage;
using Assets.Scripts.Battle.Event;
using Assets.Scripts.Battle.View.Effect;
using Assets.Scripts.Battle.Model;


public class BattleAdvancedController : BattleController
{
  
    private BattleAdvancedStageManager stageManager;

    public bool isActivation;

    /// <summary>
    /// Claims the shared controller instance only if none is set, and blocks input again by
    /// clearing isActivation.
    /// </summary>
    public void ReInstance()
    {
        if (instance == null)
            instance = this;

        isActivation = false;
    }


    public void SetStageManager(BattleAdvancedStageManager _stageManager)
    {
        this.stageManager = _stageManager;
    }

    /// <summary>
    /// notification dispatcher
    /// </summary>
    public override void OnNotification(object sender, EventArgs e)
    {
	
        if (StageManager.instance!=null && StageManager.instance.isEndGame)
        {
            return;
        }
        // StageManager.instance must be a BattleAdvancedStageManager for this cast; the stage read
        // here also gates the Boss_BattleStar block at the end.
        BattleAdvancedProcess.battleAdvancedStage nowState = ((BattleAdvancedStageManager)StageManager.instance).AdvancedEvent.Now;
        
		
		  if (!isActivation)
        {
            if (nowState == BattleAdvancedProcess.battleAdvancedStage.Step2_ChangeHero
                || nowState == BattleAdvancedProcess.battleAdvancedStage.Step3_ChangeHero)
                SpecialController(e);

            return;
        }


        string action = e.ToString();
        // battle view notify battle core and then reviced here

        if (e is NormalEventArgs2)
        {
            Hero hero = ActorManager.instance.GetUseHero();

            if (action == NormalEventArgs2.Action.RollButtonDown.ToString())
            {
               
                if (hero == null)
                    return;

                // When a moveHit point is set the roll carries it as its target; otherwise the
                // roll is sent with no point.
                if (moveHit != null)
                {
                    hero.OnNotification(sender, NormalEventArgs.GetInstance(
                        NormalEventArgs.Action.Roll,
                        moveHit));
                } 
                else 
                {
                    hero.OnNotification(sender, NormalEventArgs.GetInstance(
                        NormalEventArgs.Action.Roll));
                }
            }
            else
            {
                // Other NormalEventArgs2 actions go to the hero; they are dropped when no hero is in use.
                if (hero == null)
                    return;

                hero.OnNotification(sender, e);
            }
           
            return;
        }

        if (action == NormalEventArgs.Action.JoystickMove.ToString())
        {
            // model[1] carries the stick offset as a Vector2; GetJoystickMove turns it into a
            // world position, and a null result or an inactive hero means nothing is sent.
            Vector2 vector = (Vector2)((NormalEventArgs)e).model[1];
            Hero hero = ActorManager.instance.GetUseHero();

            if (hero == null)
                return;    

            // 回傳世界座標
            Vector3? newMoveHit = GetJoystickMove(vector, hero);

            if (newMoveHit!=null && hero.gameObject.activeSelf)
                hero.OnNotification(sender, NormalEventArgs.GetInstance(
                    NormalEventArgs.Action.FingerDown,
                    newMoveHit));

        }
        else if (action == NormalEventArgs.Action.JoystickMoveEnd.ToString())
        {
            Hero hero = ActorManager.instance.GetUseHero();

            if (hero == null)
                return;

            hero.OnNotification(sender, NormalEventArgs.GetInstance(
                    NormalEventArgs.Action.JoystickMoveEnd));
        }
        else if (sender is GestureManager)
        {
            // Gesture events carry a world point in model[1]; they are re-sent to the hero with
            // this controller as sender rather than the gesture manager.
            Vector3 direction = (Vector3)((NormalEventArgs)e).model[1];

            if (action == NormalEventArgs.Action.FingerDown.ToString())
            {
                Hero hero = ActorManager.instance.GetUseHero();

                hero.OnNotification(this, NormalEventArgs.GetInstance(
                    NormalEventArgs.Action.FingerDown, direction));

                EffectManager.Instance.PlayMovePointAt(direction);
            }
            else if (action == NormalEventArgs.Action.DoubleDown.ToString())
            {
                Hero hero = ActorManager.instance.GetUseHero();

                hero.OnNotification(this, NormalEventArgs.GetInstance(
                        NormalEventArgs.Action.DoubleDown, direction));
            }
        }


        
        // Reached after the input branches above unless they returned, so joystick and gesture
        // events also pass through here but match none of these actions.
        if (nowState == BattleAdvancedProcess.battleAdvancedStage.Boss_BattleStar)
        {
            if (action == NormalEventArgs.Action.ChangeHero.ToString())
            {
                Hero changeHero = ((NormalEventArgs)e).model[1] as Hero;
                Hero oldHero = ActorManager.instance.GetUseHero();

                ChangeHero(changeHero, oldHero);
            }
            else if (action == NormalEventArgs.Action.Ult.ToString())
            {
                Hero hero = ActorManager.instance.GetUseHero();

                hero.OnNotification(sender, e);
            }
            else if (action == NormalEventArgs.Action.ChangeControlType.ToString())
            {
                Hero hero = ActorManager.instance.GetUseHero();

                // Switching into Auto drops the current target, idles the hero and hides the move
                // marker, so no manual move stays in effect; switching to any other type needs no
                // extra step here.
                int controlType = ChangeContorlType();
                if (controlType == (int)OutSideData.ControllerType.Auto)
                {
                    hero.RemoveAttackTarget();
                    hero.OnNotification(sender, NormalEventArgs.GetInstance(NormalEventArgs.Action.Idle));
                    EffectManager.Instance.ShowMovePoint(false);
                }
            }
        }

    }
    /// <summary>
    /// Used only while input is blocked, and accepts nothing but ChangeHero, whose model[1] holds
    /// the hero to switch to.
    /// </summary>
    private void SpecialController(EventArgs e)
    {
        string action = e.ToString();

        if (action == NormalEventArgs.Action.ChangeHero.ToString())
        {
            Hero changeHero = ((NormalEventArgs)e).model[1] as Hero;
            Hero oldHero = ActorManager.instance.GetUseHero();

            ChangeHero(changeHero, oldHero);
        }
    }
    
}

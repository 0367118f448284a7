/*
 * Controls the cooperative battle by forwarding input to the locally controlled hero and stepping
 * a flow state machine. initFSM builds one state object per StateID by reflection. Update advances
 * the machine every frame. OnNotification routes hero input events first and passes any other
 * event to the current state.
 */
using System;

using Assets.Scripts.Battle.Controller;
using Assets.Scripts.Battle.Controller.ActorPackage;
using Assets.Scripts.Battle.Controller.FSM;
using Assets.Scripts.Battle.Event;
using Assets.Scripts.CoBattle.Controller.Flow.FSM;
using Assets.Scripts.CoBattle.View;
using UnityEngine;
using Assets.Scripts.Battle.View.Effect;

namespace Assets.Scripts.CoBattle.Controller
{
    public class CoBattleController : BattleController
    {
		/// <summary>
        /// 运行状态
        /// </summary>
        public FSMSystem<CoBattleController> fsm;

        public static new CoBattleController GetInstance()
        {
            return (CoBattleController)instance;
        }

        public override void initFSM()
        {
			// Each StateID member name must match a class in the Flow.FSM namespace with a
			// constructor taking this controller and an int. If a name has no class, GetType
			// returns null and CreateInstance throws. For example, StateID.OverState maps to the
			// OverState class.
			System.Reflection.Assembly asm = System.Reflection.Assembly.GetExecutingAssembly();
			Array stateNames = Enum.GetValues(typeof(StateID));
			fsm = new FSMSystem<CoBattleController>();
			foreach (object stateName in stateNames)
			{
				Type stateType = asm.GetType("Assets.Scripts.CoBattle.Controller.Flow.FSM." + Enum.GetName(typeof(StateID), stateName));
				fsm.AddState((FSMState<CoBattleController>)Activator.CreateInstance(stateType, this, (int)stateName));
			}

            fsm.IsDebug = true;
            fsm.Start();
        }

        public void Update()
        {
            if (fsm != null)
            {
                fsm.Update();
            }
        }

        /// <summary>
        /// Returns a revived hero to its initial state and restores the mode buttons. The camera
        /// follows it again only when it is the locally controlled hero.
        /// </summary>
        public void ReLive(Hero hero)
        {
            if (ActorManager.instance.GetUseHero() == hero)
            {
                CameraManager.instance.EnableMoving(hero);
            }
            hero.ToInitState();
            hero.notify(NormalEventArgs.GetInstance(NormalEventArgs.Action.SetReLive));
            ActorManager.instance.UpdateHeroIcon();
            BattleView.instance.modeUI.SetButtonShow(true);
        }

        /// <summary>
        /// Events are matched by comparing e.ToString() with the action name, so every branch
        /// relies on that string form.
        /// </summary>
        public override void OnNotification(object sender, EventArgs e)
        {
            string eventName = e.ToString();
            
            // Every NormalEventArgs2 event goes to the local hero; it is ignored when no hero is
            // set.
            if (e is NormalEventArgs2)
            {
                Hero hero = ActorManager.instance.GetUseHero();
                if (eventName == NormalEventArgs2.Action.RollButtonDown.ToString())
                {
                    if (hero == null)
                        return;
                    // moveHit holds the last joystick hit point, so a roll made while the stick is
                    // held carries that direction.
                    if (moveHit != null)
                        hero.OnNotification(sender, NormalEventArgs.GetInstance(NormalEventArgs.Action.Roll, moveHit.Value));
                    else
                        hero.OnNotification(sender, NormalEventArgs.GetInstance(NormalEventArgs.Action.Roll));
                }
				else if (hero != null)
				{
					hero.OnNotification(sender, e);
				}
			}
            else if (eventName == NormalEventArgs.Action.JoystickMove.ToString())
            {
                // Index 1 of the event model must hold a Vector2, the stick's normalized
                // direction.
                Vector2 normalized = (Vector2)((NormalEventArgs)e).model[1];

                var hero = ActorManager.instance.GetUseHero();
                if (hero == null)
                    return;

                moveHit = GetJoystickMove(normalized, hero);
                if (moveHit != null && hero.gameObject.activeSelf)
                {
                    // The cursor hit is kept even for an inactive hero, but a move is sent only
                    // while its object is active.
                    hero.OnNotification(sender, NormalEventArgs.GetInstance(NormalEventArgs.Action.FingerDown, moveHit.Value));
                }
            }
            else if (eventName == NormalEventArgs.Action.JoystickMoveEnd.ToString())
            {
                // Clears the stored direction before the hero check, so a later roll has no
                // direction even if no hero is set.
                moveHit = null;
                var hero = ActorManager.instance.GetUseHero();
                if (hero == null)
                    return;
                hero.OnNotification(sender, e);
            }
            else if (eventName == NormalEventArgs.Action.ConfirmAlive.ToString())
            {
                var hero = ActorManager.instance.GetUseHero();
                ReLive(hero);
            }
            else if (eventName == NormalEventArgs.Action.ChangeControlType.ToString())
            {
                Hero hero = ActorManager.instance.GetUseHero();
                int rv = ChangeContorlType();
                // A zero result from ChangeContorlType makes the hero drop its target, go idle and
                // hide the move marker.
                if (rv == 0)
                {
                    hero.RemoveAttackTarget();
                    hero.OnNotification(sender, NormalEventArgs.GetInstance(NormalEventArgs.Action.Idle));
                    EffectManager.Instance.ShowMovePoint(false);
                }
            }
            else if (eventName == NormalEventArgs.Action.ShowExitGame.ToString())
            {
                Debug.Log("showexitgame");
            }
            else if (eventName == NormalEventArgs.Action.ConfirmExit.ToString())
            {
                Debug.Log("exit");
            }
            else if (fsm != null)
            {
                fsm.OnNotification(sender, e);
            }
        }
    }
}

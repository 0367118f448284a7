/*
 * State holding the checks and commands that apply whatever the actor's current state is. Update
 * drops an attack target that has died, is moving vertically or is inactive, and sends a dead
 * actor to Die. OnNotification maps event names to transitions built in the constructor. Event
 * data travels through SetMessage on these shared Transition objects.
 */
using UnityEngine;
using Assets.Scripts.Battle.Controller.FSM;
using Assets.Scripts.Battle.Event;
using Assets.Scripts.Battle.Model;
using Assets.Scripts.Battle.View.ActorPackage;
using Assets.Scripts.Battle.Controller.ActorPackage.FSM;
using System;

namespace Assets.Scripts.Battle.Controller.ActorPackage.FSM
{
    public class AnyState:ActorFSMState
    {
        /// <summary>
        /// Transition objects are built once and reused, so SetMessage overwrites the previous
        /// message on each use.
        /// </summary>
        Transition toDead, toUlt, toFever, toUseSpeciallSkill, toFriendUlt, toChangeIn, toChangeOut, toIdle, toPause, toBreak, toIce, toIdleNoDo;
        public AnyState(Actor lbc, int state) : base(lbc, state) 
        {
            toDead = new Transition(StateId.Die);
            toUlt = new Transition(StateId.Ulting);
            toChangeIn = new Transition(StateId.ChangeIn);
            toChangeOut = new Transition(StateId.ChangeOut);
            toIdle = new Transition(StateId.Idle);
            toPause = new Transition(StateId.Pause);
            toFriendUlt = new Transition(StateId.FriendUlt);
            toUseSpeciallSkill = new Transition(StateId.UseSpeciallSkill);
            toFever = new Transition(StateId.FeverSkill);
            toBreak = new Transition(StateId.Break);
            toIce = new Transition(StateId.Ice);
            toIdleNoDo = new Transition(StateId.IdleNoDo);
        }
        public override void OnEnter(FSMState<Actor> preState, object message = null)
        {
           
        }
        public override void OnExit()
        {
           
        }
        public override void Update()
        {
            if (actor.GetAttackTarget() != null)
            {
                var target = actor.GetAttackTarget();
                if (target.IsDie()  || target.isYMove || !target.gameObject.activeSelf)
                {
                    actor.RemoveAttackTarget();
                }
            }
            // The state check keeps Die from being entered again on every frame while the actor
            // stays dead.
            if (actor.IsDie() && actor.GetCurrentStateId() != StateId.Die)
            {
                actor.PerformTransition(toDead);
            }
            else if (actor.IsBreak() && actor.GetCurrentStateId() != StateId.Break)
            {
            }
            
        }
        public override void OnNotification(object sender, EventArgs e)
        {
            string tryMessage = e.ToString();

            if (tryMessage == NormalEventArgs.Action.TapTarget.ToString())
            {
                // model[1] must be a boxed int for this unboxing cast, and the same holds for
                // ultID below.
                int id = (int)((NormalEventArgs)e).model[1];
                actor.SetAttackTarget(id);
            }
            else if (tryMessage == NormalEventArgs.Action.DoubleDown.ToString())
            {
                var direction = (Vector3)((NormalEventArgs)e).model[1];
                // A double tap becomes a Roll event with the same direction, sent back through the
                // FSM rather than transitioning directly.
                actor.fsm.OnNotification(this, NormalEventArgs.GetInstance(NormalEventArgs.Action.Roll, direction));
            }
            else if (tryMessage == NormalEventArgs.Action.Ult.ToString())
            {
                int ultID = (int)((NormalEventArgs)e).model[1];
                // The second message value is true only for ultimate 0 in the listed battle types;
                // every other ultimate or battle type sends false.
                if (ultID == 0) 
                {
                    if(BattleModel.instance.battleType == CommonBattleType.Battle || BattleModel.instance.battleType == CommonBattleType.InfiniteBattle ||
                        BattleModel.instance.battleType==CommonBattleType.BattleTutorial || BattleModel.instance.battleType == CommonBattleType.AngelEyeBossBattle || BattleModel.instance.battleType == CommonBattleType.LeaguePVEBattle ||
                        BattleModel.instance.battleType == CommonBattleType.BattleAdvanced)
                    {
                        toUlt.SetMessage(ultID, true);
                        actor.PerformTransition(toUlt);
                    }
                    else
                    {
                        toUlt.SetMessage(ultID, false);
                        actor.PerformTransition(toUlt);
                    }
                }
                else
                {
                    toUlt.SetMessage(ultID, false);
                    actor.PerformTransition(toUlt);
                }
                
            }
            else if (tryMessage == NormalEventArgs.Action.FriendUlt.ToString())
            {
                actor.PerformTransition(toFriendUlt);
            }
            else if (tryMessage == NormalEventArgs.Action.ChangeIn.ToString())
            {
                // ChangeIn and ChangeOut pass the whole event model on as the transition message.
                toChangeIn.SetMessage(((NormalEventArgs)e).model);
                actor.PerformTransition(toChangeIn);
            }
            else if (tryMessage == NormalEventArgs.Action.ChangeOut.ToString())
            {
                toChangeOut.SetMessage(((NormalEventArgs)e).model);
                actor.PerformTransition(toChangeOut);
            }
            else if (tryMessage == NormalEventArgs.Action.Cross.ToString())
            {
                actor.PerformTransition(toIdle);
            }
            else if (tryMessage == NormalEventArgs.Action.Pause.ToString())
            {
                actor.PerformTransition(toPause);
            }
            else if (tryMessage == NormalEventArgs.Action.Ice.ToString())
            {
                actor.PerformTransition(toIce);
            }
            else if (tryMessage == NormalEventArgs.Action.IdleNoDo.ToString())
            {
                actor.PerformTransition(toIdleNoDo);
            }

        }
    }
}

/*
 * AI attack state that moves into range and then attacks. The message is an object array whose
 * index 1 is the 1-based attack number, used both for the range type and for the animator state
 * name.
 */
using UnityEngine;
using System;
using Assets.Scripts.Battle.Controller.FSM;
using Assets.Scripts.Battle.Controller.ActorPackage.FSM;
using Assets.Scripts.Battle.Event;
using Assets.Scripts.Battle.Model;
using Assets.Scripts.Battle.View.ActorPackage;

namespace Assets.Scripts.Battle.Controller.ActorPackage.FSM
{
    public class AiAttackState : AttackBaseState
    {
        public AiAttackState(Actor lbc, int state) : base(lbc, state) 
        {
            checkRayTime = 1f;
        }
        public override void OnEnter(FSMState<Actor> preState, object message = null)
        {
            object[] tempData = (object[])message;
            var target = actor.GetAttackTarget();
            var atkIndex = Convert.ToInt32(tempData[1]);

            range = actorView.ShowRange(actorView.GetAttRangeType(atkIndex));
            // The callback plays the attack animation with a zero-based index, one below the
            // attack number.
            aiFindAtk.Run(range, target, () => { actorView.PlayNoramlAtk(atkIndex - 1); });
        }

        /// <summary>
        /// Refuses without a target, or when the animator has no state named Att0 followed by the
        /// number (attack 2 looks up Att02, attack 12 looks up Att012). It also refuses when the
        /// target's collider is outside the range; a null range skips that check.
        /// </summary>
        public override bool CanChange(int id, object message)
        {
            Actor taget = actor.GetAttackTarget();
            if (taget == null)
            {
                return false;
            }
            object[] tempData = (object[])message;
            var atkIndex = Convert.ToInt32(tempData[1]);
            var tryStateName = "Att0" + atkIndex;
            if (!actorView.HasState(tryStateName))
            {
                return false;
            }

            FindRange checkRange = actorView.GetRange(actorView.GetAttRangeType(atkIndex));
            if (checkRange != null && !checkRange.IsInRange(taget.GetActorView().GetColider()))
            {
                return false;
            }
            return base.CanChange(id,message);
        }

        public override void Update()
        {
            UpdateRaycast();
            // The state returns to idle once FindRunAndAtk reports true.
            if (aiFindAtk.FindRunAndAtk())
            {
                ToIdle();
            }
        }       
        
    }
}

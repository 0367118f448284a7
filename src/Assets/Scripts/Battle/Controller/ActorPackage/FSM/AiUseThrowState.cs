/*
 * On entry shows the range for attack type 1 and resets atkStep. Update does nothing, so the state
 * leaves only through a Hurt notification or a transition requested elsewhere.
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
    public class AiUseThrowState :ActorFSMState
    {
        int atkStep;
        FindRange range;
        Hero hero;
        public AiUseThrowState(Actor lbc,int state) : base(lbc, state) 
        {
            // hero is null when the actor is not a Hero.
            hero=actor as Hero;
        }
        public override void OnEnter(FSMState<Actor> preState, object message = null)
        {
            range = actorView.ShowRange(actorView.GetAttRangeType(1));
            atkStep = 0;
        }        
        public override void Update()
        {            
        }        
        public override void OnNotification(object sender, EventArgs e)
        {
            string tryMessage = e.ToString();
            if (tryMessage == NormalEventArgs.Action.Hurt.ToString())
            {
                ToHurt(((NormalEventArgs)e).model);
            }
        }
    }
}

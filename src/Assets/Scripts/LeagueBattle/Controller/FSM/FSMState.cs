/*
 * Base class for league battle states. Each state holds its owning LeagueBattleControl and a
 * StateID. FSMSystem checks CanChange, then calls OnExit and OnEnter around a transition, Update
 * each frame, and OnNotification for events. The public preState field lets a state set where
 * ReturnPreState goes; when it is null, the system's last state is used instead.
 */
using System;
using Assets.Scripts.LeagueBattle;

namespace Assets.Scripts.LeagueBattle.Controller.FSM
{
    public abstract class FSMState
    {
        public LeagueBattleControl lbc;
        public FSMState preState = null;
        protected StateID stateID;
        public FSMState(LeagueBattleControl lbc, StateID state)
        {
            this.lbc = lbc;
            stateID = state;
        }

        public StateID ID { get { return stateID; } }  

        public abstract void Update();
        
        /// <summary>
        /// 取得轉換，進入下個狀態
        /// </summary>
        public StateID GetOutputState(Transition trans){
            // The target comes straight from the transition, with no mapping per state.
            return trans.stateId;
        }

        public virtual void OnEnter(FSMState preState, object message = null)
        {
        }

        public virtual bool CanChange(StateID id)
        {
            return true;
        }

        public virtual void OnExit()
        {
        }

        public virtual void OnNotification(object sender, EventArgs e)
        {

        }
    }
}

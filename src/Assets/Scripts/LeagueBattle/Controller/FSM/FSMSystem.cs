using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

namespace Assets.Scripts.LeagueBattle.Controller.FSM
{
    /// <summary>
    /// Finite state machine for the guild battle map. The first state added becomes the starting
    /// state.
    /// </summary>
    public class FSMSystem
    {
        public bool IsDebug = true;
        /// <summary>
        /// 狀態集合
        /// </summary>
        private List<FSMState> states;
        /// <summary>
        /// 目前狀態ID
        /// </summary>
        private StateID currentStateID;
        public StateID CurrentStateID { get { return currentStateID; } }
        /// <summary>
        /// 目前狀態
        /// </summary>
        private FSMState currentState;
        public FSMState CurrentState { get { return currentState; } }
        /// <summary>
        /// 上一個狀態
        /// </summary>
        private FSMState preState;

        private FSMState anyState;

        public FSMSystem()
        {
            states = new List<FSMState>();
        }

        #region MonoBehavari
        /// <summary>
        /// Requires at least one added state; an empty FSM throws here.
        /// </summary>
        public void Update()
        {
            currentState.Update();
            if (anyState != null)
                anyState.Update();
        }

        /// <summary>
        /// AnyState sees each notification before the current state does.
        /// </summary>
        public void OnNotification(object sender, EventArgs e)
        {
            if (anyState != null)
                anyState.OnNotification(sender, e);
            currentState.OnNotification(sender, e);
        }
        #endregion MonoBehavari

        public FSMState GetState(StateID state)
        {
            return states.FirstOrDefault(x => x.ID == state);
        }

        /// <summary>
        /// Adds the State to the FSM
        /// </summary>
        public void AddState(FSMState s)
        {
            /*
             * We check to see if the State that is been added
             * already exist in the FSM or if it is a Null value.
             * We can no allow Null States to be added or else we will
             * have Errors. We also need to make sure that there are not
             * two State that are of the same type, no reason to have two 
             * types of the same state. Each State is unique
             */
            if (s == null)
            {
                Debug.LogError("FSM ERROR: Null reference is not allowed");
                return;
            }
            // The first state added becomes current without entering; OnEnter waits for Start.
            if (states.Count == 0)
            {
                states.Add(s);
                currentState = s;
                currentStateID = s.ID;
                return;
            }
            // Duplicate IDs are logged and ignored, so GetState and transitions always find a
            // single match.
            foreach (FSMState state in states)
            {
                if (state.ID == s.ID)
                {
                    Debug.LogError("FSM ERROR: Impossible to add state " + s.ID + " because state has already been added");
                    return;
                }
            }
            states.Add(s);
        }

        public void DeleteState(StateID id)
        {
            foreach (FSMState state in states)
            {
                if (state.ID == id)
                {
                    // Returning right after Remove avoids changing the list while the foreach is
                    // still reading it.
                    states.Remove(state);
                    return;
                }
            }
            Debug.LogError("FSM ERROR: Impossible to delete state " + id + ". It was not on the list of states");
        }

        /// <summary>
        /// Call after every state is added: AnyState is looked up only here, so one added later is
        /// never used.
        /// </summary>
        public void Start()
        {
            anyState = states.FirstOrDefault(x => x is AnyState);
            currentState.OnEnter(null);
        }

        /// <summary>
        /// 回到上個操作場景
        /// </summary>
        public void ReturnPreState()
        {
            if(currentState.preState != null)
                PerformTransition(new Transition(currentState.preState.ID));
            else if(preState != null)
                PerformTransition(new Transition(preState.ID));
        }

        /// <summary>
        /// Changes the current state to the new state by doing a Transition
        /// </summary>
        public bool PerformTransition(Transition trans)
        {
            // preState is recorded before the loop, so it changes even when no state has the
            // target ID, while currentState stays the same.
            if (!currentState.CanChange(trans.stateId))
                return false;
            //Get the output state for that transition
            StateID id = currentState.GetOutputState(trans);
            preState = currentState;
            currentStateID = id;

            //update the currentStateID and currentState		
            foreach (FSMState state in states)
            {
                if (state.ID == currentStateID)
                {
                    //Do the post processing of the state before setting the new one
                    currentState.OnExit();
                    // AnyState exits and re-enters on every transition, getting the same message
                    // as the new state.
                    if (anyState != null) anyState.OnExit();
                    //Change the CurrentState
                    currentState = state;
                    if (IsDebug)
                    {
                        Debug.Log("上一個狀態" + preState);
                        Debug.Log("目前狀態" + currentState);
                    }
                    if (anyState != null) anyState.OnEnter(preState, trans.GetMessage());
                    currentState.OnEnter(preState, trans.GetMessage());
                    break;
                }
            }
            // Also returns true when the target ID is not registered.
            return true;
        }
    }
}

/*
 * Runs a generic finite state machine. States are registered with AddState, and the first one
 * added becomes the current state. Start must then be called to pick up the optional AnyState and
 * to enter that first state. The owner forwards Update, FixedUpdate and notifications each frame,
 * and they reach both the current state and the AnyState. PerformTransition finds the target by id
 * and lets it veto the change. It then runs exit hooks on the old state and the AnyState, and
 * enter hooks on the AnyState and the new state, passing along the previous state and the message.
 */
using Assets.Scripts.Battle.Controller.Flow;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
namespace Assets.Scripts.Battle.Controller.FSM
{
    /// <summary>
    /// 实现FSM的基本功能
    /// </summary>
    public class FSMSystem<T>
    {
        /// <summary>
        /// Registered states, kept unique by stateID through AddState. Every lookup is a linear
        /// scan of this list.
        /// </summary>
        private List<FSMState<T>> states;
        public FSMState<T> currentState;
       
        /// <summary>
        /// The state most recently left by PerformTransition, used by ReturnPreState as a fallback.
        /// It stays null until the first transition.
        /// </summary>
        private FSMState<T> preState;
        /// <summary>
        /// Set by Start. Besides the current state, this state also gets every Update, FixedUpdate
        /// and notification, and its OnExit/OnEnter run on every transition.
        /// </summary>
        public FSMState<T> anyState;
        public bool IsDebug = false;
        public float id;

        /// <summary>
        /// Only gates the current state's Update. FixedUpdate and the AnyState keep running while
        /// it is false.
        /// </summary>
        public bool isUpdate = true;
        public FSMSystem()
        {
            states = new List<FSMState<T>>();
        }

        /// <summary>
        /// 设置当前状态 并且设置为update为false
        /// </summary>
        public void SetCurrentStateNoUpdaste(int state)
        {
            // Switches state without running OnExit or OnEnter. An unknown id makes currentState
            // null, because GetState returns null when nothing matches.
            currentState = GetState(state);
            isUpdate = false;
        }

        /// <summary>
        /// 此method必须与<see cref="Controller.FSMController.fSMService</see>.Update...配合才有效果
        /// </summary>
        public void Update()
        {
            // Cleared by SetCurrentStateNoUpdaste and set again by the next PerformTransition.
            if (isUpdate)
            {
                currentState.Update();
            }

            // Runs even when the current state is paused, so global checks such as battle-over
            // detection keep going.
            if (anyState != null) { anyState.Update(); }
        }
        /// <summary>
        /// 此method必须与<see cref="Controller.FSMController.fSMService</see>.FixedUpdate...配合才有效果
        /// </summary>
        public void FixedUpdate()
        {
            currentState.FixedUpdate();
            if (anyState != null) { anyState.FixedUpdate(); }
        }

        public void OnNotification(object sender, EventArgs e)
        {
            // The AnyState sees each notification before the current state does.
            if (anyState != null)
            {
                anyState.OnNotification(sender, e);
            }
            currentState.OnNotification(sender, e);
        }

        public FSMState<T> GetState(int state)
        {
            // Returns the first state with a matching id, or null if there is none.
            return states.FirstOrDefault(x => x.stateID == state);
        }

        /// <summary>
        /// 增加State
        /// </summary>
        public void AddState(FSMState<T> s)
        {
            if (s == null)
            {
                Debug.LogError("FSM ERROR: Null reference is not allowed");
            }
            // First State inserted is also the Initial state,
            //   the state the machine is in when the simulation begins

            if (states.Count == 0)
            {
                // The first registered state becomes the initial current state. Start enters it
                // later.
                states.Add(s);
                currentState = s;
                return;
            }


            // Add the state to the List if it's not inside it
            foreach (FSMState<T> state in states)
            {
                // Ids must be unique. A second state with the same id is logged and not added.
                if (state.stateID == s.stateID)
                {
                    Debug.LogError("FSM ERROR: Impossible to add state " + s.stateID +
                                   " because state has already been added");
                    return;
                }
            }
            states.Add(s);
        }

        /// <summary>
        /// 移除State
        /// </summary>
        public void DeleteState(int id)
        {
            foreach (FSMState<T> state in states)
            {
                if (state.stateID == id)
                {
                    // Removing from the list inside the foreach is only possible because the
                    // method returns right away, before the enumerator moves on.
                    states.Remove(state);
                    return;
                }
            }
            Debug.LogError("FSM ERROR: Impossible to delete state " + id + ". It was not on the list of states");
        }

        public void Start()
        {
            // The AnyState is found by the exact runtime type name, not by id. It must therefore
            // already be added before Start, and it also stays in the states list.
            anyState = states.FirstOrDefault(x => x.GetType().Name == "AnyState");
            // The initial state is entered with no previous state and no message.
            currentState.OnEnter(null, null);
        }


        public void ReturnPreState()
        {
            // A previous state stored on the state itself wins over the machine's record of the
            // last state left.
            if (currentState.preState != null)
            {
                PerformTransition(new Transition(currentState.preState.stateID));
            }
            else
            {
                PerformTransition(new Transition(preState.stateID));
            }
        }

        /// <summary>
        /// 执行跳转
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>

        public bool PerformTransition(int id, params object[] message)
        {
            // Set before the lookup. A vetoed transition, or one to an unknown id, still turns the
            // current state's Update back on.
            isUpdate = true;
            foreach (FSMState<T> s in states)
            {
                if (s.stateID == id)
                {
                    // The target state decides. It receives its own id and the message array.
                    if (!s.CanChange(id, message))
                    {
                        return false;
                    }
                    // Record and exit the old state before switching, so OnEnter can receive it as
                    // preState.
                    preState = currentState;
                    currentState.OnExit();
                    if (anyState != null) { anyState.OnExit(); }
                    currentState = s;

                    if (IsDebug)
                    {

                        TeldatiaDebug.Log("上一個狀態" + preState);
                        TeldatiaDebug.Log("目前狀態" + currentState);
                    }
                    //监听Any状态的执行 保证优先度
                    if (anyState != null) {
                        // The AnyState is re-entered before the new state so that its handling
                        // runs first.
                        anyState.OnEnter(preState, message);
                    }
                  
                    
                    currentState.OnEnter(preState, message);

                    // The new state's OnEnter may itself call PerformTransition, for example
                    // FadeInSceneState. That nested call finishes first, and this loop then just
                    // stops.
                    break;
                }
            }
            // Returns true whenever the target did not veto, including when no state has the id.
            return true;
        }

        public bool PerformTransition(Transition trans)
        {
            // The stored array is passed as the params array, so the states get exactly what
            // SetMessage stored, or null if it was never called.
            return PerformTransition(trans.stateId, trans.message);
        }


    }
}

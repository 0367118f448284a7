/*
 * Names the state an FSM transition leads to and can carry an optional message.
 */
using UnityEngine;
using Assets.Scripts.LeagueBattle.Event;
using Assets.Scripts.LeagueBattle.View;

namespace Assets.Scripts.LeagueBattle.Controller.FSM
{
    /// <summary>
    /// 轉移狀態
    /// </summary>
    public class Transition
    {
        /// <summary>
        /// 轉移狀態
        /// </summary>
        /// <param name="stateId">狀態id</param>
        public Transition(StateID stateId) { this.stateId = stateId; }

        public StateID stateId { get; set; }
        private object[] message;

        public void SetMessage(params object[] message)
        {
            this.message = message;
        }

        /// <summary>
        /// A single argument is unwrapped. SetMessage(5) gives back 5, SetMessage(1, 2) gives back
        /// the two-element array, and before any SetMessage call the result is null.
        /// </summary>
        public object GetMessage()
        {
            if (message != null && message.Length == 1)
            {
                return message[0];
            }
            return message;
        }
    }
}

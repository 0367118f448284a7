/*
 * Carries a target state id and an optional message array for FSMSystem.PerformTransition. The
 * nested enum names co-op flow targets using the numeric values of the co-op StateID, and its
 * constructor converts them to plain ids.
 */
using CoBattleStateID = Assets.Scripts.CoBattle.Controller.Flow.FSM.StateID;

namespace Assets.Scripts.Battle.Controller.FSM
{
    public class Transition
    {
        /// <summary>
        /// Stays null until SetMessage is called. States receive it as the OnEnter message.
        /// </summary>
        public object[] message;

        public Transition(int stateId)
        {
            this.stateId = stateId;
        }

        /// <summary>
        /// Co-op flow transitions by name, numbered as the co-op flow's StateID.
        /// </summary>
        public enum TransType
        {
            TT_INIT = CoBattleStateID.InitState,
            TT_SHOW_START = CoBattleStateID.ShowStartState,
            TT_ROUND_START = CoBattleStateID.RoundStartState,
            TT_ROUND_BUILD = CoBattleStateID.RoundBuildState,
            /// <summary>
            /// Has the same value as TT_ROUND_BUILD, so both lead to the round build state.
            /// </summary>
            TT_ROUND_NEXT = CoBattleStateID.RoundBuildState,
            TT_ROUND_OVER = CoBattleStateID.RoundOverState,
            TT_CHANGE_SCENE = CoBattleStateID.ChangeSceneState,
            TT_OVER = CoBattleStateID.OverState,
        }

        /// <summary>
        /// Uses the enum's numeric value as the state id.
        /// </summary>
        public Transition(TransType type) : this((int)type)
        {
        }
        public int stateId { get; set; }

        public void SetMessage(params object[] message)
        {
            this.message = message;
        }
    }
}

using CoBattleStateID = Assets.Scripts.CoBattle.Controller.Flow.FSM.StateID;

namespace Assets.Scripts.Battle.Controller.FSM
{
    public class Transition
    {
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
            TT_INIT = (int)CoBattleStateID.InitState,
            TT_SHOW_START = (int)CoBattleStateID.ShowStartState,
            TT_ROUND_START = (int)CoBattleStateID.RoundStartState,
            TT_ROUND_BUILD = (int)CoBattleStateID.RoundBuildState,
            TT_ROUND_NEXT = (int)CoBattleStateID.RoundBuildState,
            TT_ROUND_OVER = (int)CoBattleStateID.RoundOverState,
            TT_CHANGE_SCENE = (int)CoBattleStateID.ChangeSceneState,
            TT_OVER = (int)CoBattleStateID.OverState,
        }

        public Transition(TransType type) : this((int)type)
        {
        }
        public int stateId { get; set; }

        /// <summary>
        /// The message stays on the Transition, so a reused Transition resends its last message.
        /// </summary>
        public void SetMessage(params object[] message)
        {
            this.message = message;
        }
    }
}

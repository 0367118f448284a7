namespace Assets.Scripts.Battle.Model
{
    public class AnimateSystem
    {
        /// <summary>
        /// Actor state machine targets by their StateID number.
        /// </summary>
        public enum TransitionIndex
        {
            Run = (int)Assets.Scripts.Battle.Controller.ActorPackage.FSM.StateID.RunState,
        }
    }
}

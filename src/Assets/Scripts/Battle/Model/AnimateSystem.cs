namespace Assets.Scripts.Battle.Model
{
    public class AnimateSystem
    {
        /// <summary>
        /// Actor state machine targets by their StateID number.
        /// </summary>
        public enum TransitionIndex
        {
            Run = Controller.ActorPackage.FSM.StateID.RunState,
        }
    }
}

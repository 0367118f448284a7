namespace Assets.Scripts.Battle.Controller.FSM
{
    public class Transition
    {
        public object[] message;

        public Transition(int stateId)
        {
            this.stateId = stateId;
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

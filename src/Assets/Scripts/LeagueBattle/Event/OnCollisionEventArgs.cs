using System;

namespace Assets.Scripts.LeagueBattle.Event
{
    /// <summary>
    /// Touches that hit an object of the league battle map.
    /// </summary>
    public class OnCollisionEventArgs : EventArgs
    {
        public enum Action
        {
            SelectFlag,
        }

        // message[0] is the Action, the rest its payload.
        public object[] message;

        private static OnCollisionEventArgs instance;

        /// <summary>
        /// Hands back one shared instance with its message replaced.
        /// </summary>
        public static OnCollisionEventArgs GetInstance(params object[] message)
        {
            if (instance == null) instance = new OnCollisionEventArgs();

            instance.message = message;

            return instance;
        }

        public override string ToString()
        {
            if (message == null || message.Length == 0) return base.ToString();

            return message[0].ToString();
        }
    }
}

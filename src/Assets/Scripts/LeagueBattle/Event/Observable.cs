using System;

namespace Assets.Scripts.LeagueBattle.Event
{
    /// <summary>
    /// Broadcasts league battle events to every listener joined through handler.
    /// </summary>
    public class Observable
    {
        public event EventHandler handler;

        /// <summary>
        /// Sends the event to the listeners; with none joined it is dropped.
        /// </summary>
        public void notify(Object ob, EventArgs args = null)
        {
            if (handler != null)
            {
                handler(ob, args);
            }
        }
    }
}

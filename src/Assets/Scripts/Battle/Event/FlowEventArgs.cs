/*
 * Event arguments for battle flow signals, handed out as one shared instance whose model array
 * GetInstance replaces on every call.
 */
using System;

namespace Assets.Scripts.Battle.Event
{
    public class FlowEventArgs : EventArgs
    {
        public enum Action
        {
            Fight,
            Pause,
            TriggerBossEvent,
            TriggerNextEvent,
        }
        public object[] model;

        private static FlowEventArgs instance;
        public static FlowEventArgs GetInstance(params object[] model)
        {
            if (instance == null) instance = new FlowEventArgs();

            instance.model = model;

            return instance;
        }

        public override string ToString()
        {
            if (model == null) return base.ToString();

            // Otherwise prints the first model element, normally the Action.
            return model[0].ToString();
        }
    }
}

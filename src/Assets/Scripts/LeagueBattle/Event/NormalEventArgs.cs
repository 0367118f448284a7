using System;

namespace Assets.Scripts.LeagueBattle.Event
{
    /// <summary>
    /// General notifications of the league battle.
    /// </summary>
    public class NormalEventArgs : EventArgs
    {
        public enum Action
        {
            OK,
            Cancel,
            Fail,
            LeaderJoin,
            MapViewLoadOk,
        }

        // model[0] is the Action, the rest its payload.
        public object[] model;

        private static NormalEventArgs instance;

        /// <summary>
        /// Hands back one shared instance with its model replaced.
        /// </summary>
        public static NormalEventArgs GetInstance(params object[] model)
        {
            if (instance == null) instance = new NormalEventArgs();

            instance.model = model;

            return instance;
        }

        public override string ToString()
        {
            if (model == null || model.Length == 0) return base.ToString();

            return model[0].ToString();
        }
    }
}

using System;

namespace Assets.Scripts.LeagueBattle.Event
{
    /// <summary>
    /// Model to view notifications of the league battle.
    /// </summary>
    public class MVEventArgs : EventArgs
    {
        public enum Action
        {
            CoolTime,
            Ecoin,
            FightAction,
            FightState,
            Flag,
            GameTime,
            JoinAlert,
            JoinTeam,
            MapDataLoadOk,
            OpenState,
            RankData,
            RemoveTeam,
            ScoreBC,
            SelectGridData,
            SetData,
            Tip,
            UnFlag,
            UpdateView,
            Wp,
            WpTime,
        }

        // model[0] is the Action, the rest its payload.
        public object[] model;

        private static MVEventArgs instance;

        /// <summary>
        /// Hands back one shared instance with its model replaced.
        /// </summary>
        public static MVEventArgs GetInstance(params object[] model)
        {
            if (instance == null) instance = new MVEventArgs();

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

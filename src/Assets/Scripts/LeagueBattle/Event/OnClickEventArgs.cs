using System;

namespace Assets.Scripts.LeagueBattle.Event
{
    /// <summary>
    /// Button clicks of the league battle views.
    /// </summary>
    public class OnClickEventArgs : EventArgs
    {
        public enum Action
        {
            OK,
            Close,
            Return,
            Chat,
            Home,
            Touch,
            Join,
            JoinAlert,
            LookRank,
            Rank,
            Result,
            Fight,
            FightAction,
            ActionClose,
            Atk,
            Def,
            GiveUp,
            AutoSet,
            BuyWp,
            ShowBuyWpView,
            Gift,
            Occupied,
            PartnerView,
            PlayerPos,
        }

        // message[0] is the Action, the rest its payload.
        public object[] message;

        private static OnClickEventArgs instance;

        /// <summary>
        /// Hands back one shared instance with its message replaced.
        /// </summary>
        public static OnClickEventArgs GetInstance(params object[] message)
        {
            if (instance == null) instance = new OnClickEventArgs();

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

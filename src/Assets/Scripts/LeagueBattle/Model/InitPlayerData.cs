namespace Assets.Scripts.LeagueBattle.Model
{
    /// <summary>
    /// Values of a grid's state as the server sends them (LeagueBattleGridData.state).
    /// </summary>
    public class InitPlayerData
    {
        public enum STATE
        {
            /// <summary>This league's start grid.</summary>
            START = 0,
            /// <summary>The other league's start grid.</summary>
            ENEMY_START = 1,
            /// <summary>Held by monsters (resident).</summary>
            RESIDENT = 2,
            /// <summary>Held by the other league.</summary>
            PQ = 3,
            /// <summary>Held by this league.</summary>
            JY = 4,
            /// <summary>Held by nobody.</summary>
            FREE = 5,
            /// <summary>A fight is running on it; wait until the other side leaves.</summary>
            WAIT_OTHER_REMOVE = 6,
        }
    }
}

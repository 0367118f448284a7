using System.Collections.Generic;

namespace Assets.Scripts.LeagueBattle.Model
{
    /// <summary>
    /// League battle data kept across scene loads for one battle (one openTime): the broadcasts
    /// waiting for the model, the action log and the last shown scores.
    /// </summary>
    public class TempData
    {
        /// <summary>
        /// Broadcasts queued by the controller's receivers and drained by LeagueBattleModel.Update.
        /// </summary>
        public static List<ProtoBuf.IExtensible> packetList = new List<ProtoBuf.IExtensible>();
        public static List<EventActionData> actionList = new List<EventActionData>();
        public static int myResource;
        public static int enemyResource;
        public static int myScore;

        private static long openTime = -1;

        /// <summary>
        /// Clears the kept data when a battle with another open time starts; the same battle keeps
        /// it.
        /// </summary>
        public static void clear(long newOpenTime)
        {
            if (openTime == newOpenTime)
                return;
            openTime = newOpenTime;
            lock (packetList)
            {
                packetList.Clear();
            }
            actionList.Clear();
            myResource = 0;
            enemyResource = 0;
            myScore = 0;
        }
    }
}

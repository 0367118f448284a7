/*
 * Wraps one fight action broadcast for the league battle log. It passes the action's id and side
 * straight through and turns its time and arguments into one line of text.
 */
using System;

namespace Assets.Scripts.LeagueBattle.Model
{
    /// <summary>
    /// One entry of the league battle's action log, made from a fight action broadcast.
    /// </summary>
    public class EventActionData
    {
        public Packet.LeagueBattleFightActionPacketBc action;

        public EventActionData(Packet.LeagueBattleFightActionPacketBc action)
        {
            this.action = action;
        }

        public int actionId { get { return action.actionId; } }

        public bool isMyLeague { get { return action.isMyLeague; } }

        public DateTime GetTime()
        {
            return GameTimeModel.ConvertToLocalTime(action.time);
        }

        /// <summary>
        /// The log line: the time, then the action's text with its arguments filled in.
        /// </summary>
        public string GetFightActionString()
        {
            object[] args = action.argument.ToArray();
            string format;
            // The id picks a text whose placeholders index the action's arguments. For id 3 the
            // second argument comes before the first, and an unknown id uses the arguments joined
            // by spaces.
            switch (action.actionId)
            {
                case 0:
                    format = "{0} 佔領了類型 {1} 的據點，獲得資源 {2}";
                    break;
                case 3:
                    format = "{1} 擊敗了 {0}";
                    break;
                case 4:
                    format = "敵方 {0} 進攻類型 {1} 的據點失敗，我方獲得 {2} 分";
                    break;
                case 5:
                    format = "我方 {0} 進攻類型 {1} 的據點失敗，敵方獲得 {2} 分";
                    break;
                case 8:
                    format = "旗幟 {0} 移到了類型 {1} 的據點";
                    break;
                default:
                    format = string.Join(" ", action.argument.ToArray());
                    break;
            }
            string actionText;
            try
            {
                // Fewer arguments than placeholders, or braces inside the joined default text,
                // make string.Format throw. In that case the line falls back to the arguments
                // joined by spaces, so arguments a and b give "a b".
                actionText = string.Format(format, args);
            }
            catch (FormatException)
            {
                actionText = string.Join(" ", action.argument.ToArray());
            }
            return GetTime().ToString("HH:mm") + " " + actionText;
        }
    }
}

using System;

namespace Assets.Scripts.LeagueBattle.Model
{
    /// <summary>
    /// The league battle's schedule read from the open state reply: sign-up opens at joinTime,
    /// closes (pairing) at pairTime, the fight runs from openTime to endTime.
    /// </summary>
    public class GameTimeModel
    {
        public DateTime openTime;
        /// <summary>Until sign-up opens.</summary>
        public TimeRange waitJoinTime;
        /// <summary>Until sign-up closes.</summary>
        public TimeRange joinOverTime;
        /// <summary>Until the fight opens.</summary>
        public TimeRange openOverTime;
        /// <summary>Until the fight ends.</summary>
        public TimeRange gameOverTime;

        public GameTimeModel(Packet.LeagueBattleGetBattleOpenStatePacketRes res)
        {
            DateTime now = Now();
            openTime = ConvertToLocalTime(res.openTime);
            waitJoinTime = new TimeRange(now, ConvertToLocalTime(res.joinTime));
            joinOverTime = new TimeRange(now, ConvertToLocalTime(res.pairTime));
            openOverTime = new TimeRange(now, openTime);
            gameOverTime = new TimeRange(now, ConvertToLocalTime(res.endTime));
        }

        public void Update()
        {
            waitJoinTime.Update();
            joinOverTime.Update();
            openOverTime.Update();
            gameOverTime.Update();
        }

        /// <summary>
        /// The server-synchronised now of the time module.
        /// </summary>
        public static DateTime Now()
        {
            return TeldatiaModuleManager.timeModule.Now;
        }

        public static DateTime ConvertToLocalTime(long serverTime)
        {
            return TeldatiaModuleManager.timeModule.ConvertToLocalTime(serverTime);
        }
    }
}

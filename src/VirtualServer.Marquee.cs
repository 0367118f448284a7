using System;
using System.Collections.Generic;

/// <summary>
/// The operators' marquee messages: the server's loop broadcasts each one every day at its time
/// (SendMarqueePacket) to the player logged in to it.
/// </summary>
public partial class VirtualServer : INetwork
{
    /// <summary>
    /// A marquee message (as Marquee.message: a MarqueeContextData key and its values, or -1 and
    /// the values alone), the time of day it is sent at (HH:mm, the game's clock) and how many
    /// times it runs.
    /// </summary>
    public class TimedMarquee
    {
        public string message;
        public string time;
        public int repeat = 1;
    }

    /// <summary>
    /// The marquee messages the operators set up (Resources/VirtualServer/Operations).
    /// </summary>
    public List<TimedMarquee> marquees = new List<TimedMarquee>();

    /// <summary>
    /// When the server's loop last looked at the marquee times; from the login on (unset on a
    /// server no player logged in to, such as the league battle's).
    /// </summary>
    private DateTime lastMarqueeCheck;

    /// <summary>
    /// Broadcasts each marquee message whose time came since the last look.
    /// </summary>
    private void BroadcastDueMarquees()
    {
        if (lastMarqueeCheck == DateTime.MinValue)
        {
            return;
        }
        DateTime now = TeldatiaModuleManager.timeModule.Now;
        foreach (TimedMarquee marquee in marquees)
        {
            DateTime at = now.Date + TimeSpan.Parse(marquee.time);
            if (at > now)
            {
                at = at.AddDays(-1);
            }
            if (lastMarqueeCheck < at)
            {
                SendMarqueePacket(marquee.message, marquee.repeat);
            }
        }
        lastMarqueeCheck = now;
    }
}

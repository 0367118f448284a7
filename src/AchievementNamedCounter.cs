/*
 * Keeps a timer aimed at the next edge of the noon or night roll-call window, as held in the
 * achievement service's NoonData and NightData. The constructor works out the target, sets the
 * service's IsNamed flag to match and refreshes the homepage achievement hint. When CounterModule
 * finds the target passed, TimeUp registers a new instance, which recomputes the next boundary
 * from the current time.
 */
using System;
using System.Linq;

public class AchievementNamedCounter : BaseCounter
{
    private  IAchievementService achievementService;

    public AchievementNamedCounter()
    {
        achievementService = TeldatiaModuleManager.dataModule.achievementService;
        TargetTime = GetTargetTime();

        TeldatiaModuleManager.dataModule.homepageService.SetupHints(SystemIdEnum.ACHIEVEMENT, achievementService.CheckHomepageAchievementState());
    }

    public override System.Collections.IEnumerator TimeUp()
    {
        TeldatiaModuleManager.counterModule.AddCounter(new AchievementNamedCounter());
        yield break;
    }

    private TimeSpan GetTargetTime()
    {
        var targetTime = new TimeSpan();

        // Inside an open window the target is one second after its end. This way the next instance
        // is built once the window has closed and falls through to the "between windows" branches
        // below.
        if (achievementService.NoonData.IsOpening())
        {
            // The hint is shown only while the current window's reward has not been collected.
            achievementService.IsNamed = !achievementService.hasGetNoonReward;

            // The TimeSpan takes the absolute ticks of the DateTime, so CounterModule can compare
            // it with timeModule.Now.Ticks. Its Hours and Minutes still read as the time of day.
            targetTime = new TimeSpan(CombineToday(achievementService.NoonData.endTime).AddSeconds(1).Ticks);

            TeldatiaDebug.Log("午點名:TargetTime =" + targetTime.Hours + ":" + targetTime.Minutes);

            return targetTime;
        }

        if (achievementService.NightData.IsOpening())
        {
            achievementService.IsNamed = !achievementService.hasGetNightReward;

            targetTime = new TimeSpan(CombineToday(achievementService.NightData.endTime).AddSeconds(1).Ticks);

            TeldatiaDebug.Log("晚點名:TargetTime =" + targetTime.Hours + ":" + targetTime.Minutes);

            return targetTime;
        }

        // Outside both windows nothing can be claimed. The target becomes the next window start:
        // today's noon, today's night, or tomorrow's noon.
        achievementService.IsNamed = false;
        var now = TeldatiaModuleManager.timeModule.Now;

        var noonStart = CombineToday(achievementService.NoonData.startTime);
        var noonEnd = CombineToday(achievementService.NoonData.endTime);
        var nightStart = CombineToday(achievementService.NightData.startTime);
        var nightEnd = CombineToday(achievementService.NightData.endTime);

        if (now < noonStart)
        {
            targetTime = new TimeSpan(noonStart.Ticks);
            TeldatiaDebug.Log("午點名前:TargetTime =" + targetTime.Hours + ":" + targetTime.Minutes);
        }
        else if (now > noonEnd && now < nightStart)
        {
            targetTime = new TimeSpan(nightStart.Ticks);
            TeldatiaDebug.Log("晚點名前:TargetTime =" + targetTime.Hours + ":" + targetTime.Minutes);
        }
        else if (now > nightEnd)
        {
            targetTime = new TimeSpan(noonStart.AddDays(1).Ticks);
            TeldatiaDebug.Log("晚點名後:TargetTime =" + targetTime.Hours + ":" + targetTime.Minutes);
        }

        // If no branch matched, targetTime is still zero ticks. CounterModule then fires this
        // counter on its next Update.
        return targetTime;
    }

    private DateTime CombineToday(string hhmmString)
    {
        var now = TeldatiaModuleManager.timeModule.Now;
        // This expects "HH:mm". For example, "12:30" gives today at 12:30:00. A missing colon or a
        // non-number makes this line or the next one throw.
        var time = hhmmString.Split(':').Select(x => int.Parse(x)).ToArray();
        return new DateTime(now.Year, now.Month, now.Day, time[0], time[1], 0);
    }
}

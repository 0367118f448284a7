/*
 * Answers schedule questions for a set of windows by asking each IntervalData in turn through
 * IntervalDataExtensions. Overloads that take no time use the time module's Now. Open-now checks
 * take the first open window in array order. Next-opening checks take the earliest opening and
 * return DateTime.MinValue when there is none. The end-time methods use the open window, or else
 * the upcoming one, and return DateTime.MaxValue when neither exists.
 */
using System;
using System.Linq;

public static class IntervalDataArrayExtensions
{
    public static DateTime GetNextOpening(this IntervalData[] intervals)
    {
        return intervals.GetNextOpening(TeldatiaModuleManager.timeModule.Now);
    }

    public static DateTime GetNextOpening(this IntervalData[] intervals, DateTime dt)
    {
        // A single window returns MinValue when it will not open again, so those windows are
        // dropped before taking the earliest. For example, windows opening in 2 days and in 5 days
        // give the 2-day one.
        DateTime[] source = (from x in intervals
                             select x.GetNextOpening(dt)).Where((DateTime x) => x > DateTime.MinValue).ToArray<DateTime>();
        return source.Length == 0 ? DateTime.MinValue : source.Min<DateTime>();
    }

    public static IntervalData GetNextOpenInterval(this IntervalData[] intervals, DateTime dt)
    {
        // OrderBy is stable, so windows with equal openings keep their array order.
        IntervalData[] upcoming = (from x in intervals
                                 where x.GetNextOpening(dt) > DateTime.MinValue
                                 orderby x.GetNextOpening(dt)
                                 select x).ToArray<IntervalData>();
        return upcoming.Length == 0 ? null : upcoming[0];
    }

    public static bool IsOpening(this IntervalData[] intervals)
    {
        DateTime dt = TeldatiaModuleManager.timeModule.Now;
        return intervals.IsOpening(dt);
    }

    public static bool IsOpening(this IntervalData[] intervals, DateTime dt)
    {
        return !(intervals.FindOpeningInterval(dt) == null);
    }

    public static IntervalData FindOpeningInterval(this IntervalData[] intervals)
    {
        DateTime dt = TeldatiaModuleManager.timeModule.Now;
        return intervals.FindOpeningInterval(dt);
    }

    public static IntervalData FindOpeningInterval(this IntervalData[] intervals, DateTime dt)
    {
        foreach (IntervalData intervalData in intervals)
        {
            if (intervalData.IsOpening(dt))
            {
                return intervalData;
            }
        }
        return null;
    }

    public static DateTime GetEndTime(this IntervalData[] intervals)
    {
        IntervalData intervalData = intervals.FindOpeningInterval();
        if (intervalData == null)
        {
            intervalData = intervals.GetNextOpenInterval(TeldatiaModuleManager.timeModule.Now);
        }
        if (intervalData == null)
        {
            return DateTime.MaxValue;
        }
        return intervalData.GetNowEnding(TeldatiaModuleManager.timeModule.Now);
    }

    public static DateTime GetEndTimeWithoutDaysCheck(this IntervalData[] intervals)
    {
        IntervalData intervalData = intervals.FindOpeningInterval();
        if (intervalData == null)
        {
            intervalData = intervals.GetNextOpenInterval(TeldatiaModuleManager.timeModule.Now);
        }
        if (intervalData == null)
        {
            return DateTime.MaxValue;
        }
        // Returns the chosen window's overall end date and ignores the daily times and the day and
        // weekday filters, unlike GetNowEnding.
        return intervalData.GetEndDateTime();
    }
}

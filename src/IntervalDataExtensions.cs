/*
 * Decides when one IntervalData window is open and when it next opens or closes. A window has
 * overall start and end dates, a daily start and end time in hours and minutes, and optional lists
 * of month days and weekdays. IsOpening checks all of these at one moment. GetNextOpening and
 * GetNowEnding step forward one day at a time until a day passes the day filters or the overall
 * end is reached.
 */
using System;
using System.Linq;

public static class IntervalDataExtensions
{
    /// <summary>
    /// Where a daily start or end time is "-1", the window runs from the day's start or to its last
    /// second, as IsOpening reads it.
    /// </summary>
    private static readonly TimeSpan DayStart = TimeSpan.Zero;

    private static readonly TimeSpan DayEnd = new TimeSpan(23, 59, 59);

    public static DateTime GetStartDateTime(this IntervalData intervalData)
    {
        string startDateTime = intervalData.startDateTime;
        // Seconds are appended before parsing, so a value ending in 10:30 becomes 10:30:00. "-1"
        // gives MinValue, which means no lower bound.
        return (!(startDateTime == "-1")) ? DateTime.Parse(string.Format("{0}:00", startDateTime)) : DateTime.MinValue;
    }

    public static DateTime GetEndDateTime(this IntervalData intervalData)
    {
        string endDateTime = intervalData.endDateTime;
        // "-1" gives MaxValue, so the window has no end date.
        return (!(endDateTime == "-1")) ? DateTime.Parse(string.Format("{0}:00", endDateTime)) : DateTime.MaxValue;
    }

    private static bool NotBetween(DateTime dt, DateTime dt1, DateTime dt2)
    {
        // Both bounds are inclusive: a moment equal to either bound counts as inside.
        return dt > dt2 || dt < dt1;
    }

    /// <summary>
    /// Takes the date from dt and the hour and minute from an "HH:mm" string; "-1" (no daily bound
    /// on that side) gives dt's day plus unbounded instead. Throws on malformed text.
    /// </summary>
    private static DateTime Combine(DateTime dt, string hhmmString, int second, TimeSpan unbounded)
    {
        if (hhmmString == "-1")
        {
            return dt.Date + unbounded;
        }
        string[] parts = hhmmString.Split(new char[]
        {
            ':'
        });
        int[] hourMinute = (from x in parts
                          select int.Parse(x)).ToArray<int>();
        // Only the first two parts are read, and the seconds come from the argument. For example,
        // "09:30" with second 0 gives 09:30:00 on dt's day.
        return new DateTime(dt.Year, dt.Month, dt.Day, hourMinute[0], hourMinute[1], second);
    }

    private static bool MatchDaysAndWeeks(this IntervalData intervalData, DateTime dt)
    {
        int[] days = intervalData.days;
        int[] weeks = intervalData.weeks;
        // A null list places no limit, while a non-null empty list matches no day. When both lists
        // are set, a date must be in each one.
        if (days != null)
        {
            int day = dt.Day;
            if (!days.Contains(day))
            {
                return false;
            }
        }
        if (weeks != null)
        {
            int weekday = (int)dt.DayOfWeek;
            if (!weeks.Contains(weekday))
            {
                return false;
            }
        }
        return true;
    }

    public static bool IsOpening(this IntervalData intervalData)
    {
        return intervalData.IsOpening(TeldatiaModuleManager.timeModule.Now);
    }

    public static bool IsOpening(this IntervalData intervalData, DateTime dt)
    {
        DateTime startDateTime = intervalData.GetStartDateTime();
        DateTime endDateTime = intervalData.GetEndDateTime();
        if (IntervalDataExtensions.NotBetween(dt, startDateTime, endDateTime))
        {
            return false;
        }
        TimeSpan timeOfDay = new TimeSpan(dt.Hour, dt.Minute, dt.Second);
        if (intervalData.startTime != "-1")
        {
            int[] startParts = (from x in intervalData.startTime.Split(new char[]
            {
                ':'
            })
                           select int.Parse(x)).ToArray<int>();
            TimeSpan windowStart = new TimeSpan(startParts[0], startParts[1], 0);
            if (timeOfDay < windowStart)
            {
                return false;
            }
        }
        if (intervalData.endTime != "-1")
        {
            int[] endParts = (from x in intervalData.endTime.Split(new char[]
            {
                ':'
            })
                            select int.Parse(x)).ToArray<int>();
            TimeSpan windowEnd = new TimeSpan(endParts[0], endParts[1], 0);
            // The end is compared only to the minute, so an end of 18:00 admits 18:00:00 but not
            // 18:00:01. If the start is later than the end, no time of day passes both checks.
            if (timeOfDay > windowEnd)
            {
                return false;
            }
        }
        return intervalData.MatchDaysAndWeeks(dt);
    }

    public static DateTime GetNextOpening(this IntervalData intervalData)
    {
        return intervalData.GetNextOpening(TeldatiaModuleManager.timeModule.Now);
    }

    public static DateTime GetNextOpening(this IntervalData intervalData, DateTime dt)
    {
        DateTime startDateTime = intervalData.GetStartDateTime();
        DateTime endDateTime = intervalData.GetEndDateTime();
        if (dt >= endDateTime)
        {
            return DateTime.MinValue;
        }
        // From here both bounds carry their daily times: the start date's day at the daily start,
        // and the end date's day at the daily end or at 23:59:59.
        startDateTime = IntervalDataExtensions.Combine(startDateTime, intervalData.startTime, 0, DayStart);
        endDateTime = IntervalDataExtensions.Combine(endDateTime, intervalData.endTime, 0, DayEnd);
        DateTime todayStart = IntervalDataExtensions.Combine(dt, intervalData.startTime, 0, DayStart);
        // With a start of 10:00 and no day filters, a dt of 09:00 gets 10:00 the same day. At
        // 11:00 today's start has passed, even if the window is open now, so the search moves to
        // later days.
        if (dt < todayStart && intervalData.MatchDaysAndWeeks(dt))
        {
            return todayStart;
        }
        dt = new DateTime(dt.Year, dt.Month, dt.Day, startDateTime.Hour, startDateTime.Minute, startDateTime.Second);
        while (true)
        {
            // Candidates are later days at the daily start. The first one before the overall end
            // that passes the day filters is returned; if none does, the result is MinValue.
            dt = dt.AddDays(1.0);
            if (dt >= endDateTime)
            {
                break;
            }
            if (intervalData.MatchDaysAndWeeks(dt))
            {
                return dt;
            }
        }
        return DateTime.MinValue;
    }

    public static DateTime GetNowEnding(this IntervalData intervalData, DateTime dt)
    {
        DateTime startDateTime = intervalData.GetStartDateTime();
        DateTime endDateTime = intervalData.GetEndDateTime();
        if (dt >= endDateTime)
        {
            return DateTime.MinValue;
        }
        startDateTime = IntervalDataExtensions.Combine(startDateTime, intervalData.startTime, 0, DayStart);
        endDateTime = IntervalDataExtensions.Combine(endDateTime, intervalData.endTime, 0, DayEnd);
        // When an end date is set, this is today's daily end. With no end date it is the far bound
        // itself, whose time of day is the same daily end.
        DateTime windowEnd = (!(intervalData.endDateTime == "-1")) ? IntervalDataExtensions.Combine(dt, intervalData.endTime, 0, DayEnd) : endDateTime;
        // The daily start is not checked. With an end of 18:00, a dt of 08:00 on a matching day
        // still returns 18:00 that day, and a dt of 19:00 moves on to the next matching day's
        // 18:00.
        if (dt < windowEnd && intervalData.MatchDaysAndWeeks(dt))
        {
            DateTime todayEnd = new DateTime(dt.Year, dt.Month, dt.Day, windowEnd.Hour, windowEnd.Minute, windowEnd.Second);
            if (dt < todayEnd)
            {
                return todayEnd;
            }
        }
        dt = new DateTime(dt.Year, dt.Month, dt.Day, endDateTime.Hour, endDateTime.Minute, endDateTime.Second);
        while (true)
        {
            dt = dt.AddDays(1.0);
            if (dt >= endDateTime)
            {
                break;
            }
            if (intervalData.MatchDaysAndWeeks(dt))
            {
                return dt;
            }
        }
        return DateTime.MinValue;
    }
}

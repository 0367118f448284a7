/// <summary>
/// A time window: date bounds, daily times, and the allowed month days and weekdays, where "-1"
/// lifts a bound.
/// </summary>
public class IntervalData
{
    public long id;
    public int group;
    public string startDateTime;
    public string endDateTime;
    public string startTime;
    public string endTime;
    public int[] days;
    public int[] weeks;
}

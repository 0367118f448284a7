/*
 * Provides a clock aligned to the server, plus time-control helpers. SetServerTime stores the gap
 * between the local clock and a server timestamp, and Now subtracts that gap so later reads follow
 * the server. Server values are milliseconds since the Unix epoch, converted with a fixed
 * eight-hour offset. Start creates the global and group controller objects as children, and
 * PauseGlobalTime and ResumeGlobalTime need them.
 */
using UnityEngine;
using System;

public class TimeModule : TeldatiaModule, ITimeModule
{
    protected SWP_TimeGlobalController _globalController;
    protected SWP_TimeGroupController _groupController;
    public SWP_TimeGroupController groupController
    {
        get { return _groupController; }
    }

    public bool IsGlobalPaused
    {
        get
        {
            return SWP_TimeGlobalController.IsPaused;
        }
    }

    private DateTime javaStartTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
    private TimeSpan serverTimeSpan = new TimeSpan();
    public DateTime Now
    {
        get
        {
            // Before SetServerTime the gap is zero, so this is the local clock.
            return DateTime.Now - serverTimeSpan;
        }
    }

    void Start()
    {
        GameObject globalControllerObj = new GameObject(typeof(SWP_TimeGlobalController).Name);
        globalControllerObj.transform.parent = transform;
        _globalController = globalControllerObj.AddComponent<SWP_TimeGlobalController>();

        GameObject groupControllerObj = new GameObject(typeof(SWP_TimeGroupController).Name);
        groupControllerObj.transform.parent = transform;
        _groupController = groupControllerObj.AddComponent<SWP_TimeGroupController>();
    }

    public DateTime ConvertToLocalTime(long ms)
    {
        // Epoch plus the milliseconds, shifted eight hours: 3,600,000 ms gives the epoch plus nine
        // hours.
        return (javaStartTime + TimeSpan.FromMilliseconds(ms)).AddHours(8);
    }

    public long ConvertToServerTime(DateTime dt)
    {
        // Inverse of ConvertToLocalTime: ticks minus epoch ticks minus eight hours, in
        // milliseconds; the DateTime kind is ignored.
        return (long)(new TimeSpan(dt.Ticks) - new TimeSpan(javaStartTime.Ticks) - TimeSpan.FromHours(8)).TotalMilliseconds;
    }

    public TimeSpan GetDistance(long value)
    {
        var remoteDateTime = ConvertToLocalTime(value);

        // Positive when the given server time is earlier than Now.
        return Now - remoteDateTime;
    }

    public void SetServerTime(long value)
    {
        var remoteDateTime = ConvertToLocalTime(value);

        // Sets the gap so that Now equals the given server time at this moment and then advances
        // with the local clock.
        serverTimeSpan = System.DateTime.Now - remoteDateTime;
    }

    public void PauseGlobalTime()
    {
        _globalController.PauseGlobalTime();
    }

    public void ResumeGlobalTime()
    {
        _globalController.ResumeGlobalTime();
    }

    public override void MessageHandler(int msgCode, string sender, params object[] args)
    {
        if (sender == "CounterModule" && msgCode == 999)
        {
            Debug.Log("sender is CounterModule");
        }
    }
}

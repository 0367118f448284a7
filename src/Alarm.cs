using System;
using UnityEngine;

/// <summary>
/// Countdown shown on the battle UIs: counts a time limit down in its label as minutes and
/// seconds and runs the time-over action when it reaches zero.
/// </summary>
public class Alarm : MonoBehaviour
{
    public UILabel timeLabel;

    private float totalTime;
    private float currentTime;
    private float warningTime;
    private bool isRunning;
    private Action<float> tickAction;
    private Action timeOverAction;

    public void InitAlarm(float time, Action timeOver)
    {
        InitAlarm(time, 0, null, timeOver);
    }

    /// <summary>
    /// Starts counting down from time. tick gets the seconds left every frame once they are at
    /// or under warning (every frame when warning is 0).
    /// </summary>
    public void InitAlarm(float time, float warning, Action<float> tick, Action timeOver)
    {
        totalTime = time;
        currentTime = 0;
        warningTime = warning;
        tickAction = tick;
        timeOverAction = timeOver;
        isRunning = true;
        ShowTime(totalTime);
    }

    /// <summary>
    /// Seconds passed since the countdown started.
    /// </summary>
    public float GetCurrentTime()
    {
        return currentTime;
    }

    public float GetLeftTime()
    {
        return Mathf.Max(0, totalTime - currentTime);
    }

    void Update()
    {
        if (!isRunning)
            return;
        currentTime = Mathf.Min(totalTime, currentTime + Time.deltaTime);
        float left = GetLeftTime();
        ShowTime(left);
        if (tickAction != null && (warningTime <= 0 || left <= warningTime))
            tickAction(left);
        if (left <= 0)
        {
            isRunning = false;
            if (timeOverAction != null)
                timeOverAction();
        }
    }

    private void ShowTime(float seconds)
    {
        if (timeLabel == null)
            return;
        int whole = Mathf.CeilToInt(seconds);
        timeLabel.text = string.Format("{0:00}:{1:00}", whole / 60, whole % 60);
    }
}

/*
 * Abstract base for a countdown that holds a target time span and leaves the waiting coroutine to
 * subclasses.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class BaseCounter {

    public TimeSpan TargetTime { get; protected set; }

    /// <summary>
    /// Set only by subclasses through the protected setter.
    /// </summary>
    public int TimerType { get; protected set; }

    public BaseCounter() {

    }

    public BaseCounter(TimeSpan targetTime) {
        TargetTime = targetTime;
    }

    public BaseCounter(DateTime targetTime) {
        // Stores the DateTime's tick count as a span, so the value is the time elapsed since
        // DateTime.MinValue and not a time remaining from now.
        TargetTime = new TimeSpan(targetTime.Ticks);
    }

    /// <summary>
    /// Subclasses supply the coroutine that waits for TargetTime.
    /// </summary>
    public abstract IEnumerator TimeUp();
}

using System;

namespace Assets.Scripts.LeagueBattle.Model
{
    /// <summary>
    /// A countdown from a start time to an end time. Update moves its clock to the game's now;
    /// IsArriver tells whether the end has been reached.
    /// </summary>
    public class TimeRange
    {
        public DateTime startTime;
        public DateTime endTime;
        public DateTime nowTime;
        /// <summary>
        /// Set by a view once it has handled the arrival, so it reacts only once.
        /// </summary>
        public bool stop = false;

        public TimeRange()
        {
        }

        public TimeRange(DateTime start, DateTime end)
        {
            StartTimer(start, end);
        }

        public void StartTimer(DateTime start, DateTime end)
        {
            startTime = start;
            endTime = end;
            nowTime = start;
            stop = false;
        }

        public void Update()
        {
            nowTime = GameTimeModel.Now();
        }

        public bool IsArriver()
        {
            return nowTime >= endTime;
        }

        /// <summary>
        /// Time left until the end, never below zero.
        /// </summary>
        public TimeSpan GetDuration()
        {
            if (IsArriver())
                return TimeSpan.Zero;
            return endTime - nowTime;
        }

        /// <summary>
        /// Time left as a DateTime counted from DateTime.MinValue, for "mm:ss" style formats;
        /// its Day is 1 while less than a day is left.
        /// </summary>
        public DateTime GetDurationTime()
        {
            return DateTime.MinValue.Add(GetDuration());
        }
    }
}

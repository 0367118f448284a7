/*
 * Runs timed callbacks. Create registers a Sleeping job, and Start arms it with a first delay and
 * a firing count. Each Quartz.Update first drops jobs marked Removing, then advances every Running
 * job by deltaTime. When a job's countdown reaches zero it calls its action and reloads countdown
 * from period. If count is positive it is decremented, and at zero the job either sleeps or marks
 * itself Removing.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 计数器
/// 
/// 如计数0表示不限次数。
/// </summary>
public class Quartz
{
    public enum JobState
    {
        Running,
        Sleeping,
        Removing
    }

    public class Job
    {
        public string id;
        public int count;
        public Quartz quartz;
        public System.Action action;
        public float period;
        public float countdown;
        public bool isDestroyWhenCompleted;
        public JobState state = JobState.Sleeping;

        public Job(float interval, System.Action action = null, string id = null)
        {
            // A hash code is not guaranteed unique, and the indexer and Remove both match jobs by
            // id.
            this.id = id == null ? GetHashCode().ToString() : id;
            this.action = action;
            this.period = interval;
        }

        public Job Start(float time, int count = 1, bool isDestroy = false)
        {
            this.state = JobState.Running;
            this.countdown = time;
            this.count = count;
            this.isDestroyWhenCompleted = isDestroy;
            return this;
        }

        public void Update(float deltaTime)
        {
            // The loop lets one large step fire several times: with countdown 1, period 2 and
            // deltaTime 5, the job fires at 1, 3 and 5.
            while (deltaTime > 0f)
            {
                float removeTime = Mathf.Min(this.countdown, deltaTime);
                deltaTime -= removeTime;
                this.countdown -= removeTime;
                // Exact equality holds because, when countdown is the smaller value, it is
                // subtracted from itself.
                if (this.countdown == 0f)
                {
                    if (this.action != null)
                    {
                        this.action();
                    }
                    this.Reset();
                    // A count of zero or less is never decremented, so the job repeats until it is
                    // removed or paused.
                    if (this.count > 0)
                    {
                        if (--this.count == 0)
                        {
                            this.state = this.isDestroyWhenCompleted ? JobState.Removing : JobState.Sleeping;
                            break;
                        }
                    }
                }
            }
        }

        public void Reset()
        {
            this.countdown = this.period;
        }

        public void ModifyPeriod(float newPeriod)
        {
            this.period = newPeriod;
        }

        public void Remove()
        {
            this.state = JobState.Removing;
        }

        public void Pause()
        {
            this.state = JobState.Sleeping;
        }

        public void Continue()
        {
            this.state = JobState.Running;
        }

        public override string ToString()
        {
            return string.Format("[{0}]{1}, {2:F3}", id, state, countdown);
        }
    }

    protected List<Job> jobs = new List<Job>();

    public Job this[string id]
    {
        get
        {
            // Returns the first job with that id, or null.
            return jobs.Where(x => x.id == id).FirstOrDefault();
        }
    }

    public List<Job> JobList { get { return jobs; } }
    public int Count { get { return jobs.Count; } }

    public Job Create(float period, System.Action action = null, string id = null)
    {
        var job = new Job(period, action, id);
        job.quartz = this;
        jobs.Add(job);
        return job;
    }

    public void Remove(string key)
    {
        // The array snapshot is taken before flagging, and flagged jobs leave the list on the next
        // Update.
        foreach (var job in jobs.Where(x => x.id == key).ToArray())
        {
            job.Remove();
        }
    }

    public void Update(float deltaTime)
    {
        // Removal happens before ticking, so a job flagged Removing never fires again.
        jobs.RemoveAll(x => x.state == JobState.Removing);
        foreach (var job in jobs.Where(x => x.state == JobState.Running))
        {
            job.Update(deltaTime);
        }
    }
}

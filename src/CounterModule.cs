/*
 * Runs timed callbacks. Each Update checks every registered counter against timeModule.Now. A
 * counter whose TargetTime ticks are strictly in the past is removed, and its TimeUp coroutine is
 * started. Fired counters are not kept, so repeating timers register a new instance from TimeUp,
 * as AchievementNamedCounter does.
 */
using System;
using System.Collections.Generic;

public class CounterModule : TeldatiaModule, ICounterModule
{
    private List<BaseCounter> counters;

    /// <summary>
    /// This returns the counters assignable to T, in list order.
    /// </summary>
    public List<BaseCounter> GetCounters<T>()
    {
        List<BaseCounter> result = new List<BaseCounter>();

        foreach (BaseCounter counter in counters)
        {
            if (counter is T)
                result.Add(counter);
        }

        return result;
    }

    private void Awake()
    {
        counters = new List<BaseCounter>();

        // 取出Server時間，保證時間計時準確
        SendMessage("TimeModule", 999, null);
    }

    public void AddCounter(BaseCounter counter)
    {
        // Duplicates are detected with List.Contains, and a duplicate is ignored.
        if (counters.Contains(counter))
        {
            TeldatiaDebug.Log("GameCounterManager.AddCounter(): 已有相同的counter，因此return。");
            return;
        }

        counters.Add(counter);
    }

    public void RemoveCounter(BaseCounter counter)
    {
        if (counters.Contains(counter))
        {
            counters.Remove(counter);
        }

        counter = null;
    }

    /// <summary>
    /// 重新排序所有計時器
    /// </summary>
    private void SortCounterTime()
    {
        counters.Sort((o1, o2) => { return o1.TargetTime.Ticks.CompareTo(o2.TargetTime.Ticks); });
    }

    private void Update()
    {
        if (counters.Count <= 0)
            return;

        // 取出Server時間，保證時間計時準確
        if (TeldatiaModuleManager.timeModule == null)
            return;

        // The loop runs over a copy. TimeUp may add a counter while it starts, and that would
        // otherwise change the list being looped over.
        var tempCounters = new List<BaseCounter>(counters);

        for (int i = 0; i < tempCounters.Count; i++)
        {
            var counter = tempCounters[i];
            // A counter fires only once the current time is strictly past its target. Equal ticks
            // wait one more frame.
            if (TeldatiaModuleManager.timeModule.Now.Ticks - counter.TargetTime.Ticks > 0)
            {
                var c = counter;
                counters.Remove(counter);
                StartCoroutine(c.TimeUp());
            }
        }
    }

    public void CleanCountersList()
    {
        counters.Clear();
    }
}

/*
 * Runs a scrolling marquee: broadcast packets go either straight into three display queues
 * (queSystem, queSystemOnTime, lstNormal) or into three packet lists that feed random defaults,
 * time-windowed entries and fixed-time slots. Readers pull from the queues in a fixed priority:
 * newest backend entry first, then newest on-time entry, then the lowest-weight normal entry, and
 * the random default pool fills the gap when all are empty. Three kinds of self-renewing counters
 * keep things moving: CheckMarqueeTimer re-runs the start/end window check, SpecificTimer inserts
 * fixed-time slots, and IntervalTimer pushes one message at a time to ShowMessageEventNow and then
 * schedules its successor. messageIndex, nowMsg and the queues are shared by all paths. A message
 * handed out by GetNextMessage or GetOneMessage stays queued until removeMsgQueue takes it out.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;


/// <summary>
/// 跑馬燈模組
/// Module: MarqueeModule
/// </summary>
public class MarqueeModule : TeldatiaModule, IMarqueeModule
{
    public enum MarqueeClientType
    {
        IMMEDIATE_BACKEND = 0,      // 後台新需求訊息
        IMMEDIATE_SERVER = 1,       // 使用Item獲得跑馬燈訊息
        DEFAULT = 2,                // 一般訊息 Gachu使用
        /// <summary>
        /// Set by AddNewMessage when a fixed-time slot is inserted; such entries go to
        /// queSystemOnTime.
        /// </summary>
        DEFAULT_ONTIME = 10,        // 有時間的訊息
    }

    /// <summary>
    /// 跑馬燈計算訊息用之資料結構
    /// </summary>
    public class MarqueeMessage
    {
        public string Message;

        /// <summary>
        /// Sort key for lstNormal, ascending, so a lower weight shows earlier; AddNewMessage builds
        /// it as a per-type base plus the running messageIndex.
        /// </summary>
        public int Weight;

        public int IntervalTime;

        public int repeatCount;

        /// <summary>
        /// IntervalTimer compares this with repeatCount: while showCount is below repeatCount, the
        /// message's own IntervalTime sets the next gap.
        /// </summary>
        public int showCount;

        public MarqueeClientType marqueeType;

        /// <summary>
        /// Playback position written by SetupRatio, only for whichever message is nowMsg.
        /// </summary>
        public float nowRatio;

        public MarqueeMessage(int _weight, string _message, int _intervalTime, int _repeat = 1, MarqueeClientType _type = MarqueeClientType.DEFAULT)
        {
            Weight = _weight;
            Message = _message;
            IntervalTime = _intervalTime;
            repeatCount = _repeat;
            showCount = 0;
            marqueeType = _type;
            nowRatio = 0.0f;
        }

        public MarqueeMessage(Packet.Marquee _marquee)
        {
            // 預設 1, 特定 2 新增類別須確認
            this.Weight = _marquee.type == Packet.Marquee.MarqueeType.DEFAULT ? 1 : 2;

            this.Message = _marquee.contentCompile();

            this.IntervalTime = _marquee.inervalTime;

            this.repeatCount = _marquee.repeat;

            this.showCount = 0;

            // The cast maps by numeric value, so a packet type becomes the MarqueeClientType with
            // the same number.
            this.marqueeType = (MarqueeClientType)_marquee.type;

            this.nowRatio = 0.0f;
        }
    }

    /// <summary>
    /// 跑馬燈時間計時器
    /// </summary>
    public class SpecificTimer : BaseCounter
    {
        private MarqueeModule mModule;
        public SpecificTimer(TimeSpan targetTime, MarqueeModule mModule_) : base(targetTime)
        {
            mModule = mModule_;
        }


        /// <summary>
        /// When the slot arrives, AddOnTimeMarquee inserts the slots now in range and, through
        /// CheckOnTimeRule, replaces this timer with one for the next slot.
        /// </summary>
        public override IEnumerator TimeUp()
        {
            if (mModule == null) yield break;

            mModule.AddOnTimeMarquee();

            yield break;
        }
    }

    /// <summary>
    /// 跑馬燈時間計時器
    /// </summary>
    public class CheckMarqueeTimer : BaseCounter
    {
        private MarqueeModule mModule;
        public CheckMarqueeTimer(TimeSpan targetTime, MarqueeModule mModule_) : base(targetTime)
        {
            mModule = mModule_;
        }

        /// <summary>
        /// Re-running CheckTimeRule activates or drops windowed marquees and schedules the next
        /// CheckMarqueeTimer, so these timers form a chain.
        /// </summary>
        public override IEnumerator TimeUp()
        {
            if (mModule == null) yield break;

            mModule.CheckTimeRule();

            yield break;
        }
    }

    /// <summary>
    /// 跑馬燈移除計時器
    /// </summary>
    public class RemoveMarqueeTimer : BaseCounter
    {
        public RemoveMarqueeTimer()
        {

        }

        public override IEnumerator TimeUp()
        {
            yield break;
        }
    }

    /// <summary>
    /// 增加下一次跑馬燈間隔計時器
    /// </summary>
    public class IntervalTimer : BaseCounter
    {
        private MarqueeModule mModule;
        public IntervalTimer(TimeSpan targetTime, MarqueeModule mModule_) : base(targetTime)
        {
            mModule = mModule_;
        }


        /// <summary>
        /// Each run adds exactly one new IntervalTimer on every path, so a single call to
        /// AddNextMarqueeTimer keeps the display loop going indefinitely.
        /// </summary>
        public override IEnumerator TimeUp()
        {
            if (mModule == null) yield break;

            if (mModule.ShowMessageEventNow != null)
            {
                MarqueeModule.MarqueeMessage mar = mModule.GetOneMessage();
                // With no text to show, the loop retries after the configured
                // MARQUEE_INTERVAL_TIME instead of stopping.
                if (mar == null || mar.Message == null)
                {
                    // 沒東西的話稍後再檢查一次
                    mModule.AddNextMarqueeTimer((int)ParameterData.Find(ParameterEnum.MARQUEE_INTERVAL_TIME));
                }
                else
                {
                    mModule.ShowMessageEventNow(mar.Message);

                    // A queued entry has showCount 0 and repeatCount 1, so its own IntervalTime
                    // sets the gap; a defaulNow draw has showCount 1, so the configured
                    // MARQUEE_INTERVAL_TIME applies.
                    mModule.AddNextMarqueeTimer(mar.showCount < mar.repeatCount ? mar.IntervalTime : (int)ParameterData.Find(ParameterEnum.MARQUEE_INTERVAL_TIME));
                }
            }
            else
            {
                // With no subscriber nothing is shown, but the timer is still renewed so display
                // resumes once one subscribes.
                mModule.AddNextMarqueeTimer((int)ParameterData.Find(ParameterEnum.MARQUEE_INTERVAL_TIME));
            }

            yield break;
        }
    }

    /// <summary>
    /// Fired once at the end of each AddNewMessage(type, ...) call, however many entries that call
    /// added.
    /// </summary>
    public Action showMessageEvent;
    /// <summary>
    /// Shared by every queue type; each new entry takes the next value, so weights stay unique and
    /// grow in insertion order.
    /// </summary>
    protected int messageIndex = 0;
    /// <summary>
    /// Last message handed out by GetNextMessage or GetOneMessage; removeMsgQueue deletes it from
    /// its queue and clears it.
    /// </summary>
    MarqueeMessage nowMsg;
    /// <summary>
    /// Current random default used by GetOneMessage; it is never placed in lstNormal.
    /// </summary>
    MarqueeMessage defaulNow;

    /// <summary>
    /// Receives the message text from IntervalTimer, one message per timer run.
    /// </summary>
    public Action<string> ShowMessageEventNow;

    // 即時類
    private List<MarqueeMessage> queSystem = new List<MarqueeMessage>();              // 後台類
    /// <summary>
    /// Read from the end, like queSystem, so the newest entry shows first; removeMsgQueue removes
    /// entries by reference.
    /// </summary>
    private List<MarqueeMessage> queSystemOnTime = new List<MarqueeMessage>();            // 指定時間插入類
    // 一般類
    private List<MarqueeMessage> lstNormal = new List<MarqueeMessage>();				// 其他類

    #region 時間調配
    // 預設清單
    private List<Packet.Marquee> defaultMarqueeList = new List<Packet.Marquee>();
    // 可有時間調配的系統類
    private List<Packet.Marquee> defaultTimeMarqueeList = new List<Packet.Marquee>();
    // 系統類指定時間
    private List<Packet.Marquee> defaultSystemOnTimeList = new List<Packet.Marquee>();
    #endregion

    public MarqueeModule()
    {

    }

    /// <summary>
    /// 取的下一個訊息
    /// </summary>
    /// <returns>下一個訊息之內容及顯示次數</returns>
    MarqueeMessage IMarqueeModule.GetNextMessage()
    {
        // 現有訊息
        if (queSystem.Count > 0)
        {
            // Nothing is removed here, so the same entry keeps coming back until removeMsgQueue
            // runs.
            nowMsg = queSystem.Last();

            return nowMsg;
        }
        else if (queSystemOnTime.Count > 0)
        {
            // 特定時間的跑馬燈
            nowMsg = queSystemOnTime.Last();

            return nowMsg;
        }
        // 一般訊息
        else if (lstNormal.Count > 0)
        {
            // lstNormal is sorted by ascending Weight, so item entries (base 200000) come before
            // plain defaults (base 400000).
            nowMsg = lstNormal.First();

            return nowMsg;
        }


        // Reached only when all three queues are empty: a still-set nowMsg is put back into
        // lstNormal to be shown again, otherwise a random default marquee is queued.
        if (nowMsg == null)
        {
            // 抓系統設定
            var mar = GetRandomMarquee();

            // Gacha以外的構想 - 依照比例作計算
            AddNewMessage(mar);
        }
        else
        {
            lstNormal.Add(nowMsg);
        }


        // 一般訊息
        if (lstNormal.Count > 0)
        {
            // nowMsg is not set on this path; the next call picks the entry up through the
            // lstNormal branch above.
            return lstNormal.First();
        }

        return null;
    }

    void IMarqueeModule.AddMessageEvent( Action showEvent )
    {
        showMessageEvent += showEvent;
    }

    void IMarqueeModule.RemoveMessageEvent( Action showEvent )
    {
        showMessageEvent -= showEvent;
    }


    /// <summary>
    /// 封包接收
    /// </summary>
    public void OnReceiveMarqueePacketBc(Packet.MarqueePacketBc _packet)
    {
        AddNewMarquee(_packet.marquee);
    }

    public void OnRefreshDefaultMarqueePacketBc(Packet.RefreshDefaultMarqueePacketBc _packet)
    {
        // Replaces every packet list and its timers with the new set.
        RefreshMarquee(_packet.marquees);
    }

    public override void Remove()
    {
        // Unregisters both broadcast handlers so packets stop reaching this module.
        var module = TeldatiaModuleManager.networkModule;
        module.RemovePacketHandler<Packet.MarqueePacketBc>();
        module.RemovePacketHandler<Packet.RefreshDefaultMarqueePacketBc>();
    }

    private void AddNewMarquee(Packet.Marquee mar)
    {
        // 插入類不用做系統類判斷
        if (mar.type == Packet.Marquee.MarqueeType.IMMEDIATE_BACKEND || mar.type == Packet.Marquee.MarqueeType.IMMEDIATE_SERVER)
        {
            AddNewMessage(mar);
        }
        else
        {
            // Wrapped as a one-element array so a single broadcast is filed and rescheduled like a
            // refresh, without clearing the stored lists first.
            AddMarquees(new Packet.Marquee[1] { mar });
        }
    }

    private void RefreshMarquee(List<Packet.Marquee> mars)
    {
        // Clearing first drops entries the new set no longer contains; without it, old sids would
        // stay in the pools.
        ClearMarqueeList();

        AddMarquees(mars.ToArray());
    }

    public void removeMsgQueue()
    {
        // 移除上次秀過的訊息
        if (nowMsg != null)
        {
            // The type decides the queue, matching where AddNewMessage stored the entry;
            // IMMEDIATE_SERVER and DEFAULT both live in lstNormal.
            switch (nowMsg.marqueeType)
            {
                case MarqueeClientType.IMMEDIATE_BACKEND:
                    if (queSystem.Count > 0)
                    {
                        queSystem.Remove(nowMsg);
                    }
                    break;
                case MarqueeClientType.DEFAULT_ONTIME:
                    if (queSystemOnTime.Count > 0)
                    {
                        queSystemOnTime.Remove(nowMsg);
                    }
                    break;
                case MarqueeClientType.IMMEDIATE_SERVER:
                default:
                    if (lstNormal.Count > 0)
                    {
                        lstNormal.Remove(nowMsg);
                    }
                    break;

            }

            // Cleared so a second call, or the empty-queue branch of GetNextMessage, does not act
            // on the same message again.
            nowMsg = null;
        }
    }

    /// <summary>
    /// 設定播放位置
    /// </summary>
    /// <param name="ratio"></param>
    public void SetupRatio(float ratio)
    {
        if (nowMsg != null)
        {
            nowMsg.nowRatio = ratio;
        }
    }

    /// <summary>
    /// 總筆數
    /// </summary>
    /// <returns></returns>
    public int MessageCount()
    {
        // queSystemOnTime entries are not included in this count.
        return queSystem.Count + lstNormal.Count;
    }

    /// <summary>
    /// 插入訊息
    /// </summary>
    /// <param name="mar">Mar.</param>
    /// <param name="defaultOnTime">If set to <c>true</c> default on time.</param>
    public void AddNewMessage(Packet.Marquee mar, bool defaultOnTime = false)
    {
        // Packet types other than the three checked here add nothing and do not fire
        // showMessageEvent; defaultOnTime only matters for DEFAULT packets.
        if (mar.type == Packet.Marquee.MarqueeType.IMMEDIATE_BACKEND)
        {
            AddNewMessage(MarqueeClientType.IMMEDIATE_BACKEND, mar.contentCompile(), mar.repeat, mar.inervalTime);
        }
        else if (mar.type == Packet.Marquee.MarqueeType.IMMEDIATE_SERVER)
        {
            AddNewMessage(MarqueeClientType.IMMEDIATE_SERVER, mar.contentCompile(), mar.repeat, mar.inervalTime);
        }
        else if (mar.type == Packet.Marquee.MarqueeType.DEFAULT)
        {
            if (defaultOnTime)
            {
                AddNewMessage(MarqueeClientType.DEFAULT_ONTIME, mar.contentCompile(), mar.repeat, mar.inervalTime);
            }
            else
            {
                AddNewMessage(MarqueeClientType.DEFAULT, mar.contentCompile(), mar.repeat, mar.inervalTime);
            }

        }
    }

    /// <summary>
    /// 插入訊息
    /// </summary>
    public void AddNewMessage(MarqueeClientType type, string message, int repeat = 1, int interval = 5)
    {
        // Each repeat becomes its own entry with repeatCount 1: repeat 3 gives three entries with
        // consecutive weights, and repeat 0 adds nothing but still fires showMessageEvent below.
        for( int i=0; i<repeat; i++)
        {
            // 將訊息推進系統類或一般類隊列
            switch (type)
            {
                // 後台新需求訊息
                case MarqueeClientType.IMMEDIATE_BACKEND:
                    // Weight bases are 0 backend, 100000 on-time, 200000 item and 400000 default,
                    // each plus messageIndex; only lstNormal is ordered by them.
                    queSystem.Add(new MarqueeMessage(0 + this.messageIndex++, message, interval, 1, type));
                    break;
                // 指定時間的訊息
                case MarqueeClientType.DEFAULT_ONTIME:
                    queSystemOnTime.Add(new MarqueeMessage(100000 + this.messageIndex++, message, interval, 1, type));
                    break;
                // 使用Item獲得跑馬燈
                case MarqueeClientType.IMMEDIATE_SERVER:
                    lstNormal.Add(new MarqueeMessage(200000 + this.messageIndex++, message, interval, 1, type));
                    // With messageIndex at 7, a new item entry of weight 200007 sorts ahead of an
                    // older default of weight 400003.
                    lstNormal.Sort((x, y) =>
                    {
                        if (x.Weight > y.Weight) return 1;
                        if (x.Weight < y.Weight) return -1;
                        return 0;
                    }
                    );
                    break;
                // 一般訊息
                default:
                    // Any other type reaching here is stored as DEFAULT.
                    lstNormal.Add(new MarqueeMessage(400000 + this.messageIndex++, message, interval, 1, MarqueeClientType.DEFAULT));
                    lstNormal.Sort((x, y) =>
                    {
                        if (x.Weight > y.Weight) return 1;
                        if (x.Weight < y.Weight) return -1;
                        return 0;
                    }
                    );
                    break;
            }
        }
        

        // 觸發訊息
        if (showMessageEvent != null)
            showMessageEvent();
    }

    #region 跑馬燈顯示控制

    // 刷新，但Timer下設定好時間後一定會先做一次
    private void ClearMarqueeList()
    {
        // MonoBehavior物件成員變數初始化並非在constructor，
        // 使用constructor中的初始化參數在後續行為中不可行
        defaultMarqueeList.Clear();
        defaultTimeMarqueeList.Clear();
        defaultSystemOnTimeList.Clear();

        // Only the first SpecificTimer and the first CheckMarqueeTimer are removed here; the
        // follow-up AddMarquees call schedules new ones, and each scheduler removes all timers of
        // its kind before adding its own.
        var module = TeldatiaModuleManager.counterModule;
        var timer = module.GetCounters<SpecificTimer>();
        if (timer.Count > 0)
        {
            module.RemoveCounter(timer[0]);
        }

        var checkTimers = module.GetCounters<CheckMarqueeTimer>();
        if (checkTimers.Count > 0)
        {
            module.RemoveCounter(checkTimers[0]);
        }
    }

    /// <summary>
    /// Only DEFAULT packets are filed: untimed ones go into the random pool, time-limited ones with
    /// a specific time go into the slot list, and other time-limited ones go into
    /// defaultTimeMarqueeList, which CheckTimeRule moves into the pool.
    /// </summary>
    public void AddMarquees(Packet.Marquee[] marquees)
    {
        // 抓出所有預設類的
        var defaultMarquees = marquees.Where(x => x.type == Packet.Marquee.MarqueeType.DEFAULT);

        // 再抓出預設類中不包含時間條件的
        var untimedMarquees = defaultMarquees.Where(x => x.isTimeLimit == false && x.isSpecificTime == false);
        foreach (var marquee in untimedMarquees)
        {
            // 獨立插入預設list
            AddMarqueeToDefaultMarqueeList(marquee);
        }

        // 再抓出預設類中包含時間條件的
        var timedMarquees = defaultMarquees.Where(x => x.isTimeLimit == true);
        foreach (var marquee in timedMarquees)
        {
            // 特定時間點
            if (marquee.isSpecificTime)
            {
                AddMarqueeToSystemOnTimeList(marquee);
            }
            else
            {
                defaultTimeMarqueeList.Add(marquee);
            }
        }

        // 設定時間
        CheckTimeRule();
        // CheckTimeRule runs first so the pools match the current windows; AddOnTimeMarquee then
        // inserts slots near now and schedules the next SpecificTimer.
        AddOnTimeMarquee();
    }

    public void CheckTimeRule()
    {
        var module = TeldatiaModuleManager.timeModule;
        // Windows are compared as server-time longs, while the wake-up timer is built from that
        // time converted back to local time.
        long timeNow = module.ConvertToServerTime(module.Now);

        // 先刪過期的
        var expiredMarquees = defaultTimeMarqueeList.Where(x =>
            x.isTimeLimit &&
            x.endTime <= timeNow
        );
        // Expired entries leave the pool but stay in defaultTimeMarqueeList, so they are matched
        // again on each later run.
        foreach (var marquee in expiredMarquees)
        {
            if (marquee.isSpecificTime)
            {
                RemoveMarqueeFromDefaultMarqueeList(marquee, defaultSystemOnTimeList);
            }
            else
            {
                RemoveMarqueeFromDefaultMarqueeList(marquee, defaultMarqueeList);
            }
        }

        var unexpiredMarquees = defaultTimeMarqueeList.Where(x => 
            x.isTimeLimit &&
            x.endTime > timeNow
        );
        var startedMarquees = unexpiredMarquees.Where(x => x.startTime <= timeNow);
        // The add helpers drop any entry with the same sid first, so re-running this on every
        // wake-up does not duplicate entries.
        foreach (var marquee in startedMarquees)
        {
            // 特定時間點
            if (marquee.isSpecificTime)
            {
                AddMarqueeToSystemOnTimeList(marquee);
            }
            else
            {
                AddMarqueeToDefaultMarqueeList(marquee);
            }
        }

        // 時間到後要重排程
        long maxTimeLimit = long.MaxValue;
        // The wake-up is the nearest boundary: with timeNow 1000, A (start 900, end 1200) gives
        // 1200 and B (start 1100) gives 1100, so the timer is set for 1100.
        foreach (var marquee in unexpiredMarquees)
        {
            // 找未開始的
            if (timeNow < marquee.startTime)
            {
                if (maxTimeLimit > marquee.startTime)
                {
                    maxTimeLimit = marquee.startTime;
                }
            }
            else
            {
                if (maxTimeLimit > marquee.endTime)
                {
                    maxTimeLimit = marquee.endTime;
                }
            }
        }

        // long.MaxValue means nothing is pending, so no timer is set and the chain waits for the
        // next broadcast or refresh.
        if (maxTimeLimit != long.MaxValue)
        {
            var cModule = TeldatiaModuleManager.counterModule;
            var timers = cModule.GetCounters<CheckMarqueeTimer>();
            // All older check timers are removed first so that only one chain runs.
            foreach (var oldTimer in timers)
            {
                cModule.RemoveCounter(oldTimer);
            }

            DateTime targetTime = module.ConvertToLocalTime(maxTimeLimit);
            CheckMarqueeTimer timer = new CheckMarqueeTimer(new TimeSpan(targetTime.Ticks), this);
            cModule.AddCounter(timer);
        }
    }

    /// <summary>
    /// 檢查典要在特定日期的清單
    /// </summary>
    private void CheckOnTimeRule()
    {
        DateTime maxTime = DateTime.MaxValue;
        DateTime skipBefore = TeldatiaModuleManager.timeModule.Now.AddMinutes(2.0f);
        foreach (var marquee in this.defaultSystemOnTimeList)
        {
            foreach (var dt in marquee.SpecificTime)
            {
                // Slots already past or inside the match window of AddOnTimeMarquee are skipped.
                // The wake-up lands on the earliest remaining slot, inside that window.
                if (dt >= skipBefore && dt < maxTime)
                    maxTime = dt;
            }
        }

        // With no future slot, no new timer is added and any existing SpecificTimer is left in
        // place.
        if( maxTime == DateTime.MaxValue ) { return; }

        // 有指定時間
        var module = TeldatiaModuleManager.counterModule;
        var timers = module.GetCounters<SpecificTimer>();
        foreach( var oldTimer in timers )
        {
            module.RemoveCounter(oldTimer);
        }
        SpecificTimer timer = new SpecificTimer(new TimeSpan(maxTime.Ticks), this); 
        
        module.AddCounter(timer);
    }

    /// <summary>
    /// 有指定時間的跑馬燈插入
    /// </summary>
    private void AddOnTimeMarquee()
    {
        DateTime now = TeldatiaModuleManager.timeModule.Now;

        // Both ends are open: at now 10:00 a slot at 10:01 is inserted, while a slot at exactly
        // 10:02 is left for CheckOnTimeRule to schedule.
        DateTime targetTimeMin = now.AddMinutes(-2.0f);
        DateTime targetTimeMax = now.AddMinutes(2.0f);

        foreach (var marquee in this.defaultSystemOnTimeList)
        {
            foreach (var dt in marquee.SpecificTime)
            {
                // 一但時間合理就先秀一次
                if (targetTimeMin < dt && dt < targetTimeMax)
                {
                    // Each matching slot inserts repeat DEFAULT_ONTIME entries into
                    // queSystemOnTime.
                    this.AddNewMessage(marquee, defaultOnTime: true);
                }
            }
        }

        CheckOnTimeRule();
    }

    private void AddMarqueeToDefaultMarqueeList(Packet.Marquee mar)
    {
        // Replacing by sid keeps one entry per sid; a packet whose content compiles to null or
        // empty is dropped, which also removes the older stored version.
        RemoveMarqueeFromDefaultMarqueeList(mar, defaultMarqueeList);

        if (mar.contentCompile() != null && mar.contentCompile() != string.Empty)
        {
            defaultMarqueeList.Add(mar);
        }
    }

    private void AddMarqueeToSystemOnTimeList(Packet.Marquee mar)
    {
        RemoveMarqueeFromDefaultMarqueeList(mar, defaultSystemOnTimeList);

        if (mar.contentCompile() != null && mar.contentCompile() != string.Empty)
        {
            defaultSystemOnTimeList.Add(mar);
        }
    }

    private void RemoveMarqueeFromDefaultMarqueeList(Packet.Marquee mar, List<Packet.Marquee> marList)
    {
        // Matches on sid rather than reference, so a fresh packet object for the same marquee
        // replaces the stored one; only the first match is removed.
        var storedMarquee = marList.FirstOrDefault(x => x.sid == mar.sid);
        if (storedMarquee != null)
        {
            marList.Remove(storedMarquee);
        }
    }

    /// <summary>
    /// 取的系統類隨機的訊息
    /// </summary>
    /// <returns>The marquee.</returns>
    public Packet.Marquee GetRandomMarquee()
    {
        if (defaultMarqueeList.Count <= 0)
            return new Packet.Marquee();

        // The integer overload excludes the upper bound: a count of 3 gives index 0, 1 or 2.
        int number = UnityEngine.Random.Range(0, defaultMarqueeList.Count);

        return defaultMarqueeList[number];
    }

    /// <summary>
    /// 取得系統類的隨機清單
    /// </summary>
    /// <returns>The random marquees.</returns>
    public List<Packet.Marquee> GetRandomMarquees()
    {
        List<Packet.Marquee> marquees = new List<Packet.Marquee>();

        if (defaultMarqueeList.Count <= 0)
            return null;

        int number = UnityEngine.Random.Range(0, defaultMarqueeList.Count);

        marquees.Add(defaultMarqueeList[number]);


        return marquees;
    }

    /// <summary>
    /// 降低數量使用Gacha要求～
    /// </summary>
    /// <returns></returns>
    private MarqueeMessage GetOneMessage()
    {
        // 現有訊息
        if (queSystem.Count > 0)
        {
            // Uses the same priority as GetNextMessage for the two system queues and sets nowMsg
            // for removeMsgQueue, but never reads lstNormal.
            nowMsg = queSystem.Last();

            return nowMsg;
        }
        // 特定時間訊息
        else if (queSystemOnTime.Count > 0)
        {
            nowMsg = queSystemOnTime.Last();

            return nowMsg;
        }

        // 設定循環
        if (defaulNow == null || defaulNow.showCount >= defaulNow.repeatCount)
        {
            // 抓系統設定
            var mar = GetRandomMarquee();

            // defaulNow is built with repeatCount 1 and showCount 1, so the next call sees 1 >= 1
            // and draws a new random marquee; the else branch runs only if repeatCount is raised
            // above 1.
            defaulNow = new MarqueeMessage(400000 + this.messageIndex++, mar.contentCompile(), mar.inervalTime, 1, MarqueeClientType.DEFAULT);
            defaulNow.showCount = 1;
            return defaulNow;
        }
        else
        {
            defaulNow.showCount++;
            return defaulNow;
        }
    }

    public void AddMessageEventNow(Action<string> messageEvent)
    {
        ShowMessageEventNow += messageEvent;
    }

    public void RemoveMessageEventNow(Action<string> messageEvent)
    {
        ShowMessageEventNow -= messageEvent;
    }


    public void AddNextMarqueeTimer(int second)
    {
        var module = TeldatiaModuleManager.counterModule;

        // The target is local now plus second, passed as ticks; existing IntervalTimers stay, so
        // each outside call adds one more self-renewing loop.
        module.AddCounter(new IntervalTimer(new TimeSpan(TeldatiaModuleManager.timeModule.Now.AddSeconds(second).Ticks), this));
    }

    #endregion

}

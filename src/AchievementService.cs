/*
 * Tracks achievement and VIP-reward hint state for the homepage, and runs the noon and night
 * roll-call rewards. AchievementEveryListInit reads whether each roll-call reward has been
 * collected. It then loads the window definitions once and starts AchievementNamedCounter, which
 * sets IsNamed. CheckHintPacket only raises the update flags. AchievementStateInit clears them
 * when fresh counts arrive from the server. SetAchievementState and OnGetReward adjust the cached
 * state as rewards are claimed.
 */
using Packet;
using System.Linq;

/// <summary>
/// 成就系統管理
/// </summary>
public class AchievementService : ServiceBase, IAchievementService
{
    /// <summary>
    /// These are the achievement ids of the two roll-call rewards in the achievement list.
    /// </summary>
    private const long NoonReward = 5000001L;

    private const long NightReward = 5000002L;

    /// <summary>
    /// These are the IntervalData ids that hold the start and end "HH:mm" strings of each roll-call
    /// window.
    /// </summary>
    private const long NoonDataId = 1800000201L;

    private const long NightDataId = 1800000202L;

    /// <summary>
    /// 是否有新的成就可以領取
    /// </summary>
    private bool achievementUpdate;

    /// <summary>
    /// VIP 領獎
    /// </summary>
    private bool vipRewardUpdate;

    /// <summary>
    /// 取得午覺獎勵
    /// </summary>
    public bool hasGetNoonReward { get; private set; }

    /// <summary>
    /// 取得晚自習獎勵
    /// </summary>
    public bool hasGetNightReward { get; private set; }

    /// <summary>
    /// 檢查首頁紅點更新類型
    /// </summary>
    public bool AchievementUpdateType
    {
        get { return achievementUpdate; }
    }

    public bool VipRewardUpdateType
    {
        get { return vipRewardUpdate; }
    }

    public bool IsNamed { get; set; }

    private bool isInitNamedCounter;

    public IntervalData NoonData { get; private set; }

    public IntervalData NightData { get; private set; }

    public void CheckHintPacket(HintPacketBc packet)
    {
        // A pushed hint only turns the flags on. They go back to false only when the
        // AchievementStateInit response replaces the cached state.
        if (packet.hints.Where(x => x.systemId == (long)SystemIdEnum.ACHIEVEMENT).Count() > 0)
            achievementUpdate = true;

        if (packet.hints.Where(x => x.systemId == (long)SystemIdEnum.VIP_REWARD).Count() > 0)
            vipRewardUpdate = true;
    }

    public bool IsAchievementStateInit { get; set; }

    public GetAchievementStatePacketRes AchievementState { get; set; }

    /// <summary>
    /// 成就狀態初始化
    /// </summary>
    public void AchievementStateInit()
    {
        // The state is cleared before sending, so while the request is pending
        // CheckHomepageAchievementState relies only on the flags and IsNamed.
        IsAchievementStateInit = false;
        AchievementState = null;
        System.Action<GetAchievementStatePacketRes> onResponse = delegate(GetAchievementStatePacketRes _AchievementStateInitResponceEvent)
        {
            this.AchievementState = _AchievementStateInitResponceEvent;
            this.IsAchievementStateInit = true;
            this.achievementUpdate = false;
            this.vipRewardUpdate = false;
            //更新首頁
            TeldatiaModuleManager.dataModule.homepageService.SetupHints(SystemIdEnum.ACHIEVEMENT, CheckHomepageAchievementState());
            TeldatiaModuleManager.dataModule.homepageService.SetupHints(SystemIdEnum.VIP_REWARD, CheckHomepageVipHint());
        };
        var _INetworkModule = TeldatiaModuleManager.networkModule;
        _INetworkModule.AddPacketHandler<GetAchievementStatePacketRes>(onResponse, 1);
        var packet = new GetAchievementStatePacket();
        _INetworkModule.SendPacket(packet, false);
    }

    /// <summary>
    /// 每日任務登入初始化
    /// </summary>
    public void AchievementEveryListInit()
    {
        var packet = new GetAchievementListPacket();
        // The response is matched by packet type through View.SendPacketToServer rather than by a
        // handler registered here.
        packet.type = 0;
        System.Action<GetAchievementListPacketRes> onResponse = delegate(GetAchievementListPacketRes getAchievementListPacketRes)
        {
            var noonReward = getAchievementListPacketRes.achievementData
                .FirstOrDefault(x => x.id == NoonReward);
            var nightReward = getAchievementListPacketRes.achievementData
                .FirstOrDefault(x => x.id == NightReward);

            // A reward missing from the list counts as not collected.
            hasGetNoonReward = (noonReward != null) && (noonReward.type == (int)AchievementType.HasGet);
            hasGetNightReward = (nightReward != null) && (nightReward.type == (int)AchievementType.HasGet);

            // This runs after both reward flags are set, because the counter's constructor reads
            // them to set IsNamed.
            NamedCounterInit();
        };

        View.SendPacketToServer<GetAchievementListPacketRes>(packet, onResponse, true);
    }

    private void NamedCounterInit()
    {
        // The guard means repeated list refreshes do not start a second chain of roll-call
        // counters.
        if (isInitNamedCounter) return;

        // The window data must be loaded before the counter is built, since its constructor reads
        // NoonData and NightData.
        NoonData = TeldatiaModuleManager.dataModule.LoadSourceData<IntervalData>().FirstOrDefault(x => x.id.Equals(NoonDataId));

        NightData = TeldatiaModuleManager.dataModule.LoadSourceData<IntervalData>().FirstOrDefault(x => x.id.Equals(NightDataId));

        TeldatiaModuleManager.counterModule.AddCounter(new AchievementNamedCounter());

        isInitNamedCounter = true;
    }

    /// <summary>
    /// 檢查首頁成就狀態
    /// </summary>
    public bool CheckHomepageAchievementState()
    {
        // The checks run in order: a pushed hint, then an open and unclaimed roll-call, then any
        // cached pending count in the three achievement categories.
        if (achievementUpdate)
            return true;

        if (IsNamed)
            return true;

        if (AchievementState != null)
        {
            if (AchievementState.everydayState > 0 || AchievementState.lifelongState > 0 || AchievementState.commanderState > 0)
                return true;
            else
                return false;
        }
        else
            return false;
    }

    /// <summary>
    /// 檢查首頁VIP狀態
    /// </summary>
    public bool CheckHomepageVipHint()
    {
        if (vipRewardUpdate)
            return true;

        if (AchievementState != null)
        {
            return AchievementState.dailyRewardState > 0;
        }
        else
            return false;
    }

    /// <summary>
    /// This requires AchievementState to be loaded. Counts are lowered by one per claim and never
    /// go below zero.
    /// </summary>
    public void SetAchievementState(int type, AchievementData achievement)
    {
        switch (type)
        {
            case (int)AchievementTitleType.Daily:
                // Roll-call rewards are daily entries, but they are not counted in everydayState.
                // Claiming one leaves the count unchanged.
                if (achievement.id == NoonReward || achievement.id == NightReward) return;

                if (AchievementState.everydayState > 0)
                    AchievementState.everydayState--;
                break;
            case (int)AchievementTitleType.LifeLong:
                if (AchievementState.lifelongState > 0)
                    AchievementState.lifelongState--;
                break;
            case (int)AchievementTitleType.Commander:
                if (AchievementState.commanderState > 0)
                    AchievementState.commanderState--;
                break;
            case (int)AchievementTitleType.DailyReward:
                if (AchievementState.dailyRewardState > 0)
                    AchievementState.dailyRewardState--;
                break;
        }
    }

    public void OnGetReward(AchievementData achievement)
    {
        if (achievement.id == NoonReward)
        {
            hasGetNoonReward = true;
            // Once either roll-call reward is taken, the roll-call hint is off until the next
            // counter recomputes it.
            IsNamed = false;
        }
        else if (achievement.id == NightReward)
        {
            hasGetNightReward = true;
            IsNamed = false;
        }
    }
}

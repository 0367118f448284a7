/*
 * Keeps the client-side state of a ten-floor trial tower. It asks the server for the current
 * floor, that floor's defenders and their HP, tracks the player team's HP across fights, and moves
 * a TrialTowerState value through fighting, passing, reward claiming, full clear and a timed
 * search phase. Each request goes through NetworkModule.SendPacketToServer, and its reply handler
 * updates the shared fields (levelInfo, FloorNow, towerState, the HP lists and the used reset and
 * search counts) before or around invoking the caller's callback. A battle runs as
 * SendBattleStartPacket, then SetupBattleEndAttackHp and SetupBattleEndDefendHp with HP changes,
 * then SendBattleEndPacket, then GetBattleReward or SendGetRewardEndPacket. A search starts with
 * SetSearchCallback; a TrialSearchTimeOut counter calls OnSearchFinished when the end time
 * arrives, and GetSearchReward collects the results. Setting levelInfo to null makes the next
 * GetTrialTowerInfo call reload everything from the server.
 */
using Packet;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 试炼之塔的逻辑操作
/// </summary>
public class TrialTowerService : ServiceBase, ITrialTowerService
{
    /// <summary>
    /// Handler id passed to the event module's RemoveHandler when the service is destroyed.
    /// </summary>
    private int resetEventId;

    /// <summary>
    /// Filled on the first read of mMissionData and reused afterwards.
    /// </summary>
    private MissionData missionDataCache;
    /// <summary>
    /// 进行挑战的记录
    /// </summary>
    private Dictionary<int, FloorEnemyInfo> levelEnemyList = new Dictionary<int, FloorEnemyInfo>();

    /// <summary>
    /// 现在进行挑战的等级信息
    /// </summary>
    private FloorEnemyInfo levelInfo;

    /// <summary>
    /// 现在的玩家队伍的血量信息，
    /// 
    /// </summary>
    private List<Packet.PartnerHP> partnerHpList = new List<Packet.PartnerHP>();

    /// <summary>
    /// 试炼之塔的状态
    /// </summary>
    private TrialTowerState towerState;

    /// <summary>
    /// 搜索的结束时间
    /// </summary>
    private DateTime searchFinishTime;

    /// <summary>
    /// 已经加速的时间、
    /// </summary>
    private int alreadyPlusTime;

    /// <summary>
    /// 是否是正在战斗的状态
    /// </summary>
    private bool isBattleState = false;

    /// <summary>
    /// 战斗中的战斗Id
    /// </summary>
    private int battleId;

    /// <summary>
    /// 已经死亡的Id
    /// </summary>
    public List<long> NewDeadId = new List<long>();

    /// <summary>
    /// 时间模块
    /// </summary>
    private ITimeModule timeModule;

    /// <summary>
    /// 已经重置的次数
    /// </summary>
    private int alreadyResetCount;

    /// <summary>
    /// 已经搜索的次数
    /// </summary>
    private int alreadySearchCount;

    /// <summary>
    /// 结束战斗时候的攻击者的队伍。
    /// </summary>
    private List<Packet.Partner> attackTeam = new List<Packet.Partner>();

    /// <summary>
    /// 现在的防御队伍的HP值
    /// </summary>
    private List<Packet.PartnerHP> defendTeamHpList = new List<Packet.PartnerHP>();

    /// <summary>
    /// 搜索完成后事件
    /// </summary>
    private Action OnSearchFinishedCallback;

    /// <summary>
    /// vip的最大重置次数
    /// </summary>
    private int vipMaxCount;

    /// <summary>
    /// 初始化方法
    /// </summary>

    public override void Initialize()
    {
        base.Initialize();
        // Caches the time module; GetSearchTime fetches it again if this field is still null.
        timeModule = TeldatiaModuleManager.timeModule;
        // The reward lists exist from the start so GetSearchReward can Clear them before any reply
        // has arrived.
        this.SearchRewardPackages = new List<Package>();
        this.SearchRewardTitles = new List<string>();
    }

    

    /// <summary>
    /// 结束的方法
    /// </summary>
    public override void OnDestroy()
    {
        // Unregisters the handler stored in resetEventId before the base class tears down.
        TeldatiaModuleManager.eventModule.RemoveHandler(resetEventId);
        base.OnDestroy();
    }

    /// <summary>
    /// Looks up mission data for a fixed mission id once and caches it; SendBattleStartPacket puts
    /// it into the CommonBattleInfo for the tower battle view.
    /// </summary>
    public MissionData mMissionData
    {
        get
        {
            // A null result is not cached, so the lookup is repeated on the next read.
            if (missionDataCache == null)
            {
                missionDataCache = this.dataModule.missionService.GetMissionData(1300000458);
            }
            return missionDataCache;
        }
    }



    /// <summary>
    /// 拿到闯关到几层的层数信息
    /// </summary>
    public FloorEnemyInfo FloorInfo
    {
        // Returns levelInfo as is, so it is null before GetTrialTowerInfo's reply, after a reset
        // timer or reorganize, and after claiming a reward below the top floor.
        get { return levelInfo; }
    }

    /// <summary>
    /// 下一个层的时候还有没有准备好
    /// </summary>
    public bool IsNextFloorNotReady { get; set; }

    /// <summary>
    /// 装备
    /// </summary>
    public List<Equipment> EnemyEquips
    {
        get
        {
            // This getter and the other Enemy getters dereference levelInfo, so they need a loaded
            // floor from GetTrialTowerInfo, SetGetEnemyCallback or GetLevelEnemyInfo first.
            return levelInfo.enemyEquip;
        }
    }

    /// <summary>
    /// 宝物
    /// </summary>
    public List<Treasure> EnemyTreasures
    {
        get
        {
            return levelInfo.enemyTreasure;
        }
    }

    /// <summary>
    /// 神器
    /// </summary>
    public List<HolyTreasure> EnemyHolyTreasures
    {
        get
        {
            return levelInfo.enemyHolyTreasure;
        }
    }

    /// <summary>
    /// 星级总数
    /// </summary>
    public int EnemyStarSum
    {
        get
        {
            return levelInfo.enemyStarSum;
        }
    }

    /// <summary>
    /// 魔神经验
    /// </summary>
    public List<LeagueResearch> EnemyLeagueResearchList
    {
        get
        {
            return levelInfo.enemyLeagueResearchList;
        }
    }

    /// <summary>
    /// 拿到闯关到几层的层数信息
    /// </summary>
    public void GetTrialTowerInfo(Action callback = null)
    {
        // Requests the server only while levelInfo is null; with a cached floor the callback runs
        // at once without a request.
        if (levelInfo == null)
        {
            TrialTowerGetInfoPacket pak = new TrialTowerGetInfoPacket();

            NetworkModule.SendPacketToServer<TrialTowerGetInfoPacketRes>(pak, resPacket =>
            {
                // levelInfo must be assigned before UpdateDefendTeamHpList, which reads its hps
                // and defenders.
                levelInfo = new FloorEnemyInfo(resPacket.nowFloorInfo);
                alreadyResetCount = resPacket.resetTime;
                // The player HP table is replaced with the server's values so entries from an
                // earlier run do not survive.
                partnerHpList.Clear();
                partnerHpList.AddRange(resPacket.partnerHpList);
                UpdateDefendTeamHpList();
                // The server end time is converted to local time because it is compared with
                // timeModule.Now below and shown by GetSearchTime.
                searchFinishTime = TeldatiaModuleManager.timeModule.ConvertToLocalTime(resPacket.endTime);


                alreadyPlusTime = resPacket.usedTime;

                FloorNow = resPacket.nowFloorInfo.floorId;

                // A trialTowerState of 0 from the server means the battle phase; any other value
                // means the search phase. Both branches store the same search count.
                if (resPacket.trialTowerState == 0)
                {
                    isBattleState = true;
                    this.alreadySearchCount = resPacket.searchTime;
                }
                else
                {
                    isBattleState = false;
                    this.alreadySearchCount = resPacket.searchTime;
                }
                //如果是战斗状态，那么战斗结果可能是0，1，2.三种情况
                if (isBattleState)
                {
                    //hasReward:0: 正在打  1:没打赢    2：打赢
                    if (resPacket.nowFloorInfo.hasReward == 0)
                    {
                        // hasReward 0 means the floor is still being fought.
                        towerState = TrialTowerState.Fighting;

                    }
                    else if (resPacket.nowFloorInfo.hasReward == 1)
                    {
                        // hasReward 1 maps to Pass, where a floor reward is waiting to be claimed.
                        towerState = TrialTowerState.Pass;
                    }
                    else if (resPacket.nowFloorInfo.hasReward == 2)
                    {
                        // hasReward 2 maps to AllClear; any value other than 0, 1 or 2 leaves
                        // towerState as it was.
                        towerState = TrialTowerState.AllClear;
                    }
                }
                else
                {
                    //搜索状态
                    towerState = TrialTowerState.Search;

                    // An end time above 0 means a search was started. Example: end at 10:30 with
                    // Now at 10:20 restarts the counter in Searching; with Now at 10:40 the state
                    // becomes SearchFinished at once.
                    if (resPacket.endTime > 0)
                    {
                        //1、如果结束时间大于当前的时间，那么说明是正在进行中
                        if (searchFinishTime > TeldatiaModuleManager.timeModule.Now)
                        {
                            // StartSearchCounter sets Searching and registers the timeout counter
                            // that later calls OnSearchFinished.
                            StartSearchCounter(searchFinishTime.Ticks);
                        }
                        else//2、如果已经超过结束时间，那么拿到这个结束的状态
                        {
                            towerState = TrialTowerState.SearchFinished;
                        }
                    }
                    //3、也可能是点了领取奖励，
                    else
                    {
                        // With no end time and no searches left, the search rewards count as
                        // collected; with searches left the state stays Search.
                        if (SearchCount <= 0)
                        {
                            towerState = TrialTowerState.SearchRewardFinished;
                        }
                    }

                }

                // Removing first keeps Dictionary.Add from throwing when this floor is already
                // cached, so the fresh data replaces the old entry.
                if (levelEnemyList.ContainsKey(FloorNow))
                {
                    levelEnemyList.Remove(FloorNow);
                }
                levelEnemyList.Add(FloorNow,levelInfo);


                // Refreshes the home page hint for the tower with whether a reset is currently
                // allowed.
                TeldatiaModuleManager.dataModule.homepageService.SetupHints(SystemIdEnum.TRIAL_TOWER, IsCanReset());
                if (callback != null)
                {
                    callback();
                }

            }, true);
        }
        else
        {
            if (callback != null)
            {
                callback();
            }
        }
    }


    /// <summary>
    /// 剩下的重置次数
    /// </summary>
    /// 
    public int ResetCount
    {
        get
        {

            // Mathf.Max keeps the result from going negative. Example: max 1 and one reset used
            // gives 0.
            return Mathf.Max(0, ResetMaxCount - alreadyResetCount);

        }
    }

    /// <summary>
    /// 还剩下的搜索次数
    /// </summary>
    public int SearchCount
    {
        get
        {
            // Example: a VIP allowance of 3 with 1 search used gives 2; the result does not drop
            // below 0.
            return Mathf.Max(0, SearchMaxCount - alreadySearchCount);
        }
    }

    /// <summary>
    /// 最大的重置次数
    /// </summary>
    public int ResetMaxCount
    {
        get
        {
            // The reset allowance is fixed at one.
            return 1;
        }
    }

    /// <summary>
    /// 最大的搜索次数
    /// </summary>
    public int SearchMaxCount
    {
        get
        {
            // The search allowance comes from the player's current VIP data, so it changes when
            // the VIP level changes.
            return TeldatiaModuleManager.dataModule.playerService.vipData.trialTowerSearchTime;
        }
    }

    /// <summary>
    /// 请求获取
    /// </summary>
    /// <param name="level"></param>
    /// <param name="getEnemyCallback"></param>
    public void GetLevelEnemyInfo(int level, Action<FloorEnemyInfo> getEnemyCallback)
    {
        // Floors outside 1 to 10 are answered with null and no request is sent.
        if (level <= 0 || level > 10)
        {
            if (getEnemyCallback != null)
            {
                getEnemyCallback(null);
            }
            return;
        }
        // A cache miss sends a request and answers in the reply; a cache hit answers synchronously
        // with the stored entry.
        if (!levelEnemyList.ContainsKey(level))
        {
            TrialTowerGetEnemyPacket pak = new TrialTowerGetEnemyPacket() { floorId = level };

            NetworkModule.SendPacketToServer<TrialTowerGetEnemyPacketRes>(pak, resPacket =>
            {
                if (resPacket.errorCode == 0)
                {
                    // The fetched floor also becomes the current levelInfo, so FloorInfo,
                    // DefendTeam and the Enemy getters now describe it.
                    levelInfo = new FloorEnemyInfo(resPacket.floorInfo);
                    // The entry is keyed by the floor id carried in the reply.
                    levelEnemyList.Add(resPacket.floorInfo.floorId, levelInfo);

                    if (getEnemyCallback != null)
                    {
                        getEnemyCallback(levelEnemyList[level]);
                    }
                }
                else
                {
                    // On an error nothing is cached, so the next call for the same floor asks the
                    // server again.
                    if (getEnemyCallback != null)
                    {
                        getEnemyCallback(null);
                    }
                }
            }, true);
        }
        else
        {
            if (getEnemyCallback != null)
            {
                getEnemyCallback(levelEnemyList[level]);
            }
        }
    }

    #region 控制各个按钮之间的状态判断
    /// <summary>
    /// 是否可以点击战斗
    /// </summary>
    /// <returns></returns>
    public bool IsCanFightClick()
    {
        // Fighting is offered only in the battle phase and while at least one defender has HP
        // above zero; an empty defender list gives false.
        if (isBattleState == false)
        {
            return false;
        }
        foreach (Packet.PartnerHP enemyHp in this.defendTeamHpList)
        {
            if (enemyHp.HP > 0)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// 当前楼层奖励的状态: the floor being fought is not passed yet, a passed floor's reward waits to be
    /// claimed, or it has been claimed (the tower is clear, or the player went on to searching).
    /// </summary>
    public RewardState RewardItemState
    {
        get
        {
            // FirstTime and Fighting fall through to the default branch and report NoPass.
            switch (towerState)
            {
                case TrialTowerState.Pass:
                case TrialTowerState.AllPass:
                    return RewardState.WaitReward;
                case TrialTowerState.AllClear:
                case TrialTowerState.Search:
                case TrialTowerState.Searching:
                case TrialTowerState.SearchFinished:
                case TrialTowerState.SearchRewardFinished:
                    return RewardState.Rewarded;
                default:
                    return RewardState.NoPass;
            }
        }
    }

    /// <summary>
    /// 判定是否可以拿到奖励
    /// </summary>
    /// <returns></returns>
    public bool IsCanGetReward()
    {
        // Pass and AllPass are the two states in which a floor reward is waiting.
        return this.towerState == TrialTowerState.Pass || this.towerState == TrialTowerState.AllPass;
    }

    /// <summary>
    /// 是否可以重置
    /// </summary>
    /// <returns></returns>
    public bool IsCanReset()
    {
        // Example: with one reset used and a maximum of one, this returns false whatever the
        // state.
        if(alreadyResetCount >= ResetMaxCount)
        {
            return false;
        }

        // Resets are also blocked while a reward waits or while a search is open, running or
        // uncollected; FirstTime, Fighting, AllClear and SearchRewardFinished allow one.
        if (towerState == TrialTowerState.Pass
            || towerState == TrialTowerState.AllPass
            || towerState == TrialTowerState.Search
            ||towerState == TrialTowerState.Searching
            || towerState == TrialTowerState.SearchFinished)
        {
            return false;
        }
        return true;
        
    }

    /// <summary>
    /// 是否可以开始搜索
    /// </summary>
    /// <returns></returns>
    public bool IsCanStartSearch()
    {
        // Starting a search is refused only while a search timer runs or its results are still
        // uncollected.
        if (towerState == TrialTowerState.Searching
            || towerState == TrialTowerState.SearchFinished)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 是否可以点击搜索
    /// </summary>
    /// <returns></returns>
    public bool IsCanSearchClick()
    {
        // All three checks must pass: Search state, at least one search left, and FloorNow above
        // 1. Example: FloorNow 1 returns false even with searches left.
        if (towerState != TrialTowerState.Search)
        {
            return false;
        }
        if (SearchCount <= 0)
        {
            return false;
        }
        if (FloorNow <= 1)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 搜索按钮已经点了，是不是因为搜索的次数为0
    /// </summary>
    /// <returns></returns>
    public bool IsSearchButAcountEmpty()
    {
        // Separates a Search-state click that fails for lack of searches from other cases; outside
        // Search state it returns false.
        if (towerState != TrialTowerState.Search)
        {
            return false;
        }
        if (SearchCount <= 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 是否在搜索中
    /// </summary>
    /// <returns></returns>
    public bool IsSearching()
    {
        return towerState == TrialTowerState.Searching;
    }

    /// <summary>
    /// 是否搜索完成。
    /// </summary>
    /// <returns></returns>
    public bool IsSearchFinished()
    {
        return towerState == TrialTowerState.SearchFinished;
    }

    /// <summary>
    /// 是否是搜索的状态
    /// </summary>
    /// <returns></returns>
    public bool IsSearch()
	{
		// Matches only the Search state itself, unlike IsSearchState, which covers the whole
		// search phase.
		return towerState == TrialTowerState.Search;
	}

    /// <summary>
    /// 是否是搜索的状态
    /// </summary>
    /// <returns></returns>
    public bool IsSearchState()
    {
        // True for any of the four search-phase states, from opening the search to having
        // collected its rewards.
        return towerState == TrialTowerState.Search 
            || towerState == TrialTowerState.Searching
            || towerState == TrialTowerState.SearchFinished
            || towerState == TrialTowerState.SearchRewardFinished;


    }

    /// <summary>
    /// 是否获得了搜索的奖励
    /// </summary>
    /// <returns></returns>
    public bool IsGetSearchRewardFinished()
    {
        return towerState == TrialTowerState.SearchRewardFinished;

    }

    /// <summary>
    /// 是否所有通关
    /// </summary>
    /// <returns></returns>
    public bool IsAllPass()
    {
        // Derived from floor number and defender HP rather than from towerState: floor 10 with no
        // defender above 0 HP.
        if (IsTopFloorNow() == false)
        {
            return false;
        }
        foreach (Packet.PartnerHP enemyHp in this.defendTeamHpList)
        {
            if (enemyHp.HP > 0)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// 是否是所有的通关
    /// </summary>
    /// <returns></returns>
    public bool IsAllClear()
    {
        // Reads the stored state only; the HP-based check is IsAllPass.
        return towerState == TrialTowerState.AllClear;
    }
    /// <summary>
    /// 当前是否是最高层
    /// </summary>
    /// <returns></returns>
    public bool IsTopFloorNow()
    {
        // The top floor is fixed at 10, the same upper bound GetLevelEnemyInfo accepts.
        return FloorNow == 10;
    }
    /// <summary>
    /// 下一层是否是最高层
    /// </summary>
    /// <returns></returns>
    public bool IsNextFloorTop()
    {
        // True only when FloorNow is 9.
        return FloorNow + 1 == 10;
    }
    #endregion

    /// <summary>
    /// 获取搜索的时间
    /// </summary>
    public TimeSpan GetSearchTime()
    {
        // Covers a call made before Initialize has set timeModule.
        if (timeModule == null)
        {
            timeModule = TeldatiaModuleManager.timeModule;
        }

        // Turns negative once the end time has passed. Example: end at 10:30 and Now at 10:25
        // gives five minutes.
        return searchFinishTime - timeModule.Now;
    }



    /// <summary>
    /// 设置进入对方敌人和等级信息的回调函数
    /// </summary>
    /// <param name="getEnemyCallback"></param>
    public void SetGetEnemyCallback(Action getEnemyCallback)
    {
        // With no floor loaded this defers to GetTrialTowerInfo, which runs the callback after the
        // reply; otherwise the callback runs at once.
        if (levelInfo == null)
        {
            GetTrialTowerInfo(getEnemyCallback);
        }
        else
        {
            if (getEnemyCallback != null)
            {
                getEnemyCallback();
            }
        }
    }


    /// <summary>
    /// 设置重置闯关等级信息的回调函数
    /// </summary>
    /// <param name="resetCallback"></param>
    public void SetReset(Action<int> resetCallback)
    {
        // Asks the server to restart the tower; the callback receives the error code whether or
        // not the reset succeeded.
        TrialTowerResetPacket pak = new TrialTowerResetPacket();

        NetworkModule.SendPacketToServer<TrialTowerResetPacketRes>(pak, resPacket =>
        {
            if (resPacket.errorCode == 0)
            {
                // Clears FloorNow, levelInfo and every cached floor so nothing from the previous
                // run is reused for the new floors.
                ClearLevelInfo();
                // Local counters change here: one more reset used and the search allowance
                // restored in full.
                alreadyResetCount++;
                alreadySearchCount = 0;
                FloorNow = resPacket.nextFloorInfo.floorId;
                levelInfo = new FloorEnemyInfo(resPacket.nextFloorInfo);
                // Add cannot meet a duplicate key because ClearLevelInfo just emptied the
                // dictionary.
                levelEnemyList.Add(FloorNow, levelInfo);
                towerState = TrialTowerState.Fighting;
                isBattleState = true;
                // Must run after levelInfo is assigned, since it reads the new floor's hps and
                // defenders.
                UpdateDefendTeamHpList();
                // With the table empty, GetMyPartnerHP and GetPlayerPartnerHP rebuild each
                // partner's entry at full HP from total ability.
                partnerHpList.Clear();
                TeldatiaModuleManager.dataModule.homepageService.SetupHints(SystemIdEnum.TRIAL_TOWER, IsCanReset());
            }
            if (resetCallback != null)
            {
                // The callback runs after the state update so it can read the new floor and state.
                resetCallback(resPacket.errorCode);
            }

        }, true);
    }


    /// <summary>
    /// 更新防守队伍的HP信息
    /// </summary>

    private void UpdateDefendTeamHpList()
    {
        // Builds one entry per hps slot in slot order, so index i lines up with levelInfo.hps[i]
        // and sps[i], which SendBattleEndPacket updates by index.
        defendTeamHpList.Clear();
        for (int i = 0; i < levelInfo.hps.Length; ++i)
        {
            if (levelInfo.defenders[i] != null)
            {
                defendTeamHpList.Add(new PartnerHP()
                {
                    partnerId = levelInfo.defenders[i].id,
                    HP = levelInfo.hps[i],
                    SP = 0
                }
                );
            }
            else
            {
                // Empty slots get partnerId -1 and 0 HP so the list stays aligned with the slots
                // and empty slots never count as alive.
                defendTeamHpList.Add(new PartnerHP()
                    {
                        partnerId = -1,
                        HP = 0,
                        SP = 0
                    }
                );
            }
        }
    }

    /// <summary>
    /// 清楚下层信息
    /// </summary>
    private void ClearLevelInfo()
    {
        // FloorNow 0 marks that no floor is loaded until the reset reply supplies one.
        this.FloorNow = 0;
        levelInfo = null;
        levelEnemyList.Clear();
    }
    /// <summary>
    /// 设置搜索的状态
    /// </summary>
    public void SetSearchState()
    {
        // Enters Search and counts one search as used locally.
        towerState = TrialTowerState.Search;
        this.alreadySearchCount++;
    }

    /// <summary>
    /// 开始搜索
    /// </summary>
    /// <param name="searchCallback"></param>
    public void SetSearchCallback(Action<int> searchCallback)
    {
        // On success the local end time is stored and the timeout counter starts; the callback
        // receives the error code either way.
        TrialTowerStartSearchPacket pak = new TrialTowerStartSearchPacket();

        NetworkModule.SendPacketToServer<TrialTowerStartSearchPacketRes>(pak, resPacket =>
        {

            if (resPacket.errorCode == 0)
            {
                searchFinishTime = TeldatiaModuleManager.timeModule.ConvertToLocalTime(resPacket.rewardTime);

                // The counter target is the local end time's tick count wrapped in a TimeSpan.
                StartSearchCounter(TeldatiaModuleManager.timeModule.ConvertToLocalTime(resPacket.rewardTime).Ticks);
            }
            if (searchCallback != null)
            {
                searchCallback(resPacket.errorCode);
            }

        }, true);
    }

    /// <summary>
    /// 启动搜索的时间
    /// </summary>
    /// <param name="ticks"></param>
    private void StartSearchCounter(long ticks)
    {
        // Searching is set before the counter is registered, so the state is already correct when
        // the counter fires.
        towerState = TrialTowerState.Searching;
        TrialSearchTimeOut counter = new TrialSearchTimeOut(this, new System.TimeSpan(ticks));

        TeldatiaModuleManager.counterModule.AddCounter(counter);
    }

    /// <summary>
    /// 设置搜索完成的回调函数
    /// </summary>
    /// <param name="searchFinisheCallback"></param>
    public void SetSearchFinishedCallback(Action searchFinisheCallback)
    {
        // Only one callback is held; a later call replaces the earlier one.
        OnSearchFinishedCallback = searchFinisheCallback;
    }

    /// <summary>
    /// 搜索完成
    /// </summary>
    public void OnSearchFinished()
    {
        // The state changes before the callback so the callback already sees SearchFinished.
        towerState = TrialTowerState.SearchFinished;
        if (OnSearchFinishedCallback != null)
        {
            OnSearchFinishedCallback();
        }
    }

	/// <summary>
	/// 开始战斗包的发送
	/// </summary>
    public void SendBattleStartPacket(List<long> buffIds, Action<int> battleCallback)
    {
        // The battle is for FloorNow, with the partner ids saved by SetupAttackTeam.
        TrialTowerStartBattlePacket pak = new TrialTowerStartBattlePacket()
        {
            floorId = FloorNow,
        };

        pak.partnerIds.AddRange(GetAttackTeamIds());

        NetworkModule.SendPacketToServer<TrialTowerStartBattlePacketRes>(pak, resPacket =>
        {
            if (resPacket.errorCode == 0)
            {
                // Emptying attackTeam makes the AttackTeam getter rebuild it from the saved ids on
                // its next read.
                attackTeam.Clear();
                battleId = resPacket.battleId;
                foreach (Packet.PartnerHP php in resPacket.partnerHpList)
                {
                    // Merges the server's HP into the table: a known partner is updated in place
                    // and an unknown one is appended.
                    Packet.PartnerHP hp = this.partnerHpList.FirstOrDefault(x => x.partnerId == php.partnerId);
                    if (hp != null)
                    {
                        hp.HP = php.HP;
                        hp.SP = php.SP;

                    }
                    else
                    {
                        partnerHpList.Add(php);
                    }
                }
                // The defender HP list is replaced by the reply's enemy HP list.
                this.defendTeamHpList = resPacket.enemyHPList;
            }
            // The callback runs before the view loads, on success and on error; on success the
            // previous view ids are cleared and the tower battle view opens.
            if (battleCallback != null)
            {
                battleCallback(resPacket.errorCode);
            }

            if (resPacket.errorCode == 0)
            {
                ViewManager.ClearPrevViewIds();
                // The battle info carries the TrialTowerBattle type and the tower's mission data.
                CommonBattleInfo info = new CommonBattleInfo(CommonBattleType.TrialTowerBattle, TeldatiaModuleManager.dataModule.trialService.mMissionData);
                ViewManager.LoadView("TrialTowerBattleViewTopNew", info);
            }

        }, true);
    }


    /// <summary>
    /// Returns the stored HP; a partner not in the table starts at full HP from its total ability,
    /// and that entry is stored so later lookups hit it. An unknown partner id returns 0 without
    /// storing anything.
    /// </summary>
    public int GetPlayerPartnerHP(long partnerId)
    {
        PartnerHP hp = partnerHpList.Find(x => x.partnerId == partnerId);
        if (hp != null)
        {
            return hp.HP;
        }
        else
        {
            Partner partner = TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerByID(partnerId);
            if (partner == null)
            {
                return 0;
            }
            else
            {
                PartnerTotalAbility ablity = TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerTotalAbility(partner);

                partnerHpList.Add(new PartnerHP() { partnerId = partnerId, 
                HP = (int)ablity.hp });

                return (int)ablity.hp;
            }
        }        
    }

    /// <summary>
    /// Same lookup as GetPlayerPartnerHP but returns the entry itself; an unknown partner id gets a
    /// fresh zero-HP entry that is not stored.
    /// </summary>
    public PartnerHP GetMyPartnerHP(long partnerId)
    {
        PartnerHP hp = partnerHpList.Find(x => x.partnerId == partnerId);
        if (hp != null)
        {
            return hp;
        }
        else
        {
            Partner partner = TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerByID(partnerId);
            if (partner == null)
            {
                return new PartnerHP() { partnerId = partnerId, HP = 0, SP =0 };
            }
            else
            {
                PartnerTotalAbility ablity = TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerTotalAbility(partner);

                PartnerHP php = new PartnerHP() { partnerId = partnerId, HP = (int)ablity.hp, SP = 0 };
                partnerHpList.Add(php);

                return php;
            }
        }
    }

    /// <summary>
    /// -1 separates an id that is not in the defender list from a defender at 0 HP.
    /// </summary>
    public int GetDefendPartnerHP(long partnerId)
    {
        PartnerHP hp = defendTeamHpList.FirstOrDefault(x => x.partnerId == partnerId);
        if (hp != null)
        {
            return hp.HP;
        }
        else
        {
            return -1;
        }
        
    }

    /// <summary>
    /// 当前所在层数
    /// </summary>
    public int FloorNow
    {
        // Changed only inside this class: by the info, reset and reward-end replies and by
        // ClearLevelInfo.
        get;
        private set;
    }

    /// <summary>
    /// 设置攻防队伍信息
    /// </summary>
    public void SetupAttackTeam(long[] attackTeam)
    {
        // Saved to player prefs under a fixed key; the AttackTeam getter keeps its cached partner
        // list until SendBattleStartPacket clears it.
        TeldatiaModuleManager.playerPrefsModule.SetLongArray("TrialTowerAttackTeam", true, attackTeam);
    }

    public long[] GetAttackTeamIds()
    {
        // Reads the ids saved by SetupAttackTeam from the same key.
        return TeldatiaModuleManager.playerPrefsModule.GetLongArray("TrialTowerAttackTeam", -1,3,true);
    }

    public Partner[] AttackTeam
    {
        get
        {
            // Built once from the saved ids; a slot is null where GetMyPartnerByID finds no
            // partner.
            if (attackTeam.Count == 0)
            {
                long[] attackTeamArray = GetAttackTeamIds();

                IPartnerService partnerService = TeldatiaModuleManager.dataModule.partnerService;
                for (int i = 0; i < attackTeamArray.Length; ++i)
                {
                    Partner partner = partnerService.GetMyPartnerByID(attackTeamArray[i]);
                    attackTeam.Add(partner);
                }
            }
            return attackTeam.ToArray();
        }
    }

    public PartnerHP[] AttackTeamHpList
    {
        get
        {
            // Rebuilt on every read, one entry per saved id in order, through GetMyPartnerHP,
            // which can add entries to the table.
            List<PartnerHP> attackHpTem = new List<PartnerHP>();
            long[] attackTeamArray = GetAttackTeamIds();

            foreach (long id in attackTeamArray)
            {
                attackHpTem.Add(GetMyPartnerHP(id));
            }

            return attackHpTem.ToArray();
        }
    }

    public Partner[] DefendTeam
    {
        get
        {
            // Returns the floor's own defender array, null slots included.
            return levelInfo.defenders;
        }
    }

    public PartnerHP[] DefendTeamHpList
    {
        get
        {
            // ToArray gives a new array, but the PartnerHP objects in it are the ones
            // SendBattleEndPacket changes.
            return defendTeamHpList.ToArray();
        }
    }

    public TrialTowerRewardData GetRewardDataNow()
    {
        // Loads the reward table on each call and takes the first row for FloorNow; null when no
        // row matches.
        TrialTowerRewardData[] rewardDatat = dataModule.LoadSourceData<TrialTowerRewardData>();
        return rewardDatat.FirstOrDefault(x => x.floorId == this.FloorNow);
    }

    public TrialTowerRewardData GetNextRewardData()
    {
        // Same lookup for the floor above the current one.
        int nextFloorId = this.FloorNow + 1;

        TrialTowerRewardData[] rewardDatat = dataModule.LoadSourceData<TrialTowerRewardData>();
        return rewardDatat.FirstOrDefault(x => x.floorId == nextFloorId);
    }

    public TrialTowerRewardData GetOldRewardData()
    {
        // Same lookup for the floor below the current one.
        int nextFloorId = this.FloorNow - 1;

        TrialTowerRewardData[] rewardDatat = dataModule.LoadSourceData<TrialTowerRewardData>();
        return rewardDatat.FirstOrDefault(x => x.floorId == nextFloorId);
    }

    /// <summary>
    /// 一次性奖励的奖励内容
    /// </summary>
    public Package RewardPackage { get; set; }

    /// <summary>
    /// 扫荡奖励的层次的标题
    /// </summary>
    public List<string> SearchRewardTitles { get; set; }

    /// <summary>
    /// 扫荡奖励的层次的内容
    /// </summary>
    public List<Package> SearchRewardPackages { get; set; }

    /// <summary>
    /// 发送拿到奖励的包，一次性的
    /// </summary>
    public void GetBattleReward(Action<int> getRewardCallback)
    {
        // Claims the one-time reward of FloorNow.
        TrialTowerGetFloorRewardPacket pak = new TrialTowerGetFloorRewardPacket()
        {
            floorIndex = FloorNow,
        };

        NetworkModule.SendPacketToServer<TrialTowerGetFloorRewardPacketRes>(pak, resPacket =>
        {
            if (resPacket.errorCode == 0)
            {
                RewardPackage = resPacket.Reward.rewardPackage;

                // Adds the reward's acquisition to the bag as soon as the reply succeeds.
                TeldatiaModuleManager.dataModule.bagService.AddAcquisition(RewardPackage.acquisition);

            }
            // The callback runs before the state change below, so it still sees the pre-claim
            // towerState.
            if (getRewardCallback != null)
            {
                getRewardCallback(resPacket.errorCode);
            }
            // An error reply leaves the floor as it was.
            if (resPacket.errorCode != 0)
            {
                return;
            }
            //如果是最高层的
            if (IsTopFloorNow())
            {
                // On floor 10 the tower is finished.
                towerState = TrialTowerState.AllClear;
            }
            else
            {
                // Below the top, the state goes back to Fighting and levelInfo is cleared so the
                // next GetTrialTowerInfo loads the next floor from the server.
                towerState = TrialTowerState.Fighting;
                isBattleState = true;
                levelInfo = null;
            }
            
        }, true);
    }

    /// <summary>
    /// 发送拿到奖励的包，搜索
    /// </summary>
    public void GetSearchReward(Action<int> getSearchRewardCallback)
    {
        TrialTowerSearchRewardPacket pak = new TrialTowerSearchRewardPacket();
        // Cleared before the request, so old results are gone even if the request fails.
        this.SearchRewardPackages.Clear();
        this.SearchRewardTitles.Clear();
        NetworkModule.SendPacketToServer<TrialTowerSearchRewardPacketRes>(pak, resPacket =>
        {
            if (resPacket.errorCode == 0)
            {
                // Packages and titles come from the same rewardList, so index i of each list
                // describes the same floor.
                this.SearchRewardPackages = resPacket.rewardList.Select(x => x.rewardPackage).ToList();

                SearchRewardTitles = resPacket.rewardList.Select(x => dataModule.GetGameText("TRIALTOWER_FLOOR_INDEX_WORD", x.floorId.ToString())).ToList();

                
                // Marks the search rewards as collected, which IsCanReset allows a reset from.
                towerState = TrialTowerState.SearchRewardFinished;

                TeldatiaModuleManager.dataModule.bagService.AddAcquisitions(SearchRewardPackages.Select(x => x.acquisition).ToList());
            }

            if (getSearchRewardCallback != null)
            {
                getSearchRewardCallback(resPacket.errorCode);
            }



        }, true);
    }

    /// <summary>
    /// 发送战斗结束的包，
    /// </summary>
    /// <param name="bWin"></param>
    public void SendBattleEndPacket(bool bWin)
    {
        // The result is sent as 1 for a win and 0 for a loss.
        TrialTowerEndBattlePacket pak = new TrialTowerEndBattlePacket()
        {
            battleId = this.battleId,
            result = bWin ? 1: 0
        };
        // Attacker entries with partnerId 0 or below are left out; the enemy list is sent whole.
        // Both lists must be set with the SetupBattleEnd methods first.
        pak.partnerHpList.AddRange(EndAttackTeamHpList.Where(x => x.partnerId > 0));
        pak.enemyHpList.AddRange(EndDefendTeamHpList);

        NetworkModule.SendPacketToServer<TrialTowerEndBattlePacketRes>(pak, resPacket =>
        {
            if (resPacket.errorCode == 0)
            {
                //攻击队伍的hp变化
                foreach (PartnerHP attacker in this.EndAttackTeamHpList)
                {
                    // Applies each change only to partners already in the table. Example: stored
                    // 800 HP and a change of -300 leaves 500.
                    PartnerHP hp = this.partnerHpList.FirstOrDefault(x => x.partnerId == attacker.partnerId);
                    if (hp != null)
                    {
                        hp.HP += attacker.HP;
                        hp.SP += attacker.SP;
                    }
                }

                // NewDeadId is rebuilt for this battle only, so IsNewDead reports defenders killed
                // in the latest fight.
                NewDeadId.Clear();

                //防御队伍的hp变化
                for (int i = 0; i < defendTeamHpList.Count; ++i)
                {
                    // EndDefendTeamHpList must hold an entry for every defender id in
                    // defendTeamHpList, empty slots with id -1 included.
                    PartnerHP defender = this.EndDefendTeamHpList.FirstOrDefault(x => x.partnerId == this.defendTeamHpList[i].partnerId);

                    // A defender counts as newly dead when it had HP above 0 and the change takes
                    // it to 0 or below. Example: 200 HP and a change of -250 adds it; a defender
                    // already at 0 is not added.
                    if (defendTeamHpList[i].HP > 0 && defendTeamHpList[i].HP + defender.HP <= 0)
                    {
                        NewDeadId.Add(defendTeamHpList[i].partnerId);
                    }


                    // Index i is used for FloorInfo.hps and sps, so defendTeamHpList must be in
                    // the same slot order as the floor's defenders.
                    FloorInfo.hps[i] += defender.HP;

                    defendTeamHpList[i].HP += defender.HP;

                    TeldatiaDebug.LogWarning("Defend Hp is " + defendTeamHpList[i].HP);


                    FloorInfo.sps[i] += defender.SP;
                    defendTeamHpList[i].SP += defender.SP;

                }

                // Only a win moves to Pass; a loss keeps the current state so the floor can be
                // fought again.
                if (bWin)
                {
                    towerState = TrialTowerState.Pass;
                }


                // Switches the tower view into its end-of-battle mode.
                TeldatiaModuleManager.guiModule.ChangeViewToTrialTower(ChangeViewType.endBattle);
            }
            else
            {
                // An error is shown in a message window and no HP or state changes.
                NewMessageWindow.ErrorCode(TeldatiaModuleManager.dataModule.GetGameText("ERROR_MESSAGE_TITLE"), resPacket.errorCode, false, null, string.Empty, false);
            }
        }, true);
        
    }



    public void SendGetRewardEndPacket(Action<int> getRewardEndCallback)
    {
        // Asks the server to finish the reward step and receives the next floor.
        TrialTowerRewardEndPacket pak = new TrialTowerRewardEndPacket();

        NetworkModule.SendPacketToServer<TrialTowerRewardEndPacketRes>(pak, resPacket =>
        {
            if (resPacket.errorCode == 0)
            {
                levelInfo = new FloorEnemyInfo(resPacket.nextFloorInfo);
                // FloorNow has not been updated yet, so this checks the floor just finished.
                if (IsTopFloorNow())
                {
                    towerState = TrialTowerState.AllClear;
                }
                else
                {
                    towerState = TrialTowerState.Fighting;
                    FloorNow = resPacket.nextFloorInfo.floorId;
                    isBattleState = true;

                    // Removing first replaces any cached entry for the new floor instead of making
                    // Add throw.
                    if (levelEnemyList.ContainsKey(FloorNow))
                    {
                        levelEnemyList.Remove(FloorNow);
                    }
                    levelEnemyList.Add(FloorNow, levelInfo);


                    // Rebuilt in slot order from the new floor's hps and defenders, keeping index
                    // i aligned with hps[i] and sps[i].
                    defendTeamHpList.Clear();
                    for (int i = 0; i < levelInfo.hps.Length; ++i)
                    {
                        defendTeamHpList.Add(new PartnerHP()
                        {
                            partnerId = levelInfo.defenders[i].id,
                            HP = levelInfo.hps[i],
                            SP = 0
                        });
                    }
                }
                
            }

            // The callback runs after the update, on success and on error.
            if (getRewardEndCallback != null)
            {
                getRewardEndCallback(resPacket.errorCode);
            }
        }, true);
    }


    /// <summary>
    /// 是不是刚刚死亡的
    /// </summary>
    /// <param name="partnerId"></param>
    /// <returns></returns>
    public bool IsNewDead(long partnerId)
    {
        // Reads the list filled by the latest SendBattleEndPacket reply.
        return NewDeadId.Contains(partnerId);
    }

    /// <summary>
    /// vip的次数是不是大于今天的次数
    /// </summary>
    /// <returns></returns>
    public bool IsVipAddCount()
    {
        // Computed once: the highest trialTowerSearchTime over all VIP rows. Example: rows of 2, 3
        // and 5 give 5, so a current allowance of 3 returns true. A result of 0 is recomputed on
        // the next call.
        if (vipMaxCount == 0)
        {
            int[] vipTime = dataModule.LoadSourceData<VipData>().Select(x => x.trialTowerSearchTime).ToArray();
            foreach (int time in vipTime)
            {
                if (time > vipMaxCount)
                {
                    vipMaxCount = time;
                }
            }
        }

        if (vipMaxCount > SearchMaxCount)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 到时间重置的时候
    /// </summary>
    public void ResetTimeUpDoReset()
    {
        // Clears only the used reset count; the loaded floor stays.
        alreadyResetCount = 0;
    }

    /// <summary>
    /// 战斗结束时候攻击队伍的HP变化
    /// </summary>
    public PartnerHP[] EndAttackTeamHpList
    {
        // Set by SetupBattleEndAttackHp and read by SendBattleEndPacket as per-partner HP and SP
        // changes.
        get;
        private set;
    }

    /// <summary>
    /// 战斗结束时候防守队伍的HP变化
    /// </summary>
    public PartnerHP[] EndDefendTeamHpList
    {
        // Set by SetupBattleEndDefendHp and matched to defenders by partnerId in
        // SendBattleEndPacket.
        get;
        private set;
    }

    /// <summary>
    /// 设置攻击队伍的HP信息
    /// </summary>
    /// <param name="attackHp"></param>
    public void SetupBattleEndAttackHp(PartnerHP[] attackHp)
    {
        // Must be called before SendBattleEndPacket, which filters and sends these entries.
        this.EndAttackTeamHpList = attackHp;
    }

    /// <summary>
    /// 设置防守队伍的HP信息
    /// </summary>
    /// <param name="defendHp"></param>
    public void SetupBattleEndDefendHp(PartnerHP[] defendHp)
    {
        // Must be called before SendBattleEndPacket, which sends these entries and applies them to
        // the defenders.
        this.EndDefendTeamHpList = defendHp;
    }

    /// <summary>
    /// 重置时间到了的触发事件
    /// </summary>
    /// <param name="param_"></param>
    private void ResetTimeUpAction(object [] param_)
    {
        // Clears the used reset count and the loaded floor, so the next GetTrialTowerInfo reloads
        // from the server.
        alreadyResetCount = 0;
        this.levelInfo = null;
    }

    /// <summary>
    /// 重组完成
    /// </summary>
    public override void OnReorganizeFinished()
    {
        // After a reorganize the same clearing runs as when the reset time arrives.
        ResetTimeUpAction(null);
    }

    #region   内部类型
    /// <summary>
    /// 用于扫荡时间到的计时器
    /// </summary>
    public class TrialSearchTimeOut : BaseCounter
    {
        /// <summary>
        /// The service whose OnSearchFinished is called when the counter's time is up.
        /// </summary>
        private TrialTowerService trialService;
        /// <summary>
        /// targetTime is the end time's tick count as built by StartSearchCounter.
        /// </summary>
        public TrialSearchTimeOut(TrialTowerService service,System.TimeSpan targetTime):base(targetTime)
        {
            trialService = service;
        }

        /// <summary>
        /// Moves the service to SearchFinished and runs its finish callback, then ends the
        /// coroutine at once.
        /// </summary>
        public override IEnumerator TimeUp()
        {
            trialService.OnSearchFinished();
            yield break;
        }
    }


    /// <summary>
    /// 包含每一层敌人信息的类。
    /// </summary>
    public class FloorEnemyInfo
    {
        /// <summary>
        /// Every field is filled by the constructor from the server's floor info.
        /// </summary>
        public int playerId;
        
        /// <summary>
        /// 敌人名字
        /// </summary>
		public string nickName;

        /// <summary>
        /// 队长信息
        /// </summary>
        public long leaderId;

        /// <summary>
        /// Sprite
        /// </summary>
        public string iconSprite;

        /// <summary>
        /// vipLevel
        /// </summary>
        public int vipLevel;

        /// <summary>
        /// 当前的排名
        /// </summary>
        public int rank;

        /// <summary>
        /// 防守武将
        /// </summary>
        public Packet.Partner[] defenders;
        /// <summary>
        /// 防守的血量
        /// </summary>
        public int[] hps;

        /// <summary>
        /// 防守的SP变化
        /// </summary>
        public int[] sps;


        /// <summary>
        /// 敌人装备
        /// </summary>
        public List<Packet.Equipment> enemyEquip;
        /// <summary>
        /// 敌人宝物
        /// </summary>
        public List<Packet.Treasure> enemyTreasure;
        /// <summary>
        /// 敌人神器
        /// </summary>
        public List<Packet.HolyTreasure> enemyHolyTreasure;
        /// <summary>
        /// 星级总数
        /// </summary>
        public int enemyStarSum;
        /// <summary>
        /// 魔神经验
        /// </summary>
        public List<Packet.LeagueResearch> enemyLeagueResearchList;


        /// <summary>
        /// Copies the floor's opponent data; sps starts at zero with one slot per HP value and is
        /// changed only by SendBattleEndPacket.
        /// </summary>
        public FloorEnemyInfo(Packet.TrialTowerFloorInfo floorInfo)
        {
            playerId = floorInfo.playerId;
            nickName = floorInfo.nickName;
            leaderId = floorInfo.leaderId;
            vipLevel = floorInfo.vip;
            rank = floorInfo.rank;
            // defenders and hps come from separate lists, and the rest of the service indexes both
            // by the same slot.
            defenders = floorInfo.rivalPartnerInfo.partnerDatas.ToArray();
            hps = floorInfo.hpList.ToArray();
            sps = new int[hps.Length];


            // The icon is taken from the leader's partner data, looked up by leaderId.
            PartnerData partnerData = TeldatiaModuleManager.dataModule.partnerService.GetPartnerDataByID(leaderId);
            iconSprite = partnerData.icon;

            // Equipment, treasures, holy treasures, star sum and research come from the opponent's
            // partner info.
            enemyEquip = floorInfo.rivalPartnerInfo.equipments;
            enemyTreasure = floorInfo.rivalPartnerInfo.treasures;
            enemyHolyTreasure = floorInfo.rivalPartnerInfo.holyTreasures;
            enemyStarSum = floorInfo.rivalPartnerInfo.starSum;
            enemyLeagueResearchList = floorInfo.rivalPartnerInfo.leagueResearchs;
        }

        /// <summary>
        /// The floor counts as passed when the HP of all slots sums to 0 or less. Example: [0, -20,
        /// 0] passes; [0, 10, 0] does not.
        /// </summary>
        public bool IsPass()
        {
            int allHpInFloor = 0;
            foreach (int hpNow in hps)
            {
                allHpInFloor += hpNow;
            }

            return allHpInFloor <= 0;
        }
    }
    #endregion

    /// <summary>
    /// 试炼之塔的切换界面的类型
    /// </summary>
    public enum ChangeViewType
    {
        home = 0,
        startBattle = 1,
        /// <summary>
        /// SendBattleEndPacket passes endBattle when it switches to the tower view.
        /// </summary>
        endBattle = 2,
    }

    /// <summary>
    /// 奖励是否获得
    /// </summary>
    public enum RewardState
    {
        /// <summary>
        /// 未通关
        /// </summary>
        NoPass = 0,

        /// <summary>
        /// 未领取
        /// </summary>
        WaitReward = 1,
        /// <summary>
        /// 已经领取
        /// </summary>
        Rewarded = 2
    }

    /// <summary>
    /// 试炼之塔的状态
    /// </summary>
    public enum TrialTowerState
    {
        /// <summary>
        /// 用户第一次进入试炼之塔
        /// </summary>
        FirstTime = 0,
        /// <summary>
        /// 没有通关
        /// </summary>
        Fighting = 1,

        /// <summary>
        /// 通关但是未领取
        /// </summary>
        Pass = 2,

        /// <summary>
        /// 全部通关但是未领取
        /// </summary>
        AllPass = 3,

        /// <summary>
        /// 已经完全通关
        /// </summary>
        AllClear = 4,

        /// <summary>
        /// 开始点击搜索
        /// </summary>
        Search = 5,

        /// <summary>
        /// 已经搜索中
        /// </summary>
        Searching = 6,

        /// <summary>
        /// 搜索结束
        /// </summary>
        SearchFinished = 7,

        /// <summary>
        /// 搜索完成领取了奖励
        /// </summary>
        SearchRewardFinished = 8

    }


}

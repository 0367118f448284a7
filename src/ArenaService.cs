/*
 * Keeps a client-side cache of the player's arena state and sends the arena packets that fill it:
 * stage, rank point, ranking, win streak, rival list, top-ten list and PvP coin timing. Each
 * request method stores the caller's callback under a string key with AddCallback, then either
 * answers from cached data or sends a packet. The response handler updates the fields and then
 * calls RunCallback, which invokes that key's callback and removes it, so only the latest callback
 * per key is kept. Stage tables loaded in Initialize feed FindNowStage and UpdateArenaData, which
 * drive the reward, time and class lookups. PvP coin regeneration is chained through
 * ArenaAddCoinCounter instances scheduled from nextAddBpTime.
 */
using Packet;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class ArenaService : ServiceBase, IArenaService
{
	public enum ChangeViewType
	{
		None,
		AttackTeamBack,
		DefandTeamSuccess,
		FightError,
		FightResult,
		FightStart
	}

	public enum SystemType
	{
		None,
		ChoiceList,
		RankingList,
		RecordPage,
		MyRecordPage,
		ClassTypeList,
		RankingRewardList
	}

	public enum ClassBonusType
	{
		Random,
		ConstantItem
	}

	public enum WinLoseState
	{
		win,
		lose
	}

	/// <summary>
	/// Counter that adds one PVP coin when it fires and, while the player is below the maximum,
	/// queues the next counter.
	/// </summary>
	public class ArenaAddCoinCounter : BaseCounter
	{
		private ArenaService arenaService;

		/// <summary>
		/// The relative form sets the target to now plus the span and writes the server-time
		/// equivalent back to the service. It uses SetNextAddBpTimeWithoutCounter because the
		/// NextAddBPTime setter would start AddBpRoutine and create yet another counter.
		/// </summary>
		public ArenaAddCoinCounter(TimeSpan targetTime, ArenaService iService)
		{
			arenaService = iService;
			TargetTime = targetTime + new TimeSpan(TeldatiaModuleManager.timeModule.Now.Ticks);
			arenaService.SetNextAddBpTimeWithoutCounter(TeldatiaModuleManager.timeModule.ConvertToServerTime(new DateTime(TargetTime.Ticks)));
		}

		/// <summary>
		/// nextTime is a server timestamp in the same unit as nextAddBpTime, which TimeUp advances
		/// in milliseconds. It is converted to local ticks for TargetTime.
		/// </summary>
		public ArenaAddCoinCounter(long nextTime, ArenaService iService)
		{
			arenaService = iService;
			TargetTime = new TimeSpan(TeldatiaModuleManager.timeModule.ConvertToLocalTime(nextTime).Ticks);
			arenaService.SetNextAddBpTimeWithoutCounter(nextTime);
		}

		/// <summary>
		/// The next counter is set one interval after the previous nextAddBpTime, not after now, so
		/// late firing does not shift the schedule. For example, with a 30-minute parameter and
		/// nextAddBpTime T, the next target is T + 1,800,000. At or above the maximum, no counter
		/// is queued, and regeneration resumes only when NextAddBPTime is set again.
		/// </summary>
		public override IEnumerator TimeUp()
		{
			DataModule dataModule = TeldatiaModuleManager.dataModule;
			if (dataModule.playerService.ArenaPoint < dataModule.playerService.ArenaPointMax)
			{
				dataModule.bagService.AddItem(Constants.ItemId.PVP_COIN, 1);
				TimeSpan nextTime = new TimeSpan(0, (int)ParameterData.Find(ParameterEnum.ARENA_PVP_COIN_ADD_TIME), 0);
				TeldatiaModuleManager.counterModule.AddCounter(new ArenaAddCoinCounter(arenaService.nextAddBpTime + (long)nextTime.TotalMilliseconds, arenaService));
				dataModule.arenaService.CheckHomepageHint();
				yield break;
			}
			yield break;
		}
	}

	private List<ChartsPlayerInfo> EnemyList;

	private List<ChartsPlayerInfo> TopTenList;

	private ArenaInfoInitPacketRes ArenaInfo;

	private ArenaData[] ArenaStageData;

	private ArenaData NoFightStage;

	private ArenaData NowStage;

	private ArenaClassRewardData[] ClassRewardData;

	private ArenaRankingRewardData[] RankingDatas;

	/// <summary>
	/// -1 means no stage has been received from the server yet. ReceiveArenaInfo relies on this so
	/// it does not flag a reward on the first load.
	/// </summary>
	private int arenaStageId = -1;

	/// <summary>
	/// Stage id that was active before the server reported a new one. It is sent in the ranking
	/// reward request.
	/// </summary>
	private int oldStageId = -1;

	/// <summary>
	/// Server timestamp of the next coin grant.
	/// </summary>
	private long nextAddBpTime;

	/// <summary>
	/// Set from the fight-start response and sent back in ArenaEndFightPacket.
	/// </summary>
	private long battleId;

	/// <summary>
	/// Server timestamp of the next free rival refresh.
	/// </summary>
	private long RefreshFreeTime;

	private List<Partner> RivalDefendTeam;

	private MissionData missionDataCache;

	private ArenaClassScoreData[] classDatas;

	/// <summary>
	/// Remembered between SendRefreshRivalList and its response to decide whether the refresh cost
	/// is deducted.
	/// </summary>
	private bool isRefreshFree;

	/// <summary>
	/// Set when the stage id changes between two info responses. It is cleared only when the reward
	/// response arrives.
	/// </summary>
	private bool NeedSendRewardPacket;

	public int WinCount
	{
		get;
		private set;
	}

	public int PvpPoint
	{
		get;
		private set;
	}

	public int OldPvpPoint
	{
		get;
		private set;
	}

	public int ContinueWinCount
	{
		get;
		private set;
	}

	public int NowRanking
	{
		get;
		private set;
	}

	public static string PlayerPrefsKey_ARENA_SPEED_INDEX
	{
		get
		{
			return "ArenaSpeedIndex";
		}
	}

	public ArenaStartFightPacketRes FightResponce
	{
		get;
		private set;
	}

	public bool IsPlayerWin
	{
		get;
		private set;
	}

	public int SelectRivalPlayerId
	{
		get;
		set;
	}

	public Acquisition RewardPackItem
	{
		get;
		private set;
	}

	/// <summary>
	/// The setter stops the routine, stores the new time and restarts AddBpRoutine, which replaces
	/// any existing coin counters with a new one.
	/// </summary>
	public long NextAddBPTime
	{
		get
		{
			return nextAddBpTime;
		}
		set
		{
			TeldatiaThread.Stop(AddBpRoutine());
			nextAddBpTime = value;
			TeldatiaThread.Start(AddBpRoutine());
		}
	}

	/// <summary>
	/// Updates the time without touching counters. The counter constructors call this so that
	/// creating a counter does not start another routine.
	/// </summary>
	public void SetNextAddBpTimeWithoutCounter(long addTime)
	{
		nextAddBpTime = addTime;
		TeldatiaDebug.LogWarning("計算BP增加時間 " + TeldatiaModuleManager.timeModule.ConvertToLocalTime(nextAddBpTime));
	}

	/// <summary>
	/// The mission lookup is cached after the first non-null result. A null result is looked up
	/// again on the next access.
	/// </summary>
	public MissionData mMissionData
	{
		get
		{
			if (missionDataCache == null)
			{
				missionDataCache = dataModule.missionService.GetMissionData(1300000299L);
			}
			return missionDataCache;
		}
	}

	public int mBattleResultType
	{
		get;
		set;
	}

	public List<Equipment> EnemyEquips
	{
		get;
		private set;
	}

	public List<Treasure> EnemyTreasures
	{
		get;
		private set;
	}

	public List<HolyTreasure> EnemyHolyTreasures
	{
		get;
		private set;
	}

	public int EnemyStarSum
	{
		get;
		private set;
	}

	public List<LeagueResearch> EnemyLeagueResearchList
	{
		get;
		private set;
	}

	/// <summary>
	/// Holds at most one pending callback per packet key.
	/// </summary>
	public Dictionary<string, Action<object>> packetCallbackDic = new Dictionary<string, Action<object>>();

	/// <summary>
	/// NoFightStage is the stage entry whose id equals NoFightStageId, or null if the table has
	/// none.
	/// </summary>
	public override void Initialize()
	{
		base.Initialize();
		ArenaData[] arenaStages = (ArenaStageData = TeldatiaModuleManager.dataModule.LoadSourceData<ArenaData>());
		NoFightStage = arenaStages.FirstOrDefault((ArenaData x) => x.id == Constants.ArenaSystemData.NoFightStageId);
		RankingDatas = TeldatiaModuleManager.dataModule.LoadSourceData<ArenaRankingRewardData>();
		classDatas = TeldatiaModuleManager.dataModule.LoadSourceData<ArenaClassScoreData>();
	}

	/// <summary>
	/// While the no-fight stage's time is open, it always wins. Otherwise the stage matching
	/// arenaStageId is used, falling back to NoFightStage when there is no match, as happens while
	/// the id is still -1.
	/// </summary>
	public ArenaData FindNowStage()
	{
		if (IsNoFightStage())
		{
			return NoFightStage;
		}
		ArenaData arenaData = ArenaStageData.FirstOrDefault((ArenaData checkStage) => checkStage.id == arenaStageId);
		return (arenaData == null) ? NoFightStage : arenaData;
	}

	public bool IsNoFightStage()
	{
		if (NoFightStage != null && NoFightStage.time.IsOpening())
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// The first call goes to the server. Later calls copy the current properties back into the
	/// cached packet, since other responses may have changed them, and invoke the callback
	/// immediately.
	/// </summary>
	public void GetArenaInfo(Action<object> callback)
	{
		AddCallback("ArenaInfoInitPacket", callback);
		if (ArenaInfo == null)
		{
			NetworkModule.SendPacketToServer(new ArenaInfoInitPacket(), delegate(ArenaInfoInitPacketRes res)
			{
				ReceiveArenaInfo(res);
			});
		}
		else
		{
			ArenaInfo.continueWinTime = ContinueWinCount;
			ArenaInfo.nowRankPoint = PvpPoint;
			ArenaInfo.nextRefreshTime = RefreshFreeTime;
			ArenaInfo.nowRanking = NowRanking;
			ArenaInfo.serverArenaId = arenaStageId;
			RunCallback(ArenaInfo, "ArenaInfoInitPacket");
		}
	}

	private void ReceiveArenaInfo(ArenaInfoInitPacketRes resPacket)
	{
		ArenaInfo = resPacket;
		RefreshFreeTime = ArenaInfo.nextRefreshTime;
		PvpPoint = resPacket.nowRankPoint;
		ContinueWinCount = resPacket.continueWinTime;
		NowRanking = resPacket.nowRanking;
		// For example, a stored id of 5 and a server id of 6 sets the flag and keeps 5 in
		// oldStageId. A stored -1 never sets the flag.
		NeedSendRewardPacket = arenaStageId != -1 && arenaStageId != resPacket.serverArenaId;
		if (NeedSendRewardPacket)
		{
			oldStageId = arenaStageId;
		}
		arenaStageId = resPacket.serverArenaId;
		TeldatiaModuleManager.dataModule.buyItemService.BuyArenaPointCount = resPacket.alreadyBuyBpCount;
		// Must run after arenaStageId is updated, because FindNowStage reads it.
		UpdateArenaData();
		RunCallback(ArenaInfo, "ArenaInfoInitPacket");
	}

	private void UpdateArenaData()
	{
		NowStage = FindNowStage();
		ClassRewardData = NowStage.rewardGroup;
	}

	public ArenaRankRewardData[] GetRankingDatas()
	{
		if (NowStage == null)
		{
			NowStage = FindNowStage();
		}
		if (NowStage == null)
		{
			return null;
		}
		return NowStage.rankRewardGroup;
	}

	/// <summary>
	/// Returns the first band where rankStart &lt;= nowRanking &lt;= rankEnd, otherwise the last
	/// band. With bands 1–1, 2–10 and 11–50, ranking 120 matches none and gets 11–50.
	/// </summary>
	public ArenaRankRewardData GetRankingIndex(int nowRanking)
	{
		ArenaRankRewardData[] rankingDatas = GetRankingDatas();
		for (int i = 0; i < rankingDatas.Count(); i++)
		{
			if (rankingDatas[i].rankStart <= nowRanking && rankingDatas[i].rankEnd >= nowRanking)
			{
				return rankingDatas[i];
			}
		}
		return rankingDatas[rankingDatas.Count() - 1];
	}

	public ArenaClassRewardData[] GetClassRewardList()
	{
		return ClassRewardData;
	}

	/// <summary>
	/// Returns MinValue with no stage. During the no-fight period it returns the end of that
	/// stage's first interval; otherwise it returns the current stage's next opening.
	/// </summary>
	public DateTime GetNextStartTime()
	{
		if (NowStage == null)
		{
			return DateTime.MinValue;
		}
		if (IsNoFightStage())
		{
			IntervalData intervalData = NoFightStage.time[0];
			return intervalData.GetEndDateTime();
		}
		return NowStage.time.GetNextOpening();
	}

	/// <summary>
	/// Returns MaxValue when there is no stage or none of its intervals is currently open.
	/// </summary>
	public DateTime GetEndTime()
	{
		if (NowStage == null)
		{
			return DateTime.MaxValue;
		}
		IntervalData intervalData = NowStage.time.FirstOrDefault((IntervalData x) => x.IsOpening());
		if (intervalData == null)
		{
			return DateTime.MaxValue;
		}
		return intervalData.GetEndDateTime();
	}

	/// <summary>
	/// The no-fight stage never counts as open.
	/// </summary>
	public bool IsOpenNow()
	{
		if (NowStage != null && NowStage != NoFightStage)
		{
			return NowStage.time.IsOpening();
		}
		return false;
	}

	/// <summary>
	/// A cached non-empty list is wrapped in a built response with errorCode 0. A null or empty
	/// list triggers a server request.
	/// </summary>
	public void GetEnemyList(Action<object> callback)
	{
		AddCallback("ArenaGetMatchListPacketRes", callback);
		if (EnemyList != null && EnemyList.Count > 0)
		{
			ArenaGetMatchListPacketRes arenaGetMatchListPacketRes = new ArenaGetMatchListPacketRes
			{
				errorCode = 0
			};
			arenaGetMatchListPacketRes.matchTeamList.AddRange(EnemyList);
			RunCallback(arenaGetMatchListPacketRes, "ArenaGetMatchListPacketRes");
			return;
		}
		NetworkModule.SendPacketToServer(new ArenaGetMatchListPacket(), delegate(ArenaGetMatchListPacketRes res)
		{
			GetEnemyCallback(res);
		});
	}

	/// <summary>
	/// On an error the previous list is kept, but the callback still receives the failed response.
	/// </summary>
	private void GetEnemyCallback(ArenaGetMatchListPacketRes resPacket)
	{
		if (resPacket.errorCode == 0)
		{
			EnemyList = resPacket.matchTeamList;
		}
		RunCallback(resPacket, "ArenaGetMatchListPacketRes");
	}

	public ItemAmount GetRefreshNeedItem()
	{
		return new ItemAmount
		{
			itemId = ParameterData.Find(ParameterEnum.ARENA_REFRESH_COST_TYPE),
			amount = (int)ParameterData.Find(ParameterEnum.ARENA_REFRESH_COST)
		};
	}

	/// <summary>
	/// Checks the bag before sending and returns false, without registering the callback, when the
	/// player has too few items. free = 1 is the paid form, matching SendRefreshRivalList, which is
	/// why the cost is removed on success.
	/// </summary>
	public bool GetNewEnemyList(Action<object> callback)
	{
		ItemAmount refreshNeedItem = GetRefreshNeedItem();
		Pack pack = TeldatiaModuleManager.dataModule.bagService.FindByItemId(refreshNeedItem.itemId);
		if (pack.amount >= refreshNeedItem.amount)
		{
			AddCallback("ArenaRefreshMatchListPacketRes", callback);
			ArenaRefreshMatchListPacket arenaRefreshMatchListPacket = new ArenaRefreshMatchListPacket
			{
				free = 1
			};
			NetworkModule.SendPacketToServer(arenaRefreshMatchListPacket, delegate(ArenaRefreshMatchListPacketRes res)
			{
				ReceiveNewEnemyList(res);
			});
			return true;
		}
		return false;
	}

	/// <summary>
	/// Becomes negative once the free refresh time has passed.
	/// </summary>
	public TimeSpan GetRefreshFreeWaitTime()
	{
		ITimeModule timeModule = TeldatiaModuleManager.timeModule;
		return timeModule.ConvertToLocalTime(RefreshFreeTime) - timeModule.Now;
	}

	/// <summary>
	/// The refresh cost is removed locally only after the server reports success.
	/// </summary>
	private void ReceiveNewEnemyList(ArenaRefreshMatchListPacketRes resPacket)
	{
		if (resPacket.errorCode == 0)
		{
			EnemyList = resPacket.matchTeamList;
			RefreshFreeTime = resPacket.nextRefreshTime;
			ItemAmount refreshNeedItem = GetRefreshNeedItem();
			TeldatiaModuleManager.dataModule.bagService.RemoveItemByItemId(refreshNeedItem.itemId, refreshNeedItem.amount);
		}
		RunCallback(resPacket, "ArenaRefreshMatchListPacketRes");
	}

	/// <summary>
	/// Unlike the rival list, any non-null cached list is reused, including an empty one.
	/// </summary>
	public void GetTopTenList(Action<object> callback)
	{
		AddCallback("ArenaGetRankingListPacketRes", callback);
		if (TopTenList != null)
		{
			ArenaGetRankingListPacketRes arenaGetRankingListPacketRes = new ArenaGetRankingListPacketRes();
			arenaGetRankingListPacketRes.playerBasicInfo.AddRange(TopTenList);
			RunCallback(arenaGetRankingListPacketRes, "ArenaGetRankingListPacketRes");
			return;
		}
		NetworkModule.SendPacketToServer(new ArenaGetRankingListPacket(), delegate(ArenaGetRankingListPacketRes res)
		{
			GetTopTenListRes(res);
		});
	}

	/// <summary>
	/// Stores the list whatever the response contents.
	/// </summary>
	private void GetTopTenListRes(object _resPacket)
	{
		ArenaGetRankingListPacketRes arenaGetRankingListPacketRes = (ArenaGetRankingListPacketRes)_resPacket;
		TopTenList = arenaGetRankingListPacketRes.playerBasicInfo;
		RunCallback(_resPacket, "ArenaGetRankingListPacketRes");
	}

	/// <summary>
	/// The team is saved to local preferences before the request, so it is kept even if the server
	/// call fails.
	/// </summary>
	public void SetupDefendTeam(long[] teamIds, Action<object> callback)
	{
		AddCallback("ArenaSetDefeatTeamPacketRes", callback);
		TeldatiaModuleManager.playerPrefsModule.SetLongArray("DefendTeam", true, teamIds);
		ArenaSetDefeatTeamPacket arenaSetDefeatTeamPacket = new ArenaSetDefeatTeamPacket();
		arenaSetDefeatTeamPacket.partnerIds.AddRange(teamIds);
		NetworkModule.SendPacketToServer(arenaSetDefeatTeamPacket, delegate(ArenaSetDefeatTeamPacketRes res)
		{
			ReceiveSetupDefendTeam(res);
		});
	}

	public void SetupDefendTeamNoSend(long[] teamIds)
	{
		TeldatiaModuleManager.playerPrefsModule.SetLongArray("DefendTeam", true, teamIds);
	}

	public long[] GetDefendTeamSelf()
	{
		return TeldatiaModuleManager.playerPrefsModule.GetLongArray("DefendTeam", -1L, 3L, true);
	}

	private void ReceiveSetupDefendTeam(ArenaSetDefeatTeamPacketRes resPacket)
	{
		RunCallback(resPacket, "ArenaSetDefeatTeamPacketRes");
	}

	public void SetupAttackTeam(long[] attackTeam)
	{
		TeldatiaModuleManager.playerPrefsModule.SetLongArray("AttackTeam", true, attackTeam);
	}

	public long[] GetAttackTeamIds()
	{
		return TeldatiaModuleManager.playerPrefsModule.GetLongArray("AttackTeam", -1L, 3L, true);
	}

	/// <summary>
	/// Copies the rival's team into an array of PVP_MEMBER_COUNT slots, and unfilled slots stay
	/// null. With no rival team stored, it logs an error and returns a fixed three-member team
	/// whose last slot has id -1.
	/// </summary>
	public Partner[] GetDefendTeam()
	{
		if (RivalDefendTeam != null && RivalDefendTeam.Count > 0)
		{
			Partner[] defendTeam = new Partner[Constants.ArenaSystemData.PVP_MEMBER_COUNT];
			for (int i = 0; i < RivalDefendTeam.Count; i++)
			{
				defendTeam[i] = RivalDefendTeam[i];
			}
			return defendTeam;
		}
		TeldatiaDebug.LogError("防守隊伍不存在，請找程式處理，目前給假資料");
		return new Partner[3]
		{
			new Partner
			{
				id = 2101000002L,
				lv = 1,
				exp = 0,
				starRank = 1,
				treasureSid = -1
			},
			new Partner
			{
				id = 2101000003L,
				lv = 1,
				exp = 0,
				starRank = 1,
				treasureSid = -1
			},
			new Partner
			{
				id = -1L
			}
		};
	}

	/// <summary>
	/// Requires a positive SelectRivalPlayerId and sends the attack team saved in preferences.
	/// </summary>
	public void StartFight(List<long> bufferIds)
	{
		if (SelectRivalPlayerId <= 0)
		{
			TeldatiaDebug.LogError("未設定對手ID...");
			return;
		}
		ArenaStartFightPacket arenaStartFightPacket = new ArenaStartFightPacket
		{
			playerId = SelectRivalPlayerId
		};
		arenaStartFightPacket.partnerIds.AddRange(GetAttackTeamIds());
		NetworkModule.SendPacketToServer(arenaStartFightPacket, delegate(ArenaStartFightPacketRes res)
		{
			StartFightPacketResponce(res);
		});
	}

	/// <summary>
	/// An errorCode above zero is handled as success, and its value is kept as the battle id. Zero
	/// or below stores the response in FightResponce and shows the error view.
	/// </summary>
	public void StartFightPacketResponce(object _resPacket)
	{
		ArenaStartFightPacketRes arenaStartFightPacketRes = _resPacket as ArenaStartFightPacketRes;
		if (arenaStartFightPacketRes.errorCode > 0)
		{
			ViewManager.ClearPrevViewIds();
			TeldatiaModuleManager.guiModule.ChangeViewToArenaSystem(ChangeViewType.FightStart);
			IBagService bagService = TeldatiaModuleManager.dataModule.bagService;
			Pack pack = bagService.FindByItemId(Constants.ItemId.PVP_COIN);
			// Removes the difference so the local coin count matches the server's. For example, a
			// bag holding 5 with nowBP 4 removes 1.
			bagService.RemoveItemByItemId(Constants.ItemId.PVP_COIN, pack.amount - arenaStartFightPacketRes.nowBP.amount);
			// Going through the setter restarts coin regeneration from the server's time.
			NextAddBPTime = arenaStartFightPacketRes.nextAddBPTime;
			battleId = arenaStartFightPacketRes.errorCode;
			RivalDefendTeam = arenaStartFightPacketRes.rivalPartnerInfo.partnerDatas;
			EnemyEquips = arenaStartFightPacketRes.rivalPartnerInfo.equipments;
			EnemyTreasures = arenaStartFightPacketRes.rivalPartnerInfo.treasures;
			EnemyHolyTreasures = arenaStartFightPacketRes.rivalPartnerInfo.holyTreasures;
			EnemyStarSum = arenaStartFightPacketRes.rivalPartnerInfo.starSum;
			EnemyLeagueResearchList = arenaStartFightPacketRes.rivalPartnerInfo.leagueResearchs;
			// Clearing the list makes the next GetEnemyList fetch fresh rivals.
			EnemyList = null;
			dataModule.arenaService.CheckHomepageHint();
			// The attack team just used is also saved locally as the defend team.
			SetupDefendTeamNoSend(GetAttackTeamIds());
		}
		else
		{
			FightResponce = arenaStartFightPacketRes;
			TeldatiaModuleManager.guiModule.ChangeViewToArenaSystem(ChangeViewType.FightError);
		}
	}

	/// <summary>
	/// The callback is removed after it runs, so a callback that registers a new one under the same
	/// key loses it. A missing key is ignored.
	/// </summary>
	private void RunCallback(object retValue, string key = "")
	{
		if (packetCallbackDic.ContainsKey(key))
		{
			packetCallbackDic[key](retValue);
			packetCallbackDic.Remove(key);
		}
	}

	public ChartsPlayerInfo GetRivalInfo(int index)
	{
		if (EnemyList == null || index >= EnemyList.Count || index < 0)
		{
			return null;
		}
		return EnemyList[index];
	}

	public ChartsPlayerInfo GetRivalInfoByID(int id)
	{
		if (EnemyList == null || EnemyList.Count <= 0)
		{
			return null;
		}
		return EnemyList.FirstOrDefault((ChartsPlayerInfo x) => x.id == id);
	}

	/// <summary>
	/// Drops only the cached lists and info, so the next calls go to the server. Stage ids, points
	/// and the coin timer are kept.
	/// </summary>
	public void ClearData()
	{
		EnemyList = null;
		TopTenList = null;
		ArenaInfo = null;
		TeldatiaModuleManager.dataModule.buyItemService.BuyArenaPointCount = 0;
	}

	public int RecordPlayerId
	{
		get;
		set;
	}

	public void GetPlayerRecord(Action<object> callback)
	{
		AddCallback("ArenaGetPlayerInfoPacket", callback);
		ArenaGetPlayerInfoPacket arenaGetPlayerInfoPacket = new ArenaGetPlayerInfoPacket
		{
			playerId = RecordPlayerId
		};
		NetworkModule.SendPacketToServer(arenaGetPlayerInfoPacket, delegate(ArenaGetPlayerInfoPacketRes res)
		{
			GetPlayerRecordResponce(res);
		});
	}

	private void GetPlayerRecordResponce(object _resPacket)
	{
		ArenaGetPlayerInfoPacketRes resPacket = _resPacket as ArenaGetPlayerInfoPacketRes;
		RunCallback(resPacket, "ArenaGetPlayerInfoPacket");
	}

	public void GetSelfRecord(Action<object> callback)
	{
		AddCallback("ArenaGetMyInfoPacket", callback);
		ArenaGetPlayerInfoPacket arenaGetPlayerInfoPacket = new ArenaGetPlayerInfoPacket
		{
			playerId = TeldatiaModuleManager.dataModule.playerService.playerId
		};
		NetworkModule.SendPacketToServer(arenaGetPlayerInfoPacket, delegate(ArenaGetPlayerInfoPacketRes res)
		{
			GetMyRecordResponce(res);
		});
	}

	/// <summary>
	/// The player's own record also refreshes the cached ranking, points and streak, and the cached
	/// info packet if it exists.
	/// </summary>
	private void GetMyRecordResponce(object _resPacket)
	{
		ArenaGetPlayerInfoPacketRes arenaGetPlayerInfoPacketRes = _resPacket as ArenaGetPlayerInfoPacketRes;
		NowRanking = arenaGetPlayerInfoPacketRes.playerBasicInfo.rank;
		PvpPoint = arenaGetPlayerInfoPacketRes.playerBasicInfo.rankPoint;
		WinCount = arenaGetPlayerInfoPacketRes.winCount;
		ContinueWinCount = arenaGetPlayerInfoPacketRes.continueWinTime;
		if (ArenaInfo != null)
		{
			ArenaInfo.nowRanking = NowRanking;
			ArenaInfo.nowRankPoint = PvpPoint;
			ArenaInfo.continueWinTime = ContinueWinCount;
		}
		RunCallback(arenaGetPlayerInfoPacketRes, "ArenaGetMyInfoPacket");
	}

	/// <summary>
	/// A result of 0 marks a player win and any other value a loss. The stored battleId identifies
	/// the fight.
	/// </summary>
	public void SetupPlayerWinLose(int result, Action<object> callback)
	{
		AddCallback("SetupPlayerWinLose", callback);
		ArenaEndFightPacket arenaEndFightPacket = new ArenaEndFightPacket
		{
			winner = result,
			battleId = battleId
		};
		IsPlayerWin = ((result != 0) ? false : true);
		NetworkModule.SendPacketToServer(arenaEndFightPacket, delegate(ArenaEndFightPacketRes res)
		{
			SetupPlayerResultPacketResponce(res);
		});
	}

	private void SetupPlayerResultPacketResponce(object _resPacket)
	{
		ArenaEndFightPacketRes arenaEndFightPacketRes = _resPacket as ArenaEndFightPacketRes;
		WinCount = arenaEndFightPacketRes.winCount;
		// The previous point is kept before it is overwritten. For example, 1200 to 1235 leaves
		// OldPvpPoint 1200, a gain of 35.
		OldPvpPoint = PvpPoint;
		PvpPoint = arenaEndFightPacketRes.nowRankPoint;
		ContinueWinCount = arenaEndFightPacketRes.continueWinTime;
		RewardPackItem = arenaEndFightPacketRes.getReword;
		RefreshFreeTime = arenaEndFightPacketRes.nextRefreshTime;
		if (arenaEndFightPacketRes.getReword != null)
		{
			TeldatiaModuleManager.dataModule.bagService.AddAcquisition(arenaEndFightPacketRes.getReword);
		}
		RunCallback(arenaEndFightPacketRes, "SetupPlayerWinLose");
	}

	/// <summary>
	/// In the no-fight stage this returns the next opening of its first interval.
	/// </summary>
	public DateTime GetFinishedTime()
	{
		if (NowStage == null)
		{
			NowStage = FindNowStage();
		}
		if (NowStage == NoFightStage)
		{
			return NowStage.time[0].GetNextOpening();
		}
		DateTime endTimeWithoutDaysCheck = NowStage.time.GetEndTimeWithoutDaysCheck();
		// MaxValue from GetEndTimeWithoutDaysCheck means no end date was found; the first interval's
		// daily end is used instead.
		if (endTimeWithoutDaysCheck == DateTime.MaxValue)
		{
			return NowStage.time[0].GetNowEnding(TeldatiaModuleManager.timeModule.Now);
		}
		return endTimeWithoutDaysCheck;
	}

	/// <summary>
	/// Uses the no-fight stage's first interval, ending on the current day.
	/// </summary>
	public DateTime GetStartTime()
	{
		return NoFightStage.time[0].GetNowEnding(TeldatiaModuleManager.timeModule.Now);
	}

	/// <summary>
	/// Returns the first class whose range contains the point. Otherwise a point at or above the
	/// second-to-last entry's scoreMax gets that entry, and anything else gets the first. With
	/// 0–999, 1000–1999 and 2000–2999, a point of 5000 matches nothing and returns 1000–1999, while
	/// -5 returns 0–999.
	/// </summary>
	public ArenaClassScoreData GetClassData(int pvpPoint)
	{
		if (classDatas == null)
		{
			classDatas = TeldatiaModuleManager.dataModule.LoadSourceData<ArenaClassScoreData>();
		}
		ArenaClassScoreData arenaClassScoreData = classDatas.Where((ArenaClassScoreData x) => x.scoreMin <= pvpPoint && pvpPoint <= x.scoreMax).FirstOrDefault();
		if (arenaClassScoreData != null)
		{
			return arenaClassScoreData;
		}
		if (classDatas[classDatas.Length - 2] != null)
		{
			if (pvpPoint >= classDatas[classDatas.Length - 2].scoreMax)
			{
				return classDatas[classDatas.Length - 2];
			}
			return classDatas[0];
		}
		return classDatas[0];
	}

	/// <summary>
	/// Index -1 means the last entry. Any other out-of-range index is logged and returns the first
	/// entry.
	/// </summary>
	public ArenaClassScoreData GetClassDataByIndex(int index)
	{
		if (classDatas == null)
		{
			classDatas = TeldatiaModuleManager.dataModule.LoadSourceData<ArenaClassScoreData>();
		}
		if (index >= 0 && index < classDatas.Length)
		{
			return classDatas[index];
		}
		if (index == -1)
		{
			return classDatas[classDatas.Length - 1];
		}
		TeldatiaDebug.LogError("競技場取得位階資料索引值錯誤(" + index + ")");
		return classDatas[0];
	}

	/// <summary>
	/// Rank 1 uses the entry of the rank-one class type, or the last entry if none exists. Other
	/// ranks are resolved by point.
	/// </summary>
	public ArenaClassScoreData GetNowClassData()
	{
		if (classDatas == null)
		{
			classDatas = TeldatiaModuleManager.dataModule.LoadSourceData<ArenaClassScoreData>();
		}
		if (NowRanking == 1)
		{
			ArenaClassScoreData arenaClassScoreData = classDatas.Where((ArenaClassScoreData x) => x.classType == Constants.ArenaSystemData.ARENA_RANK_ONE_TYPE).FirstOrDefault();
			if (arenaClassScoreData != null)
			{
				return arenaClassScoreData;
			}
			return classDatas[classDatas.Length - 1];
		}
		return GetClassData(PvpPoint);
	}

	/// <summary>
	/// Same lookup by point, ignoring the rank-one special case.
	/// </summary>
	public ArenaClassScoreData GetNowClassDataWithoutOne()
	{
		return GetClassData(PvpPoint);
	}

	/// <summary>
	/// The packet inverts the flag: free sends 0 and paid sends 1. This shares its callback key
	/// with GetNewEnemyList, so overlapping calls replace each other's callback.
	/// </summary>
	public void SendRefreshRivalList(bool free, Action<object> callback)
	{
		AddCallback("ArenaRefreshMatchListPacketRes", callback);
		isRefreshFree = free;
		ArenaRefreshMatchListPacket arenaRefreshMatchListPacket = new ArenaRefreshMatchListPacket
		{
			free = ((!free) ? 1 : 0)
		};
		NetworkModule.SendPacketToServer(arenaRefreshMatchListPacket, delegate(ArenaRefreshMatchListPacketRes res)
		{
			SendRefreshMatchListResponce(res);
		});
	}

	/// <summary>
	/// On failure the current list is emptied in place, so GetEnemyList will request a new one.
	/// </summary>
	private void SendRefreshMatchListResponce(object _resPacket)
	{
		ArenaRefreshMatchListPacketRes arenaRefreshMatchListPacketRes = _resPacket as ArenaRefreshMatchListPacketRes;
		if (arenaRefreshMatchListPacketRes.errorCode == 0)
		{
			EnemyList = arenaRefreshMatchListPacketRes.matchTeamList;
			RefreshFreeTime = arenaRefreshMatchListPacketRes.nextRefreshTime;
			TeldatiaDebug.LogWarning("RefreshFreeTime is " + TeldatiaModuleManager.timeModule.ConvertToLocalTime(arenaRefreshMatchListPacketRes.nextRefreshTime));
			if (!isRefreshFree)
			{
				ItemAmount refreshNeedItem = GetRefreshNeedItem();
				TeldatiaModuleManager.dataModule.bagService.RemoveItemByItemId(refreshNeedItem.itemId, refreshNeedItem.amount);
			}
		}
		else if (EnemyList != null)
		{
			EnemyList.Clear();
		}
		RunCallback(_resPacket, "ArenaRefreshMatchListPacketRes");
	}

	/// <summary>
	/// Replaces any existing callback for the key and always returns true.
	/// </summary>
	private bool AddCallback(string key, Action<object> callback)
	{
		if (packetCallbackDic.ContainsKey(key))
		{
			packetCallbackDic.Remove(key);
		}
		packetCallbackDic.Add(key, callback);
		return true;
	}

	/// <summary>
	/// A time already past is pushed forward by exactly one interval, even if more than one
	/// interval has elapsed. All existing coin counters are then removed before one is added from
	/// NextAddBPTime.
	/// </summary>
	private IEnumerator AddBpRoutine()
	{
		TimeSpan spendTime = TeldatiaModuleManager.timeModule.ConvertToLocalTime(nextAddBpTime) - TeldatiaModuleManager.timeModule.Now;
		if (spendTime.TotalMilliseconds < 0.0)
		{
			spendTime += new TimeSpan(0, (int)ParameterData.Find(ParameterEnum.ARENA_PVP_COIN_ADD_TIME), 0);
			nextAddBpTime += (long)new TimeSpan(0, (int)ParameterData.Find(ParameterEnum.ARENA_PVP_COIN_ADD_TIME), 0).TotalMilliseconds;
		}
		List<BaseCounter> counters = TeldatiaModuleManager.counterModule.GetCounters<ArenaAddCoinCounter>();
		if (counters != null)
		{
			foreach (BaseCounter item in counters)
			{
				TeldatiaModuleManager.counterModule.RemoveCounter(item);
			}
		}
		TeldatiaModuleManager.counterModule.AddCounter(new ArenaAddCoinCounter(NextAddBPTime, this));
		yield break;
	}

	/// <summary>
	/// For rank 1 the rank-one class entry is used regardless of data. The same rule applies to the
	/// two methods that follow.
	/// </summary>
	public string GetBadgeSpriteName(int rank, ArenaClassScoreData data)
	{
		if (rank == 1)
		{
			return classDatas.Where((ArenaClassScoreData x) => x.classType == Constants.ArenaSystemData.ARENA_RANK_ONE_TYPE).FirstOrDefault().badgeSpriteName;
		}
		return data.badgeSpriteName;
	}

	public string GetBadgeNickname(int rank, ArenaClassScoreData data)
	{
		if (rank == 1)
		{
			return classDatas.Where((ArenaClassScoreData x) => x.classType == Constants.ArenaSystemData.ARENA_RANK_ONE_TYPE).FirstOrDefault().className;
		}
		return data.className;
	}

	public string GetBadgeNickNameSprite(int rank, ArenaClassScoreData data)
	{
		if (rank == 1)
		{
			return classDatas.Where((ArenaClassScoreData x) => x.classType == Constants.ArenaSystemData.ARENA_RANK_ONE_TYPE).FirstOrDefault().badgeNameSprite;
		}
		return data.badgeNameSprite;
	}

	/// <summary>
	/// Sends the reward request only when the stage changed, using the stage id recorded before the
	/// change.
	/// </summary>
	public void SendGetRankingRewardPacket()
	{
		if (NeedSendRewardPacket)
		{
			ArenaGetRankingRewardPacket arenaGetRankingRewardPacket = new ArenaGetRankingRewardPacket
			{
				activityId = oldStageId
			};
			NetworkModule.SendPacketToServer(arenaGetRankingRewardPacket, delegate(ArenaGetRankingRewardPacketRes res)
			{
				OnGetRankingRewardPacketRes(res);
			}, false);
		}
	}

	/// <summary>
	/// The flag is cleared whatever the response contains.
	/// </summary>
	private void OnGetRankingRewardPacketRes(ArenaGetRankingRewardPacketRes resPacket)
	{
		NeedSendRewardPacket = false;
	}

	/// <summary>
	/// The PvP hint is on when ArenaPoint is at or above ArenaPointMax and off otherwise.
	/// </summary>
	public void CheckHomepageHint()
	{
		if (dataModule.playerService.ArenaPoint >= dataModule.playerService.ArenaPointMax)
		{
			dataModule.homepageService.SetupHints(SystemIdEnum.PVP, value: true);
		}
		else
		{
			dataModule.homepageService.SetupHints(SystemIdEnum.PVP, value: false);
		}
	}
}

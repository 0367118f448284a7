using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Packet;

// Service 不要用關鍵字 this.
/// <summary>
/// The endless battle: the week's record and season (InfiniteInitPacket), the rankings, the
/// attack team, the jump starts, one battle from start through its midway reports to its end, the
/// ticket raids, the purify bingo boards and the opening hours of the season (InfiniteInfoData of
/// the server's serial id).
/// </summary>
public class InfiniteBattleService : ServiceBase, IInfiniteBattleService
{
	/// <summary>
	/// What InfiniteInitPacket asks: only the record, or a check of the season on the server
	/// (which moves a finished season on).
	/// </summary>
	public enum InfoState
	{
		Empty = 0,
		ServerCheck = 1,
	}

	private const string AttackTeamPrefKey = "InfiniteAttackTeam";

	private long lastAddTicketTime;
	private List<InfiniteBingo> bingos = new List<InfiniteBingo>();
	private long[] attackTeamIds;
	private int currentRound;

	public InfiniteBattleService()
	{
		InfiniteSerialId = -1;
		SelfRankList = new List<ChartsPlayerInfo>();
		newPurifyIndex = new List<int>();
	}

	#region Record and season
	/// <summary>
	/// Serial id of the season on the server; -1 until the first InfiniteInitPacketRes.
	/// </summary>
	public int InfiniteSerialId { get; private set; }

	/// <summary>
	/// When the next infinite ticket is added: INFINITE_RECOVER_MIN minutes after the last one.
	/// </summary>
	public DateTime NextAddTicketTime
	{
		get
		{
			ITimeModule time = TeldatiaModuleManager.timeModule;
			return time.ConvertToLocalTime(lastAddTicketTime).AddMinutes(ParameterData.Find(ParameterEnum.INFINITE_RECOVER_MIN));
		}
	}

	public int WeekRank { get; private set; }

	public int WeekPoint { get; private set; }

	public int WeekRound { get; private set; }

	/// <summary>
	/// Seconds the week's best run took.
	/// </summary>
	public int SpenTime { get; private set; }

	public InfinitePlayerInfo HistoryRecordInfo { get; private set; }

	public List<ChartsPlayerInfo> SelfRankList { get; private set; }

	/// <summary>
	/// Fetches the week's record and the season, then the purify boards; the callback gets the
	/// result code.
	/// </summary>
	public void GetInitInfo(InfoState getState, Action<int> callback = null)
	{
		InfiniteInitPacket packet = new InfiniteInitPacket();
		packet.state = (int)getState;
		NetworkModule.SendPacketToServer<InfiniteInitPacketRes>(packet, (resPacket) =>
		{
			if (resPacket.result == 0)
			{
				lastAddTicketTime = resPacket.lastAddTicketTime;
				SetPlayerInfo(resPacket.playerInfo);
				lastInfiniteStageData = GetStageByRound(WeekRound);
				InfiniteSerialId = resPacket.serverSerialId;
				TeldatiaModuleManager.dataModule.buyItemService.BuyInfiniteTicketCount = resPacket.buyTimes;
				SendPurifyInitPacket();
			}
			if (callback != null)
			{
				callback(resPacket.result);
			}
		}, false);
	}

	private void SetPlayerInfo(InfinitePlayerInfo info)
	{
		if (info == null)
		{
			return;
		}
		WeekRank = info.rank;
		WeekPoint = info.rankPoint;
		WeekRound = info.maxRound;
		SpenTime = (int)info.costTime;
	}

	public void GetRankList(Action<List<ChartsPlayerInfo>> callback)
	{
		NetworkModule.SendPacketToServer<InfiniteGetChartsPacketRes>(new InfiniteGetChartsPacket(), (resPacket) =>
		{
			if (callback != null)
			{
				callback(resPacket.chartsPlayerInfos);
			}
		});
	}

	/// <summary>
	/// Fetches the player's history record and the ranks around him; the callback gets the error
	/// code.
	/// </summary>
	public void GetSelfRecord(Action<int> callback)
	{
		NetworkModule.SendPacketToServer<InfiniteGetPlayerChartsPacketRes>(new InfiniteGetPlayerChartsPacket(), (resPacket) =>
		{
			if (resPacket.errorCode == 0)
			{
				HistoryRecordInfo = resPacket.playerInfo;
				SelfRankList = resPacket.chartsPlayerInfos;
			}
			if (callback != null)
			{
				callback(resPacket.errorCode);
			}
		});
	}

	/// <summary>
	/// Claims the ended season's ranking reward: the server checks the season, mails the reward of
	/// the rank the week's record reached and starts the record over, which its reply brings.
	/// </summary>
	public void GetRankingReward()
	{
		GetInitInfo(InfoState.ServerCheck);
	}

	public void OneHourUpdate()
	{
		GetInitInfo(InfoState.Empty, null);
	}

	private InfiniteInfoData CurrentInfoData
	{
		get
		{
			InfiniteInfoData[] datas = TeldatiaModuleManager.dataModule.LoadSourceData<InfiniteInfoData>();
			if (datas == null || datas.Length == 0)
			{
				return null;
			}
			return datas.FirstOrDefault(x => x.id == InfiniteSerialId) ?? datas.FirstOrDefault(x => x.time != null && x.time.IsOpening());
		}
	}

	public bool IsOpening()
	{
		InfiniteInfoData info = CurrentInfoData;
		return info != null && info.time != null && info.time.IsOpening();
	}

	/// <summary>
	/// No season is open now.
	/// </summary>
	public bool IsClosed()
	{
		return !IsOpening();
	}

	/// <summary>
	/// Time until the open season ends; zero when none is open.
	/// </summary>
	public TimeSpan GetCloseSpanTime()
	{
		InfiniteInfoData info = CurrentInfoData;
		if (info == null || info.time == null)
		{
			return TimeSpan.Zero;
		}
		IntervalData interval = info.time.FindOpeningInterval();
		if (interval == null)
		{
			return TimeSpan.Zero;
		}
		DateTime now = TeldatiaModuleManager.timeModule.Now;
		TimeSpan span = interval.GetNowEnding(now) - now;
		return (span < TimeSpan.Zero) ? TimeSpan.Zero : span;
	}

	public InfiniteRankData[] GetRankDataList()
	{
		InfiniteInfoData info = CurrentInfoData;
		if (info != null && info.rankRewardGroup != null)
		{
			return info.rankRewardGroup;
		}
		return TeldatiaModuleManager.dataModule.LoadSourceData<InfiniteRankData>() ?? new InfiniteRankData[0];
	}

	/// <summary>
	/// The homepage shows a hint while a season is open and a purify can be made.
	/// </summary>
	public bool CheckInfiniteBattleHint()
	{
		return IsOpening() && CanPurifyClick(1);
	}
	#endregion

	#region Stages and jumps
	public bool UseJump { get; set; }

	public int JumpSelectId { get; set; }

	public List<InfiniteRaidData> JumpDataList
	{
		get
		{
			InfiniteRaidData[] datas = TeldatiaModuleManager.dataModule.LoadSourceData<InfiniteRaidData>();
			return (datas == null) ? new List<InfiniteRaidData>() : datas.OrderBy(x => x.id).ToList();
		}
	}

	/// <summary>
	/// A jump start is allowed to a round the week's record reached, when the player has its cost.
	/// </summary>
	public bool CanJumpToThis(int index)
	{
		InfiniteRaidData data = GetJumpData(index);
		if (data == null || data.id > WeekRound)
		{
			return false;
		}
		if (data.costItem == null || data.costAmount <= 0)
		{
			return true;
		}
		Pack pack = TeldatiaModuleManager.dataModule.bagService.FindByItemId(data.costItem.id);
		return pack != null && pack.amount >= data.costAmount;
	}

	public InfiniteRaidData GetJumpData(int id)
	{
		return JumpDataList.FirstOrDefault(x => x.id == id);
	}

	/// <summary>
	/// The stage a battle starts at: the jump's round when a jump is used, else the first.
	/// </summary>
	public InfiniteStageData GetJumpStageData()
	{
		return GetStageByRound(UseJump ? JumpSelectId : 0);
	}

	public InfiniteStageData infiniteStageData { get; set; }

	public InfiniteStageData lastInfiniteStageData { get; set; }

	/// <summary>
	/// The stage after the current one (the last stage repeats).
	/// </summary>
	public InfiniteStageData nextInfiniteStageData
	{
		get
		{
			List<InfiniteStageData> stages = GetStages();
			if (stages.Count == 0)
			{
				return null;
			}
			int index = (infiniteStageData == null) ? -1 : stages.IndexOf(infiniteStageData);
			return stages[Mathf.Min(index + 1, stages.Count - 1)];
		}
	}

	public List<MonsterData> GetMonsterDataList(InfiniteStageData stageData)
	{
		List<MonsterData> result = new List<MonsterData>();
		MonsterData[] monsters = TeldatiaModuleManager.dataModule.LoadSourceData<MonsterData>();
		if (stageData == null || stageData.monsterInfo == null || monsters == null)
		{
			return result;
		}
		foreach (string id in stageData.monsterInfo)
		{
			long monsterId;
			if (long.TryParse(id, out monsterId))
			{
				MonsterData monster = monsters.FirstOrDefault(x => x.id == monsterId);
				if (monster != null)
				{
					result.Add(monster);
				}
			}
		}
		return result;
	}

	public List<PartnerData> GetRecommendPartners(InfiniteStageData stageData)
	{
		List<PartnerData> result = new List<PartnerData>();
		if (stageData == null || stageData.recommendChar == null)
		{
			return result;
		}
		IPartnerService partnerService = TeldatiaModuleManager.dataModule.partnerService;
		foreach (string id in stageData.recommendChar)
		{
			long partnerId;
			if (long.TryParse(id, out partnerId))
			{
				PartnerData data = partnerService.GetPartnerDataByID(partnerId);
				if (data != null)
				{
					result.Add(data);
				}
			}
		}
		return result;
	}

	private List<InfiniteStageData> GetStages()
	{
		InfiniteInfoData info = CurrentInfoData;
		if (info != null && info.stageGroup != null && info.stageGroup.Length > 0)
		{
			return info.stageGroup.OrderBy(x => x.stage).ToList();
		}
		InfiniteStageData[] datas = TeldatiaModuleManager.dataModule.LoadSourceData<InfiniteStageData>();
		return (datas == null) ? new List<InfiniteStageData>() : datas.OrderBy(x => x.stage).ToList();
	}

	/// <summary>
	/// The stage that follows the given rounds (each stage covers BattleRound rounds), or the last.
	/// </summary>
	private InfiniteStageData GetStageByRound(int round)
	{
		List<InfiniteStageData> stages = GetStages();
		if (stages.Count == 0)
		{
			return null;
		}
		return stages[Mathf.Clamp(round / Constants.InfiniteBattle.BattleRound, 0, stages.Count - 1)];
	}
	#endregion

	#region Attack team
	public void SetupAttackTeam(Int64[] attackTeam)
	{
		attackTeamIds = (attackTeam == null) ? new long[0] : attackTeam.ToArray();
		TeldatiaModuleManager.playerPrefsModule.SetString(AttackTeamPrefKey, string.Join(",", attackTeamIds.Select(x => x.ToString()).ToArray()), true);
	}

	/// <summary>
	/// The attack team's partner ids, as last set (kept in player prefs).
	/// </summary>
	public Int64[] GetAttackTeamIds()
	{
		if (attackTeamIds == null)
		{
			string saved = TeldatiaModuleManager.playerPrefsModule.GetString(AttackTeamPrefKey, string.Empty, true);
			List<long> ids = new List<long>();
			if (!string.IsNullOrEmpty(saved))
			{
				foreach (string item in saved.Split(','))
				{
					long id;
					if (long.TryParse(item, out id) && TeldatiaModuleManager.dataModule.partnerService.HasPartner(id))
					{
						ids.Add(id);
					}
				}
			}
			attackTeamIds = ids.ToArray();
		}
		return attackTeamIds;
	}

	public Packet.Partner[] AttackTeam
	{
		get
		{
			IPartnerService partnerService = TeldatiaModuleManager.dataModule.partnerService;
			return GetAttackTeamIds().Select(x => partnerService.GetMyPartnerByID(x)).Where(x => x != null).ToArray();
		}
	}

	/// <summary>
	/// A battle can start while a season is open and the team has a partner.
	/// </summary>
	public bool CanFightClick()
	{
		return IsOpening() && AttackTeam.Length > 0;
	}
	#endregion

	#region Battle
	public Int64 BattleId { get; private set; }

	public int BonusItemAmount { get; private set; }

	public int battleRankPoint { get; private set; }

	public void SetBattleRankPoint(int value)
	{
		battleRankPoint = value;
	}

	public float battleRemainingTime { get; set; }

	public bool battleResult { get; set; }

	/// <summary>
	/// The furthest round reached in this battle.
	/// </summary>
	public int currentMaxRound { get; private set; }

	public void SetCurrentRound(int value)
	{
		currentRound = value;
		currentMaxRound = Mathf.Max(currentMaxRound, value);
	}

	public InfiniteBattleResultPacketRes infiniteBattleResultPacketRes { get; private set; }

	/// <summary>
	/// Starts a battle with the attack team, from the jump stage when a jump is used; the callback
	/// gets the error code.
	/// </summary>
	public void SendBattleStartPacket(List<Int64> buffIds, Action<int> battleCallback)
	{
		InfiniteBattlePacket packet = new InfiniteBattlePacket();
		packet.partnerIds.AddRange(GetAttackTeamIds());
		if (buffIds != null)
		{
			packet.buffIds.AddRange(buffIds);
		}
		packet.jumpId = UseJump ? JumpSelectId : 0;

		NetworkModule.SendPacketToServer<InfiniteBattlePacketRes>(packet, (resPacket) =>
		{
			if (resPacket.errorCode == 0)
			{
				BattleId = resPacket.battleId;
				BonusItemAmount = resPacket.bonusItemAmount;
				infiniteStageData = GetJumpStageData();
				battleRankPoint = 0;
				battleResult = false;
				currentRound = 0;
				currentMaxRound = 0;
				infiniteBattleResultPacketRes = null;
			}
			if (battleCallback != null)
			{
				battleCallback(resPacket.errorCode);
			}
		});
	}

	/// <summary>
	/// A stage is cleared: the next stage starts. The server sends no reply, so nothing waits for one.
	/// </summary>
	public void SendBattleMidwayStartPacket()
	{
		InfiniteHalfBattlePacket packet = new InfiniteHalfBattlePacket();
		packet.battleId = BattleId;
		packet.round = currentRound;
		TeldatiaModuleManager.networkModule.SendPacket(packet, false);
		infiniteStageData = nextInfiniteStageData;
	}

	/// <summary>
	/// Reports the points of the stage just fought; the callback gets whether the server took it.
	/// </summary>
	public void SendBattleMidwayEndPacket(int rankPoint, Action<bool> battleCallback)
	{
		InfiniteHalfBattleResultPacket packet = new InfiniteHalfBattleResultPacket();
		packet.battleId = BattleId;
		packet.rankPoint = rankPoint;
		packet.round = currentRound;
		packet.remineTime = (long)battleRemainingTime;
		packet.battleResult = battleResult ? 1 : 0;

		NetworkModule.SendPacketToServer<InfiniteHalfBattleResultPacketRes>(packet, (resPacket) =>
		{
			if (resPacket.errorCode == 0)
			{
				battleRankPoint = rankPoint;
			}
			if (battleCallback != null)
			{
				battleCallback(resPacket.errorCode == 0);
			}
		});
	}

	/// <summary>
	/// Ends the battle; the result (cards, ratio, reward) is kept for the clearing view, and the
	/// week's record takes a better run.
	/// </summary>
	public void SendBattleEndPacket(Action battleCallback)
	{
		InfiniteBattleResultPacket packet = new InfiniteBattleResultPacket();
		packet.battleId = BattleId;
		packet.rankPoint = battleRankPoint;
		packet.round = currentMaxRound;
		packet.remineTime = (long)battleRemainingTime;
		packet.battleResult = battleResult ? 1 : 0;

		NetworkModule.SendPacketToServer<InfiniteBattleResultPacketRes>(packet, (resPacket) =>
		{
			infiniteBattleResultPacketRes = resPacket;
			if (resPacket.errorCode == 0)
			{
				if (battleRankPoint > WeekPoint)
				{
					WeekPoint = battleRankPoint;
				}
				if (currentMaxRound > WeekRound)
				{
					WeekRound = currentMaxRound;
					lastInfiniteStageData = GetStageByRound(WeekRound);
				}
			}
			if (battleCallback != null)
			{
				battleCallback();
			}
		});
	}

	/// <summary>
	/// A raid with infinite tickets: the week's best run is rewarded again without a battle. A
	/// refusal shows its error code's text and calls nothing back.
	/// </summary>
	public void StartInfiniteRaids(Action battleCallback)
	{
		InfiniteBattleResultPacket packet = new InfiniteBattleResultPacket();
		packet.battleId = 0;
		packet.rankPoint = WeekPoint;
		packet.round = WeekRound;
		packet.remineTime = 0;
		packet.battleResult = 1;

		NetworkModule.SendPacketToServer<InfiniteBattleResultPacketRes>(packet, (resPacket) =>
		{
			infiniteBattleResultPacketRes = resPacket;
			battleRankPoint = WeekPoint;
			currentMaxRound = WeekRound;
			if (resPacket.errorCode != 0)
			{
				MessageWindow.OpenServerError(resPacket.errorCode);
				return;
			}
			Pack ticket = TeldatiaModuleManager.dataModule.bagService.itemInfiniteTicket;
			ticket.amount = Mathf.Max(0, ticket.amount - (int)ParameterData.Find(ParameterEnum.INFINITE_TICKET_REQUIRE_COUNT));
			if (battleCallback != null)
			{
				battleCallback();
			}
		});
	}
	#endregion

	#region Purify bingo
	public List<int> newPurifyIndex { get; private set; }

	public Acquisition newPurifyReward { get; private set; }

	public bool newLink { get; private set; }

	public int newLinkCount { get; set; }

	private void SendPurifyInitPacket()
	{
		NetworkModule.SendPacketToServer<InfinitePurifyInitPacketRes>(new InfinitePurifyInitPacket(), (resPacket) =>
		{
			bingos = resPacket.bingos.ToList();
		}, false);
	}

	/// <summary>
	/// The board at index, null when there is none.
	/// </summary>
	public InfiniteBingo GetBingoData(int index)
	{
		return (index >= 0 && index < bingos.Count) ? bingos[index] : null;
	}

	/// <summary>
	/// The next line reward of the board at index: the first link reward above its line count.
	/// </summary>
	public InfiniteBigonLinkRewardData GetNextBingoRewardInfo(int index)
	{
		InfiniteBingo bingo = GetBingoData(index);
		InfinitePurifyData[] purifyDatas = TeldatiaModuleManager.dataModule.LoadSourceData<InfinitePurifyData>();
		if (bingo == null || purifyDatas == null)
		{
			return null;
		}
		InfinitePurifyData purify = purifyDatas.FirstOrDefault(x => x.id == bingo.id);
		if (purify == null || purify.begonLinkReward == null)
		{
			return null;
		}
		return purify.begonLinkReward.OrderBy(x => x.link).FirstOrDefault(x => x.link > bingo.linkCount);
	}

	/// <summary>
	/// Whether the player has the purify items for count purifies.
	/// </summary>
	public bool CanPurifyClick(int count)
	{
		Pack pack = TeldatiaModuleManager.dataModule.bagService.FindByItemId(ParameterData.Find(ParameterEnum.COIN_ID_PURIFY));
		int cost = count * (int)ParameterData.Find(ParameterEnum.INFINITE_PURIFY_REQUIRE_COUNT);
		return pack != null && count > 0 && pack.amount >= cost;
	}

	/// <summary>
	/// Purifies count cells of a board; the cleared cells, the reward and the new lines are kept
	/// for the view, and the callback gets the error code and the cleared cells.
	/// </summary>
	public void GetBingoReward(int bingoId, int count, Action<int, List<int>> callback)
	{
		InfinitePurifyPacket packet = new InfinitePurifyPacket();
		packet.bingosId = bingoId;
		packet.times = count;

		NetworkModule.SendPacketToServer<InfinitePurifyPacketRes>(packet, (resPacket) =>
		{
			if (resPacket.errorCode == 0)
			{
				newPurifyIndex = resPacket.index.ToList();
				newPurifyReward = resPacket.reward;
				newLink = resPacket.newRewardLink > 0;
				newLinkCount = resPacket.linkCount;

				InfiniteBingo bingo = GetBingoData(bingoId);
				if (bingo != null)
				{
					foreach (int cell in newPurifyIndex)
					{
						bingo.detail |= 1 << cell;
					}
					bingo.linkCount = resPacket.linkCount;
				}

				Pack pack = TeldatiaModuleManager.dataModule.bagService.FindByItemId(ParameterData.Find(ParameterEnum.COIN_ID_PURIFY));
				if (pack != null)
				{
					pack.amount = Mathf.Max(0, pack.amount - count * (int)ParameterData.Find(ParameterEnum.INFINITE_PURIFY_REQUIRE_COUNT));
				}
			}
			if (callback != null)
			{
				callback(resPacket.errorCode, resPacket.index.ToList());
			}
		});
	}
	#endregion
}

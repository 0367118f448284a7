/*
 * Holds the player's account state and several plain records used for ability and buff data.
 * PlayerService keeps no copy of currency or ticket counts: each of those properties reads and
 * writes the amount on an item held by the bag service. Level, exp, VIP and icon values are looked
 * up in source tables by the current Level or vipLevel on every read, so changing those keys
 * changes what the dependent properties return. AddExp turns gained exp into level-ups and one
 * broadcast. The Recover* properties turn an amount, its cap and the next-tick time into
 * countdowns. The appraisal prompt keeps its state in player prefs so that a rating or a same-day
 * dismissal carries over between sessions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Groups float values under standard, naked, N2S_, S2S_, S2N_ and adjust prefixes; the trailing
/// properties fetch a tuning value from ParameterData and convert it to float on every access, so
/// nothing is cached.
/// </summary>
public class ComputeAbilityBaseValue
{
	public float standardPhysicalDps;

	public float standardMagicDps;

	public float standardPhysicalDef;

	public float standardMagicDef;

	public float standardCri;

	public float standardAtkSpeed;

	public float standardHit;

	public float standardDodge;

	public float standardHp;

	public float standardSpMax;

	public float standardMoveSpeed;

	public float standardResistant;

	public float standardPhysicalAtk;

	public float standardMagicAtk;

	public float nakedPhysicalDps;

	public float nakedMagicDps;

	public float nakedPhysicalDef;

	public float nakedMagicDef;

	public float nakedCri;

	public float nakedAtkSpeed;

	public float nakedHit;

	public float nakedDodge;

	public float nakedHp;

	public float nakedSpMax;

	public float nakedMoveSpeed;

	public float nakedResistant;

	public float nakedPhysicalAtk;

	public float nakedMagicAtk;

	public float N2S_physicalTotalDamage;

	public float N2S_magicTotalDamage;

	public float N2S_attackTimes;

	public float N2S_hitTimes;

	public float N2S_criFinalRate;

	public float S2S_physicalTotalDamage;

	public float S2S_magicTotalDamage;

	public float S2S_attackTimes;

	public float S2S_hitTimes;

	public float S2S_criFinalRate;

	public float standardPE;

	public float standardME;

	public float standardPEPS;

	public float standardMEPS;

	public float S2N_hitTimes;

	public float S2N_criFinalRate;

	public float nakedPE;

	public float nakedME;

	public float nakedPEPS;

	public float nakedMEPS;

	public float adjustEPS;

	public float adjustDPS;

	public float adjustHPPS;

	public float adjustHpRepay;

	public float powerFightTime => Convert.ToSingle(ParameterData.Find(ParameterEnum.POWER_FIGHT_TIME));

	public float hitBase => Convert.ToSingle(ParameterData.Find(ParameterEnum.HIT_BASE));

	public float criBase => Convert.ToSingle(ParameterData.Find(ParameterEnum.CRI_BASE));

	public float criAddRate => Convert.ToSingle(ParameterData.Find(ParameterEnum.CRI_ADD_RATE));

	public float negativeCriAddRate => Convert.ToSingle(ParameterData.Find(ParameterEnum.NEGATIVE_CRI_ADD_RATE));

	public float weightDps => Convert.ToSingle(ParameterData.Find(ParameterEnum.WEIGHT_DPS));

	public float weightEps => Convert.ToSingle(ParameterData.Find(ParameterEnum.WEIGHT_EPS));

	public float fightSec => Convert.ToSingle(ParameterData.Find(ParameterEnum.FIGHT_SEC));
}
/// <summary>
/// Integer stat set plus level and starRank.
/// </summary>
public class PartnerNakedAbility
{
	public int level;

	public int starRank;

	public int physicalAtk;

	public int magicAtk;

	public int physicalDef;

	public int magicDef;

	public int cri;

	public int atkSpeed;

	public int hit;

	public int dodge;

	public int hp;

	public int spMax;

	public int moveSpeed;

	public int resistant;
}
/// <summary>
/// Float version of the stat set, with battlePower kept as an int and a TreasureData reference.
/// </summary>
public class PartnerTotalAbility
{
	public float physicalAtk;

	public float magicAtk;

	public float physicalDef;

	public float magicDef;

	public float cri;

	public float atkSpeed;

	public float hit;

	public float dodge;

	public float hp;

	public float spMax;

	public float moveSpeed;

	public float resistant;

	public int battlePower;

	public TreasureData treasureData;
}
/// <summary>
/// Every buff list starts as an empty list, so callers can add or iterate without a null check.
/// </summary>
public class PartnerTotalSkillAndBuff
{
	public List<SingleBuffDetail> hpRateBuffs = new List<SingleBuffDetail>();

	public List<SingleBuffDetail> hitsBuffs = new List<SingleBuffDetail>();

	public List<SingleBuffDetail> criticalBuffs = new List<SingleBuffDetail>();

	public List<SingleBuffDetail> attackHitBuffs = new List<SingleBuffDetail>();

	public List<SingleBuffDetail> hurtBuffs = new List<SingleBuffDetail>();

	public List<SingleBuffDetail> skillBuffs = new List<SingleBuffDetail>();

	public List<SingleBuffDetail> skillHitBuffs = new List<SingleBuffDetail>();

	public List<SingleBuffDetail> throwHitBuffs = new List<SingleBuffDetail>();

	public SkillData skill_1;

	public SkillData skill_2;

	public SkillData skill_3;

	public int skillFinalSpCost_1;

	public int skillFinalSpCost_2;

	public int skillFinalSpCost_3;

	public int skill3Duration;
}
public class PartnerTotalBonusValue
{
	public int ElementBonusAdd;

	public int RaceKillerBonusAdd;

	public int StyleKillerBonusAdd;
}
public class SingleBuffDetail
{
	public int triggerCondition;

	public float triggetProbability;

	public int operationLogic;

	public int operationValue;

	public int operationUnit;

	public int triggerTarget;

	public BuffData triggerBuffData;
}
public class SingleSkillDetail
{
	public SkillData skillData;

	/// <summary>
	/// Starts at -1 rather than 0 until a skill ID is assigned.
	/// </summary>
	public long skillID = -1L;

	public int skillLv;
}
public class SingleEquipAbilityDetail
{
	public int abilityValue;

	/// <summary>
	/// Defaults to -1, and abilityAdditionalPercent defaults to 100 rather than 0.
	/// </summary>
	public int abilityType = -1;

	public int abilityAdditionalPercent = 100;
}
public class PlayerService : ServiceBase, IPlayerService
{
	/// <summary>
	/// Backing value for vipExp.
	/// </summary>
	private int defaultPlayerVipExp;

	/// <summary>
	/// A negative value means no icon is stored yet; the playerIconID getter replaces it.
	/// </summary>
	private long defaultPlayerIconId = -1L;

	/// <summary>
	/// Holds the exp field of the VIP row seen at the last vipExp write; 0 means it has not been
	/// captured yet.
	/// </summary>
	private int oldVipExp;

	private string _token;

	private string _sid;

	private bool isBatting;

	/// <summary>
	/// Null until the first read of IsAppraisalAlready loads it from player prefs.
	/// </summary>
	private bool? isAppraisalAlready;

	public int playerId
	{
		get;
		set;
	}

	/// <summary>
	/// This property and the other currency properties read and write the bag item's amount
	/// directly, with no range check.
	/// </summary>
	public int Money
	{
		get
		{
			return base.dataModule.bagService.itemMoney.amount;
		}
		set
		{
			base.dataModule.bagService.itemMoney.amount = value;
		}
	}

	public int ECoin
	{
		get
		{
			return base.dataModule.bagService.itemEcoin.amount;
		}
		set
		{
			base.dataModule.bagService.itemEcoin.amount = value;
		}
	}

	public int AP
	{
		get
		{
			return base.dataModule.bagService.itemAp.amount;
		}
		set
		{
			base.dataModule.bagService.itemAp.amount = value;
		}
	}

	public int FriendPoint
	{
		get
		{
			return base.dataModule.bagService.itemFriendPoint.amount;
		}
		set
		{
			base.dataModule.bagService.itemFriendPoint.amount = value;
		}
	}

	public int Honor
	{
		get
		{
			return base.dataModule.bagService.itemHonor.amount;
		}
		set
		{
			base.dataModule.bagService.itemHonor.amount = value;
		}
	}

	public int Trial
	{
		get
		{
			return base.dataModule.bagService.itemTrial.amount;
		}
		set
		{
			base.dataModule.bagService.itemTrial.amount = value;
		}
	}

	public int Purify
	{
		get
		{
			return base.dataModule.bagService.itemPurify.amount;
		}
		set
		{
			base.dataModule.bagService.itemPurify.amount = value;
		}
	}

	public int ArenaPoint
	{
		get
		{
			return base.dataModule.bagService.itemArenaPoint.amount;
		}
		set
		{
			// Only the setter clamps, so with ArenaPointMax 5, assigning 7 stores 5. A value
			// already above the cap is still returned as-is.
			base.dataModule.bagService.itemArenaPoint.amount = Mathf.Min(value, ArenaPointMax);
		}
	}

	/// <summary>
	/// Comes from the VIP row for the current vipLevel.
	/// </summary>
	public int ArenaPointMax => TeldatiaModuleManager.dataModule.playerService.vipData.maxArenaPoint;

	public int InfiniteTicket
	{
		get
		{
			return base.dataModule.bagService.itemInfiniteTicket.amount;
		}
		set
		{
			base.dataModule.bagService.itemInfiniteTicket.amount = value;
		}
	}

	public int ApMax
	{
		get
		{
			// Returns 0 when the level table has no row for the current Level.
			PlayerLevelData playerLevelData = base.dataModule.LoadSourceData<PlayerLevelData>().FirstOrDefault((PlayerLevelData x) => x.level == Level);
			if (playerLevelData == null)
			{
				return 0;
			}
			return playerLevelData.maxAP;
		}
	}

	public int Level
	{
		get;
		set;
	}

	public int Exp
	{
		get;
		set;
	}

	/// <summary>
	/// Returns -1 both above MAX_KNIGHT_LEVEL and when no row exists; a level equal to the cap
	/// still gets its row's playerExp.
	/// </summary>
	public int GetPlayerExpMax(int level)
	{
		if (level > ParameterData.Find(ParameterEnum.MAX_KNIGHT_LEVEL))
		{
			return -1;
		}
		PlayerLevelData playerLevelData = base.dataModule.LoadSourceData<PlayerLevelData>().FirstOrDefault((PlayerLevelData x) => x.level == level);
		if (playerLevelData == null)
		{
			return -1;
		}
		return playerLevelData.playerExp;
	}

	/// <summary>
	/// Adds exp and levels up as many times as the total allows. For example, at level 5 with a
	/// threshold of 100, Exp 90 and +230 gives 320. Subtracting 100 reaches level 6 with 220. If
	/// level 6 needs 150, that reaches level 7 with 70, and the loop stops once 70 is below level
	/// 7's threshold.
	/// </summary>
	public void AddExp(int expValue)
	{
		// Kept so the broadcast can report the level before this call.
		int level = Level;
		int playerExpMax = GetPlayerExpMax(Level);
		// With no threshold for the current level, the exp is discarded rather than added.
		if (playerExpMax == -1)
		{
			return;
		}
		Exp += expValue;
		while (Exp >= playerExpMax)
		{
			// At the cap the loop stops without subtracting, so Exp can stay above the threshold.
			if (Level >= ParameterData.Find(ParameterEnum.MAX_KNIGHT_LEVEL))
			{
				break;
			}
			Level++;
			// When the first package entry matches the new level, a finished package list is
			// cleared and its end time reset to 0 before the new level's list is set.
			SelectiveKitLevelData[] lvUpPackageData = base.dataModule.packageSystemService.getLvUpPackageData(Level);
			if (lvUpPackageData.Length > 0 && lvUpPackageData[0].level == Level)
			{
				if (base.dataModule.packageSystemService.getLevelUpdatePackageIsOver())
				{
					base.dataModule.packageSystemService.OnClearLevelUpdateGoodsPackageList();
					base.dataModule.packageSystemService.setLvUpEndTime(0L);
				}
				base.dataModule.packageSystemService.setLevelUpdateGoodsPackageList(Level);
			}
			// Called once for every level gained, not once per AddExp call.
			TrackingSdkManager.Inst.TrackingSpecialLevelUp(Level);
			// Subtracts the threshold of the level just left, then fetches the threshold for the
			// new level.
			Exp -= playerExpMax;
			playerExpMax = GetPlayerExpMax(Level);
			if (playerExpMax == -1)
			{
				break;
			}
		}
		// The event fires in both cases; only a gain carries the old and new levels, otherwise the
		// payload is null.
		if (level < Level)
		{
			TeldatiaModuleManager.eventModule.Boardcast(TeldatiaEventType.PlayerLevelUp, level, Level);
		}
		else
		{
			TeldatiaModuleManager.eventModule.Boardcast(TeldatiaEventType.PlayerLevelUp, null);
		}
	}

	public int MaxExp => GetPlayerExpMax(Level);

	public string Nickname
	{
		get;
		set;
	}

	public int NicknameLength
	{
		get;
		set;
	}

	public int SendGiftCount
	{
		get;
		set;
	}

	public int DeleteFriendCount
	{
		get;
		set;
	}

	public int FriendsLimit
	{
		get
		{
			// Base friend count from the current level's row plus the VIP row's friendMaxUp.
			int maxFriend = TeldatiaModuleManager.dataModule.LoadSourceData<PlayerLevelData>().FirstOrDefault((PlayerLevelData x) => x.level == Level).maxFriend;
			return maxFriend + vipData.friendMaxUp;
		}
	}

	public string ip
	{
		get;
		set;
	}

	public int port
	{
		get;
		set;
	}

	public string inviteCode
	{
		get;
		set;
	}

	public string token
	{
		get;
		set;
	}

	public string sid
	{
		get;
		set;
	}

	public int serverId
	{
		get;
		set;
	}

	public bool playerIsNewAccount
	{
		get;
		set;
	}

	public int vipLevel
	{
		get;
		set;
	}

	public int oldVipLevel
	{
		get;
		set;
	}

	/// <summary>
	/// The comparison threshold comes from vipData, which is looked up by vipLevel, so the result
	/// depends on whether vipLevel was updated before this write.
	/// </summary>
	public int vipExp
	{
		get
		{
			return defaultPlayerVipExp;
		}
		set
		{
			// On the first write, captures the current row's exp and level as the starting point.
			if (oldVipExp == 0)
			{
				oldVipExp = vipData.exp;
				oldVipLevel = vipLevel;
			}
			defaultPlayerVipExp = value;
			// With a stored threshold of 500, writing 520 opens the level-up window; -1 disables
			// the check.
			if (oldVipExp != -1 && defaultPlayerVipExp >= oldVipExp)
			{
				VIPLevelUpWindow.OpenByResources();
			}
			// Refreshes the threshold for the next write from the row for the current vipLevel.
			oldVipExp = vipData.exp;
		}
	}

	public VipData vipData
	{
		get
		{
			// Null when no row matches vipLevel; the row is looked up again on each access.
			return base.dataModule.LoadSourceData<VipData>().FirstOrDefault((VipData x) => x.vipLevel == vipLevel);
		}
	}

	public VipData vipNextData
	{
		get
		{
			// Null once vipLevel is the last level in the table.
			int nextVip = vipLevel + 1;
			return base.dataModule.LoadSourceData<VipData>().FirstOrDefault((VipData x) => x.vipLevel == nextVip);
		}
	}

	public long playerIconID
	{
		get
		{
			// Falls back to the first partner's id when nothing is stored or the stored id is not
			// among owned partners, and writes that fallback back.
			if (defaultPlayerIconId < 0 || TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerByID(defaultPlayerIconId) == null)
			{
				defaultPlayerIconId = TeldatiaModuleManager.dataModule.partnerService.partners[0].detail.id;
			}
			return defaultPlayerIconId;
		}
		set
		{
			defaultPlayerIconId = value;
		}
	}

	public string playerIconName
	{
		get
		{
			// Any exception, such as a missing partner record, is logged and turned into an empty
			// string.
			try
			{
				return base.dataModule.partnerService.GetPartnerDataByID(playerIconID).icon;
			}
			catch (Exception ex)
			{
				TeldatiaDebug.LogError(ex.ToString());
				return string.Empty;
			}
		}
	}

	public string playerBattleIconName
	{
		get
		{
			try
			{
				return base.dataModule.partnerService.GetPartnerDataByID(playerIconID).battleIcon;
			}
			catch (Exception ex)
			{
				TeldatiaDebug.LogError(ex.ToString());
				return string.Empty;
			}
		}
	}

	public string[] playerIconJob
	{
		get
		{
			try
			{
				PartnerData partnerDataByID = base.dataModule.partnerService.GetPartnerDataByID(playerIconID);
				// Element 0 is the job's icon atlas and element 1 is the sprite name; on failure
				// both are empty strings.
				return new string[2]
				{
					partnerDataByID.jobType.iconAtlas,
					partnerDataByID.jobIconSprite
				};
			}
			catch (Exception ex)
			{
				TeldatiaDebug.LogError(ex.ToString());
				return new string[2]
				{
					string.Empty,
					string.Empty
				};
			}
		}
	}

	public int playerIconLevel
	{
		get
		{
			return base.dataModule.partnerService.GetMyPartnerByID(playerIconID).lv;
		}
	}

	public int playerIconStar
	{
		get
		{
			return base.dataModule.partnerService.GetMyPartnerByID(playerIconID).starRank;
		}
	}

	public string[] GetBanWord()
	{
		// Only entries equal to the empty string are dropped; order follows the source table.
		return base.dataModule.LoadSourceData<BanWord>().Select((BanWord x) => x.text).Where((string x) => x != string.Empty).ToArray();
	}

	/// <summary>
	/// Surnames and names are filtered separately, so the two arrays need not line up by index or
	/// length.
	/// </summary>
	public string[] GetRandomFirstName()
	{
		return base.dataModule.LoadSourceData<RandomNameData>().Select((RandomNameData x) => x.surname).Where((string x) => x != string.Empty).ToArray();
	}

	public string[] GetRandomSecondName()
	{
		return base.dataModule.LoadSourceData<RandomNameData>().Select((RandomNameData x) => x.name).Where((string x) => x != string.Empty).ToArray();
	}

	/// <summary>
	/// Checks the token property.
	/// </summary>
	public bool HasToken()
	{
		return !string.IsNullOrEmpty(token);
	}

	public int Clover
	{
		get
		{
			return base.dataModule.bagService.clover.amount;
		}
		set
		{
			base.dataModule.bagService.clover.amount = value;
		}
	}

	public int CobattleTicket
	{
		get
		{
			return base.dataModule.bagService.itemCobattleTicket.amount;
		}
		set
		{
			base.dataModule.bagService.itemCobattleTicket.amount = value;
		}
	}

	public int CobattleSupportTicket
	{
		get
		{
			return base.dataModule.bagService.itemCobattleSupportTicket.amount;
		}
		set
		{
			base.dataModule.bagService.itemCobattleSupportTicket.amount = value;
		}
	}

	public TimeSpan RecoverAp
	{
		get
		{
			// remaining is the seconds left until the next AP point; it is reported as zero once
			// AP reaches ApMax.
			TimeSpan timeToNext = TimeSpan.FromSeconds(TeldatiaModuleManager.apRecoverModule.remaining);
			if (AP >= ApMax)
			{
				return TimeSpan.Zero;
			}
			return timeToNext;
		}
	}

	public TimeSpan RecoverAllAp
	{
		get
		{
			long apRecoverSec = ParameterData.Find(ParameterEnum.AP_RECOVER_SEC);
			// The point in progress is covered by remaining, hence the -1. For example, ApMax 100,
			// AP 97, 300 s per point and 120 s remaining gives 2 × 300 + 120 = 720 s.
			long remainingSeconds = (ApMax - AP - 1) * apRecoverSec + TeldatiaModuleManager.apRecoverModule.remaining;
			TimeSpan result = TimeSpan.FromSeconds(remainingSeconds);
			if (AP >= ApMax)
			{
				return TimeSpan.Zero;
			}
			return result;
		}
	}

	public TimeSpan RecoverBp
	{
		get
		{
			IPlayerService playerService = TeldatiaModuleManager.dataModule.playerService;
			int arenaPoint = playerService.ArenaPoint;
			int arenaPointMax = playerService.ArenaPointMax;
			long nextAddBPTime = TeldatiaModuleManager.dataModule.arenaService.NextAddBPTime;
			// The server timestamp is converted to local time before Now is subtracted.
			TimeSpan timeToNext = TeldatiaModuleManager.timeModule.ConvertToLocalTime(nextAddBPTime) - TeldatiaModuleManager.timeModule.Now;
			if (arenaPoint >= arenaPointMax)
			{
				return TimeSpan.Zero;
			}
			return timeToNext;
		}
	}

	public TimeSpan RecoverAllBp
	{
		get
		{
			IPlayerService playerService = TeldatiaModuleManager.dataModule.playerService;
			int arenaPoint = playerService.ArenaPoint;
			int arenaPointMax = playerService.ArenaPointMax;
			long nextAddBPTime = TeldatiaModuleManager.dataModule.arenaService.NextAddBPTime;
			TimeSpan timeToNext = TeldatiaModuleManager.timeModule.ConvertToLocalTime(nextAddBPTime) - TeldatiaModuleManager.timeModule.Now;
			// ARENA_PVP_COIN_ADD_TIME is used as minutes per point, and Max keeps the count
			// non-negative. A cap of 5, 2 points held and 30 minutes per point gives 2 × 30 = 60
			// minutes added to the time to the next point.
			int minutes = Mathf.Max(0, arenaPointMax - arenaPoint - 1) * (int)ParameterData.Find(ParameterEnum.ARENA_PVP_COIN_ADD_TIME);
			TimeSpan t = new TimeSpan(0, minutes, 0);
			TimeSpan result = timeToNext + t;
			// The total is computed first but discarded at the cap.
			if (arenaPoint >= arenaPointMax)
			{
				return TimeSpan.Zero;
			}
			return result;
		}
	}

	public TimeSpan RecoverIp
	{
		get
		{
			int amount = TeldatiaModuleManager.dataModule.bagService.itemInfiniteTicket.amount;
			int maxInfiniteTicket = TeldatiaModuleManager.dataModule.playerService.vipData.maxInfiniteTicket;
			DateTime nextAddTicketTime = TeldatiaModuleManager.dataModule.infiniteService.NextAddTicketTime;
			// NextAddTicketTime is already a DateTime, so no conversion is applied here.
			TimeSpan timeToNext = nextAddTicketTime - TeldatiaModuleManager.timeModule.Now;
			if (amount >= maxInfiniteTicket)
			{
				return TimeSpan.Zero;
			}
			return timeToNext;
		}
	}

	public TimeSpan RecoverAllIp
	{
		get
		{
			int amount = TeldatiaModuleManager.dataModule.bagService.itemInfiniteTicket.amount;
			int maxInfiniteTicket = TeldatiaModuleManager.dataModule.playerService.vipData.maxInfiniteTicket;
			DateTime nextAddTicketTime = TeldatiaModuleManager.dataModule.infiniteService.NextAddTicketTime;
			TimeSpan timeToNext = nextAddTicketTime - TeldatiaModuleManager.timeModule.Now;
			// INFINITE_RECOVER_MIN is used as minutes for each missing ticket beyond the one in
			// progress.
			int minutes = Mathf.Max(0, maxInfiniteTicket - amount - 1) * (int)ParameterData.Find(ParameterEnum.INFINITE_RECOVER_MIN);
			TimeSpan t = new TimeSpan(0, minutes, 0);
			TimeSpan result = timeToNext + t;
			if (amount >= maxInfiniteTicket)
			{
				return TimeSpan.Zero;
			}
			return result;
		}
	}

	public TimeSpan RecoverCobattleTicket
	{
		get
		{
			int amount = TeldatiaModuleManager.dataModule.bagService.itemCobattleTicket.amount;
			int cooperationTicketMax = TeldatiaModuleManager.dataModule.playerService.vipData.cooperationTicketMax;
			DateTime nextAddTicketTime = TeldatiaModuleManager.dataModule.cobattleService.nextAddTicketTime;
			// Unlike the other countdowns, this checks the cap before doing any subtraction.
			if (amount >= cooperationTicketMax)
			{
				return TimeSpan.Zero;
			}
			return nextAddTicketTime - TeldatiaModuleManager.timeModule.Now;
		}
	}

	public TimeSpan RecoverAllCobattleTicket
	{
		get
		{
			int amount = TeldatiaModuleManager.dataModule.bagService.itemCobattleTicket.amount;
			int cooperationTicketMax = TeldatiaModuleManager.dataModule.playerService.vipData.cooperationTicketMax;
			DateTime nextAddTicketTime = TeldatiaModuleManager.dataModule.cobattleService.nextAddTicketTime;
			if (amount >= cooperationTicketMax)
			{
				return TimeSpan.Zero;
			}
			TimeSpan timeToNext = nextAddTicketTime - TeldatiaModuleManager.timeModule.Now;
			// For each missing ticket beyond the one in progress, the CP_RECOVER_SEC parameter
			// value is passed as the minutes argument of the TimeSpan.
			int minutes = Mathf.Max(0, cooperationTicketMax - amount - 1) * (int)ParameterData.Find(ParameterEnum.CP_RECOVER_SEC);
			TimeSpan t = new TimeSpan(0, minutes, 0);
			return timeToNext + t;
		}
	}

	public bool IsBatting
	{
		get
		{
			// Reports whether BattleController.instance is set; the setter's stored value plays no
			// part in this result.
			if (Assets.Scripts.Battle.Controller.BattleController.instance == null)
			{
				return false;
			}
			return true;
		}
		set
		{
			isBatting = value;
		}
	}

	/// <summary>
	/// After the first read the cached value is returned, so a change to comment_reset is only seen
	/// when a fresh instance reads prefs again.
	/// </summary>
	public bool IsAppraisalAlready
	{
		get
		{
			if (!isAppraisalAlready.HasValue)
			{
				// The rating counts as done only when the stored marker matches the current
				// comment_reset. An unset key reads 0.
				isAppraisalAlready = (TeldatiaModuleManager.playerPrefsModule.GetInt("Key_appraisal_already", 0) == LoginData.versionInfo.comment_reset);
			}
			return isAppraisalAlready.Value;
		}
		set
		{
			isAppraisalAlready = value;
			// True stores the current comment_reset so a later reset makes the prompt eligible
			// again; false stores 0.
			if (value)
			{
				TeldatiaModuleManager.playerPrefsModule.SetInt("Key_appraisal_already", LoginData.versionInfo.comment_reset);
			}
			else
			{
				TeldatiaModuleManager.playerPrefsModule.SetInt("Key_appraisal_already", 0);
			}
		}
	}

	/// <summary>
	/// Three conditions block the prompt: the feature is closed server-side, a rating is recorded,
	/// or it was dismissed earlier on the same day.
	/// </summary>
	private bool ShouldShowAppraisalWindow()
	{
		if (TeldatiaModuleManager.dataModule.systemIdService.IsServerClosed(SystemIdEnum.APPRAISAL))
		{
			return false;
		}
		if (IsAppraisalAlready)
		{
			return false;
		}
		string @string = TeldatiaModuleManager.playerPrefsModule.GetString("Key_appraisal_today_cancel");
		if (@string == CreateAppraisalCancelRecord())
		{
			return false;
		}
		return true;
	}

	private string CreateAppraisalCancelRecord()
	{
		DateTime now = TeldatiaModuleManager.timeModule.Now;
		// Year, month and day are joined without separators, so the record matches only within the
		// same day of timeModule.Now.
		return $"{now.Year}{now.Month}{now.Day}";
	}

	/// <summary>
	/// Shows the rating prompt when eligible, then invokes the callback after either button or when
	/// the prompt is skipped.
	/// </summary>
	public void ShowAppraisalWindow(bool isOneTime = false, Action callback = null)
	{
		// Once the one-time flag is set, a one-time call returns early and the callback is not
		// invoked on that path.
		if (isOneTime)
		{
			bool @bool = TeldatiaModuleManager.playerPrefsModule.GetBool("KEY_APPRAISAL_ONE_TIME_ONLY");
			if (@bool)
			{
				return;
			}
		}
		if (!ShouldShowAppraisalWindow())
		{
			callback?.Invoke();
			return;
		}
		// The first button opens the URL text, marks the rating done and calls back. The second
		// sets the one-time flag and stores today's cancel record before calling back.
		NewMessageWindow.TwoButton(base.dataModule.GetGameText("APPRAISAL_TITLE"), base.dataModule.GetGameText("APPRAISAL_MESSAGE"), showClose: false, delegate
		{
			Application.OpenURL(base.dataModule.GetGameText("APPRAISAL_URL_ANDROID"));
			IsAppraisalAlready = true;
			callback?.Invoke();
		}, delegate
		{
			TeldatiaModuleManager.playerPrefsModule.SetBool("KEY_APPRAISAL_ONE_TIME_ONLY", true);
			TeldatiaModuleManager.playerPrefsModule.SetString("Key_appraisal_today_cancel", CreateAppraisalCancelRecord());
			callback?.Invoke();
		}, base.dataModule.GetGameText("APPRAISAL_GO"), base.dataModule.GetGameText("APPRAISAL_WAIT"));
	}
}

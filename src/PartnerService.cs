/*
 * Holds the player's partner array and works out, from static table rows, everything a partner
 * brings into battle. A total starts from GetPartnerNakedAbility, which runs
 * GetComputeAbilityBaseValue over the growth curve, star rank and base group rows.
 * ComputeTotalAbility then adds equipment, gems, reached suits, treasure refines, talents, star
 * collection, bonding and research into a float array indexed by ability type, and
 * ComputeBattlePower rates the result. Own partners find their gear through the other services;
 * rival and helper partners are matched against lists passed in. Only own totals are written back
 * into Partner.currentBattlePower. Experience gains queue a partner id, and SendPartnerSyncPacket
 * later reports every queued partner at once and empties the queue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Packet;

// Service 不要用關鍵字 this.
/// <summary>
/// The player's partners (set from PartnerInitPacket by LoginService) and the partner formulas:
/// the naked abilities from the growth curve, the star rank and the partner's base group; the
/// totals with equipment, gems, suits, treasures, talents, star collection, bonding and league
/// research; the skills and trigger buffs a partner takes into battle; and the battle power.
/// Ability types are numbered 1 to 12 in the order of PartnerData.PHYSICAL_ATK .. RESISTANT.
/// </summary>
public class PartnerService : ServiceBase, IPartnerService
{
	/// <summary>
	/// Sort keys of the partner lists. The values are stored in player prefs.
	/// </summary>
	public enum PartnerListSortType
	{
		/// <summary>
		/// The numbers are saved in player prefs, so renumbering an entry would make saved sort
		/// choices read as a different key.
		/// </summary>
		None = 0,
		PartnerID = 1,
		PartnerLv = 2,
		StarRank = 3,
		BattlePower = 4,
		GetTime = 5,
		Worrior = 6,
		Shooting = 7,
		Magic = 8,
		Earth = 9,
		Water = 10,
		Fire = 11,
		Wind = 12,
	}

	/// <summary>
	/// Ability arrays are sized AbilityCount + 1 so the type numbers 1 to 12 index them directly
	/// and slot 0 stays unused.
	/// </summary>
	private const int AbilityCount = 12;

	/// <summary>
	/// The keys are ordered like the ability types, so type t reads entry t - 1. A key inserted out
	/// of order would shift every later ability's name.
	/// </summary>
	private static readonly string[] AbilityTextKeys =
	{
		"PARTNER_ABILITY_NAME_PHYSICAL_ATK",
		"PARTNER_ABILITY_NAME_MAGIC_ATK",
		"PARTNER_ABILITY_NAME_PHYSICAL_DEF",
		"PARTNER_ABILITY_NAME_MAGIC_DEF",
		"PARTNER_ABILITY_NAME_CRI",
		"PARTNER_ABILITY_NAME_ATK_SPEED",
		"PARTNER_ABILITY_NAME_HIT",
		"PARTNER_ABILITY_NAME_DODGE",
		"PARTNER_ABILITY_NAME_HP",
		"PARTNER_ABILITY_NAME_SP_MAX",
		"PARTNER_ABILITY_NAME_MOVE_SPEED",
		"PARTNER_ABILITY_NAME_RESISTANT",
	};

	#region Properties
	/// <summary>
	/// The array is replaced as a whole rather than grown in place (see AddNewPartner). The
	/// look-ups treat null as having no partners.
	/// </summary>
	public Partner[] partners { get; set; }

	public List<long> switchPartnerReferenceList { get; set; }

	public bool IsSyncStarCollectionAbility { get; set; }

	/// <summary>
	/// Ids waiting for SendPartnerSyncPacket. AddNeedSyncPartnerID keeps each id once, so several
	/// changes to one partner give one report.
	/// </summary>
	private readonly List<long> needSyncPartnerIDs = new List<long>();
	#endregion

	public PartnerService()
	{
		// Starts with an empty array so look-ups, sums and hints work before the partner list is
		// set.
		partners = new Partner[0];
		switchPartnerReferenceList = new List<long>();
	}

	#region Partner look-ups
	public Partner GetMyPartnerByID(long iPartnerId_)
	{
		if (partners == null)
		{
			return null;
		}
		// This is a linear search. It returns null for a partner the player does not own, which
		// HasPartner and AddNewPartner rely on.
		return partners.FirstOrDefault(x => x.id == iPartnerId_);
	}

	public Partner GetHighestBattlePowerPartner()
	{
		if (partners == null || partners.Length == 0)
		{
			return null;
		}
		// Every partner's full total is computed just to sort them, which also refreshes each
		// one's currentBattlePower. OrderByDescending is stable, so on equal power the earlier
		// array entry wins.
		return partners.OrderByDescending(x => GetMyPartnerTotalAbility(x).battlePower).First();
	}

	public bool HasPartner(long iPartnerId_)
	{
		return GetMyPartnerByID(iPartnerId_) != null;
	}

	public PartnerData GetPartnerDataByID(long partnerID_)
	{
		// Each look-up scans the whole table. A null table or no matching row gives null.
		PartnerData[] datas = TeldatiaModuleManager.dataModule.LoadSourceData<PartnerData>();
		return (datas == null) ? null : datas.FirstOrDefault(x => x.id == partnerID_);
	}

	public PartnerData GetPartnerDataBySliceID(long sliceID_)
	{
		PartnerData[] datas = TeldatiaModuleManager.dataModule.LoadSourceData<PartnerData>();
		// Rows without a slice item are skipped, so the id test never reads through a null.
		return (datas == null) ? null : datas.FirstOrDefault(x => x.sliceItem != null && x.sliceItem.id == sliceID_);
	}

	public PartnerData GetPartnerDataByCrystalID(long CrystalID_)
	{
		PartnerData[] datas = TeldatiaModuleManager.dataModule.LoadSourceData<PartnerData>();
		return (datas == null) ? null : datas.FirstOrDefault(x => x.partnerCrystal != null && x.partnerCrystal.id == CrystalID_);
	}

	public GrowthCurveData GetGrowthCurveDataByLevel(int level_)
	{
		GrowthCurveData[] datas = TeldatiaModuleManager.dataModule.LoadSourceData<GrowthCurveData>();
		return (datas == null) ? null : datas.FirstOrDefault(x => x.level == level_);
	}

	public PartnerRankData GetPartnerStarRankBonusData(int starRank_)
	{
		PartnerRankData[] datas = TeldatiaModuleManager.dataModule.LoadSourceData<PartnerRankData>();
		return (datas == null) ? null : datas.FirstOrDefault(x => x.rank == starRank_);
	}

	public void AddNewPartner(Partner partner_)
	{
		// Null and already-owned partners are ignored, so the array never holds one id twice.
		if (partner_ == null || HasPartner(partner_.id))
		{
			return;
		}
		// A new array is built rather than resized. Code holding the old array keeps seeing the
		// old contents.
		List<Partner> newPartners = (partners == null) ? new List<Partner>() : partners.ToList();
		newPartners.Add(partner_);
		partners = newPartners.ToArray();
	}
	#endregion

	#region Experience
	/// <summary>
	/// Experience needed to finish a level (PlayerLevelData.partnerExp); 0 for a level the table
	/// does not hold.
	/// </summary>
	public int GetMaxExpByLevel(int level)
	{
		PlayerLevelData[] datas = TeldatiaModuleManager.dataModule.LoadSourceData<PlayerLevelData>();
		if (datas == null)
		{
			return 0;
		}
		PlayerLevelData data = datas.FirstOrDefault(x => x.level == level);
		return (data == null) ? 0 : data.partnerExp;
	}

	/// <summary>
	/// Adds experience and levels the partner up while it fills levels, up to the player's level;
	/// at the cap the experience stops one short of the next level. The partner is queued for sync.
	/// </summary>
	public void AddPartnerExpByID(long partnerID_, int exp_)
	{
		Partner partner = GetMyPartnerByID(partnerID_);
		if (partner == null || exp_ <= 0)
		{
			return;
		}

		int playerLevel = TeldatiaModuleManager.dataModule.playerService.Level;
		int gainExp = exp_;
		// Each pass spends what is left of the current level. Example: at lv 3 needing 100 with
		// exp 40 and a gain of 150, 60 is spent, giving lv 4 with exp 0 and 90 left. If lv 4 needs
		// 200, the loop stops. The loop also ends at a level the table lacks, where the maximum is
		// 0.
		while (GetMaxExpByLevel(partner.lv) > 0 && gainExp >= GetMaxExpByLevel(partner.lv) - partner.exp)
		{
			// Once the partner reaches the player's level, no further level is taken even if the
			// gain would fill the bar; the rest is capped below.
			if (partner.lv >= playerLevel)
			{
				break;
			}
			gainExp -= GetMaxExpByLevel(partner.lv) - partner.exp;
			partner.lv++;
			partner.exp = 0;
		}

		int maxExp = GetMaxExpByLevel(partner.lv);
		// A level missing from the table holds no experience at all.
		if (maxExp <= 0)
		{
			partner.exp = 0;
		}
		else
		{
			// The bar is kept one short of full. Example: at the cap with maxExp 200, exp 150 and
			// 90 gained, exp becomes min(240, 199) = 199, and the surplus is lost.
			partner.exp = Mathf.Min(partner.exp + gainExp, maxExp - 1);
		}

		// The partner's new hp and power are reported later, by SendPartnerSyncPacket, not here.
		AddNeedSyncPartnerID(partnerID_);
	}
	#endregion

	#region Naked ability
	/// <summary>
	/// The values the partner formulas start from: the growth curve scaled by the star rank
	/// (standard, in thousandths) and by the partner's base group (naked, in percent), with the
	/// attack values turned into the attack a partner needs to beat a standard one in the power
	/// fight time, and the hp lowered by what the better damage rate gains over FIGHT_SEC.
	/// </summary>
	public static ComputeAbilityBaseValue GetComputeAbilityBaseValue(GrowthCurveData gcData, PartnerRankData rankData, FeatureScaleData baseGroup)
	{
		ComputeAbilityBaseValue v = new ComputeAbilityBaseValue();
		// With any row missing, the fresh object comes back with none of the fields below filled
		// in, so every naked value built from it keeps its initial value.
		if (gcData == null || rankData == null || baseGroup == null)
		{
			return v;
		}

		// Rank values are in thousandths. Example: a curve dps of 200 with a rank physicalDps of
		// 1100 gives 220.
		v.standardPhysicalDps = gcData.dps * (float)rankData.physicalDps / 1000f;
		v.standardMagicDps = gcData.dps * (float)rankData.magicDps / 1000f;
		v.standardPhysicalDef = gcData.physicalDef * (float)rankData.physicalDef / 1000f;
		v.standardMagicDef = gcData.magicDef * (float)rankData.magicDef / 1000f;
		v.standardCri = gcData.cri * (float)rankData.cri / 1000f;
		v.standardAtkSpeed = gcData.atkSpeed * (float)rankData.atkSpeed / 1000f;
		v.standardHit = gcData.hit * (float)rankData.hit / 1000f;
		v.standardDodge = gcData.dodge * (float)rankData.dodge / 1000f;
		v.standardHp = gcData.hp * (float)rankData.hp / 1000f;
		v.standardSpMax = gcData.spMax * (float)rankData.spMax / 1000f;
		v.standardMoveSpeed = gcData.moveSpeed * (float)rankData.moveSpeed / 1000f;
		v.standardResistant = gcData.resistant * (float)rankData.resistant / 1000f;

		// Base group values are percentages. The two dps values stay unrounded because they feed
		// the attack derivation below. Hp is left for the end because it needs the damage
		// adjustment.
		v.nakedPhysicalDps = v.standardPhysicalDps * baseGroup.physicalDps / 100f;
		v.nakedMagicDps = v.standardMagicDps * baseGroup.magicDps / 100f;
		v.nakedPhysicalDef = Mathf.Round(v.standardPhysicalDef * baseGroup.physicalDef / 100f);
		v.nakedMagicDef = Mathf.Round(v.standardMagicDef * baseGroup.magicDef / 100f);
		v.nakedCri = Mathf.Round(v.standardCri * baseGroup.cri / 100f);
		v.nakedAtkSpeed = Mathf.Round(v.standardAtkSpeed * baseGroup.atkSpeed / 100f);
		v.nakedHit = Mathf.Round(v.standardHit * baseGroup.hit / 100f);
		v.nakedDodge = Mathf.Round(v.standardDodge * baseGroup.dodge / 100f);
		v.nakedSpMax = Mathf.Round(v.standardSpMax * baseGroup.spMax / 100f);
		v.nakedMoveSpeed = Mathf.Round(v.standardMoveSpeed * baseGroup.moveSpeed / 100f);
		v.nakedResistant = Mathf.Round(v.standardResistant * baseGroup.resistant / 100f);

		// The standard values are rounded only after the naked ones were taken from the unrounded
		// figures; rounding first would change the naked results. The two standard dps values are
		// never rounded.
		v.standardPhysicalDef = Mathf.Round(v.standardPhysicalDef);
		v.standardMagicDef = Mathf.Round(v.standardMagicDef);
		v.standardCri = Mathf.Round(v.standardCri);
		v.standardAtkSpeed = Mathf.Round(v.standardAtkSpeed);
		v.standardHit = Mathf.Round(v.standardHit);
		v.standardDodge = Mathf.Round(v.standardDodge);
		v.standardHp = Mathf.Round(v.standardHp);
		v.standardSpMax = Mathf.Round(v.standardSpMax);
		v.standardMoveSpeed = Mathf.Round(v.standardMoveSpeed);
		v.standardResistant = Mathf.Round(v.standardResistant);

		// Tuning values read from the fresh object's own properties; they are the same for every
		// partner.
		float fightTime = v.powerFightTime;
		float baseHit = v.hitBase;
		float baseCri = v.criBase;
		float addCriRate = v.criAddRate;
		float addCriTimeOffset = v.negativeCriAddRate;

		// Naked against standard: the attack that deals the naked damage rate over the fight time.
		float attackTimes = Mathf.Round(v.nakedAtkSpeed / 100f * fightTime);
		// Hit chance is in thousandths: base hit plus the attacker's hit minus the defender's
		// dodge. Example: 20 attacks at 900 + 50 - 30 give 20 * 920 / 1000 = 18.4 hits.
		float hitTimes = attackTimes * (baseHit + v.nakedHit - v.standardDodge) / 1000f;
		// The crit factor is 1000 plus the crit difference, over 1000, scaled by criAddRate as a
		// percentage.
		float criFinalRate = ((1000f + baseCri + v.nakedCri - v.standardCri) / 1000f) * (addCriRate / 100f);
		v.N2S_attackTimes = attackTimes;
		v.N2S_hitTimes = hitTimes;
		v.N2S_criFinalRate = criFinalRate;
		v.N2S_physicalTotalDamage = v.nakedPhysicalDps * fightTime;
		v.N2S_magicTotalDamage = v.nakedMagicDps * fightTime;
		// Hits count whole and misses count addCriTimeOffset percent, all scaled by the crit
		// factor. Dividing the total damage by this gives the damage each counted hit must deal
		// beyond the defence, and adding the standard defence back gives the attack. A zero
		// divisor, such as zero attack speed, leaves the attack equal to the defence.
		float divisor = (hitTimes + (attackTimes - hitTimes) * addCriTimeOffset / 100f) * criFinalRate;
		v.nakedPhysicalAtk = Mathf.Round(SafeDivide(v.N2S_physicalTotalDamage, divisor) + v.standardPhysicalDef);
		v.nakedMagicAtk = Mathf.Round(SafeDivide(v.N2S_magicTotalDamage, divisor) + v.standardMagicDef);

		// Standard against standard.
		attackTimes = Mathf.Round(v.standardAtkSpeed / 100f * fightTime);
		hitTimes = attackTimes * (baseHit + v.standardHit - v.standardDodge) / 1000f;
		// No crit difference appears here because both sides have the standard crit.
		criFinalRate = ((1000f + baseCri) / 1000f) * (addCriRate / 100f);
		v.S2S_attackTimes = attackTimes;
		v.S2S_hitTimes = hitTimes;
		v.S2S_criFinalRate = criFinalRate;
		v.S2S_physicalTotalDamage = v.standardPhysicalDps * fightTime;
		v.S2S_magicTotalDamage = v.standardMagicDps * fightTime;
		divisor = (hitTimes + (attackTimes - hitTimes) * addCriTimeOffset / 100f) * criFinalRate;
		v.standardPhysicalAtk = Mathf.Round(SafeDivide(v.S2S_physicalTotalDamage, divisor) + v.standardPhysicalDef);
		v.standardMagicAtk = Mathf.Round(SafeDivide(v.S2S_magicTotalDamage, divisor) + v.standardMagicDef);

		// attackTimes, hitTimes and criFinalRate still hold the standard-against-standard figures
		// here. Each hit counts attack times (1 - offset%) times the crit factor, and each miss
		// counts the defence.
		v.standardPE = (hitTimes * v.standardPhysicalAtk * (1f - addCriTimeOffset / 100f) * criFinalRate) + (attackTimes - hitTimes) * v.standardPhysicalDef;
		v.standardME = (hitTimes * v.standardMagicAtk * (1f - addCriTimeOffset / 100f) * criFinalRate) + (attackTimes - hitTimes) * v.standardMagicDef;
		v.standardPEPS = SafeDivide(v.standardPE, fightTime);
		v.standardMEPS = SafeDivide(v.standardME, fightTime);

		// Standard against naked: what a standard attacker loses on the naked defender.
		v.S2N_hitTimes = attackTimes * (baseHit + v.standardHit - v.nakedDodge) / 1000f;
		v.S2N_criFinalRate = ((1000f + baseCri + v.standardCri - v.nakedCri) / 1000f) * (addCriRate / 100f);
		// attackTimes is still the standard attacker's count, so only the hit count and the crit
		// factor change against the naked defender's dodge and crit.
		v.nakedPE = (v.S2N_hitTimes * v.standardPhysicalAtk * (1f - addCriTimeOffset / 100f) * v.S2N_criFinalRate) + (attackTimes - v.S2N_hitTimes) * v.nakedPhysicalDef;
		v.nakedME = (v.S2N_hitTimes * v.standardMagicAtk * (1f - addCriTimeOffset / 100f) * v.S2N_criFinalRate) + (attackTimes - v.S2N_hitTimes) * v.nakedMagicDef;
		v.nakedPEPS = SafeDivide(v.nakedPE, fightTime);
		v.nakedMEPS = SafeDivide(v.nakedME, fightTime);

		// The hp pays for a better damage rate and a better defence.
		v.adjustEPS = ((v.nakedPEPS + v.nakedMEPS) / 2f - (v.standardPEPS + v.standardMEPS) / 2f) * SafeDivide(v.weightDps, v.weightEps);
		// adjustDPS is how far the naked average dps exceeds the standard one. adjustEPS is the
		// same difference for the per-second figures, weighted by weightDps / weightEps, which is
		// 0 when weightEps is 0.
		v.adjustDPS = (v.nakedPhysicalDps + v.nakedMagicDps) / 2f - (v.standardPhysicalDps + v.standardMagicDps) / 2f;
		v.adjustHPPS = v.adjustDPS + v.adjustEPS;
		v.adjustHpRepay = v.adjustHPPS * v.fightSec;
		// Example: standard hp 5000 with a base group hp of 110 gives 5500. With adjustHPPS 2 over
		// a fightSec of 60, the repay is 120, so the naked hp is 5380. A partner weaker than
		// standard has a negative repay and gains hp instead.
		v.nakedHp = Mathf.Round(v.standardHp * baseGroup.hp / 100f - v.adjustHpRepay);

		return v;
	}

	public PartnerNakedAbility GetPartnerNakedAbility(long partnerId_, int partnerLv_, int partnerStarRank_)
	{
		PartnerNakedAbility naked = new PartnerNakedAbility();
		naked.level = partnerLv_;
		naked.starRank = partnerStarRank_;

		PartnerData partnerData = GetPartnerDataByID(partnerId_);
		if (partnerData == null)
		{
			// An unknown partner keeps the requested level and star rank, and every ability stays
			// 0.
			return naked;
		}

		// A missing curve or rank row, or a null base group, is passed on as null, so all
		// abilities come back unfilled.
		ComputeAbilityBaseValue v = GetComputeAbilityBaseValue(GetGrowthCurveDataByLevel(partnerLv_), GetPartnerStarRankBonusData(partnerStarRank_), partnerData.partnerBaseGroup);
		naked.physicalAtk = Mathf.RoundToInt(v.nakedPhysicalAtk);
		naked.magicAtk = Mathf.RoundToInt(v.nakedMagicAtk);
		naked.physicalDef = Mathf.RoundToInt(v.nakedPhysicalDef);
		naked.magicDef = Mathf.RoundToInt(v.nakedMagicDef);
		naked.cri = Mathf.RoundToInt(v.nakedCri);
		naked.atkSpeed = Mathf.RoundToInt(v.nakedAtkSpeed);
		naked.hit = Mathf.RoundToInt(v.nakedHit);
		naked.dodge = Mathf.RoundToInt(v.nakedDodge);
		naked.hp = Mathf.RoundToInt(v.nakedHp);
		naked.spMax = Mathf.RoundToInt(v.nakedSpMax);
		naked.moveSpeed = Mathf.RoundToInt(v.nakedMoveSpeed);
		naked.resistant = Mathf.RoundToInt(v.nakedResistant);
		return naked;
	}
	#endregion

	#region Total ability
	public PartnerTotalAbility GetMyPartnerTotalAbility(Partner partner_)
	{
		// An unworn piece's page (EquipInfoBase.OpenEquipInfo) has no wearer: no abilities.
		if (partner_ == null)
		{
			return new PartnerTotalAbility();
		}
		IEquipService equipService = TeldatiaModuleManager.dataModule.equipService;
		List<Equipment> equipments = new List<Equipment>();
		// Sids that no longer resolve to owned equipment are skipped.
		foreach (int sid in partner_.equipmentSids)
		{
			Equipment equipment = equipService.GetMyEquipment(sid);
			if (equipment != null)
			{
				equipments.Add(equipment);
			}
		}

		Treasure treasure = TeldatiaModuleManager.dataModule.treasureService.GetMyTreasure(partner_.treasureSid);
		// The player's own league research applies. A null list is passed on as an empty one.
		LeagueResearch[] research = TeldatiaModuleManager.dataModule.leagueService.getLeagueResearchList();

		// isMine is true, so the result is also stored as the partner's currentBattlePower.
		return ComputeTotalAbility(partner_, equipments, treasure, GetPartnerStarRankSum(),
			(research == null) ? new List<LeagueResearch>() : research.ToList(), true);
	}

	public PartnerTotalAbility GetRivalPartnerTotalAbility(Partner partner_, List<Equipment> rivalEquipments_, List<Treasure> rivalTreasures_, List<HolyTreasure> rivalHolyTreasures_, int starSum_, List<LeagueResearch> leagueResearchList_)
	{
		// The rival's gear comes from the lists given, matched by the sids the partner wears; the
		// star sum and research are also the rival's own. partner_ must not be null, and the
		// partner object is not changed.
		return ComputeTotalAbility(partner_, FindWornEquipments(partner_, rivalEquipments_), FindWornTreasure(partner_, rivalTreasures_), starSum_, leagueResearchList_, false);
	}

	public PartnerTotalAbility GetBattleHelperTotalAbility(Partner battleHelperPartner_, List<Equipment> battleHelperEquipments_, List<Treasure> battleHelperTreasures_, List<HolyTreasure> battleHelperHolyTreasures_, int starSum_, List<LeagueResearch> leagueResearchList_)
	{
		return GetRivalPartnerTotalAbility(battleHelperPartner_, battleHelperEquipments_, battleHelperTreasures_, battleHelperHolyTreasures_, starSum_, leagueResearchList_);
	}

	/// <summary>
	/// Keys 1 to 12, each always present.
	/// </summary>
	public Dictionary<int, int> GetPartnerAbilitiesDictionary(PartnerTotalAbility totalAbility_)
	{
		Dictionary<int, int> dic = new Dictionary<int, int>();
		// Mathf.RoundToInt rounds halves to the even integer, so 2.5 shows as 2 and 3.5 as 4.
		dic.Add(PartnerData.PHYSICAL_ATK, Mathf.RoundToInt(totalAbility_.physicalAtk));
		dic.Add(PartnerData.MAGIC_ATK, Mathf.RoundToInt(totalAbility_.magicAtk));
		dic.Add(PartnerData.PHYSICAL_DEF, Mathf.RoundToInt(totalAbility_.physicalDef));
		dic.Add(PartnerData.MAGIC_DEF, Mathf.RoundToInt(totalAbility_.magicDef));
		dic.Add(PartnerData.CRI, Mathf.RoundToInt(totalAbility_.cri));
		dic.Add(PartnerData.ATK_SPEED, Mathf.RoundToInt(totalAbility_.atkSpeed));
		dic.Add(PartnerData.HIT, Mathf.RoundToInt(totalAbility_.hit));
		dic.Add(PartnerData.DODGE, Mathf.RoundToInt(totalAbility_.dodge));
		dic.Add(PartnerData.HP, Mathf.RoundToInt(totalAbility_.hp));
		dic.Add(PartnerData.SP_MAX, Mathf.RoundToInt(totalAbility_.spMax));
		dic.Add(PartnerData.MOVE_SPEED, Mathf.RoundToInt(totalAbility_.moveSpeed));
		dic.Add(PartnerData.RESISTANT, Mathf.RoundToInt(totalAbility_.resistant));
		return dic;
	}

	public string GetPartnerAbilityTypeName(int type_)
	{
		// Out-of-range types return an empty name rather than indexing outside the key array.
		if (type_ < 1 || type_ > AbilityCount)
		{
			return string.Empty;
		}
		return TeldatiaModuleManager.dataModule.GetGameText(AbilityTextKeys[type_ - 1]);
	}

	private PartnerTotalAbility ComputeTotalAbility(Partner partner_, List<Equipment> equipments_, Treasure treasure_, int starSum_, List<LeagueResearch> leagueResearchList_, bool isMine_)
	{
		// Sums are kept in float. Nothing is rounded until battle power is rated or the values are
		// turned into the integer dictionary.
		float[] ability = new float[AbilityCount + 1];

		// partner_ must not be null: its id, level and star rank are read right away. The sum
		// starts from the naked values at those.
		PartnerNakedAbility naked = GetPartnerNakedAbility(partner_.id, partner_.lv, partner_.starRank);
		ability[PartnerData.PHYSICAL_ATK] = naked.physicalAtk;
		ability[PartnerData.MAGIC_ATK] = naked.magicAtk;
		ability[PartnerData.PHYSICAL_DEF] = naked.physicalDef;
		ability[PartnerData.MAGIC_DEF] = naked.magicDef;
		ability[PartnerData.CRI] = naked.cri;
		ability[PartnerData.ATK_SPEED] = naked.atkSpeed;
		ability[PartnerData.HIT] = naked.hit;
		ability[PartnerData.DODGE] = naked.dodge;
		ability[PartnerData.HP] = naked.hp;
		ability[PartnerData.SP_MAX] = naked.spMax;
		ability[PartnerData.MOVE_SPEED] = naked.moveSpeed;
		ability[PartnerData.RESISTANT] = naked.resistant;

		IEquipService equipService = TeldatiaModuleManager.dataModule.equipService;

		// Equipment with its gems.
		foreach (Equipment equipment in equipments_)
		{
			// A piece without table data adds neither abilities nor gems.
			if (equipment.detail == null)
			{
				continue;
			}
			// The equipment service works out the piece's abilities at its forge level and star
			// rank. Keys outside 1 to 12 add nothing.
			foreach (KeyValuePair<int, int> pair in equipService.GetEquipAvailableAbilityDic(equipment.detail, equipment.forgeLv, equipment.starRank))
			{
				Add(ability, pair.Key, pair.Value);
			}
			foreach (EquipmentHole hole in equipment.holes)
			{
				// A hole whose gem id matches no gem data adds nothing.
				GemAbilityData gem = equipService.GetGemAbilityData(hole.gemAbilityId);
				if (gem != null)
				{
					AddAbilityColumns(ability, gem.physicalAtk, gem.magicAtk, gem.physicalDef, gem.magicDef, gem.cri, gem.atkSpeed,
						gem.hit, gem.dodge, gem.hp, gem.sp, gem.moveSpeed, gem.resistant);
				}
			}
		}

		// Suits: each suit row whose equipment count is reached.
		foreach (SuitData suit in GetActiveSuits(equipments_))
		{
			AddAbilityColumns(ability, suit.physicalAtk, suit.magicAtk, suit.physicalDef, suit.magicDef, suit.cri, suit.atkSpeed,
				suit.hit, suit.dodge, suit.hp, suit.spMax, suit.moveSpeed, suit.resistant);
		}

		// Treasure refine abilities.
		if (treasure_ != null)
		{
			// Each refine line names its own ability type. Types outside 1 to 12 are dropped by
			// Add.
			foreach (TreasureAbilityDetail detail in treasure_.treasureAbilities)
			{
				Add(ability, detail.abilityType, detail.abilityValue);
			}
		}

		// Talents.
		foreach (KeyValuePair<int, int> pair in TeldatiaModuleManager.dataModule.talentService.GetTalentTotalAddAbilityDictionary(partner_))
		{
			Add(ability, pair.Key, pair.Value);
		}

		// Star collection and bonding.
		foreach (KeyValuePair<int, float> pair in GetTotalStarCollectionAbilities(starSum_))
		{
			// Both dictionaries hold every key from 1 to 12, so each pass touches all twelve
			// slots, with zeros where nothing applies.
			Add(ability, pair.Key, pair.Value);
		}
		foreach (KeyValuePair<int, float> pair in GetPartnerBondingIncreaseAbilities(partner_))
		{
			Add(ability, pair.Key, pair.Value);
		}

		// League research whose type is an ability type.
		foreach (LeagueResearchData research in GetLeagueResearchDatas(leagueResearchList_))
		{
			// Research whose type is not an ability number adds nothing.
			Add(ability, research.researchType, research.value);
		}

		PartnerTotalAbility total = new PartnerTotalAbility();
		total.physicalAtk = ability[PartnerData.PHYSICAL_ATK];
		total.magicAtk = ability[PartnerData.MAGIC_ATK];
		total.physicalDef = ability[PartnerData.PHYSICAL_DEF];
		total.magicDef = ability[PartnerData.MAGIC_DEF];
		total.cri = ability[PartnerData.CRI];
		total.atkSpeed = ability[PartnerData.ATK_SPEED];
		total.hit = ability[PartnerData.HIT];
		total.dodge = ability[PartnerData.DODGE];
		total.hp = ability[PartnerData.HP];
		total.spMax = ability[PartnerData.SP_MAX];
		total.moveSpeed = ability[PartnerData.MOVE_SPEED];
		total.resistant = ability[PartnerData.RESISTANT];

		// The treasure data kept with the totals is the worn treasure's. Without a worn treasure,
		// it is the treasure tied to the partner's own data.
		if (treasure_ != null && treasure_.detail != null)
		{
			total.treasureData = treasure_.detail;
		}
		else if (partner_.detail != null)
		{
			total.treasureData = TeldatiaModuleManager.dataModule.treasureService.GetTreasureDataByPartnerID(partner_.detail.id);
		}

		// Power is rated from the summed, unrounded totals, not from the rounded dictionary
		// values.
		total.battlePower = ComputeBattlePower(total);
		if (isMine_)
		{
			// Only own partners store the value; rival and helper objects are left unchanged.
			partner_.currentBattlePower = total.battlePower;
		}
		return total;
	}

	/// <summary>
	/// Battle power: the damage the partner deals per second against a standard defence
	/// (WEIGHT_DPS) plus the damage it takes per second to fall (WEIGHT_EPS), over the power fight
	/// time.
	/// </summary>
	private static int ComputeBattlePower(PartnerTotalAbility a)
	{
		// The fresh object only supplies its tuning values; none of its per-partner fields are
		// used here.
		ComputeAbilityBaseValue parameters = new ComputeAbilityBaseValue();
		// Fight time is kept at least 1 so the divisions below cannot be by zero.
		float fightTime = Mathf.Max(1f, parameters.powerFightTime);
		float attackTimes = a.atkSpeed / 100f * fightTime;
		// Hit rate is clamped to 0..1, and the crit factor below is used at no less than 1. So
		// misses can lower damage, but crit never does.
		float hitRate = Mathf.Clamp01((parameters.hitBase + a.hit) / 1000f);
		float criRate = (1000f + parameters.criBase + a.cri) / 1000f * (parameters.criAddRate / 100f);
		// Example: with fight time 30, attacks 100 and 120 average 110, and atkSpeed 150 gives 45
		// attacks. A hit rate of 0.95 and a crit factor of 1.2 give 110 * 45 * 0.95 * 1.2 / 30 =
		// 188.1 dps.
		float dps = (a.physicalAtk + a.magicAtk) / 2f * attackTimes * hitRate * Mathf.Max(criRate, 1f) / fightTime;
		// This is hp plus the mean defence over the fight, per second, raised by dodge and
		// resistance in thousandths; for example, a dodge of 100 multiplies it by 1.1.
		float eps = (a.hp + (a.physicalDef + a.magicDef) / 2f * fightTime) / fightTime * (1f + a.dodge / 1000f) * (1f + a.resistant / 1000f);
		// spMax and moveSpeed are added one for one, without weights.
		float power = dps * parameters.weightDps + eps * parameters.weightEps + a.spMax + a.moveSpeed;
		// A negative rating is reported as 0.
		return Mathf.Max(0, Mathf.RoundToInt(power));
	}

	private static void Add(float[] ability, int type, float value)
	{
		// Types outside 1 to 12 are silently dropped, which also keeps slot 0 untouched.
		if (type >= 1 && type <= AbilityCount)
		{
			ability[type] += value;
		}
	}

	/// <summary>
	/// The argument order must follow the ability type order. Callers pass table columns by
	/// position, so swapping two arguments moves a bonus to the wrong ability.
	/// </summary>
	private static void AddAbilityColumns(float[] ability, float physicalAtk, float magicAtk, float physicalDef, float magicDef, float cri, float atkSpeed,
		float hit, float dodge, float hp, float spMax, float moveSpeed, float resistant)
	{
		ability[PartnerData.PHYSICAL_ATK] += physicalAtk;
		ability[PartnerData.MAGIC_ATK] += magicAtk;
		ability[PartnerData.PHYSICAL_DEF] += physicalDef;
		ability[PartnerData.MAGIC_DEF] += magicDef;
		ability[PartnerData.CRI] += cri;
		ability[PartnerData.ATK_SPEED] += atkSpeed;
		ability[PartnerData.HIT] += hit;
		ability[PartnerData.DODGE] += dodge;
		ability[PartnerData.HP] += hp;
		ability[PartnerData.SP_MAX] += spMax;
		ability[PartnerData.MOVE_SPEED] += moveSpeed;
		ability[PartnerData.RESISTANT] += resistant;
	}

	private static float SafeDivide(float a, float b)
	{
		// A zero divisor gives 0 instead of infinity or NaN, so a zero weight or fight time yields
		// a zero term.
		return (b == 0f) ? 0f : a / b;
	}

	private static List<Equipment> FindWornEquipments(Partner partner_, List<Equipment> equipments_)
	{
		if (equipments_ == null)
		{
			return new List<Equipment>();
		}
		// Null entries are skipped. A piece counts when its sid is among the ones the partner
		// wears, in the list's own order.
		return equipments_.Where(x => x != null && partner_.equipmentSids.Contains(x.sid)).ToList();
	}

	private static Treasure FindWornTreasure(Partner partner_, List<Treasure> treasures_)
	{
		if (treasures_ == null)
		{
			return null;
		}
		// Returns the first treasure whose id equals the partner's treasure sid, or null when none
		// does.
		return treasures_.FirstOrDefault(x => x != null && x.id == partner_.treasureSid);
	}

	private static HolyTreasure FindWornHolyTreasure(Partner partner_, List<HolyTreasure> holyTreasures_)
	{
		if (holyTreasures_ == null)
		{
			return null;
		}
		return holyTreasures_.FirstOrDefault(x => x != null && x.id == partner_.holyTreasureSid);
	}

	/// <summary>
	/// Suit rows reached by the worn equipment: for each suit group, the rows whose equipCount is
	/// at most the number of worn pieces of that group.
	/// </summary>
	private static List<SuitData> GetActiveSuits(List<Equipment> equipments_)
	{
		List<SuitData> result = new List<SuitData>();
		Dictionary<int, int> countByGroup = new Dictionary<int, int>();
		foreach (Equipment equipment in equipments_)
		{
			if (equipment.detail == null || equipment.detail.suit == null)
			{
				continue;
			}
			// A piece's groups are made distinct, so a piece listing one group twice still counts
			// once toward it.
			foreach (int group in equipment.detail.suit.Where(x => x != null).Select(x => x.group).Distinct())
			{
				int count;
				// TryGetValue leaves count at 0 for a group seen for the first time.
				countByGroup.TryGetValue(group, out count);
				countByGroup[group] = count + 1;
			}
		}

		IEquipService equipService = TeldatiaModuleManager.dataModule.equipService;
		foreach (KeyValuePair<int, int> pair in countByGroup)
		{
			SuitData[] suits = equipService.GetSuitDatasByGroupID(pair.Key);
			if (suits != null)
			{
				// Reached rows stack. Example: three worn pieces of group 5 activate the group's
				// rows with equipCount 2 and 3, but not 4.
				result.AddRange(suits.Where(x => x.equipCount <= pair.Value));
			}
		}
		return result;
	}

	private static List<LeagueResearchData> GetLeagueResearchDatas(List<LeagueResearch> leagueResearchList_)
	{
		List<LeagueResearchData> result = new List<LeagueResearchData>();
		if (leagueResearchList_ == null || leagueResearchList_.Count == 0)
		{
			return result;
		}
		LeagueResearchData[] datas = TeldatiaModuleManager.dataModule.LoadSourceData<LeagueResearchData>();
		if (datas == null)
		{
			return result;
		}
		foreach (LeagueResearch research in leagueResearchList_)
		{
			// Each research matches the row of its type at its current level. A research with no
			// row adds nothing; a research listed twice adds its row twice.
			LeagueResearchData data = datas.FirstOrDefault(x => x.researchType == research.researchType && x.projectLevel == research.lv);
			if (data != null)
			{
				result.Add(data);
			}
		}
		return result;
	}
	#endregion

	#region Skill and buff
	public PartnerTotalSkillAndBuff GetMyPartnerTotalSkillAndBuff(Partner partner_)
	{
		IEquipService equipService = TeldatiaModuleManager.dataModule.equipService;
		List<Equipment> equipments = new List<Equipment>();
		// Unlike GetMyPartnerTotalAbility, this reads partner_ without a null check. Gear is found
		// through the player's own services, holy treasure included.
		foreach (int sid in partner_.equipmentSids)
		{
			Equipment equipment = equipService.GetMyEquipment(sid);
			if (equipment != null)
			{
				equipments.Add(equipment);
			}
		}
		Treasure treasure = TeldatiaModuleManager.dataModule.treasureService.GetMyTreasure(partner_.treasureSid);
		HolyTreasure holyTreasure = TeldatiaModuleManager.dataModule.holyTreasureService.GetMyHolyTreasureByID(partner_.holyTreasureSid);
		return ComputeSkillAndBuff(partner_, equipments, treasure, holyTreasure);
	}

	public PartnerTotalSkillAndBuff GetRivalPartnerTotalSkillAndBuff(Partner partner_, List<Equipment> rivalEquipments_, List<Treasure> rivalTreasures_, List<HolyTreasure> rivalHolyTreasures_)
	{
		// The rival's equipment, treasure and holy treasure are matched by the sids the partner
		// wears.
		return ComputeSkillAndBuff(partner_, FindWornEquipments(partner_, rivalEquipments_), FindWornTreasure(partner_, rivalTreasures_), FindWornHolyTreasure(partner_, rivalHolyTreasures_));
	}

	/// <summary>
	/// The three skills at the level their talents raised them to, with the SP cost their talents' skillSPPlus
	/// leaves (a percent of the skill's, as the partner page and the talent windows read it);
	/// and the trigger buffs of the talents, the reached suits and the treasures' exclusive buff
	/// groups, sorted into the lists of their trigger condition.
	/// </summary>
	private PartnerTotalSkillAndBuff ComputeSkillAndBuff(Partner partner_, List<Equipment> equipments_, Treasure treasure_, HolyTreasure holyTreasure_)
	{
		PartnerTotalSkillAndBuff result = new PartnerTotalSkillAndBuff();
		PartnerData pData = partner_.detail;
		if (pData == null)
		{
			return result;
		}

		// The groups are indexed 0 to 2; a talent's skillGroupOn of 1 to 3 points into them.
		SkillData[][] groups = { pData.activeSkillGroup1, pData.activeSkillGroup2, pData.activeSkillGroup3 };
		// Without talents, every skill is at level 1 with 100 percent of its SP cost.
		int[] skillLevels = { 1, 1, 1 };
		int[] spRates = { 100, 100, 100 };
		int skill3Duration = 0;

		// Both talent lists are searched together. When both hold the same location, the
		// talentType entry comes first and wins.
		TalentData[] talents = (pData.talentType ?? new TalentData[0]).Concat(pData.talent ?? new TalentData[0]).ToArray();
		foreach (TalentTree tree in partner_.talentTrees)
		{
			// Unlearned trees give neither skill levels nor buffs.
			if (tree.lv <= 0)
			{
				continue;
			}
			// A tree takes the talent at its sequence; a tree with no talent there is skipped.
			TalentData talent = talents.FirstOrDefault(x => x.location == tree.sequence);
			if (talent == null)
			{
				continue;
			}

			if (talent.skillGroupOn >= 1 && talent.skillGroupOn <= 3)
			{
				int groupIndex = talent.skillGroupOn - 1;
				// Across talents on one group, the highest level wins: a fixed skillGroupSetting
				// when set, otherwise the tree level.
				skillLevels[groupIndex] = Mathf.Max(skillLevels[groupIndex], talent.skillGroupSetting > 0 ? talent.skillGroupSetting : tree.lv);
				// By star rank, or by level with a LevelUpType of 1; no list leaves the cost whole.
				int spRate = ValueAtLevel(talent.skillSPPlus, talent.skillSPPlusLevelUpType == 1 ? tree.lv : tree.starRank);
				// A later talent on the same group replaces an earlier rate rather than combining
				// with it. A rate of 0 leaves the earlier rate in place.
				if (spRate > 0)
				{
					spRates[groupIndex] = spRate;
				}
				if (groupIndex == 2)
				{
					// Only the third group builds up a duration, summed over all of its talents.
					skill3Duration += ValueAtLevel(talent.duration, talent.durationLevelUpType == 1 ? tree.lv : tree.starRank);
				}
			}

			if (talent.triggerCond > 0)
			{
				// The buff id, chance and value are read at the tree level, while the SP and
				// duration lists may be read at the star rank.
				BuffData buff = FindBuffData(ValueAtLevel(talent.buffId, tree.lv));
				AddTriggerBuff(result, talent.triggerCond, ValueAtLevel(talent.triggerChance, tree.lv), talent.logic,
					ValueAtLevel(talent.value, tree.lv), talent.unit, talent.target, buff);
			}
		}

		SkillData[] skills = new SkillData[3];
		for (int g = 0; g < 3; g++)
		{
			if (groups[g] == null || groups[g].Length == 0)
			{
				continue;
			}
			// Takes the skill at the chosen level, or the group's lowest level when no row has it.
			// Example: level 4 asked of a group holding levels 1 to 3 gives its level 1 skill.
			skills[g] = groups[g].FirstOrDefault(x => x.level == skillLevels[g]) ?? groups[g].OrderBy(x => x.level).First();
		}
		result.skill_1 = skills[0];
		result.skill_2 = skills[1];
		result.skill_3 = skills[2];
		// Example: an spCost of 40 at a rate of 90 gives RoundToInt(36) = 36; with no rate it
		// stays 40.
		result.skillFinalSpCost_1 = (skills[0] == null) ? 0 : Mathf.RoundToInt(skills[0].spCost * spRates[0] / 100f);
		result.skillFinalSpCost_2 = (skills[1] == null) ? 0 : Mathf.RoundToInt(skills[1].spCost * spRates[1] / 100f);
		result.skillFinalSpCost_3 = (skills[2] == null) ? 0 : Mathf.RoundToInt(skills[2].spCost * spRates[2] / 100f);
		result.skill3Duration = skill3Duration;

		foreach (SuitData suit in GetActiveSuits(equipments_))
		{
			// Suits without a trigger condition add abilities in ComputeTotalAbility but give no
			// buff here.
			if (suit.triggerCond > 0)
			{
				AddTriggerBuff(result, suit.triggerCond, suit.triggerChance, suit.logic, suit.value, suit.unit, suit.target, suit.suitBuff1);
			}
		}

		if (treasure_ != null && treasure_.detail != null)
		{
			// The exclusive buffs only work on the partner the treasure was made for.
			if (treasure_.detail.exclusivePartner == null || treasure_.detail.exclusivePartner.id == pData.id)
			{
				// Only groups whose rank is at most the treasure's star rank are added.
				AddTreasureBuffGroups(result, treasure_.detail.exclusiveBuffGroup, treasure_.starRank);
			}
		}

		if (holyTreasure_ != null && holyTreasure_.detail != null)
		{
			// int.MaxValue as the rank lets every group of the holy treasure through, whatever its
			// rank.
			AddTreasureBuffGroups(result, holyTreasure_.detail.exclusiveBuffGroup, int.MaxValue);
		}

		return result;
	}

	private static void AddTreasureBuffGroups(PartnerTotalSkillAndBuff result, TreasureBuffGroupData[] groups, int rank)
	{
		if (groups == null)
		{
			return;
		}
		foreach (TreasureBuffGroupData group in groups)
		{
			// Null groups, groups above the rank and groups without a trigger condition are
			// skipped.
			if (group != null && group.rank <= rank && group.triggerCond > 0)
			{
				AddTriggerBuff(result, group.triggerCond, group.triggerChance, group.logic, group.value, group.unit, group.target, group.buffId);
			}
		}
	}

	private static void AddTriggerBuff(PartnerTotalSkillAndBuff result, int triggerCondition, float probability, int logic, int value, int unit, int target, BuffData buff)
	{
		SingleBuffDetail detail = new SingleBuffDetail();
		detail.triggerCondition = triggerCondition;
		detail.triggetProbability = probability;
		detail.operationLogic = logic;
		detail.operationValue = value;
		detail.operationUnit = unit;
		detail.triggerTarget = target;
		detail.triggerBuffData = buff;

		// A condition not listed below is dropped: the detail is built but stored in no list.
		switch (triggerCondition)
		{
			case BuffTriggerCondition.hpRate: result.hpRateBuffs.Add(detail); break;
			case BuffTriggerCondition.hits: result.hitsBuffs.Add(detail); break;
			case BuffTriggerCondition.critical: result.criticalBuffs.Add(detail); break;
			case BuffTriggerCondition.hit: result.attackHitBuffs.Add(detail); break;
			case BuffTriggerCondition.hurt: result.hurtBuffs.Add(detail); break;
			case BuffTriggerCondition.skill: result.skillBuffs.Add(detail); break;
			case BuffTriggerCondition.skillHit: result.skillHitBuffs.Add(detail); break;
			case BuffTriggerCondition.thownHit: result.throwHitBuffs.Add(detail); break;
		}
	}

	/// <summary>
	/// The value for a level from a comma list indexed by level - 1 ("5,8,12" at level 2 is 8); the
	/// last value past the end, 0 for an empty or "-1" list.
	/// </summary>
	private static int ValueAtLevel(string list, int level)
	{
		if (string.IsNullOrEmpty(list) || list == Constants.EmptyStringInSettings)
		{
			return 0;
		}
		string[] values = list.Split(',');
		// Clamping keeps the index in range: a level of 0 or below reads the first value, and
		// level 5 of "5,8,12" reads 12.
		int index = Mathf.Clamp(level - 1, 0, values.Length - 1);
		int result;
		// An entry that is not a number reads as 0.
		return int.TryParse(values[index].Trim(), out result) ? result : 0;
	}

	private static BuffData FindBuffData(long buffId)
	{
		if (buffId <= 0)
		{
			// Ids of 0 or below mean no buff, and the table is not loaded.
			return null;
		}
		BuffData[] datas = TeldatiaModuleManager.dataModule.LoadSourceData<BuffData>();
		return (datas == null) ? null : datas.FirstOrDefault(x => x.id == buffId);
	}
	#endregion

	#region Bonus value
	public PartnerTotalBonusValue GetMyPartnerTotalBonusValue(Partner partner_)
	{
		LeagueResearch[] research = TeldatiaModuleManager.dataModule.leagueService.getLeagueResearchList();
		// Uses the player's own research list, with null turned into an empty list.
		return GetRivalPartnerTotalBonusValue(partner_, (research == null) ? new List<LeagueResearch>() : research.ToList());
	}

	/// <summary>
	/// The element bonus (ELEMENT_ADD_RATE) and the partner's race and style killer rates.
	/// </summary>
	public PartnerTotalBonusValue GetRivalPartnerTotalBonusValue(Partner partner_, List<LeagueResearch> leagueResearchList_)
	{
		PartnerTotalBonusValue bonus = new PartnerTotalBonusValue();
		// The cast to int drops any fraction of the parameter.
		bonus.ElementBonusAdd = (int)ParameterData.Find(ParameterEnum.ELEMENT_ADD_RATE);
		if (partner_.detail != null)
		{
			// A partner without data keeps both killer rates at their initial values.
			bonus.RaceKillerBonusAdd = partner_.detail.raceKillerAddRate;
			bonus.StyleKillerBonusAdd = partner_.detail.styleKillerAddRate;
		}
		return bonus;
	}
	#endregion

	#region Star rank, slices and sync
	/// <summary>
	/// Slices needed to reach a star rank (SLICE_ITEM_AMOUNT_PARTNER_RANK1 + rank - 1).
	/// </summary>
	public int GetPartnerReqClipAmount(int starRank_)
	{
		// Ranks outside 1 to 7 need nothing.
		if (starRank_ < 1 || starRank_ > 7)
		{
			return 0;
		}
		// Example: rank 3 reads the parameter two places after SLICE_ITEM_AMOUNT_PARTNER_RANK1, so
		// the seven rank amounts must stay consecutive in ParameterEnum.
		return (int)ParameterData.Find((ParameterEnum)((int)ParameterEnum.SLICE_ITEM_AMOUNT_PARTNER_RANK1 + starRank_ - 1));
	}

	/// <summary>
	/// Slices needed to summon the partner: the amounts of the star ranks from 1 up to its initial
	/// star rank, as the partner list's cell counts them (NewSinglePartnerUIControl).
	/// </summary>
	public int GetPartnerSummonSliceAmount(long partnerId)
	{
		PartnerData data = GetPartnerDataByID(partnerId);
		// Example: an initial rank of 3 sums the amounts for ranks 1, 2 and 3. A rank of 0 gives
		// 0, and a negative rank makes Enumerable.Range throw.
		return (data == null) ? 0 : Enumerable.Range(1, data.initialRank).Sum(GetPartnerReqClipAmount);
	}

	public void AddNeedSyncPartnerID(long partnerID_)
	{
		if (!needSyncPartnerIDs.Contains(partnerID_))
		{
			needSyncPartnerIDs.Add(partnerID_);
		}
	}

	/// <summary>
	/// Sends the hp and battle power of every queued partner in one PartnerSyncPacket, then empties
	/// the queue.
	/// </summary>
	public void SendPartnerSyncPacket()
	{
		// With nothing queued, no packet is built or sent.
		if (needSyncPartnerIDs.Count == 0)
		{
			return;
		}

		PartnerSyncPacket packet = new PartnerSyncPacket();
		foreach (long partnerId in needSyncPartnerIDs)
		{
			Partner partner = GetMyPartnerByID(partnerId);
			// Partners no longer owned are dropped from the queue without a report.
			if (partner == null)
			{
				continue;
			}
			// Computing the total also refreshes the partner's currentBattlePower.
			PartnerTotalAbility total = GetMyPartnerTotalAbility(partner);
			packet.partnerSyncData.Add(new PartnerSyncData
			{
				partnerId = partner.id,
				partnerHP = Mathf.RoundToInt(total.hp),
				partnerPower = total.battlePower,
			});
		}
		// The queue is emptied even when every queued id was skipped, so no id is retried.
		needSyncPartnerIDs.Clear();

		if (packet.partnerSyncData.Count > 0)
		{
			TeldatiaModuleManager.networkModule.SendPacket(packet);
		}
	}

	/// <summary>
	/// Wing model of a star rank: "Wing" and the rank in two digits.
	/// </summary>
	public string GetPartnerWingAssetIDByStarRank(int starRank_)
	{
		// Example: rank 3 gives "Wing03" and rank 12 gives "Wing12".
		return string.Format("Wing{0:00}", starRank_);
	}
	#endregion

	#region Star collection
	public int GetPartnerStarRankSum()
	{
		// Every owned partner's star rank counts, so the sum grows with each new partner and each
		// rank-up.
		return (partners == null) ? 0 : partners.Sum(x => x.starRank);
	}

	public List<StarsData> GetStarCollectionDatas()
	{
		StarsData[] datas = TeldatiaModuleManager.dataModule.LoadSourceData<StarsData>();
		// Sorted by allStars in ascending order, so list order is milestone order, which the
		// next-milestone and current-index look-ups rely on.
		return (datas == null) ? new List<StarsData>() : datas.OrderBy(x => x.allStars).ToList();
	}

	/// <summary>
	/// The first milestone not reached yet; the last one when all are reached.
	/// </summary>
	public StarsData GetNextStarCollectionData()
	{
		List<StarsData> datas = GetStarCollectionDatas();
		int starSum = GetPartnerStarRankSum();
		// The result is null only when the table is empty.
		return datas.FirstOrDefault(x => x.allStars > starSum) ?? datas.LastOrDefault();
	}

	/// <summary>
	/// Whether a milestone was reached since the star sum was last saved (by the star collection
	/// window, under LastAchieveStarCollectionSum).
	/// </summary>
	public bool IsAchieveNextStarCollection()
	{
		int lastSum = TeldatiaModuleManager.playerPrefsModule.GetInt(Constants.PartnerSystemConstant.LastAchieveStarCollectionSumPrefKey, 0, true);
		int starSum = GetPartnerStarRankSum();
		// A milestone counts when it lies above the saved sum and at or below the current one.
		// Example: saved 20, now 26, milestones at 15, 25 and 30: only 25 qualifies, so the result
		// is true.
		return GetStarCollectionDatas().Any(x => x.allStars > lastSum && x.allStars <= starSum);
	}

	/// <summary>
	/// Sum of every milestone reached with starSum stars; keys 1 to 12, each always present.
	/// </summary>
	public Dictionary<int, float> GetTotalStarCollectionAbilities(int starSum_)
	{
		float[] ability = new float[AbilityCount + 1];
		// Milestones add up: with 26 stars, both the 15 and 25 rows apply.
		foreach (StarsData data in GetStarCollectionDatas().Where(x => x.allStars <= starSum_))
		{
			AddAbilityColumns(ability, data.physicalAtk, data.magicAtk, data.physicalDef, data.magicDef, data.cri, data.atkSpeed,
				data.hit, data.dodge, data.hp, data.sp, data.moveSpeed, data.resistant);
		}
		return ToDictionary(ability);
	}

	/// <summary>
	/// Index of the last milestone reached, -1 when none is.
	/// </summary>
	public int GetCurrentStarCollectionIndex()
	{
		int starSum = GetPartnerStarRankSum();
		// FindLastIndex gives the last reached milestone because the list is sorted in ascending
		// order.
		return GetStarCollectionDatas().FindLastIndex(x => x.allStars <= starSum);
	}
	#endregion

	#region Bonding
	/// <summary>
	/// Abilities of the bonding levels the partner reached in its three bonding groups; keys 1 to
	/// 12, each always present.
	/// </summary>
	public Dictionary<int, float> GetPartnerBondingIncreaseAbilities(Partner partner_)
	{
		float[] ability = new float[AbilityCount + 1];
		PartnerData pData = partner_.detail;
		if (pData != null)
		{
			BondingData[][] groups = { pData.bondingGroup1, pData.bondingGroup2, pData.bondingGroup3 };
			foreach (BondingData[] group in groups)
			{
				if (group == null || group.Length == 0)
				{
					continue;
				}
				// A group's bonding id is read from its first row; the partner's detail for that
				// id gives the section it has reached.
				PartnerBondingDetail detail = partner_.bondingDetails.FirstOrDefault(x => x.bondingId == group[0].group);
				if (detail == null)
				{
					continue;
				}
				// Only the row of the reached section is added, not the rows below it, so that row
				// is the group's whole bonus.
				BondingData data = group.FirstOrDefault(x => x.sequence == detail.section);
				if (data != null)
				{
					AddAbilityColumns(ability, data.physicalAtk, data.magicAtk, data.physicalDef, data.magicDef, data.cri, data.atkSpeed,
						data.hit, data.dodge, data.hp, data.sp, data.moveSpeed, data.resistant);
				}
			}
		}
		return ToDictionary(ability);
	}

	private static Dictionary<int, float> ToDictionary(float[] ability)
	{
		Dictionary<int, float> dic = new Dictionary<int, float>();
		// Every key from 1 to 12 is added, even when 0, so callers can index the dictionary
		// without checking for the key.
		for (int i = 1; i <= AbilityCount; i++)
		{
			dic.Add(i, ability[i]);
		}
		return dic;
	}
	#endregion

	#region Hint
	/// <summary>
	/// The homepage partner button shows a hint when an owned partner can be improved or a partner
	/// not owned yet can be summoned from its slices.
	/// </summary>
	public bool IsShowHomeapgeHint()
	{
		// Owned partners without table data are skipped, so they never light the hint.
		if (partners != null && partners.Any(x => x.detail != null && x.IsShowHintInPartnerList()))
		{
			return true;
		}

		PartnerData[] datas = TeldatiaModuleManager.dataModule.LoadSourceData<PartnerData>();
		if (datas == null)
		{
			return false;
		}
		IBagService bagService = TeldatiaModuleManager.dataModule.bagService;
		foreach (PartnerData data in datas)
		{
			// Only partners that have a slice item and are not owned yet are candidates for
			// summoning.
			if (data.sliceItem == null || HasPartner(data.id))
			{
				continue;
			}
			Pack slice = bagService.FindByItemId(data.sliceItem.id);
			// A slice count of 0 never lights the hint, even for a partner whose summon amount
			// works out to 0.
			if (slice != null && slice.amount > 0 && slice.amount >= GetPartnerSummonSliceAmount(data.id))
			{
				return true;
			}
		}
		return false;
	}
	#endregion
}

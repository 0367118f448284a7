/*
 * Answers talent questions for partners from static tables. It looks up a partner's talent row by
 * slot sequence, classifies that row for display, reads level requirements and upgrade costs, and
 * decides whether a level or star-rank upgrade is possible. Most methods start with
 * GetTalentDataByPartnerIDAndSequence, then index a comma-separated per-level string on that row
 * by the talent tree's current level. Cost and buff tables are loaded on first use and kept in
 * private properties. Stat methods fetch growth-curve and rank rows through LoadSourceData on each
 * call and scale them by the partner's base group and the talent's percentages.
 */
using System;
using UnityEngine;
using System.Linq;
using Packet;
using System.Collections.Generic;

// Service 不要用關鍵字 this.
public class TalentService : ServiceBase, ITalentService
{
	#region Properties
	private TalentData[] commonTalentDatas
	{
		get; 
		set;
	}
	/// <summary>
	/// Cached class-up cost table, filled by GetUpTalentLvCostData when it is null or empty.
	/// </summary>
	private TalentClassUpCostData[] talentClassUpCostDatas
	{
		get; 
		set;
	}
	/// <summary>
	/// Cached star-rank-up cost table, filled by GetUpTalentStarRankCostData when it is null or
	/// empty.
	/// </summary>
	private TalentRankUpCostData[] talentRankUpCostDatas
	{
		get; 
		set;
	}
	/// <summary>
	/// Cached buff table, filled by GetBuffDataByID when it is null or empty.
	/// </summary>
	private BuffData[] buffDatas
	{
		get; 
		set;
	}
    private GrowthCurveData[] growthCurveDatas
    {
        get;
        set;
    }
    private PartnerRankData[] partnerRankDatas
    {
        get;
        set;
    }
    #endregion
    #region Public Methods
    /// <summary>
    /// Finds the talent row at a slot by searching the partner's talent array first and then its
    /// talentType array, so a match in talent wins. Returns null and logs the partner name and
    /// sequence when neither array has the slot.
    /// </summary>
    public TalentData GetTalentDataByPartnerIDAndSequence(long partnerID, int sequence_)
    {
		TalentData result;
        // The partner is looked up by ID; the result is dereferenced without a null check, so the
        // ID must exist in the partner table.
        PartnerData pData = TeldatiaModuleManager.dataModule.partnerService.GetPartnerDataByID(partnerID);
		result = pData.talent.FirstOrDefault(x =>x.location == sequence_);
		if (result == null) 
        {
			result = pData.talentType.FirstOrDefault(x =>x.location == sequence_);
			if (result == null)
			{
				TeldatiaDebug.Log(string.Format("{0} 沒有此順序天賦 {1}",pData.name, sequence_));
			}
		}
		return result;
    }
    /// <summary>
    /// Returns the localized category title for a talent, or an empty string when the slot has no
    /// row or matches no category.
    /// </summary>
    public string GetTalentTypeName(long partnerID_, int sequence_)
    {
        string typeName = string.Empty;
        TalentData talentData = GetTalentDataByPartnerIDAndSequence(partnerID_, sequence_);
        if (talentData != null)
        {
            if (talentData.physicalAtk > 0
                || talentData.magicAtk > 0
                || talentData.physicalDef > 0
                || talentData.magicDef > 0
                || talentData.cri > 0
                || talentData.atkSpeed > 0f
                || talentData.hit > 0
                || talentData.dodge > 0
                || talentData.hp > 0
                || talentData.sp > 0
                || talentData.moveSpeed > 0f
                || talentData.resistant > 0)
            {
                typeName = TeldatiaModuleManager.dataModule.GetGameText("TALENT_INFO_WINDOW_TITLE_PROPERTY");
            }
            // The checks run in sequence and each overwrites the last, so a buff talent is titled
            // buff even if it also has stats or a skill group, and a skill talent beats a pure
            // stat talent.
            if (talentData.skillGroupOn > 0)
            {
                typeName = TeldatiaModuleManager.dataModule.GetGameText("TALENT_INFO_WINDOW_TITLE_SKILL");
            }
            // Any buffId other than the literal "-1" counts as a buff.
            if (talentData.buffId != "-1")
            {
                typeName = TeldatiaModuleManager.dataModule.GetGameText("TALENT_INFO_WINDOW_TITLE_BUFF");
            }
        }
        return typeName;
    }
    /// <summary>
    /// Same classification and precedence as GetTalentTypeName, but returns a background sprite
    /// name instead of a title.
    /// </summary>
    public string GetTalentTypeBGSpriteName(long partnerID_, int sequence_)
    {
        string spriteName = string.Empty;
        TalentData talentData = GetTalentDataByPartnerIDAndSequence(partnerID_, sequence_);
        if (talentData != null)
        {
            if (talentData.physicalAtk > 0
                || talentData.magicAtk > 0
                || talentData.physicalDef > 0
                || talentData.magicDef > 0
                || talentData.cri > 0
                || talentData.atkSpeed > 0f
                || talentData.hit > 0
                || talentData.dodge > 0
                || talentData.hp > 0
                || talentData.sp > 0
                || talentData.moveSpeed > 0f
                || talentData.resistant > 0)
            { 
                spriteName = "imgAttributes"; 
            }
            if (talentData.skillGroupOn > 0)
            {
                spriteName = "imgSlay";
            }
            if (talentData.buffId != "-1")
            {
                spriteName = "imgbuff";
            }
        }
        return spriteName;
    }
    /// <summary>
    /// Reads the partner level needed to raise a talent from talentLv_ to the next level.
    /// requirementLevel is a comma-separated list indexed by current level. With "10,20,30", level
    /// 1 returns 20, and level 3 equals the count 3 and returns int.MaxValue, which callers treat
    /// as unreachable.
    /// </summary>
    public int GetUpTalentLvRequestPartnerLv(long partnerId_, int sequence_, int talentLv_)
    {
        TalentData talentData = GetTalentDataByPartnerIDAndSequence(partnerId_, sequence_);
        if (talentLv_ >= talentData.requirementLevel.Split(',').Count())
        {
            return int.MaxValue;
        }
        return Convert.ToInt32(talentData.requirementLevel.Split(',')[talentLv_]);
    }
    /// <summary>
    /// Finds the cost row matching the talent's locationType and the current talent level; returns
    /// null when the table has no such pair.
    /// </summary>
    public TalentClassUpCostData GetUpTalentLvCostData(long partnerId_, int sequence_, int talentLv_)
    {
        TalentData talentData = GetTalentDataByPartnerIDAndSequence(partnerId_, sequence_);
        if(talentClassUpCostDatas == null || talentClassUpCostDatas.Length <= 0)
        {
            talentClassUpCostDatas = TeldatiaModuleManager.dataModule.LoadSourceData<TalentClassUpCostData>();
        }
        return talentClassUpCostDatas.FirstOrDefault(x => x.type == talentData.locationType && x.talentClass == talentLv_);
    }
    /// <summary>
    /// Finds the cost row matching the talent's locationType and the current star rank; returns
    /// null when no row matches.
    /// </summary>
    public TalentRankUpCostData GetUpTalentStarRankCostData(long partnerId_, int sequence_, int talentStarRank_)
    {
        TalentData talentData = GetTalentDataByPartnerIDAndSequence(partnerId_, sequence_);
        if (talentRankUpCostDatas == null || talentRankUpCostDatas.Length <= 0)
        {
            talentRankUpCostDatas = TeldatiaModuleManager.dataModule.LoadSourceData<TalentRankUpCostData>();
        }
        return talentRankUpCostDatas.FirstOrDefault(x => x.type == talentData.locationType && x.rank == talentStarRank_);
    }
    /// <summary>
    /// Decides whether one level-up is allowed now. The checks run in order: the talent is below
    /// its class cap, the partner meets the level requirement, a cost row exists, and the crystals
    /// cover the cost.
    /// </summary>
    public bool CheckTalentCanUpLv(Partner partner_, int sequence_)
    {
        // Expects the partner to already own a tree for this sequence; a missing tree is not
        // guarded.
        TalentTree talentTree = partner_.talentTrees.FirstOrDefault(x =>x.sequence == sequence_);
        TalentData talentData = GetTalentDataByPartnerIDAndSequence(partner_.id, sequence_);

        // talentClass on the row is the highest level the talent can reach.
        if ( talentTree.lv >= talentData.talentClass)
        {
            return false;
        }
        // An exhausted requirement list yields int.MaxValue, so this also stops levelling past the
        // last listed entry.
        if (partner_.lv < GetUpTalentLvRequestPartnerLv(partner_.id, sequence_, talentTree.lv))
        {
            return false;
        }
        TalentClassUpCostData costData = GetUpTalentLvCostData(partner_.id, sequence_, talentTree.lv);

        if (costData == null)
        {
            return false;
        }
        Pack partnerCrystalPack = TeldatiaModuleManager.dataModule.bagService.FindByItemId(partner_.detail.partnerCrystal.id);
        Pack genericCrystalPack = TeldatiaModuleManager.dataModule.bagService.FindByItemId(ParameterData.Find(ParameterEnum.TICKET_ID_GENERIC_CRYSTAL));

        // Partner-specific and generic crystals are pooled. For example, 3 partner crystals plus 4
        // generic crystals make 7, which fails a cost of 8.
        if (partnerCrystalPack.amount + genericCrystalPack.amount < costData.costPoint)
        {
            return false;
        }
        return true;     
    }
    /// <summary>
    /// Decides whether the talent's star rank can go up by one. The talent must be learned (lv
    /// above 0) and must stay below the partner's own star rank. A cost row must exist for the
    /// current rank, and the player's money must cover its coinCost.
    /// </summary>
    public bool CheckTalentCanUpStarRank(Partner partner_, int sequence_)
    {
        TalentTree talentTree = partner_.talentTrees.FirstOrDefault(x => x.sequence == sequence_);
        TalentData talentData = GetTalentDataByPartnerIDAndSequence(partner_.id, sequence_);

        if (talentTree.lv <= 0)
        {
            return false;
        }
        if (talentTree.starRank >= partner_.starRank)
        {
            return false;
        }
        TalentRankUpCostData costData = TeldatiaModuleManager.dataModule.talentService.GetUpTalentStarRankCostData(partner_.id, sequence_, talentTree.starRank);

        if (costData == null)
        {
            return false;
        }
        if (TeldatiaModuleManager.dataModule.playerService.Money < costData.coinCost)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Decides whether a talent slot is unlocked. The partner must meet the level-0 requirement,
    /// and each prerequisite slot that has a tree must be at least level 1.
    /// </summary>
    public bool CheckIsTalentFinishPreCondition(Partner partner_, int sequence_)
    {
        TalentData talentData = GetTalentDataByPartnerIDAndSequence(partner_.id, sequence_);

		if (talentData == null)
		{
			return false;
		}

        if (partner_.lv < GetUpTalentLvRequestPartnerLv(partner_.id, sequence_, 0))
        {
            return false;
        }
        // A prerequisite sequence with no matching tree is treated as met; only an existing but
        // unlearned tree blocks.
        TalentTree talentTree1 = partner_.talentTrees.FirstOrDefault(x => x.sequence == talentData.preLocation1);
        
        if (talentTree1 != null && talentTree1.lv <= 0)
        {
            return false;
        }

        TalentTree talentTree2 = partner_.talentTrees.FirstOrDefault(x => x.sequence == talentData.preLocation2);
        
        if (talentTree2 != null && talentTree2.lv <= 0)
        {
            return false;
        }        
        return true;
    }
    /// <summary>
    /// Looks up a buff by numeric ID, loading the buff table on first use or again while it is
    /// empty; returns null when absent.
    /// </summary>
    public BuffData GetBuffDataByID(long buffId_)
    {
        if (buffDatas == null || buffDatas.Length <= 0)
        {
            buffDatas = TeldatiaModuleManager.dataModule.LoadSourceData<BuffData>();
        }

        return buffDatas.FirstOrDefault(x=>x.id == buffId_);
    }
    /// <summary>
    /// Returns the lowest partner level that would unlock any further talent level-up, or 0 when
    /// none is possible. Trees already at their class cap are excluded. Requirements above the max
    /// knight level parameter, including the int.MaxValue sentinel, are also excluded.
    /// </summary>
    public int GetCurrentMinUpTalentLvReq(Partner partner)
    {
        ITalentService talentService = TeldatiaModuleManager.dataModule.talentService;
        int maxKnightLv = Convert.ToInt32(ParameterData.Find(ParameterEnum.MAX_KNIGHT_LEVEL));

        // The service is reached through the module manager rather than directly; each tree's
        // requirement is computed twice, once here and again in the Min below.
        var tempCanUpTalentList = partner.talentTrees.Where(x => x.lv < talentService.GetTalentDataByPartnerIDAndSequence(partner.id, x.sequence).talentClass
                                                                 &&talentService.GetUpTalentLvRequestPartnerLv(partner.id, x.sequence, x.lv) <= maxKnightLv).ToList();
        if (tempCanUpTalentList.Count == 0)
        {
            return 0;
        }
        return tempCanUpTalentList.Select(x => talentService.GetUpTalentLvRequestPartnerLv(partner.id, x.sequence, x.lv)).Min();
    }
    /// <summary>
    /// Finds the lowest star rank among trees that are below both their talent row's rank cap and
    /// the partner's rankMax, and returns the next rank to reach. For example, trees at ranks 2 and
    /// 3 give 3. Returns 0 when every tree is capped.
    /// </summary>
    public int GetCurrentMinUpTalentStarRankReq(Partner partner)
    {
        ITalentService talentService = TeldatiaModuleManager.dataModule.talentService;
        var findStarRankList = partner.talentTrees.Where(x => x.starRank < talentService.GetTalentDataByPartnerIDAndSequence(partner.id, x.sequence).rank && x.starRank < partner.detail.rankMax).Select(x => x.starRank).ToList();
        if (findStarRankList.Count == 0)
        {
            return 0;
        }

        int minRank = findStarRankList.Min();

        return minRank + 1;
    }
    /// <summary>
    /// Picks the trees a one-touch level-up would raise: those below their class cap whose
    /// requirement the partner already meets, narrowed to the ones sharing the smallest
    /// requirement. With requirements 10, 10 and 20 and partner level 25, only the two level-10
    /// trees are returned.
    /// </summary>
    public List<TalentTree> GetCanOneTouchUpLvTalents(Partner partner)
    {
        ITalentService talentService = TeldatiaModuleManager.dataModule.talentService;
        List<TalentTree> resultTalentTreeList = partner.talentTrees.Where(x => x.lv < talentService.GetTalentDataByPartnerIDAndSequence(partner.id, x.sequence).talentClass
                                                                        && talentService.GetUpTalentLvRequestPartnerLv(partner.id, x.sequence, x.lv) <= partner.lv).ToList();
        // When the first filter is empty the minimum falls back to 0, and the second filter then
        // yields an empty list.
        int minPartnerLvReq = resultTalentTreeList.Count == 0 ? 0 : resultTalentTreeList.Select(x => talentService.GetUpTalentLvRequestPartnerLv(partner.id, x.sequence, x.lv)).Min();
        resultTalentTreeList = resultTalentTreeList.Where(x=>talentService.GetUpTalentLvRequestPartnerLv(partner.id, x.sequence, x.lv) <= minPartnerLvReq).ToList();

        return resultTalentTreeList;
    }
    /// <summary>
    /// Picks every tree sitting at the lowest star rank among those below the partner's star rank.
    /// It does not check learned level or cost.
    /// </summary>
    public List<TalentTree> GetCanOneTouchUpStarRankTalents(Partner partner)
    {
        ITalentService talentService = TeldatiaModuleManager.dataModule.talentService;
        List<int> starRankList = partner.talentTrees.Where(x => x.starRank < partner.starRank).Select(x => x.starRank).ToList();

        // When no tree is below the partner's rank, minStarRank becomes 0, so the result is
        // whichever trees are at rank 0, possibly none.
        int minStarRank = starRankList.Count == 0 ? 0 : starRankList.Min();

        return partner.talentTrees.Where(x=>x.starRank == minStarRank).ToList();
    }
    /// <summary>
    /// Sums the stat bonus of every learned talentType entry into a map keyed 1 to 12, one key per
    /// stat in the order physicalAtk, magicAtk, physicalDef, magicDef, cri, atkSpeed, hit, dodge,
    /// hp, sp, moveSpeed, resistant. Only the talentType array is read, not the talent array.
    /// </summary>
    public Dictionary<int, int> GetTalentTotalAddAbilityDictionary(Partner partner_)
    {
        Dictionary<int, int> dicIdValue = new Dictionary<int, int>();
        // All twelve keys are seeded with 0 so the += below never hits a missing key and callers
        // always get every stat.
        dicIdValue.Add(1, 0);
        dicIdValue.Add(2, 0);
        dicIdValue.Add(3, 0);
        dicIdValue.Add(4, 0);
        dicIdValue.Add(5, 0);
        dicIdValue.Add(6, 0);
        dicIdValue.Add(7, 0);
        dicIdValue.Add(8, 0);
        dicIdValue.Add(9, 0);
        dicIdValue.Add(10, 0);
        dicIdValue.Add(11, 0);
        dicIdValue.Add(12, 0);

        PartnerData pData = partner_.detail;
        FeatureScaleData baseGroup = pData.partnerBaseGroup;
        ITalentService talentService = TeldatiaModuleManager.dataModule.talentService;

        for (int idx = 0; idx < pData.talentType.Length; idx++)
        {
            TalentTree talent = partner_.talentTrees.FirstOrDefault(x=>x.sequence == pData.talentType[idx].location);
            // Slots the partner has not learned (no tree, or level 0) add nothing.
            if (talent == null || talent.lv <= 0)
            {
                continue;
            }

            // powerLevel is comma-separated per talent level and indexed by lv - 1. For "3,5,8" at
            // level 2 the growth-curve level is 5.
            int powerlevel = Convert.ToInt32(pData.talentType[idx].powerLevel.Split(',')[talent.lv - 1]);
            GrowthCurveData gcData = TeldatiaModuleManager.dataModule.LoadSourceData<GrowthCurveData>().FirstOrDefault(x => x.level == powerlevel);
            PartnerRankData rankData = TeldatiaModuleManager.dataModule.LoadSourceData<PartnerRankData>().FirstOrDefault(x => x.rank == talent.starRank);
            // Base values come from the growth-curve row for that power level, the rank row for
            // the tree's star rank, and the partner's base group. Each stat below adds base value
            // times the talent's percentage divided by 100, rounded per talent.
            ComputeAbilityBaseValue baseValue = PartnerService.GetComputeAbilityBaseValue(gcData, rankData, baseGroup);
            if (pData.talentType[idx].physicalAtk > 0)
            {
                dicIdValue[1] += Mathf.RoundToInt(baseValue.nakedPhysicalAtk * pData.talentType[idx].physicalAtk / 100f);
            }
            if (pData.talentType[idx].magicAtk > 0)
            {
                dicIdValue[2] += Mathf.RoundToInt(baseValue.nakedMagicAtk * pData.talentType[idx].magicAtk / 100f);
            }
            if (pData.talentType[idx].physicalDef > 0)
            {
                dicIdValue[3] += Mathf.RoundToInt(baseValue.nakedPhysicalDef * pData.talentType[idx].physicalDef / 100f);
            }
            if (pData.talentType[idx].magicDef > 0)
            {
                dicIdValue[4] += Mathf.RoundToInt(baseValue.nakedMagicDef * pData.talentType[idx].magicDef / 100f);
            }
            if (pData.talentType[idx].cri > 0)
            {
                dicIdValue[5] += Mathf.RoundToInt(baseValue.nakedCri * pData.talentType[idx].cri / 100f);
            }
            if (pData.talentType[idx].atkSpeed > 0f)
            {
                dicIdValue[6] += Mathf.RoundToInt(baseValue.nakedAtkSpeed * pData.talentType[idx].atkSpeed / 100f);
            }
            if (pData.talentType[idx].hit > 0)
            {
                dicIdValue[7] += Mathf.RoundToInt(baseValue.nakedHit * pData.talentType[idx].hit / 100f);
            }
            if (pData.talentType[idx].dodge > 0)
            {
                dicIdValue[8] += Mathf.RoundToInt(baseValue.nakedDodge * pData.talentType[idx].dodge / 100f);
            }
            if (pData.talentType[idx].hp > 0)
            {
                dicIdValue[9] += Mathf.RoundToInt(baseValue.nakedHp * pData.talentType[idx].hp / 100f);
            }
            if (pData.talentType[idx].sp > 0)
            {
                dicIdValue[10] += Mathf.RoundToInt(baseValue.nakedSpMax * pData.talentType[idx].sp / 100f);
            }
            if (pData.talentType[idx].moveSpeed > 0f)
            {
                dicIdValue[11] += Mathf.RoundToInt(baseValue.nakedMoveSpeed * pData.talentType[idx].moveSpeed / 100f);
            }
            if (pData.talentType[idx].resistant > 0)
            {
                dicIdValue[12] += Mathf.RoundToInt(baseValue.nakedResistant * pData.talentType[idx].resistant / 100f);
            }
        }
        return dicIdValue;
    }
    /// <summary>
    /// Computes the single stat value a talent gives at a given level and star rank, mirroring the
    /// growth-curve, rank and base-group pipeline with an added combat-based derivation for attack
    /// and HP. Level 0 or below returns 0. Only the partner's talentType entries are searched, and
    /// the partner must be one the player owns.
    /// </summary>
    public int GetSpecificTalentAbility(long partnerId_, int sequence_, int talentLv_, int talentStarRank_)
    {
        if (talentLv_ <= 0)
        {
            return 0;
        }
        Partner partner = TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerByID(partnerId_);
        PartnerData pData = partner.detail;
        TalentData talentData = pData.talentType.FirstOrDefault(x => x.location == sequence_);

        int powerlevel = Convert.ToInt32(talentData.powerLevel.Split(',')[talentLv_ - 1]);
        GrowthCurveData gcData = TeldatiaModuleManager.dataModule.LoadSourceData<GrowthCurveData>().FirstOrDefault(x => x.level == powerlevel);
        PartnerRankData rankData = TeldatiaModuleManager.dataModule.LoadSourceData<PartnerRankData>().FirstOrDefault(x => x.rank == talentStarRank_);

        FeatureScaleData baseGroup = pData.partnerBaseGroup;

        // fHP* values are growth-curve stats times rank stats in per-mille. For example, dps 200
        // with physicalDps 1500 gives 200 * 1500 / 1000 = 300.
        float fHPPDPS = (float)Convert.ToSingle(gcData.dps) * (float)Convert.ToSingle(rankData.physicalDps) / 1000f;
        float fHPMDPS = (float)Convert.ToSingle(gcData.dps) * (float)Convert.ToSingle(rankData.magicDps) / 1000f;
        float fHPPDEF = (float)Convert.ToSingle(gcData.physicalDef) * (float)Convert.ToSingle(rankData.physicalDef) / 1000f;
        float fHPMDEF = (float)Convert.ToSingle(gcData.magicDef) * (float)Convert.ToSingle(rankData.magicDef) / 1000f;
        float fHPCRI = (float)Convert.ToSingle(gcData.cri) * (float)Convert.ToSingle(rankData.cri) / 1000f;
        float fHPAtkSpeed = (float)Convert.ToSingle(gcData.atkSpeed) * (float)Convert.ToSingle(rankData.atkSpeed) / 1000f;
        float fHPHit = (float)Convert.ToSingle(gcData.hit) * (float)Convert.ToSingle(rankData.hit) / 1000f;
        float fHPDodge = (float)Convert.ToSingle(gcData.dodge) * (float)Convert.ToSingle(rankData.dodge) / 1000f;
        float fHPHp = (float)Convert.ToSingle(gcData.hp) * (float)Convert.ToSingle(rankData.hp) / 1000f;
        float fHPSpMax = (float)Convert.ToSingle(gcData.spMax) * (float)Convert.ToSingle(rankData.spMax) / 1000f;
        float fHPMovSpeed = (float)Convert.ToSingle(gcData.moveSpeed) * (float)Convert.ToSingle(rankData.moveSpeed) / 1000f;
        float fHPResistant = (float)Convert.ToSingle(gcData.resistant) * (float)Convert.ToSingle(rankData.resistant) / 1000f;

        // fP* values scale the fHP* values by the base group's percentages. There is no fP
        // counterpart for hp; the HP result is built from fHPHp further down.
        float fPPDPS = fHPPDPS * (float)Convert.ToSingle(baseGroup.physicalDps) / 100f;
        float fPMDPS = fHPMDPS * (float)Convert.ToSingle(baseGroup.magicDps) / 100f;
        float fPPDEF = fHPPDEF * (float)Convert.ToSingle(baseGroup.physicalDef) / 100f;
        float fPMDEF = fHPMDEF * (float)Convert.ToSingle(baseGroup.magicDef) / 100f;
        float fPCRI = fHPCRI * (float)Convert.ToSingle(baseGroup.cri) / 100f;
        float fPAtkSpeed = fHPAtkSpeed * (float)Convert.ToSingle(baseGroup.atkSpeed) / 100f;
        float fPHit = fHPHit * (float)Convert.ToSingle(baseGroup.hit) / 100f;
        float fPDodge = fHPDodge * (float)Convert.ToSingle(baseGroup.dodge) / 100f;

        float fPSpMax = fHPSpMax * (float)Convert.ToSingle(baseGroup.spMax) / 100f;
        float fPMovSpeed = fHPMovSpeed * (float)Convert.ToSingle(baseGroup.moveSpeed) / 100f;
        float fPResistant = fHPResistant * (float)Convert.ToSingle(baseGroup.resistant) / 100f;

        // Defensive and utility stats are rounded to integers before the combat math. The four dps
        // values (fHPPDPS, fHPMDPS, fPPDPS, fPMDPS) stay unrounded.
        fPPDEF = Mathf.Round(fPPDEF);
        fPMDEF = Mathf.Round(fPMDEF);
        fPCRI = Mathf.Round(fPCRI);
        fPAtkSpeed = Mathf.Round(fPAtkSpeed);
        fPHit = Mathf.Round(fPHit);
        fPDodge = Mathf.Round(fPDodge);

        fPSpMax = Mathf.Round(fPSpMax);
        fPMovSpeed = Mathf.Round(fPMovSpeed);
        fPResistant = Mathf.Round(fPResistant);

        fHPPDEF = Mathf.Round(fHPPDEF);
        fHPMDEF = Mathf.Round(fHPMDEF);
        fHPCRI = Mathf.Round(fHPCRI);
        fHPAtkSpeed = Mathf.Round(fHPAtkSpeed);
        fHPHit = Mathf.Round(fHPHit);
        fHPDodge = Mathf.Round(fHPDodge);
        fHPHp = Mathf.Round(fHPHp);
        fHPSpMax = Mathf.Round(fHPSpMax);
        fHPMovSpeed = Mathf.Round(fHPMovSpeed);
        fHPResistant = Mathf.Round(fHPResistant);

        // Combat tuning parameters are read as integers and then held as floats for the divisions
        // below.
        float fightTime = Convert.ToInt32(ParameterData.Find(ParameterEnum.POWER_FIGHT_TIME));
        float baseHit = Convert.ToInt32(ParameterData.Find(ParameterEnum.HIT_BASE));
        float baseCri = Convert.ToInt32(ParameterData.Find(ParameterEnum.CRI_BASE));
        float addCriRate = Convert.ToInt32(ParameterData.Find(ParameterEnum.CRI_ADD_RATE));
        float addCriTimeOffset = Convert.ToInt32(ParameterData.Find(ParameterEnum.NEGATIVE_CRI_ADD_RATE));

        //計算psy
        float fAtkTime = fPPDPS * fightTime;
        // Attack count is attack speed in hundredths times the fight time, rounded. The miss term
        // is that count times the hit-minus-dodge total in per-mille.
        float fAtkCount = fPAtkSpeed / 100f * fightTime;
        fAtkCount = Mathf.Round(fAtkCount);
        float fMissRate = fAtkCount * (baseHit + fPHit - fHPDodge) / 1000f;
        // The crit factor is (1000 + base crit + own crit - opposing crit) per-mille, times the
        // crit add rate in percent.
        float fCriRate = ((1000f + baseCri + fPCRI - fHPCRI) / 1000f) * (addCriRate / 100f);
        // Total damage is divided by the effective hit count weighted by the crit offset, then the
        // base defense is added. The magic pass below repeats this with magic dps and defense.
        float fPsychicalDef = fAtkTime / ((fMissRate + (fAtkCount - fMissRate) * addCriTimeOffset / 100f) * fCriRate) + fHPPDEF;

        fAtkTime = fPMDPS * fightTime;
        fAtkCount = fPAtkSpeed / 100f * fightTime;
        fAtkCount = Mathf.Round(fAtkCount);
        fMissRate = fAtkCount * (baseHit + fPHit - fHPDodge) / 1000f;
        fCriRate = ((1000f + baseCri + fPCRI - fHPCRI) / 1000f) * (addCriRate / 100f);
        float fMagicDef = fAtkTime / ((fMissRate + (fAtkCount - fMissRate) * addCriTimeOffset / 100f) * fCriRate) + fHPMDEF;

        fPsychicalDef = Mathf.Round(fPsychicalDef);
        fMagicDef = Mathf.Round(fMagicDef);

        //計算sapsy
        fAtkTime = fHPPDPS * fightTime;
        fAtkCount = fHPAtkSpeed / 100f * fightTime;
        fAtkCount = Mathf.Round(fAtkCount);
        fMissRate = fAtkCount * (baseHit + fHPHit - fHPDodge) / 1000f;
        // Own and opposing crit are both fHPCRI here, so they cancel and the factor reduces to
        // (1000 + baseCri) / 1000 * addCriRate / 100.
        fCriRate = ((1000f + baseCri + fHPCRI - fHPCRI) / 1000f) * (addCriRate / 100f);
        float fSapsyPsy = fAtkTime / ((fMissRate + (fAtkCount - fMissRate) * addCriTimeOffset / 100f) * fCriRate) + fHPPDEF;

        fAtkTime = fHPMDPS * fightTime;
        fAtkCount = fHPAtkSpeed / 100f * fightTime;
        fAtkCount = Mathf.Round(fAtkCount);
        fMissRate = fAtkCount * (baseHit + fHPHit - fHPDodge) / 1000f;
        fCriRate = (1000f + baseCri + fHPCRI - fHPCRI) / 1000f * (addCriRate / 100f);
        float fSapsyMagic = fAtkTime / ((fMissRate + (fAtkCount - fMissRate) * addCriTimeOffset / 100f) * fCriRate) + fHPMDEF;

        fSapsyPsy = Mathf.Round(fSapsyPsy);
        fSapsyMagic = Mathf.Round(fSapsyMagic);

        //最後的sapsy
        float fSapsyPsy2 = (fAtkCount - fMissRate) * fSapsyPsy * (1f - addCriTimeOffset / 100f) * fCriRate + fMissRate * fHPPDEF;
        float fSapsyMagic2 = (fAtkCount - fMissRate) * fSapsyMagic * (1f - addCriTimeOffset / 100f) * fCriRate + fMissRate * fHPMDEF;

        float fSapsyPsy3 = fSapsyPsy2 / fightTime;
        float fSapsyMagic3 = fSapsyMagic2 / fightTime;

        //最後的paps
        float fpaps = fAtkCount * (baseHit + fHPHit - fPDodge) / 1000f;
        float fPapsPsy = (fAtkCount - fpaps) * fSapsyPsy * (1f - addCriTimeOffset / 100f) * ((1000f + baseCri + fHPCRI - fPCRI) / 1000f * (addCriRate / 100f)) + fpaps * fPPDEF;
        float fPapsMagic = (fAtkCount - fpaps) * fSapsyMagic * (1f - addCriTimeOffset / 100f) * ((1000f + baseCri + fHPCRI - fPCRI) / 1000f * (addCriRate / 100f)) + fpaps * fPMDEF;

        float fPapsPsy2 = fPapsPsy / fightTime;
        float fPapsMagic2 = fPapsMagic / fightTime;

        //代入
        float fdpsWeight = Convert.ToInt32(ParameterData.Find(ParameterEnum.WEIGHT_DPS));
        float fepsWeight = Convert.ToInt32(ParameterData.Find(ParameterEnum.WEIGHT_EPS));
        float fFightSec = Convert.ToInt32(ParameterData.Find(ParameterEnum.FIGHT_SEC));

        // The per-second gap between paps and sapsy is averaged over physical and magic, then
        // weighted by the dps and eps parameters.
        float fSECPsyAdd = ((fPapsPsy2 + fPapsMagic2) / 2f - (fSapsyPsy3 + fSapsyMagic3) / 2f) * fdpsWeight / fepsWeight;
        float fSECAdd = ((fPPDPS + fPMDPS) / 2f - (fHPPDPS + fHPMDPS) / 2f) + fSECPsyAdd;
        // The combined per-second gain times the fight seconds is subtracted from the rounded HP,
        // giving the HP value used for hp talents.
        float fHPAdd = fSECAdd * fFightSec;
        float newHP = fHPHp - fHPAdd;

        // Only the first attribute with a positive percentage, in this fixed order, determines the
        // result. A row with several stats reports just the earliest, and a row with none returns
        // 0.
        if (talentData.physicalAtk > 0)
        {
            return Mathf.RoundToInt(fPsychicalDef * Convert.ToSingle(talentData.physicalAtk) / 100f);
        }
        if (talentData.magicAtk > 0)
        {
            return Mathf.RoundToInt(fMagicDef * Convert.ToSingle(talentData.magicAtk) / 100f);
        }
        if (talentData.physicalDef > 0)
        {
            return Mathf.RoundToInt(fPPDEF * Convert.ToSingle(talentData.physicalDef) / 100f);
        }
        if (talentData.magicDef > 0)
        {
            return Mathf.RoundToInt(fPMDEF * Convert.ToSingle(talentData.magicDef) / 100f);
        }
        if (talentData.cri > 0)
        {
            return Mathf.RoundToInt(fPCRI * Convert.ToSingle(talentData.cri) / 100f);
        }
        if (talentData.atkSpeed > 0f)
        {
            return Mathf.RoundToInt(fPAtkSpeed * Convert.ToSingle(talentData.atkSpeed) / 100f);
        }
        if (talentData.hit > 0)
        {
            return Mathf.RoundToInt(fPHit * Convert.ToSingle(talentData.hit) / 100f);
        }
        if (talentData.dodge > 0)
        {
            return Mathf.RoundToInt(fPDodge * Convert.ToSingle(talentData.dodge) / 100f);
        }
        if (talentData.hp > 0)
        {
            return Mathf.RoundToInt(newHP * Convert.ToSingle(talentData.hp) / 100f);
        }
        if (talentData.sp > 0)
        {
            return Mathf.RoundToInt(fPSpMax * Convert.ToSingle(talentData.sp) / 100f);
        }
        if (talentData.moveSpeed > 0f)
        {
            return Mathf.RoundToInt(fPMovSpeed * Convert.ToSingle(talentData.moveSpeed) / 100f);
        }
        if (talentData.resistant > 0)
        {
            return Mathf.RoundToInt(fPResistant * Convert.ToSingle(talentData.resistant) / 100f);
        }
        return 0;
    }
    #endregion
}

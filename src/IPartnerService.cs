/*
 * Declares the partner service contract: the owned partner array, partner data lookups by partner,
 * slice or crystal ID, experience and growth curves, and ability, skill/buff and bonus totals.
 * Totals come in My, Rival and battle-helper forms; the My forms take only the partner, while the
 * others take equipment, treasure, holy treasure, star sum and league research as arguments. Star
 * collection members tie the summed star ranks to collection data and ability maps.
 */
using System.Collections.Generic;
using Packet;

public interface IPartnerService
{
    Partner[] partners { get; set; }

    List<long> switchPartnerReferenceList { get; set; }

    bool IsSyncStarCollectionAbility { get; set; }

    Partner GetMyPartnerByID(long iPartnerId_);

    Partner GetHighestBattlePowerPartner();

    bool HasPartner(long iPartnerId_);

    PartnerData GetPartnerDataByID(long partnerID_);

    PartnerData GetPartnerDataBySliceID(long sliceID_);

    PartnerData GetPartnerDataByCrystalID(long CrystalID_);

    GrowthCurveData GetGrowthCurveDataByLevel(int level_);

    void AddPartnerExpByID(long partnerID_, int exp_);

    int GetMaxExpByLevel(int level);

    /// <summary>
    /// Base ability from ID, level and star rank alone, with no equipment or treasure inputs.
    /// </summary>
    PartnerNakedAbility GetPartnerNakedAbility(long partnerId_, int partnerLv_, int partnerStarRank_);

    PartnerRankData GetPartnerStarRankBonusData(int starRank_);

    void AddNewPartner(Partner partner_);

    PartnerTotalAbility GetMyPartnerTotalAbility(Partner partner_);

    PartnerTotalAbility GetRivalPartnerTotalAbility(Partner partner_, List<Equipment> rivalEquipments_, List<Treasure> rivalTreasures_, List<HolyTreasure> rivalHolyTreasures_, int starSum_, List<LeagueResearch> leagueResearchList_);

    PartnerTotalSkillAndBuff GetMyPartnerTotalSkillAndBuff(Partner partner_);

    PartnerTotalSkillAndBuff GetRivalPartnerTotalSkillAndBuff(Partner partner_, List<Equipment> rivalEquipments_, List<Treasure> rivalTreasures_, List<HolyTreasure> rivalHolyTreasures_);

    PartnerTotalBonusValue GetMyPartnerTotalBonusValue(Partner partner_);

    PartnerTotalBonusValue GetRivalPartnerTotalBonusValue(Partner partner_, List<LeagueResearch> leagueResearchList_);

    string GetPartnerAbilityTypeName(int type_);

    int GetPartnerReqClipAmount(int starRank_);

    int GetPartnerSummonSliceAmount(long partnerId);

    /// <summary>
    /// Pairs with SendPartnerSyncPacket, which takes no arguments of its own.
    /// </summary>
    void AddNeedSyncPartnerID(long partnerID_);

    void SendPartnerSyncPacket();

    string GetPartnerWingAssetIDByStarRank(int starRank_);

    /// <summary>
    /// Turns a PartnerTotalAbility into an int-to-int dictionary.
    /// </summary>
    Dictionary<int, int> GetPartnerAbilitiesDictionary(PartnerTotalAbility totalAbility_);

    /// <summary>
    /// Same inputs as GetRivalPartnerTotalAbility, applied to a battle helper.
    /// </summary>
    PartnerTotalAbility GetBattleHelperTotalAbility(Partner battleHelperPartner_, List<Equipment> battleHelperEquipments_, List<Treasure> battleHelperTreasures_, List<HolyTreasure> battleHelperHolyTreasures_, int starSum_, List<LeagueResearch> leagueResearchList_);

    int GetPartnerStarRankSum();

    StarsData GetNextStarCollectionData();

    bool IsAchieveNextStarCollection();

    Dictionary<int, float> GetTotalStarCollectionAbilities(int starSum_);

    List<StarsData> GetStarCollectionDatas();

    int GetCurrentStarCollectionIndex();

    Dictionary<int, float> GetPartnerBondingIncreaseAbilities(Partner partner_);

    bool IsShowHomeapgeHint();
}

/*
 * Declares talent lookups keyed by partner ID and sequence number: type names, background sprite
 * names, level requirements, and level and star-rank costs. Checks for level-up, star-rank-up and
 * preconditions take a Partner, and the one-touch lists return the talent trees a partner can
 * raise.
 */
using Packet;
using System.Collections.Generic;
using UnityEngine;

public interface ITalentService {
    TalentData GetTalentDataByPartnerIDAndSequence(long partnerID, int sequence_);

    string        GetTalentTypeName(long         partnerID_,   int sequence_);
    string        GetTalentTypeBGSpriteName(long partnerID_,   int sequence_);
    int           GetUpTalentLvRequestPartnerLv(long  partnerId_,       int  sequence_,     int talentLv_);
    TalentClassUpCostData GetUpTalentLvCostData(long  partnerId_,           int  sequence_,     int talentLv_);
    TalentRankUpCostData GetUpTalentStarRankCostData(long partnerId_,       int  sequence_,     int talentStarRank_);
    bool          CheckTalentCanUpLv(Partner      partner_,     int  sequence_);
    bool          CheckTalentCanUpStarRank(Partner partner_,    int  sequence_);
    bool          CheckIsTalentFinishPreCondition(Partner partner_, int sequence_);

    BuffData GetBuffDataByID(long buffId_);
    int GetCurrentMinUpTalentLvReq(Partner partner);
    int GetCurrentMinUpTalentStarRankReq(Partner partner);
    List<TalentTree> GetCanOneTouchUpLvTalents(Partner partner);
    List<TalentTree> GetCanOneTouchUpStarRankTalents(Partner partner);

    /// <summary>
    /// Totals come back as an int-to-int dictionary, while GetSpecificTalentAbility gives one int
    /// from an explicit level and star rank.
    /// </summary>
    Dictionary<int,int> GetTalentTotalAddAbilityDictionary(Partner partner_);
    int GetSpecificTalentAbility(long partnerId_, int sequence_, int talentLv_, int talentStarRank_);
}

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Packet;
using static Constants;

/// <summary>
/// The partner requests: level up with EXP books, star rank up, summon from slices, bonding and
/// the talent tree. The client applies the result itself once the answer is OK
/// (UpPartnerLvUIControl, PartnerInformationUIControl, PartnerListUIControl,
/// SinglePartnerBondingInfoUI, TalentTreeSystem), so the server checks the request against the
/// account and answers what the client reads.
/// </summary>
public partial class VirtualServer : INetwork
{
    /// <summary>
    /// The star rank answers PartnerInformationUIControl shows: too few slices, and a partner the
    /// player does not have or that is already at the top rank.
    /// </summary>
    private const int STAR_RANK_UP_ERROR_SLICE_NOT_ENOUGH = -100301;
    private const int STAR_RANK_UP_ERROR_CANNOT = -100302;

    private const int PARTNER_STAR_RANK_MAX = 7;

    /// <summary>
    /// Feeds EXP books to a partner: every book must be held in the amount given, and the money the
    /// books cost (EXPBOOK_COST_LVn by the book's value2) must be there. The multiple is in percent:
    /// 100, 150 or 200, drawn by the weights EXPBOOK_RATE_SUCCESS, _GREATSUCCESS and _SUPERSUCCESS;
    /// UpPartnerLvUIControl gives the partner the books' exp times it.
    /// </summary>
    private IEnumerator OnAddExpByItemPacket(AddExpByItemPacket packet)
    {
        AddExpByItemPacketRes resPacket = new AddExpByItemPacketRes { multiple = 100 };
        var dataModule = TeldatiaModuleManager.dataModule;
        int cost = 0;
        if (dataModule.partnerService.GetMyPartnerByID(packet.partnerId) == null || packet.items.Count == 0)
        {
            resPacket.errorCode = (int)ErrorCodeEnum.Code.NO_SUCH_DAMO;
        }
        foreach (Pack item in packet.items)
        {
            if (resPacket.errorCode != 0)
            {
                break;
            }
            ItemData itemData = dataModule.bagService.GetItemDataById(item.itemId);
            if (itemData == null || item.amount <= 0)
            {
                resPacket.errorCode = (int)ErrorCodeEnum.Code.NO_SUCH_DAMO;
            }
            else if (GetItemAmount(item.itemId) < item.amount)
            {
                resPacket.errorCode = (int)ErrorCodeEnum.Code.DAMO_AMOUNT_NOT_ENOUGH;
            }
            else if (itemData.value2 >= 1 && itemData.value2 <= 8)
            {
                cost += Convert.ToInt32(ParameterData.Find((ParameterEnum)((int)ParameterEnum.EXPBOOK_COST_LV1 + itemData.value2 - 1))) * item.amount;
            }
        }
        if (resPacket.errorCode == 0 && cost > dataModule.playerService.Money)
        {
            resPacket.errorCode = (int)ErrorCodeEnum.Code.MONEY_NOT_ENOUGH;
        }
        if (resPacket.errorCode == 0)
        {
            CountAchievement(ACHIEVEMENT_COUNT_PARTNER_EXP, 1);
            long success = ParameterData.Find(ParameterEnum.EXPBOOK_RATE_SUCCESS), great = ParameterData.Find(ParameterEnum.EXPBOOK_RATE_GREATSUCCESS);
            long roll = UnityEngine.Random.Range(0, (int)(success + great + ParameterData.Find(ParameterEnum.EXPBOOK_RATE_SUPERSUCCESS)));
            resPacket.multiple = roll < success ? 100 : roll < success + great ? 150 : 200;
        }

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// Raises a partner one star: the slices the next rank needs must be in the bag.
    /// </summary>
    private IEnumerator OnStarRankUpPacket(StarRankUpPacket packet)
    {
        StarRankUpPacketRes resPacket = new StarRankUpPacketRes();
        var partnerService = TeldatiaModuleManager.dataModule.partnerService;
        Partner partner = partnerService.GetMyPartnerByID(packet.partnerId);
        PartnerData partnerData = partnerService.GetPartnerDataByID(packet.partnerId);
        if (partner == null || partnerData == null || partnerData.sliceItem == null || partner.starRank >= PARTNER_STAR_RANK_MAX)
        {
            resPacket.errorCode = STAR_RANK_UP_ERROR_CANNOT;
        }
        else if (GetItemAmount(partnerData.sliceItem.id) < partnerService.GetPartnerReqClipAmount(partner.starRank + 1))
        {
            resPacket.errorCode = STAR_RANK_UP_ERROR_SLICE_NOT_ENOUGH;
        }

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// The summon answers PartnerListUIControl shows: a partner the player has or that cannot be
    /// summoned, too few slices.
    /// </summary>
    private const int SUMMON_ERROR_CANNOT = -100501;
    private const int SUMMON_ERROR_SLICE_NOT_ENOUGH = -100502;

    private const int BONDING_ERROR_CANNOT = -100701;
    private const int BONDING_ERROR_MONEY_NOT_ENOUGH = -100702;

    /// <summary>
    /// The talent answers TalentTreeSystem shows, for a level (UpgradeTalentNode) and a star rank
    /// (UpgradeTalentNodeStarRank): no such talent, at the top, the partner's level too low, too
    /// few crystals or too little money.
    /// </summary>
    private const int TALENT_LV_ERROR_NO_TALENT = -250101;
    private const int TALENT_LV_ERROR_TOP = -250102;
    private const int TALENT_LV_ERROR_PARTNER_LV = -250103;
    private const int TALENT_LV_ERROR_CRYSTAL = -250104;
    private const int TALENT_STAR_ERROR_NO_TALENT = -250501;
    private const int TALENT_STAR_ERROR_TOP = -250502;
    private const int TALENT_STAR_ERROR_MONEY = -250503;

    /// <summary>
    /// Summons a partner the player does not have from the slices of the star ranks up to its first one. The
    /// partner starts at level 1 and its first star rank, with the talents that open by default;
    /// the answer carries its crystal stack. PartnerListUIControl takes the slices.
    /// </summary>
    private IEnumerator OnSummonPartnerPacket(SummonPartnerPacket packet)
    {
        SummonPartnerPacketRes resPacket = new SummonPartnerPacketRes();
        var partnerService = TeldatiaModuleManager.dataModule.partnerService;
        PartnerData partnerData = partnerService.GetPartnerDataByID(packet.partnerId);
        if (partnerData == null || partnerData.sliceItem == null || partnerService.GetMyPartnerByID(packet.partnerId) != null)
        {
            resPacket.errorCode = SUMMON_ERROR_CANNOT;
        }
        else if (GetItemAmount(partnerData.sliceItem.id) < partnerService.GetPartnerSummonSliceAmount(partnerData.id))
        {
            resPacket.errorCode = SUMMON_ERROR_SLICE_NOT_ENOUGH;
        }
        else
        {
            Partner partner = new Partner { id = partnerData.id, lv = 1, starRank = Math.Max(1, partnerData.initialRank), treasureSid = -1, holyTreasureSid = -1 };
            foreach (TalentData talent in (partnerData.talent ?? new TalentData[0]).Concat(partnerData.talentType ?? new TalentData[0]))
            {
                partner.talentTrees.Add(new TalentTree { sequence = talent.location, lv = talent.defaultOpen == 1 ? 1 : 0, starRank = 1 });
            }
            resPacket.partner = partner;
            if (partnerData.partnerCrystal != null)
            {
                resPacket.partnerCrystal = NewPack(partnerData.partnerCrystal.id, 0, new Dictionary<long, int>());
            }
        }

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// Raises a partner's bonding one section: the bonding must be one of the partner's, every
    /// partner of it owned at the level the next section asks, and its money held.
    /// SinglePartnerBondingInfoUI takes the money and raises the section.
    /// </summary>
    private IEnumerator OnUpPartnerBondingPacket(UpPartnerBondingPacket packet)
    {
        UpPartnerBondingPacketRes resPacket = new UpPartnerBondingPacketRes();
        var partnerService = TeldatiaModuleManager.dataModule.partnerService;
        Partner partner = partnerService.GetMyPartnerByID(packet.partnerId);
        BondingData next = null;
        if (partner != null && partner.detail != null)
        {
            PartnerBondingDetail detail = partner.bondingDetails.FirstOrDefault(x => x.bondingId == packet.bondingId);
            int section = detail == null ? 1 : detail.section + 1;
            next = new[] { partner.detail.bondingGroup1, partner.detail.bondingGroup2, partner.detail.bondingGroup3 }
                .Where(x => x != null).SelectMany(x => x).FirstOrDefault(x => x.group == packet.bondingId && x.sequence == section);
        }
        Func<PartnerData, int, bool> reached = (data, level) =>
        {
            Partner member = data == null ? null : partnerService.GetMyPartnerByID(data.id);
            return data == null || (member != null && member.lv >= level);
        };
        if (next == null || !reached(next.partner1, next.levelCondition1) || !reached(next.partner2, next.levelCondition2)
            || !reached(next.partner3, next.levelCondition3))
        {
            resPacket.errorCode = BONDING_ERROR_CANNOT;
        }
        else if (GetItemAmount(ItemId.MONEY) < next.bondingLevelCost)
        {
            resPacket.errorCode = BONDING_ERROR_MONEY_NOT_ENOUGH;
        }

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// Works out the talents raised by the given steps (sequence, levels or star ranks), as
    /// TalentService counts what they need: levels up to the talent's class at the partner's
    /// level, paid with the partner's crystals and then the common crystals; star ranks of open
    /// talents up to the partner's star rank, paid with money. Fills trees with the raised talents
    /// and useItem with what they take, as negative packs; answers 0 or the first fault's code
    /// (the level or the star rank answer for: no talent, at the top, partner level, cost).
    /// </summary>
    private int UpgradeTalents(Partner partner, IEnumerable<KeyValuePair<int, int>> steps, bool starRank, List<TalentTree> trees, Acquisition useItem)
    {
        int[] errors = starRank
            ? new[] { TALENT_STAR_ERROR_NO_TALENT, TALENT_STAR_ERROR_TOP, TALENT_STAR_ERROR_TOP, TALENT_STAR_ERROR_MONEY }
            : new[] { TALENT_LV_ERROR_NO_TALENT, TALENT_LV_ERROR_TOP, TALENT_LV_ERROR_PARTNER_LV, TALENT_LV_ERROR_CRYSTAL };
        ITalentService talentService = TeldatiaModuleManager.dataModule.talentService;
        int cost = 0;
        foreach (KeyValuePair<int, int> step in steps)
        {
            TalentTree tree = partner == null ? null : partner.talentTrees.FirstOrDefault(x => x.sequence == step.Key);
            TalentData data = tree == null ? null : talentService.GetTalentDataByPartnerIDAndSequence(partner.id, step.Key);
            if (data == null || step.Value <= 0 || (starRank && tree.lv <= 0))
            {
                return errors[0];
            }
            TalentTree next = CopyOf(tree);
            for (int i = 0; i < step.Value; i++)
            {
                if (starRank)
                {
                    TalentRankUpCostData costData = talentService.GetUpTalentStarRankCostData(partner.id, step.Key, next.starRank);
                    if (next.starRank >= partner.starRank || costData == null)
                    {
                        return errors[1];
                    }
                    cost += costData.coinCost;
                    next.starRank++;
                }
                else
                {
                    TalentClassUpCostData costData = talentService.GetUpTalentLvCostData(partner.id, step.Key, next.lv);
                    if (next.lv >= data.talentClass || costData == null)
                    {
                        return errors[1];
                    }
                    if (partner.lv < talentService.GetUpTalentLvRequestPartnerLv(partner.id, step.Key, next.lv))
                    {
                        return errors[2];
                    }
                    cost += costData.costPoint;
                    next.lv++;
                }
            }
            trees.Add(next);
        }

        Dictionary<long, int> packIds = new Dictionary<long, int>();
        if (starRank)
        {
            if (GetItemAmount(ItemId.MONEY) < cost)
            {
                return errors[3];
            }
            useItem.packs.Add(NewPack(ItemId.MONEY, -cost, packIds));
            return 0;
        }
        long own = partner.detail.partnerCrystal == null ? 0 : partner.detail.partnerCrystal.id;
        int ownUsed = own == 0 ? 0 : Math.Min(cost, GetItemAmount(own));
        long common = ParameterData.Find(ParameterEnum.TICKET_ID_GENERIC_CRYSTAL);
        if (ownUsed + GetItemAmount(common) < cost)
        {
            return errors[3];
        }
        if (ownUsed > 0)
        {
            useItem.packs.Add(NewPack(own, -ownUsed, packIds));
        }
        if (cost > ownUsed)
        {
            useItem.packs.Add(NewPack(common, ownUsed - cost, packIds));
        }
        return 0;
    }

    private IEnumerator OnUpgradeTalentNodePacket(UpgradeTalentNodePacket packet)
    {
        UpgradeTalentNodePacketRes resPacket = new UpgradeTalentNodePacketRes { useItem = new Acquisition() };
        List<TalentTree> trees = new List<TalentTree>();
        resPacket.errorCode = UpgradeTalents(TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerByID(packet.partnerId),
            new[] { new KeyValuePair<int, int>(packet.sequenceId, packet.upgradeLvs) }, false, trees, resPacket.useItem);
        resPacket.talentTree = trees.FirstOrDefault();
        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    private IEnumerator OnUpgradeTalentNodeStarRankPacket(UpgradeTalentNodeStarRankPacket packet)
    {
        UpgradeTalentNodeStarRankPacketRes resPacket = new UpgradeTalentNodeStarRankPacketRes { useItem = new Acquisition() };
        List<TalentTree> trees = new List<TalentTree>();
        resPacket.errorCode = UpgradeTalents(TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerByID(packet.partnerId),
            new[] { new KeyValuePair<int, int>(packet.sequenceId, packet.upgradeStarRanks) }, true, trees, resPacket.useItem);
        resPacket.talentTree = trees.FirstOrDefault();
        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// Opens every closed talent sent (level 0 to 1).
    /// </summary>
    private IEnumerator OnOneTouchOpenTalentNodePacket(OneTouchOpenTalentNodePacket packet)
    {
        OneTouchOpenTalentNodePacketRes resPacket = new OneTouchOpenTalentNodePacketRes { useItem = new Acquisition() };
        Partner partner = TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerByID(packet.partnerId);
        if (partner == null || packet.sequenceId.Any(x => partner.talentTrees.Any(t => t.sequence == x && t.lv > 0)))
        {
            resPacket.errorCode = TALENT_LV_ERROR_NO_TALENT;
        }
        else
        {
            resPacket.errorCode = UpgradeTalents(partner, packet.sequenceId.Distinct().Select(x => new KeyValuePair<int, int>(x, 1)), false, resPacket.talentTrees, resPacket.useItem);
        }
        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// Raises every talent sent one level.
    /// </summary>
    private IEnumerator OnOneTouchUpgradeTalentNodePacket(OneTouchUpgradeTalentNodePacket packet)
    {
        OneTouchUpgradeTalentNodePacketRes resPacket = new OneTouchUpgradeTalentNodePacketRes { useItem = new Acquisition() };
        resPacket.errorCode = UpgradeTalents(TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerByID(packet.partnerId),
            packet.sequenceId.Distinct().Select(x => new KeyValuePair<int, int>(x, 1)), false, resPacket.talentTrees, resPacket.useItem);
        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// Raises every talent sent one star.
    /// </summary>
    private IEnumerator OnOneTouchUpgradeTalentNodeStarRankPacket(OneTouchUpgradeTalentNodeStarRankPacket packet)
    {
        OneTouchUpgradeTalentNodeStarRankPacketRes resPacket = new OneTouchUpgradeTalentNodeStarRankPacketRes { useItem = new Acquisition() };
        resPacket.errorCode = UpgradeTalents(TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerByID(packet.partnerId),
            packet.sequenceId.Distinct().Select(x => new KeyValuePair<int, int>(x, 1)), true, resPacket.talentTrees, resPacket.useItem);
        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }
}

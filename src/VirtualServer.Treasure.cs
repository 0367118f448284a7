using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Packet;
using static Constants;

/// <summary>
/// Putting a treasure on a partner, moving it from another partner, or taking it off
/// (ChangeTreasurePacket). The client moves the treasure itself once the answer is OK
/// (TreasureSystem, SelectPartnerForTreasureWindow); the server checks the request.
/// Refining a treasure's attributes and locking one (TreasureRefineWindow), combining a treasure
/// from its slices (TreasureCompositeUI) and giving a partner a holy treasure (HolyTreasureSystem):
/// the windows take the costs and apply the answer themselves.
/// </summary>
public partial class VirtualServer : INetwork
{
    /// <summary>
    /// A treasure the player owns goes to one of the player's partners; a treasure exclusive to a
    /// job goes only to a partner of that job.
    /// </summary>
    private IEnumerator OnChangeTreasurePacket(ChangeTreasurePacket packet)
    {
        ChangeTreasurePacketRes resPacket = new ChangeTreasurePacketRes();
        var dataModule = TeldatiaModuleManager.dataModule;
        Partner partner = dataModule.partnerService.GetMyPartnerByID(packet.partnerId);
        Treasure treasure = dataModule.treasureService.GetMyTreasure(packet.treasureSid);
        TreasureData treasureData = treasure == null ? null : dataModule.treasureService.GetTreasureData(treasure.treasureId);
        if (partner == null || treasure == null)
        {
            resPacket.errorCode = ErrorCode.Partner_NoHaveTreasureSId;
        }
        else if (treasureData != null && treasureData.exclusivePartner != null && partner.detail != null
            && treasureData.exclusivePartner.jobType.id != partner.detail.jobType.id)
        {
            resPacket.errorCode = ErrorCode.Partner_SameTreasureExclusive;
        }

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// The answers the treasure windows show.
    /// </summary>
    private const int REFINE_ERROR_NO_TREASURE = -270501;
    private const int REFINE_ERROR_ALL_LOCKED = -270502;
    private const int REFINE_ERROR_SLICE = -270503;
    private const int REFINE_ERROR_DIAMOND = -270504;
    private const int REFINE_LOCK_ERROR_NO_TREASURE = -270701;
    private const int REFINE_LOCK_ERROR_NO_ATTRIBUTE = -270702;
    private const int MIX_TREASURE_ERROR_SLICE = -270101;
    private const int CHANGE_HOLY_TREASURE_ERROR = -270901;

    /// <summary>
    /// A refine paid with the treasure's slices (type 0) or with diamonds (type 1).
    /// </summary>
    private const int REFINE_TYPE_DIAMOND = 1;

    /// <summary>
    /// Refines every unlocked attribute of a treasure: each gets an attribute of RandomAbilityData
    /// within the treasure's temper level, drawn by the row's weight for the cost paid. The cost is
    /// the treasure's refine cost times TEMPER_LOCK_COST_RATE percent for each locked attribute,
    /// as TreasureRefineWindow counts it.
    /// </summary>
    private IEnumerator OnRefineTreasurePacket(RefineTreasurePacket packet)
    {
        RefineTreasurePacketRes resPacket = new RefineTreasurePacketRes();
        var treasureService = TeldatiaModuleManager.dataModule.treasureService;
        Treasure treasure = treasureService.GetMyTreasure(packet.treasureSid);
        TreasureData treasureData = treasure == null ? null : treasureService.GetTreasureData(treasure.treasureId);
        bool diamond = packet.type == REFINE_TYPE_DIAMOND;
        if (treasureData == null)
        {
            resPacket.errorCode = REFINE_ERROR_NO_TREASURE;
        }
        else if (treasure.treasureAbilities.All(x => x.isLock == 1))
        {
            resPacket.errorCode = REFINE_ERROR_ALL_LOCKED;
        }
        else
        {
            float factor = 1f;
            foreach (TreasureAbilityDetail ability in treasure.treasureAbilities.Where(x => x.abilityType >= 0 && x.isLock == 1))
            {
                factor *= Convert.ToSingle(ParameterData.Find(ParameterEnum.TEMPER_LOCK_COST_RATE)) / 100;
            }
            int cost = Convert.ToInt32((diamond ? treasureData.temperDiamondCost : treasureData.temperSliceItemAmount) * factor);
            if (diamond && GetItemAmount(ItemId.SHOP_COIN) < cost)
            {
                resPacket.errorCode = REFINE_ERROR_DIAMOND;
            }
            else if (!diamond && (treasureData.sliceItem == null || GetItemAmount(treasureData.sliceItem.id) < cost))
            {
                resPacket.errorCode = REFINE_ERROR_SLICE;
            }
            else
            {
                RandomAbilityData[] rows = (TeldatiaModuleManager.dataModule.LoadSourceData<RandomAbilityData>() ?? new RandomAbilityData[0])
                    .Where(x => x.level <= treasureData.temperLevelLimt && (diamond ? x.temperDiamondPr : x.temperSliceItemPr) > 0).ToArray();
                foreach (TreasureAbilityDetail ability in treasure.treasureAbilities)
                {
                    resPacket.abilities.Add(ability.isLock == 1 ? CopyOf(ability) : NewTreasureAbility(ability.index, rows, diamond));
                }
            }
        }

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// An attribute drawn from the rows by their weight for the cost paid; an empty attribute
    /// (type -1) when there is no row.
    /// </summary>
    private static TreasureAbilityDetail NewTreasureAbility(int index, RandomAbilityData[] rows, bool diamond)
    {
        TreasureAbilityDetail ability = new TreasureAbilityDetail { index = index, abilityType = -1 };
        int roll = UnityEngine.Random.Range(0, rows.Sum(x => diamond ? x.temperDiamondPr : x.temperSliceItemPr));
        foreach (RandomAbilityData row in rows)
        {
            roll -= diamond ? row.temperDiamondPr : row.temperSliceItemPr;
            if (roll < 0)
            {
                string[] types = row.abilityType.Split(',');
                ability.abilityType = Convert.ToInt32(types[UnityEngine.Random.Range(0, types.Length)]);
                int[] values = { row.physicalAtk, row.magicAtk, row.physicalDef, row.magicDef, row.cri, row.atkSpeed,
                    row.hit, row.dodge, row.hp, row.sp, row.moveSpeed, row.resistant };
                ability.abilityValue = ability.abilityType >= 1 && ability.abilityType <= values.Length ? values[ability.abilityType - 1] : 0;
                ability.abilityLevel = row.level;
                break;
            }
        }
        return ability;
    }

    /// <summary>
    /// Locks or unlocks one attribute a treasure has; the window flips the lock itself.
    /// </summary>
    private IEnumerator OnToggleRefineAttributeLockStatePacket(ToggleRefineAttributeLockStatePacket packet)
    {
        ToggleRefineAttributeLockStatePacketRes resPacket = new ToggleRefineAttributeLockStatePacketRes();
        Treasure treasure = TeldatiaModuleManager.dataModule.treasureService.GetMyTreasure(packet.treasureSid);
        if (treasure == null)
        {
            resPacket.errorCode = REFINE_LOCK_ERROR_NO_TREASURE;
        }
        else if (!treasure.treasureAbilities.Any(x => x.index == packet.attributeIndex && x.abilityType >= 0))
        {
            resPacket.errorCode = REFINE_LOCK_ERROR_NO_ATTRIBUTE;
        }

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// Combines a treasure from the slices its row asks for. The new treasure has the star rank of
    /// its item and as many attributes as TreasureRefineData gives that rank, numbered from 1 as the
    /// treasure's page reads them (TreasureInfoWindowBase.UpdateAbility), drawn as a refine with
    /// slices draws them (TreasureRefineWindow shows an empty one as closed); the window takes the
    /// slices.
    /// </summary>
    private IEnumerator OnMixTreasurePacket(MixTreasurePacket packet)
    {
        MixTreasurePacketRes resPacket = new MixTreasurePacketRes();
        var treasureService = TeldatiaModuleManager.dataModule.treasureService;
        TreasureData treasureData = treasureService.GetTreasureData(packet.treasureId);
        if (treasureData == null || treasureData.sliceItem == null || GetItemAmount(treasureData.sliceItem.id) < treasureData.compositeSliceItemAmount)
        {
            resPacket.errorCode = MIX_TREASURE_ERROR_SLICE;
        }
        else
        {
            int starRank = treasureData.itemId == null ? 1 : Math.Max(1, treasureData.itemId.rank);
            resPacket.treasure = new Treasure
            {
                id = treasureService.Treasures.Count == 0 ? 1 : treasureService.Treasures.Max(x => x.id) + 1,
                treasureId = treasureData.id,
                starRank = starRank
            };
            TreasureRefineData refineData = (TeldatiaModuleManager.dataModule.LoadSourceData<TreasureRefineData>() ?? new TreasureRefineData[0])
                .FirstOrDefault(x => x.rank == starRank);
            RandomAbilityData[] rows = (TeldatiaModuleManager.dataModule.LoadSourceData<RandomAbilityData>() ?? new RandomAbilityData[0])
                .Where(x => x.level <= treasureData.temperLevelLimt && x.temperSliceItemPr > 0).ToArray();
            for (int i = 0; refineData != null && i < refineData.value; i++)
            {
                resPacket.treasure.treasureAbilities.Add(NewTreasureAbility(i + 1, rows, false));
            }
        }

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// Gives one of the player's partners a holy treasure the player owns; the one another partner
    /// held moves over, as HolyTreasureSystem moves it.
    /// </summary>
    private IEnumerator OnChangeHolyTreasurePacket(ChangeHolyTreasurePacket packet)
    {
        ChangeHolyTreasurePacketRes resPacket = new ChangeHolyTreasurePacketRes();
        var dataModule = TeldatiaModuleManager.dataModule;
        if (dataModule.partnerService.GetMyPartnerByID(packet.partnerId) == null
            || dataModule.holyTreasureService.GetMyHolyTreasureByID(packet.holyTreasureSid) == null)
        {
            resPacket.errorCode = CHANGE_HOLY_TREASURE_ERROR;
        }

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }
}

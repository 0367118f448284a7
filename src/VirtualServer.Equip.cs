using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Packet;
using static Constants;

/// <summary>
/// Putting equipment on a partner and taking it off (ChangeEquipmentPacket). The client moves the
/// equipment between the partner's slots itself once the answer is OK (SelectEquipForPartnerWindow,
/// SelectPartnerForEquipWindow, EquipFunctionInfoBase); the server checks the request and answers
/// the forge level the equipment ends with and the piece the change used up.
/// The equipment windows' other requests: forge, identify, evolve, punch a hole, inlay and remove a
/// gem, and make equipment from its slices. Each window takes the costs it shows and changes the
/// equipment itself once the answer is OK, so the server checks them against the account.
/// </summary>
public partial class VirtualServer : INetwork
{
    /// <summary>
    /// The change-equipment answers the equipment windows show: no such partner, no such
    /// equipment, equipment another partner wears, too few undress tickets.
    /// </summary>
    private const int CHANGE_EQUIPMENT_ERROR_NO_PARTNER = -200501;
    private const int CHANGE_EQUIPMENT_ERROR_NO_EQUIPMENT = -200502;
    private const int CHANGE_EQUIPMENT_ERROR_WORN = -200503;
    private const int CHANGE_EQUIPMENT_ERROR_NO_TICKET = -200504;

    /// <summary>
    /// Equipment the partner wears comes off for undress tickets (one a star rank). Unworn
    /// equipment goes on; the piece the partner wore in the same part is used up and its forge
    /// levels above the new one's pass to the new one while the forging level stays within the
    /// player's level (as EquipService.CheckCanInherit counts them).
    /// </summary>
    private IEnumerator OnChangeEquipmentPacket(ChangeEquipmentPacket packet)
    {
        ChangeEquipmentPacketRes resPacket = new ChangeEquipmentPacketRes();
        var dataModule = TeldatiaModuleManager.dataModule;
        IEquipService equipService = dataModule.equipService;
        Partner partner = dataModule.partnerService.GetMyPartnerByID(packet.partnerId);
        Equipment equipment = equipService.GetMyEquipment(packet.equipmentSid);
        Partner user = equipment == null ? null : equipService.GetEquipmentUser(equipment.sid);
        if (partner == null)
        {
            resPacket.errorCode = CHANGE_EQUIPMENT_ERROR_NO_PARTNER;
        }
        else if (equipment == null)
        {
            resPacket.errorCode = CHANGE_EQUIPMENT_ERROR_NO_EQUIPMENT;
        }
        else if (user != null && user.id != partner.id)
        {
            resPacket.errorCode = CHANGE_EQUIPMENT_ERROR_WORN;
        }
        else if (user != null)
        {
            if (GetItemAmount(ParameterData.Find(ParameterEnum.TICKET_ID_UNDRESS)) < equipment.starRank)
            {
                resPacket.errorCode = CHANGE_EQUIPMENT_ERROR_NO_TICKET;
            }
            else
            {
                resPacket.equipment = CopyOf(equipment);
            }
        }
        else
        {
            resPacket.equipment = CopyOf(equipment);
            Equipment old = partner.equipmentSids.Select(x => equipService.GetMyEquipment(x))
                .FirstOrDefault(x => x != null && x.detail != null && equipment.detail != null && x.detail.equipPart == equipment.detail.equipPart);
            if (old != null)
            {
                int playerLv = dataModule.playerService.Level;
                int inherit = equipService.GetEquipInheritForgeLv(old, equipment);
                for (int i = 0; i < inherit && equipService.GetEquipDataForgingLevel(equipment.detail, resPacket.equipment.forgeLv + 1) <= playerLv; i++)
                {
                    resPacket.equipment.forgeLv++;
                }
                resPacket.deleteEquipmentSid = old.sid;
            }
        }

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// The answers the equipment windows show (EquipForgeWindow, PartnerEquipIdentifyWindow,
    /// EquipEvolveWindow, SingleEquipHoleController, SelectInlaidGemWindow, CompositeEquipInfo).
    /// A forge answers 1 when it succeeds and 0 when it fails.
    /// </summary>
    private const int FORGE_SUCCESS = 1;
    private const int FORGE_ERROR_MAX = -200101;
    private const int FORGE_ERROR_MATERIAL = -200103;
    private const int FORGE_ERROR_COST = -200104;
    private const int FORGE_ERROR_PROBABILITY = -200105;
    private const int FORGE_ERROR_NO_EQUIPMENT = -200106;
    private const int EVOLVE_ERROR_NO_EQUIPMENT = -200301;
    private const int EVOLVE_ERROR_MAX = -200302;
    private const int EVOLVE_ERROR_MATERIAL = -200303;
    private const int EVOLVE_ERROR_MONEY = -200304;
    private const int MIX_EQUIPMENT_ERROR_NO_EQUIPMENT = -200701;
    private const int MIX_EQUIPMENT_ERROR_SLICE = -200702;
    private const int PUNCH_ERROR_NO_EQUIPMENT = -200901;
    private const int PUNCH_ERROR_HOLE = -200902;
    private const int PUNCH_ERROR_HAMMER = -200903;
    private const int INLAID_ERROR_NO_EQUIPMENT = -201101;
    private const int INLAID_ERROR_HOLE = -201102;
    private const int INLAID_ERROR_GEM = -201103;
    private const int IDENTIFY_ERROR_NO_EQUIPMENT = -201301;
    private const int IDENTIFY_ERROR_IDENTIFIED = -201302;
    private const int IDENTIFY_ERROR_TICKET = -201303;
    private const int REMOVE_GEM_ERROR = -201701;

    /// <summary>
    /// Whether the bag holds every material of a forge or evolve row in its amount.
    /// </summary>
    private static bool HasMaterials(params KeyValuePair<ItemData, int>[] materials)
    {
        return materials.All(x => x.Key == null || GetItemAmount(x.Key.id) >= x.Value);
    }

    /// <summary>
    /// Forges the next level of an equipment (EquipForgeWindow): the materials, money and the
    /// clovers of the chance bought must be held; the forge succeeds at the row's rate plus the
    /// clovers' percent, and fails otherwise, the costs being taken either way.
    /// </summary>
    private IEnumerator OnForgeEquipmentPacket(ForgeEquipmentPacket packet)
    {
        ForgeEquipmentPacketRes resPacket = new ForgeEquipmentPacketRes();
        IEquipService equipService = TeldatiaModuleManager.dataModule.equipService;
        Equipment equipment = equipService.GetMyEquipment(packet.equipmentSid);
        ForgingData forgingData = equipService.GetNextEquipForgeData(equipment);
        CloverCostData[] clovers = TeldatiaModuleManager.dataModule.LoadSourceData<CloverCostData>() ?? new CloverCostData[0];
        CloverCostData[] used = clovers.Where(x => x.times <= packet.probabilityUpTimes).ToArray();
        if (equipment == null || equipment.detail == null)
        {
            resPacket.errorCode = FORGE_ERROR_NO_EQUIPMENT;
        }
        else if (forgingData == null || equipService.GetEquipDataForgingLevel(equipment.detail, equipment.forgeLv + 1) > equipment.detail.forgingLevelMax)
        {
            resPacket.errorCode = FORGE_ERROR_MAX;
        }
        else if (packet.probabilityUpTimes < 0)
        {
            resPacket.errorCode = FORGE_ERROR_PROBABILITY;
        }
        else if (!HasMaterials(new KeyValuePair<ItemData, int>(forgingData.forgingMaterials1, forgingData.forgingAmount1),
            new KeyValuePair<ItemData, int>(forgingData.forgingMaterials2, forgingData.forgingAmount2),
            new KeyValuePair<ItemData, int>(forgingData.forgingMaterials3, forgingData.forgingAmount3)))
        {
            resPacket.errorCode = FORGE_ERROR_MATERIAL;
        }
        else if (GetItemAmount(ItemId.MONEY) < forgingData.forgingCost || GetItemAmount(ItemId.CLOVER) < used.Sum(x => x.cost))
        {
            resPacket.errorCode = FORGE_ERROR_COST;
        }
        else
        {
            int rate = forgingData.forgingSuccessRate + used.Sum(x => x.additionalPercent);
            resPacket.errorCode = UnityEngine.Random.Range(0, 100) < rate ? FORGE_SUCCESS : 0;
        }

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// Identifies an unidentified equipment with a general or an advanced identification ticket
    /// (PartnerEquipIdentifyWindow); the answer carries the identified equipment. Each of its
    /// holes that is not punched yet may come with a gem: a GemAbilityData row drawn by its percent
    /// for the ticket (normalIdentifyPr, identifyPr); a hole that draws none stays to be punched.
    /// The answer keeps the holes it had.
    /// </summary>
    private IEnumerator OnIdentifyEquipmentPacket(IdentifyEquipmentPacket packet)
    {
        IdentifyEquipmentPacketRes resPacket = new IdentifyEquipmentPacketRes();
        Equipment equipment = TeldatiaModuleManager.dataModule.equipService.GetMyEquipment(packet.equipmentSid);
        bool advanced = packet.identificationType == IdentifyEquipmentPacket.IdentificationType.ADVANCED;
        ParameterEnum ticket = advanced ? ParameterEnum.TICKET_ID_ADVANCED_IDENTIFICATION : ParameterEnum.TICKET_ID_GENERAL_IDENTIFICATION;
        if (equipment == null)
        {
            resPacket.errorCode = IDENTIFY_ERROR_NO_EQUIPMENT;
        }
        else if (equipment.IsIdentify())
        {
            resPacket.errorCode = IDENTIFY_ERROR_IDENTIFIED;
        }
        else if (GetItemAmount(ParameterData.Find(ticket)) < 1)
        {
            resPacket.errorCode = IDENTIFY_ERROR_TICKET;
        }
        else
        {
            resPacket.equipment = CopyOf(equipment);
            resPacket.equipment.isIdentify = 1;
            GemAbilityData[] gems = TeldatiaModuleManager.dataModule.LoadSourceData<GemAbilityData>() ?? new GemAbilityData[0];
            for (int i = 0; equipment.detail != null && i < equipment.detail.embeddedAmount; i++)
            {
                int roll = UnityEngine.Random.Range(0, 100);
                GemAbilityData gem = gems.FirstOrDefault(x => (roll -= advanced ? x.identifyPr : x.normalIdentifyPr) < 0);
                if (gem != null && !equipment.holes.Any(x => x.holeIndex == i))
                {
                    resPacket.equipment.holes.Add(new EquipmentHole { holeIndex = i, gemAbilityId = gem.id });
                }
            }
        }

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// Raises an equipment one star (EquipEvolveWindow): below its top rank, with the evolve
    /// material and the money of its present rank held.
    /// </summary>
    private IEnumerator OnEquipmentEvolvePacket(EquipmentEvolvePacket packet)
    {
        EquipmentEvolvePacketRes resPacket = new EquipmentEvolvePacketRes();
        IEquipService equipService = TeldatiaModuleManager.dataModule.equipService;
        Equipment equipment = equipService.GetMyEquipment(packet.equipmentSid);
        if (equipment == null || equipment.detail == null)
        {
            resPacket.errorCode = EVOLVE_ERROR_NO_EQUIPMENT;
        }
        else if (equipment.starRank >= equipment.detail.rankMax)
        {
            resPacket.errorCode = EVOLVE_ERROR_MAX;
        }
        else if (equipment.detail.evolveId != null && GetItemAmount(equipment.detail.evolveId.id) < equipService.GetEquipEvolveMaterialCost(equipment.starRank))
        {
            resPacket.errorCode = EVOLVE_ERROR_MATERIAL;
        }
        else if (equipment.detail.evolveId != null && GetItemAmount(ItemId.MONEY) < equipService.GetEquipEvolveMoneyCost(equipment.starRank))
        {
            resPacket.errorCode = EVOLVE_ERROR_MONEY;
        }

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// Punches one of an identified equipment's holes (SingleEquipHoleController) with the lowest
    /// hammer that fits its rarity.
    /// </summary>
    private IEnumerator OnPunchEquipmentPacket(PunchEquipmentPacket packet)
    {
        PunchEquipmentPacketRes resPacket = new PunchEquipmentPacketRes();
        IEquipService equipService = TeldatiaModuleManager.dataModule.equipService;
        Equipment equipment = equipService.GetMyEquipment(packet.equipmentSid);
        if (equipment == null || equipment.detail == null)
        {
            resPacket.errorCode = PUNCH_ERROR_NO_EQUIPMENT;
        }
        else if (packet.holeIndex < 0 || packet.holeIndex >= equipment.detail.embeddedAmount || equipment.holes.Any(x => x.holeIndex == packet.holeIndex))
        {
            resPacket.errorCode = PUNCH_ERROR_HOLE;
        }
        else if (GetItemAmount(equipService.GetLowestHammer(equipment.equipId)) < 1)
        {
            resPacket.errorCode = PUNCH_ERROR_HAMMER;
        }

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// Inlays a gem the player holds into an empty punched hole (SelectInlaidGemWindow).
    /// </summary>
    private IEnumerator OnInlaidGemPacket(InlaidGemPacket packet)
    {
        InlaidGemPacketRes resPacket = new InlaidGemPacketRes();
        var dataModule = TeldatiaModuleManager.dataModule;
        Equipment equipment = dataModule.equipService.GetMyEquipment(packet.equipmentSid);
        EquipmentHole hole = equipment == null ? null : equipment.holes.FirstOrDefault(x => x.holeIndex == packet.holeIndex);
        ItemData gem = dataModule.bagService.GetItemDataById(packet.gemItemId);
        if (equipment == null)
        {
            resPacket.errorCode = INLAID_ERROR_NO_EQUIPMENT;
        }
        else if (hole == null || hole.gemAbilityId != 0)
        {
            resPacket.errorCode = INLAID_ERROR_HOLE;
        }
        else if (gem == null || gem.type != (int)Constants.ItemType.GEM || GetItemAmount(gem.id) < 1)
        {
            resPacket.errorCode = INLAID_ERROR_GEM;
        }

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// Takes the gem out of a hole (SingleEquipHoleController); the gem is destroyed with it.
    /// </summary>
    private IEnumerator OnRemoveGemPacket(RemoveGemPacket packet)
    {
        RemoveGemPacketRes resPacket = new RemoveGemPacketRes();
        Equipment equipment = TeldatiaModuleManager.dataModule.equipService.GetMyEquipment(packet.equipmentSid);
        EquipmentHole hole = equipment == null ? null : equipment.holes.FirstOrDefault(x => x.holeIndex == packet.holeIndex);
        if (hole == null || hole.gemAbilityId == 0)
        {
            resPacket.errorCode = REMOVE_GEM_ERROR;
        }

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// Makes an equipment from its slices (CompositeEquipInfo): the slices it costs must be held;
    /// the answer carries the new equipment.
    /// </summary>
    private IEnumerator OnMixEquipmentPacket(MixEquipmentPacket packet)
    {
        MixEquipmentPacketRes resPacket = new MixEquipmentPacketRes();
        IEquipService equipService = TeldatiaModuleManager.dataModule.equipService;
        ItemData equipData = equipService.GetEquipData(packet.equipmentId);
        if (equipData == null || equipData.type != (int)Constants.ItemType.EQUIPMENT || equipData.sliceItem == null)
        {
            resPacket.errorCode = MIX_EQUIPMENT_ERROR_NO_EQUIPMENT;
        }
        else if (GetItemAmount(equipData.sliceItem.id) < equipService.GetEquipEvolveMaterialCost(0))
        {
            resPacket.errorCode = MIX_EQUIPMENT_ERROR_SLICE;
        }
        else
        {
            resPacket.equipment = NewEquipment(equipData.id, new Equipment[0]);
        }

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }
}

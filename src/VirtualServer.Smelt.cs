using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Packet;
using static Constants;

/// <summary>
/// The forge workshop: the gem synthesis (SmeltGemManager.GemSynthesis, the bag's gem button): the
/// gem sent takes one of itself and its forging recipe's materials (ItemData.forgingId, ForgingData),
/// and gives its next gem (forgingEquip), as GemUpWindow shows them; the mix of EXP items and evolve
/// crystals (CompositeItemWindow) and the decomposition of equipment into slices
/// (SmeltEquipDecompositeController, EquipDecompositeController).
/// </summary>
public partial class VirtualServer : INetwork
{
    private const int SMELT_ERROR_NO_RECIPE = -191101;
    private const int SMELT_ERROR_NOT_ENOUGH = -191102;

    private IEnumerator OnSynthesisGemPacket(SynthesisGemPacket packet)
    {
        SynthesisGemPacketRes resPacket = new SynthesisGemPacketRes();
        long gemId = packet.originGem == null ? 0 : packet.originGem.itemId;
        int times = packet.originGem == null ? 0 : packet.originGem.amount;
        ItemData gem = TeldatiaModuleManager.dataModule.bagService.GetItemDataById(gemId);
        ForgingData recipe = gem == null || gem.forgingEquip == null ? null : gem.forgingId;

        // What the synthesis takes, by item: the gem itself once a time besides the materials.
        Dictionary<long, int> need = new Dictionary<long, int>();
        if (recipe != null && times > 0)
        {
            need[gemId] = times;
            foreach (ItemAmount material in gem.IsGemMaterialToItemAmount())
            {
                need[material.itemId] = (need.ContainsKey(material.itemId) ? need[material.itemId] : 0) + material.amount * times;
            }
        }

        if (recipe == null || times <= 0)
        {
            resPacket.errorCode = SMELT_ERROR_NO_RECIPE;
        }
        else if (need.Any(x => GetItemAmount(x.Key) < x.Value))
        {
            resPacket.errorCode = SMELT_ERROR_NOT_ENOUGH;
        }
        else
        {
            resPacket.errorCode = 0;
            // The client adds these packs to its bag: the materials as negative amounts, the product as a positive one.
            Dictionary<long, int> packIds = new Dictionary<long, int>();
            foreach (var item in need)
            {
                resPacket.evoGem.Add(NewPack(item.Key, -item.Value, packIds));
            }
            resPacket.evoGem.Add(NewPack(gem.forgingEquip.id, times, packIds));
        }
        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// The answer the decomposition controllers show for equipment that cannot be broken down.
    /// </summary>
    private const int DECOMPOSE_ERROR_CANNOT = -201501;

    /// <summary>
    /// Adds what a recipe takes for the given number of times, by item, to need.
    /// </summary>
    private static void AddRecipeMaterials(Dictionary<long, int> need, CompositeData recipe, int times)
    {
        foreach (var material in new[] { new { item = recipe.material1, amount = recipe.amount1 },
            new { item = recipe.material2, amount = recipe.amount2 }, new { item = recipe.material3, amount = recipe.amount3 } })
        {
            if (material.item != null && material.amount > 0)
            {
                int amount;
                need.TryGetValue(material.item.id, out amount);
                need[material.item.id] = amount + material.amount * times;
            }
        }
    }

    /// <summary>
    /// Makes an EXP item or an evolve crystal amount times by its open recipe of the type sent: the
    /// materials and money must be held. CompositeItemWindow takes the materials and the money
    /// itself once the answer is OK, and adds the product pack the answer carries.
    /// </summary>
    private IEnumerator OnMixPacket(MixPacket packet)
    {
        MixPacketRes resPacket = new MixPacketRes { type = packet.type };
        long productId = packet.item == null ? 0 : packet.item.itemId;
        int times = packet.item == null ? 0 : packet.item.amount;
        CompositeData recipe = TeldatiaModuleManager.dataModule.smeltService.GetCompositeDatasByItemId(productId)
            .FirstOrDefault(x => x.productType == packet.type);
        Dictionary<long, int> need = new Dictionary<long, int>();
        if (recipe != null && times > 0)
        {
            AddRecipeMaterials(need, recipe, times);
        }

        if (recipe == null || times <= 0)
        {
            resPacket.errorCode = SMELT_ERROR_NO_RECIPE;
        }
        else if (need.Any(x => GetItemAmount(x.Key) < x.Value) || GetItemAmount(ItemId.MONEY) < recipe.costCoin * times)
        {
            resPacket.errorCode = SMELT_ERROR_NOT_ENOUGH;
        }
        else
        {
            resPacket.item = NewPack(productId, Math.Max(1, recipe.productAmount) * times, new Dictionary<long, int>());
        }
        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// Breaks down unworn equipment the player owns: each piece gives its slice item, as many as
    /// its star rank returns (EquipService.GetEquipDecompositeReward). The controllers remove the
    /// equipment themselves and add the slices the answer carries.
    /// </summary>
    private IEnumerator OnDecomposeEquipmentPacket(DecomposeEquipmentPacket packet)
    {
        DecomposeEquipmentPacketRes resPacket = new DecomposeEquipmentPacketRes { items = new Acquisition() };
        IEquipService equipService = TeldatiaModuleManager.dataModule.equipService;
        List<Equipment> equipments = packet.equipmentSid.Distinct().Select(x => equipService.GetMyEquipment(x)).ToList();
        if (equipments.Count == 0 || equipments.Any(x => x == null || x.detail == null || equipService.GetEquipmentUser(x.sid) != null))
        {
            resPacket.errorCode = DECOMPOSE_ERROR_CANNOT;
        }
        else
        {
            Dictionary<long, int> slices = new Dictionary<long, int>();
            foreach (Equipment equipment in equipments.Where(x => x.detail.sliceItem != null))
            {
                int amount;
                slices.TryGetValue(equipment.detail.sliceItem.id, out amount);
                slices[equipment.detail.sliceItem.id] = amount + equipService.GetEquipDecompositeReward(equipment.starRank);
            }
            resPacket.items = NewAcquisition(slices, new Dictionary<long, int>());
        }
        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }
}

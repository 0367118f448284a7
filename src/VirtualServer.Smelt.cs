using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Packet;
using static Constants;

/// <summary>
/// The forge workshop's gem synthesis (SmeltGemManager.GemSynthesis): an open gem recipe of
/// CompositeData whose first material is the gem sent takes that gem, the recipe's materials and
/// its silver and diamond costs, and gives the recipe's product.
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
        CompositeData recipe = TeldatiaModuleManager.dataModule.LoadSourceData<CompositeData>().FirstOrDefault(x =>
            x.productType == (int)ProductType.GEM && x.open == 1 && x.product != null
            && x.material1 != null && x.material1.id == gemId);

        // What the synthesis takes, by item: the gem itself once a time besides the materials.
        Dictionary<long, int> need = new Dictionary<long, int>();
        if (recipe != null && times > 0)
        {
            need[gemId] = times;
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

        if (recipe == null || times <= 0)
        {
            resPacket.errorCode = SMELT_ERROR_NO_RECIPE;
        }
        else if (need.Any(x => GetItemAmount(x.Key) < x.Value)
            || GetItemAmount(ItemId.MONEY) < recipe.costCoin * times
            || GetItemAmount(ItemId.SHOP_COIN) < recipe.costECoin * times)
        {
            resPacket.errorCode = SMELT_ERROR_NOT_ENOUGH;
        }
        else
        {
            resPacket.errorCode = 0;
            PayFromBag(ItemId.MONEY, recipe.costCoin * times);
            PayFromBag(ItemId.SHOP_COIN, recipe.costECoin * times);
            // The client adds these packs to its bag: the materials as negative amounts, the product as a positive one.
            Dictionary<long, int> packIds = new Dictionary<long, int>();
            foreach (var item in need)
            {
                resPacket.evoGem.Add(NewPack(item.Key, -item.Value, packIds));
            }
            resPacket.evoGem.Add(NewPack(recipe.product.id, Math.Max(1, recipe.productAmount) * times, packIds));
        }
        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }
}

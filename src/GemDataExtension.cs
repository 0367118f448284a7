using System.Collections.Generic;
using System.Linq;
using System.Text;
using Packet;

/// <summary>
/// Gem synthesis read from the gems' forging recipes (ItemData.forgingId, ForgingData, as the bag's
/// GemUpWindow reads them): a gem is made from the gem one level below (its "evolution ago", whose
/// forgingEquip it is) plus that gem's forging materials. These helpers are called on the lower gem
/// (or its pack) to ask what evolving it needs and whether the bag holds it; the lower gem itself
/// takes one more of its own kind besides the materials.
/// </summary>
public static class GemDataExtension
{
    /// <summary>
    /// The gem this gem is made from (the gem whose forgingEquip it is), or null.
    /// </summary>
    public static ItemData IsGemEvolutionAgo(this ItemData gem)
    {
        return TeldatiaModuleManager.dataModule.LoadSourceData<ItemData>().FirstOrDefault(x => x.forgingId != null && x.forgingEquip != null && x.forgingEquip.id == gem.id);
    }

    /// <summary>
    /// Materials to evolve this gem into the next one (its recipe as the lower gem), with amounts.
    /// </summary>
    public static ItemAmount[] IsGemMaterialToItemAmount(this ItemData gem)
    {
        ForgingData recipe = gem.forgingEquip == null ? null : gem.forgingId;
        List<ItemAmount> result = new List<ItemAmount>();
        if (recipe != null)
        {
            AddMaterial(result, recipe.forgingMaterials1, recipe.forgingAmount1);
            AddMaterial(result, recipe.forgingMaterials2, recipe.forgingAmount2);
            AddMaterial(result, recipe.forgingMaterials3, recipe.forgingAmount3);
        }
        return result.ToArray();
    }

    public static ItemAmount[] IsGemMaterialToItemAmount(this Pack gemPack)
    {
        return gemPack.detail.IsGemMaterialToItemAmount();
    }

    /// <summary>
    /// The bag's packs of those materials, in the same order.
    /// </summary>
    public static Pack[] IsGemMaterialInBag(this ItemData gem)
    {
        IBagService bagService = TeldatiaModuleManager.dataModule.bagService;
        return gem.IsGemMaterialToItemAmount().Select(x => bagService.FindByItemId(x.itemId)).ToArray();
    }

    /// <summary>
    /// Whether the bag holds the materials, not counting the lower gem itself.
    /// </summary>
    public static bool IsGemMaterialEnough(this Pack gemPack)
    {
        return gemPack.detail.IsGemCanSynthesisAmount(false) > 0;
    }

    /// <summary>
    /// Whether the bag holds the lower gem and, besides it, the materials.
    /// </summary>
    public static bool IsGemMaterialEnoughIncludeBasic(this ItemData gem)
    {
        return gem.IsGemCanSynthesisAmount() > 0;
    }

    public static bool IsGemMaterialEnoughIncludeBasic(this Pack gemPack)
    {
        return gemPack.detail.IsGemMaterialEnoughIncludeBasic();
    }

    /// <summary>
    /// How many times the gem can be evolved with what the bag holds; the lower gem is kept aside
    /// once per evolution unless includeBasic is false.
    /// </summary>
    public static int IsGemCanSynthesisAmount(this ItemData gem, bool includeBasic = true)
    {
        ItemAmount[] materials = gem.IsGemMaterialToItemAmount();
        if (materials.Length == 0)
        {
            return 0;
        }

        IBagService bagService = TeldatiaModuleManager.dataModule.bagService;
        Dictionary<long, int> need = new Dictionary<long, int>();
        foreach (ItemAmount material in materials)
        {
            int amount;
            need.TryGetValue(material.itemId, out amount);
            need[material.itemId] = amount + material.amount;
        }
        if (includeBasic)
        {
            int amount;
            need.TryGetValue(gem.id, out amount);
            need[gem.id] = amount + 1;
        }

        int times = int.MaxValue;
        foreach (KeyValuePair<long, int> pair in need)
        {
            if (pair.Value <= 0)
            {
                continue;
            }
            Pack pack = bagService.FindByItemId(pair.Key);
            int held = (pack == null) ? 0 : pack.amount;
            times = System.Math.Min(times, held / pair.Value);
        }
        return (times == int.MaxValue) ? 0 : times;
    }

    /// <summary>
    /// The gem's abilities as text, one "name +value" per line.
    /// </summary>
    public static string IsGemAbilityData(this ItemData gem)
    {
        GemAbilityData data = TeldatiaModuleManager.dataModule.equipService.GetGemAbilityData(gem.value);
        if (data == null)
        {
            return string.Empty;
        }

        int[] values = { data.physicalAtk, data.magicAtk, data.physicalDef, data.magicDef, data.cri, data.atkSpeed,
            data.hit, data.dodge, data.hp, data.sp, data.moveSpeed, data.resistant };
        IPartnerService partnerService = TeldatiaModuleManager.dataModule.partnerService;
        StringBuilder text = new StringBuilder();
        for (int i = 0; i < values.Length; i++)
        {
            if (values[i] <= 0)
            {
                continue;
            }
            if (text.Length > 0)
            {
                text.Append('\n');
            }
            text.Append(partnerService.GetPartnerAbilityTypeName(i + 1)).Append(" +").Append(values[i]);
        }
        return text.ToString();
    }

    private static void AddMaterial(List<ItemAmount> list, ItemData item, int amount)
    {
        if (item != null && amount > 0)
        {
            list.Add(new ItemAmount { itemId = item.id, amount = amount });
        }
    }
}

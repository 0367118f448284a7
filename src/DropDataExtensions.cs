/*
 * Turns a drop table into a flat list of item rewards. GetItems first copies every fixed drop,
 * then makes dropTimes rolls. Each roll weighs no drop, normal, material and equipment, and a
 * chosen kind then weighs the groups' entries of that kind through D100.GetIndex. Only equipment
 * rewards roll whether they come out identified; fixed, normal and material rewards are added with
 * isIdentify false. Results are appended in roll order, so the same item can appear more than
 * once.
 */
using Packet;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class DropDataExtensions
{
    /// <summary>
    /// The values follow the order of the weights in GetRandomDropType, because its index is cast
    /// straight to this type. Reordering either one breaks the mapping.
    /// </summary>
    private enum DropType
    {
        NOT,
        NORMAL,
        MATERIAL,
        EQUIP
    }

    public static ItemAmount[] GetItems(this DropData dropData)
    {
        List<ItemAmount> items = new List<ItemAmount>();
        DropDataExtensions.GetMustDrop(dropData, items);
        DropDataExtensions.GetReward(dropData, items);
        return items.ToArray();
    }

    /// <summary>
    /// Each fixed entry is added once, with its own amount and isIdentify false.
    /// </summary>
    private static void GetMustDrop(DropData dropData, List<ItemAmount> ret)
    {
        MustDropGroupData[] mustDropGroup = dropData.mustDropGroup;
        for (int i = 0; i < mustDropGroup.Length; i++)
        {
            MustDropGroupData mustDropGroupData = mustDropGroup[i];
            ret.Add(DropDataExtensions.CreateItemAmount(mustDropGroupData.dropItem, mustDropGroupData.amount, false));
        }
    }

    private static void GetReward(DropData dropData, List<ItemAmount> ret)
    {
        // The nine arrays run parallel to dropGroup, so one index gives a group's item, weight and
        // amount for a kind. They are built once, not once per roll.
        ItemData[] normalItems = (from x in dropData.dropGroup
                                select x.normalDropID).ToArray<ItemData>();
        int[] normalWeights = (from x in dropData.dropGroup
                         select x.normalPr).ToArray<int>();
        int[] normalAmounts = (from x in dropData.dropGroup
                         select x.normalDropAmount).ToArray<int>();
        ItemData[] materialItems = (from x in dropData.dropGroup
                                 select x.materialDropID).ToArray<ItemData>();
        int[] materialWeights = (from x in dropData.dropGroup
                          select x.materialPr).ToArray<int>();
        int[] materialAmounts = (from x in dropData.dropGroup
                          select x.materialDropAmount).ToArray<int>();
        ItemData[] equipmentItems = (from x in dropData.dropGroup
                                 select x.equipmentDropID).ToArray<ItemData>();
        int[] equipmentWeights = (from x in dropData.dropGroup
                          select x.equipmentPr).ToArray<int>();
        int[] equipmentAmounts = (from x in dropData.dropGroup
                          select x.equipmentAmount).ToArray<int>();
        // A dropTimes of zero or less adds nothing, and each roll adds at most one reward.
        for (int i = 0; i < dropData.dropTimes; i++)
        {
            DropDataExtensions.DropType randomDropType = DropDataExtensions.GetRandomDropType(dropData);
            if (randomDropType != DropDataExtensions.DropType.NOT)
            {
                switch (randomDropType)
                {
                    case DropDataExtensions.DropType.NORMAL:
                        ret.Add(DropDataExtensions.toGetItemReward(normalItems, normalWeights, normalAmounts));
                        break;
                    case DropDataExtensions.DropType.MATERIAL:
                        ret.Add(DropDataExtensions.toGetItemReward(materialItems, materialWeights, materialAmounts));
                        break;
                    case DropDataExtensions.DropType.EQUIP:
                        ret.Add(DropDataExtensions.toGetEquipmentReward(equipmentItems, equipmentWeights, equipmentAmounts, dropData.unidentifiedPr));
                        break;
                }
            }
        }
    }

    private static ItemAmount toGetItemReward(ItemData[] itemDatas, int[] weights, int[] amounts)
    {
        // The weight array shares its indexes with the item and amount arrays, so the picked group
        // supplies both the item and its amount.
        int index = D100.GetIndex(weights);
        return DropDataExtensions.CreateItemAmount(itemDatas[index], amounts[index], false);
    }

    private static ItemAmount toGetEquipmentReward(ItemData[] itemDatas, int[] weights, int[] amounts, int unidentifiedPr)
    {
        int index = D100.GetIndex(weights);
        // Random.Range with ints excludes the upper bound, so the roll is 0 to 99. With
        // unidentifiedPr 30, rolls of 30 or more (70 of the 100 values) give an identified item. A
        // value of 0 always identifies, and 100 or more never does.
        bool isIdentify = UnityEngine.Random.Range(0, 100) >= unidentifiedPr;
        return DropDataExtensions.CreateItemAmount(itemDatas[index], amounts[index], isIdentify);
    }

    private static DropDataExtensions.DropType GetRandomDropType(DropData dropData)
    {
        int[] weights = new int[]
        {
            dropData.noDropPr,
            dropData.normalPr,
            dropData.materialPr,
            dropData.equipmentPr
        };
        int index = D100.GetIndex(weights);
        return (DropDataExtensions.DropType)index;
    }

    /// <summary>
    /// isIdentify defaults to false; only the equipment path passes a rolled value.
    /// </summary>
    private static ItemAmount CreateItemAmount(ItemData itemData, int amount, bool isIdentify = false)
    {
        return new ItemAmount
        {
            itemId = itemData.id,
            amount = amount,
            isIdentify = isIdentify
        };
    }
}

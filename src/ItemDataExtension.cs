/*
 * Checks an item's type against fixed type numbers, and looks up a sprite name that sends treasure
 * items to their treasure record.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public static class ItemDataExtension
{
    [Obsolete]
    public static ItemData[] FindAllThings(this ItemData itemData)
    {
        throw new NotSupportedException();
    }

    public static string GetSpriteName(this ItemData itemData)
    {
        // The treasure type number comes from ParameterData, not from a constant. For such an
        // item, its value is matched to a TreasureData id, and a missing record gives an empty
        // name.
        if (itemData.type == ParameterData.Find(ParameterEnum.ITEM_TYPE_TREASURE))
        {
            TreasureData[] source = TeldatiaModuleManager.dataModule.LoadSourceData<TreasureData>();
            TreasureData treasureData = source.FirstOrDefault((TreasureData x) => x.id == itemData.value);
            if (treasureData != null)
            {
                return treasureData.spriteName;
            }
            return string.Empty;
        }
        else
        {
            return itemData.spriteName;
        }
    }

    public static bool IsSlice(this ItemData itemData)
    {
        // True only for types 6, 9, 11 and 13; 6 is also ItemType.PARTNER and 9 is
        // ItemType.EQUIP_BLUEPRINT.
        return itemData.type.Equals(6) || itemData.type.Equals(9) || itemData.type.Equals(11) || itemData.type.Equals(0xD);
    }

    public static bool IsTalentCrystal(this ItemData itemData)
    {
        return itemData.type.Equals(7);
    }

    public static bool IsEquipment(this ItemData itemData)
    {
        return itemData.type.Equals(8);
    }

    public static bool IsHolyTreasure(this ItemData itemData)
    {
        return itemData.type.Equals(0xC);
    }

    public static bool IsTreasure(this ItemData itemData)
    {
        return itemData.type.Equals(10);
    }
}

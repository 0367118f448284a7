/*
 * The full record for one item: display and shop text, type and rarity, equipment stats and buffs,
 * forging, evolving and gem slots, and links to other records. sliceItem, forgingEquip and
 * evolveId point to other ItemData records, so items link to one another.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class ItemData
{
    public long id;
    public string name;
    public string spriteName;
    public int limit;
    /// <summary>
    /// ItemDataExtension compares this field to fixed numbers: 6, 9, 11 and 13 count as slices, 7
    /// as a talent crystal, 8 as equipment, 10 as a treasure and 12 as a holy treasure.
    /// </summary>
    public int type;
    public SelectiveKitMaterialData[] kitGroup;
    public int rare;
    public int packType;
    public string packDescription;
    public string shopDescription;
    public int effect;
    public int value;
    public int value2;
    public string lootModel;
    public SuitData[] suit;
    public ItemData sliceItem;
    public int kachaLight;
    public int lockType;
    public ItemCharacteristicData characteristicId;
    public int strengthen;
    public int rank;
    public int rankMax;
    public int level;
    public int powerLevel;
    public int equipPart;
    public int physicalAtk;
    public int magicAtk;
    public int physicalDef;
    public int magicDef;
    public int cri;
    public int atkSpeed;
    public int hit;
    public int dodge;
    public int hp;
    public int spMax;
    public int moveSpeed;
    public int resistant;
    public BuffData buff1;
    public BuffData buff2;
    public int forgingLevel;
    public int forgingLevelMax;
    public ForgingData forgingId;
    public ItemData forgingEquip;
    public ItemData evolveId;
    public int identify;
    public int embeddedAmount;
    public GemAbilityData embeddedID1;
    public GemAbilityData embeddedID2;
    public GemAbilityData embeddedID3;
    /// <summary>
    /// A drop table that DropDataExtensions.GetItems can turn into rewards.
    /// </summary>
    public DropData decompoundId;

    /// <summary>
    /// Item types by the names the item detail windows use (see Constants.ItemType).
    /// </summary>
    public enum ItemType
    {
        PARTNER = 6,
        TALENT_CRYSTAL = 7,
        EQUIP = 8,
        EQUIP_BLUEPRINT = 9,
        TALENT_CRYSTAL_CHIP = 27,
    }

    /// <summary>
    /// Item types the in-process server tells apart when it makes rewards: fragments, and items
    /// of no known type.
    /// </summary>
    public static class ItemDataType
    {
        public const int UNKNOW = -1;
        /// <summary>
        /// This is the same number as ItemType.PARTNER, and IsSlice accepts it.
        /// </summary>
        public const int FRAGMENT = 6;
    }
}

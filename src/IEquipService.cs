using System;
using Packet;
using System.Collections.Generic;

/// <summary>
/// The player's equipment and equipment static data.
/// </summary>
public interface IEquipService
{
    List<Equipment> Equipments { get; set; }

    /// <summary>
    /// Uses equipmentId and not PackID
    /// </summary>
    Equipment GetMyEquipment(int equipSid_);

    /// <summary>
    /// Static data for an equipment item id.
    /// </summary>
    ItemData GetEquipData(long equipItemID_);

    /// <summary>
    /// Forge data for the next forge level of this equipment.
    /// </summary>
    ForgingData GetNextEquipForgeData(Equipment equipment_);

    /// <summary>
    /// Returns all suit data.
    /// </summary>
    SuitData[] GetSuitDatasByGroupID(int groupID_);

    /// <summary>
    /// Returns all suit's equip data.
    /// </summary>
    ItemData[] GetSuitEquipDatas(int groupID_);

    /// <summary>
    /// Returns all equipments by index. index 1 == weapon index 2 == armor index 3 == addition
    /// </summary>
    List<Equipment> GetEquipmentsByPartIndex(int partIndex_);

    /// <summary>
    /// Returns the partner wearing the equipment.
    /// </summary>
    Partner GetEquipmentUser(int equipSid_);

    /// <summary>
    /// Gem ability data for this id.
    /// </summary>
    GemAbilityData GetGemAbilityData(long gemAbilityID_);

    ItemData GetGemItemDataByAbilityDataId(long gemAbilityID_);

    /// <summary>
    /// get used hammer amount
    /// </summary>
    long GetUsedHammer(long equipID_);

    /// <summary>
    /// Get lowest equip hammer of specific equip
    /// When return 10, it means the lowest equip already forge 10 times.
    /// So that every other equip shold forge 10 time at least
    /// </summary>
    long GetLowestHammer(long equipID_);

    void AddNewEquipment(Equipment equipment_);

    void RemoveEquipment(Equipment equipment_);

    /// <summary>
    /// Looks up equipment data through a slice id.
    /// </summary>
    ItemData GetEquipDataBySliceID(long equipSliceID_);

    /// <summary>
    /// Get job data by jobID_
    /// </summary>
    JobData GetJobDataByID(int jobID_);

    /// <summary>
    /// Equipment abilities at a given forge level and star rank, keyed by name.
    /// </summary>
    Dictionary<string, int> GetEquipAbilityNameAndValueDic(ItemData itemData_, int equipForgeLevel_, int equipStarRank_);

    /// <summary>
    /// The same abilities keyed by ability id.
    /// </summary>
    Dictionary<int, int> GetEquipAvailableAbilityDic(ItemData itemData_, int equipForgeLevel_, int equipStarRank_);

    /// <summary>
    /// Evolve costs depend only on the current star rank.
    /// </summary>
    int GetEquipEvolveMaterialCost(int starRank_);

    int GetEquipEvolveMoneyCost(int starRank_);

    /// <summary>
    /// Reward for breaking down equipment of this star rank.
    /// </summary>
    int GetEquipDecompositeReward(int starRank);

    bool IsShowHomepageHint();

    /// <summary>
    /// Forge level used for data lookup at forgeLv_.
    /// </summary>
    int GetEquipDataForgingLevel(ItemData equipItemData_, int forgeLv_);

    /// <summary>
    /// Power level of the equipment at forgeLv_.
    /// </summary>
    int GetEquipPowerLevel(ItemData equipItemData_, int forgeLv_);

    /// <summary>
    /// Inherits the forge level from old euipment
    /// </summary>
    int GetEquipInheritForgeLv(Equipment oldEquipment, Equipment newEquipment);

    /// <summary>
    /// Warns when equipment is full. toBattleFunc runs when the player may go on to battle.
    /// </summary>
    void IsShowEquipFullBeforeTheBattle(System.Action toBattleFunc);

    /// <summary>
    /// 獲得裝備時，數量超出裝備上限時提示跳窗
    /// callBack 傳入後，數量顯示足夠時會執行
    /// </summary>
    /// <param name="amount"></param>
    /// <param name="callBack"></param>
    void NormalEquipFullChecker(int amount, System.Action callBack, System.Action closeAction = null);

    /// <summary>
    /// 從信箱領取獲得裝備時，數量超出裝備上限時提示跳窗
    /// callBack 傳入後，數量顯示足夠時會執行
    /// </summary>
    /// <param name="equCount"></param>
    /// <param name="callBack"></param>
    void MailEquipFullChecker(int equCount, System.Action callBack);
    /// <summary>
    /// Returns whether this partner can inherit from this equipment.
    /// </summary>
    bool CheckCanInherit(Partner partner, Equipment equipment);
}

/*
 * Item cell that adds activity-bonus hints and an at-limit marker on top of the base item display.
 * SetActivityBonus fills the cell from a bonus that holds exactly one reward and shows the hint
 * matching the bonus type. SetItem also compares the player's owned amount with the item's limit.
 * OnDisable hides both hints so a reused cell does not keep them.
 */
using UnityEngine;

/// <summary>
/// 持有道具課表
/// </summary>
public class ItemObject : ItemObjectBase
{
    [SerializeField]
    private GameObject designationTypeBonus;  //指定類型加成中提示
    [SerializeField]
    private GameObject extraDrop;     //掉寶加成中提示

    #region 公開方法
    /// <summary>
    /// 依照活動不同顯示出不同icon類型
    /// </summary>
    /// <param name="activityBonus"></param>
    public void SetActivityBonus(Packet.ActivityBonus activityBonus)
    {
        //顯示 "指定類型加成中" " 掉寶確率UP中" 的Icon
        int packNum = activityBonus.acquisition.packs.Count +
            activityBonus.acquisition.equipments.Count +
            activityBonus.acquisition.treasures.Count +
            activityBonus.acquisition.holyTreasures.Count;
        // Only a bonus with exactly one reward across all four lists is shown; with zero or
        // several rewards the cell is left unchanged.
        if (packNum != 1)
        {
            return;
        }
        string name = string.Empty;
        //加成道具顯示 同時收集道具名字
        if (activityBonus.acquisition.packs.Count > 0)
        {
            // Lists are checked in this order, and the count check above means exactly one of them
            // holds the single entry.
            Packet.Pack pack = activityBonus.acquisition.packs[0];
            SetItem(pack.detail,pack.amount);
            name = pack.detail.name;
        }
        else if (activityBonus.acquisition.equipments.Count > 0)
        {
            var equipment = activityBonus.acquisition.equipments[0];
            SetEquipment(equipment);
            name = equipment.detail.name;
        }
        else if (activityBonus.acquisition.treasures.Count > 0)
        {
            var treasure = activityBonus.acquisition.treasures[0];
            SetTreasure(treasure);
            name = treasure.detail.name;
        }
        else if (activityBonus.acquisition.holyTreasures.Count > 0)
        {
            var holyTreasure = activityBonus.acquisition.holyTreasures[0];
            SetHolyTreasure(holyTreasure);
            name = holyTreasure.detail.name;
        }
        //打開對應的加成提示
        if (designationTypeBonus != null)
        {
            // Each hint is null-checked since a cell may not have it, and it shows only when its
            // bonus type matches.
            designationTypeBonus.SetActive(activityBonus.type == Packet.ActivityBonus.BonusType.DesignationTypeBonus);
        }
        if (extraDrop != null)
        {
            extraDrop.SetActive(activityBonus.type == Packet.ActivityBonus.BonusType.ExtraDrop);
        }
    }

    public override void SetItem(ItemData _itemData, int _itemAmount = 0)
    {
        //執行 父類 的  SetItem 方法
        base.SetItem(_itemData, _itemAmount);

        //判定 道具是否已經超出上限值，超出提示"超出上限"
        if (itemAmountFull != null && _itemData != null)
        {
            // Shows the full marker once the player's owned amount has reached the item's limit,
            // for example 99 owned with a limit of 99.
            int currentItemAmount = TeldatiaModuleManager.dataModule.bagService.FindByItemId(_itemData.id).amount;
            itemAmountFull.SetActive(currentItemAmount >= _itemData.limit);
        }
    }
    #endregion 公開方法


    private void OnDisable()
    {
        if(designationTypeBonus != null)
        {
            designationTypeBonus.SetActive(false);
        }
        if(extraDrop != null)
        {
            extraDrop.SetActive(false);
        }
    }
}

/*
 * Shows one reward cell with a name, a lucky effect and an "x n" amount label on top of
 * ItemObjectDoubleDynamic. Each Set method first calls the matching base setter, then fills the
 * name and lucky effect only if the base resolved data for it. Plain items also check how many are
 * in the bag and show the full marker when the stack limit is reached. SetActivityBonus takes a
 * bonus holding exactly one reward across its four lists and turns on the matching bonus-type
 * marker.
 */
using UnityEngine;

using Packet;

/// <summary> 通用副本獎勵物件DynamicObject 類別 </summary>
public class RewardItemObject : ItemObjectDoubleDynamic
{
    #region unity
    /// <summary>
    /// 物品名稱標籤
    /// </summary>
    [SerializeField]
    private UILabel itemNameText;

    /// <summary>
    /// 幸運來源效果物件
    /// </summary>
    [SerializeField]
    private GameObject luckyEffect;

    /// <summary>
    /// Optional marker objects that only SetActivityBonus uses; both are null-checked, so a prefab
    /// may leave them unassigned.
    /// </summary>
    [SerializeField]
    private GameObject designationTypeBonus;
    [SerializeField]
    private GameObject extraDrop;

    #endregion

    #region private member

    private const float ITEM_NAME_Y = 22.9f;
    /// <summary>
    /// E.g. an amount of 5 is shown as "x 5".
    /// </summary>
    private const string AMOUNT_STRING_FORMAT = "x {0}";

    private bool isLucky;

    #endregion

    #region public method

    /// <summary>
    /// The full-stack marker starts hidden; CheckBagItemAmount turns it on when the bag is at its
    /// limit.
    /// </summary>
    protected override void Init()
    {
        base.Init();

        //  掉落物品改回動態生成資源
        this.itemAmountFull.SetActive(false);
    }

    /// <summary>
    /// 設定物件
    /// </summary>
    /// <param name="_itemData">物品資料</param>
    /// <param name="_itemAmount">物品數量</param>
    public void SetItem(ItemData _itemData, int _itemAmount, bool _isLucky)
    {
        // The base setter runs even for null data; the name and amount are left unchanged in that
        // case.
        base.SetItem(_itemData, _itemAmount);

        if (_itemData == null)
        {
            return;
        }

        SetReward(_itemData.name, _isLucky);

        // Only plain items check the bag limit; the other reward kinds always show their amount.
        CheckBagItemAmount(_itemData, _itemAmount);
    }

    public void SetEquipment(Packet.Equipment _equipment, bool _isLucky)
    {
        SetEquipment(_equipment);

        if (_equipment == null)
        {
            return;
        }

        // ItemData is filled by the base SetEquipment; if it did not resolve, the name and amount
        // are left as they were.
        if (ItemData == null)
        {
            return;
        }

        SetReward(ItemData.name, _isLucky);

        itemAmountText.enabled = true;
        SetItemAmountText();
    }

    public void SetTreasure(Packet.Treasure _treasure, bool _isLucky)
    {
        SetTreasure(_treasure);

        if (_treasure == null)
        {
            return;
        }

        if (this.treasureData == null)
        {
            return;
        }

        SetReward(this.treasureData.name, _isLucky);

        this.itemAmountText.enabled = true;
        SetItemAmountText();
    }

    public void SetHolyTreasure(Packet.HolyTreasure _holyTreasure, bool _isLucky)
    {
        SetHolyTreasure(_holyTreasure);

        if (_holyTreasure == null)
        {
            return;
        }

        if (this.hallowsData == null)
        {
            return;
        }

        SetReward(this.hallowsData.name, _isLucky);

        this.itemAmountText.enabled = true;
        SetItemAmountText();
    }

    public void SetActivityBonus(Packet.ActivityBonus activityBonus)
    {
        // Counts rewards across all four lists; any total other than one (none, or e.g. one pack
        // plus one equipment) leaves the cell unchanged.
        int total = activityBonus.acquisition.packs.Count +
            activityBonus.acquisition.equipments.Count +
            activityBonus.acquisition.treasures.Count +
            activityBonus.acquisition.holyTreasures.Count;

        if (total != 1)
        {
            return;
        }

        string rewardName = string.Empty;

        if (activityBonus.acquisition.packs.Count > 0)
        {
            var pack = activityBonus.acquisition.packs[0];

            // Lucky is always false for activity bonuses.
            SetItem(pack.detail, pack.amount, false);

            // The name is taken from the packet detail, and the SetReward at the end overwrites
            // the name the Set call wrote.
            rewardName = pack.detail.name;
        }
        else if (activityBonus.acquisition.equipments.Count > 0)
        {
            var equipment = activityBonus.acquisition.equipments[0];

            SetEquipment(equipment, false);

            rewardName = equipment.detail.name;
        }
        else if (activityBonus.acquisition.treasures.Count > 0)
        {
            var treasure = activityBonus.acquisition.treasures[0];

            SetTreasure(treasure, false);

            rewardName = treasure.detail.name;
        }
        else if (activityBonus.acquisition.holyTreasures.Count > 0)
        {
            var holyTreasure = activityBonus.acquisition.holyTreasures[0];

            SetHolyTreasure(holyTreasure, false);

            rewardName = holyTreasure.detail.name;
        }

        if (designationTypeBonus != null)
        {
            designationTypeBonus.SetActive(activityBonus.type == ActivityBonus.BonusType.DesignationTypeBonus);
        }

        if (extraDrop != null)
        {
            extraDrop.SetActive(activityBonus.type == ActivityBonus.BonusType.ExtraDrop);
        }

        // Runs last so the packet-detail name wins and the lucky effect stays off.
        SetReward(rewardName, false);


    }
    #endregion

    #region override method

    protected override void SetItemAmountText()
    {
        // E.g. an itemAmount of 12 gives "x 12".
        itemAmountText.text = string.Format(AMOUNT_STRING_FORMAT, itemAmount);
    }

    protected override void SetItemDoubleAmountText(int _amount)
    {
        itemDoubleAmountText.text = string.Format(AMOUNT_STRING_FORMAT, _amount);
    }

    #endregion

    #region private method
    /// <summary>
    /// 如果可堆疊，偵測背包是否超過上限
    /// </summary>
    /// <param name="_itemData"></param>
    /// <param name="_itemAmount"></param>
    private void CheckBagItemAmount(ItemData _itemData, int _itemAmount)
    {
        var item = TeldatiaModuleManager.dataModule.bagService.FindByItemId(_itemData.id);
        // An item not held reads as the bag's placeholder, with amount 0.
        var bagItemAmount = item.amount;

        // At or above the limit the amount label is hidden and the full marker is shown, e.g. a
        // limit of 99 with 99 held.
        if (bagItemAmount >= _itemData.limit)
        {
            itemAmountText.enabled = false;
            itemAmountFull.SetActive(true);
        }
        else
        {
            itemAmountText.enabled = true;
            SetItemAmountText();
        }



    }

    private void SetReward(string _itemName, bool _isLucky)
    {
        isLucky = _isLucky;
        this.itemNameText.text = _itemName;
        luckyEffect.SetActive(_isLucky);
    }

    /// <summary>
    /// Only the amount label's color is changed; the name label keeps its own color.
    /// </summary>
    public void SetAmountTextColor(Color color)
    {
        this.itemAmountText.color = color;
    }

    #endregion

}

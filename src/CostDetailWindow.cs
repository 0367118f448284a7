/*
 * Fills one cost-confirmation panel with NGUI labels, sprites and textures; CostWindow owns
 * several instances and calls one setter on one panel per opening. SetBuy and SetConsume write the
 * cost line and message directly, and SetConsume also picks a picture and fragment overlay from
 * whatever object it is given. SetBuyItem runs a fixed chain: Init clears what the previous
 * opening left, SetItem fills the picture, name and ability or description text, and then the
 * fragment, job, cost, type-header and exclusive-partner helpers run in turn, most of them
 * branching on ItemData.type. Several textures arrive through coroutines started on
 * ViewManager.Inst, so they appear only when the load callback runs.
 */
using System;
using System.Linq;
using System.Text;
using UnityEngine;

public class CostDetailWindow : MonoBehaviour
{
    /// <summary>
    /// Sprite name for the fragment overlay on equipment, treasure and partner items; talent items
    /// use IMG_TALEN_STONE_SLICE instead.
    /// </summary>
    private const string IMG_SLICE = "ImgFragmentIcon";
    private const string IMG_TALEN_STONE_SLICE = "ImgTalentStoneIcon";
    [SerializeField]
    private UILabel message;

    [SerializeField]
    private UILabel costTitle;

    [SerializeField]
    private UISprite costImg;

    /// <summary>
    /// Besides its text, SetBuy resizes this label to fit the number.
    /// </summary>
    [SerializeField]
    private UILabel costAmount;

    [SerializeField]
    private UITexture item;

    [SerializeField]
    private UILabel itemCount;

    [SerializeField]
    private UISprite sliceImg;

    [SerializeField]
    private UILabel itemName;

    [SerializeField]
    private UILabel itemDesc;

    /// <summary>
    /// 職業ICON
    /// </summary>
    [SerializeField]
    private UISprite jobIcon;

    /// <summary>
    /// 道具個數
    /// </summary>
    [SerializeField]
    private UILabel itemNumber;

    /// <summary>
    /// 裝備能力類別名稱
    /// </summary>
    [SerializeField]
    private UILabel[] equipAbilityName;

    /// <summary>
    /// 裝備能力數值
    /// </summary>
    [SerializeField]
    private UILabel[] equipAbilityValue;

    /// <summary>
    /// Exclusive Buff Effect
    /// </summary>
    [SerializeField]
    private UILabel exclusiveBuffEffectText;

    /// <summary>
    /// 道具數量
    /// </summary>
    [SerializeField]
    private UILabel itemAmount;

    /// <summary>
    /// 裝備類型
    /// </summary>
    [SerializeField]
    private GameObject itemTypeEquip;

    /// <summary>
    /// 裝備-整包類型
    /// </summary>
    [SerializeField]
    private GameObject itemTypeWholeEquip;

    /// <summary>
    /// 寶物-類型
    /// </summary>
    [SerializeField]
    private GameObject itemTypeTreasures;

    /// <summary>
    /// 寶物-整包類型
    /// </summary>
    [SerializeField]
    private GameObject itemTypeWholeTreasures;

    /// <summary>
    /// 專屬人物Icon
    /// </summary>
    [SerializeField]
    private UITexture exclusivePartnerIcon;


    /// <summary>
    /// Placeholder shown in place of itemDesc when a holy treasure has no first exclusive buff
    /// group; SetItem always sets the two to opposite states.
    /// </summary>
    [SerializeField] 
    private GameObject itemDescNull;

    public void SetBuy(string _message, ItemData _itemData, int _costAmount)
    {
        // The title is looked up by GetGameText with key "130", while SetConsume receives its
        // title from the caller.
        costTitle.text = TeldatiaModuleManager.dataModule.GetGameText("130");
        message.text = _message;
        GUIModule.CheckActivityIconAndChangeIcon(costImg, _itemData);
        var text = _costAmount.ToString();
        costAmount.text = text;
        // The width grows with the encoded byte count, half a font size per byte. For "1500" with
        // fontSize 24, the four ASCII digits give 4 bytes, so 4 / 2 * 24 = 48; the cast drops any
        // fraction.
        costAmount.width = (int) (Encoding.Default.GetBytes(text).Length / 2f * costAmount.fontSize);
    }

    /// <summary>
    /// The cost line uses consumeItem and consumeCount, while the picture comes from icon, whose
    /// runtime type chooses the branch: ItemData, TreasureData, PartnerData, Packet.Pack or a
    /// ConsumeIconType value. Any other type, null included, hides the overlay and count and logs
    /// an error.
    /// </summary>
    public void SetConsume(string title ,string _message, object icon, ItemData consumeItem, int consumeCount)
    {
        costTitle.text = title;
        message.text = _message;
        GUIModule.CheckActivityIconAndChangeIcon(costImg, consumeItem);
        costAmount.text = consumeCount.ToString();
        if (icon is ItemData)
        {
            var itemData = (ItemData) icon;
            // A single ItemData carries no amount, so the count badge is hidden; only the
            // Packet.Pack branch shows it.
            itemCount.gameObject.SetActive(false);
            // Equipment, treasure and partner items share the fragment overlay, talent items get
            // the talent-stone overlay, and every other type hides it.
            if (itemData.type.Equals((int) ItemType.Equip))
            {
                sliceImg.gameObject.SetActive(true);
                sliceImg.spriteName=IMG_SLICE;
            }else if (itemData.type.Equals((int) ItemType.Treasure))
            {
                sliceImg.gameObject.SetActive(true);
                sliceImg.spriteName = IMG_SLICE;
            }else if (itemData.type.Equals((int) ItemType.Partner))
            {
                sliceImg.gameObject.SetActive(true);
                sliceImg.spriteName = IMG_SLICE;
            }else if (itemData.type.Equals((int) ItemType.Talent))
            {
                sliceImg.gameObject.SetActive(true);
                sliceImg.spriteName=IMG_TALEN_STONE_SLICE;
            }
            else
            {
                sliceImg.gameObject.SetActive(false);
            }

            // The coroutine runs on ViewManager.Inst rather than on this component because
            // CostWindow calls SetConsume right after CloseAllWindow has deactivated this object,
            // and Unity cannot start a coroutine on an inactive object. The callback sets the
            // texture and resets uvRect to the whole image (origin 0,0, size 1,1).
            ViewManager.Inst.StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset<Texture2D>(itemData.spriteName, tex =>
            {
                item.mainTexture = tex;
                item.uvRect = new Rect(Vector2.zero, Vector2.one);
            }));
        }
        else if (icon is TreasureData)
        {
            var itemData = (TreasureData) icon;
            // TreasureData and PartnerData icons never get an overlay or a count.
            sliceImg.gameObject.SetActive(false);
            itemCount.gameObject.SetActive(false);
            ViewManager.Inst.StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset<Texture2D>(itemData.spriteName, tex =>
            {
                item.mainTexture = tex;
                item.uvRect = new Rect(Vector2.zero, Vector2.one);
            }));
        }
        else if (icon is PartnerData)
        {
            var itemData = (PartnerData) icon;
            sliceImg.gameObject.SetActive(false);
            itemCount.gameObject.SetActive(false);
            // PartnerData names its texture with icon rather than spriteName.
            ViewManager.Inst.StartCoroutine(
                TeldatiaModuleManager.assetModule.LoadAsset<Texture2D>(itemData.icon,
                    tex =>
                    {
                        item.mainTexture = tex;
                        item.uvRect = new Rect(Vector2.zero, Vector2.one);
                    }));
        }
        else if (icon is Packet.Pack)
        {
            var itemData = (Packet.Pack) icon;
            // A Pack shows its amount on the count badge; the overlay and texture come from its
            // detail item, with the same type rules as the ItemData branch.
            itemCount.gameObject.SetActive(true);
            itemCount.text = itemData.amount.ToString();
            var detail = itemData.detail;
            if (detail.type.Equals((int) ItemType.Equip))
            {
                sliceImg.gameObject.SetActive(true);
                sliceImg.spriteName=IMG_SLICE;
            }else if (detail.type.Equals((int) ItemType.Treasure))
            {
                sliceImg.gameObject.SetActive(true);
                sliceImg.spriteName = IMG_SLICE;
            }else if (detail.type.Equals((int) ItemType.Partner))
            {
                sliceImg.gameObject.SetActive(true);
                sliceImg.spriteName = IMG_SLICE;
            }else if (detail.type.Equals((int) ItemType.Talent))
            {
                sliceImg.gameObject.SetActive(true);
                sliceImg.spriteName=IMG_TALEN_STONE_SLICE;
            }
            else
            {
                sliceImg.gameObject.SetActive(false);
            }

            ViewManager.Inst.StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset<Texture2D>(detail.spriteName, tex =>
            {
                item.mainTexture = tex;
                item.uvRect = new Rect(Vector2.zero, Vector2.one);
            }));
        } else if (icon is ConsumeIconType)
        {
            // A single space marks that no sprite was chosen. Only the default case leaves it, and
            // then nothing is loaded, so the item texture is not changed here.
            string _spriteName = " ";
            ConsumeIconType type = (ConsumeIconType) (int) icon;
            sliceImg.gameObject.SetActive(false);
            itemCount.gameObject.SetActive(false);
            // Each supported kind maps to a fixed texture name that is loaded as a Texture2D
            // through the asset module.
            switch (type)
            {
                case ConsumeIconType.Refresh:
                    _spriteName = "ImgRefreshIcon";
                    break;
                case ConsumeIconType.ActivitiesSummon:
                    _spriteName = "ImgActivityIcon";
                    break;
                case ConsumeIconType.NormalSummon:
                    _spriteName = "ImgNormalIcon";
                    break;
                case ConsumeIconType.FriendshipSummon:
                    _spriteName = "ImgFriendlyIcon";
                    break;
                case ConsumeIconType.AngelEye:
                    _spriteName = "ImgTreaChestIcon_03";
                    break;
                case ConsumeIconType.DifficultMission:
                    _spriteName = "ImgMissionIcon_006";
                    break;
                case ConsumeIconType.InfiniteRaids:
                    _spriteName = "ImgInfiniteSystem";
                    break;
                default:
                    sliceImg.gameObject.SetActive(false);
                    TeldatiaDebug.LogError("當前icon類別不支援!!");
                    break;
            }

            if (_spriteName != " ")
            {
                ViewManager.Inst.StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset<Texture2D>(_spriteName, tex =>
                {
                    item.mainTexture = tex;
                    item.uvRect = new Rect(Vector2.zero, Vector2.one);
                }));
            }
        }
        else
        {
            sliceImg.gameObject.SetActive(false);
            itemCount.gameObject.SetActive(false);
            TeldatiaDebug.LogError("當前icon類別不支援!!");
        }
    }

    /// <summary>
    /// <para>設置購買道具資料</para>
    /// </summary>
    /// <param name="_itemData"> 道具的ItemData </param>
    /// <param name="_itemAmount"> 道具個數 </param>
    /// <param name="_costItemData"> 消耗資源或貨幣的ItemData </param>
    /// <param name="_costAmount"> 消耗資源數量 </param>
    public void SetBuyItem(ItemData _itemData, int _itemAmount, ItemData _costItemData, int _costAmount)
    {
        // Init must run first: each later step writes only the fields its item type needs, so
        // anything not cleared there would keep the previous item's values.
        Init();
        SetItem(_itemData, _itemAmount);
        SetSliceIcon(_itemData);
        SetJobIcon(_itemData);
        SetCostItem(_itemAmount, _costItemData, _costAmount);
        SetTypeTitle(_itemData);
        SetExclusivePartnerIcon(_itemData);
    }

    /// <summary>
    /// 當打開CostDetailWindow，將其數值初始化
    /// </summary>
    private void Init()
    {
        // Everything is cleared and disabled here; SetItem re-enables item, and the slice and job
        // helpers re-enable their sprites only when the type calls for it.
        item.mainTexture = null;
        jobIcon.enabled = sliceImg.enabled = item.enabled = false;
        itemName.text = itemDesc.text = itemNumber.text = string.Empty;
        itemDesc.gameObject.SetActive(false);
        // The loop runs over equipAbilityName's length and indexes equipAbilityValue with the same
        // index, so the value array must be at least as long.
        for (var i = 0; i < equipAbilityName.Length; i++)
        {
            equipAbilityName[i].text = equipAbilityValue[i].text = string.Empty;
        }

        costAmount.text = exclusiveBuffEffectText.text = string.Empty;
    }

    /// <summary>
    /// 設置購買道具圖片、名稱
    /// </summary>
    /// <param name="itemData"> 商品的 ItemData </param>
    /// <param name="_itemAmount"> 商品個數 </param>
    private void SetItem(ItemData itemData, int _itemAmount)
    {
        GUIModule.SetTexture(item, itemData.spriteName);
        item.enabled = true;
        itemName.text = itemData.name;
        // This label shows the amount formatted with the MAIL_MULTIPLY text, while itemAmount,
        // filled later in SetCostItem, shows the bare number.
        itemNumber.text = TeldatiaModuleManager.dataModule.GetGameText("MAIL_MULTIPLY", _itemAmount);
        ItemData equipItemData;
        // Exactly one branch below runs: equipment fragments, treasure fragments, holy treasures,
        // whole equipment, or everything else, which shows packDescription.
        var isSlice = itemData.type.Equals((int) ItemType.Equip);
        var isTreasureSlice = itemData.type.Equals((int) ItemType.Treasure);
        if (isSlice)
        {
            // An equipment fragment is first resolved to the equipment it forms, and that
            // equipment's abilities are listed.
            equipItemData = TeldatiaModuleManager.dataModule.equipService.GetEquipDataBySliceID(itemData.id);
            var equipSkillInfo =
                TeldatiaModuleManager.dataModule.equipService.GetEquipAbilityNameAndValueDic(equipItemData, 1, 1);
            var count = 0;
            // Inside this loop item is the dictionary entry, which hides the UITexture field of
            // the same name. Entries fill label pairs in enumeration order until the labels run
            // out: with five abilities and three pairs, the first three show, each value prefixed
            // with "+", so 120 becomes "+120".
            foreach (var item in equipSkillInfo)
            {
                if (count >= equipAbilityName.Length) return;
                equipAbilityName[count].text = item.Key;
                equipAbilityValue[count].text = "+" + item.Value.ToString();
                count++;
            }
        } else if (isTreasureSlice)
        {
            var treasureData = TeldatiaModuleManager.dataModule.treasureService.GetTreasureDataBySliceID(itemData.id);
            // When no treasure is found, the buff text stays empty from Init.
            if (treasureData == null) return;
            var exclusivePartnerName = string.Empty;
            if (treasureData.exclusivePartner != null)
                exclusivePartnerName = treasureData.exclusivePartner.name;

            var exclusiveBuffEffectContent = string.Empty;
            if (treasureData.exclusiveBuffGroup != null)
            {
                // Only the first buff group with rank 1 is used. Its text, the group description
                // followed by the buff description, is set only when that group and its buffId
                // both exist.
                var exclusiveBuffGroupData = treasureData.exclusiveBuffGroup.FirstOrDefault(x => x.rank == 1);
                if (exclusiveBuffGroupData != null && exclusiveBuffGroupData.buffId != null)
                    exclusiveBuffEffectContent = exclusiveBuffGroupData.buffId.battleUI;

                if (exclusiveBuffGroupData != null && exclusiveBuffGroupData.buffId != null)
                    exclusiveBuffEffectText.text = exclusiveBuffGroupData.description + exclusiveBuffGroupData.buffId.description;
            }
        }
        else if (itemData.type == (int) ItemType.HolyTreasure) {
            // Holy treasures are looked up by itemData.value, not by id.
            HallowsData newData = TeldatiaModuleManager.dataModule.holyTreasureService.GetHolyTreasureData(itemData.value);
            if (newData.exclusiveBuffGroup.Length > 0 && newData.exclusiveBuffGroup[0] != null) {
                itemDesc.text = newData.exclusiveBuffGroup[0].description + newData.exclusiveBuffGroup[0].buffId.description;
                itemDesc.gameObject.SetActive(true);
                itemDescNull.SetActive(false);
            } else {
                itemDesc.text = string.Empty;
                itemDesc.gameObject.SetActive(false);
                itemDescNull.SetActive(true);
            }
        } 
        else if (itemData.type == (int) ItemType.EquipWhole)
        {
            // A whole equipment item is its own equipment data, so no fragment lookup is needed;
            // the listing then works as in the fragment branch.
            equipItemData = itemData;
            var equipSkillInfo =
                TeldatiaModuleManager.dataModule.equipService.GetEquipAbilityNameAndValueDic(equipItemData, 1, 1);
            var count = 0;
            foreach (var item in equipSkillInfo)
            {
                if (count >= equipAbilityName.Length) return;
                equipAbilityName[count].text = item.Key;
                equipAbilityValue[count].text = "+" + item.Value.ToString();
                count++;
            }
        }
        else
        {
            // Items of any other type show their pack description, which must be made visible
            // again because Init hid itemDesc.
            itemDesc.text = itemData.packDescription;
            itemDesc.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 召喚材料碎片圖示
    /// </summary>
    /// <param name="itemData"> 商品的 ItemData </param>
    private void SetSliceIcon(ItemData itemData)
    {
        // The overlay is toggled through enabled, matching Init, rather than by activating its
        // object as SetConsume does.
        if (itemData.IsSlice())
        {
            sliceImg.spriteName = IMG_SLICE;
            sliceImg.enabled = true;
        }
        else
        {
            sliceImg.enabled = false;
        }
    }

    /// <summary>
    /// 設置工作類別圖示
    /// </summary>
    /// <param name="itemData"> 商品的 ItemData </param>
    private void SetJobIcon(ItemData itemData)
    {
        // Disabled first, so any type that none of the checks below matches ends with no job icon.
        jobIcon.enabled = false;
        var isPartnerSlice = itemData.type.Equals((int)ItemType.Partner);
        if (isPartnerSlice)
        {
            SetPartnerJobIcon(itemData);
            return;
        }
        
        var isEquip = itemData.type.Equals((int) ItemType.Equip);
        var isEquipWhole = itemData.type.Equals((int) ItemType.EquipWhole);
        if (isEquip || isEquipWhole)
        {
            SetEquipJobIcon(itemData);
            return;
        }
        
        var isTreasure = itemData.type.Equals((int) ItemType.Treasure);
        var isTreasureWhole = itemData.type.Equals((int) ItemType.TreasureWhole);
        if (isTreasure || isTreasureWhole)
        {
            SetTreasureJobIcon(itemData);
            return;
        }

    }

    /// <summary>
    /// 指定角色碎片，設置成人物工作的工作圖示。
    /// </summary>
    /// <param name="itemData"> 道具的 ItemData </param>
    private void SetPartnerJobIcon(ItemData itemData)
    {
        // Scans all PartnerData and takes the first whose slice item has this item's id; partners
        // without a slice item are skipped.
        var partnerData =
            TeldatiaModuleManager.dataModule.LoadSourceData<PartnerData>().FirstOrDefault(x =>
                x.sliceItem != null && x.sliceItem.id == itemData.id);
        if (partnerData == null)
        {
            TeldatiaDebug.LogWarning("ItemDetailWindow.SetPartnerJobIcon()：角色碎片「" + itemData.id + "」找不到對應的 PartnerData！");
            return;
        }

        jobIcon.spriteName = partnerData.jobIconSprite;
        jobIcon.enabled = true;
    }

    /// <summary>
    /// 指定裝備碎片，設置成專屬職業的工作圖示。
    /// </summary>
    /// <param name="itemData"> 道具的 ItemData </param>
    private void SetEquipJobIcon(ItemData itemData)
    {
        ItemData equipItemData;
        // A fragment (Equip) must be resolved to its equipment, while an EquipWhole item already
        // is the equipment.
        if (itemData.type == (int)ItemType.Equip)
        {
            equipItemData = TeldatiaModuleManager.dataModule.equipService.GetEquipDataBySliceID(itemData.id);
        }
        else
        {
            equipItemData = itemData;
        }
        if (equipItemData == null)
        {
            TeldatiaDebug.LogWarning("ItemDetailWindow.SetEquipJobIcon()：裝備碎片「" + itemData.id + "」找不到對應的裝備 ItemData！");
            return;
        }

        // A lockType of NONE means the equipment is not tied to a job, so the icon stays off. Any
        // other lockType is matched against JobData ids; lockType 3, for example, selects the
        // JobData whose id is 3.
        var hasJob = !(equipItemData.lockType == (int)ED_EQUIP_LOCK_TYPE.NONE);
        if (hasJob)
        {
            var jobDataArray = TeldatiaModuleManager.dataModule.LoadSourceData<JobData>();
            var jobData = jobDataArray.FirstOrDefault(x => x.id == equipItemData.lockType);
            if (jobData == null)
            {
                TeldatiaDebug.LogWarning("ItemDetailWindow.SetEquipJobIcon()：裝備道具「" + equipItemData.id + "」找不到對應的JobData！");
                return;
            }
            
            jobIcon.spriteName = jobData.icon;
            jobIcon.enabled = true;
        }
    }

    /// <summary>
    /// 指定寶物碎片，設置成專屬人物的工作圖示。
    /// </summary>
    /// <param name="itemData"> 道具的 ItemData </param>
    private void SetTreasureJobIcon(ItemData itemData)
    {
        // The icon is the job of the treasure's exclusive partner. Each missing link (treasure,
        // partner, jobType) logs a warning and leaves the icon disabled. TreasureWhole items are
        // also looked up by slice id here.
        var treasureData = TeldatiaModuleManager.dataModule.treasureService.GetTreasureDataBySliceID(itemData.id);
        if (treasureData == null)
        {
            TeldatiaDebug.LogWarning("ItemDetailWindow.SetTreasureJobIcon()：寶物碎片「" + itemData.id + "」找不到對應的 TreasureData！");
            return;
        }

        if (treasureData.exclusivePartner == null)
        {
            TeldatiaDebug.LogWarning("ItemDetailWindow.SetTreasureJobIcon()：寶物「" + treasureData.id + "」的 exclusivePartner = null！");
            return;
        }

        if (treasureData.exclusivePartner.jobType == null)
        {
            TeldatiaDebug.LogWarning("ItemDetailWindow.SetTreasureJobIcon()：角色「" + treasureData.exclusivePartner.id + "」的jobType = null！");
            return;
        }

        JobData jobData = treasureData.exclusivePartner.jobType;
        jobIcon.spriteName = jobData.icon;
        jobIcon.enabled = true;
    }

    /// <summary>
    /// 設置消耗道具數量與圖示
    /// </summary>
    /// <param name="_itemAmount"> 商品個數 </param>
    /// <param name="_costItemData"> 消耗資源或貨幣的ItemData </param>
    /// <param name="_costAmount"> 消耗資源數量 </param>
    private void SetCostItem(int _itemAmount, ItemData _costItemData, int _costAmount)
    {
        itemAmount.text = _itemAmount.ToString();
        GUIModule.CheckActivityIconAndChangeIcon(costImg, _costItemData);
        costAmount.text = _costAmount.ToString();
    }

    /// <summary>
    /// 裝備或寶物的標題
    /// </summary>
    /// <param name="_itemData"> 商品的ItemData </param>
    private void SetTypeTitle(ItemData _itemData)
    {
        // Any type other than the four checked below leaves every header hidden.
        itemTypeEquip.SetActive(false);
        itemTypeWholeEquip.SetActive(false);
        itemTypeTreasures.SetActive(false);
        itemTypeWholeTreasures.SetActive(false);
        if (_itemData.type.Equals((int)ItemType.EquipWhole))
        {
            // Every header was turned off above, so only the matching branch's one is visible.
            itemTypeWholeEquip.SetActive(true);
            itemTypeEquip.SetActive(false);
        }
        else if (_itemData.type.Equals((int)ItemType.Equip))
        {
            itemTypeEquip.SetActive(true);
            itemTypeWholeEquip.SetActive(false);
        }
        else if (_itemData.type.Equals((int)ItemType.TreasureWhole))
        {
            itemTypeWholeTreasures.SetActive(true);
        }
        else if (_itemData.type.Equals((int)ItemType.Treasure))
        {
            itemTypeTreasures.SetActive(true);
        }
    }
    
    /// <summary>
    /// 顯示專屬人物Icon
    /// </summary>
    /// <param name="_itemData"> ItemData </param>
    private void SetExclusivePartnerIcon(ItemData _itemData)
    {
        // Only treasure types get a partner portrait, and it loads asynchronously. When the
        // treasure or its partner is missing, the portrait is left as it was.
        if (_itemData.type.Equals((int)ItemType.TreasureWhole) || _itemData.type.Equals((int)ItemType.Treasure))
        {
            var treasureData = TeldatiaModuleManager.dataModule.treasureService.GetTreasureDataBySliceID(_itemData.id);
            if (treasureData == null || treasureData.exclusivePartner == null) return;
            ViewManager.Inst.StartCoroutine(
                TeldatiaModuleManager.assetModule.LoadAsset<Texture2D>(treasureData.exclusivePartner.icon,
            tex =>
            {
                exclusivePartnerIcon.mainTexture = tex;
                exclusivePartnerIcon.uvRect = new Rect(Vector2.zero, Vector2.one);
            }));
        }
    }
}

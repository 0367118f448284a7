/*
 * Shows one reward or inventory slot: an icon texture, a rarity frame, an amount label and
 * optional shard and unidentified marks, filled from item, partner, equipment, treasure or
 * holy-treasure data. Each packet-based setter looks up the matching data through the data module
 * and passes it to a data-based overload. Every setter first calls Init, which clears fields,
 * hides overlays and drops long-press handlers. The setters that store an ItemData then attach
 * OnItemLongPress, so holding the slot opens that item's tooltip. Null or unresolved input leaves
 * the slot blank but active.
 */
using UnityEngine;

/// <summary>
/// 物品顯示圖示 (需包含飾品圖檔/碎片符號) 帶物品數量
/// </summary>
public class ItemObjectBase : MonoBehaviour {

    public ItemData ItemData;
    protected TreasureData treasureData;
    protected HallowsData hallowsData;
    protected int itemAmount;
    protected bool isIdentify;

    [SerializeField]
    UITexture item;
    [SerializeField]
    UISprite sliceImg;
    [SerializeField]
    UISprite unidentifiedImg;
    [SerializeField]
    protected UILabel itemAmountText;
    [SerializeField]
    UISprite backgroundImg;
    [SerializeField]
    protected GameObject itemAmountFull;
    [SerializeField]
    LongPressListener longPressListener;
    bool needToDoLongPressEvent;
    /// <summary>
    /// Frame sprite names indexed by rarity. Index 0 is the plain frame used after Init, and
    /// ItemData.rare picks the entry elsewhere, so rare must stay within 0 to 6 or the lookup
    /// throws.
    /// </summary>
    private readonly string[] backgroundImgName = new string[] {
        "ImgFrame",
        "ImgFrame_001",
        "ImgFrame_002",
        "ImgFrame_003",
        "ImgFrame_004",
        "ImgFrame_005",
        "ImgFrame_006"
    };

    /// <summary>
    /// Returns the slot to an empty but active state. Every setter calls it first, and
    /// ItemObjectDoubleDynamic overrides it to reset its own counters before running this base
    /// version.
    /// </summary>
    protected virtual void Init() {
        ItemData = null;
        treasureData = null;
        itemAmount = 0;
        isIdentify = false;
        item.mainTexture = null;
        item.enabled = false;
        sliceImg.gameObject.SetActive(false);
        unidentifiedImg.enabled = false;
        if (itemAmountFull != null) {
            itemAmountFull.gameObject.SetActive(false);
        }
        itemAmountText.enabled = false;
        // Because both callbacks are cleared here, any handler added through AddLongPressListener
        // before a setter runs is lost.
        if (longPressListener != null) {
            longPressListener.onLongPress = null;
            longPressListener.onClick = null;
        }

        gameObject.SetActive(true);
        if (backgroundImg != null) {
            backgroundImg.spriteName = backgroundImgName[0];
        }
    }

    /// <summary>
    /// 塞入檔案
    /// </summary>
    /// <param name="_itemData"></param>
    /// <param name="_itemAmount"></param>
    public virtual void SetItem(ItemData _itemData, int _itemAmount = 0) {
        if (_itemData == null) {
            Init();
            return;
        }

        // Equipment goes to SetEquipment as identified, so _itemAmount is ignored and the amount
        // label stays hidden.
        if (_itemData.IsEquipment()) {
            SetEquipment(_itemData, true);
            return;
        }
        Init();
        ItemData = _itemData;
        itemAmount = _itemAmount;
        if (longPressListener != null) {
            longPressListener.onLongPress = OnItemLongPress;
        }

        //設置圖片
        item.enabled = true;
        GUIModule.SetTexture(item, _itemData.spriteName);
        if (sliceImg != null) {
            TeldatiaNGUITools.SetSliceIcon(sliceImg, _itemData);
        }
        // The amount label shows only above one: an amount of 1 or the default 0 leaves it hidden,
        // while 3 shows "3".
        itemAmountText.enabled = _itemAmount > 1;
        SetItemAmountText();
        //設置邊框
        if (backgroundImg != null) {
            backgroundImg.spriteName = backgroundImgName[_itemData.rare];
        }
        return;
    }

    /// <summary>
    /// 塞入夥伴
    /// </summary>
    /// <param name="_partner"></param>
    public void SetPartner(Packet.Partner _partner) {
        if (_partner == null) {
            Init();
            return;
        }

        SetPartner(_partner.detail);
        return;
    }

    /// <summary>
    /// Shows only the partner's icon, and itemAmount becomes 1. No frame, amount label or
    /// long-press tooltip is set.
    /// </summary>
    public virtual void SetPartner(PartnerData _partnerData) {
        Init();
        if (_partnerData == null) {
            return;
        }
        itemAmount = 1;

        //設置圖片
        item.enabled = true;
        GUIModule.SetTexture(item, _partnerData.icon);
    }

    /// <summary>
    /// 塞入NewEquip
    /// </summary>
    /// <param name="_equipment"></param>
    public void SetEquipment(Packet.Equipment _equipment) {
        if (_equipment == null) {
            Init();
            return;
        }

        // Resolves the packet's equipId to its ItemData; an unknown id logs a warning and blanks
        // the slot.
        ItemData equipData = TeldatiaModuleManager.dataModule.equipService.GetEquipData(_equipment.equipId);
        if (equipData == null) {
            TeldatiaDebug.LogWarning("ItemObject.SetEquipment()：找不到對應的 ItemData！！");
            Init();
            return;
        }

        SetEquipment(equipData, _equipment.IsIdentify());
    }

    public void SetEquipment(ItemData _itemData, bool _isIdentify) {
        Init();
        if (_itemData == null) {
            return;
        }
        ItemData = _itemData;
        itemAmount = 1;
        if (longPressListener != null) {
            longPressListener.onLongPress = OnItemLongPress;
        }
        item.enabled = true;
        GUIModule.SetTexture(item, ItemData.spriteName);
        // The unidentified mark is the inverse of the identify flag, so an unidentified piece
        // shows the mark over its icon.
        unidentifiedImg.enabled = !_isIdentify;
        isIdentify = _isIdentify;
        if (backgroundImg != null) {
            backgroundImg.spriteName = backgroundImgName[ItemData.rare];
        }
    }

    /// <summary>
    /// 塞入 TreasureData
    /// </summary>
    public void SetTreasure(Packet.Treasure _treasure) {
        if (_treasure == null) {
            Init();
            return;
        }

        treasureData = TeldatiaModuleManager.dataModule.treasureService.GetTreasureData(_treasure.treasureId);
        if (treasureData == null) {
            TeldatiaDebug.LogWarning("ItemObjectBase.SetTreasure()：找不到對應的 TreasureData！！");
            Init();
            return;
        }

        SetTreasure(treasureData);
    }

    /// <summary>
    /// ItemData comes from the treasure's itemId, which drives the tooltip and supplies the rarity
    /// for the frame. The icon uses the treasure's own sprite.
    /// </summary>
    public void SetTreasure(TreasureData _treasureData) {
        Init();
        if (_treasureData == null) {
            return;
        }
        treasureData = _treasureData;
        ItemData = treasureData.itemId;
        itemAmount = 1;
        if (longPressListener != null) {
            longPressListener.onLongPress = OnItemLongPress;
        }

        item.enabled = true;
        GUIModule.SetTexture(item, treasureData.spriteName);
        if (backgroundImg != null) {
            backgroundImg.spriteName = backgroundImgName[0];
        }
        if (backgroundImg != null) {
            backgroundImg.spriteName = backgroundImgName[treasureData.itemId.rare];
        }
    }
    /// <summary>
    /// 塞入 HallowsData
    /// </summary>
    public void SetHolyTreasure(Packet.HolyTreasure _holyTreasure) {
        if (_holyTreasure == null) {
            Init();
            return;
        }

        hallowsData = TeldatiaModuleManager.dataModule.holyTreasureService.GetHolyTreasureData(_holyTreasure.holyTreasureId);
        if (hallowsData == null) {
            TeldatiaDebug.LogWarning("ItemObjectBase.SetHolyTreasure()：找不到對應的 TreasureData！！");
            Init();
            return;
        }

        SetHolyTreasure(hallowsData);
    }
    /// <summary>
    /// Works like SetTreasure for holy treasures: the icon uses the hallows sprite, while ItemData
    /// and the frame rarity come from its itemId.
    /// </summary>
    public void SetHolyTreasure(HallowsData _hallowsData) {
        Init();
        if (_hallowsData == null) {
            return;
        }
        hallowsData = _hallowsData;
        ItemData = hallowsData.itemId;
        itemAmount = 1;
        if (longPressListener != null) {
            longPressListener.onLongPress = OnItemLongPress;
        }

        item.enabled = true;
        GUIModule.SetTexture(item, hallowsData.spriteName);
        if (backgroundImg != null) {
            backgroundImg.spriteName = backgroundImgName[hallowsData.itemId.rare];
        }
    }
    //--------------------
    //設置物品張數文字
    //--------------------
    protected virtual void SetItemAmountText() {
        itemAmountText.text = itemAmount.ToString();
    }

    /// <summary>
    /// Opens the tooltip only on press, not on release. It does nothing while the slot holds no
    /// ItemData, such as after SetPartner.
    /// </summary>
    protected virtual void OnItemLongPress(GameObject button, bool isPress) {
        if (ItemData == null) {
            return;
        }

        if (isPress) {
            TeldatiaModuleManager.guiModule.ShowItemTooltipResetPosition(gameObject, ItemData);
        }
    }

    public void Close() {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Adds to the handler a setter installed rather than replacing it. Call it after the setter,
    /// since Init clears the callbacks and setters reassign onLongPress.
    /// </summary>
    public void AddLongPressListener(LongPressListener.OnLongPress _longPressListener) {
        longPressListener.onLongPress += _longPressListener;
    }
}

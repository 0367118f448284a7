/*
 * Quantity picker for using a bag item. OpenByResources stores the optional demand box entry in a
 * static field. It then opens the existing instance, or loads one through FrontView and opens it
 * in the callback. OpenByScene caps treasure chests at maxCount, draws the icon and texts, and
 * starts the slider at the maximum. Slider moves become whole counts of at least one.
 * OnUseItemClick passes the chosen count to BagWindow: for plain items only after a cap check on
 * AP, arena points and infinite tickets, and for demand boxes after asking for confirmation when
 * the reward would overflow.
 */
using UnityEngine;
using Packet;

public class UseItemWindow : FrontView {
    private const int EffectTreasureChest = 18;
    private const int EffectRecoverAP = 0;

    [Tooltip("bar條上的數字")]
    public UILabel ThurmText;
    [Tooltip("bar條")]
    public UISlider SliderBar;
    [Tooltip("碎片數量")]
    public UISprite SliceIcon;
    [Tooltip("道具texture")]
    public UITexture TextureIcon;
    [Tooltip("道具名稱")]
    public UILabel ItemName;
    [Tooltip("目前持有")]
    public UILabel ItemText;
    [Tooltip("所需鑰匙數量")]
    public UILabel KeyCount;

    public GameObject itemBg;
    public GameObject keyBg;
    
    private Pack thisItem;
    private int itemAmount;
    public int nowAmount;
    private bool limitMax;
    private Pack chestKey;

    /// <summary>
    /// Set in Awake; OpenByResources reuses it when it exists.
    /// </summary>
    private static UseItemWindow inst = null;
    /// <summary>
    /// Static, and overwritten on every open; null means a plain item use rather than a demand box
    /// reward.
    /// </summary>
    private static DemandBoxData demandBoxIndex;
    /// <summary>
    /// Limit on treasure chests opened at once.
    /// </summary>
    private int maxCount = 10;
    private int minCount = 1;

    void Awake() {
        inst = this;
    }

    public static void OpenByResources(Pack data, bool showKey = false, DemandBoxData demandData = null) {
        // Stored before opening so OpenByScene sees it even when the window is created
        // asynchronously.
        demandBoxIndex = demandData;
        if (inst == null) {
            FrontView.GetFrontView<UseItemWindow>((UseItemWindow UseItemWindow) => {
                UseItemWindow.OpenByScene(data, showKey);
            });
        }
        else {
            inst.OpenByScene(data, showKey);
        }
    }

    private void OpenByScene(Pack data, bool showKey) {
        Open();
        thisItem = data;

        //道具上限
        if (thisItem.detail.effect == EffectTreasureChest) {
            // Holding 25 chests gives a selectable range of 10 with limitMax set; 7 chests give a
            // range of 7.
            if (thisItem.amount > maxCount) {
                limitMax = true;
                itemAmount = maxCount;
            } else {
                limitMax = false;
                itemAmount = thisItem.amount;
            }
        } else {
            limitMax = false;
            itemAmount = thisItem.amount;
        }
        //icon判別
        if (demandBoxIndex == null) {
            BagWindow.Inst.SetBagIcon(thisItem.detail.spriteName, TextureIcon);
            TeldatiaNGUITools.SetSliceIcon(SliceIcon, thisItem.detail);

        } else {
            BagWindow.Inst.SetBagIcon(demandBoxIndex.itemId.spriteName, TextureIcon);
            TeldatiaNGUITools.SetSliceIcon(SliceIcon, demandBoxIndex.itemId);
        }
        //文字上的設定
        ItemName.text = thisItem.detail.name.ToString();
        ItemText.text = thisItem.amount.ToString();
        // Exactly one of the two backgrounds is visible: the key layout when showKey is true.
        itemBg.SetActive(!showKey);
        keyBg.SetActive(showKey);
        
        //直接將道具的值設定成最大
        AmountToMax();
    }

    public void OnAmountChang(float amount) {
        // Rounds up and clamps to at least one: with a range of 10, a slider at 0.34 gives 4, and
        // a slider at 0 gives 1.
        int tempInt = Mathf.CeilToInt(itemAmount * amount);

        if (tempInt < minCount) { tempInt = minCount; }

        UpdateThurm(tempInt);
    }

    public void UpdateThurm(int value) {
        nowAmount = value;
        ThurmText.text = value.ToString();
        if (KeyCount != null) {
            KeyCount.text = value.ToString();
        }       
    }

    public void sliderBar(int value) {
        UpdateThurm(value);
        // Moves the slider to the matching fraction of the range, for example 5 of 10 sets it to
        // 0.5.
        SliderBar.value = (float)value / itemAmount;   
    }

    public void AmountToMax() {
        if (limitMax) {
            sliderBar(maxCount);
        } else {
            sliderBar(itemAmount);
        }
    }

    public void AmountToMin() {//最小只能選一個
        sliderBar(minCount);
    }

    public void OnUseItemClick() {
        if (demandBoxIndex == null) {
            // The cap check returns true after showing its own message, and the window then stays
            // open.
            if (!CheckAmountOverItemsAndShowMessage()) {
                BagWindow.Inst.OnUseItemClick(nowAmount);
                OnClose();
            }
        } else {
            // Total reward is the per-box amount times the boxes opened: 5 per box, 3 boxes and 90
            // in the bag give 105, which exceeds a limit of 100 and asks for confirmation.
            int haveAmount = demandBoxIndex.amount * nowAmount;
            int bagAmount = TeldatiaModuleManager.dataModule.bagService.FindByItemId(demandBoxIndex.itemId.id).amount;
            if (demandBoxIndex.itemId.limit < haveAmount + bagAmount) {//判斷道具是否滿出現咚咚咚
                string Title = TeldatiaModuleManager.dataModule.GetGameText("BAG_USE_ITEM_FULL_TITLE");
                string Message = string.Format(TeldatiaModuleManager.dataModule.GetGameText("BAG_USE_ITEM_FULL_MESSAGE"), demandBoxIndex.itemId.name);
                string SubMessage = TeldatiaModuleManager.dataModule.GetGameText("BAG_USE_ITEM_FULL_SUB_MESSAGE");
                string ButtonText_Yes = TeldatiaModuleManager.dataModule.GetGameText("BAG_USE_ITEM_FULL_BUTTON_YES");
                string ButtonText_No = TeldatiaModuleManager.dataModule.GetGameText("BAG_USE_ITEM_FULL_BUTTON_NO");
                System.Action yesAction = () => {
                    // Runs only if the player accepts the overflow dialog.
                    BagWindow.Inst.OnUseItemClick(nowAmount, demandBoxIndex);
                };
                NewMessageWindow.Subtitle(Title, Message, SubMessage, false, null, yesAction,
                                          ButtonText_No, ButtonText_Yes, false);
            } else {
                BagWindow.Inst.OnUseItemClick(nowAmount, demandBoxIndex);
            }
            // The window closes right away in both branches; the dialog carries on by itself.
            OnClose();
        }
    }



    private bool CheckAmountOverItemsAndShowMessage() {
        var dataModule = TeldatiaModuleManager.dataModule;
        var idOfItem = thisItem.detail.id;//道具 ID
        System.Action showErrorMsg = () => {
            NewMessageWindow.Basic(
                dataModule.GetGameText("USE_ADD_ITEM_LIMIT_TITLE"),
                dataModule.GetGameText("USE_ADD_ITEM_LIMIT_MSG"),
                true);
        };
        //用道具加的體力上限判斷
        if (idOfItem == ParameterData.Find(ParameterEnum.AP_RECOVER_ITEM_1) || idOfItem == ParameterData.Find(ParameterEnum.AP_RECOVER_ITEM_2) ||
            idOfItem == ParameterData.Find(ParameterEnum.AP_RECOVER_ITEM_3) || thisItem.detail.effect == EffectRecoverAP)
        {

            // Each AP item adds value per use: 2 items worth 30 with 50 AP give 110, which is
            // rejected if the AP limit is 100.
            long totalAP = thisItem.detail.value * nowAmount + dataModule.playerService.AP;
            if (totalAP > dataModule.bagService.itemAp.detail.limit)
            {
                showErrorMsg();
                return true;
            }

        }
        //用道具加的競技場體力上限判斷
        else if (idOfItem == Constants.ItemId.ArenaPointAddItem)
        {
            

            // Arena items add one point per item used, so only the count is added.
            long totalapr = nowAmount + dataModule.playerService.ArenaPoint;
            if (totalapr > dataModule.bagService.itemArenaPoint.detail.limit)
            {
                showErrorMsg();
                return true;
            }
        }
        //用道具加的無限體力上限判斷
        else if (idOfItem == Constants.ItemId.InfinitePointAddItem)
        {
            long totalip = nowAmount + dataModule.playerService.InfiniteTicket;
            if (totalip > dataModule.bagService.itemInfiniteTicket.detail.limit)
            {
                showErrorMsg();
                return true;
            }
        }

        // Items with no cap rule, and counts within their cap, pass the check.
        return false;
    }
}

/*
 * Fills in the draw panel's two buttons, single and ten, from a KachaDetail and a KachaObject.
 * SetKachaObject stores both, then calls Init, which hides the buttons, clears the free-time text
 * and reloads the partner and equipment lists to show. It then calls ShowKachaButton to rebuild
 * the panel. ShowKachaButton picks between the ticket-stock view and the price view for each
 * button and loads the matching sprites. It then shows either the free-draw state or the countdown
 * to the next free draw. RefreshKachaButton re-runs ShowKachaButton after the first
 * SetKachaObject, and subclasses override Init, SetupCostCount, SetupTenCostCount and ShowModel.
 */
using Packet;
using System;
using System.Collections.Generic;

public class KachaObjectBase : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Set only by SetKachaObject; RefreshKachaButton checks it for null before anything reads it.
    /// </summary>
    protected KachaDetail kachaDetail;
    protected KachaObject kachaObject;
    /// <summary>
    /// Both lists are reloaded from kachaDetail on every Init, so they always belong to the current
    /// pool.
    /// </summary>
    protected List<PartnerData> showPartnerDatas;
    protected List<ItemData> showEquipmentDatas;

    [UnityEngine.SerializeField]
    private UIGrid kachaButtonGrid;
    /// <summary>
    /// 單抽價格沒有折扣活動時
    /// </summary>
    [UnityEngine.TooltipAttribute("單抽價格沒有折扣活動時")]
    public UnityEngine.GameObject singleKachaNoSaleActivity;
    /// <summary>
    /// 單抽
    /// </summary>
    [UnityEngine.SerializeField]
    private UnityEngine.GameObject singleKachaButton;
    /// <summary>
    /// 單抽互動區
    /// </summary>
    [UnityEngine.SerializeField]
    private UnityEngine.GameObject singleKachaButtonRequire;
    /// <summary>
    /// 單抽所需圖示
    /// </summary>
    [UnityEngine.SerializeField]
    private UISprite singleKachaRequireImg;
    /// <summary>
    /// 單次抽價格
    /// </summary>
    [UnityEngine.SerializeField]
    protected UILabel singleKachaRequireAmount;
    /// <summary>
    /// 單抽庫存互動區
    /// </summary>
    [UnityEngine.SerializeField]
    private UnityEngine.GameObject singleKachaButtonTicketInventory;
    /// <summary>
    /// 單抽轉蛋卷圖
    /// </summary>
    [UnityEngine.SerializeField]
    private UISprite singleKachaTicketInventoryImg;
    /// <summary>
    /// 轉蛋卷數量
    /// </summary>
    [UnityEngine.SerializeField]
    private UILabel singleKachaTicketInventoryAmount;
    /// <summary>
    /// 単抽說明
    /// </summary>
    [UnityEngine.SerializeField]
    private UILabel singleKachaTicketText;

    /// <summary>
    /// 轉蛋卷圖示
    /// </summary>
    [UnityEngine.TooltipAttribute("轉蛋卷圖示")]
    public UISprite ticketSprite;

    /// <summary>
    /// 單抽免費
    /// </summary>
    [UnityEngine.SerializeField]
    private UnityEngine.GameObject firstStatusButtonEffect;

    /// <summary>
    /// 十抽價格沒有折扣活動時
    /// </summary>
    [UnityEngine.TooltipAttribute("十抽價格沒有折扣活動時")]
    public UnityEngine.GameObject tenKachaNoSaleActivity;
    /// <summary>
    /// 十抽區
    /// </summary>
    [UnityEngine.SerializeField]
    protected UnityEngine.GameObject tenKachaButton;
    /// <summary>
    /// 十抽互動區
    /// </summary>
    [UnityEngine.SerializeField]
    private UnityEngine.GameObject tenKachaButtonRequire;
    /// <summary>
    /// 十抽所需圖示
    /// </summary>
    [UnityEngine.SerializeField]
    private UISprite tenKachaRequireImg;
    /// <summary>
    /// 十次抽價格
    /// </summary>
    [UnityEngine.SerializeField]
    protected UILabel tenKachaRequireAmount;
    /// <summary>
    /// 十抽庫存互動區
    /// </summary>
    [UnityEngine.SerializeField]
    private UnityEngine.GameObject tenKachaButtonTicketInventory;
    /// <summary>
    /// 十抽轉蛋卷圖
    /// </summary>
    [UnityEngine.SerializeField]
    private UISprite tenKachaTicketInventoryImg;
    /// <summary>
    /// 轉蛋卷數量
    /// </summary>
    [UnityEngine.SerializeField]
    private UILabel tenKachaTicketInventoryAmount;

    /// <summary>
    /// 增加一次十連抽獎勵
    /// </summary>
    [UnityEngine.SerializeField]
    private UnityEngine.GameObject addOnceBonusImg;
    /// <summary>
    /// 下次免費時間
    /// </summary>
    [UnityEngine.SerializeField]
    protected UILabel nextFreeTime;
    /// <summary>
    /// 下次免費時間物件
    /// </summary>
    [UnityEngine.SerializeField]
    private UnityEngine.GameObject nextFreeTimeObj;

    /// <summary>
    /// 免費抽訊息
    /// </summary>
    [UnityEngine.SerializeField]
    private UnityEngine.GameObject freeMessage;
    /// <summary>
    /// 一次抽訊息
    /// </summary>
    [UnityEngine.SerializeField]
    private UnityEngine.GameObject oneTimeMessage;

    /// <summary>
    /// 單抽價格有折扣活動時
    /// </summary>
    [UnityEngine.TooltipAttribute("單抽價格有折扣活動時")]
    public UnityEngine.GameObject singleKachaWithSaleActivity;
    /// <summary>
    /// 單抽價格有折扣時花費道具圖示
    /// </summary>
    [UnityEngine.TooltipAttribute("單抽價格有折扣時花費道具圖示")]
    public UISprite singleKachaWithSaleRequireImg;
    /// <summary>
    /// 單抽價格有折扣活動時原本花費
    /// </summary>
    [UnityEngine.TooltipAttribute("單抽價格有折扣活動時原本花費")]
    public UILabel singleKachaWithSaleActivityRequireAmount;
    /// <summary>
    /// 單抽價格有折扣活動時折扣後花費
    /// </summary>
    [UnityEngine.TooltipAttribute("單抽價格有折扣活動時折扣後花費")]
    public UILabel singleKachaWithSaleActivitySaleRequireAmount;

    /// <summary>
    /// 十抽價格有折扣活動時
    /// </summary>
    [UnityEngine.TooltipAttribute("十抽價格有折扣活動時")]
    public UnityEngine.GameObject tenKachaWithSaleActivity;
    /// <summary>
    /// 十抽價格有折扣時花費道具圖示
    /// </summary>
    [UnityEngine.TooltipAttribute("十抽價格有折扣時花費道具圖示")]
    public UISprite tenKachaWithSaleRequireImg;
    /// <summary>
    /// 十抽價格有折扣活動時原本花費
    /// </summary>
    [UnityEngine.TooltipAttribute("十抽價格有折扣活動時原本花費")]
    public UILabel tenKachaWithSaleActivityRequireAmount;
    /// <summary>
    /// 十抽價格有折扣活動時折扣後花費
    /// </summary>
    [UnityEngine.TooltipAttribute("十抽價格有折扣活動時折扣後花費")]
    public UILabel tenKachaWithSaleActivitySaleRequireAmount;

    /// <summary>
    /// Only subclasses read or write this flag; the base class never changes it.
    /// </summary>
    protected bool isShowDetailWindow = false;

    /// <summary>
    /// Overrides should call this first, because it runs the virtual Init, which fills the lists
    /// and resets state, before ShowKachaButton reads them.
    /// </summary>
    public virtual void SetKachaObject(KachaDetail newKachaDetail, KachaObject _kachaObject)
    {
        // 卡池切換時清理前一池
        if (kachaDetail != null && kachaDetail != newKachaDetail)
        {
            // Camera content is cleared by the previous pool's kachaType, so a different pool does
            // not leave the old model visible. Passing the same detail again skips this.
            KachaSystem.KachaCameraManager.Clear(kachaDetail.kachaType);
        }
        this.kachaDetail = newKachaDetail;
        this.kachaObject = _kachaObject;

        // Init hides both buttons first, and ShowKachaButton then turns on only the ones that
        // apply, so no button state carries over from the previous pool.
        Init();
        ShowKachaButton();
    }

    protected virtual void Init()
    {
        InitKachaButton();
        InitShowPartnerDatas();
        InitShowEquipmentItemDatas();
    }

    private void InitKachaButton()
    {
        this.singleKachaButton.SetActive(false);
        this.tenKachaButton.SetActive(false);
        GUIModule.SetupText(this.nextFreeTime, string.Empty);
    }

    private void InitShowPartnerDatas()
    {
        this.showPartnerDatas = this.kachaDetail.ShowPartnerDatas();
    }

    private void InitShowEquipmentItemDatas()
    {
        this.showEquipmentDatas = this.kachaDetail.ShowEquipmentItemDatas();
    }

    /// <summary>
    /// The two buttons are handled the same way: if the player owns tickets, the ticket icon and
    /// stock count are shown; otherwise the price area is shown. The free-draw timer then decides
    /// which message is shown under the single button.
    /// </summary>
    protected void ShowKachaButton()
    {
        //若單抽此時是canSale的時候
        bool canSale = Constants.KachaPlayerPrefs.IsShopCoinKacha(kachaDetail.kachaType) && TeldatiaModuleManager.dataModule.kachaService.IsFirstTopupStatus();
        // A negative singleCost hides the single button; zero or any positive price shows it.
        singleKachaButton.SetActive(kachaDetail.singleCost < 0 ? false : true);
        
        //夥伴抽-五十抽
        if (Constants.KachaPlayerPrefs.IsFriendKacha(kachaDetail.kachaType))
        {
            Packet.Pack kachaItem = TeldatiaModuleManager.dataModule.bagService.FindByItemId(kachaDetail.costItemId);
            // For friend pools, the ten button appears only when the bag holds the cost item with
            // at least twice singleCost. For example, with singleCost 5, an amount of 9 hides the
            // button and 10 shows it. A missing item also hides it.
            tenKachaButton.SetActive(kachaItem == null || kachaItem.amount < kachaDetail.singleCost * 2 ? false : true);
        }
        else
        {
            tenKachaButton.SetActive(kachaDetail.tenCost < 0 ? false : true);
        }

        // For example, tenTurnNum 11 shows the bonus image, while 10 or less hides it.
        addOnceBonusImg.SetActive(kachaDetail.tenTurnNum > 10);

        // The effect shows only for shop-coin pools while the first-top-up status is true.
        this.firstStatusButtonEffect.SetActive(canSale);
        // Re-lays out the button grid after the two buttons' active states change above.
        this.kachaButtonGrid.Reposition();

        // The ticket image and the price image are switched in opposite directions, so exactly one
        // of the two areas is visible for the single button.
        bool showSingleKachaTicket = this.kachaObject.HasKachaTicket();
        singleKachaTicketInventoryImg.enabled = showSingleKachaTicket;
        this.singleKachaButtonTicketInventory.SetActive(showSingleKachaTicket);
        singleKachaRequireImg.enabled = !showSingleKachaTicket;
        this.singleKachaButtonRequire.SetActive(!showSingleKachaTicket);
        if (showSingleKachaTicket)
        {
            SetSingleKachaTicketInventoryImg();
            singleKachaTicketInventoryAmount.text = string.Format("[000000]{0}[-]", this.kachaObject.GetTicketInventory().ToString());
        }
        else
        {
            // SetupCostCount is virtual, so a subclass can change how the price is shown.
            SetupCostCount();
        }

        bool showTenKachaTicket = this.kachaObject.HasTenKachaTicket();
        // Each ten-ticket widget is null-checked before use, so a prefab may leave it unassigned.
        if (tenKachaTicketInventoryImg != null) { tenKachaTicketInventoryImg.enabled = showTenKachaTicket; }
        if (tenKachaButtonTicketInventory != null) { tenKachaButtonTicketInventory.SetActive(showTenKachaTicket); }
        if (tenKachaRequireImg != null) { tenKachaRequireImg.enabled = !showTenKachaTicket; }
        if (tenKachaButtonRequire != null) { tenKachaButtonRequire.SetActive(!showTenKachaTicket); }
        if (showTenKachaTicket)
        {
            // SetTenKachaTicketInventoryImg throws NotSupportedException for any pool that is
            // neither shop-coin nor equipment.
            SetTenKachaTicketInventoryImg();
            tenKachaTicketInventoryAmount.text = string.Format("[000000]{0}[-]", this.kachaObject.GetTenKachaTicketInventory().ToString());
        }
        else
        {
            SetupTenCostCount();
        }

        // Runs in both branches, so the cost icons are loaded even while the ticket view is shown.
        SetCostItemImg();

        // The single button is reset to the green sprites on every refresh. Without this, a
        // copper, silver or gold style set for an earlier ticket would carry over.
        UIButton kachaTicketBtn = singleKachaButton.GetComponent<UIButton>();

        if (kachaTicketBtn != null)
        {
            kachaTicketBtn.normalSprite = "BtnKachaGreenNormal";
            kachaTicketBtn.pressedSprite = "BtnKachaGreenActive";
            kachaTicketBtn.hoverSprite = "BtnKachaGreenNormal";
            kachaTicketBtn.hoverSprite = "BtnKachaGreenNormal";

            if (singleKachaTicketText != null)
            {
                singleKachaTicketText.gameObject.SetActive(false);
            }
        }

        DataModule dataModel = TeldatiaModuleManager.dataModule;
        System.DateTime nextTime = this.kachaDetail.NextFreeTime;

        // DateTime.MinValue means the pool has no free timer: the countdown is hidden and only the
        // one-time message is shown.
        if (nextTime == System.DateTime.MinValue)
        {
            GUIModule.SetupText(this.nextFreeTime, string.Empty);
            if (nextFreeTimeObj != null) { nextFreeTimeObj.SetActive(false); }
            if (freeMessage != null) { freeMessage.SetActive(false); }
            if (oneTimeMessage != null) { oneTimeMessage.SetActive(true); }
        }
        else
        {
            if (nextFreeTimeObj != null) { nextFreeTimeObj.SetActive(true); }

            // Remaining time to the next free draw, measured against the game's time module rather
            // than the system clock.
            TimeSpan time = this.kachaDetail.NextFreeTime - TeldatiaModuleManager.timeModule.Now;

            // A free time that has already passed switches the single button to the free state.
            if (time.TotalMilliseconds <= 0)
            {
                ShowFreeKacha();
            }
            else
            {
                // Days are folded into hours so the text never wraps at 24. For example, 1 day 3
                // hours 4 minutes gives allHours 27.
                int allHours = time.Days * 24 + time.Hours;

                GUIModule.SetupText(this.nextFreeTime, dataModel.GetGameText("KACHA_HOUR_FORMAT", allHours, time.Minutes, time.Seconds));

                if (this.freeMessage != null) { this.freeMessage.SetActive(false); }
                if (this.oneTimeMessage != null)
                {
                    if (showSingleKachaTicket)
                    {
                        Packet.Pack itemdata = this.kachaObject.GetTicketItem();
                        // The general ticket keeps the default green button and the one-time
                        // message. Other tickets restyle the button below.
                        if (itemdata.itemId == ParameterData.Find(ParameterEnum.TICKET_ID_GENERAL_GASHAPON))
                        {
                            oneTimeMessage.SetActive(true);
                        }
                        else
                        {
                            if (kachaTicketBtn != null)
                            {
                                // The ticket's own sprite is set on ticketSprite before the button
                                // colour is chosen.
                                GUIModule.SetSprite(ticketSprite, itemdata.detail.spriteName);
                                // One-, two- and three-star tickets each get their own button
                                // sprites and hint text; any other ticket id only gets the sprite
                                // and the hidden message.
                                if (itemdata.itemId == ParameterData.Find(ParameterEnum.TICKET_ID_ONE_STAR_GASHAPON))
                                {
                                    kachaTicketBtn.normalSprite = "BtnBattleCopperNormal";
                                    kachaTicketBtn.pressedSprite = "BtnBattleCopperActive";
                                    kachaTicketBtn.hoverSprite = "BtnBattleCopperNormal";
                                    kachaTicketBtn.hoverSprite = "BtnBattleCopperNormal";
                                    if (singleKachaTicketText != null)
                                    {
                                        singleKachaTicketText.gameObject.SetActive(true);
                                        GUIModule.SetupText(this.singleKachaTicketText, dataModel.GetGameText("KACHA_WILL_ONE_STAR"));
                                    }
                                }
                                else if (itemdata.itemId == ParameterData.Find(ParameterEnum.TICKET_ID_TWO_STAR_GASHAPON))
                                {
                                    kachaTicketBtn.normalSprite = "BtnBattleSilverNormal";
                                    kachaTicketBtn.pressedSprite = "BtnBattleSilverActive";
                                    kachaTicketBtn.hoverSprite = "BtnBattleSilverNormal";
                                    kachaTicketBtn.hoverSprite = "BtnBattleSilverNormal";
                                    if (singleKachaTicketText != null)
                                    {
                                        singleKachaTicketText.gameObject.SetActive(true);
                                        GUIModule.SetupText(this.singleKachaTicketText, dataModel.GetGameText("KACHA_WILL_TWO_STAR"));
                                    }
                                }
                                else if (itemdata.itemId == ParameterData.Find(ParameterEnum.TICKET_ID_THREE_STAR_GASHAPON))
                                {
                                    kachaTicketBtn.normalSprite = "BtnBattleGoldNormal";
                                    kachaTicketBtn.pressedSprite = "BtnBattleGoldActive";
                                    kachaTicketBtn.hoverSprite = "BtnBattleGoldNormal";
                                    kachaTicketBtn.hoverSprite = "BtnBattleGoldNormal";
                                    if (singleKachaTicketText != null)
                                    {
                                        singleKachaTicketText.gameObject.SetActive(true);
                                        GUIModule.SetupText(this.singleKachaTicketText, dataModel.GetGameText("KACHA_WILL_THREE_STAR"));
                                    }
                                }
                            }
                            // For every ticket other than the general one, the one-time message is
                            // hidden.
                            oneTimeMessage.SetActive(false);
                        }
                    }
                    else
                    {
                        // Without tickets, the hint text is hidden and the one-time message is
                        // shown.
                        if (singleKachaTicketText != null)
                        {
                            singleKachaTicketText.gameObject.SetActive(false);
                        }

                        oneTimeMessage.SetActive(true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Hides the countdown, both the ticket and price areas, and both price variants, then shows
    /// only the free message on the single button.
    /// </summary>
    private void ShowFreeKacha()
    {
        GUIModule.SetupText(this.nextFreeTime, string.Empty);

        if (nextFreeTimeObj != null) { nextFreeTimeObj.SetActive(false); }

        singleKachaButtonTicketInventory.SetActive(false);
        singleKachaButtonRequire.SetActive(false);
        oneTimeMessage.SetActive(false);
        freeMessage.SetActive(true);

        singleKachaNoSaleActivity.SetActive(false);
        singleKachaWithSaleActivity.SetActive(false);
    }

    /// <summary>
    /// Both price icons use the item whose id comes from kachaObject.GetCostTypeItemID.
    /// MakePixelPerfect then resizes each sprite to its native size after the swap.
    /// </summary>
    private void SetCostItemImg()
    {
        ItemData itemData = TeldatiaModuleManager.dataModule.bagService.GetItemDataById(kachaObject.GetCostTypeItemID());
        GUIModule.CheckActivityIconAndChangeIcon(singleKachaRequireImg, itemData);
        singleKachaRequireImg.MakePixelPerfect();

        GUIModule.CheckActivityIconAndChangeIcon(tenKachaRequireImg, itemData);

        tenKachaRequireImg.MakePixelPerfect();
    }

    /// <summary>
    /// The checks run in order and the first match wins. Special and activity pools use the
    /// activity ticket, while shop-coin and equipment pools use the normal ticket. Money pools use
    /// a fixed item id.
    /// </summary>
    private void SetSingleKachaTicketInventoryImg()
    {
        ItemData itemData = null;

        if (Constants.KachaPlayerPrefs.IsSpecialKacha(kachaDetail.kachaType))
        {
            TeldatiaDebug.LogWarning("KachaObject.SetSingleKachaTicketInventoryImg()：" +
                "特殊召換轉蛋卷暫定用活動的");

            itemData = TeldatiaModuleManager.dataModule.bagService.GetItemDataById(
                Constants.ItemId.ACTIVITY_KACHA_TICKET);
        }

        else if (Constants.KachaPlayerPrefs.IsActivityKacha(kachaDetail.kachaType))
        {
            itemData = TeldatiaModuleManager.dataModule.bagService.GetItemDataById(
                Constants.ItemId.ACTIVITY_KACHA_TICKET);
        }

        else if (Constants.KachaPlayerPrefs.IsShopCoinKacha(kachaDetail.kachaType))
        {
            itemData = TeldatiaModuleManager.dataModule.bagService.GetItemDataById(
                Constants.ItemId.NORMAL_KACHA_TICKET);
        }

        else if (Constants.KachaPlayerPrefs.IsEquipKacha(kachaDetail.kachaType))
        {
            itemData = TeldatiaModuleManager.dataModule.bagService.GetItemDataById(
                Constants.ItemId.NORMAL_KACHA_TICKET);
        }
 
        else if (Constants.KachaPlayerPrefs.IsFriendKacha(kachaDetail.kachaType))
        {
        }

        else if (Constants.KachaPlayerPrefs.IsMoneyKacha(kachaDetail.kachaType))
        {
            itemData = TeldatiaModuleManager.dataModule.bagService.GetItemDataById(1703000027L);
        }

        else
        {
            // Any type not covered above stops the refresh with NotSupportedException.
            throw new NotSupportedException("未知的kachaType：" + kachaDetail.kachaType);
        }

        // An item id with no data in the bag service leaves the existing sprite unchanged.
        if (itemData == null) { return; }

        singleKachaTicketInventoryImg.spriteName = itemData.spriteName;
    }

    /// <summary>
    /// Only shop-coin and equipment pools have a ten-draw ticket; any other type throws.
    /// </summary>
    private void SetTenKachaTicketInventoryImg()
    {
        ItemData itemData = null;

        if (Constants.KachaPlayerPrefs.IsShopCoinKacha(kachaDetail.kachaType))
        {
            itemData = TeldatiaModuleManager.dataModule.bagService.GetItemDataById(
                ParameterData.Find(ParameterEnum.TICKET_ID_CHARACTER_TEN_GASHAPON));
        }

        else if (Constants.KachaPlayerPrefs.IsEquipKacha(kachaDetail.kachaType))
        {
            itemData = TeldatiaModuleManager.dataModule.bagService.GetItemDataById(
                ParameterData.Find(ParameterEnum.TICKET_ID_EQUIP_TEN_GASHAPON));
        }

        else
        {
            throw new NotSupportedException("未知的kachaType：" + kachaDetail.kachaType);
        }

        if (itemData == null) { return; }

        tenKachaTicketInventoryImg.spriteName = itemData.spriteName;
    }

    /// <summary>
    /// Shows the no-discount variant, hides the discount variant, and writes singleCost into the
    /// price label. Every widget is null-checked first.
    /// </summary>
    protected virtual void SetupCostCount()
    {
        if (singleKachaNoSaleActivity != null) { singleKachaNoSaleActivity.SetActive(true); }
        if (singleKachaWithSaleActivity != null) { singleKachaWithSaleActivity.SetActive(false); }
        if (singleKachaRequireAmount != null)
        {
            singleKachaRequireAmount.text = String.Format("[000000]{0}[-]", kachaDetail.singleCost.ToString());
        }
    }

    /// <summary>
    /// The same as SetupCostCount, but for the ten-draw price, which uses tenCost.
    /// </summary>
    protected virtual void SetupTenCostCount()
    {
        if (tenKachaNoSaleActivity != null) { tenKachaNoSaleActivity.SetActive(true); }
        if (tenKachaWithSaleActivity != null) { tenKachaWithSaleActivity.SetActive(false); }
        if (tenKachaRequireAmount != null)
        {
            tenKachaRequireAmount.text = String.Format("[000000]{0}[-]", kachaDetail.tenCost.ToString());
        }
    }

    public void OnClick_KachaDetailButton()
    {
        KachaSystem.Inst.KachaDetailWindow.OpenByScene(this.kachaDetail);
    }

    /// <summary>
    /// kachaDetail is null until SetKachaObject runs, and ShowKachaButton reads it directly, so the
    /// check stops an early refresh from failing.
    /// </summary>
    public void RefreshKachaButton()
    {
        if (this.kachaDetail != null)
        {
            this.ShowKachaButton();
        }
    }

    /// <summary>
    /// Does nothing in the base class; subclasses that show a model override it.
    /// </summary>
    public virtual void ShowModel()
    {

    }

    
}

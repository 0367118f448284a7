/*
 * Drives one store page. SetStore resets the labels and asks the store service for fresh goods,
 * then SetUI reads the cached goods packet and fills the refresh cost and button, the closing-time
 * banner and the goods grid. goodsPacket is shared state filled by GetGoodsData, so the refresh,
 * cost and buy steps all depend on SetUI having run first. Buying checks the player's balance and
 * opens a diamond or guide window when it is short; otherwise it confirms through cost and
 * bag-full windows before sending the purchase. A refresh with a ticket in the bag is sent
 * straight away, otherwise a consume window asks for shop coins, and both paths end by rerunning
 * SetUI.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using Packet;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class StorePaneBase : MonoBehaviour
{
    /// <summary>
    /// Only shown as the cost label when the bag holds a refresh ticket; the amount actually
    /// charged is decided by the store service.
    /// </summary>
    const int REFRESH_TICKET_COST = 1;

    protected Store store;
    /// <summary>
    /// Null after Init until GetGoodsData runs, yet SetRefreshCost, SetGoodsList, Buy and
    /// RefreshCheck all dereference it.
    /// </summary>
    private RefreshGoodsPacketRes goodsPacket;
    /// <summary>
    /// Local time of the next goods refresh, converted from the packet's nextRefreshTime.
    /// </summary>
    protected DateTime refreshTime;

    [SerializeField] private StoreTitleBar titleBar;
    [SerializeField] protected GameObject refreshUI;
    [SerializeField] private UITable refreshCostTable;
    [SerializeField] private UISprite refreshCostIcon;
    [SerializeField] private UILabel refreshCostText;
    [SerializeField] private UISprite specialOfferRefreshCostIcon;
    [SerializeField] private UILabel specialOfferRefreshCostText;
    [SerializeField] private UIButton refreshButton;
    [SerializeField] private UILabel refreshCount;
    [SerializeField] private UIGrid goodsGrid;
    [SerializeField] private GameObject endTimeUI;
    [SerializeField] private UILabel endTimeText;

    /// <summary>
    /// Loaded at most once, the first time the grid needs more item objects than it already has.
    /// </summary>
    private GameObject storeGoodsPrefab;
    /// <summary>
    /// Pool of item objects reused across refreshes; it only grows, and surplus entries stay
    /// hidden.
    /// </summary>
    List<StoreGoodsObject> storeGoodsObjectList;

    private Color SPECIAl_OFFER_REFRESH_ENOUGH_COLOR = Color.black;
    private Color SPECIAl_OFFER_REFRESH_NOTENOUGH_COLOR = Color.red;

    public virtual void SetStore(Store _store)
    {
        // Grid and closing-time banner stay hidden until the new goods data arrives, so the
        // previous store's items don't flash.
        goodsGrid.gameObject.SetActive(false);
        endTimeUI.SetActive(false);

        store = _store;
        Init();

        StartCoroutine(UpdateGoodsData());
    }

    private IEnumerator UpdateGoodsData()
    {
        // Waits for the service to fetch this store's goods before building the UI from them.
        yield return StartCoroutine(TeldatiaModuleManager.dataModule.storeService.UpdateGoodsData(store));

        yield return StartCoroutine(SetUI());
    }

    protected virtual IEnumerator SetUI()
    {
        // Must come first: SetRefreshUI and SetGoodsList read the goodsPacket it fills.
        GetGoodsData();

        SetRefreshUI();

        SetEndTimer();

        yield return StartCoroutine(SetGoodsList());
    }

    protected virtual void Init()
    {
        goodsPacket = null;
        // new DateTime() is DateTime.MinValue, a placeholder until GetGoodsData sets the real
        // time.
        refreshTime = new DateTime();

        refreshUI.SetActive(false);
        refreshCostText.text = string.Empty;
        specialOfferRefreshCostText.text = string.Empty;
        refreshCount.text = string.Empty;
        endTimeText.text = string.Empty;

        SetBGM();

        SetTitleBar();
    }

    private void GetGoodsData()
    {
        goodsPacket = TeldatiaModuleManager.dataModule.storeService.GetGoodsPacket(store);

        refreshTime = TeldatiaModuleManager.timeModule.ConvertToLocalTime(goodsPacket.nextRefreshTime);
    }

    /// <summary>
    /// 暫時不設定子店家BGM
    /// </summary>
    private void SetBGM()
    {
    }

    private void SetTitleBar()
    {
        titleBar.SetTitleBar(store);
    }

    /// <summary>
    /// 設定更新UI
    /// </summary>
    protected virtual void SetRefreshUI()
    {
        // Stores without refreshing hide the whole refresh area and skip the cost and button
        // setup.
        if (store.IsRefreshStore())
        {
            refreshUI.SetActive(true);
            SetRefreshCost();
            SetRefreshButton();
        }
        else
        {
            refreshUI.SetActive(false);
        }

    }
    private void SetRefreshCost()
    {
        var refreshTicket = TeldatiaModuleManager.dataModule.bagService.FindByItemId(Constants.ItemId.STORE_REFRESH_TICKET);
        // Holding any ticket makes the ticket the shown cost, even when a coin special offer
        // exists.
        bool hasRefreshTicket = refreshTicket.amount > 0;

        if (hasRefreshTicket)
        {
            specialOfferRefreshCostIcon.gameObject.SetActive(false);
            refreshCostIcon.spriteName = refreshTicket.detail.spriteName;
            refreshCostText.text = REFRESH_TICKET_COST.ToString();
        }
        else
        {
            var money = TeldatiaModuleManager.dataModule.bagService.FindByItemId(Constants.ItemId.SHOP_COIN);
            StoreRefreshCostData refreshCostData = TeldatiaModuleManager.dataModule.storeService.GetRefreshCostData(goodsPacket);
            // A specialOffer of zero or more counts as an active offer, so zero shows as a free
            // refresh. Example: refreshPrice 50, specialOffer 30: the normal label shows 50 struck
            // through, the offer label shows 30, black if the bag holds at least 30 coins and red
            // otherwise.
            bool isSpecialOffer = refreshCostData.specialOffer >= 0;

            specialOfferRefreshCostIcon.gameObject.SetActive(isSpecialOffer);

            refreshCostIcon.spriteName = money.detail.spriteName;

            if (isSpecialOffer)
            {
                specialOfferRefreshCostIcon.spriteName = money.detail.spriteName;
                // [s]...[/s] is NGUI strikethrough markup, marking the normal price as replaced by
                // the offer.
                refreshCostText.text = string.Format("[s]{0}[/s]", refreshCostData.refreshPrice);
                specialOfferRefreshCostText.text = refreshCostData.specialOffer.ToString();

                if(money.amount >= refreshCostData.specialOffer )
                {
                    specialOfferRefreshCostText.color = SPECIAl_OFFER_REFRESH_ENOUGH_COLOR;
                }
                else
                {
                    specialOfferRefreshCostText.color = SPECIAl_OFFER_REFRESH_NOTENOUGH_COLOR;
                }
            }
            else
            {
                refreshCostText.text = refreshCostData.refreshPrice.ToString();
            }
        }

        // Icons were toggled and label widths changed, so the table must relayout.
        refreshCostTable.Reposition();
    }
    private void SetRefreshButton()
    {
        // Remaining refreshes: zero or below disables the button, and the count is also shown in
        // the button text.
        int excessRefreshCount = TeldatiaModuleManager.dataModule.storeService.GetExcessRefreshCount(store);
        if (excessRefreshCount > 0)
        {
            refreshButton.isEnabled = true;
            refreshButton.SetState(UIButtonColor.State.Normal, true);
        }
        else
        {
            refreshButton.isEnabled = false;
            refreshButton.SetState(UIButtonColor.State.Disabled, true);
        }

        refreshCount.text = TeldatiaModuleManager.dataModule.GetGameText( "STORE_REFRESH_BUTTON_TEXT", excessRefreshCount );
    }

    private void SetEndTimer()
    {
        // Store is null once a time store has closed; this stops further end-timer work.
        if(store == null)
        {
            return;
        }

        if (store.IsTimeStore())
        {
            //判斷當前如在開放時間內，關閉時畫面會直接被主畫面取代
            if (!store.IsOpeningHours())
            {
                // Clearing store before leaving makes later calls return at the null check above,
                // so the page switch happens only once.
                store = null;
                OnEndTimeup();
                return;
            }

            if (!endTimeUI.activeSelf) endTimeUI.SetActive(true);

            // Called each frame from Update for time stores, so the remaining time text keeps
            // updating.
            endTimeText.text = store.GetEndTimeText();
        }
        else if (endTimeUI.activeSelf)
        {
            endTimeUI.SetActive(false);
        }
    }

    /// <summary>
    /// 商品建構UI
    /// </summary>
    /// <returns></returns>
    private IEnumerator SetGoodsList()
    {
        if(storeGoodsObjectList == null)
        {
            storeGoodsObjectList = new List<StoreGoodsObject>();
        }

        // Grid stays hidden while its items are reset and rebuilt.
        goodsGrid.gameObject.SetActive(false);

        //所有商品先關閉
        for(int i = 0; i < storeGoodsObjectList.Count; i++)
        {
            storeGoodsObjectList[i].gameObject.SetActive(false);
        }

        // An empty or missing goods list leaves the grid hidden and every pooled item inactive.
        if( goodsPacket.storeGoodsList == null || goodsPacket.storeGoodsList.Count <= 0)
        {
            yield break;
        }

        // Example: 8 goods with 5 pooled objects gives addCount 3, so 3 are created; 3 goods with
        // 5 pooled gives -2, nothing is created and the two extra objects stay hidden.
        int addCount = goodsPacket.storeGoodsList.Count - storeGoodsObjectList.Count;

        //不夠要生成
        if (addCount > 0)
        {
            //還沒讀取過要讀取一次
            if (storeGoodsPrefab == null)
            {
                // The asset is looked up by the type name of StoreGoodsObject.
                yield return StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset(typeof(StoreGoodsObject).Name, (GameObject prefab) => {
                    storeGoodsPrefab = prefab;
                }));
            }

            //生成商品直到數量足夠
            while (addCount > 0)
            {
                var newStoreGoods = CreateUtils.CreateByPrefab<StoreGoodsObject>(storeGoodsPrefab, goodsGrid.transform);
                // Created inactive; the update loop below fills each one in.
                newStoreGoods.gameObject.SetActive(false);
                storeGoodsObjectList.Add(newStoreGoods);

                addCount--;
            }
        }

        goodsGrid.gameObject.SetActive(true);
        //更新商品資訊
        for (int i = 0; i < storeGoodsObjectList.Count; i++)
        {
            // Pooled objects beyond the current goods count are skipped and stay inactive.
            if (i >= goodsPacket.storeGoodsList.Count)
            {
                continue;
            }

            storeGoodsObjectList[i].gameObject.name += i;
            storeGoodsObjectList[i].SetStoreGoods(store, goodsPacket.storeGoodsList[i], OnClick_Buy);
            // Repositions after each item, so the grid is relaid out once per good.
            goodsGrid.Reposition();
        }

        yield break;
    }

    protected virtual void OnClick_Buy(StoreGoods storeGoods, ItemData buyItem, int buyItemAmount)
    {
        // Price and balance both use the goods' own currency, so shop-coin and other-currency
        // goods share this check.
        var price = storeGoods.IsSpecialOffer() ? storeGoods.specialOffer : storeGoods.sellPrice;
        var bagMoney = TeldatiaModuleManager.dataModule.bagService.FindByItemId(storeGoods.useMoney);

        //沒足夠的錢
        bool isEnough = bagMoney.amount >= price;
        if (!isEnough)
        {
            //要的是鑽石
            if (storeGoods.useMoney == Constants.ItemId.SHOP_COIN)
            {
                //打開鑽石商店窗
                BuyDiamondWindow.OpenByResources(price, BuyEndRefreshDataFunc);
            }
            else //否則開啟指引視窗
            {
                OpenNotEnoughMoney(storeGoods.useMoney);
            }
            return;
        }

        //Call back if Store IsBuy
        Action onBuyConfirm = () => {
            StartCoroutine(Buy(storeGoods));
        };

        // Opens the cost window; on confirm, a full bag for this item asks whether to keep buying
        // or open the bag, and otherwise buys at once.
        Action onFullCheck = () =>
        {
            var itemName = buyItem == null ? string.Empty : buyItem.name;

            string buyItemString = string.Format(TeldatiaModuleManager.dataModule.GetGameText("BUY_ITEM_MESSAGE"), itemName, storeGoods.amount);

            CostWindow.OpenStoreByResources(buyItem, storeGoods.amount, bagMoney.detail, price, delegate
            {
                if (TeldatiaModuleManager.dataModule.bagService.IsItemFull(buyItem.id))
                {
                    var _dm = TeldatiaModuleManager.dataModule;
                    var subtitle = string.Format( TeldatiaModuleManager.dataModule.GetGameText("STORE_FULL_MAX_BUY"), buyItem.name);
                    NewMessageWindow.Subtitle(_dm.GetGameText("STORE_FULL_TITLE"), subtitle, _dm.GetGameText("STORE_FULL_MAX_ITEM"), showClose: false, confirmAction: onBuyConfirm, cancelAction: () =>
                    {
                        BagWindow.OpenByResources();

                    }, confirmButtonName: _dm.GetGameText("STORE_FULL_KEEP_BUY"), cancelButtonName: _dm.GetGameText("STORE_FULL_CLEAR_BAG"));
                }
                else
                {
                    onBuyConfirm();
                }
            });

        };

        // Only items whose detail type is 8 first pass through the equip service's limit check,
        // which receives onFullCheck as its callback; all others open the cost window right away.
        var buyItemExist = TeldatiaModuleManager.dataModule.bagService.FindByItemId(buyItem.id);
        // 有在背包內 並且 是服飾
        if (buyItemExist.detail.type == 8)
        {
            // 穿著服飾的判斷有沒有超過數量上限
            TeldatiaModuleManager.dataModule.equipService.NormalEquipFullChecker(buyItemAmount, onFullCheck);
        }
        else
        {
            onFullCheck();
        }
    }

    /// <summary>
    /// 購買後刷新的callback。
    /// </summary>
    void BuyEndRefreshDataFunc()
    {
        //購買後如遇到錢不夠，再開啟購買鑽石窗會以此刷新使用。
        StartCoroutine(SetUI());
    }

    protected virtual IEnumerator Buy(StoreGoods storeGoods)
    {
        // Waits for the purchase request; GetResponse then reports whether it succeeded.
        yield return StartCoroutine(TeldatiaModuleManager.dataModule.storeService.BuyGoods(store, storeGoods));

        if (TeldatiaModuleManager.dataModule.storeService.GetResponse())
        {
            FloatingMessage.OpenByResources(
                TeldatiaModuleManager.dataModule.GetGameText("BUY_SUCCESS_MESSAGE")
            );

            // Tells each shown item the purchase finished, one item per frame; objects beyond the
            // goods count are skipped.
            for (var i = 0; i < storeGoodsObjectList.Count; i++)
            {
                if (i >= goodsPacket.storeGoodsList.Count)
                {
                    continue;
                }

                storeGoodsObjectList[i].OnBuyFinish();
                yield return null;
            }            
        }
    }

    public void OnClick_RefreshButton()
    {
        var excessRefreshCount = TeldatiaModuleManager.dataModule.storeService.GetExcessRefreshCount(store);

        // Ignores clicks once no refreshes remain, even if the button were still enabled.
        if (excessRefreshCount <= 0)
        {
            return;
        }

        var refreshTicket = TeldatiaModuleManager.dataModule.bagService.FindByItemId(Constants.ItemId.STORE_REFRESH_TICKET);
        bool hasRefreshTicket = refreshTicket.amount > 0;

        // With a ticket the refresh is sent without a confirmation window.
        if (hasRefreshTicket)
        {
            StartCoroutine(SendRefreshPacket());
        }
        else
        {
            PopupCheckRefreshWindow();
        }
    }

    protected virtual void PopupCheckRefreshWindow()
    {
        var _dm = TeldatiaModuleManager.dataModule;

        var title = _dm.GetGameText("STORE_REFRESH_TITLE");
        var excessRefreshCount = TeldatiaModuleManager.dataModule.storeService.GetExcessRefreshCount(store);
        var consumeMessage = _dm.GetGameText("STORE_REFRESH_INFO_TEXT", excessRefreshCount);
        var conssumeTicket = _dm.bagService.GetItemDataById(Constants.ItemId.STORE_REFRESH_TICKET);
        var consumeDiamond = _dm.bagService.GetItemDataById(Constants.ItemId.SHOP_COIN);

        // The consume window shows the shop-coin refresh cost and calls RefreshCheck when
        // confirmed.
        CostWindow.OpenConsumeWinByResources(title, consumeMessage, conssumeTicket, consumeDiamond, _dm.storeService.GetRefreshCostShopCoin(goodsPacket), RefreshCheck);
    }

    private void RefreshCheck()
    {
        var diamond = TeldatiaModuleManager.dataModule.bagService.FindByItemId(Constants.ItemId.SHOP_COIN);

        // Balance is read again at confirm time, since it may have changed while the window was
        // open.
        bool isEnough = diamond.amount >= TeldatiaModuleManager.dataModule.storeService.GetRefreshCostShopCoin(goodsPacket);

        if (!isEnough)
        {
            int shopCoin = TeldatiaModuleManager.dataModule.storeService.GetRefreshCostShopCoin(goodsPacket);
            BuyDiamondWindow.OpenByResources(shopCoin, BuyEndRefreshDataFunc);
        }
        else
        {
            StartCoroutine(SendRefreshPacket());
        }
    }

    protected virtual void OpenNotEnoughMoney(long itemId)
    {
        // If any currency source row matches this item, the guide window lists the systems those
        // rows name; otherwise a plain message without guidance is shown.
        if (TeldatiaModuleManager.dataModule.LoadSourceData<CurrencySourceData>().Where(x => x.itemId.id == itemId).Select(x => (SystemIdEnum)x.system.value).ToList().Count() > 0)
        {
            GuideWindow.OpenByResources(
                TeldatiaModuleManager.dataModule.GetGameText("STORE_MONEY_NOT_ENOUGH_WINDOW_TITLE")
                , TeldatiaModuleManager.dataModule.GetGameText("STORE_MONEY_NOT_ENOUGH_WINDOW_MESSAGE")
                , TeldatiaModuleManager.dataModule.LoadSourceData<CurrencySourceData>().Where(x => x.itemId.id == itemId).Select(x => (SystemIdEnum)x.system.value).ToList()
            );
        }
        else
        {
            NewMessageWindow.Basic(
                TeldatiaModuleManager.dataModule.GetGameText("STORE_MONEY_NOT_ENOUGH_WINDOW_TITLE")
                , TeldatiaModuleManager.dataModule.GetGameText("STORE_MONEY_NOT_ENOUGH_WINDOW_MESSAGE_NO_TYPE")
                , true
                , null
                , string.Empty
                , false
            );
        }
    }

    virtual protected void Update()
    {
        // Each frame, time stores recheck opening hours and update the remaining-time text.
        if (store.IsTimeStore())
        {
            SetEndTimer();
        }
    }

    protected void OnRefreshTimeup()
    {
        // Same refetch-then-rebuild path as SetStore, but without resetting the labels first.
        StartCoroutine(UpdateGoodsData());
    }

    private void OnEndTimeup()
    {
        // Switches the static store view back to the menu, which hides this pane.
        StoreSystem.ChangePage(StoreSystem.StorePage.StoreMenu);
    }

    protected virtual IEnumerator SendRefreshPacket()
    {
        // Disabled while the request runs to block repeat clicks; SetUI's SetRefreshButton then
        // re-enables it from the new remaining count.
        refreshButton.isEnabled = false;
        refreshButton.SetState(UIButtonColor.State.Disabled, true);

        yield return StartCoroutine(TeldatiaModuleManager.dataModule.storeService.RefreshGoodsData(store));

        yield return StartCoroutine(SetUI());
    }
}

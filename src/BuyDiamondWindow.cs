/*
 * Shows a purchase window that offers one diamond package sized to cover the player's shortfall.
 * OpenByResources reuses the live window through the static inst, or loads one with GetFrontView.
 * OpenByScene then stores the shortfall and the three callbacks, fills the labels in setUIData,
 * and asks the IAP module to refresh, with GetVersionFinished filling the labels again when that
 * finishes. OnBuyClick sets promotion flags before OnIapBuy starts the purchase. After a
 * successful purchase the refresh callback runs and the window closes through OnClose, which also
 * runs the cancel callback and unregisters GetVersionFinished.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
/// <summary>
/// 購買鑽石頁面
/// </summary>
public class BuyDiamondWindow : FrontView {
    //標題文字
    [SerializeField]
    private UILabel windowTitle;
    //鑽石不足訊息文字
    [SerializeField]
    private UILabel lackText;
    //推薦購買文字
    [SerializeField]
    private UILabel recommendText;

    /// <summary>
    /// Set in Awake and cleared in OnDestroy. OpenByResources uses it to decide between loading a
    /// new window and reopening the existing one.
    /// </summary>
    private static BuyDiamondWindow inst = null;

    public UILabel needECoinLabel;
    public UILabel goodECoinLabel;
    //一般商品
    public GameObject normalGoodObject;
    public UISprite normalGoodTagSprite;
    public UILabel normalGoodMoneyLabel;
    /// <summary>
    /// 一般商品購買的幣值
    /// </summary>
    [Tooltip("一般商品購買的幣值")]
    public UILabel normalGoodCurrency;
    //加倍商品
    public GameObject doubleGoodObject;
    public UISprite doubleGoodTagSprite;
    public UILabel doubleGoodMoneyLabel;
    /// <summary>
    /// 加倍商品購買的幣值
    /// </summary>
    [Tooltip("加倍商品購買的幣值")]
    public UILabel doubleGoodCurrency;

    /// <summary>
    /// Holds the shortfall, not the total price. For example, if 500 is needed and the player has
    /// 120, it is 380. It can be zero or negative when the player already has enough, and it is
    /// passed to GoodECoinList unchanged.
    /// </summary>
    private int needECoin;
    /// <summary>
    /// Product id of the first package that setUIData picked. OnBuyClick and OnIapBuy use it to
    /// find the same item again in SellItemList.
    /// </summary>
    private int productId;
    private bool canClick = true;
    private Action buyEndRefreshDataFunc, cancelFunc, goIAPStoreFunc;
    /// <summary>
    /// Set before the first GetIapData request and never reset in this class, so the data is
    /// fetched at most once per window. If a later fill still finds no package, the label shows
    /// "---" instead of requesting again.
    /// </summary>
    private bool isGetIapData;

    /// <summary>
    /// Both currency labels default to "TWD." until setUIData finds a store currency for the chosen
    /// product.
    /// </summary>
    private void Awake() {
        inst = this;
        if (normalGoodCurrency != null) {
            normalGoodCurrency.text = "TWD.";
        }
        if (doubleGoodCurrency != null) {
            doubleGoodCurrency.text = "TWD.";
        }
    }

    /// <summary>
    /// 打開購買鑽石By載入資源檔
    /// </summary>
    /// <param name="_needECoin">需要的鑽石量</param>
    /// <param name="_buyEndRefreshDataFunc">購買成功結束後的 Refresh 委派</param>
    /// <param name="_cancelFunc">關閉此視窗的時候執行的委派</param>
    /// <param name="_goIAPStoreFunc">前往商城的時候執行的委派</param>
    public static void OpenByResources(int _needECoin, Action _buyEndRefreshDataFunc = null, Action _cancelFunc = null, Action _goIAPStoreFunc = null) {
        // With no live window the prefab is loaded asynchronously and opened in the callback;
        // otherwise the existing window is opened again with the new arguments.
        if (inst == null) {
            GetFrontView<BuyDiamondWindow>(delegate (BuyDiamondWindow buyDiamond)  {
                buyDiamond.OpenByScene(_needECoin, _buyEndRefreshDataFunc, _cancelFunc, _goIAPStoreFunc);
            });
        } else {
            inst.OpenByScene(_needECoin, _buyEndRefreshDataFunc, _cancelFunc, _goIAPStoreFunc);
        }
    }

    private void OpenByScene(int _needECoin, Action _buyEndRefreshDataFunc = null, Action _cancelFunc = null, Action _goIAPStoreFunc = null) {
        this.Open();
        // The balance is read once at open time, so the shortfall is not recalculated if the
        // balance changes while the window is showing.
        needECoin = _needECoin - TeldatiaModuleManager.dataModule.playerService.ECoin;
        buyEndRefreshDataFunc = _buyEndRefreshDataFunc;
        cancelFunc = _cancelFunc;
        goIAPStoreFunc = _goIAPStoreFunc;
        setUIData();
        // GetVersionFinished is the same method OnClose passes to DelDoFunc, which ties this
        // refresh request to the window's lifetime.
        TeldatiaModuleManager.iapSdkModule.CashInfoBcRefreshData(GetVersionFinished);
    }

    //設定相關Data
    private void setUIData() {
        windowTitle.text = TeldatiaModuleManager.dataModule.GetGameText("BUY_DIAMOND_WINDOW_TITLE");
        lackText.text = TeldatiaModuleManager.dataModule.GetGameText("BUY_DIAMOND_WINDOW_LACK");
        recommendText.text = TeldatiaModuleManager.dataModule.GetGameText("BUY_DIAMOND_WINDOW_RECOMMEND");
        needECoinLabel.text = needECoin.ToString();
        var iapModule = TeldatiaModuleManager.iapSdkModule;
        // Only the first entry of the returned list is shown and bought.
        var buyDiamondGoodList = iapModule.GoodECoinList(needECoin);
        if (buyDiamondGoodList != null && buyDiamondGoodList.Count > 0) {
            productId = buyDiamondGoodList[0].product_Id;
            // The SHOW_AMOUNT_TYPE text receives the base amount and the bonus amount for the
            // item's type as its two arguments.
            string goodECoin = string.Format(TeldatiaModuleManager.dataModule.GetGameText("SHOW_AMOUNT_TYPE"), buyDiamondGoodList[0].changeAmount, buyDiamondGoodList[0].GetBonusAmount(buyDiamondGoodList[0].itemType));
            goodECoinLabel.text = goodECoin;
            // Normal items use the normal panel. Any other item type, including normal_count, uses
            // the double panel.
            if (buyDiamondGoodList[0].itemType == IapSdkModule.sellItemDetail.enumItemType.normal) {
                normalGoodObject.SetActive(true);
                doubleGoodObject.SetActive(false);

                checkTag(buyDiamondGoodList[0], normalGoodTagSprite);
                string productCurrency = iapModule.GetProductCurrency(buyDiamondGoodList[0].Platrome_Product_Id);
                // An empty store currency falls back to "TWD."; otherwise the currency code gets a
                // trailing period.
                normalGoodCurrency.text = string.IsNullOrEmpty(productCurrency) ? "TWD." : productCurrency + ".";
                double productPay = iapModule.GetProductPay(buyDiamondGoodList[0].Platrome_Product_Id);
                // A store price of -1 falls back to the item's integer costAmount. Any other price
                // is shown with two decimals, so 90 becomes "90.00".
                normalGoodMoneyLabel.text = productPay == -1 ? buyDiamondGoodList[0].costAmount.ToString() : productPay.ToString("F2");
            } else {
                normalGoodObject.SetActive(false);
                doubleGoodObject.SetActive(true);

                checkTag(buyDiamondGoodList[0], doubleGoodTagSprite);
                string productCurrency = iapModule.GetProductCurrency(buyDiamondGoodList[0].Platrome_Product_Id);
                doubleGoodCurrency.text = string.IsNullOrEmpty(productCurrency) ? "TWD." : productCurrency + ".";
                double productPay = iapModule.GetProductPay(buyDiamondGoodList[0].Platrome_Product_Id);
                doubleGoodMoneyLabel.text = productPay == -1 ? buyDiamondGoodList[0].costAmount.ToString() : productPay.ToString("F2");
            }
        } else {
            // On the first empty result this fetches IAP data, and GetVersionFinished calls
            // setUIData again. On a later empty result it only shows "---".
            if (!isGetIapData) {
                isGetIapData = true;
                GetIapData();
            } else {
                goodECoinLabel.text = "---";
            }
        }
    }
    //檢查優惠方案切換
    private void checkTag(IapSdkModule.sellItemDetail item, UISprite _tagSprite) {
        string tagName = string.Empty;
        if (item.itemType == IapSdkModule.sellItemDetail.enumItemType.normal) {
            if (TeldatiaModuleManager.iapSdkModule.IsFirstActionTime) {
                tagName = "ImgVIPFrame_001";
            } else {
                if (item.IsActionTime() != null) {
                    tagName = "ImgVIPFrame_003";
                } else {
                    tagName = item.tagSprite;
                }
            }

        } else if (item.itemType == IapSdkModule.sellItemDetail.enumItemType.normal_count) {
            tagName = "ImgVIPFrame_002";
        } else {
            tagName = item.tagSprite;
        }
        GUIModule.SetSprite(_tagSprite, item.tagAtlas, tagName);
    }

    #region Button
    /// <summary>
    /// 購買
    /// </summary>
    public void OnBuyClick() {
        // For normal items, outside the first-action period, an active randomType action sets
        // IsRandomPage so the chances window opens after a successful purchase. Inside that period
        // IsCheckFirstActionTime is cleared; OnIapBuy later copies it into IsFirstActionTime.
        var firstBuyProduct = TeldatiaModuleManager.iapSdkModule.SellItemList.Where(x => x.product_Id == productId).FirstOrDefault();
        if (firstBuyProduct.itemType == IapSdkModule.sellItemDetail.enumItemType.normal) {
            if (!TeldatiaModuleManager.iapSdkModule.IsFirstActionTime) {
                if (firstBuyProduct.IsActionTime() != null && firstBuyProduct.IsActionTime().activityType == IapSdkModule.sellItemDetail.enumActionType.randomType) {
                    TeldatiaModuleManager.iapSdkModule.IsRandomPage = true;
                }
            } else {
                TeldatiaModuleManager.iapSdkModule.IsCheckFirstActionTime = false;
            }
        }
        OnIapBuy();
    }

    public void OnIapBuy() {
        LoadingAnimation.Open(LoadingAnimationType.NoMask);
        var iapModule = TeldatiaModuleManager.iapSdkModule;
        // The item is looked up before the asynchronous purchase so the callback uses it for
        // rarity and type checks.
        var buyProduct = TeldatiaModuleManager.iapSdkModule.SellItemList.Where(x => x.product_Id == productId).FirstOrDefault();
        iapModule.BuyOneProduct(productId, delegate (long errorCode) {
            // An error code of 0 means success; any other value goes to ShowErrorMessage, which
            // also closes the loading animation.
            if (errorCode == 0L) {
                FloatingMessage.OpenByResources(TeldatiaModuleManager.dataModule.GetGameText("IAP_BUY_SUCCESS"));

                if (buyProduct.itemType == IapSdkModule.sellItemDetail.enumItemType.normal ||
                    buyProduct.itemType == IapSdkModule.sellItemDetail.enumItemType.normal_count) {
                    // Only normal and normal_count purchases record their product id under
                    // "BuyProductId".
                    TeldatiaModuleManager.playerPrefsModule.SetInt("BuyProductId", productId, true);
                }

                // The flag is cleared right after the chances window opens, so it applies to one
                // purchase only.
                if (TeldatiaModuleManager.iapSdkModule.IsRandomPage) {
                    IAPStoreChancesWindow.OpenByResources(buyProduct.rareTop, buyProduct.rareBottom, iapModule.getRandomAmount, iapModule.getRandomPercent);
                    TeldatiaModuleManager.iapSdkModule.IsRandomPage = false;
                }

                if (TeldatiaModuleManager.iapSdkModule.IsFirstActionTime) {
                    // This ends the first-action period when OnBuyClick cleared
                    // IsCheckFirstActionTime. Otherwise it keeps whatever that flag holds.
                    iapModule.IsFirstActionTime = iapModule.IsCheckFirstActionTime;
                }

                if (buyEndRefreshDataFunc != null) {
                    buyEndRefreshDataFunc();
                }
                // OnClose also runs cancelFunc, so the cancel callback fires after a successful
                // purchase as well as on a plain close.
                OnClose();
                LoadingAnimation.Close();
            } else {
                ShowErrorMessage(errorCode);
            }
        });
    }
    /// <summary>
    /// 離開購買頁面前往商城
    /// </summary>
    public void OnClick_IapStoreButton() {
        // Goes through the 0.5-second click gate, so a double tap changes the view only once.
        if (CanClickCheck()) {
            TeldatiaModuleManager.guiModule.ChangeViewToIapStore();
            if (goIAPStoreFunc != null) {
                goIAPStoreFunc();
            }
        }
    }

    /// <summary>
    /// 離開購買鑽石頁面
    /// </summary>
    public void OnHomeClick() {
        if (CanClickCheck()) {
            TeldatiaModuleManager.guiModule.ChangeViewToHomepage();
        }
    }
    #endregion
    #region IAP
    /// <summary>
    /// 取得IapData
    /// </summary>
    private void GetIapData() {
        LoadingAnimation.Open(LoadingAnimationType.NoMask);
        TeldatiaModuleManager.iapSdkModule.GetVersion(GetVersionFinished);
    }
    /// <summary>
    /// On success it hides the loading animation and fills the UI again. On failure the error
    /// message gets OnHomeClick as its callback, which sends the player back to the homepage.
    /// </summary>
    private void GetVersionFinished(int errorCode) {
        if (errorCode == 0) {
            LoadingAnimation.Close();
            setUIData();
        } else {
            ShowErrorMessageForGetIapData(errorCode, OnHomeClick);
        }
    }
    #endregion
    #region ErrorMessage
    /// <summary>
    /// 顯示有SDK的Error Code
    /// </summary>
    /// <param name="errorCode"></param>
    /// <param name="callback">重新呼叫GetIapData之後的執行委派</param>
    public void ShowErrorMessage(long errorCode, Action callback = null) {
        LoadingAnimation.Close();
        //SDK定義錯誤
        string title = TeldatiaModuleManager.dataModule.GetGameText("ERROR_MESSAGE_TITLE");
        // The first group of codes opens an error window whose callback retries GetIapData. -99999
        // shows a floating store message, and -1 shows nothing. Any other code opens an error
        // window with the caller's callback, which is null when called from OnIapBuy.
        switch (errorCode) {
            case -380902L:
            case -380901L:
            case -380706L:
            case -380701L:
            case -380002L:
                NewMessageWindow.ErrorCode(title, errorCode, false, () => GetIapData());
                break;

            case -99999L:
                FloatingMessage.OpenByResources(TeldatiaModuleManager.dataModule.GetGameText("IAP_CANNOT_BUY_CHECK_STORE"));
                break;
            case -1L:
                break;
            default:
                NewMessageWindow.ErrorCode(title, errorCode, true, callback);
                break;
        }
    }
    //關閉時先執行關閉Action再找Destroy
    public override void OnClose() {
        // The cancel callback runs before the IAP callback is removed and before the base close.
        if (cancelFunc != null) {
            cancelFunc();
        }

        if (TeldatiaModuleManager.iapSdkModule != null) {
            TeldatiaModuleManager.iapSdkModule.DelDoFunc(GetVersionFinished);
        }
        base.OnClose();
    }

    /// <summary>
    /// 顯示SDK的Error Code on GetIapData
    /// </summary>
    /// <param name="errorCode"></param>
    /// <param name="callback">重新呼叫GetIapData之後的執行委派</param>
    public void ShowErrorMessageForGetIapData(long errorCode, Action callback = null) {
        //SDK定義錯誤
        string title = TeldatiaModuleManager.dataModule.GetGameText("ERROR_MESSAGE_TITLE");
        // Matches ShowErrorMessage without the retry group, and leaves the loading animation for
        // the caller to handle.
        switch (errorCode) {
            case -99999L:
                FloatingMessage.OpenByResources(TeldatiaModuleManager.dataModule.GetGameText("IAP_CANNOT_BUY_CHECK_STORE"));
                break;
            case -1L:
                break;
            default:
                NewMessageWindow.ErrorCode(title, errorCode, true, callback);
                break;
        }
    }
    #endregion

    /// <summary>
    /// 免Click Bug 正確的話會有動畫及音效誤差
    /// </summary>
    /// <returns></returns>
    public bool CanClickCheck() {
        // The first call passes and closes the gate for 0.5 seconds. For example, taps at 0.0 and
        // 0.3 seconds let only the first through, and a tap at 0.6 seconds passes again.
        if (canClick) {
            canClick = false;
            StartCoroutine(DelayClick());
            return true;
        } else {
            return false;
        }
    }

    private IEnumerator DelayClick() {
        yield return new WaitForSeconds(0.5f);
        canClick = true;
    }

    /// <summary>
    /// Clearing inst makes the next OpenByResources load a fresh window.
    /// </summary>
    public override void OnDestroy() {
        base.OnDestroy();
        inst = null;
    }
}

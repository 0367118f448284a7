/*
 * Runs the buy-AP window. On start it fills three recovery-item slots with the player's bag
 * amounts and shows the current AP offer and the remaining purchase count. A purchase is first
 * checked locally, then sent as a packet, and the offer is refreshed on success. Any error code
 * goes to a message or shop window. Update rewrites the two recovery countdown labels every frame.
 */
using System;
using UnityEngine;

public class BuyAP : MonoBehaviour
{
    [Tooltip("關閉按鈕"  )] public UIButton BTN_CLOSE;              // 關閉按鈕
    [Tooltip("道具列表"  )] public UISaveData[] UseApItemObjs; // 使用道具回復AP用的物件
    [Tooltip("購買體力按鈕"  )] public UIButton BTN_BUY;                // 購買體力按鈕

    [Tooltip("使用商城幣購買多少體力")] public UILabel BuyApMessage;                // 使用商城幣購買多少體力
    [Tooltip("購買體力花費商城幣數量")] public UILabel BuyApUseECoinAmount;         // 購買體力花費商城幣數量
    [Tooltip("購買後獲得多少體力"  )] public UILabel BuyApReturnAmount;           // 購買後獲得多少體力
    [Tooltip("剩餘購買次數"     )] public UILabel BuyApCount;                    // 剩餘購買次數

    [Tooltip("AP恢復1點")] public UILabel RecoverOne; // AP恢復1點
    [Tooltip("AP全部恢復")] public UILabel RecoverAll; // AP全部恢復

    private IPlayerService playerService;

    // Use this for initialization
    private void Start()
    {
        // 取得玩家資訊
        playerService = TeldatiaModuleManager.dataModule.playerService;

        // 設定回復AP道具
        IBagService service = TeldatiaModuleManager.dataModule.bagService;
        // Three item ids come from the parameter table, and slot i of UseApItemObjs gets item i,
        // so the array needs at least three entries.
        long[] items = {
            ParameterData.Find (ParameterEnum.AP_RECOVER_ITEM_1),
            ParameterData.Find (ParameterEnum.AP_RECOVER_ITEM_2),
            ParameterData.Find (ParameterEnum.AP_RECOVER_ITEM_3) };

        for (int i = 0; i < items.Length; i++)
        {
            var pack = service.FindByItemId(items[i]);
            // The amount is taken from the bag entry found by the same item id.
            Packet.ItemAmount itemAmount = new Packet.ItemAmount()
            {
                itemId = items[i],
                amount = pack.amount,
            };

            UseApItemObjs[i].SetData(itemAmount);
        }
        UpdateData();
    }

    private void Update()
    {
        UpdateTime();
    }

    public void ClearData()
    {
        GUIModule.SetupText(BuyApMessage, string.Empty);
        GUIModule.SetupText(BuyApUseECoinAmount, string.Empty);
        GUIModule.SetupText(BuyApReturnAmount, string.Empty);
        GUIModule.SetupText(BuyApCount, string.Empty);
    }

    // 更新訊息
    public void UpdateData()
    {
        var dataModule = TeldatiaModuleManager.dataModule;
        var data = dataModule.buyItemService.GetBuyApData(-1);

        // The offer labels are written only when offer data exists; otherwise they keep their
        // previous text.
        if (data != null)
        {
            GUIModule.SetupText(BuyApMessage, dataModule.GetGameText("USE_ECOIN_EXCHANGE_ACTION_POINT", data.getAp.ToString()));
            GUIModule.SetupText(BuyApUseECoinAmount, data.costShopCoin.ToString());
            GUIModule.SetupText(BuyApReturnAmount, data.getAp.ToString());
        }

        // Remaining purchases are the VIP limit minus purchases made: with a limit of 10 and 3
        // bought, the text gets 7 and 10.
        GUIModule.SetupText(BuyApCount, dataModule.GetGameText("COMMON_VALUE_DIVIDE_VALUE", 
            dataModule.playerService.vipData.buyAPCount - TeldatiaModuleManager
                .dataModule.buyItemService.BuyApCount, dataModule.playerService.vipData.buyAPCount));
    }

    /////////////////////////////////////////////////
    // private function
    /////////////////////////////////////////////////
    #region private function

    /// <summary>
    /// 設定按鈕事件
    /// </summary>
    [ContextMenu("設定按鈕事件")]
    public void SetupButtonEvnet()
    {
        // Handlers are added without clearing first, so each extra run adds another handler; the
        // context menu lets this run from the editor.
        if (BTN_CLOSE != null)
            EventDelegate.Add(BTN_CLOSE.onClick, OnCloseClick);

        if (BTN_BUY != null)
            EventDelegate.Add(BTN_BUY.onClick, OnBuyApClick);
    }

    // 關閉視窗
    public void OnCloseClick()
    {
        if (!BuyCoinWindow.CanClick())
            return;
        BuyCoinWindow.Close();
    }

    // 購買體力
    public void OnBuyApClick()
    {
        if (!BuyCoinWindow.CanClick())
            return;

        var result = TeldatiaModuleManager.dataModule.buyItemService.CheckBuyApRule();
        // A local result of 0 sends the purchase with a loading cover until the reply arrives. Any
        // other result goes straight to ErrorMessage without a request.
        if (result == 0)
        {
            LoadingAnimation.Open(LoadingAnimationType.NoMask);
            TeldatiaModuleManager.dataModule.buyItemService.BuyApPacket((resPacket) =>
            {
                LoadingAnimation.Close();
                if (resPacket.errorCode == 0)
                {
                    UpdateData();
                }
                else
                {
                    ErrorMessage(resPacket.errorCode);
                }
            });
        }
        else
        {
            ErrorMessage(result);
        }
    }

    /// <summary>
    /// 錯誤訊息
    /// </summary>
    /// <param name="errorCode"></param>
    public void ErrorMessage(long errorCode)
    {
        switch (errorCode)
        {
            case -300603: // VIP等級不足
                MessageWindow.OpenVipNotEnough();
                break;

            case -300602: // {0}不足,請問是否需要前往商城購買?
                BuyApData data = TeldatiaModuleManager.dataModule.buyItemService.GetBuyApData(-1);
                // Opens the diamond purchase window with the current offer's cost and passes
                // UpdateData so the labels refresh afterwards.
                BuyDiamondWindow.OpenByResources(data.costShopCoin, new Action(UpdateData));
                break;

            // Unlisted codes show a generic error and also close the purchase window.
            default:
                MessageWindow.OpenUnknownError(errorCode, null);
                BuyCoinWindow.Close();
                break;
        }
    }

    /// <summary>
    /// 更新時間
    /// </summary>
    private void UpdateTime()
    {
        if (RecoverOne != null)
        {
            TimeSpan time = TeldatiaModuleManager.dataModule.playerService.RecoverAp;
            // A zero span shows a placeholder instead of a time.
            if (time == TimeSpan.Zero)
            {
                RecoverOne.text = "--:--:--";
            }
            else
            {
                // Formats as padded hh:mm:ss, so 1 h 5 m 9 s becomes "01:05:09"; only the Hours
                // component is used, without whole days.
                RecoverOne.text = string.Format("{0}:{1}:{2}", time.Hours.ToString().PadLeft(2, '0'), time.Minutes.ToString().PadLeft(2, '0'), time.Seconds.ToString().PadLeft(2, '0'));
            }
        }

        if (RecoverAll != null)
        {
            TimeSpan time = TeldatiaModuleManager.dataModule.playerService.RecoverAllAp;
            if (time == TimeSpan.Zero)
            {
                RecoverAll.text = "--:--:--";
            }
            else
            {
                RecoverAll.text = string.Format("{0}:{1}:{2}", time.Hours.ToString().PadLeft(2, '0'), time.Minutes.ToString().PadLeft(2, '0'), time.Seconds.ToString().PadLeft(2, '0'));
            }
        }
    }

    #endregion private function
}

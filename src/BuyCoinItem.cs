/*
 * Each list item reads its offer from the attached UISaveData and acts on the offer's concrete
 * type, both to fill the labels and to buy. Show gets the offer's cost, amount, bonus and icon
 * index. A click checks the service's local rule for the offer id, then sends the purchase under a
 * loading animation. On the answer it raises buySuccessEvent or opens an error window.
 */
using System;
using UnityEngine;

/// <summary>
/// One offer of the BuyCoin list (BuyMoneyData, InfiniteBuyData, BuyBpData or BuyCpData held by
/// its UISaveData): shows the diamond cost and what it gives, and buys it on click.
/// buySuccessEvent runs after a successful purchase.
/// </summary>
[RequireComponent(typeof(UISaveData))]
public class BuyCoinItem : UIGetSaveData
{
    [Tooltip("花費商城幣")] public UILabel CostLabel;
    [Tooltip("獲得數量")] public UILabel AmountLabel;
    [Tooltip("額外贈送")] public UILabel PlusLabel;
    [Tooltip("圖示")] public UISprite Icon;
    [Tooltip("圖示名稱, 依 iconIndex")] public string[] IconSpriteNames;

    public event Action buySuccessEvent;

    public override void UpdateData()
    {
        object data = saveObj;
        if (data is BuyMoneyData)
        {
            BuyMoneyData d = (BuyMoneyData)data;
            Show(d.shopCoin, d.money, d.plusMoney, d.iconIndex);
        }
        else if (data is InfiniteBuyData)
        {
            InfiniteBuyData d = (InfiniteBuyData)data;
            Show(d.costShopCoin, d.ticket, d.plusTicket, d.iconIndex);
        }
        else if (data is BuyBpData)
        {
            BuyBpData d = (BuyBpData)data;
            Show(d.shopCoin, d.bp, d.plusBp, d.iconIndex);
        }
        else if (data is BuyCpData)
        {
            BuyCpData d = (BuyCpData)data;
            Show(d.shopCoin, d.cp, d.plusBp, d.iconIndex);
        }
        else
        {
            // Data of any other type, or none, blanks the labels, while the icon keeps its last
            // sprite.
            ClearData();
        }
    }

    public override void ClearData()
    {
        GUIModule.SetupText(CostLabel, string.Empty);
        GUIModule.SetupText(AmountLabel, string.Empty);
        GUIModule.SetupText(PlusLabel, string.Empty);
    }

    private void Show(int cost, int amount, int plus, int iconIndex)
    {
        GUIModule.SetupText(CostLabel, cost.ToString());
        GUIModule.SetupText(AmountLabel, amount.ToString());
        // A bonus of zero or less leaves the label empty; a bonus of 50 shows "+50".
        GUIModule.SetupText(PlusLabel, plus > 0 ? "+" + plus : string.Empty);
        // An index outside the sprite list leaves the icon as it was instead of throwing.
        if (Icon != null && IconSpriteNames != null && iconIndex >= 0 && iconIndex < IconSpriteNames.Length)
        {
            Icon.spriteName = IconSpriteNames[iconIndex];
        }
    }

    void OnClick()
    {
        // Clicks are ignored while the buy window does not allow them.
        if (!BuyCoinWindow.CanClick())
        {
            return;
        }

        IBuyItemService buyItemService = TeldatiaModuleManager.dataModule.buyItemService;
        object data = saveObj;
        if (data is BuyMoneyData)
        {
            BuyMoneyData d = (BuyMoneyData)data;
            Buy(buyItemService.CheckBuyMoneyRule(d.id), d.shopCoin,
                () => buyItemService.BuyMoneyByIndex(d.id, res => OnBuyRes(res.errorCode, d.shopCoin)));
        }
        else if (data is InfiniteBuyData)
        {
            InfiniteBuyData d = (InfiniteBuyData)data;
            // This offer and the BuyCpData offer send the id cast to int; the others pass it
            // unchanged.
            Buy(buyItemService.CheckBuyInfiniteTicketRule(d.id), d.costShopCoin,
                () => buyItemService.BuyInfiniteTicketByIndex((int)d.id, res => OnBuyRes(res.errorCode, d.costShopCoin)));
        }
        else if (data is BuyBpData)
        {
            BuyBpData d = (BuyBpData)data;
            Buy(buyItemService.CheckBuyBpRule(d.id), d.shopCoin,
                () => buyItemService.BuyBpByIndex(d.id, res => OnBuyRes(res.errorCode, d.shopCoin)));
        }
        else if (data is BuyCpData)
        {
            BuyCpData d = (BuyCpData)data;
            Buy(buyItemService.CheckBuyCpRule(d.id), d.shopCoin,
                () => buyItemService.BuyCpByIndex((int)d.id, res => OnBuyRes(res.errorCode, d.shopCoin)));
        }
    }

    /// <summary>
    /// Sends the purchase when the local rule check passes, else shows why not.
    /// </summary>
    private void Buy(int ruleResult, int cost, Action send)
    {
        // Any nonzero rule result stops here, before the loading animation opens, so this path
        // needs no Close.
        if (ruleResult != 0)
        {
            ErrorMessage(ruleResult, cost);
            return;
        }
        LoadingAnimation.Open(LoadingAnimationType.NoMask);
        send();
    }

    private void OnBuyRes(long errorCode, int cost)
    {
        // Closes the animation opened in Buy on every answer, success or not.
        LoadingAnimation.Close();
        if (errorCode == 0)
        {
            if (buySuccessEvent != null)
            {
                buySuccessEvent();
            }
        }
        else
        {
            ErrorMessage(errorCode, cost);
        }
    }

    private void ErrorMessage(long errorCode, int cost)
    {
        // Server error codes and local rule results share this switch. The second case opens the
        // diamond purchase window with this offer's cost, and any code not listed goes to the
        // generic error window.
        switch (errorCode)
        {
            case -300203: // 今日購買次數已滿
                MessageWindow.OpenVipNotEnough();
                break;

            case -300202: // 商城幣不足
                BuyDiamondWindow.OpenByResources(cost);
                break;

            default:
                MessageWindow.OpenUnknownError(errorCode, null);
                break;
        }
    }
}

/*
 * Every frame, UpdateCount reads the player and bag services for the chosen ItemType. It rewrites
 * the count label and swaps the icon only when they differ from what is shown, and shows the plus
 * button only for types that can be bought. ChangeItemType and ChangeItemTypeByItemID change what
 * is counted and clear shownIcon, so the next update loads the new icon. OnBuyClick opens the
 * purchase window of the current type and passes BuyWindowAction on, or, for ShopCoin, switches to
 * the in-app store view.
 */
using System;
using UnityEngine;
using Packet;

/// <summary>
/// Top-bar counter of one currency or item: its icon and how many the player holds (AP as
/// AP/max), kept up to date every frame. The plus button opens the matching purchase window;
/// BuyWindowAction runs when that window closes.
/// </summary>
public class ShowItemCount : MonoBehaviour
{
    /// <summary>
    /// Each value picks a player field for the text and a bag pack for the icon in UpdateCount;
    /// TrialTowerPoint and NormalItem never show the plus button.
    /// </summary>
    public enum ItemType
    {
        Money,
        ShopCoin,
        ApDivideMax,
        ArenaPointTicket,
        TrialTowerPoint,
        InfiniteTicket,
        CobattleTicket,
        NormalItem,
    }

    [Tooltip("數量")]
    [SerializeField] private UILabel countText;
    [Tooltip("圖示")]
    [SerializeField] private UITexture iconTexture;
    [Tooltip("購買按鈕")]
    [SerializeField] private GameObject buyButton;

    [SerializeField] private ItemType itemType = ItemType.Money;

    /// <summary>
    /// The item counted when the type is NormalItem.
    /// </summary>
    public long itemId = -1L;

    /// <summary>
    /// Runs when the purchase window opened from this counter closes.
    /// </summary>
    public Action BuyWindowAction;

    /// <summary>
    /// Sprite name last given to iconTexture; null forces the next update to set the icon again.
    /// </summary>
    private string shownIcon;

    public void ChangeItemType(ItemType type)
    {
        itemType = type;
        // Cleared so the icon of the new type is applied even when its name matches the one shown.
        shownIcon = null;
        UpdateCount();
    }

    /// <summary>
    /// Counts the item, choosing the type of the known currencies by their ids.
    /// </summary>
    public void ChangeItemTypeByItemID(long id)
    {
        // Stored before the type changes, because the UpdateCount run by ChangeItemType reads
        // itemId for NormalItem.
        itemId = id;
        if (id == Constants.ItemId.MONEY)
        {
            ChangeItemType(ItemType.Money);
        }
        else if (id == Constants.ItemId.SHOP_COIN)
        {
            ChangeItemType(ItemType.ShopCoin);
        }
        else if (id == Constants.ItemId.ACTION_POINT)
        {
            ChangeItemType(ItemType.ApDivideMax);
        }
        else
        {
            // Ids of arena, trial and ticket items also land here, so they are counted as bag
            // packs rather than through their player fields.
            ChangeItemType(ItemType.NormalItem);
        }
    }

    void Update()
    {
        UpdateCount();
    }

    private void UpdateCount()
    {
        DataModule dataModule = TeldatiaModuleManager.dataModule;
        if (dataModule == null)
        {
            // Until the data module exists, the label, icon and button keep their last state.
            return;
        }
        IPlayerService player = dataModule.playerService;
        IBagService bag = dataModule.bagService;

        string text;
        Pack pack;
        switch (itemType)
        {
            case ItemType.Money:
                text = player.Money.ToString();
                pack = bag.itemMoney;
                break;
            case ItemType.ShopCoin:
                text = player.ECoin.ToString();
                pack = bag.itemEcoin;
                break;
            case ItemType.ApDivideMax:
                // AP 35 with a maximum of 120 reads "35/120".
                text = player.AP + "/" + player.ApMax;
                pack = bag.itemAp;
                break;
            case ItemType.ArenaPointTicket:
                text = player.ArenaPoint + "/" + player.ArenaPointMax;
                pack = bag.itemArenaPoint;
                break;
            case ItemType.TrialTowerPoint:
                text = player.Trial.ToString();
                pack = bag.itemTrial;
                break;
            case ItemType.InfiniteTicket:
                text = player.InfiniteTicket.ToString();
                pack = bag.itemInfiniteTicket;
                break;
            case ItemType.CobattleTicket:
                text = player.CobattleTicket.ToString();
                pack = bag.itemCobattleTicket;
                break;
            default:
                // The default itemId of -1 finds no pack, so the label reads "0" and the icon
                // stays as it was.
                pack = (itemId > 0) ? bag.FindByItemId(itemId) : null;
                text = (pack == null) ? "0" : pack.amount.ToString();
                break;
        }

        // The label is set only on a change, so it is not rewritten every frame.
        if (countText != null && countText.text != text)
        {
            countText.text = text;
        }

        // With no pack or no detail, the icon is null and the texture keeps its last image.
        string icon = (pack != null && pack.detail != null) ? pack.detail.spriteName : null;
        if (iconTexture != null && icon != null && icon != shownIcon)
        {
            shownIcon = icon;
            GUIModule.SetTexture(iconTexture, icon);
        }

        if (buyButton != null)
        {
            // This list must match the cases of OnBuyClick, or a visible button would do nothing.
            bool canBuy = itemType == ItemType.Money || itemType == ItemType.ShopCoin || itemType == ItemType.ApDivideMax
                || itemType == ItemType.ArenaPointTicket || itemType == ItemType.InfiniteTicket || itemType == ItemType.CobattleTicket;
            if (buyButton.activeSelf != canBuy)
            {
                buyButton.SetActive(canBuy);
            }
        }
    }

    /// <summary>
    /// Reference by UI: opens the purchase window of the counted currency.
    /// </summary>
    public void OnBuyClick()
    {
        // TrialTowerPoint and NormalItem have no case, which fits their hidden button.
        switch (itemType)
        {
            case ItemType.Money:
                BuyCoinWindow.OpenByResources(BuyCoinWindow.BuyType.Money, BuyWindowAction);
                break;
            case ItemType.ApDivideMax:
                BuyCoinWindow.OpenByResources(BuyCoinWindow.BuyType.AP, BuyWindowAction);
                break;
            case ItemType.ArenaPointTicket:
                BuyCoinWindow.OpenByResources(BuyCoinWindow.BuyType.ArenaPoint, BuyWindowAction);
                break;
            case ItemType.InfiniteTicket:
                BuyCoinWindow.OpenByResources(BuyCoinWindow.BuyType.InfiniteTicket, BuyWindowAction);
                break;
            case ItemType.CobattleTicket:
                BuyCoinWindow.OpenByResources(BuyCoinWindow.BuyType.CobattleTicket, BuyWindowAction);
                break;
            case ItemType.ShopCoin:
                // The store view gets no BuyWindowAction, so it does not run for ShopCoin.
                TeldatiaModuleManager.guiModule.ChangeViewToIapStore();
                break;
        }
    }
}

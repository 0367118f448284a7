/*
 * Shows one store item: tag frame, icon, name, fragment progress or purchase limit, description,
 * price with optional discount, and sold-out and lock states. SetStoreGoods keeps the goods with
 * its bought and cost items and draws the parts that a purchase does not change. It then calls
 * RefreshStoreGoods for the rest. After a purchase, OnBuyFinish fetches the updated goods from the
 * store service and refreshes again. The buy button forwards to the callback given to
 * SetStoreGoods unless the goods are locked or sold out.
 */
using System;

using System.Linq;
using UnityEngine;

public class StoreGoodsObject : MonoBehaviour
{
    #region Variables

    /// <summary>
    /// Filled with the tag type padded to three digits, e.g. type 5 gives ImgMallFrame_005.
    /// </summary>
    private const string TAG_PREFIX = "ImgMallFrame_{0}";

    private Packet.Store store = null;
    private Packet.StoreGoods storeGoods = null;
    private ItemData buyItem = null;
    private int buyItemAmount = 0;
    private ItemData costItem = null;

    [SerializeField]
    private UISprite tagIcon = null;
    [SerializeField]
    private ItemObject itemObject = null;
    [SerializeField]
    private UILabel itemNameText = null;
    [SerializeField]
    private UILabel sliceText = null;
    [SerializeField]
    private UILabel buyCountText = null;
    [SerializeField]
    private UILabel itemInfoText = null;
    [SerializeField]
    private UIButton buyButton = null;
    [SerializeField]
    private UIGrid moneyGrid = null;
    [SerializeField]
    private UISprite sellMoneyIcon = null;
    [SerializeField]
    private UILabel sellMoneyText = null;
    [SerializeField]
    private UISprite specialOfferMoneyIcon = null;
    [SerializeField]
    private UILabel specialOfferMoneyText = null;
    [SerializeField]
    private GameObject soldOutUI = null;
    [SerializeField]
    private GameObject lockUI = null;
    [SerializeField]
    private UILabel lockMessageText = null;

    /// <summary>
    /// Receives the goods, the item bought and the amount per purchase.
    /// </summary>
    private System.Action<Packet.StoreGoods, ItemData, int> onClickBuy = null;

    private Color sellPriceColor = Color.white;
    private Color specialOfferColor = new Color32(255, 243, 105, 255);
    /// <summary>
    /// Used for either price when the bag holds less of the cost item than the price.
    /// </summary>
    private Color enoughColor = new Color32(255, 138, 0, 255);

    #endregion

    #region Init

    public void SetStoreGoods(Packet.Store _store, Packet.StoreGoods _storeGoods, System.Action<Packet.StoreGoods, ItemData, int> _onClickBuy)
    {
        store = _store;
        storeGoods = _storeGoods;
        onClickBuy = _onClickBuy;

        // buyItem can be null here; SetTitle, SetSlice and SetItemInfoText cope with that.
        var buying = TeldatiaModuleManager.dataModule.bagService.GetItemDataById(storeGoods.itemId);
        buyItem = buying;
        buyItemAmount = storeGoods.amount;

        var cost = TeldatiaModuleManager.dataModule.bagService.GetItemDataById(storeGoods.useMoney);
        costItem = cost;

        SetTag();
        SetItemObject();
        SetTitle();

        RefreshStoreGoods();

        gameObject.SetActive(true);
        moneyGrid.Reposition();
    }
    #endregion

    /// <summary>
    /// Order matters: SetItemInfoText reads the enabled state that SetSlice and SetBuyCount leave
    /// on their labels.
    /// </summary>
    private void RefreshStoreGoods()
    {
        SetSlice();
        SetBuyCount();
        SetItemInfoText();
        SetBuyButton();
        SetSoldStatus();
        SetLockStatus();
    }

    private void SetTag()
    {
        // A type of 0 or below means no tag frame.
        if (storeGoods.type <= 0)
        {
            tagIcon.enabled = false;
            return;
        }

        tagIcon.enabled = true;

        var type = storeGoods.type.ToString().PadLeft(3, '0');
        tagIcon.spriteName = string.Format(TAG_PREFIX, type);
    }

    private void SetItemObject()
    {
        itemObject.SetItem(buyItem, storeGoods.amount);
    }

    private void SetTitle()
    {
        itemNameText.text = buyItem == null ? string.Empty : buyItem.name;
    }

    private void SetSlice()
    {
        if (buyItem == null)
        {
            sliceText.enabled = false;
            return;
        }
        // Item types 6, 9 and 11 get a progress text. Type 13 only logs a warning and falls
        // through, so it and any other type leave the label hidden.
        var isPartnerSlice = buyItem.type.Equals(6);
        if (isPartnerSlice == true)
        {
            SetPartnerSlice();
            sliceText.enabled = true;
            return;
        }
        var isEquipSlice = buyItem.type.Equals(9);
        if (isEquipSlice == true)
        {
            SetEquipSlice();
            sliceText.enabled = true;
            return;
        }
        var isTreasureSlice = buyItem.type.Equals(11);
        if (isTreasureSlice == true)
        {
            SetTreasureSlice();
            sliceText.enabled = true;
            return;
        }
        var isPetSlice = buyItem.type.Equals(13);
        if (isPetSlice == true)
        {
            SetPetSlice();
        }
        sliceText.enabled = false;
    }

    private void SetPartnerSlice()
    {
        // Finds the partner whose fragment item is the goods item. The requirement is the summon
        // cost if the partner is not owned, or the cost of the next star rank if it is.
        var data = TeldatiaModuleManager.dataModule.LoadSourceData<PartnerData>().FirstOrDefault(x => x.sliceItem != null && x.sliceItem.id == storeGoods.itemId);
        if (data == null)
        {
            sliceText.enabled = false;
            TeldatiaDebug.LogWarning("StoreGoodsObject.SetPartnerSlice()：角色碎片「" + storeGoods.itemId + "」找不到對應的 PartnerData！");
            return;
        }

        var partner = TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerByID(data.id);
        var nextStarRank = 0;
        var partnerReqStarAmount = 0;
        if (partner == null)
        {
            partnerReqStarAmount = TeldatiaModuleManager.dataModule.partnerService.GetPartnerSummonSliceAmount(data.id);
        }
        else
        {
            // At the partner's maximum rank there is no next requirement, so no text is written.
            if (partner.starRank >= partner.detail.rankMax)
            {
                sliceText.enabled = false;
                return;
            }

            nextStarRank = partner.starRank + 1;
            partnerReqStarAmount = TeldatiaModuleManager.dataModule.partnerService.GetPartnerReqClipAmount(nextStarRank);
        }

        var pack = TeldatiaModuleManager.dataModule.bagService.FindByItemId(storeGoods.itemId);
        // Shows owned over required, e.g. 12 fragments held and 30 needed gives (12/30).
        sliceText.text = string.Format("({0}/{1})", pack.amount, partnerReqStarAmount);
    }

    private void SetEquipSlice()
    {
        var pack = TeldatiaModuleManager.dataModule.bagService.FindByItemId(storeGoods.itemId);
        // The requirement is the evolve material cost for argument 0 and does not depend on any
        // owned equipment.
        var equipReqStarAmount = TeldatiaModuleManager.dataModule.equipService.GetEquipEvolveMaterialCost(0);
        sliceText.text = string.Format("({0}/{1})", pack.amount, equipReqStarAmount);
    }

    private void SetTreasureSlice()
    {
        var data = TeldatiaModuleManager.dataModule.LoadSourceData<TreasureData>().FirstOrDefault(x => x.sliceItem != null && x.sliceItem.id == storeGoods.itemId);
        if (data == null)
        {
            sliceText.enabled = false;
            TeldatiaDebug.LogWarning("StoreGoodsObject.SetTreasureSlice()：寶物碎片「" + storeGoods.itemId + "」找不到對應的 TreasureData！");
            return;
        }

        var pack = TeldatiaModuleManager.dataModule.bagService.FindByItemId(storeGoods.itemId);
        // The required amount is the treasure's composite fragment count.
        sliceText.text = string.Format("({0}/{1})", pack.amount, data.compositeSliceItemAmount);
    }

    private void SetPetSlice()
    {
        TeldatiaDebug.LogWarning("StoreGoodsObject.SetSlice()：尚未設定寵物碎片");
    }

    private void SetBuyCount()
    {
        switch (storeGoods.limitStatus)
        {
            case (int)Packet.StoreGoods.LimitStatus.None:
                buyCountText.enabled = false;
                break;
            case (int)Packet.StoreGoods.LimitStatus.DailyLimit:
                {
                    buyCountText.text = string.Format(TeldatiaModuleManager.dataModule.GetGameText("STORE_DAILY_LIMIT"), storeGoods.buyCount);
                    buyCountText.enabled = true;
                }
                break;
            case (int)Packet.StoreGoods.LimitStatus.AccountLimit:
                {
                    buyCountText.text = string.Format(TeldatiaModuleManager.dataModule.GetGameText("STORE_ACCOUNT_LIMIT"), storeGoods.buyCount);
                    buyCountText.enabled = true;
                }
                break;
            default:
                // Any unrecognized status throws, which also stops the rest of RefreshStoreGoods
                // for this entry.
                throw new NotSupportedException("未知的商品限量類型：" + storeGoods.limitStatus);
        }
    }

    private void SetItemInfoText()
    {
        // The description shares space with the fragment and limit labels, so it shows only when
        // both are hidden.
        var hasSliceOrCount = sliceText.enabled || buyCountText.enabled;
        if (hasSliceOrCount == true)
        {
            itemInfoText.enabled = false;
            return;
        }

        itemInfoText.text = buyItem == null ? string.Empty : buyItem.shopDescription;
        itemInfoText.enabled = true;
    }

    private void SetBuyButton()
    {
        buyButton.isEnabled = !storeGoods.IsSoldOut();
        buyButton.SetState(storeGoods.IsSoldOut() ? UIButtonColor.State.Disabled : UIButtonColor.State.Normal, true);

        GUIModule.CheckActivityIconAndChangeIcon(sellMoneyIcon, costItem);

        var costItemPack = TeldatiaModuleManager.dataModule.bagService.FindByItemId(storeGoods.useMoney);

        sellMoneyText.text = storeGoods.sellPrice.ToString();
        sellMoneyText.color = costItemPack.amount >= storeGoods.sellPrice ? sellPriceColor : enoughColor;

        specialOfferMoneyIcon.gameObject.SetActive(storeGoods.IsSpecialOffer());
        // For a special offer, the normal price is struck through with NGUI's [s] markup and the
        // offer price gets its own affordability color. The offer icon's visibility changes, so
        // the grid is repositioned afterwards.
        if (storeGoods.IsSpecialOffer())
        {
            sellMoneyText.text = string.Format("[s]{0}[/s]", storeGoods.sellPrice);
            specialOfferMoneyText.text = storeGoods.specialOffer.ToString();
            specialOfferMoneyText.color = costItemPack.amount >= storeGoods.specialOffer ? specialOfferColor : enoughColor;
        }

        moneyGrid.Reposition();
    }

    private void SetSoldStatus()
    {
        soldOutUI.SetActive(storeGoods.IsSoldOut());
    }

    private void SetLockStatus()
    {
        var isLock = storeGoods.IsLock();

        lockUI.SetActive(isLock);
        // The message text is written only when locked; when unlocked, the label is just hidden.
        lockMessageText.enabled = isLock;

        if (isLock == true)
        {
            lockMessageText.text = storeGoods.GetLockText();
        }
    }

    public void OnClick_BuyButton()
    {
        // Locked and sold-out goods never reach the callback; the button itself is disabled only
        // for sold-out goods.
        var isLock = storeGoods.IsLock();
        if (isLock == true)
        {
            return;
        }

        var isSoldOut = storeGoods.IsSoldOut();
        if (isSoldOut == true)
        {
            return;
        }

        if (onClickBuy != null)
        {
            onClickBuy(storeGoods, buyItem, buyItemAmount);
        }
    }

    public void OnBuyFinish()
    {
        // Re-reads the goods by id so counts and sold-out state reflect the purchase; buyItem and
        // costItem are not reloaded.
        storeGoods = TeldatiaModuleManager.dataModule.storeService.GetStoreGoods(store, storeGoods.id);

        RefreshStoreGoods();
    }
}

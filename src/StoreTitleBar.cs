/*
 * Fills a store's title bar. The title sprite name comes from the store type, and the main-money
 * counter shows only when the store's main money is not shop coin and the bag has an entry for
 * that item.
 */
using Packet;
using UnityEngine;

public class StoreTitleBar : MonoBehaviour {
    private const string TITLE_PREFIX = "ImgTitle_{0}";
    
    private Store store;
    private Pack mainMoney;

    [SerializeField] private UISprite titleImg;
    [SerializeField] private UIGrid moneyGrid;
    [SerializeField] private ShowItemCount mainMoneyUI;

    public void SetTitleBar(Store _store)
    {
        store = _store;

        SetTitle();

        SetMainMoney();
    }

    private void SetTitle()
    {
        // Example: a type whose text is "5" pads to "005", giving sprite "ImgTitle_005"; text of
        // three or more characters is used unchanged.
        string title = store.type.ToString().PadLeft(3, '0');
        titleImg.spriteName = string.Format(TITLE_PREFIX, title);
    }

    private void SetMainMoney()
    {
        //如果主貨幣是鑽石
        if (store.mainMoney.Equals(Constants.ItemId.SHOP_COIN))
        {
            //關閉
            mainMoneyUI.gameObject.SetActive(false);
            // The grid relayouts after the counter is hidden so the remaining money widgets close
            // the gap.
            moneyGrid.Reposition();
            return;
        }

        mainMoney = TeldatiaModuleManager.dataModule.bagService.FindByItemId(store.mainMoney);

        if (mainMoney == null)
        {
            mainMoneyUI.gameObject.SetActive(false);
        }
        else
        {
            mainMoneyUI.gameObject.SetActive(true);
            mainMoneyUI.ChangeItemTypeByItemID(store.mainMoney);
        }

        moneyGrid.Reposition();
    }
}

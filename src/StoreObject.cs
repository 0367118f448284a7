/*
 * Drives one store button in the menu: sprites by store type, a closing countdown for time-limited
 * stores, a lock overlay and a reminder dot. SetStore caches the store and its goods packet, works
 * out the next refresh time, then draws each part. Update keeps the countdown and lock current for
 * time stores. Once the refresh time passes, it clears the store's watched state so the reminder
 * can return. Clicking an unlocked store marks it watched and switches the store system to the
 * travel shop page or the general page.
 */
using System;
using UnityEngine;

public class StoreObject : MonoBehaviour
{
    #region Variables

    private const string NORMAL_PREFIX = "BtnMallNormal_{0}";
    private const string ACTIVE_PREFIX = "BtnMallActive_{0}";
    private const string MASK_PREFIX = "BtnMallMask_000";


    private Packet.Store store = null;
    private Packet.RefreshGoodsPacketRes goodsPacket = null;
    /// <summary>
    /// Local time of the next goods refresh; Update compares against it only while goodsPacket is
    /// set.
    /// </summary>
    private DateTime nextRefreshTime = default(DateTime);

    [SerializeField]
    private UIButton button = null;
    [SerializeField]
    private GameObject counterUI = null;
    [SerializeField]
    private UILabel counterText = null;
    [SerializeField]
    private GameObject lockUI = null;
    [SerializeField]
    private UISprite lockMask = null;
    [SerializeField]
    private UILabel lockMessageText = null;
    [SerializeField]
    private GameObject remindObject = null;

    #endregion

    #region Init

    public void SetStore(Packet.Store _store)
    {
        store = _store;

        gameObject.name = "Store_" + _store.type;

        goodsPacket = TeldatiaModuleManager.dataModule.storeService.GetGoodsPacket(store);
        if (goodsPacket == null)
        {
            // Without a goods packet, the server's refresh time is used only when it is positive;
            // otherwise the field keeps its previous value.
            var refreshTime = TeldatiaModuleManager.dataModule.storeService.GetStoreServerRefreshTime(_store);
            if (refreshTime > 0)
            {
                nextRefreshTime = TeldatiaModuleManager.timeModule.ConvertToLocalTime(refreshTime);
            }
        }
        else
        {
            nextRefreshTime = TeldatiaModuleManager.timeModule.ConvertToLocalTime(goodsPacket.nextRefreshTime);
        }

        SetButton();
        SetEndTimer();
        SetLockStatus();
        SetRemind();

        gameObject.SetActive(true);
    }
    #endregion

    private void SetButton()
    {
        var type = store.type.ToString().PadLeft(3, '0');

        // Normal, hover and disabled share one sprite, e.g. type 2 gives BtnMallNormal_002, with
        // BtnMallActive_002 when pressed.
        button.normalSprite = button.hoverSprite = button.disabledSprite = string.Format(NORMAL_PREFIX, type);
        button.pressedSprite = string.Format(ACTIVE_PREFIX, type);

        button.isEnabled = !store.IsLock();
        button.SetState(store.IsLock() ? UIButtonColor.State.Disabled : UIButtonColor.State.Normal, true);
    }

    private void SetEndTimer()
    {
        if (store == null)
        {
            return;
        }

        // Hides the counter only if it is showing, avoiding a SetActive call every frame.
        var disableEndTimer = new Action(() =>
        {
            if (counterUI.activeSelf)
            {
                counterUI.SetActive(false);
            }
        });

        // The counter shows only for time stores during opening hours.
        if (store.IsTimeStore())
        {
            var isOpeningHours = store.IsOpeningHours();
            if (isOpeningHours == false)
            {
                disableEndTimer();
                return;
            }

            if (!counterUI.activeSelf)
            {
                counterUI.SetActive(true);
            }
            counterText.text = store.GetEndTimeText();
        }
        else
        {
            disableEndTimer();
        }
    }

    private void SetLockStatus()
    {
        if (store == null)
        {
            return;
        }

        var isLock = store.IsLock();
        if (isLock == true)
        {
            // Mask and message are set only when the overlay turns on, so the message is not
            // rewritten while the store stays locked.
            if (!lockUI.activeSelf)
            {
                lockUI.SetActive(true);

                lockMask.spriteName = MASK_PREFIX;
                lockMessageText.text = store.GetLockText();
            }
        }
        else
        {
            if (lockUI.activeSelf)
            {
                lockUI.SetActive(false);
            }
        }
    }

    private void SetRemind()
    {
        remindObject.SetActive(TeldatiaModuleManager.dataModule.storeService.IsStoreRemind(store));
    }

    private void Update()
    {
        // 更新計時器
        if (store.IsTimeStore())
        {
            // The lock state is refreshed here too, since it can change with opening hours.
            SetEndTimer();
            SetLockStatus();
        }

        // 更新紅點
        if (goodsPacket != null && !remindObject.activeSelf)
        {
            // Once the refresh time passes, the watched state is cleared and the dot is
            // recomputed. goodsPacket is then dropped so this check runs only once.
            if (TeldatiaModuleManager.timeModule.Now.Ticks > nextRefreshTime.Ticks)
            {
                TeldatiaModuleManager.dataModule.storeService.ClearWatchStore(store);
                SetRemind();
                goodsPacket = null;
            }
        }
    }

    public void OnClick_StoreButton()
    {
        if (store.IsLock())
        {
            return;
        }

        // Marks the store as seen before switching; travel stores open the StoreShop page, all
        // others GeneralShop.
        TeldatiaModuleManager.dataModule.storeService.WatchStore(store);

        StoreSystem.ChangePage(
            store.IsTravelStore() ? StoreSystem.StorePage.StoreShop : StoreSystem.StorePage.GeneralShop,
            store);
    }
}

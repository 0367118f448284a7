/*
 * Shows one VIP level's reward pack in a window and buys it through the vip service.
 * OpenByResources reopens the live instance held in inst, or asks FrontView for one, and
 * OpenByScene then stores the close callback, closes the loading animation, shows the window and
 * moves vipService.rewardVipLevel to the player's level. That shared rewardVipLevel is the cursor
 * every handler reads: the prev and next clicks move it by one, and UpdateContent redraws
 * everything from it. On a successful purchase the level is dropped from vipRewardBuyInfoList, so
 * CanBuy turns false and the redraw disables the buy button.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// VIP window: shows one VIP level at a time (its name, the reward pack's items and prices) and
/// lets the player buy the pack of a level he may buy (VipService.vipRewardBuyInfoList, fetched
/// before the window opens). The close function given to OpenByResources runs when the window
/// closes.
/// </summary>
public class IAPStoreVIPWindow : FrontView
{
    /// <summary>
    /// Live window that OpenByResources reopens; it is set in Awake and cleared in OnDestroy.
    /// </summary>
    private static IAPStoreVIPWindow inst;

    [SerializeField] private UILabel vipNameText;
    [SerializeField] private UILabel originPriceText;
    [SerializeField] private UILabel sellPriceText;
    [SerializeField] private IAPStoreVIPRewardController[] rewardControllers;
    [SerializeField] private UIButton buyButton;
    [SerializeField] private GameObject prevButton;
    [SerializeField] private GameObject nextButton;

    /// <summary>
    /// Callback handed to OpenByResources; OnClose runs it once.
    /// </summary>
    private Action closeFunc;

    void Awake()
    {
        inst = this;
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        // The check stops an older instance's destruction from clearing a newer one that
        // registered itself in Awake.
        if (inst == this)
        {
            inst = null;
        }
    }

    public static void OpenByResources(Action _closeFunc = null)
    {
        if (inst != null)
        {
            inst.OpenByScene(_closeFunc);
        }
        else
        {
            FrontView.GetFrontView<IAPStoreVIPWindow>(window =>
            {
                // With no window, closing the loading animation is the only cleanup; the close
                // function is never run.
                if (window == null)
                {
                    LoadingAnimation.Close();
                    return;
                }
                window.OpenByScene(_closeFunc);
            });
        }
    }

    public void OpenByScene(Action _closeFunc)
    {
        closeFunc = _closeFunc;
        LoadingAnimation.Close();
        gameObject.SetActive(true);
        Open();

        // Opens on the player's own level.
        IVipService vipService = TeldatiaModuleManager.dataModule.vipService;
        // The clamp keeps the cursor inside the reward table. For example, with 11 reward entries
        // MaxVipLevel is 10, so a player at level 12 opens on 10 and a negative level opens on 0.
        vipService.rewardVipLevel = Mathf.Clamp(TeldatiaModuleManager.dataModule.playerService.vipLevel, 0, MaxVipLevel);
        UpdateContent();
    }

    public override void OnClose()
    {
        base.OnClose();
        // The field is cleared before the call, so the callback runs at most once per open, even
        // if OnClose is reached again.
        Action func = closeFunc;
        closeFunc = null;
        if (func != null)
        {
            func();
        }
    }

    /// <summary>
    /// Reference by UI.
    /// </summary>
    public void OnPrevClick()
    {
        IVipService vipService = TeldatiaModuleManager.dataModule.vipService;
        if (vipService.rewardVipLevel > 0)
        {
            vipService.rewardVipLevel--;
            UpdateContent();
        }
    }

    /// <summary>
    /// Reference by UI.
    /// </summary>
    public void OnNextClick()
    {
        IVipService vipService = TeldatiaModuleManager.dataModule.vipService;
        if (vipService.rewardVipLevel < MaxVipLevel)
        {
            vipService.rewardVipLevel++;
            UpdateContent();
        }
    }

    /// <summary>
    /// Reference by UI: buys the shown level's pack with diamonds.
    /// </summary>
    public void OnBuyClick()
    {
        IVipService vipService = TeldatiaModuleManager.dataModule.vipService;
        // Checked again here because the button's enabled state only changes when UpdateContent
        // runs.
        if (!CanBuy(vipService.rewardVipLevel))
        {
            return;
        }

        // The callback closes the loading animation on both the success path and the error path.
        LoadingAnimation.Open(LoadingAnimationType.NoMask);
        vipService.GetBuyVipReward((errorCode, reward) =>
        {
            LoadingAnimation.Close();
            if (errorCode == 0)
            {
                // Removing the bought level makes CanBuy false for it, so the UpdateContent call
                // below disables the buy button.
                vipService.vipRewardBuyInfoList.Remove(vipService.rewardVipLevel);
                RewardWindow.OpenByResources(reward);
                UpdateContent();
            }
            else
            {
                MessageWindow.OpenServerError(errorCode);
            }
        });
    }

    private void UpdateContent()
    {
        IVipService vipService = TeldatiaModuleManager.dataModule.vipService;
        int level = vipService.rewardVipLevel;

        VipData vipData = vipService.GetVipDataByLevel(level);
        GUIModule.SetupText(vipNameText, (vipData == null) ? string.Empty : vipData.vipName);

        VipRewardData[] rewardDatas = vipService.GetVipRewardData();
        // Reward data is indexed by VIP level, so level 3 reads rewardDatas[3]. A level past the
        // end, or a missing table, gives null, which blanks both prices and hides every reward
        // slot.
        VipRewardData rewardData = (rewardDatas != null && level < rewardDatas.Length) ? rewardDatas[level] : null;
        GUIModule.SetupText(originPriceText, (rewardData == null) ? string.Empty : rewardData.originPrice.ToString());
        GUIModule.SetupText(sellPriceText, (rewardData == null) ? string.Empty : rewardData.sellPrice.ToString());

        if (rewardData != null)
        {
            // Fills vipService.vipRewardInfoList for this level; the count below reads that list,
            // so this call must come first.
            vipService.setVipRewardInfoList(level);
        }
        // With no reward data the count is 0, even if the list still holds an earlier level's
        // items.
        int rewardCount = (rewardData == null || vipService.vipRewardInfoList == null) ? 0 : vipService.vipRewardInfoList.Count;
        // Slot i shows item i. With 3 items and 5 controllers, slots 0 to 2 are set up and slots 3
        // and 4 are cleared and hidden; items beyond the controller count are not shown.
        for (int i = 0; i < rewardControllers.Length; i++)
        {
            if (i < rewardCount)
            {
                rewardControllers[i].gameObject.SetActive(true);
                rewardControllers[i].SetupData(i);
            }
            else
            {
                rewardControllers[i].ClearSetupData();
                rewardControllers[i].gameObject.SetActive(false);
            }
        }

        if (buyButton != null)
        {
            buyButton.isEnabled = CanBuy(level);
        }
        if (prevButton != null)
        {
            prevButton.SetActive(level > 0);
        }
        if (nextButton != null)
        {
            nextButton.SetActive(level < MaxVipLevel);
        }
    }

    private static bool CanBuy(int level)
    {
        // Only levels in this list can be bought; a null list means none can.
        List<int> canBuy = TeldatiaModuleManager.dataModule.vipService.vipRewardBuyInfoList;
        return canBuy != null && canBuy.Contains(level);
    }

    private static int MaxVipLevel
    {
        get
        {
            VipRewardData[] datas = TeldatiaModuleManager.dataModule.vipService.GetVipRewardData();
            // Highest index in the reward table: 11 entries give 10. An empty or missing table
            // gives 0, so both prev and next stay hidden on level 0.
            return (datas == null || datas.Length == 0) ? 0 : datas.Length - 1;
        }
    }
}

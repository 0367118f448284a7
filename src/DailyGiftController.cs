/*
 * Each day cell gets its index and a click gate from the window, reads that day's state from
 * DailyRewardManager and draws it. A click from its long-press listener chooses a normal or
 * back-sign claim. The gate is asked with true before sending and told false when the answer
 * arrives, and the cell redraws after a success.
 */
using System;
using UnityEngine;
using Packet;

/// <summary>
/// One day of the daily reward window: the day's item and amount and whether it is signed and
/// taken. A click takes the reward of today or of a signed day; a missed earlier day offers a
/// back-sign first.
/// </summary>
public class DailyGiftController : MonoBehaviour
{
    [Tooltip("道具圖示")] public UITexture GiftIcon;
    [Tooltip("道具數量")] public UILabel GiftAmount;
    [Tooltip("日期")] public UILabel DayText;
    [Tooltip("已領取圖示")] public GameObject ReceivedIcon;
    [Tooltip("可領取外框")] public GameObject CanReceiveIcon;
    [Tooltip("碎片icon")] public UISprite sliceIcon;

    /// <summary>
    /// The state of the day shown; read by the window's tooltip.
    /// </summary>
    public DailyRewardService.DailyRewardState receiveData;

    private int rewardIndex;
    private Func<bool, bool> setupClickState;

    void Start()
    {
        LongPressListener longPress = GetComponent<LongPressListener>();
        if (longPress == null)
        {
            longPress = gameObject.AddComponent<LongPressListener>();
        }
        // Reuses a LongPressListener already on the object or adds one, and routes its plain click
        // here.
        longPress.onClick = OnButtonClick;
    }

    public void SetupData(int index, Func<bool, bool> setupClickEvent)
    {
        rewardIndex = index;
        setupClickState = setupClickEvent;
        receiveData = DailyRewardManager.Instance.GetDailyRewardData(index);
        ShowData();
    }

    public void ShowData()
    {
        // Without data for the index, the cell is blanked and both marks are hidden.
        if (receiveData == null)
        {
            GUIModule.SetupText(GiftAmount, string.Empty);
            GUIModule.SetupText(DayText, string.Empty);
            SetActive(ReceivedIcon, false);
            SetActive(CanReceiveIcon, false);
            return;
        }

        if (GiftIcon != null && receiveData.item != null && DailyRewardWindow.Inst != null)
        {
            DailyRewardWindow.Inst.SetIcon(receiveData.item.spriteName, GiftIcon);
        }
        GUIModule.SetupText(GiftAmount, receiveData.amount.ToString());
        GUIModule.SetupText(DayText, receiveData.day.ToString());
        if (sliceIcon != null)
        {
            TeldatiaNGUITools.SetSliceIcon(sliceIcon, receiveData.item);
        }

        bool received = receiveData.state == DailyRewardService.enumDailyRewardState.Received;
        SetActive(ReceivedIcon, received);
        // The claimable frame shows for a reward that is ready to take, or for today's cell while
        // it is not taken.
        SetActive(CanReceiveIcon, !received && (receiveData.state == DailyRewardService.enumDailyRewardState.ReceiveYet || IsToday));
    }

    private bool IsToday
    {
        get { return receiveData != null && receiveData.day == DailyRewardManager.Instance.GetRewardToday(); }
    }

    private bool IsMissedDay
    {
        get
        {
            // A missed day is one not yet signed whose day number is below today's.
            return receiveData != null && receiveData.state == DailyRewardService.enumDailyRewardState.SignInYet
                && receiveData.day < DailyRewardManager.Instance.GetRewardToday();
        }
    }

    public void OnButtonClick(GameObject obj)
    {
        if (receiveData == null || receiveData.state == DailyRewardService.enumDailyRewardState.Received)
        {
            return;
        }

        // This is checked before the normal claim, so a missed day opens the back-sign window,
        // which sends the claim as a back-sign only through its callback.
        if (IsMissedDay)
        {
            DailyRewardWindow.ShowBackSignWindow(rewardIndex, () => SendRewardPacket(DailyRewardManager.RewardTypeBackSign));
            return;
        }

        if (receiveData.state == DailyRewardService.enumDailyRewardState.ReceiveYet || IsToday)
        {
            SendRewardPacket(DailyRewardManager.RewardTypeNormal);
        }
        else
        {
            // Any other state, such as a later day, only shows a message.
            FloatingMessage.OpenByResources(TeldatiaModuleManager.dataModule.GetGameText("DAILY_NOT_YET"));
        }
    }

    private void SendRewardPacket(int rewardType)
    {
        // A gate that returns false stops the send before the loading animation opens.
        if (setupClickState != null && !setupClickState(true))
        {
            return;
        }

        LoadingAnimation.Open(LoadingAnimationType.NoMask);
        DailyRewardManager.Instance.GetDailyReward(rewardIndex, rewardType, (resObject) =>
        {
            LoadingAnimation.Close();
            if (setupClickState != null)
            {
                // The gate is told false on every answer, success or error, after the animation
                // closes.
                setupClickState(false);
            }

            DailyRewardPacketRes response = (DailyRewardPacketRes)resObject;
            if (response.errorCode == 0)
            {
                RewardWindow.OpenByResources(response.rewardItem);
                // ShowData reads the receiveData stored at setup; it is not fetched again here.
                ShowData();
            }
            else
            {
                MessageWindow.OpenServerError(response.errorCode);
            }
        });
    }

    private static void SetActive(GameObject go, bool active)
    {
        if (go != null)
        {
            go.SetActive(active);
        }
    }
}

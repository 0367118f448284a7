using System;
using UnityEngine;
using Packet;

/// <summary>
/// The daily reward window's link to DailyRewardService: fetches the month's sign-in state, takes
/// a day's reward (or signs a missed day again, a back-sign) and the serial-login rewards, and
/// tells the serial reward slots when the login count changes.
/// </summary>
public class DailyRewardManager : MonoBehaviour
{
    /// <summary>
    /// DailyRewardPacket.type: the reward of a signed day, or a back-sign of a missed day.
    /// </summary>
    public const int RewardTypeNormal = 0;
    public const int RewardTypeBackSign = 1;

    public static DailyRewardManager Instance { get; private set; }

    private Action loginCountChangedEvent;

    private IDailyRewardService Service
    {
        get { return TeldatiaModuleManager.dataModule.dailyRewardServive; }
    }

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    /// <summary>
    /// Fetches the month's sign-in state, then runs callback.
    /// </summary>
    public void SendDailyRewardStatePacket(Action callback)
    {
        NetworkModule.SendPacketToServer<DailyRewardListPacketRes>(new DailyRewardListPacket(), (resPacket) =>
        {
            Service.SetupDailyRewardStateResPackeet(resPacket);
            TeldatiaModuleManager.dataModule.homepageService.SetupHints(SystemIdEnum.DAILY_SIGN, !Service.IsTodayReceived());
            if (callback != null)
            {
                callback();
            }
        });
    }

    public int GetMonthReward()
    {
        return Service.GetMonth();
    }

    /// <summary>
    /// Today's day of the month.
    /// </summary>
    public int GetRewardToday()
    {
        return TeldatiaModuleManager.timeModule.Now.Day;
    }

    public int GetDailyRewardCount()
    {
        return Service.GetDailyRewardCount();
    }

    public DailyRewardService.DailyRewardState GetDailyRewardData(int index)
    {
        return Service.GetDailyRewardData(index);
    }

    public DailyRewardService.SerialRewardState GetSerialRewardData(int index)
    {
        return Service.GetSerialRewardData(index);
    }

    public int GetSerialLogingCount()
    {
        return Service.GetSerialLogingCount();
    }

    /// <summary>
    /// What the next back-sign costs (the row of the next back-sign count), or null.
    /// </summary>
    public BackSignCostData GetNextBackSignCost()
    {
        BackSignCostData[] datas = Service.GetBackSignCostData();
        if (datas == null)
        {
            return null;
        }
        int next = Service.GetBackSignCount() + 1;
        BackSignCostData result = null;
        foreach (BackSignCostData data in datas)
        {
            // The last row holds for every count past the table.
            if (data.count <= next && (result == null || data.count > result.count))
            {
                result = data;
            }
        }
        return result;
    }

    public void SetLoginCountChangedEvent(Action callback)
    {
        loginCountChangedEvent += callback;
    }

    /// <summary>
    /// Takes the reward of a day (type RewardTypeNormal) or back-signs it (RewardTypeBackSign);
    /// callback gets the DailyRewardPacketRes.
    /// </summary>
    public void GetDailyReward(int index, int rewardType, Action<object> callback)
    {
        DailyRewardService.DailyRewardState state = Service.GetDailyRewardData(index);
        DailyRewardPacket packet = new DailyRewardPacket();
        packet.type = rewardType;
        packet.monthIndex = Service.GetMonthIndex();
        packet.day = (state == null) ? index + 1 : state.day;

        NetworkModule.SendPacketToServer<DailyRewardPacketRes>(packet, (resPacket) =>
        {
            if (resPacket.errorCode == 0)
            {
                if (rewardType == RewardTypeBackSign)
                {
                    Service.SetupBackSigngResPacket(index, resPacket);
                }
                else
                {
                    Service.SetupReceiveDailyRewardItem(index, resPacket);
                }
                NotifyLoginCountChanged();
            }
            if (callback != null)
            {
                callback(resPacket);
            }
        });
    }

    /// <summary>
    /// Takes a serial-login reward; callback gets the SerialLoginRewardPacketRes.
    /// </summary>
    public void GetSerialLoginReward(int serialIndex, Action<object> callback)
    {
        SerialLoginRewardPacket packet = new SerialLoginRewardPacket();
        packet.monthIndex = Service.GetMonthIndex();
        packet.rewardIndex = serialIndex;

        NetworkModule.SendPacketToServer<SerialLoginRewardPacketRes>(packet, (resPacket) =>
        {
            if (resPacket.errorCode == 0)
            {
                Service.SetupReceiveSerialLogingReward(serialIndex, resPacket);
            }
            if (callback != null)
            {
                callback(resPacket);
            }
        });
    }

    private void NotifyLoginCountChanged()
    {
        if (loginCountChangedEvent != null)
        {
            loginCountChangedEvent();
        }
    }
}

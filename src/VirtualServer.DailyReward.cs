using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Packet;

/// <summary>
/// The daily sign-in rewards of the month (DailyRewardData), their back-sign (BackSignCostData)
/// and the serial-login rewards (SerialLogingRewardData). Each day of the month is one bit, in the
/// order of the month's table rows, as DailyRewardService reads them.
/// </summary>
public partial class VirtualServer : INetwork
{
    /// <summary>
    /// Back-signing a day costs more than the player holds.
    /// </summary>
    private const int DAILY_REWARD_ERROR_COST_NOT_ENOUGH = -5;

    private int dailyRewardMonthIndex = -1;
    private int dailySignState;
    private int dailyRewardState;
    private int dailySerialLoginState;
    private int dailyBackSignCount;

    /// <summary>
    /// The month's record is kept between runs under this PlayerPrefs key prefix.
    /// </summary>
    private const string DAILY_REWARD_KEY = "virtual_server_daily_reward_";

    private void LoadDailyReward()
    {
        dailyRewardMonthIndex = PlayerPrefs.GetInt(DAILY_REWARD_KEY + "month", -1);
        dailySignState = PlayerPrefs.GetInt(DAILY_REWARD_KEY + "sign", 0);
        dailyRewardState = PlayerPrefs.GetInt(DAILY_REWARD_KEY + "reward", 0);
        dailySerialLoginState = PlayerPrefs.GetInt(DAILY_REWARD_KEY + "serial", 0);
        dailyBackSignCount = PlayerPrefs.GetInt(DAILY_REWARD_KEY + "backsign", 0);
    }

    private void SaveDailyReward()
    {
        PlayerPrefs.SetInt(DAILY_REWARD_KEY + "month", dailyRewardMonthIndex);
        PlayerPrefs.SetInt(DAILY_REWARD_KEY + "sign", dailySignState);
        PlayerPrefs.SetInt(DAILY_REWARD_KEY + "reward", dailyRewardState);
        PlayerPrefs.SetInt(DAILY_REWARD_KEY + "serial", dailySerialLoginState);
        PlayerPrefs.SetInt(DAILY_REWARD_KEY + "backsign", dailyBackSignCount);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// This month's rows of the daily reward table, in table order; empty when the table has none.
    /// </summary>
    private DailyRewardData[] GetDailyRewardMonth()
    {
        DailyRewardData[] datas = TeldatiaModuleManager.dataModule.LoadSourceData<DailyRewardData>();
        if (datas == null)
        {
            return new DailyRewardData[0];
        }
        int month = TeldatiaModuleManager.timeModule.Now.Month;
        DailyRewardData first = datas.FirstOrDefault(x => x.month == month);
        if (first == null)
        {
            return new DailyRewardData[0];
        }
        return datas.Where(x => x.indexId == first.indexId).ToArray();
    }

    /// <summary>
    /// Starts the month's record afresh when the month changed, and signs today in: asking for the
    /// list or a reward means the player logged in today.
    /// </summary>
    private DailyRewardData[] UpdateDailyRewardMonth()
    {
        DailyRewardData[] month = GetDailyRewardMonth();
        int monthIndex = month.Length > 0 ? month[0].indexId : -1;
        if (monthIndex != dailyRewardMonthIndex)
        {
            dailyRewardMonthIndex = monthIndex;
            dailySignState = 0;
            dailyRewardState = 0;
            dailySerialLoginState = 0;
            dailyBackSignCount = 0;
        }
        int today = Array.FindIndex(month, x => x.day == TeldatiaModuleManager.timeModule.Now.Day);
        if (today >= 0 && today < 32)
        {
            dailySignState |= 1 << today;
        }
        SaveDailyReward();
        return month;
    }

    private static int CountBits(int mask)
    {
        int count = 0;
        for (int i = 0; i < 32; i++)
        {
            if ((mask & (1 << i)) != 0)
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// Whether today's reward is signed and not taken yet.
    /// </summary>
    private bool IsDailyRewardWaiting()
    {
        DailyRewardData[] month = UpdateDailyRewardMonth();
        int today = Array.FindIndex(month, x => x.day == TeldatiaModuleManager.timeModule.Now.Day);
        return today >= 0 && today < 32 && (dailyRewardState & (1 << today)) == 0;
    }

    private IEnumerator OnDailyRewardListPacket(DailyRewardListPacket packet)
    {
        DailyRewardData[] month = UpdateDailyRewardMonth();
        DailyRewardListPacketRes resPacket = new DailyRewardListPacketRes();
        if (month.Length == 0)
        {
            resPacket.errorCode = -1;
        }
        else
        {
            resPacket.errorCode = 0;
            resPacket.monthIndex = dailyRewardMonthIndex;
            resPacket.loginCount = CountBits(dailyRewardState);
            resPacket.signState = dailySignState;
            resPacket.rewardState = dailyRewardState;
            resPacket.serialLoginState = dailySerialLoginState;
            resPacket.backSignCount = dailyBackSignCount;
        }

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// type 0 takes the reward of a signed day; type 1 back-signs a missed day before today,
    /// paying the next back-sign's cost (which the client does not take itself).
    /// </summary>
    private IEnumerator OnDailyRewardPacket(DailyRewardPacket packet)
    {
        DailyRewardData[] month = UpdateDailyRewardMonth();
        DailyRewardPacketRes resPacket = new DailyRewardPacketRes();
        int index = Array.FindIndex(month, x => x.day == packet.day);
        int today = TeldatiaModuleManager.timeModule.Now.Day;
        int bit = (index >= 0 && index < 32) ? 1 << index : 0;
        BackSignCostData cost = null;

        if (month.Length == 0 || packet.monthIndex != dailyRewardMonthIndex)
        {
            resPacket.errorCode = (int)DailyRewardErrorTypeEnum.InvalidIndex;
        }
        else if (bit == 0)
        {
            resPacket.errorCode = (int)DailyRewardErrorTypeEnum.ErrorIndex;
        }
        else if ((dailyRewardState & bit) != 0)
        {
            resPacket.errorCode = (int)DailyRewardErrorTypeEnum.Received;
        }
        else if (packet.type == DailyRewardManager.RewardTypeBackSign)
        {
            cost = GetBackSignCost(dailyBackSignCount + 1);
            if (packet.day >= today)
            {
                resPacket.errorCode = (int)DailyRewardErrorTypeEnum.ErrorIndex;
            }
            else if (cost == null)
            {
                resPacket.errorCode = (int)DailyRewardErrorTypeEnum.InvalidIndex;
            }
            else if (cost.costItem != null && GetItemAmount(cost.costItem.id) < cost.amount)
            {
                resPacket.errorCode = DAILY_REWARD_ERROR_COST_NOT_ENOUGH;
            }
        }
        else if ((dailySignState & bit) == 0)
        {
            resPacket.errorCode = (int)DailyRewardErrorTypeEnum.LoginNotEnough;
        }

        if (resPacket.errorCode == 0)
        {
            if (cost != null)
            {
                if (cost.costItem != null)
                {
                    PayFromBag(cost.costItem.id, cost.amount);
                }
                dailyBackSignCount++;
            }
            dailySignState |= bit;
            dailyRewardState |= bit;
            SaveDailyReward();
            DailyRewardData row = month[index];
            resPacket.rewardItem = row.item == null ? new Acquisition() : NewAcquisition(row.item.id, row.amount);
        }

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// The row of the given back-sign count; the last row holds for every count past the table.
    /// </summary>
    private static BackSignCostData GetBackSignCost(int count)
    {
        BackSignCostData[] datas = TeldatiaModuleManager.dataModule.LoadSourceData<BackSignCostData>();
        if (datas == null)
        {
            return null;
        }
        return datas.Where(x => x.count <= count).OrderByDescending(x => x.count).FirstOrDefault();
    }

    /// <summary>
    /// A serial-login reward is due once as many days' rewards were taken as its row asks.
    /// </summary>
    private IEnumerator OnSerialLogingRewardPacket(SerialLoginRewardPacket packet)
    {
        UpdateDailyRewardMonth();
        SerialLoginRewardPacketRes resPacket = new SerialLoginRewardPacketRes();
        SerialLogingRewardData[] serial = TeldatiaModuleManager.dataModule.LoadSourceData<SerialLogingRewardData>();
        serial = serial == null ? new SerialLogingRewardData[0] : serial.Where(x => x.indexId == dailyRewardMonthIndex).ToArray();
        int bit = (packet.rewardIndex >= 0 && packet.rewardIndex < 32) ? 1 << packet.rewardIndex : 0;

        if (dailyRewardMonthIndex < 0 || packet.monthIndex != dailyRewardMonthIndex)
        {
            resPacket.errorCode = (int)DailyRewardErrorTypeEnum.InvalidIndex;
        }
        else if (bit == 0 || packet.rewardIndex >= serial.Length)
        {
            resPacket.errorCode = (int)DailyRewardErrorTypeEnum.ErrorIndex;
        }
        else if ((dailySerialLoginState & bit) != 0)
        {
            resPacket.errorCode = (int)DailyRewardErrorTypeEnum.Received;
        }
        else if (CountBits(dailyRewardState) < serial[packet.rewardIndex].days)
        {
            resPacket.errorCode = (int)DailyRewardErrorTypeEnum.LoginNotEnough;
        }
        else
        {
            SerialLogingRewardData row = serial[packet.rewardIndex];
            resPacket.errorCode = 0;
            dailySerialLoginState |= bit;
            SaveDailyReward();
            resPacket.rewardItem = row.item == null ? new Acquisition() : NewAcquisition(row.item.id, row.amount);
        }

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }
}

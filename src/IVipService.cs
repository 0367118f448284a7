/*
 * Declares VIP data and reward access: data arrays, lookup by level, reward info built per VIP
 * level, and reward purchase and buy-status requests with int-result callbacks.
 */
using Packet;
using System;
using System.Collections.Generic;

public interface IVipService
{
    VipData[] GetVipData();

    VipRewardData[] GetVipRewardData();

    string itemIconName(long itemID);
    
    List<VipService.VipRewardInfo> vipRewardInfoList { get; set; }

    List<int> vipRewardBuyInfoList { get; set; }

    /// <summary>
    /// setVipRewardInfoList
    /// </summary>
    void setVipRewardInfoList(int vipLevel);

    /// <summary>
    /// GetBuyVipReward
    /// </summary>
    void GetBuyVipReward(System.Action<int, Acquisition> getRewardCallback);

    /// <summary>
    /// 取得該vip等級已買行繳了沒
    /// </summary>
    void GetVipBuyInfo(Action<int> callback);

    /// <summary>
    /// rewardVipLevel
    /// </summary>
    int rewardVipLevel { get; set; }

    /// <summary>
    /// Takes the level as a long, while setVipRewardInfoList takes an int.
    /// </summary>
    VipData GetVipDataByLevel(long vipLevel);
}

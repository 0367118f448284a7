/*
 * Purchase contract for money, AP, infinite tickets, arena and cobattle tickets. It covers per-day
 * purchase counters, data lookups by id, limit checks that return an int, and packet sends that
 * answer through typed callbacks.
 */
using System;
using System.Collections.Generic;

using Packet;

public interface IBuyItemService
{
    void BuyMoneyByIndex(long buyId, Action<BuyMoneyPacketRes> callback);

    List<BuyMoneyData> GetBuyMoneyDataList();

    BuyMoneyData GetBuyMoneyDataById(long id);

    /// <summary>
    /// 当天购买次数
    /// </summary>
    int BuyApCount { get; set; }

    /// <summary>
    /// 当天购买次数
    /// </summary>
    int BuyMoneyCount { get; set; }

    /// <summary>
    /// 当天购买无线转盘券次数
    /// </summary>
    int BuyInfiniteTicketCount { get; set; }

    /// <summary>
    /// 当天购买竞技场挑战券次数
    /// </summary>
    int BuyArenaPointCount { get; set; }

    /// <summary>
    /// 当天购买合战阶段券次数
    /// </summary>
    int BuyCobattleTicketCount { get; set; }

    /// <summary>
    /// count is optional and defaults to -1.
    /// </summary>
    BuyApData GetBuyApData(int count = -1);

    void BuyApPacket(Action<BuyApPacketRes> callback);

    int CheckBuyMoneyRule(long buyId);//金币限购次数

    int CheckBuyApRule();//ap限购次数

    int CheckBuyInfiniteTicketRule(long buyId);//无限扭蛋券限购次数

    InfiniteBuyData GetBuyInfiniteTicketDataById(long id);

    /// <summary>
    /// Buy ids are int here and for cobattle tickets, but long for money and arena tickets.
    /// </summary>
    void BuyInfiniteTicketByIndex(int buyId, Action<InfiniteBuyTiekctPacketRes> callback);

    int CheckBuyBpRule(long buyId);//竞技场挑战券限购次数

    void BuyBpByIndex(long buyId, Action<BuyBpPacketRes> callback);

    BuyBpData GetBuyBpDataById(long id);

    int CheckBuyCpRule(long buyId);//合战行动次数限购次数

    void BuyCpByIndex(int buyId, Action<BuyCpPacketRes> callback);

    BuyCpData GetBuyCpDataById(long id);
}

using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Packet;
using static Constants;

/// <summary>
/// The stores that sell for game currency (StoreData and its goods tables), and buying action
/// points, money and arena points with diamonds (BuyApData, BuyMoneyData, BuyBpData).
/// </summary>
public partial class VirtualServer : INetwork
{
    /// <summary>
    /// The store answers StoreService and StoreSystem show. -340708 is the one StoreService tells
    /// apart: the player is no longer in a league, so it leaves the guild store.
    /// </summary>
    private const int STORE_ERROR_NOT_FOUND = -340701;
    private const int STORE_ERROR_GOODS_NOT_FOUND = -340702;
    private const int STORE_ERROR_SOLD_OUT = -340703;
    private const int STORE_ERROR_MONEY_NOT_ENOUGH = -340704;
    private const int STORE_ERROR_LOCKED = -340705;
    private const int STORE_ERROR_REFRESH_MAX = -340706;
    private const int STORE_ERROR_REFRESH_COST_NOT_ENOUGH = -340707;
    private const int STORE_ERROR_NOT_LEAGUE_MEMBER = -340708;
    private const int STORE_ERROR_CLOSED = -340709;

    /// <summary>
    /// The answers BuyItemService's own checks give for the same faults (AP has its own range).
    /// </summary>
    private const int BUY_ERROR_NO_DATA = -300201;
    private const int BUY_ERROR_COIN_NOT_ENOUGH = -300202;
    private const int BUY_ERROR_COUNT_MAX = -300203;
    private const int BUY_AP_ERROR_NO_DATA = -300601;
    private const int BUY_AP_ERROR_COIN_NOT_ENOUGH = -300602;
    private const int BUY_AP_ERROR_COUNT_MAX = -300603;

    /// <summary>
    /// RefreshGoodsPacket.type as StoreService sends it.
    /// </summary>
    private const int REFRESH_GOODS_FETCH = 0;
    private const int REFRESH_GOODS_BY_COIN = 1;
    private const int REFRESH_GOODS_BY_TICKET = 2;

    private const int STORE_REFRESH_STATE_YES = 1;

    /// <summary>
    /// The goods one store shows now, with the paid refreshes made today.
    /// </summary>
    private class StoreStock
    {
        public List<StoreGoods> goods = new List<StoreGoods>();
        public int refreshCount;
        public DateTime refreshDay;
        public long nextRefreshTime;
    }

    private Dictionary<long, StoreStock> storeStocks = new Dictionary<long, StoreStock>();

    /// <summary>
    /// When the travel merchant leaves (server time); 0 while he is away.
    /// </summary>
    private long travelStoreCloseTime;

    /// <summary>
    /// Goods bought, by goodId: in all (account limits) and today (daily limits).
    /// </summary>
    private Dictionary<long, int> goodsBoughtEver = new Dictionary<long, int>();
    private Dictionary<long, int> goodsBoughtToday = new Dictionary<long, int>();
    private DateTime goodsBoughtDay = DateTime.MinValue;

    /// <summary>
    /// Diamond purchases of action points, money and arena points made today.
    /// </summary>
    private int buyApCount;
    private int buyMoneyCount;
    private int buyBpCount;
    private int buyCpCount;
    private DateTime buyCountDay = DateTime.MinValue;

    #region Stores
    /// <summary>
    /// The version of the store list: it follows the store table, so the client fetches the list
    /// again whenever the table has changed.
    /// </summary>
    private IEnumerator OnStoreVerCheckPacket(StoreVerCheckPacket packet)
    {
        StoreVerCheckPacketRes resPacket = new StoreVerCheckPacketRes
        {
            version = GetStoreVersion()
        };

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    private IEnumerator OnGetStorePacket(GetStorePacket packet)
    {
        GetStorePacketRes resPacket = new GetStorePacketRes
        {
            errorCode = 0
        };
        foreach (StoreData storeData in GetStoreDatas())
        {
            resPacket.storeList.Add(NewStore(storeData));
        }

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// Type 0 gives the store's goods, drawn anew once the refresh time has passed; types 1 and 2
    /// draw them anew at once for diamonds or a refresh ticket, which the client then takes.
    /// </summary>
    private IEnumerator OnRefreshGoodsPacket(RefreshGoodsPacket packet)
    {
        RefreshGoodsPacketRes resPacket = new RefreshGoodsPacketRes();
        StoreData storeData = GetStoreDatas().FirstOrDefault(x => x.id == packet.storeId);
        int errorCode = 0;

        if (storeData == null)
        {
            errorCode = STORE_ERROR_NOT_FOUND;
        }
        else
        {
            StoreStock stock = GetStoreStock(storeData);
            if (packet.type == REFRESH_GOODS_BY_COIN || packet.type == REFRESH_GOODS_BY_TICKET)
            {
                int refreshCost = GetStoreRefreshCost(stock.refreshCount);
                if (storeData.refreshState != STORE_REFRESH_STATE_YES)
                {
                    errorCode = STORE_ERROR_LOCKED;
                }
                else if (stock.refreshCount >= TeldatiaModuleManager.dataModule.playerService.vipData.storeRefreshCount)
                {
                    errorCode = STORE_ERROR_REFRESH_MAX;
                }
                else if (packet.type == REFRESH_GOODS_BY_TICKET && GetItemAmount(ItemId.STORE_REFRESH_TICKET) < 1)
                {
                    errorCode = STORE_ERROR_REFRESH_COST_NOT_ENOUGH;
                }
                else if (packet.type == REFRESH_GOODS_BY_COIN && GetItemAmount(ItemId.SHOP_COIN) < refreshCost)
                {
                    errorCode = STORE_ERROR_REFRESH_COST_NOT_ENOUGH;
                }
                else
                {
                    stock.goods = DrawStoreGoods(storeData);
                    stock.refreshCount++;
                    if (packet.type == REFRESH_GOODS_BY_COIN)
                    {
                        AddConsumption(ItemId.SHOP_COIN, refreshCost);
                    }
                }
            }

            if (errorCode == 0)
            {
                resPacket.storeGoodsList.AddRange(stock.goods.Select(x => CopyOf(x)));
                resPacket.refreshCount = stock.refreshCount;
                resPacket.refreshCost = GetStoreRefreshCost(stock.refreshCount);
                resPacket.nextRefreshTime = stock.nextRefreshTime;
            }
        }
        resPacket.errorCode = errorCode;

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// Sells one of the goods the store shows. The client takes the price and adds the goods
    /// itself once this succeeds, so the server checks the price and the limits and records the
    /// purchase.
    /// </summary>
    private IEnumerator OnBuyGoodsPacket(BuyGoodsPacket packet)
    {
        BuyGoodsPacketRes resPacket = new BuyGoodsPacketRes();
        StoreData storeData = GetStoreDatas().FirstOrDefault(x => x.id == packet.storeId);
        StoreGoods goods = null;
        int errorCode = 0;

        if (storeData == null)
        {
            errorCode = STORE_ERROR_NOT_FOUND;
        }
        else if (storeData.type == (int)Store.StoreType.Guild && !TeldatiaModuleManager.dataModule.leagueService.IsAlreadyJoin())
        {
            errorCode = STORE_ERROR_NOT_LEAGUE_MEMBER;
        }
        else if (storeData.type == (int)Store.StoreType.Travel && travelStoreCloseTime <= ServerNow)
        {
            errorCode = STORE_ERROR_CLOSED;
        }
        else
        {
            goods = GetStoreStock(storeData).goods.FirstOrDefault(x => x.id == packet.id);
            if (goods == null)
            {
                errorCode = STORE_ERROR_GOODS_NOT_FOUND;
            }
            else if (goods.IsSoldOut() || (goods.IsLimitGoods() && GetGoodsLeft(goods) <= 0))
            {
                errorCode = STORE_ERROR_SOLD_OUT;
            }
            else if (IsStoreGoodsLocked(goods))
            {
                errorCode = STORE_ERROR_LOCKED;
            }
            else if (GetItemAmount(goods.useMoney) < GetGoodsPrice(goods))
            {
                errorCode = STORE_ERROR_MONEY_NOT_ENOUGH;
            }
        }

        if (errorCode == 0)
        {
            AddCount(goodsBoughtEver, goods.goodId);
            AddCount(goodsBoughtToday, goods.goodId);
            // A refreshing store sells each of its goods once until the next draw.
            if (storeData.refreshState == STORE_REFRESH_STATE_YES)
            {
                goods.SetSoldOut();
            }
            foreach (StoreGoods same in GetStoreStock(storeData).goods.Where(x => x.goodId == goods.goodId && x.IsLimitGoods()))
            {
                same.buyCount = GetGoodsLeft(same);
                if (same.buyCount <= 0)
                {
                    same.SetSoldOut();
                }
            }
            resPacket.item = NewAcquisition(goods.itemId, goods.amount);
            AddConsumption(goods.useMoney, GetGoodsPrice(goods));
        }
        resPacket.errorCode = errorCode;

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// A new, unidentified piece of equipment with a sid neither the player's equipment nor the
    /// pieces already made for the same reply use.
    /// </summary>
    private static Equipment NewEquipment(long equipId, IEnumerable<Equipment> madeForReply)
    {
        var equipments = TeldatiaModuleManager.dataModule.equipService.Equipments;
        int sid = equipments.Count == 0 ? 0 : equipments.Max(x => x.sid);
        foreach (Equipment equipment in madeForReply)
        {
            sid = Math.Max(sid, equipment.sid);
        }
        return new Equipment
        {
            sid = sid + 1,
            equipId = equipId,
            forgeLv = 0,
            starRank = 1,
            isIdentify = 0
        };
    }

    /// <summary>
    /// The stores of the store table.
    /// </summary>
    private static IEnumerable<StoreData> GetStoreDatas()
    {
        StoreData[] storeDatas = TeldatiaModuleManager.dataModule.LoadSourceData<StoreData>();
        return storeDatas == null ? Enumerable.Empty<StoreData>() : storeDatas;
    }

    /// <summary>
    /// A number that changes whenever a store's id, type, dates or refresh state change.
    /// </summary>
    private static int GetStoreVersion()
    {
        unchecked
        {
            int version = 17;
            foreach (StoreData storeData in GetStoreDatas())
            {
                version = version * 31 + storeData.id.GetHashCode();
                version = version * 31 + storeData.type;
                version = version * 31 + storeData.refreshState;
                version = version * 31 + StableHash(storeData.startDate);
                version = version * 31 + StableHash(storeData.endDate);
            }
            return version & int.MaxValue;
        }
    }

    private static int StableHash(string text)
    {
        unchecked
        {
            int hash = 0;
            if (text != null)
            {
                foreach (char c in text)
                {
                    hash = hash * 31 + c;
                }
            }
            return hash;
        }
    }

    /// <summary>
    /// A store as the client reads it: a store without dates is always open (-1).
    /// </summary>
    private static Store NewStore(StoreData storeData)
    {
        return new Store
        {
            id = storeData.id,
            type = storeData.type,
            mainMoney = storeData.mainMoney,
            refreshState = storeData.refreshState,
            openTime = ParseStoreDate(storeData.startDate),
            closeTime = ParseStoreDate(storeData.endDate)
        };
    }

    private static long ParseStoreDate(string date)
    {
        DateTime time;
        if (string.IsNullOrEmpty(date) || !DateTime.TryParse(date, CultureInfo.InvariantCulture, DateTimeStyles.None, out time))
        {
            return -1L;
        }
        return TeldatiaModuleManager.timeModule.ConvertToServerTime(time);
    }

    /// <summary>
    /// The store's goods, drawn when it is first asked for and again each day.
    /// </summary>
    private StoreStock GetStoreStock(StoreData storeData)
    {
        DateTime today = TeldatiaModuleManager.timeModule.Now.Date;
        StoreStock stock;
        if (!storeStocks.TryGetValue(storeData.id, out stock))
        {
            stock = new StoreStock();
            storeStocks[storeData.id] = stock;
        }
        else if (stock.refreshDay == today)
        {
            return stock;
        }
        stock.goods = DrawStoreGoods(storeData);
        stock.refreshCount = 0;
        stock.refreshDay = today;
        stock.nextRefreshTime = storeData.type == (int)Store.StoreType.Travel ? travelStoreCloseTime
            : TeldatiaModuleManager.timeModule.ConvertToServerTime(today.AddDays(1));
        return stock;
    }

    /// <summary>
    /// The goods of a store from its goods groups that fit the player's level. A refreshing store
    /// shows, of each sub-group, one of its goods drawn by weight, and a sub-group only at its
    /// chance in a hundred; any other store shows all its goods.
    /// </summary>
    private List<StoreGoods> DrawStoreGoods(StoreData storeData)
    {
        var dataModule = TeldatiaModuleManager.dataModule;
        int playerLevel = dataModule.playerService.Level;
        StoreGoodsData[] allGoods = dataModule.LoadSourceData<StoreGoodsData>() ?? new StoreGoodsData[0];
        StoreGoodsGroupData[] groups = dataModule.LoadSourceData<StoreGoodsGroupData>() ?? new StoreGoodsGroupData[0];
        List<StoreGoods> result = new List<StoreGoods>();
        ResetGoodsBoughtToday();
        if (storeData.type == (int)Store.StoreType.Travel)
        {
            return DrawTravelGoods(storeData);
        }

        foreach (StoreGoodsGroupData group in groups)
        {
            if (group.storeGoodsGroupId == null || group.storeGoodsGroupId.id != storeData.id || group.storeGoodsDataId == null)
            {
                continue;
            }
            if (playerLevel < group.conditionLevelButton || (group.conditionLevelTop > 0 && playerLevel > group.conditionLevelTop))
            {
                continue;
            }
            IEnumerable<StoreGoodsData> rows = group.storeGoodsDataId.Where(x => x != null && x.itemId != null);
            if (storeData.refreshState == STORE_REFRESH_STATE_YES)
            {
                List<StoreGoodsData> drawn = new List<StoreGoodsData>();
                foreach (var subGroup in rows.GroupBy(x => x.subGroupId))
                {
                    int chance = subGroup.First().subGroupChance;
                    if (chance < 100 && UnityEngine.Random.Range(0, 100) >= chance)
                    {
                        continue;
                    }
                    StoreGoodsData row = DrawByWeight(subGroup.ToList(), x => x.weights);
                    if (row != null)
                    {
                        drawn.Add(row);
                    }
                }
                rows = drawn;
            }
            foreach (StoreGoodsData row in rows)
            {
                StoreGoods goods = new StoreGoods
                {
                    id = result.Count + 1,
                    goodId = Array.IndexOf(allGoods, row) + 1,
                    type = row.type,
                    limitStatus = row.limitStatus,
                    itemId = row.itemId.id,
                    amount = row.amount,
                    useMoney = row.useMoney != null ? row.useMoney.id : storeData.mainMoney,
                    sellPrice = row.sellPrice,
                    specialOffer = row.specialOffer,
                    conditionType = group.conditionType,
                    conditionValue = group.conditionValue
                };
                if (goods.IsLimitGoods())
                {
                    goods.buyCount = GetGoodsLeft(goods, row.buyCount);
                    if (goods.buyCount <= 0)
                    {
                        goods.SetSoldOut();
                    }
                }
                result.Add(goods);
            }
        }
        return result;
    }

    /// <summary>
    /// The travel merchant's goods: of each group of BusinessmanData's open rows, one drawn by its
    /// chance, sold for the currency of its coin type (1 money, 2 diamonds, 3 arena points).
    /// </summary>
    private static List<StoreGoods> DrawTravelGoods(StoreData storeData)
    {
        BusinessmanData[] rows = TeldatiaModuleManager.dataModule.LoadSourceData<BusinessmanData>() ?? new BusinessmanData[0];
        long[] coins = { storeData.mainMoney, ItemId.MONEY, ItemId.SHOP_COIN, ItemId.PVP_COIN };
        List<StoreGoods> result = new List<StoreGoods>();
        foreach (var group in rows.Where(x => x.isOpen == 1 && x.itemId != null).GroupBy(x => x.group))
        {
            BusinessmanData row = DrawByWeight(group.ToList(), x => x.chance);
            result.Add(new StoreGoods
            {
                id = result.Count + 1,
                goodId = row.id,
                limitStatus = StoreGoods.LIMIT_STATUS_NONE,
                itemId = row.itemId.id,
                amount = row.amount,
                useMoney = row.coinType > 0 && row.coinType < coins.Length ? coins[row.coinType] : storeData.mainMoney,
                sellPrice = row.sellPrice,
                specialOffer = -1,
                conditionType = -1
            });
        }
        return result;
    }

    /// <summary>
    /// Brings the travel merchant (the store of type Travel) for STAY_TIME_FOR_BUSINESSMAN minutes
    /// with goods drawn anew, unless he is here; gives the store's id and when he leaves, or false
    /// when there is no travel store.
    /// </summary>
    private bool OpenTravelStore(out long storeId, out long closeTime)
    {
        StoreData storeData = GetStoreDatas().FirstOrDefault(x => x.type == (int)Store.StoreType.Travel);
        storeId = storeData == null ? 0 : storeData.id;
        if (storeData != null && travelStoreCloseTime <= ServerNow)
        {
            var timeModule = TeldatiaModuleManager.timeModule;
            travelStoreCloseTime = timeModule.ConvertToServerTime(timeModule.Now.AddMinutes(ParameterData.Find(ParameterEnum.STAY_TIME_FOR_BUSINESSMAN)));
            storeStocks.Remove(storeData.id);
        }
        closeTime = travelStoreCloseTime;
        return storeData != null;
    }

    /// <summary>
    /// After a won battle the travel merchant may come (at BusinessTimeData's chance in a hundred,
    /// from REQUIREMENT_LEVEL_FOR_BUSINESSMAN on); the battle result tells the client when he
    /// leaves (businessCheck) and his store.
    /// </summary>
    private void SetTravelMerchant(BattleResultPacketRes resPacket)
    {
        BusinessTimeData time = TeldatiaModuleManager.dataModule.LoadSourceData<BusinessTimeData>().FirstOrDefault();
        long storeId;
        long closeTime;
        if (time != null && travelStoreCloseTime <= ServerNow && UnityEngine.Random.Range(0, 100) < time.chance
            && TeldatiaModuleManager.dataModule.playerService.Level >= ParameterData.Find(ParameterEnum.REQUIREMENT_LEVEL_FOR_BUSINESSMAN)
            && OpenTravelStore(out storeId, out closeTime))
        {
            resPacket.businessStoreId = storeId;
            resPacket.businessCheck = closeTime;
        }
    }

    /// <summary>
    /// The tutorial brings the travel merchant at once.
    /// </summary>
    private IEnumerator OnGetTutorialBusinessPacket(GetTutorialBusinessPacket packet)
    {
        GetTutorialBusinessPacketRes resPacket = new GetTutorialBusinessPacketRes();
        long storeId;
        long closeTime;
        if (OpenTravelStore(out storeId, out closeTime))
        {
            resPacket.businessStoreId = storeId;
            resPacket.endTime = closeTime;
        }
        else
        {
            resPacket.errorCode = STORE_ERROR_NOT_FOUND;
        }

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// The tutorial's end sends the travel merchant away.
    /// </summary>
    private IEnumerator OnEndTutorialBusinessPacket(EndTutorialBusinessPacket packet)
    {
        travelStoreCloseTime = 0;
        EndTutorialBusinessPacketRes resPacket = new EndTutorialBusinessPacketRes();

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// One of the rows drawn by weight; rows without weight are drawn evenly when none has one.
    /// </summary>
    private static T DrawByWeight<T>(IList<T> rows, Func<T, int> weight) where T : class
    {
        if (rows.Count == 0)
        {
            return null;
        }
        int total = rows.Sum(x => Math.Max(0, weight(x)));
        if (total <= 0)
        {
            return rows[UnityEngine.Random.Range(0, rows.Count)];
        }
        int roll = UnityEngine.Random.Range(0, total);
        foreach (T row in rows)
        {
            roll -= Math.Max(0, weight(row));
            if (roll < 0)
            {
                return row;
            }
        }
        return rows[rows.Count - 1];
    }

    /// <summary>
    /// How many more of a limited goods the player may buy: its table count less what was bought
    /// today (daily limit) or ever (account limit).
    /// </summary>
    private int GetGoodsLeft(StoreGoods goods, int tableCount = -1)
    {
        if (tableCount < 0)
        {
            StoreGoodsData[] allGoods = TeldatiaModuleManager.dataModule.LoadSourceData<StoreGoodsData>();
            int index = (int)goods.goodId - 1;
            tableCount = (allGoods != null && index >= 0 && index < allGoods.Length) ? allGoods[index].buyCount : 0;
        }
        ResetGoodsBoughtToday();
        Dictionary<long, int> bought = goods.limitStatus == StoreGoods.LIMIT_STATUS_DAILY ? goodsBoughtToday : goodsBoughtEver;
        int count;
        bought.TryGetValue(goods.goodId, out count);
        return tableCount - count;
    }

    private void ResetGoodsBoughtToday()
    {
        DateTime today = TeldatiaModuleManager.timeModule.Now.Date;
        if (goodsBoughtDay != today)
        {
            goodsBoughtToday.Clear();
            goodsBoughtDay = today;
        }
    }

    private static void AddCount(Dictionary<long, int> counts, long key)
    {
        int count;
        counts.TryGetValue(key, out count);
        counts[key] = count + 1;
    }

    /// <summary>
    /// The price the client takes: the special offer where there is one.
    /// </summary>
    private static int GetGoodsPrice(StoreGoods goods)
    {
        return goods.IsSpecialOffer() ? goods.specialOffer : goods.sellPrice;
    }

    /// <summary>
    /// The goods' opening condition: player level, VIP level or league level (the conditions the
    /// client can show; the others it keeps locked).
    /// </summary>
    private static bool IsStoreGoodsLocked(StoreGoods goods)
    {
        var dataModule = TeldatiaModuleManager.dataModule;
        switch (goods.conditionType)
        {
            case -1:
                return false;
            case 0:
                return dataModule.playerService.Level < goods.conditionValue;
            case 1:
                return dataModule.playerService.vipLevel < goods.conditionValue;
            case 4:
                return dataModule.leagueService.LeagueLevel < goods.conditionValue;
            default:
                return true;
        }
    }

    /// <summary>
    /// The diamonds a refresh costs after refreshCount refreshes today (the row of that id, else
    /// the last row), as StoreService reckons it.
    /// </summary>
    private static int GetStoreRefreshCost(int refreshCount)
    {
        StoreRefreshCostData[] costs = TeldatiaModuleManager.dataModule.LoadSourceData<StoreRefreshCostData>();
        if (costs == null || costs.Length == 0)
        {
            return 0;
        }
        StoreRefreshCostData cost = costs.FirstOrDefault(x => x.id == refreshCount) ?? costs.OrderByDescending(x => x.id).First();
        return cost.specialOffer >= 0 ? cost.specialOffer : cost.refreshPrice;
    }
    #endregion

    #region Buying with diamonds
    private void ResetBuyCounts()
    {
        DateTime today = TeldatiaModuleManager.timeModule.Now.Date;
        if (buyCountDay != today)
        {
            buyApCount = 0;
            buyMoneyCount = 0;
            buyBpCount = 0;
            buyCpCount = 0;
            buyCountDay = today;
        }
    }

    /// <summary>
    /// Sells the next row of BuyApData (the row of today's purchases + 1). The client takes the
    /// diamonds and adds the points; the reply carries the new total, up to the item's limit.
    /// </summary>
    private IEnumerator OnBuyApPacket(BuyApPacket packet)
    {
        BuyApPacketRes resPacket = new BuyApPacketRes();
        ResetBuyCounts();
        var dataModule = TeldatiaModuleManager.dataModule;
        BuyApData buyData = dataModule.LoadSourceData<BuyApData>().FirstOrDefault(x => x.id == buyApCount + 1);

        if (buyApCount >= dataModule.playerService.vipData.buyAPCount)
        {
            resPacket.errorCode = BUY_AP_ERROR_COUNT_MAX;
        }
        else if (buyData == null)
        {
            resPacket.errorCode = BUY_AP_ERROR_NO_DATA;
        }
        else if (GetItemAmount(ItemId.SHOP_COIN) < buyData.costShopCoin)
        {
            resPacket.errorCode = BUY_AP_ERROR_COIN_NOT_ENOUGH;
        }
        else
        {
            buyApCount++;
            resPacket.errorCode = 0;
            resPacket.apAmount = NewTotalPack(ItemId.ACTION_POINT, buyData.getAp);
            AddConsumption(ItemId.SHOP_COIN, buyData.costShopCoin);
        }
        resPacket.buyApTime = buyApCount;

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    private IEnumerator OnBuyMoneyPacket(BuyMoneyPacket packet)
    {
        BuyMoneyPacketRes resPacket = new BuyMoneyPacketRes();
        ResetBuyCounts();
        var dataModule = TeldatiaModuleManager.dataModule;
        BuyMoneyData buyData = dataModule.LoadSourceData<BuyMoneyData>().FirstOrDefault(x => x.id == packet.Id);
        int shopCoin = GetItemAmount(ItemId.SHOP_COIN);

        if (buyMoneyCount >= dataModule.playerService.vipData.buyMoneyCount)
        {
            resPacket.errorCode = BUY_ERROR_COUNT_MAX;
        }
        else if (buyData == null)
        {
            resPacket.errorCode = BUY_ERROR_NO_DATA;
        }
        else if (shopCoin < buyData.shopCoin)
        {
            resPacket.errorCode = BUY_ERROR_COIN_NOT_ENOUGH;
        }
        else
        {
            buyMoneyCount++;
            resPacket.errorCode = 0;
            Pack money = NewTotalPack(ItemId.MONEY, buyData.money + buyData.plusMoney);
            resPacket.moneyAmount = new ItemAmount { itemId = money.itemId, amount = money.amount };
            shopCoin -= buyData.shopCoin;
            AddConsumption(ItemId.SHOP_COIN, buyData.shopCoin);
        }
        resPacket.shopCoinLast = shopCoin;
        resPacket.buyMoneyTime = buyMoneyCount;

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    private IEnumerator OnBuyBpPacket(BuyBpPacket packet)
    {
        BuyBpPacketRes resPacket = new BuyBpPacketRes();
        ResetBuyCounts();
        var dataModule = TeldatiaModuleManager.dataModule;
        BuyBpData buyData = dataModule.LoadSourceData<BuyBpData>().FirstOrDefault(x => x.id == packet.Id);

        if (buyBpCount >= dataModule.playerService.vipData.buyArenaPointCount)
        {
            resPacket.errorCode = BUY_ERROR_COUNT_MAX;
        }
        else if (buyData == null)
        {
            resPacket.errorCode = BUY_ERROR_NO_DATA;
        }
        else if (GetItemAmount(ItemId.SHOP_COIN) < buyData.shopCoin)
        {
            resPacket.errorCode = BUY_ERROR_COIN_NOT_ENOUGH;
        }
        else
        {
            buyBpCount++;
            resPacket.errorCode = 0;
            resPacket.BpAmount = NewTotalPack(ItemId.PVP_COIN, buyData.bp + buyData.plusBp);
            AddConsumption(ItemId.SHOP_COIN, buyData.shopCoin);
        }
        resPacket.buyBpTime = buyBpCount;

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// Sells a row of BuyCpData (cobattle tickets); the client takes the diamonds and adds the
    /// tickets to the item the reply names.
    /// </summary>
    private IEnumerator OnBuyCpPacket(BuyCpPacket packet)
    {
        BuyCpPacketRes resPacket = new BuyCpPacketRes();
        ResetBuyCounts();
        var dataModule = TeldatiaModuleManager.dataModule;
        BuyCpData buyData = dataModule.LoadSourceData<BuyCpData>().FirstOrDefault(x => x.id == packet.Id);

        if (buyCpCount >= dataModule.playerService.vipData.cooperationBuyTicketCount)
        {
            resPacket.errorCode = BUY_ERROR_COUNT_MAX;
        }
        else if (buyData == null)
        {
            resPacket.errorCode = BUY_ERROR_NO_DATA;
        }
        else if (GetItemAmount(ItemId.SHOP_COIN) < buyData.shopCoin)
        {
            resPacket.errorCode = BUY_ERROR_COIN_NOT_ENOUGH;
        }
        else
        {
            buyCpCount++;
            resPacket.errorCode = 0;
            resPacket.CpAmount = NewTotalPack(ItemId.CobattleTicketItem, buyData.cp + buyData.plusBp);
            AddConsumption(ItemId.SHOP_COIN, buyData.shopCoin);
        }

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// The player's stack of an item after adding amount, up to the item's limit.
    /// </summary>
    private Pack NewTotalPack(long itemId, int amount)
    {
        Pack pack = NewPack(itemId, GetItemAmount(itemId) + amount, new Dictionary<long, int>());
        ItemData detail = TeldatiaModuleManager.dataModule.bagService.GetItemDataById(itemId);
        if (detail != null && detail.limit > 0 && pack.amount > detail.limit)
        {
            pack.amount = detail.limit;
        }
        return pack;
    }
    #endregion
}

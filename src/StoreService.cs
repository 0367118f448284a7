/*
 * Client-side cache and server calls for stores and their goods. The store list, store version,
 * travel store entry, watched store ids and per-store refresh times are saved as JSON in the
 * player-prefs module; goods packets are kept only in memory. The public coroutines each send one
 * packet and wait a frame at a time until the response callback clears a local flag. They then
 * update these caches and the bag, and record success in the shared responseSuccess field that
 * GetResponse returns. A newer server store version replaces the list and wipes goods, watched ids
 * and refresh times. Refresh stores get a StoreRefreshCounter so the homepage hint is recomputed
 * at their next refresh time.
 */
using Packet;
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using System.Linq;

public class StoreService : ServiceBase, IStoreService {
    const string PlayerPrefsKey_STORE_VERSION       = "StoreVersion";
    const string PlayerPrefsKey_STORE_LIST          = "StoreList";
    const string PlayerPrefsKey_GOODS_LIST          = "GoodsList";
    const string PlayerPrefsKey_TRAVEL_STORE        = "TravelStore";
    const string PlayerPrefsKey_WATCH_STORE         = "WatchStore";
    const string PlayerPrefsKey_STORE_REFRESH_TIME  = "StoreRefreshTime";
    /// <summary>
    /// Outcome of the latest coroutine. Each one sets it false on entry, and it becomes true only
    /// when the server errorCode is zero or more. A coroutine that exits early without sending
    /// leaves it false.
    /// </summary>
    bool responseSuccess;
    /// <summary>
    /// Goods packets keyed by store id. It is held only in memory, stays null until the first
    /// successful goods request, and is reset to null by UpdateStoreData.
    /// </summary>
    Dictionary<long, RefreshGoodsPacketRes> _goodsDict;
    /// <summary>
    /// Lets RefreshCounterInit build its counters once per service instance.
    /// </summary>
    bool isInitRefreshCounter;

    #region - Public Method -
    /// <summary>
    /// 取得商店刷新費用資料
    /// </summary>
    public StoreRefreshCostData GetRefreshCostData(RefreshGoodsPacketRes refreshGoodsPacketRes) {
        // Returns null only when the cost table is empty or missing.
        StoreRefreshCostData[] storeRefreshCosts = TeldatiaModuleManager.dataModule.LoadSourceData<StoreRefreshCostData>();
        if(storeRefreshCosts == null || storeRefreshCosts.Length <= 0) return null;

        // Looks for the cost row whose id equals the number of refreshes already used.
        StoreRefreshCostData storeRefreshCost = storeRefreshCosts.FirstOrDefault(x => x.id.Equals(refreshGoodsPacketRes.refreshCount));

        // When no row matches, the row with the highest id is used. For example, with rows 0 to 3
        // and refreshCount 5, row 3 applies.
        if(storeRefreshCost == null) {
            List<StoreRefreshCostData> tempStoreRefreshCostDataList = storeRefreshCosts.ToList();
            tempStoreRefreshCostDataList.Sort((StoreRefreshCostData o1, StoreRefreshCostData o2) => o2.id.CompareTo(o1.id));
            return tempStoreRefreshCostDataList[0];
        }
        return storeRefreshCost;
    }

    /// <summary>
    /// 取得商店刷新費用
    /// </summary>
    public int GetRefreshCostShopCoin(RefreshGoodsPacketRes refreshGoodsPacketRes) {
        StoreRefreshCostData storeRefreshCost = GetRefreshCostData(refreshGoodsPacketRes);
        // A specialOffer of zero or more replaces refreshPrice, and a negative one means no offer.
        // For example, specialOffer -1 with refreshPrice 50 gives 50, while specialOffer 0 makes
        // the refresh free.
        bool isSpecialOffer = storeRefreshCost.specialOffer >= 0;
        return isSpecialOffer ? storeRefreshCost.specialOffer : storeRefreshCost.refreshPrice;
    }

    /// <summary>
    /// 商店 Pocket Version
    /// </summary>
    public int StoreVersion {
        // Defaults to -1 when nothing is saved, so the first version check differs from any server
        // version other than -1 and triggers a full download.
        get { return TeldatiaModuleManager.playerPrefsModule.GetInt(PlayerPrefsKey_STORE_VERSION, -1); }
        set { TeldatiaModuleManager.playerPrefsModule.SetInt(PlayerPrefsKey_STORE_VERSION, value); }
    }

    /// <summary>
    /// 商店列表
    /// </summary>
    public List<Store> StoreList {
        get {
            // The raw server list is stored as given. All filtering happens here on every read,
            // and the Store objects are freshly deserialized each time.
            string jsonStoreRes = TeldatiaModuleManager.playerPrefsModule.GetString(PlayerPrefsKey_STORE_LIST, null);
            if(string.IsNullOrEmpty(jsonStoreRes)) return null;

            List<Store> storeResList = JsonConvert.DeserializeObject<List<Store>>(jsonStoreRes);
            List<Store> resultList = new List<Store>();
            Dictionary<int, List<Store>> typeToStoreDict = new Dictionary<int, List<Store>>();

            // Groups the remaining stores by type, skipping travel stores and skipping time stores
            // whose CloseTime is already before now.
            foreach(var storeRes in storeResList) {
                // 旅遊商店額外計算
                if(storeRes.IsTravelStore()) continue;
                // 時限商店
                if(storeRes.IsTimeStore()) {
                    if(storeRes.CloseTime.Ticks < TeldatiaModuleManager.timeModule.Now.Ticks) {
                        continue;
                    }
                }
                if(typeToStoreDict.ContainsKey(storeRes.type)) {
                    typeToStoreDict[storeRes.type].Add(storeRes);
                } else {
                    typeToStoreDict.Add(storeRes.type, new List<Store>() { storeRes });
                }
            }

            foreach(var typeToStoreListKeyValue in typeToStoreDict) {
                // Keeps one store per type, the one with the earliest openTime. For example, two
                // stores of type 3 opening at 100 and 200 yield only the one opening at 100. Every
                // group has at least one entry, so index 0 always exists.
                typeToStoreListKeyValue.Value.Sort((Store o1, Store o2) => {
                    return o1.openTime.CompareTo(o2.openTime);
                });
                resultList.Add(typeToStoreListKeyValue.Value[0]);
            }
            // Orders the result by ascending type. The travel store is appended after this sort,
            // so it always comes last.
            resultList.Sort(
                (Store o1, Store o2) => {
                    return o1.type.CompareTo(o2.type);
                }
            );

            // Besides the check, IsTravelStoreOpen deletes the cached travel entry once it has
            // expired.
            if(!IsTravelStoreOpen()) return resultList;
            
            string jsonBusinessStore = TeldatiaModuleManager.playerPrefsModule.GetString(PlayerPrefsKey_TRAVEL_STORE, null);
            if(string.IsNullOrEmpty(jsonBusinessStore)) return resultList;

            Store fromTravelStore = JsonConvert.DeserializeObject<Store>(jsonBusinessStore);
            // The travel store's open and close times come from the cached travel entry, not from
            // the server list. If the travel id is not in the cached list, no travel store is added.
            Store sameStore = storeResList.FirstOrDefault(x => x.id.Equals(fromTravelStore.id));
            if(sameStore == null) return resultList;
            // Only this deserialized copy gets the cached travel times; the saved list itself is
            // not changed.
            sameStore.openTime = fromTravelStore.openTime;
            sameStore.closeTime = fromTravelStore.closeTime;

            resultList.Add(sameStore);
                
            return resultList;
        } set {
            TeldatiaModuleManager.playerPrefsModule.SetString(PlayerPrefsKey_STORE_LIST, JsonConvert.SerializeObject(value));
        }
    }

    /// <summary>
    /// 取得商品封包
    /// </summary>
    public RefreshGoodsPacketRes GetGoodsPacket(Store store) {
        // GoodsDict also reorders the goods lists on every read.
        Dictionary<long, RefreshGoodsPacketRes> goodsDict = GoodsDict;
        if(goodsDict == null) return null;
        
        // Returns null for a store whose goods have not been fetched yet.
        return goodsDict.ContainsKey(store.id) ? goodsDict[store.id] : null;
    }

    /// <summary>
    /// 取得服務商店
    /// </summary>
    public Store GetStore(Store.StoreType storeType) {
        // 旅遊商店
        if(storeType == Store.StoreType.Travel) return GetTravelStore();

        // Returns null when no store list has been saved yet.
        List<Store> storeList = StoreList;
        if(storeList == null) return null;
        
        // For non-travel types StoreList holds at most one store per type, so this returns that
        // store or null.
        return storeList.FirstOrDefault(x => x.type == (int)storeType);
    }

    /// <summary>
    /// 取得對應商店商品
    /// </summary>
    public StoreGoods GetStoreGoods(Store store, long storeGoodsId) {
        // Returns null when either the store's packet or the goods id is missing.
        RefreshGoodsPacketRes refreshGoodsPacketRes = GetGoodsPacket(store);
        if(refreshGoodsPacketRes == null) return null;

        return refreshGoodsPacketRes.storeGoodsList.FirstOrDefault(x => x.id.Equals(storeGoodsId));
    }

    /// <summary>
    /// 商品列表
    /// </summary>
    Dictionary<long, RefreshGoodsPacketRes> GoodsDict {
        get {
            // Returns a new empty dictionary without storing it. Callers that add to it must
            // assign it back through the setter, as SendRefreshGoodsPacket does.
            if(_goodsDict == null) {
                return new Dictionary<long, RefreshGoodsPacketRes>();
            }
            Dictionary<long, RefreshGoodsPacketRes> goodsDict = _goodsDict;
            
            // Reorders each cached goods list in place, putting unsold entries first and sold-out
            // ones after, with order kept inside each group. For example, [A sold out, B, C sold
            // out, D] becomes [B, D, A, C].
            var it = goodsDict.GetEnumerator();
            while(it.MoveNext()) {
                RefreshGoodsPacketRes refreshGoodsPacketRes = it.Current.Value;

                List<StoreGoods> goodsInSoldOutList = new List<StoreGoods>();
                List<StoreGoods> goodsOutSoldOutList = new List<StoreGoods>();

                foreach(var storeGoods in refreshGoodsPacketRes.storeGoodsList) {
                    if(storeGoods.IsSoldOut()) {
                        goodsInSoldOutList.Add(storeGoods);
                    } else {
                        goodsOutSoldOutList.Add(storeGoods);
                    }
                }

                refreshGoodsPacketRes.storeGoodsList.Clear();
                refreshGoodsPacketRes.storeGoodsList.AddRange(goodsOutSoldOutList);
                refreshGoodsPacketRes.storeGoodsList.AddRange(goodsInSoldOutList);
            }

            it.Dispose();
            // Returns the cached instance itself, so edits callers make to its packets go straight
            // into the cache.
            return goodsDict;
        } set {
            this._goodsDict = value;
        }
    }

    /// <summary>
    /// Ids of stores the player has already seen. A null value deletes the key, and a missing key
    /// reads back as null, which IsStoreRemind treats as every unlocked store needing a reminder.
    /// </summary>
    private List<long> WatchStoreList {
        get {
            string watchStoresJson = TeldatiaModuleManager.playerPrefsModule.GetString(PlayerPrefsKey_WATCH_STORE, null);
            if(string.IsNullOrEmpty(watchStoresJson)) return null;

            return JsonConvert.DeserializeObject<List<long>>(watchStoresJson);
        } 
        set {
            if(value == null) {
                TeldatiaModuleManager.playerPrefsModule.DeleteKey(PlayerPrefsKey_WATCH_STORE);
                return ;
            }
            TeldatiaModuleManager.playerPrefsModule.SetString(PlayerPrefsKey_WATCH_STORE, JsonConvert.SerializeObject(value));
        }
    }

    /// <summary>
    /// 取得剩餘刷新數
    /// </summary>
    public int GetExcessRefreshCount(Store store) {
        // Returns 0 when no goods packet is cached for the store.
        RefreshGoodsPacketRes refreshGoodsPacket = GetGoodsPacket(store);
        if(refreshGoodsPacket == null) return 0;

        int refreshMaxCount = TeldatiaModuleManager.dataModule.playerService.vipData.storeRefreshCount;
        // VIP refresh limit minus refreshes used. For example, a limit of 5 with refreshCount 2
        // gives 3. The result goes below zero when the count exceeds the limit.
        return refreshMaxCount - refreshGoodsPacket.refreshCount;
    }

    /// <summary>
    /// 更新商店
    /// </summary>
    public IEnumerator UpdateStoreData(Action _updateEndRefreshDataFunc = null) {
        responseSuccess = false;
        // Cleared by each response callback; the loops below wait on it.
        bool isSendToServer = true;

        StoreVerCheckPacketRes storeVerCheckPacketRes = null;

        Action<StoreVerCheckPacketRes> storeVerCheckResponceEvent = (StoreVerCheckPacketRes _storeVerCheckPacketRes) => {
            storeVerCheckPacketRes = _storeVerCheckPacketRes;
            isSendToServer = false;
        };

        View.SendPacketToServer<StoreVerCheckPacketRes>(new StoreVerCheckPacket(), storeVerCheckResponceEvent);

        // Yields one frame at a time until the response callback has run.
        while(isSendToServer) {
            yield return null;
        }

        // When the version is unchanged, the coroutine stops here: nothing is fetched,
        // responseSuccess stays false and the callback is not invoked.
        if(StoreVersion.Equals(storeVerCheckPacketRes.version)) {
            TeldatiaDebug.Log("商店版本號相同 不用更新！");
            yield break;
        }

        GetStorePacketRes getStorePacketRes = null;
        // The flag is reused for the second request, so it must be set again before sending.
        isSendToServer = true;
        
        Action<GetStorePacketRes> getStoreResponceEvent = (GetStorePacketRes _getStorePacketRes) => {
            getStorePacketRes = _getStorePacketRes;
            isSendToServer = false;
        };

        View.SendPacketToServer<GetStorePacketRes>(new GetStorePacket(), getStoreResponceEvent);

        while(isSendToServer) {
            yield return null;
        }
        
        // A negative errorCode means failure. It shows a server error and leaves every cache
        // untouched.
        responseSuccess = getStorePacketRes.errorCode >= 0;
        if(!responseSuccess) {
            MessageWindow.OpenServerError(getStorePacketRes.errorCode);
            yield break;
        }

        // The new list and version are saved first. Then cached goods are dropped, watched ids are
        // cleared so every store reminds again, and saved refresh times are removed.
        StoreList = getStorePacketRes.storeList;        
        StoreVersion = storeVerCheckPacketRes.version;
        GoodsDict = null;
        WatchStoreList = null;
        ClearStoreRefreshTime();

        // Invoked only after a successful download.
        if(_updateEndRefreshDataFunc != null) _updateEndRefreshDataFunc();
        yield return null;
    }

    /// <summary>
    /// 商店商品更新
    /// </summary>
    public IEnumerator UpdateGoodsData(Store store) {
        responseSuccess = false;
        // An update is needed when no packet is cached for the store or when the local time is
        // past its nextRefreshTime. For example, a next refresh at 12:00 read at 12:01 triggers a
        // request.
        Dictionary<long, RefreshGoodsPacketRes> goodsDict = GoodsDict;
        bool isNeedUpdate = false;
        if(goodsDict.ContainsKey(store.id)) {
            DateTime nextRefreshTime = TeldatiaModuleManager.timeModule.ConvertToLocalTime(goodsDict[store.id].nextRefreshTime);
            if(TeldatiaModuleManager.timeModule.Now.Subtract(nextRefreshTime).Ticks > 0) {
                isNeedUpdate = true;
            }

        } else {
            isNeedUpdate = true;
        }
        if(!isNeedUpdate) yield break;

        // Sent as type 0 with cost 0, so nothing is taken from the bag afterwards.
        yield return ViewManager.Inst.StartCoroutine(SendRefreshGoodsPacket(store, 0, 0));
    }

    /// <summary>
    /// 重新整理商店商品
    /// </summary>
    public IEnumerator RefreshGoodsData(Store store) {
        responseSuccess = false;
        // A refresh ticket in the bag takes precedence over paying shop coins.
        bool hasTicket = TeldatiaModuleManager.dataModule.bagService.FindByItemId(Constants.ItemId.STORE_REFRESH_TICKET).amount > 0;
        Dictionary<long, RefreshGoodsPacketRes> goodsDict = GoodsDict;

        // Runs only when the store's goods are already cached and refreshes remain.
        if(!goodsDict.ContainsKey(store.id)) yield break;
        if(GetExcessRefreshCount(store) <= 0) yield break;
        
        // A ticket gives type 2 at no coin cost; otherwise type 1 is sent with the table cost. For
        // example, with no ticket and a cost row priced 30, 30 SHOP_COIN are removed after
        // success.
        int refreshCost = hasTicket ? 0 : GetRefreshCostShopCoin(goodsDict[store.id]);
        yield return ViewManager.Inst.StartCoroutine(SendRefreshGoodsPacket(store, hasTicket ? 2 : 1, refreshCost));
    }

    /// <summary>
    /// Shared by UpdateGoodsData (type 0) and RefreshGoodsData (type 1 or 2). On success it caches
    /// the new packet, charges the bag locally and records the refresh time.
    /// </summary>
    IEnumerator SendRefreshGoodsPacket(Store store, int _type, int refreshCost) {
        responseSuccess = false;
        bool isSendToServer = true;
        RefreshGoodsPacket refreshGoodsPacket = new RefreshGoodsPacket() {
            storeId = store.id,
            type = _type
        };
        RefreshGoodsPacketRes refreshGoodsPacketRes = null;
        
        Action<RefreshGoodsPacketRes> refreshGoodsResponceEvent = (RefreshGoodsPacketRes _refreshGoodsPacketRes) => {
            refreshGoodsPacketRes = _refreshGoodsPacketRes;
            isSendToServer = false;
        };

        View.SendPacketToServer<RefreshGoodsPacketRes>(refreshGoodsPacket, refreshGoodsResponceEvent, true);

        while(isSendToServer) {
            yield return null;
        }
        
        // On failure it returns before the cache or the bag is changed.
        responseSuccess = refreshGoodsPacketRes.errorCode >= 0;
        if(!responseSuccess) {
            MessageWindow.OpenServerError(refreshGoodsPacketRes.errorCode);
            yield break;
        }

        // Adds or replaces the store's packet. The assignment back is needed when GoodsDict handed
        // out a new empty dictionary.
        Dictionary<long, RefreshGoodsPacketRes> goodsDict = GoodsDict;

        if(goodsDict.ContainsKey(store.id)) {
            goodsDict[store.id] = refreshGoodsPacketRes;
        } else {
            goodsDict.Add(store.id, refreshGoodsPacketRes);
        }
        GoodsDict = goodsDict;
        // The ticket or the coins are deducted locally only after the server has accepted the
        // refresh.
        if(_type == 2) {
            TeldatiaModuleManager.dataModule.bagService.RemoveItemByItemId(Constants.ItemId.STORE_REFRESH_TICKET, 1);
        } 
        // 使用代幣
        else if(refreshCost > 0) {
            TeldatiaModuleManager.dataModule.bagService.RemoveItemByItemId(Constants.ItemId.SHOP_COIN, refreshCost);
        }
        // Records the next refresh time and a counter, but only for refresh stores.
        SetStoreRefreshTime(store, refreshGoodsPacketRes);

        yield return null;
    }

    /// <summary>
    /// 購買商品
    /// </summary>
    public IEnumerator BuyGoods(Store store, StoreGoods storeGoods) {
        responseSuccess = false;
        bool isSendToServer = true;

        // The purchase is identified by the goods entry id and the store id.
        BuyGoodsPacket buyGoodsPacket = new BuyGoodsPacket() {
            id = storeGoods.id,
			storeId = store.id
        };
        BuyGoodsPacketRes buyGoodsPacketRes = null;

        Action<BuyGoodsPacketRes> buyGoodsResponceEvent = (BuyGoodsPacketRes _buyGoodsPacketRes) => {
            buyGoodsPacketRes = _buyGoodsPacketRes;
            isSendToServer = false;
        };

        View.SendPacketToServer<BuyGoodsPacketRes>(buyGoodsPacket, buyGoodsResponceEvent, true);

        while(isSendToServer) {
            yield return null;
        }

        responseSuccess = buyGoodsPacketRes.errorCode >= 0;
        if(!responseSuccess) {
            // One specific error code gets a window whose close action clears league data and
            // returns to the store menu; every other code gets a plain error window.
            switch(buyGoodsPacketRes.errorCode) {
                case -340708:
                    NewMessageWindow.ErrorCode(TeldatiaModuleManager.dataModule.GetGameText("ERROR_MESSAGE_TITLE"), buyGoodsPacketRes.errorCode, false, () => {
                        ClearLeagueData();    
                    });
                break;
                default:
                    NewMessageWindow.ErrorCode(TeldatiaModuleManager.dataModule.GetGameText("ERROR_MESSAGE_TITLE"), buyGoodsPacketRes.errorCode);
                break;
            }
            yield break;
        }

        Dictionary<long, RefreshGoodsPacketRes> goodsDict = GoodsDict;
        // The store's goods must already be cached, since the dictionary is indexed directly.
        StoreGoods _storeGoods = goodsDict[store.id].storeGoodsList.FirstOrDefault(x => x.id == storeGoods.id);  
        IEnumerable<StoreGoods> sameStoreGoods = goodsDict[store.id].storeGoodsList.Where(x => x.goodId == storeGoods.goodId);
        
        // Every limited entry with the same goodId has its buyCount lowered. When any of them
        // reaches zero, the purchased entry is marked sold out. For example, entries with counts 1
        // and 3 become 0 and 2, and the bought entry is sold out.
        foreach(StoreGoods g in sameStoreGoods) {
            if(g.IsLimitGoods()) {
                g.buyCount--;
                if(g.buyCount <= 0) {
                    _storeGoods.SetSoldOut();
                }
            }
        }
        // In refresh stores, each purchased entry is sold out whatever its limit.
        if(store.IsRefreshStore()) {
            _storeGoods.SetSoldOut();
        }
        GoodsDict = goodsDict;

        // Charges the currency item named by useMoney, using specialOffer when it is zero or more
        // and sellPrice otherwise.
        TeldatiaModuleManager.dataModule.bagService.RemoveItemByItemId(storeGoods.useMoney, storeGoods.specialOffer >= 0 ? storeGoods.specialOffer : storeGoods.sellPrice);
        TeldatiaModuleManager.dataModule.bagService.AddAcquisition(buyGoodsPacketRes.item);
        yield return null;
    }

    /// <summary>
    /// 取得 Service 執行後的結果
    /// </summary>
    public bool GetResponse() {
        // Read this only after the coroutine has finished, since each call resets the flag on
        // entry.
        return responseSuccess;
    }

    #region - 旅遊商店 -
    /// <summary>
    /// Caches a travel entry that opens now (converted to server time) and closes at closeTime. It
    /// also removes the store from the watched ids so it reminds again.
    /// </summary>
    public void SaveTravelStoreEndTime(long businessStoreId, long closeTime) {
        Store tempBusinessStore = new Store();
        tempBusinessStore.id = businessStoreId;
        tempBusinessStore.openTime = TeldatiaModuleManager.timeModule.ConvertToServerTime(TeldatiaModuleManager.timeModule.Now);
        tempBusinessStore.closeTime = closeTime;
        TeldatiaModuleManager.playerPrefsModule.SetString(PlayerPrefsKey_TRAVEL_STORE, JsonConvert.SerializeObject(tempBusinessStore));
        List<long> watchStores = WatchStoreList;
        if(watchStores != null && watchStores.Contains(businessStoreId))
        {
            watchStores.Remove(businessStoreId);
            WatchStoreList = watchStores;
        }
    }

    /// <summary>
    /// After this, IsTravelStoreOpen returns false and StoreList no longer appends a travel store.
    /// </summary>
    public void ClearTravelStoreKey() {
        TeldatiaModuleManager.playerPrefsModule.DeleteKey(PlayerPrefsKey_TRAVEL_STORE);
    }

    public bool IsTravelStoreOpen() {
        string jsonBusinessStore = TeldatiaModuleManager.playerPrefsModule.GetString(PlayerPrefsKey_TRAVEL_STORE, null);
        if(string.IsNullOrEmpty(jsonBusinessStore)) {
            return false;
        }

        Store tempBusinessStore = JsonConvert.DeserializeObject<Store>(jsonBusinessStore);

        // Open means OpenTime is at or before now and CloseTime is after now. For example, a store
        // opening at 10:00 and closing at 11:00 is open at 10:00 but closed at 11:00.
        if(TeldatiaModuleManager.timeModule.Now.Ticks >= tempBusinessStore.OpenTime.Ticks && TeldatiaModuleManager.timeModule.Now.Ticks < tempBusinessStore.CloseTime.Ticks) {
            return true;
        }

        // Deletes an expired or not-yet-open entry as a side effect, so later reads find no travel
        // store.
        ClearTravelStoreKey();
        return false;
    }

    /// <summary>
    /// Returns the StoreList entry whose id matches the cached travel store, or null if it is
    /// closed or not listed.
    /// </summary>
    private Store GetTravelStore() {
        if(!IsTravelStoreOpen()) return null;
        // 時間檢查
        string jsonBusinessStore = TeldatiaModuleManager.playerPrefsModule.GetString(PlayerPrefsKey_TRAVEL_STORE, null);
        if(string.IsNullOrEmpty(jsonBusinessStore)) return null;

        Store travelStore = JsonConvert.DeserializeObject<Store>(jsonBusinessStore);
        List<Store> storeList = StoreList;
        if(storeList == null) return null;

        return storeList.FirstOrDefault(x => x.id.Equals(travelStore.id));
    }

    /// <summary>
    /// 取得商店結束時間
    /// </summary>
    public long GetTravelStoreLocalEndTime() {
        // Returns 0 when no travel store is open; otherwise the Ticks of the cached CloseTime.
        if(!IsTravelStoreOpen()) return 0;

        string jsonBusinessStore = TeldatiaModuleManager.playerPrefsModule.GetString(PlayerPrefsKey_TRAVEL_STORE, null);
        if(string.IsNullOrEmpty(jsonBusinessStore)) return 0;

        Store travelStore = JsonConvert.DeserializeObject<Store>(jsonBusinessStore);
        return travelStore.CloseTime.Ticks;
    }
    #endregion

    /// <summary>
    /// Saves a store-id-to-nextRefreshTime map of server times, merged with entries already saved.
    /// It adds a counter only when none exists for the same store id; an existing counter is left
    /// as it is.
    /// </summary>
    private void SetStoreRefreshTime(Store store, RefreshGoodsPacketRes refreshGoodsPacketRes) {
        // 目的 => 限時商店
        if(!store.IsRefreshStore()) return ;

        string storeRefreshTimeJson = TeldatiaModuleManager.playerPrefsModule.GetString(PlayerPrefsKey_STORE_REFRESH_TIME, null);
        Dictionary<long, long> storeRefreshTimes = new Dictionary<long, long>();

        if(!string.IsNullOrEmpty(storeRefreshTimeJson)) {
            storeRefreshTimes = JsonConvert.DeserializeObject<Dictionary<long, long>>(storeRefreshTimeJson);
        }

        if(storeRefreshTimes.ContainsKey(store.id)) {
            storeRefreshTimes[store.id] = refreshGoodsPacketRes.nextRefreshTime;
        } else {
            storeRefreshTimes.Add(store.id, refreshGoodsPacketRes.nextRefreshTime);
        }
        TeldatiaModuleManager.playerPrefsModule.SetString(PlayerPrefsKey_STORE_REFRESH_TIME, JsonConvert.SerializeObject(storeRefreshTimes));
        // 新增網路商店時限
        List<StoreRefreshCounter> storeRefreshcounters = TeldatiaModuleManager.counterModule.GetCounters<StoreRefreshCounter>().Select(x => x as StoreRefreshCounter).ToList();
        // 檢查是否已經存在
        StoreRefreshCounter sameStoreCounter = storeRefreshcounters.FirstOrDefault(x => x.CheckSameStoreCounter(store));
            
        if(sameStoreCounter == null) {
            // The counter target is a TimeSpan built from the ticks of the local refresh DateTime.
            TimeSpan targetTime = new TimeSpan(TeldatiaModuleManager.timeModule.ConvertToLocalTime(refreshGoodsPacketRes.nextRefreshTime).Ticks);
            TeldatiaModuleManager.counterModule.AddCounter(new StoreRefreshCounter(store, targetTime));
            TeldatiaDebug.Log("新增商店刷新 Counter目標時間為:" + targetTime.Hours + ":" + targetTime.Minutes);
        }
    }

    /// <summary>
    /// 取得伺服器 Refresh 時間
    /// </summary>
    public long GetStoreServerRefreshTime(Store store) {
        // Returns 0 when no refresh time has been recorded for the store.
        string storeRefreshTimeJson = TeldatiaModuleManager.playerPrefsModule.GetString(PlayerPrefsKey_STORE_REFRESH_TIME, null);

        if(string.IsNullOrEmpty(storeRefreshTimeJson)) return 0;
        
        Dictionary<long, long> storeRefreshTimes = JsonConvert.DeserializeObject<Dictionary<long, long>>(storeRefreshTimeJson);
        return storeRefreshTimes.ContainsKey(store.id) ? storeRefreshTimes[store.id] : 0;
    }

    /// <summary>
    /// 清除商店刷新判定
    /// </summary>
    void ClearStoreRefreshTime() {
        // Called by UpdateStoreData, so a new store version forgets all recorded refresh times.
        TeldatiaModuleManager.playerPrefsModule.DeleteKey(PlayerPrefsKey_STORE_REFRESH_TIME);
    }


    /// <summary>
    /// 判斷 Store 有沒有紅點提醒
    /// </summary>
    public bool IsStoreRemind(Store store) {
        // Locked stores never remind. With no watched list at all, every other store reminds.
        if(store.IsLock()) return false;
        List<long> watchStores = WatchStoreList;

        if(watchStores == null) return true;
        // A refresh store whose recorded refresh time has passed is removed from the watched ids
        // and reminds again. This method therefore writes to player prefs as well as reading them.
        if(store.IsRefreshStore()) {
            DateTime refreshTime = TeldatiaModuleManager.timeModule.ConvertToLocalTime(GetStoreServerRefreshTime(store));

            if(TeldatiaModuleManager.timeModule.Now > refreshTime) {
                ClearWatchStore(store);
                return true;
            }
        }
        // Otherwise a store reminds until it has been watched.
        return !watchStores.Contains(store.id);
    }

    /// <summary>
    /// 標記 Store
    /// </summary>
    public void WatchStore(Store store) {
        // Adding an id that is already watched changes nothing.
        List<long> watchStores = WatchStoreList;

        if(watchStores == null) watchStores = new List<long>();
        if(watchStores.Contains(store.id)) return ;
        watchStores.Add(store.id);
        WatchStoreList = watchStores;
    }

    /// <summary>
    /// 清除已看過的商店狀態
    /// </summary>
    public void ClearWatchStore(Store store) {
        // Does nothing when no list is saved or the id is not in it.
        List<long> watchStores = WatchStoreList;

        if(watchStores == null) return ;
        if(watchStores.Contains(store.id)) {
            watchStores.Remove(store.id);
            WatchStoreList = watchStores;
        }
    }

    /// <summary>
    /// 檢查是否有商店可以進入
    /// </summary>
    public bool CheckStoreHint() {
        // Counters are built before the first hint check, so each refresh store can later trigger
        // a recheck on its own.
        RefreshCounterInit();
        List<Store> storeList = StoreList;
        // No saved list yet counts as a hint, while a saved but empty list gives none.
        if(storeList == null) return true;
        if(storeList.Count <= 0) return false;

        for(int i = 0; i < storeList.Count; i++) {
            if(IsStoreRemind(storeList[i])) {
                return true;
            }
        }
        return false;
    }
    #endregion

    #region - Private Method -
    /// <summary>
    /// For each refresh store whose recorded refresh time is still in the future, adds a counter
    /// targeting that local time; stores already past it are skipped.
    /// </summary>
    private void RefreshCounterInit() {
        if(isInitRefreshCounter) return ;
        List<Store> storeList = StoreList;
        if(storeList != null && storeList.Count > 0) {
            for(int i = 0; i < storeList.Count; i ++) {
                if(storeList[i].IsRefreshStore()) {
                    long refreshTime = GetStoreServerRefreshTime(storeList[i]);
                    DateTime timeTarget = TeldatiaModuleManager.timeModule.ConvertToLocalTime(refreshTime);
                    
                    if(TeldatiaModuleManager.timeModule.Now > timeTarget) continue;
                    TeldatiaModuleManager.counterModule.AddCounter(new StoreRefreshCounter(storeList[i], new TimeSpan(timeTarget.Ticks)));
                    TeldatiaDebug.Log("初始時新增商店刷新 Counter 目標時間為:" + new TimeSpan(timeTarget.Ticks).Hours + ":" + new TimeSpan(timeTarget.Ticks).Minutes);
                }
            }
        }
        // Set even when the list was empty, so later calls never retry.
        isInitRefreshCounter = true;
    }

    /// <summary>
    /// Close action for the special purchase error in BuyGoods.
    /// </summary>
    void ClearLeagueData() {
        dataModule.leagueService.ClearData();
        StoreSystem.ChangePage(StoreSystem.StorePage.StoreMenu);
    }
    #endregion
}

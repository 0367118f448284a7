/*
 * Declares the store contract: a store list and version, lookups of a store by type and goods by
 * ID, and refresh cost from a refresh response. Updating, refreshing and buying return
 * IEnumerators to be stepped by the caller, GetResponse reports a bool, and travel store and
 * watch/remind members track end times and viewed state.
 */
using Packet;
using System.Collections;
using System.Collections.Generic;

public interface IStoreService
{
    StoreRefreshCostData GetRefreshCostData(RefreshGoodsPacketRes refreshGoodsPacketRes);
    int GetRefreshCostShopCoin(RefreshGoodsPacketRes refreshGoodsPacketRes);

    int StoreVersion { get; set; }
    List<Store> StoreList { get; set; }

    RefreshGoodsPacketRes GetGoodsPacket(Store store);
    Store GetStore(Store.StoreType storeType);
    StoreGoods GetStoreGoods(Store store, long storeGoodsId);
    int GetExcessRefreshCount(Store store);

    IEnumerator UpdateStoreData(System.Action _updateEndRefreshDataFunc = null);
    IEnumerator UpdateGoodsData(Store store);

    IEnumerator RefreshGoodsData(Store store);
    IEnumerator BuyGoods(Store store, StoreGoods storeGoods);

    bool GetResponse();

    /// <summary>
    /// Travel store timing is saved from a store ID and close time and cleared by
    /// ClearTravelStoreKey.
    /// </summary>
    void SaveTravelStoreEndTime(long businessStoreId, long closeTime);

    void ClearTravelStoreKey();

    bool IsTravelStoreOpen();

    long GetTravelStoreLocalEndTime();

    // 商店免費刷新由伺服器回傳時，若玩家看到該商店，須要重新請求商店刷新
    long GetStoreServerRefreshTime(Store store);

    bool IsStoreRemind(Store store);

    void WatchStore(Store store);

    void ClearWatchStore(Store store);

    bool CheckStoreHint();
}

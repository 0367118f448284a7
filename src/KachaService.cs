/*
 * Client-side state for the gacha machines: the machine list cached in player prefs, the double
 * and sale activities, the discount counters, the chart rank and per-machine accumulated draw
 * counts. Server responses come in through the Merge methods and SaveVersionPacketRes, which write
 * prefs or update fields, while GetKachaList and the queries read from the cache. LoadKachaDetail
 * fills the machine list and both activity lists from the prefs entry only while kachaList is
 * null, so ClearData must run after MergeKachaGetDataPacketRes stores new data before the change
 * is seen. Counters registered with the counter module refresh the home-page hint when a free draw
 * comes due and fire the registered activity callbacks when an activity starts or ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Newtonsoft.Json;
using static Constants;
using Packet;

/// <summary>
/// 轉蛋機
/// </summary>
public class KachaService : ServiceBase, IKachaService
{
	/// <summary>
	/// 可召喚無限次
	/// </summary>
	public const int NO_FREE_TIME = -1;

	public const int KACHA_TYPE_SINGLE = 0;                 // 單抽
	public const int KACHA_TYPE_TEN = 1;                    // 十連抽
	public const int KACHA_TYPE_TICKET = 2;                 // 招待券
	public const int KACHA_TYPE_FIRST = 3;                  // 首抽特殊
    public const int KACHA_TYPE_FREE = 4;					// 免費抽

    /// <summary>
    /// Null means not loaded yet. LoadKachaDetail fills it from prefs on first use, and ClearData
    /// sets it back to null so the next read reloads it.
    /// </summary>
    private List<KachaDetail> kachaList;                    //轉蛋機清單
    /// <summary>
    /// 限時活動列表
    /// </summary>
    private List<KachaDoubleActivity> doubleActiveList = new List<KachaDoubleActivity>();

    /// <summary>
    /// 折扣活動列表
    /// </summary>
    private List<KachaSaleActivity> saleActiveList = new List<KachaSaleActivity>();

    /// <summary>
    /// 當前活動計時更新事件
    /// 由各個抽卡介面所註冊
    /// </summary>
    private Action updateActivityEvent;

    /// <summary>
    /// Compared against FirstTopupStatus. MergeKachaPacketRes moves it from FirstTime to
    /// NotFirstTime after a shop-coin draw.
    /// </summary>
    private int firstTopupStatus;                           //首特狀態
    /// <summary>
    /// These four counters are shared by whole groups of machine types rather than kept per
    /// machine; the Get/Set methods below map each type to the right counter.
    /// </summary>
    private int saleCount;                                  //目前轉蛋機一般抽卡累積折扣次數
    private int equipSaleCount;                             //目前轉蛋機裝備抽卡累積折扣次數
    private int saleTenCount;                               //目前轉蛋機一般 10 連抽累積折扣次數
    private int equipSaleTenCount;                          //目前轉蛋機裝備 10 連抽累積折扣次數
    /// <summary>
    /// Together with chartsRankPoint, HasCharts treats the pair (-1, -1) as not ranked.
    /// </summary>
    private int chartRank = -1;                             //抽卡排名在幾名，若 -1 則為未上榜
    private long chartsRankPoint = -1;                      //抽卡排名積分，若 -1 則為未上榜
    private bool isGetDetail;                               //是否存取過轉蛋機資料。連線完、體力回復完、重登都需重新拿取轉蛋機資料
    /// <summary>
    /// Holds the one registered free-draw counter so UpdateKachaFreeTimer can remove it before
    /// adding a new one.
    /// </summary>
    private KachaFreeTimer nowFreeTimer;                    // 當前免費倒數

    /// <summary>
    /// 每個轉蛋機累積次數。
    /// Key：KachaId
    /// Value：累積次數。
    /// </summary>
    private Dictionary<long, int> accumulates = new Dictionary<long, int>();

    public KachaService()
    {
    }

    /// <summary>
    /// 抽卡排名在幾名，若 -1 則為未上榜
    /// </summary>
    public int ChartRank
    {
        get { return chartRank; }
    }

    /// <summary>
    /// 抽卡排名積分，若 -1 則為未上榜
    /// </summary>
    public long ChartsRankPoint
    {
        get { return chartsRankPoint; }
    }

    /// <summary>
    /// 目前使用的轉蛋機
    /// </summary>
    public Packet.KachaDetail KachaUsedMachine { get; set; }

    /// <summary>
    /// 是否存取過轉蛋機資料。連線完、體力回復完、重登都需重新拿取轉蛋機資料
    /// </summary>
    public bool IsGetDetail
    {
        set { isGetDetail = value; }
        get { return isGetDetail; }
    }

    /// <summary>
    /// Returns the machines open right now, after dropping base machines that a matching activity
    /// machine replaces. It triggers the lazy load, so it can be called before any other query.
    /// </summary>
    public List<KachaDetail> GetKachaList()
    {
        LoadKachaDetail();

        var kachaDetailList = new List<KachaDetail>();

        foreach (var v in this.kachaList)
        {
            // A negative open or close time means the machine has no time window and is always
            // listed.
            if (v.openTime < 0 || v.closeTime < 0)
            {
                kachaDetailList.Add(v);
                continue;
            }

            var openTime = TeldatiaModuleManager.timeModule.ConvertToLocalTime(v.openTime);
            var closeTime = TeldatiaModuleManager.timeModule.ConvertToLocalTime(v.closeTime);

            // The window includes the open time and excludes the close time. For example, with
            // open 10:00 and close 12:00, a machine is shown at 10:00 and at 11:59 but not at
            // 12:00.
            if (TeldatiaModuleManager.timeModule.Now.Ticks >= openTime.Ticks &&
                TeldatiaModuleManager.timeModule.Now.Ticks < closeTime.Ticks)
            {
                kachaDetailList.Add(v);
            }
        }

        // When a listed machine has the paired replacing type, every machine of the base type is
        // removed. For example, if both ShopCoinFalse and ShopCoinBaseFalse are open, only
        // ShopCoinFalse stays. The same rule is applied to the friend pair and the equip pair
        // below.
        var newKacha = kachaDetailList.FirstOrDefault(x => x.kachaType == (int)Constants.KachaPlayerPrefs.KachaType.ShopCoinFalse);
        if (newKacha != null)
        {
            kachaDetailList.RemoveAll(x => x.kachaType == (int)Constants.KachaPlayerPrefs.KachaType.ShopCoinBaseFalse);
        }

        var oldKacha = kachaDetailList.FirstOrDefault(x => x.kachaType == (int)Constants.KachaPlayerPrefs.KachaType.FriendActivity);
        if (oldKacha != null)
        {
            kachaDetailList.RemoveAll(x => x.kachaType == (int)Constants.KachaPlayerPrefs.KachaType.FriendBase);
        }

        var armyPartyNew = kachaDetailList.FirstOrDefault(x => x.kachaType == (int)Constants.KachaPlayerPrefs.KachaType.EquipActivityeFalse);
        if (armyPartyNew != null)
        {
            kachaDetailList.RemoveAll(x => x.kachaType == (int)Constants.KachaPlayerPrefs.KachaType.EquipShopCoinBaseFalse);
        }

        return kachaDetailList;
    }

    /// <summary>
    /// Reads the version that MergeKachaVerCheckPacketRes stored, or 0 if none has been stored yet.
    /// </summary>
    public int GetKachaVersion()
    {
        return TeldatiaModuleManager.playerPrefsModule.GetInt("KachaVersion", 0, true);
    }

    /// <summary>
    /// Character shop-coin types share saleCount and equipment types share equipSaleCount. Any
    /// other type returns 0.
    /// </summary>
    public int GetKachaSingleSaleCount(int kachaType)
    {
        switch ((KachaPlayerPrefs.KachaType)kachaType)
        {
            case KachaPlayerPrefs.KachaType.ShopCoinBase:               // 一般抽卡
            case KachaPlayerPrefs.KachaType.ShopCoinBaseReally:         // 慎選限定抽卡
            case KachaPlayerPrefs.KachaType.ShopCoinBaseFalse:          // 慎選限定抽卡(雙倍)
            case KachaPlayerPrefs.KachaType.ShopCoinReally:             // 慎選真實抽卡
            case KachaPlayerPrefs.KachaType.ShopCoinFalse:              // 慎選假面抽卡
                return this.saleCount;
            case KachaPlayerPrefs.KachaType.EquipBase:                  // 一般裝備抽卡
            case KachaPlayerPrefs.KachaType.EquipShopCoinBaseReally:    // 慎選限定裝備抽卡
            case KachaPlayerPrefs.KachaType.EquipShopCoinBaseFalse:     // 慎選限定裝備抽卡(雙倍)
            case KachaPlayerPrefs.KachaType.EquipActivityReally:        // 慎選活動限定裝備抽卡
            case KachaPlayerPrefs.KachaType.EquipActivityeFalse:        // 慎選活動限定裝備抽卡(雙倍)
                return this.equipSaleCount;
        }

        return 0;
    }

    /// <summary>
    /// Same grouping as GetKachaSingleSaleCount, but for the ten-draw counters.
    /// </summary>
    public int GetKachaTenSaleCount(int kachaType)
    {
        switch ((KachaPlayerPrefs.KachaType)kachaType)
        {
            case KachaPlayerPrefs.KachaType.ShopCoinBase:               // 一般抽卡
            case KachaPlayerPrefs.KachaType.ShopCoinBaseReally:         // 慎選限定抽卡
            case KachaPlayerPrefs.KachaType.ShopCoinBaseFalse:          // 慎選限定抽卡(雙倍)
            case KachaPlayerPrefs.KachaType.ShopCoinReally:             // 慎選真實抽卡
            case KachaPlayerPrefs.KachaType.ShopCoinFalse:              // 慎選假面抽卡
                return this.saleTenCount;
            case KachaPlayerPrefs.KachaType.EquipBase:                  // 一般裝備抽卡
            case KachaPlayerPrefs.KachaType.EquipShopCoinBaseReally:    // 慎選限定裝備抽卡
            case KachaPlayerPrefs.KachaType.EquipShopCoinBaseFalse:     // 慎選限定裝備抽卡(雙倍)
            case KachaPlayerPrefs.KachaType.EquipActivityReally:        // 慎選活動限定裝備抽卡
            case KachaPlayerPrefs.KachaType.EquipActivityeFalse:        // 慎選活動限定裝備抽卡(雙倍)
                return this.equipSaleTenCount;
        }

        return 0;
    }

    /// <summary>
    /// Types outside the two groups match no case, and the call changes nothing.
    /// </summary>
    private void SetKachaSingleSaleCount(int kachaType, int count)
    {
        switch ((KachaPlayerPrefs.KachaType)kachaType)
        {
            case KachaPlayerPrefs.KachaType.ShopCoinBase:               // 一般抽卡
            case KachaPlayerPrefs.KachaType.ShopCoinBaseReally:         // 慎選限定抽卡
            case KachaPlayerPrefs.KachaType.ShopCoinBaseFalse:          // 慎選限定抽卡(雙倍)
            case KachaPlayerPrefs.KachaType.ShopCoinReally:             // 慎選真實抽卡
            case KachaPlayerPrefs.KachaType.ShopCoinFalse:              // 慎選假面抽卡
                this.saleCount = count;
                break;
            case KachaPlayerPrefs.KachaType.EquipBase:                  // 一般裝備抽卡
            case KachaPlayerPrefs.KachaType.EquipShopCoinBaseReally:    // 慎選限定裝備抽卡
            case KachaPlayerPrefs.KachaType.EquipShopCoinBaseFalse:     // 慎選限定裝備抽卡(雙倍)
            case KachaPlayerPrefs.KachaType.EquipActivityReally:        // 慎選活動限定裝備抽卡
            case KachaPlayerPrefs.KachaType.EquipActivityeFalse:        // 慎選活動限定裝備抽卡(雙倍)
                this.equipSaleCount = count;
                break;
        }
    }

    private void SetKachaTenSaleCount(int kachaType, int count)
    {
        switch ((KachaPlayerPrefs.KachaType)kachaType)
        {
            case KachaPlayerPrefs.KachaType.ShopCoinBase:               // 一般抽卡
            case KachaPlayerPrefs.KachaType.ShopCoinBaseReally:         // 慎選限定抽卡
            case KachaPlayerPrefs.KachaType.ShopCoinBaseFalse:          // 慎選限定抽卡(雙倍)
            case KachaPlayerPrefs.KachaType.ShopCoinReally:             // 慎選真實抽卡
            case KachaPlayerPrefs.KachaType.ShopCoinFalse:              // 慎選假面抽卡
                this.saleTenCount = count;
                break;
            case KachaPlayerPrefs.KachaType.EquipBase:                  // 一般裝備抽卡
            case KachaPlayerPrefs.KachaType.EquipShopCoinBaseReally:    // 慎選限定裝備抽卡
            case KachaPlayerPrefs.KachaType.EquipShopCoinBaseFalse:     // 慎選限定裝備抽卡(雙倍)
            case KachaPlayerPrefs.KachaType.EquipActivityReally:        // 慎選活動限定裝備抽卡
            case KachaPlayerPrefs.KachaType.EquipActivityeFalse:        // 慎選活動限定裝備抽卡(雙倍)
                this.equipSaleTenCount = count;
                break;
        }
    }

    /// <summary>
    /// True only while no shop-coin draw has been merged since the last init packet set the status
    /// to FirstTime.
    /// </summary>
    public bool IsFirstTopupStatus()
    {
        return this.firstTopupStatus.Equals((int)FirstTopupStatus.FirstTime);
    }

    /// <summary>
    /// Checks the whole cached list, ignoring open windows. It returns false before the list has
    /// been loaded, rather than loading it.
    /// </summary>
    public bool HasSpecailKacha()
    {
        if (null == this.kachaList)
            return false;

        return (this.kachaList.FirstOrDefault(x => Constants.KachaPlayerPrefs.IsSpecialKacha(x.kachaType)) != null);
    }

    public void MergeKachaInitPacket(Packet.KachaInitPacket kachaInitPacket)
    {
        this.firstTopupStatus = kachaInitPacket.firstTopupStatus;
        // A freeHint of 1 turns the gacha hint on, and any other value turns it off.
        this.dataModule.homepageService.SetupHints(SystemIdEnum.KACHA, kachaInitPacket.freeHint == 1 ? true : false);
    }

    public void MergeKachaVerCheckPacketRes(Packet.KachaVerCheckPacketRes kachaVerCheckPacketRes)
    {
        TeldatiaModuleManager.playerPrefsModule.SetInt("KachaVersion",
                                                   kachaVerCheckPacketRes.version, true);
    }

    public void MergeKachaGetDataPacketRes(Packet.KachaGetDataPacketRes kachaGetDataPacketRes)
    {
        // The whole response, including both activity lists, is stored as JSON in prefs. The
        // in-memory list is not replaced here.
        string kachaString = JsonConvert.SerializeObject(kachaGetDataPacketRes);

        TeldatiaModuleManager.playerPrefsModule.SetString("KachaDetail", kachaString, true);
    }

    /// <summary>
    /// Applies a draw result to the partner and bag services, the first-topup status, the chart
    /// rank, the sale counters and the accumulated count. KachaUsedMachine must be set before this
    /// call, because its id is read without a null check.
    /// </summary>
    public void MergeKachaPacketRes(Packet.KachaPacketRes kachaPacketRes, int kachaType)
    {
        foreach (var result in kachaPacketRes.kachaResultList)
        {
            if (result.partner != null)
            {
                TeldatiaModuleManager.dataModule.partnerService.AddNewPartner(result.partner);

                // Clearing this flag lets the star-collection check near the end queue a full
                // partner sync once.
                TeldatiaModuleManager.dataModule.partnerService.IsSyncStarCollectionAbility = false;
                TeldatiaModuleManager.dataModule.partnerService.AddNeedSyncPartnerID(result.partner.id);
            }

            if (result.acquisition != null)
            {
                TeldatiaModuleManager.dataModule.bagService.AddAcquisition(result.acquisition);
            }
        }

        // 判斷是否為首特抽卡
        if (Constants.KachaPlayerPrefs.IsShopCoinKacha(kachaType))
        {
            // Only a shop-coin draw ends first-topup status. Draws of other types leave it
            // unchanged.
            if (this.firstTopupStatus.Equals((int)FirstTopupStatus.FirstTime))
            {
                this.firstTopupStatus = (int)FirstTopupStatus.NotFirstTime;
            }
        }
        chartRank = kachaPacketRes.chartsRank;
        chartsRankPoint = kachaPacketRes.chartsRankPoint;

        // Looks up the sale activity running now for this type. The server's sale ids are matched
        // against it to refresh the single and ten-draw counters.
        var saleActive = this.GetSaleActive(kachaType);
        if (null != saleActive)
        {
            for (int i = 0; i < kachaPacketRes.saleId.Count; i++)
            {
                for (int j = 0; j < saleActive.kachaType.Count; j++)
                {
                    if (kachaPacketRes.saleId[i] == saleActive.activityId)
                    {
                        // NO_FREE_TIME in either count means the server sent no count, and the
                        // stored counters are kept.
                        if (kachaPacketRes.saleKachaSingleCount[i] != NO_FREE_TIME && kachaPacketRes.saleKachaTenCount[i] != NO_FREE_TIME)
                        {
                            this.SetKachaSingleSaleCount(saleActive.kachaType[j], kachaPacketRes.saleKachaSingleCount[i]);
                            this.SetKachaTenSaleCount(saleActive.kachaType[j], kachaPacketRes.saleKachaTenCount[i]);
                        }
                        break;
                    }
                }
            }
        }

        // mustTrunCount replaces the stored value for the machine just used; it is not added to
        // it.
        if (this.accumulates.ContainsKey(this.KachaUsedMachine.id))
        {
            this.accumulates[this.KachaUsedMachine.id] = kachaPacketRes.mustTrunCount;
        }
        else
        {
            this.accumulates.Add(this.KachaUsedMachine.id, kachaPacketRes.mustTrunCount);
        }
        
        // When the next star-collection level is reached, every owned partner is queued, and the
        // flag keeps this from repeating in the same merge.
        if (TeldatiaModuleManager.dataModule.partnerService.IsAchieveNextStarCollection() && 
            !TeldatiaModuleManager.dataModule.partnerService.IsSyncStarCollectionAbility)
        {
            TeldatiaModuleManager.dataModule.partnerService.IsSyncStarCollectionAbility = true;
            foreach (var v in TeldatiaModuleManager.dataModule.partnerService.partners)
            {
                TeldatiaModuleManager.dataModule.partnerService.AddNeedSyncPartnerID(v.id);
            }
        }

        // Sent after every merge, so partners queued above for this draw go out together.
        TeldatiaModuleManager.dataModule.partnerService.SendPartnerSyncPacket();
    }

    /// <summary>
    /// Rebuilds the list in display order: special, activity, equip, shop coin, friend, then money.
    /// An entry is added once for each predicate it satisfies, and an entry that matches none is
    /// left out.
    /// </summary>
    private void SortKachaType()
    {
        var sortKachaList = new List<KachaDetail>();
        sortKachaList.AddRange(this.kachaList.Where(x => Constants.KachaPlayerPrefs.IsSpecialKacha(x.kachaType)).ToList());
        sortKachaList.AddRange(this.kachaList.Where(x => Constants.KachaPlayerPrefs.IsActivityKacha(x.kachaType)).ToList());
        sortKachaList.AddRange(this.kachaList.Where(x => Constants.KachaPlayerPrefs.IsEquipKacha(x.kachaType)).ToList());
        sortKachaList.AddRange(this.kachaList.Where(x => Constants.KachaPlayerPrefs.IsShopCoinKacha(x.kachaType)).ToList());
        sortKachaList.AddRange(this.kachaList.Where(x => Constants.KachaPlayerPrefs.IsFriendKacha(x.kachaType)).ToList());
        sortKachaList.AddRange(this.kachaList.Where(x => Constants.KachaPlayerPrefs.IsMoneyKacha(x.kachaType)).ToList());

        this.kachaList = sortKachaList;
    }

    private void LoadKachaDetail()
    {
        // Already loaded, so even an empty list counts as loaded and prefs are not read again
        // until ClearData runs.
        if (null != this.kachaList)
        {
            return;
        }

        this.kachaList = new List<KachaDetail>();

        string kachaDetail = TeldatiaModuleManager.playerPrefsModule.GetString("KachaDetail", null, true);
        // With no stored data the list stays empty and non-null, and the activity lists keep
        // whatever they held before.
        if (String.IsNullOrEmpty(kachaDetail))
        {
            TeldatiaDebug.LogWarning("KachaService.LoadKachaDetail()：前端無轉蛋機資料！");
            return;
        }

        var kachaDetailRes = JsonConvert.DeserializeObject<Packet.KachaGetDataPacketRes>(kachaDetail);

        // Both activity lists are refreshed only on this path, so they change together with the
        // machine list.
        this.kachaList = kachaDetailRes.kachaDetail;
        this.doubleActiveList.Clear();
        this.doubleActiveList.AddRange(kachaDetailRes.kachaDoubleActivity);

        this.saleActiveList.Clear();
        this.saleActiveList.AddRange(kachaDetailRes.kachaSaleActivity);

        // The activity timer is scheduled from the newly loaded activities, before the list is
        // sorted.
        CreateUpdateActivityTimer();

        this.SortKachaType();
    }

    /// <summary>
    /// Applies the version-check response: chart rank, sale counters and accumulated counts.
    /// saleId, saleKachaSingleCount and saleKachaTenCount are read with the same index, as are
    /// KachaId and mustTrunCount, so each pair of lists is expected to have matching lengths.
    /// </summary>
    public void SaveVersionPacketRes(Packet.KachaVerCheckPacketRes versionRes)
    {
        this.chartRank = versionRes.chartsRank;
        this.chartsRankPoint = versionRes.chartsRankPoint;
        // Unlike MergeKachaPacketRes, this matches each sale id against all loaded sale
        // activities, whether or not they are running now. Ids with no loaded activity are
        // skipped.
        for (int i = 0; i < versionRes.saleId.Count; i++)
        {
            var saleActive = this.saleActiveList.FirstOrDefault(x => (x.activityId == versionRes.saleId[i]));

            if (null == saleActive)
                continue;

            for (int j = 0; j < saleActive.kachaType.Count; j++)
            {
                // A NO_FREE_TIME count leaves the stored counters unchanged.
                if (versionRes.saleKachaSingleCount[i] != NO_FREE_TIME && versionRes.saleKachaTenCount[i] != NO_FREE_TIME)
                {
                    this.SetKachaSingleSaleCount(saleActive.kachaType[j], versionRes.saleKachaSingleCount[i]);
                    this.SetKachaTenSaleCount(saleActive.kachaType[j], versionRes.saleKachaTenCount[i]);
                }
            }
        }
        
        // Ids already stored are overwritten and new ids are added. Ids absent from the response
        // keep their old count.
        for (int i = 0; i < versionRes.KachaId.Count; i++)
        {
            if (this.accumulates.ContainsKey(versionRes.KachaId[i]))
            {
                this.accumulates[versionRes.KachaId[i]] = versionRes.mustTrunCount[i];
            }
            else
            {
                this.accumulates.Add(versionRes.KachaId[i], versionRes.mustTrunCount[i]);
            }
        }
    }

    /// <summary>
    /// True if any double activity of the category that covers this type is running now. The
    /// shop-coin, equip and activity categories each map to their own Type_of_double_activity
    /// constant.
    /// </summary>
    public bool IsDoubleActiveTime(int kachaType)
    {
        if (this.doubleActiveList.Count <= 0)
            return false;

        ITimeModule timeModule = TeldatiaModuleManager.timeModule;
        DateTime timeNow = timeModule.Now;

        foreach (var activity in this.doubleActiveList)
        {
            if ((activity.kachaType == Constants.KachaPlayerPrefs.Type_of_double_activity_character && Constants.KachaPlayerPrefs.IsShopCoinKacha(kachaType)) ||
                (activity.kachaType == Constants.KachaPlayerPrefs.Type_of_double_activity_equip && Constants.KachaPlayerPrefs.IsEquipKacha(kachaType)) ||
                (activity.kachaType == Constants.KachaPlayerPrefs.Type_of_double_activity_activity && Constants.KachaPlayerPrefs.IsActivityKacha(kachaType)))
            {
                // Start and end are server times converted to local time. The window includes the
                // start and excludes the end, as in GetKachaList.
                if (timeModule.ConvertToLocalTime(activity.startTime) <= timeNow && timeNow < timeModule.ConvertToLocalTime(activity.endTime))
                    return true;
            }
        }

        return false;
    }

    /// <summary>
    /// 查詢當前限時活動
    /// </summary>
    /// <returns>如果沒有，則回傳 null</returns>
    public KachaDoubleActivity GetDoubleActivityNow(int kachaType)
    {
        // Unlike IsDoubleActiveTime, this returns the activity itself, and the category is chosen
        // by the first predicate that matches, in the order activity, equip, shop coin.
        if (this.doubleActiveList.Count <= 0)
            return null;

        var timeModule = TeldatiaModuleManager.timeModule;
        var timeNow = timeModule.Now;

        // Returns the first running activity whose kachaType equals the given code. The list order
        // decides which one wins when several overlap.
        Func<int, int, KachaDoubleActivity> GetActivity = (kachaType_, checkType) => 
        {
            foreach (var activity in this.doubleActiveList)
            {
                if (activity.kachaType != checkType)
                    continue;
                
                if (timeModule.ConvertToLocalTime(activity.startTime) <= timeNow && 
                    timeNow < timeModule.ConvertToLocalTime(activity.endTime))
                    return activity;
            }
            return null;
        };

        // Each branch passes the fixed code compared against activity.kachaType for that category.
        // A type in none of the three categories gets null.
        if (Constants.KachaPlayerPrefs.IsActivityKacha(kachaType))
        {
            return GetActivity(kachaType, 2);
        }
        else if (Constants.KachaPlayerPrefs.IsEquipKacha(kachaType))
        {
            return GetActivity(kachaType, 5);
        }
        else if (Constants.KachaPlayerPrefs.IsShopCoinKacha(kachaType))
        {
            return GetActivity(kachaType, 1);
        }
        
        return null;
    }

    /// <summary>
    /// 註冊更新活動事件
    /// </summary>
    public void RegisterUpdateActivityEvent(Action updateEvent)
    {
        // Delegates combine, so registering the same handler twice makes it run twice until it is
        // removed twice.
        this.updateActivityEvent += updateEvent;
    }

    /// <summary>
    /// 移除指定更新活動事件
    /// </summary>
    public void RemoveUpdateActivityEvent(Action updateEvent)
    {
        this.updateActivityEvent -= updateEvent;
    }

    /// <summary>
    /// 移除所有更新活動事件
    /// </summary>
    public void RemoveAllUpdateActivityEvent()
    {
        this.updateActivityEvent = null;
    }

    /// <summary>
    /// Same window test as GetSaleActive, but returns a bool. A sale activity can list several
    /// machine types, and membership is tested with Contains.
    /// </summary>
    public bool IsSaleActiveTime(int kachaType)
    {
        if (this.saleActiveList.Count <= 0)
            return false;

        ITimeModule timeModule = TeldatiaModuleManager.timeModule;
        DateTime timeNow = timeModule.Now;

        foreach (var activity in this.saleActiveList)
        {               
            if (!activity.kachaType.Contains(kachaType))
                continue;

            DateTime checkTimeStart = timeModule.ConvertToLocalTime(activity.startTime);
            TeldatiaDebug.LogWarning("折扣開始 " + checkTimeStart.ToString());

            checkTimeStart = timeModule.ConvertToLocalTime(activity.endTime);
            TeldatiaDebug.LogWarning("折扣結束 " + checkTimeStart.ToString());

            // The start and end are converted again here for the window test itself.
            if (timeModule.ConvertToLocalTime(activity.startTime) <= timeNow && timeNow < timeModule.ConvertToLocalTime(activity.endTime))
                return true;
        }

        return false;
    }

    /// <summary>
    /// Returns the first sale activity in list order that covers this type and is running now, or
    /// null if there is none, including when the list is still empty because it has not been
    /// loaded.
    /// </summary>
    public KachaSaleActivity GetSaleActive(int kachaType)
    {
        if (this.saleActiveList.Count <= 0)
            return null;

        ITimeModule timeModule = TeldatiaModuleManager.timeModule;
        DateTime timeNow = timeModule.Now;

        foreach (var activity in this.saleActiveList)
        {
            if (!activity.kachaType.Contains(kachaType))
                continue;

            if (timeModule.ConvertToLocalTime(activity.startTime) <= timeNow && timeNow < timeModule.ConvertToLocalTime(activity.endTime))
                return activity;
        }

        return null;
    }

    /// <summary>
    /// Ranked if either value differs from -1.
    /// </summary>
    public bool HasCharts()
    {
        if (this.chartRank == -1 && this.chartsRankPoint == -1)
            return false;

        return true;
    }

    /// <summary>
    /// Only the machine list is reset. The activity lists, counters and rank stay until the next
    /// load or merge overwrites them.
    /// </summary>
    public void ClearData()
    {
        this.kachaList = null;
    }

    /// <summary>
    /// Schedules one counter at the earliest upcoming free-draw time among the open machines and
    /// replaces any earlier counter. If no machine has a free time, the target stays
    /// DateTime.MaxValue.
    /// </summary>
    public void UpdateKachaFreeTimer()
    {
        var update = System.DateTime.MaxValue;    
        var kachaList = this.GetKachaList();
        var timeNow = TeldatiaModuleManager.timeModule.Now;

        foreach(var kachaDetail in kachaList)
        {
            // DateTime.MinValue marks a machine with no free draw, and such machines are skipped.
            var nextFreeTime = kachaDetail.NextFreeTime;
            if(nextFreeTime == System.DateTime.MinValue)
                continue;

            // Keeps the minimum. For example, free times of 13:00 and 12:30 leave update at 12:30.
            if(update >= nextFreeTime)
            {
		        update = nextFreeTime;
            }
        }

        // The old counter is removed first so that only one free-draw counter is registered at a
        // time.
        if(nowFreeTimer == null)
        {
            nowFreeTimer = new KachaFreeTimer(this, update);
            TeldatiaModuleManager.counterModule.AddCounter(nowFreeTimer);
        }
        else
        {
            TeldatiaModuleManager.counterModule.RemoveCounter(nowFreeTimer);
            nowFreeTimer = new KachaFreeTimer(this, update);
            TeldatiaModuleManager.counterModule.AddCounter(nowFreeTimer);
        }

        // The hint is refreshed only when some machine is open, so an empty list leaves the
        // current hint as it is.
        if(kachaList != null && kachaList.Count > 0)
        {
            TeldatiaModuleManager.dataModule.homepageService.SetupHints(SystemIdEnum.KACHA, HasFreeKacha());
        }
    }

    /// <summary>
    /// True as soon as any open machine's free time has been reached, including a free time that is
    /// already in the past.
    /// </summary>
    public bool HasFreeKacha()
    {
        var kachaList = this.GetKachaList();
        var timeNow = TeldatiaModuleManager.timeModule.Now;

        foreach(var kachaDetail in kachaList)
        {
            var nextFreeTime = kachaDetail.NextFreeTime;
            if(nextFreeTime == System.DateTime.MinValue)
                continue;

            if(timeNow >= nextFreeTime)
            {
                return true;
            }
        }
    
        return false;
    }

    /// <summary>
    /// 檢查當前時間是否顯示為【活動】
    /// </summary>
    /// <param name="kachaDetail">抽出來的轉蛋機</param>
    public bool IsShowActivity(KachaDetail kachaDetail)
    {
        // Types flagged by IsShowActivityKacha show as an activity before any time-based check is
        // made.
        if (KachaPlayerPrefs.IsShowActivityKacha(kachaDetail.kachaType))
            return true;
        
        if (Constants.KachaPlayerPrefs.IsShopCoinKacha(kachaDetail.kachaType) ||
            Constants.KachaPlayerPrefs.IsEquipKacha(kachaDetail.kachaType))
        {
            // During a sale, the single draw counts for discount types 1 and 2, and the ten draw
            // counts for types 1 and 3. Each shows as an activity while its counter is below
            // cost.Count. For example, discount_type 2, a single counter of 1 and a cost.Count of
            // 3 gives true.
            if (this.IsSaleActiveTime(kachaDetail.kachaType))
            {
                var saleActive = this.GetSaleActive(kachaDetail.kachaType);
                
                // 單抽
                if ((saleActive.discount_type == 1 ||
                    saleActive.discount_type == 2) &&
                    this.GetKachaSingleSaleCount(kachaDetail.kachaType) < saleActive.cost.Count)
                {
                    return true;
                }

                // 十連抽
                if ((saleActive.discount_type == 1 ||
                     saleActive.discount_type == 3) &&
                    this.GetKachaTenSaleCount(kachaDetail.kachaType) < saleActive.cost.Count)
                {
                    return true;
                }
            }
        
            // A running double activity decides the result alone: true only when isDeafult equals
            // ActivityType.New. The ShopCoinFalse and later checks are then never reached.
            if (this.IsDoubleActiveTime(kachaDetail.kachaType))
            {
                var activityNow = this.GetDoubleActivityNow(kachaDetail.kachaType);
                if (activityNow == null)
                {
                    return false;
                }
                return (activityNow.isDeafult == (int)Constants.KachaPlayerPrefs.ActivityType.New);
            }

            // Without a running sale or double activity, ShopCoinFalse still shows as an activity.
            if (kachaDetail.kachaType == (int)Constants.KachaPlayerPrefs.KachaType.ShopCoinFalse) 
                return true;
        }

        // Activity-category and FriendActivity machines show as an activity whatever the time.
        if (Constants.KachaPlayerPrefs.IsActivityKacha(kachaDetail.kachaType))
            return true;

        if (Constants.KachaPlayerPrefs.IsFriendKacha(kachaDetail.kachaType) && kachaDetail.kachaType == (int)Constants.KachaPlayerPrefs.KachaType.FriendActivity)
            return true;

        return false;
    }

    /// <summary>
    /// A one-shot counter that fires at the free-draw time chosen by UpdateKachaFreeTimer.
    /// </summary>
    private class KachaFreeTimer : BaseCounter
    {
        private KachaService kService;

        public KachaFreeTimer(KachaService service, System.DateTime freeTime) : base(freeTime)
        {
            kService = service;
        }

        /// <summary>
        /// Recomputes the hint from the current list instead of assuming the draw is free, because
        /// the list can change before the counter fires.
        /// </summary>
        public override System.Collections.IEnumerator TimeUp()
        {
            TeldatiaModuleManager.dataModule.homepageService.SetupHints(SystemIdEnum.KACHA, 
                                                                    kService.HasFreeKacha());

            yield break;
        }
    }
    
    /// <summary>
    /// 活動更新計時器
    /// 當更新時間到，呼叫【updateActivityEvent】
    /// </summary>
    private class UpdateActivity : BaseCounter
    {
        private KachaService kService;

        public UpdateActivity(KachaService service, System.DateTime finishedTime) : base(finishedTime)
        {
            kService = service;
        }

        /// <summary>
        /// Calls every registered handler. If none is registered, the event is null and nothing
        /// happens.
        /// </summary>
        public override System.Collections.IEnumerator TimeUp()
        {
            if (this.kService.updateActivityEvent != null)
            {
                this.kService.updateActivityEvent();
            }

            yield break;
        }
    }

    /// <summary>
    /// 建立當前活動計時器
    /// </summary>
    private void CreateUpdateActivityTimer()
    {
        // Finds the nearest future start or end among both activity lists, in server time, and
        // schedules one UpdateActivity counter for it.
        DateTime localTimeNow = TeldatiaModuleManager.timeModule.Now;
        long serverTimeNow = TeldatiaModuleManager.timeModule.ConvertToServerTime(localTimeNow);
        // long.MaxValue means no future boundary has been found yet.
        long finishedTime = long.MaxValue;
        // 紀錄最小時間
        foreach (var activity in this.doubleActiveList)
        {
            // A future start is preferred. An end is considered only when the start is not a new
            // minimum. For example, at server time 100, an activity running from 150 to 300 sets
            // 150, and one running from 50 to 120 then lowers it to 120.
            if (serverTimeNow < activity.startTime && activity.startTime < finishedTime)
            {
                finishedTime = activity.startTime;
            }
            else if (serverTimeNow < activity.endTime && activity.endTime < finishedTime)
            {
                finishedTime = activity.endTime;
            }
        }

        foreach (var activity in this.saleActiveList)
        {
            if (serverTimeNow < activity.startTime && activity.startTime < finishedTime)
            {
                finishedTime = activity.startTime;
            }
            else if (serverTimeNow < activity.endTime && activity.endTime < finishedTime)
            {
                finishedTime = activity.endTime;
            }
        }

        // 如果都是過去的活動，則不要計時
        if (finishedTime != long.MaxValue)
        {
            // The server time is converted back to local time, because counters run on local time.
            UpdateActivity updateActivity = new UpdateActivity(this,
                                                               TeldatiaModuleManager.timeModule.ConvertToLocalTime(finishedTime));
            TeldatiaModuleManager.counterModule.AddCounter(updateActivity);
        }
    }

    /// <summary>
    /// 取得當前轉蛋機的累積抽卡次數
    /// </summary>
    public int GetAccumulateCount(long kachaId)
    {
        // Machines with no recorded count report 0.
        if (this.accumulates.ContainsKey(kachaId))
        {
            return this.accumulates[kachaId];
        }
        else
        {
            return 0;
        }
    }
}

/*
 * Gathers buy, timing and hint operations for several package kinds: money-god, material,
 * level-up, weekly, consumption-return and grow-up packages. Each timed kind pairs a long
 * reciprocal-time property with a DateTime getter and an is-over check, and end times are set as
 * long values. Purchases and openings go out through Send...Packet methods whose results arrive in
 * callbacks carrying an int and, where rewards exist, Acquisition data. UI actions are passed in
 * through set...Event methods, each with a parameterless counterpart.
 */
using System.Collections.Generic;
using System;
using Packet;

public interface IPackageSystemService
{
    /// <summary>
    /// Each timed package exposes its remaining time twice: as a long here and as a DateTime from
    /// the getter that follows.
    /// </summary>
    long SmallMoneyGodPackageReciprocalTime { get; }
    DateTime getSmallMoneyGodPackageReciprocalTime();
    long MaterialPackageReciprocalTime { get; }
    DateTime getMaterialPackageReciprocalTime();
    long LevelUpdatePackageReciprocalTime { get; }
    DateTime getLevelUpdatePackageReciprocalTime();

    bool getSmallMoneyGodPackageIsOver();
    bool getMaterialPackageIsOver();
    bool getLevelUpdatePackageIsOver();

    int BuyMaterialCount { get; set; }
    int ratioValue { get; }

    /// <summary>
    /// getLevelUpdateGoodsPackageList returns a List&lt;long&gt; and has its own clearing method,
    /// while the money-god and material getters below return a single long.
    /// </summary>
    void setLevelUpdateGoodsPackageList(long i_ItemId);
    List<long> getLevelUpdateGoodsPackageList();
    void OnClearLevelUpdateGoodsPackageList();
    void setSmallMoneyGodGoodsPackageList(long i_ItemId);
    long getSmallMoneyGodGoodsPackageList();
    void setMaterialGoodsPackageList(long i_ItemId);
    long getMaterialGoodsPackageList();
    /// <summary>
    /// Registration pairs with ReMoveChangePackageBtnListEvent; the home-view and first-entry
    /// events below are also set with an Action and have parameterless counterparts.
    /// </summary>
    void setChangePackageBtnListEvent(Action i_ChangePackageBtnList);
    void ReMoveChangePackageBtnListEvent();
    void setCtrlCtrlHomeViewBtnEvent(Action i_CtrlHomeViewBtnEvent);
    void CtrlCtrlHomeViewBtnEvent();
    bool getUserIsFirstLogin();

    //selectiveKit
    void OnInitializePacket(ValuePackageInitPacket initPacket);
    /// <summary>
    /// 發送Packge包購買封包
    /// </summary>
    /// <param name="i_ValuePackage"></param>
    /// <param name="i_BuyPackageCallback"></param>
    void SendPackageBuyTypePacket(ValuePackage i_ValuePackage, Action<int, List<Acquisition>> i_BuyPackageCallback);

    /// <summary>
    /// The callback receives only an int, with no reward data.
    /// </summary>
    void SendPackageOpenTimePacket(ValuePackage i_ValuePackage, Action<int> i_getPackageOpenTimeCallBack);
    /// <summary>
    /// 發送升級禮包購買封包
    /// </summary>
    /// <param name="i_ItemId"></param>
    /// <param name="i_System"></param>
    /// <param name="i_confirmTransactions"></param>
    /// <param name="i_billingData"></param>
    /// <param name="i_getPackageBuyLvUpCallBack"></param>
    void SendPackageBuyLvUpPacket(long i_ItemId, int i_System, string i_confirmTransactions, string i_billingData, int lv ,Action<int, Acquisition, int, int> i_getPackageBuyLvUpCallBack);
    /// <summary>
    /// Success and failure responses have separate handlers that take the same
    /// PackageBuyLvUpPacketRes type.
    /// </summary>
    void OnPackageBuyLvUpPacketRes(PackageBuyLvUpPacketRes resPacket);
    /// <summary>
    /// Takes an int ID, while the money-god and material lookups take long IDs.
    /// </summary>
    SelectiveKitLevelData[] getLvUpPackageData(int i_id);
    SelectiveKitDiamondData[] getMoneyGodPackageData(long i_id);
    SelectiveKitMaterialData[] getMaterialPackageData(long i_id);
    long[] getLvUpPackageItemCount(SelectiveKitLevelData i_SelectiveKitLevelData);

    /// <summary>
    /// 紀錄UI Event事件
    /// </summary>
    /// <param name="i_getPackageBuyLvUpCallBack"></param>
    void setPackageBuyLvUpPacketCallBack(Action<int, Acquisition, int, int> i_getPackageBuyLvUpCallBack);

    /// <summary>
    /// 取得禮包提示訊息資料從i_PackageSystemType
    /// </summary>
    /// <param name="i_PackageSystemType"></param>
    /// <returns></returns>
    List<string> getSelectiveKitTipData(PackageSystemEnum.ePackageSystemType i_PackageSystemType);

    void setMaterialEndTime(long i_EndTime);
    void setSmallMoneyGodPackageEndTime(long i_EndTime);

    void setFirstInToHomeViewEvent(Action i_FirstInToHomeView);
    void getFirstInToHomeViewEvent();

    void setLvUpEndTime(long i_EndTime);

    void OnPackageBuyLvUpFailPacketRes(PackageBuyLvUpPacketRes resPacket);

    /// <summary>
    /// 判斷金日商店->富豪禮包是否能顯示
    /// </summary>
    /// <param name="_status"></param>
    /// <returns></returns>
    bool CheckSmallMoneyGodPackage(activityBannerStatus _status);

    //週禮包
    ValuePackage GetWeeklyPackageData();
    bool getWeeklyPackageIsOver();
    void SendWeeklyPackageTypePacket(Action<List<Acquisition>> callback);

    bool CheckWeeklyPackageHint();

    bool CheckWeeklyPackageFirstShow();

    void SetWeeklyPackageIsFirstShow();

    List<ValuePackage> GetConsumptionReturnList();

    /// <summary>
    /// Finish times are looked up by position in the list returned by GetConsumptionReturnList.
    /// </summary>
    DateTime GetConsumptionReturnFinishTimeForIndex(int index);

    /// <summary>
    /// callback defaults to null, so the send can be made without a completion action.
    /// </summary>
    void SendConsumptionReturnListData(Action callback = null);

    int LatestUpdateDay { get; }

    PackageSystemService.ConsumptionReturnStatus GetConsumptionReturnStatus();

    bool CheckConsumptionReturnHint();

    DateTime GetConsumptionReturnReciprocalTime();

    DateTime GetNextConsumptionReturnUpdateTime();

    void SendConsumptionReturnTypePacket(Action<List<Acquisition>> callback);

    void SendEndConsumptionReturnTypePacket(Action CallBack);

    bool CheckConsumptionReturnOpenInHomePage();

    void SetConsumptionReturnIsOpen();

    //成長計畫禮包

    List<ValuePackage> GetGrowUpPackaeg();

    /// <summary>
    /// Three grow-up checks exist: whether activation is possible here, whether it has happened in
    /// GrowUpPackageIsActivition, and whether a hint applies in CheckGrowUpPackageHint.
    /// </summary>
    bool GrowUpPackageCanActivition();

    void SendOpenGrowUpPackage();

    bool GrowUpPackageIsActivition();

    bool CheckGrowUpPackageHint();

    /// <summary>
    /// Takes an index into the grow-up packages and reports the reward as an Acquisition.
    /// </summary>
    void SendGrowUpPackageReceivePacket(int index, Action <Acquisition> callback);
}

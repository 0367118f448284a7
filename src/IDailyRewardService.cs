/*
 * Daily reward contract that reads per-day and serial login reward state and back-sign counts and
 * costs. It applies response packets through its Setup methods.
 */
using Packet;

public interface IDailyRewardService
{
    /// <summary>
    /// The state types are nested in DailyRewardService, which ties every caller of this interface
    /// to that class.
    /// </summary>
    DailyRewardService.DailyRewardState GetDailyRewardData(int index);

    DailyRewardService.DailyRewardState GetDailyRewardDataByDay(int iDay);

    DailyRewardService.SerialRewardState GetSerialRewardData(int index);

    int GetMonthIndex();

    int GetMonth();

    int GetDailyRewardCount();

    int GetSerialLogingCount();

    int GetBackSignCount();

    void SetupBackSigngResPacket(int iIndex, DailyRewardPacketRes resPacket);

    BackSignCostData[] GetBackSignCostData();

    void SetupDailyRewardStateResPackeet(DailyRewardListPacketRes resPacket);

    void SetupReceiveDailyRewardItem(int iIndex, DailyRewardPacketRes resPacket);

    void SetupReceiveSerialLogingReward(int iIndex, SerialLoginRewardPacketRes resPacket);

    bool IsTodayReceived();

    void DailyRewardStateInit();
}

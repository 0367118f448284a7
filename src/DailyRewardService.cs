/*
 * Turns the server's daily sign-in reply into per-day and consecutive-login reward lists for the
 * UI. The reply carries bit masks, and bit i of signState, rewardState and serialLoginState
 * describes row i of the DailyRewardData or SerialLogingRewardData rows whose indexId equals the
 * reply's monthIndex, in table order. DailyRewardStateInit registers the reply handler and sends
 * the request. The Setup methods for claims add the reward item to the bag and update the cached
 * row, and the getters read those lists and counters.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using Packet;
using System.Linq.Expressions;

public class DailyRewardService : ServiceBase, IDailyRewardService
{
    public  enum enumDailyRewardState
    {
        SignInYet = 0,      //還沒簽到
        ReceiveYet = 1,     //簽到但沒領獎品
        Received = 2        //簽到且已領獎品
    }
    public class DailyRewardState
    {
        public enumDailyRewardState state;
        public ItemData item;
        public int amount;
        public int day;
        public int month;
    }
    public class SerialRewardState
    {
        public ItemData item;
        public int amount;
        public bool isReceived;
        public int count;
        public int month;
    }
    /// <summary>
    /// Both lists are rebuilt from each successful list reply; indexes passed to the getters and
    /// Setup methods are row positions in them.
    /// </summary>
    private List<DailyRewardState> dailyRewardList = new List<DailyRewardState>();
    private List<SerialRewardState> serialRewardList = new List<SerialRewardState>();
    public int RefreshRewardDayDifferences = -5;
    /// <summary>
    /// Starts as the number of set bits in rewardState and grows by one for each daily or back-sign
    /// claim, through LoginCount.
    /// </summary>
    private int serialLogingCount;
    private int backsignCount;
    private int rewaedCount;
    public int RewardMonth;
    public int RewardMonthIndex;
    //=================== 換行線 ====================
    public override void Initialize()
    {
        dailyRewardList = new List<DailyRewardState>();
    }
    //=================== 換行線 ====================
    public void SetupDailyRewardStateResPackeet(DailyRewardListPacketRes resPacket)
    {
        // Counts the set bits of rewardState; a BitArray built from one int has 32 bits, with bit
        // 0 the lowest. For rewardState 11 (binary 1011) the count is 3.
        rewaedCount = 0;
        System.Collections.BitArray rewardArray = new System.Collections.BitArray(new int[] { resPacket.rewardState });
        for (int i = 0; i < rewardArray.Length; i++)
        {
            if (rewardArray[i])
            {
                rewaedCount++;
            }
        }
        // The counters are updated before errorCode is checked, so they change even for a failed
        // reply.
        serialLogingCount = rewaedCount;
        backsignCount=resPacket.backSignCount;
        if (resPacket.errorCode == 0)
        {
            // Only rows whose indexId matches the reply's monthIndex are kept; the month and index
            // are read from the first of them.
            DailyRewardData[] dailyReward = dataModule.LoadSourceData<DailyRewardData>().Where(x => x.indexId == resPacket.monthIndex).ToArray();
            if (dailyReward != null && dailyReward.Length > 0)
            {
                dailyRewardList = new List<DailyRewardState>();
                RewardMonth = dailyReward[0].month;
                RewardMonthIndex = dailyReward[0].indexId;
                ParseStateToList(dailyReward, resPacket);
            }
            else
            {
                RewardMonth = 0;
                dailyRewardList.Clear();
                TeldatiaDebug.LogWarning("每日獎勵列表內容錯誤");
            }
            SerialLogingRewardData[] serialReward = dataModule.LoadSourceData<SerialLogingRewardData>().Where(x => x.indexId == resPacket.monthIndex).ToArray();
            if (serialReward != null && serialReward.Length > 0)
            {
                serialRewardList = new List<SerialRewardState>();
                ParseSerialStateToList(serialReward, resPacket);
            }
        }
        else if (resPacket.errorCode == -1)
        {
            // Error -1 empties both lists; any other non-zero errorCode leaves the lists from the
            // last reply in place.
            RewardMonth = 0;
            dailyRewardList = new List<DailyRewardState>();
            serialRewardList = new List<SerialRewardState>();
            TeldatiaDebug.LogWarning("每日獎勵列表內容錯誤");
        }

    }

    private void ParseStateToList(DailyRewardData[] iRewardListData, DailyRewardListPacketRes resPacket)
    {
        System.Collections.BitArray SigninArray = new System.Collections.BitArray(new int[] { resPacket.signState });
        System.Collections.BitArray received = new System.Collections.BitArray(new int[] { resPacket.rewardState });

        // A BitArray from one int has indexes 0 to 31, so a month with more than 32 rows throws on
        // row 32.
        for (int i = 0; i < iRewardListData.Length; i++)
        {
            DailyRewardState rewardState = new DailyRewardState()
            {
                item = iRewardListData[i].item,
                amount = iRewardListData[i].amount,
                day = iRewardListData[i].day,
                month=iRewardListData[i].month,
            };

            // With signState 3 (binary 011) and rewardState 1 (binary 001), row 0 is Received, row
            // 1 ReceiveYet and row 2 SignInYet; a set reward bit gives Received whatever the sign
            // bit is.
            if (!SigninArray[i] && !received[i])
            {
                rewardState.state = enumDailyRewardState.SignInYet;
            }
            else if (SigninArray[i] && !received[i])
            {
                rewardState.state = enumDailyRewardState.ReceiveYet;
            }
            else
            {
                rewardState.state = enumDailyRewardState.Received;
            }

            dailyRewardList.Add(rewardState);
        }
    }
    private void ParseSerialStateToList(SerialLogingRewardData[] iRewardListData, DailyRewardListPacketRes resPacket)
    {
        System.Collections.BitArray serialLoginState = new System.Collections.BitArray(new int[] { resPacket.serialLoginState });
        for (int i = 0; i < iRewardListData.Length; i++)
        {
            // isReceived is bit i of serialLoginState, and count comes from the row's days column.
            SerialRewardState rewardState = new SerialRewardState()
            {
                item = iRewardListData[i].item,
                amount = iRewardListData[i].amount,
                count = iRewardListData[i].days,
                isReceived = serialLoginState[i],
                month = iRewardListData[i].month,
            };
            serialRewardList.Add(rewardState);
        }

    }
    //=================== 換行線 ====================
    //取得獎勵月份
    public int GetMonth()
    {
        return RewardMonth;
    }
    public int GetMonthIndex()
    {
        return RewardMonthIndex;
    }
    //=================== 換行線 ====================
    public DailyRewardState GetDailyRewardData(int iIndex)
    {
        // Returns null for an index at or past the end of the list.
        if (dailyRewardList == null || dailyRewardList.Count <= iIndex)
        {
            return null;
        }
        else
        {
            return dailyRewardList[iIndex];
        }

    }

    //=================== 換行線 ====================
    public DailyRewardState GetDailyRewardDataByDay(int iDay)
    {
        // Returns the first row for that day of the month, or null when none matches.
        return dailyRewardList.Where(x => x.day == iDay).FirstOrDefault();
    }
    //=================== 換行線 ====================
    public SerialRewardState GetSerialRewardData(int index)
    {
        if (serialRewardList == null || serialRewardList.Count <= 0)
        {
            return null;
        }
        if (serialRewardList.Count <= index)
        {
            return null;
        }
        return serialRewardList[index];
    }
    //=================== 換行線 ====================
    public int GetDailyRewardCount()
    {
        if (dailyRewardList != null)
            return dailyRewardList.Count;
        return 0;
    }
    //=================== 換行線 ====================
    public int GetSerialLogingCount()
    {
        return serialLogingCount;
    }
    //=================== 換行線 ====================
    public int GetBackSignCount()
    {
        return backsignCount;
    }
    //=================== 換行線 ====================
    public BackSignCostData[] GetBackSignCostData()
    {
        return dataModule.LoadSourceData<BackSignCostData>();
    }
    //=================== 換行線 ====================
    public void SetupBackSigngResPacket(int iIndex, DailyRewardPacketRes resPacket)
    {
        var service = TeldatiaModuleManager.FindModule<DataModule>().bagService;
        service.AddAcquisition(resPacket.rewardItem);

        // The index is not range-checked here, so it must be a valid row position.
        dailyRewardList[iIndex].state = enumDailyRewardState.Received;
        backsignCount += 1;
        // A back-sign claim raises both the back-sign counter and the login counter by one.
        LoginCount += 1;
    }

    //=================== 換行線 ====================
    int LoginCount
    {
        get { return serialLogingCount; }
        set { serialLogingCount = value; }
    }

    //=================== 換行線 ====================
    public void SetupReceiveDailyRewardItem(int iIndex, DailyRewardPacketRes resPacket)
    {
        var service = TeldatiaModuleManager.FindModule<DataModule>().bagService;
        service.AddAcquisition(resPacket.rewardItem);

        dailyRewardList[iIndex].state = enumDailyRewardState.Received;
        LoginCount += 1;
        //更新首頁的紅色驚嘆號
        int day = TeldatiaModuleManager.timeModule.Now.AddHours(0).Day;

        // Today is the current day of the month from the time module; AddHours(0) leaves the time
        // unchanged.
        DailyRewardState todayState = this.GetDailyRewardDataByDay(day);

        // Reference comparison: the home-page hint is turned off only when the claimed row is the
        // first row for today's day.
        if (todayState == this.dailyRewardList[iIndex])
        {
            TeldatiaModuleManager.dataModule.homepageService.SetupHints(SystemIdEnum.DAILY_SIGN, false);
        }

    }
    //=================== 換行線 ====================
    public void SetupReceiveSerialLogingReward(int iIndex, SerialLoginRewardPacketRes resPacket)
    {
        var service = TeldatiaModuleManager.FindModule<DataModule>().bagService;
        service.AddAcquisition(resPacket.rewardItem);

        // Marks the row claimed locally; the index must be a valid row position.
        serialRewardList[iIndex].isReceived = true;
    }
    //=================== 換行線 ====================
    public bool IsTodayReceived()
    {
        // No row for today counts as not received, and so does a row that is only signed.
        int day = TeldatiaModuleManager.timeModule.Now.AddHours(0).Day;

        DailyRewardState todayState = GetDailyRewardDataByDay(day);
        if (todayState == null)
        {
            return false;
        }

        return todayState.state == enumDailyRewardState.Received;
    }
    //=================== 換行線 ====================
    public void DailyRewardStateInit()
    {
        // The handler applies the reply and then shows the home-page hint while today's reward is
        // still unclaimed.
        Action<DailyRewardListPacketRes> DailyRewardStateInitResponceEven = (_DailyRewardStateInitResponceEven) =>
        {
            SetupDailyRewardStateResPackeet(_DailyRewardStateInitResponceEven);

            TeldatiaModuleManager.dataModule.homepageService.SetupHints(SystemIdEnum.DAILY_SIGN, !IsTodayReceived());
        };

		INetworkModule networkModule = TeldatiaModuleManager.networkModule;

		// The handler is registered before the request is sent, so the reply cannot arrive with no
		// handler in place.
		networkModule.AddPacketHandler<DailyRewardListPacketRes>(DailyRewardStateInitResponceEven);
		networkModule.SendPacket(new DailyRewardListPacket());
    }



}

/*
 * Classifies a MissionData and fetches its related data. Type checks read the mission's own fields
 * or the type predicates on belong, its mission list. Activity, daily, progress and item lookups
 * go through the data module's services. Several methods build on others: IsMissionActivity on
 * GetActivityData, IsMissionDaily on GetDailyData, and MissionRankCount on MissionRank, which
 * reads Mission. Only IsShowStar tests missionData or belong for null; the other methods read
 * belong directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public static class ExtMissionData
{
    /// <summary>
    /// Values match the integers stored in storyToBattle.
    /// </summary>
    public enum StoryEndToType
    {
        NotStory = -1,
        ToMissionList = 0,
        ToBattle = 1
    }

    public static bool IsStoryType(this MissionData missionData)
    {
        // Only a positive story value counts; 0 or a negative value means no story.
        return missionData.story > 0;
    }

    public static bool IsBattleType(this MissionData missionData)
    {
        return missionData.battle != null;
    }

    public static bool IsStoryEndToBattle(this MissionData missionData)
    {
        return missionData.storyToBattle.Equals((int)StoryEndToType.ToBattle);
    }

    /// <summary>
    /// 該 MissionData 是屬於可重複挑戰類型
    /// </summary>
    public static bool IsRepeat(this MissionData missionData)
    {
        // A mission is repeatable when its list is explore normal, explore hard or activity
        // limited partner.
        return missionData.belong.IsType_ExploreNormal() ||
               missionData.belong.IsType_ExploreHard() ||
               missionData.belong.IsType_ActivityLimitedPartner();
    }

    public static int GetRequireECoin(this MissionData missionData)
    {
        // Every mission gets the same price, read from ParameterData and truncated to int.
        return (int)ParameterData.Find(ParameterEnum.CHALLENGE_TICKET_DIAMOND_PRICE);
    }

    /// <summary>
    /// 取得該 MissionData 所屬的活動資料
    /// </summary>
    public static ActivityData GetActivityData(this MissionData missionData)
    {
        // The id of the list's owner is used as the node id for the activity lookup.
        var countryID = missionData.belong.belong.id;
        return TeldatiaModuleManager.dataModule.missionService.GetActivityDataByNodeId(countryID);
    }

    ///<summary>
    /// 該 MissionData 是否為限時開啟的關卡
    /// </summary>
    public static bool IsMissionActivity(this MissionData missionData)
    {
        return missionData.GetActivityData() != null;
    }

    /// <summary>
    /// 取得該 MissionData 所屬的每日資料
    /// </summary>
    public static DailyData GetDailyData(this MissionData missionData)
    {
        return TeldatiaModuleManager.dataModule.missionService.GetDailyDataByMissionListId(missionData.belong.id);
    }

    /// <summary>
    /// 該 MissionData 是否為每日關卡
    /// </summary>
    public static bool IsMissionDaily(this MissionData missionData)
    {
        return missionData.GetDailyData() != null;
    }

    /// <summary>
    /// MissionTitle，需判斷是否已達成前置條件
    /// </summary>
    public static string MissionTitle(this MissionData missionData)
    {
        // The title is replaced with the unknown text only for Fetter or Character lists whose
        // precondition is unfinished. Other list types always show the title.
        return (missionData.belong.IsType_Fetter() || missionData.belong.IsType_Character()) && !missionData.belong.IsFinishPrecondition() ?
            TeldatiaModuleManager.dataModule.GetGameText("MISSION_UNKNOWN") : missionData.title;
    }

    /// <summary>
    /// MissionName，需判斷是否已達成前置條件
    /// </summary>
    public static string MissionName(this MissionData missionData)
    {
        // Unlike MissionTitle, the name is hidden for any list type whose precondition is
        // unfinished.
        return missionData.belong.IsFinishPrecondition() ? missionData.name : TeldatiaModuleManager.dataModule.GetGameText("MISSION_UNKNOWN");
    }

    /// <summary>
    /// 取得該關卡掉落道具ItemData
    /// </summary>
    public static List<ItemData> DropItem(this MissionData missionData)
    {
        if (missionData.battle == null)
        {
            TeldatiaDebug.LogWarning("ExtMissionData.DropItem()：此 MissionData「" + missionData.id + "」的 battle = null！");
            return null;
        }

        // An empty or "-1" rewardInfo means no drops and returns null rather than an empty list.
        if (String.IsNullOrEmpty(missionData.battle.rewardInfo) || missionData.battle.rewardInfo.Equals("-1"))
        {
            return null;
        }

        // rewardInfo is a comma-separated list of item ids. "-1" entries are skipped and unknown
        // ids are logged and skipped, so "101,-1,999" yields only item 101 when 999 is not found.
        var strArr = missionData.battle.rewardInfo.Split(',');
        var reList = new List<ItemData>();
        for (var i = 0; i < strArr.Length; i++)
        {
            if (strArr[i].Equals("-1"))
            {
                continue;
            }
            var itemData = TeldatiaModuleManager.dataModule.bagService.GetItemDataById(int.Parse(strArr[i]));

            if (itemData == null)
            {
                TeldatiaDebug.LogError("ExtMissionData.DropItem() : missionData.rewardInfo 含有不在Settings 內的 ItemId！missionData.id = " + missionData.id + ",ItemId = " + strArr[i]);
                continue;
            }

            reList.Add(itemData);
        }
        return reList;
    }

    /// <summary>
    /// 取得該關卡的玩家戰鬥資料
    /// </summary>
    public static Packet.Mission Mission(this MissionData missionData)
    {
        return TeldatiaModuleManager.dataModule.missionService.GetMissionProgress(missionData.id);
    }

    /// <summary>
    /// 下次挑戰時間
    /// </summary>
    public static DateTime MissionNextBattleTime(this MissionData missionData)
    {
        var missionList = missionData.belong.MissionList();
        // With no list progress, time 0 is converted instead.
        return TeldatiaModuleManager.timeModule.ConvertToLocalTime(missionList == null ? 0 : missionList.nextBattleTime);
    }

    /// <summary>
    /// 戰鬥評價BitArray
    /// </summary>
    public static BitArray MissionRank(this MissionData missionData)
    {
        var mission = missionData.Mission();
        // rank is read as bit flags and only the three lowest bits are kept. On a little-endian
        // machine, rank 5 (binary 101) gives {true, false, true}. A missing progress record gives
        // all false.
        var ba = new BitArray(BitConverter.GetBytes(mission == null ? 0 : mission.rank));
        bool[] bitList = {ba[0], ba[1], ba[2]};
        return new BitArray(bitList);
    }

    public static int MissionRankCount(this MissionData missionData)
    {
        var ba = missionData.MissionRank();
        var rankCount = 0;
        // Counts the set flags, 0 to 3; rank 5 gives 2.
        foreach (var t in ba)
        {
            if ((bool)t)
            {
                rankCount++;
            }
        }
        return rankCount;
    }

    /// <summary>
    /// 取得該關卡ICON圖片名稱
    /// </summary>
    public static string MissionIconImg(this MissionData missionData)
    {
        // "-1" means no type matched, which ends as an empty string.
        var iconNum = "-1";
        if (missionData.belong.IsType_Master())
        {
            // The checks run in order and the first match picks the icon, so the daily-explore
            // types are tested before the plain explore types.
            iconNum = "01";
        }
        else if (missionData.belong.IsType_Fetter() || missionData.belong.IsType_ActivityLimitedPartner())
        {
            iconNum = "03";
        }
        else if (missionData.belong.IsType_Character())
        {
            iconNum = "04";
        }
        else if (missionData.belong.IsType_DailyExploreNormal() || missionData.belong.IsType_DailyExploreHard())
        {
            iconNum = "09";
        }
        else if (missionData.belong.IsType_ExploreNormal())
        {
            iconNum = "05";
        }
        else if (missionData.belong.IsType_ExploreHard())
        {
            iconNum = "06";
        }
        else if (missionData.belong.IsType_Daily())
        {
            iconNum = "07";
        }
        else if (missionData.belong.IsType_DailyTime())
        {
            iconNum = "08";
        }
        else if (missionData.belong.IsType_Monster())
        {
            iconNum = "10";
        }
        // The format adds a leading "0", so "01" becomes "ImgMissionIcon_001".
        return iconNum == "-1" ? string.Empty : string.Format("ImgMissionIcon_0{0}", iconNum);
    }

    public static IntervalData[] MissionOpeningHours(this MissionData missionData)
    {
        // Only Daily and DailyTime lists have opening hours; every other type returns null.
        if (missionData.belong.IsType_Daily() || missionData.belong.IsType_DailyTime())
        {
            var dailyData = TeldatiaModuleManager.dataModule.missionService.GetDailyDataByMissionListId(missionData.belong.id);
            if (dailyData == null)
            {
                TeldatiaDebug.LogWarning("ExtMissionData.MissionOpeningHours()：Settings 找不到 CountryId = " + missionData.belong.belong.belong.id + "的 DailyData！");
                return null;
            }
            return dailyData.openingHours;
        }
        return null;
    }

	public static bool IsShowStar(this MissionData missionData)
    {
        // A null mission or null list shows no star.
        if (missionData == null || missionData.belong == null)
        {
            return false;
        }
        return missionData.belong.IsShowStar();
    }
}

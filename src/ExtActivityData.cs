/*
 * Decides whether an activity is open, shown or locked by checking its openingHours intervals
 * against the time module's current time. It also passes the activity's nodeData or id to the
 * mission service. A null or empty openingHours array means no time limit: IsDuring returns true,
 * GetDuringEndTime returns DateTime.MaxValue, and IsShow returns true unless state is 0.
 * GetLockNote calls IsDuring first and only builds localized text, one line per interval, for an
 * activity that is not open.
 */
using System;
using System.Collections.Generic;

public static class ExtActivityData
{
    /// <summary>
    /// 是否在開放期間
    /// </summary>
    public static bool IsDuring(this ActivityData activityData)
    {
        if (activityData.openingHours == null || activityData.openingHours.Length <= 0)
        {
            return true;
        }

        // Returns true at the first interval whose IsOpening reports open, so the order of
        // intervals does not change the result.
        foreach (var interval in activityData.openingHours)
        {
            if (interval.IsOpening())
            {
                return true;
            }
        }

        return false;
    }

	/// <summary>
    /// 關閉時間
    /// </summary>
	public static DateTime? GetDuringEndTime(this ActivityData activityData)
    {
        // With no intervals there is no end, so DateTime.MaxValue is returned. This keeps it apart
        // from the null result below, which means now falls outside every interval.
        if (activityData.openingHours == null || activityData.openingHours.Length <= 0)
        {
            return DateTime.MaxValue;
        }

        foreach (var interval in activityData.openingHours)
        {
            // The current time is read again on each pass rather than once before the loop.
            var now = TeldatiaModuleManager.timeModule.Now;
            var start = interval.GetStartDateTime();
            var end = interval.GetEndDateTime();

            // 如果現在時間大於結束時間或小於開始時間，則跳到下個迴圈檢查
            if (now > end || now < start)
            {
                continue;
            }
            // Both bounds are inclusive, so now equal to start or to end counts as inside. If
            // intervals overlap, the end of the first one in array order is returned.
            return end;
        }

        // Intervals exist but none contains now.
        return null;
    }

    /// <summary>
    /// 是否顯示
    /// </summary>
    public static bool IsShow(this ActivityData activityData)
    {
        // 不顯示
        if (activityData.state == 0)
        {
            return false;
        }

        // 顯示
        if (activityData.openingHours == null || activityData.openingHours.Length <= 0)
        {
            return true;
        }


        // This uses the same inclusive start/end test as GetDuringEndTime, not IsOpening as
        // IsDuring does.
        foreach (var interval in activityData.openingHours)
        {
            var now = TeldatiaModuleManager.timeModule.Now;
            var start = interval.GetStartDateTime();
            var end = interval.GetEndDateTime();

            // 如果現在時間大於結束時間或小於開始時間，則跳到下個迴圈檢查
            if (now > end || now < start)
            {
                continue;
            }
            return true;
        }

        return  false;
    }

    /// <summary>
    /// 取得上鎖原因
    /// </summary>
    public static string GetLockNote(this ActivityData activityData)
    {
        // An open activity has no lock reason, and the caller gets null.
        if (activityData.IsDuring())
        {
            return null;
        }

        var lockNote = TeldatiaModuleManager.dataModule.GetGameText("MISSION_OPENING_HOURS");

        if (activityData.openingHours == null || activityData.openingHours.Length <= 0)
        {
            return lockNote + TeldatiaModuleManager.dataModule.GetGameText("ACTIVITY_OPEN_FOREVER");
        }
            

        // durationText is a two-placeholder format string, reused for both the date range and the
        // daily time range below.
        var durationText = TeldatiaModuleManager.dataModule.GetGameText("MISSION_OPENING_HOURS_DURING");
        
        foreach (var interval in activityData.openingHours)
        {
            // Each interval adds a new line with its start and end date-times, formatted as
            // yyyy/MM/dd HH:mm.
            lockNote += "\n" + string.Format(durationText, interval.GetStartDateTime().ToString("yyyy/MM/dd HH:mm"), interval.GetEndDateTime().ToString("yyyy/MM/dd HH:mm"));
            // A startTime or endTime of "-1" means there is no daily window. Only when both are
            // set are the hour label and the raw time strings appended to the same line.
            if (!interval.startTime.Equals("-1") && !interval.endTime.Equals("-1"))
            {
                var hourString = TeldatiaModuleManager.dataModule.GetGameText("MISSION_OPENING_HOURS_TIME");
                lockNote = lockNote + hourString + string.Format(durationText, interval.startTime, interval.endTime);
            }
        } 
        return lockNote;
    }
    
    /// <summary>
    /// 以 ActivityData 取得 MissionDatas
    /// </summary>
    public static List<MissionData> GetMissionDatas(this ActivityData activityData , bool returnHidde = false)
    {
        // returnHidde is passed through unchanged and defaults to false.
        return TeldatiaModuleManager.dataModule.missionService.GetShowActivityMissionDatas(activityData.nodeData , returnHidde);
    }

    /// <summary>
    /// 設置已讀活動任務
    /// </summary>
    public static void SetActivityMissionHaveRead(this ActivityData activityData)
    {
        TeldatiaModuleManager.dataModule.missionService.ActivityMissionHaveRead(activityData.id);
    }
    
    
    /// <summary>
    /// 檢查有無新的活動關卡
    /// </summary>
    public static bool CheckIsNewActivityMission(this ActivityData activityData)
    {
        return TeldatiaModuleManager.dataModule.missionService.IsNewActivityMission(activityData.id);
    }
}

/*
 * Extension methods that classify a MissionListData by its numeric type and answer UI questions
 * about it. Each IsType_* method compares type against one or more MissionListType values.
 * Higher-level answers such as TypeToImg, IsShowStar, IsOpenRaid and BranchSortType are built from
 * those checks. Player progress comes from the mission service through MissionList(), which every
 * progress, reset and bonus helper calls, mapping a null result to zero or false. Lock state
 * combines this list's own preconditions with the IsLock result of the node it belongs to.
 */
using UnityEngine;
using System.Linq;
using Packet;

//MissionListData 擴展功能寫在這裡
public static class ExtMissionListData
{
	/// <summary>
	/// 前置條件類型
	/// </summary>
	public enum MissionListConditionType
	{
		/// <summary>
		/// These values are matched against conditionData.type in IsFinishPrecondition, and any
		/// other value makes it throw.
		/// </summary>
		Partner		= 0,
		MissionList	= 1,
		Level		= 2,
	}

	public enum MissionListMasterType
	{
		First	= 0,
		Last	= 1,
		Middle	= -1,
	}

	/// <summary>
	/// 解鎖條件的文字區分：沒有前置條件的MissionList不會有解鎖條件
	/// </summary>
	public static string GetUnlockCondition(this MissionListData missionListData)
	{
		// A list with no preconditions has no specific unlock text, so a shared game-text entry is
		// returned; otherwise the table's own description is used.
		if (missionListData.precondition == null || missionListData.precondition.Length <= 0)
		{
			return TeldatiaModuleManager.dataModule.GetGameText("MISSION_UNLOCK_CONDITION_TIP_000");
		}
		else
		{
			return missionListData.preconditionDec;
		}
	}

	/// <summary>
	/// 滿足前置條件
	/// </summary>
	public static bool IsFinishPrecondition(this MissionListData missionListData)
	{
		// Every condition must hold (logical AND), and a null or empty precondition list counts as
		// met.
		if (missionListData.precondition == null || missionListData.precondition.Length <= 0) return true;
		
		// Each case overwrites this, so it only ever holds the result for the current condition.
		bool isComplectCondition = false;
		foreach (var conditionData in missionListData.precondition)
		{
			switch (conditionData.type)
			{
				case (int)MissionListConditionType.Partner:
					{
						// 該夥伴在玩家的夥伴列表中
						var partner = TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerByID(conditionData.partner.id);
						// Only ownership is checked here; the partner's level or other state does
						// not matter.
						isComplectCondition = (partner != null);
					} break;
				case (int)MissionListConditionType.MissionList:
					{
						// 該任務已完成
						if (conditionData.missionList == null)
						{
							TeldatiaDebug.LogWarning(
								"ExtMissionListData.IsFinishPrecondition():" + 
								"前置條件 conditionData「" + conditionData.id + 
								"」type == 1(missionList)，" + 
								"但條件中的missionList == null！" + 
								"請企劃檢查表格！！");
							isComplectCondition = false;
						}
						else
						{
							// The prerequisite counts as done when its progress reaches the number
							// of entries in its missionGroup. For example, progress 3 with a
							// 3-entry group passes and progress 2 fails; having no progress record
							// also fails.
							var missionList = MissionList(conditionData.missionList);
							if (missionList == null) isComplectCondition = false;
							else isComplectCondition = (missionList.progress >= conditionData.missionList.missionGroup.Length);
						}
					} break;
				case (int)MissionListConditionType.Level:
					{
						// 玩家等級 >= 條件等級
						isComplectCondition = (TeldatiaModuleManager.dataModule.playerService.Level >= conditionData.level);
					} break;
				// An unknown type throws instead of being treated as unmet, so a new table type
				// needs its own case here.
				default: throw new System.NotSupportedException("尚未定義的前置條件類型：" + conditionData.type);
			}
			// Stops at the first failing condition, so later conditions, including ones with
			// unknown types, are never evaluated.
			if (isComplectCondition == false) return false;
		}
		return true;
	}
	
	/// <summary>
	/// 任務是否為夥伴任務
	/// </summary>
	public static bool IsType_Master(this MissionListData missionListData)
	{
		// Activity variants are included in each category check, so callers do not need to test
		// them separately.
		return missionListData.type == (int)Constants.MissionPlayerPrefs.MissionListType.Master || missionListData.type == (int)Constants.MissionPlayerPrefs.MissionListType.ActivityMaster;
	}
	
	/// <summary>
	/// 任務是否為羈絆任務
	/// </summary>
	public static bool IsType_Fetter(this MissionListData missionListData)
	{
		return missionListData.type == (int)Constants.MissionPlayerPrefs.MissionListType.Fetter || missionListData.type == (int)Constants.MissionPlayerPrefs.MissionListType.ActivityFetter;
	}

	public static bool IsType_Character(this MissionListData missionListData)
	{
		return missionListData.type == (int)Constants.MissionPlayerPrefs.MissionListType.Character || missionListData.type == (int)Constants.MissionPlayerPrefs.MissionListType.ActivityCharacter;
	}

	public static bool IsType_Monster(this MissionListData missionListData)
	{
		return missionListData.type == (int)Constants.MissionPlayerPrefs.MissionListType.Monster;
	}
	
	/// <summary>
	/// 任務是否為一般探索任務
	/// </summary>
	public static bool IsType_ExploreNormal(this MissionListData missionListData)
	{
		// This also matches the daily explore types, so in TypeToImg the daily check must come
		// before this one.
		return missionListData.type == (int)Constants.MissionPlayerPrefs.MissionListType.ExploreNormal || missionListData.type == (int)Constants.MissionPlayerPrefs.MissionListType.DailyExploreNormal || missionListData.type == (int)Constants.MissionPlayerPrefs.MissionListType.ActivityExploreNormal || missionListData.type == (int)Constants.MissionPlayerPrefs.MissionListType.ActivityDailyExploreNormal;
	}
	
	/// <summary>
	/// 任務是否為困難探索任務
	/// </summary>
	public static bool IsType_ExploreHard(this MissionListData missionListData)
	{
		// This is also true for DailyExploreHard, which IsType_DailyExploreHard tests on its own.
		return missionListData.type == (int)Constants.MissionPlayerPrefs.MissionListType.ExploreHard || missionListData.type == (int)Constants.MissionPlayerPrefs.MissionListType.DailyExploreHard || missionListData.type == (int)Constants.MissionPlayerPrefs.MissionListType.ActivityExploreHard;
	}

	/// <summary>
	/// 任務是否為必要簡單任務
	/// </summary>
	public static bool IsType_Daily(this MissionListData missionListData)
	{
		return missionListData.type == (int)Constants.MissionPlayerPrefs.MissionListType.Daily || missionListData.type == (int)Constants.MissionPlayerPrefs.MissionListType.ActivityDaily;
	}

	/// <summary>
	/// 任務是否為必要探索任務
	/// </summary>
	public static bool IsType_DailyExploreNormal(this MissionListData missionListData)
	{
		return missionListData.type == (int)Constants.MissionPlayerPrefs.MissionListType.DailyExploreNormal || missionListData.type == (int)Constants.MissionPlayerPrefs.MissionListType.ActivityDailyExploreNormal;
	}

	/// <summary>
	/// 任務是否為困難探索任務
	/// </summary>
	public static bool IsType_DailyExploreHard(this MissionListData missionListData)
	{
		return missionListData.type == (int)Constants.MissionPlayerPrefs.MissionListType.DailyExploreHard;
	}

	/// <summary>
	/// 任務是否為時空任務
	/// </summary>
	public static bool IsType_DailyTime(this MissionListData missionListData)
	{
		return missionListData.type == (int)Constants.MissionPlayerPrefs.MissionListType.DailyTime || missionListData.type == (int)Constants.MissionPlayerPrefs.MissionListType.ActivityDailyTime;
	}

	/// <summary>
	/// 活動限定夥伴的限定任務
	/// </summary>
	public static bool IsType_ActivityLimitedPartner(this MissionListData missionListData)
	{
		return missionListData.type == (int)Constants.MissionPlayerPrefs.MissionListType.ActivityLimitedPartner;
	}
	/// <summary>
	/// 是否為隱藏任務
	/// </summary>
	public static bool IsHiddenMission(this MissionListData missionListData)
	{
		// Only these four types can be hidden, and only once finished: progress must be above zero
		// and at least the missionGroup length, for example 5 of 5. No progress record, or
		// progress 0, keeps the list visible.
		if (missionListData.IsType_Master() || missionListData.IsType_Fetter() || missionListData.IsType_Character() || missionListData.IsType_Monster())
		{
			var missionProgress = missionListData.MissionList();
			if (missionProgress == null || missionProgress.progress <= 0) return false;
			else return missionProgress.progress >= missionListData.missionGroup.Length;
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// 任務是否「鎖」了
	/// </summary>
	public static bool IsLockMission(this MissionListData missionListData)
	{
		// A list is locked if its own preconditions fail or if the node it belongs to is locked,
		// and ExtNodeData.IsLock only ever locks Large and Monster nodes.
		return !missionListData.IsFinishPrecondition() || missionListData.belong.IsLock();
	}

	public static bool IsNeedRemind(this MissionListData missionListData)
	{
		// Normal and hard explore lists, including their daily and activity variants, get no
		// reminder; every other type does.
		if ( missionListData.IsType_ExploreNormal() || missionListData.IsType_ExploreHard())
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// 轉換成類別圖片名稱
	/// 不用Atlas，是因為用到此功能的介面已確定會有這些圖片
	/// </summary>
	public static string TypeToImg(this MissionListData missionListData)
	{
		// -1 means no image. The daily explore check comes before the plain explore checks because
		// those also match daily types, so a DailyExploreHard list yields 8 ("ImgEventTltle_008")
		// rather than 5. Monster and ActivityLimitedPartner lists match no branch and get an empty
		// string.
		int imgIndex = -1;
		if (missionListData.IsType_Master())
			imgIndex = 0;
		else if (missionListData.IsType_Fetter())
			imgIndex = 2;
		else if (missionListData.IsType_Character())
			imgIndex = 3;
		else if (missionListData.IsType_DailyExploreNormal() || missionListData.IsType_DailyExploreHard())
			imgIndex = 8;
		else if (missionListData.IsType_ExploreNormal())
			imgIndex = 4;
		else if (missionListData.IsType_ExploreHard())
			imgIndex = 5;
		else if (missionListData.IsType_Daily())
			imgIndex = 6;
		else if (missionListData.IsType_DailyTime())
			imgIndex = 7;

		// Every index used is a single digit, so the name always ends in a three-digit suffix such
		// as 004.
		return imgIndex < 0 ? string.Empty : string.Format("ImgEventTltle_00{0}", imgIndex);
	}

	public static bool IsShowStar(this MissionListData missionListData)
	{
		// IsShowMissionProgress returns the exact opposite for the same three type groups.
		if (missionListData.IsType_ExploreNormal() || missionListData.IsType_ExploreHard() || missionListData.IsType_ActivityLimitedPartner())
		{
			return true;
		}
		return false;
	}

	public static bool IsShowMissionProgress(this MissionListData missionListData)
	{
		if (missionListData.IsType_ExploreNormal() || missionListData.IsType_ExploreHard() || missionListData.IsType_ActivityLimitedPartner())
		{
			return false;
		}
		return true;
	}

	public static bool IsOpenRaid(this MissionListData missionListData)
	{
		// Grid-node lists and activity-limited-partner lists never allow raids, even when they are
		// also explore types, because this exclusion is checked first.
		if(missionListData.belong.IsNodeType_Grid()||missionListData.IsType_ActivityLimitedPartner())
		{
			return false;
		}
		else if (missionListData.IsType_ExploreNormal() || missionListData.IsType_ExploreHard())
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// MissionSchedule的總數
	/// </summary>
	public static int MissionScheduleLength(this MissionListData missionListData)
	{
		// A missing missionGroup logs a warning and counts as length 0, which makes
		// IsMissionComplete true for any progress.
		if (missionListData.missionGroup == null)
		{
			TeldatiaDebug.LogWarning(
				"ExtMissionListData.MissionScheduleLength()：" + 
				"此MissionListData「" + missionListData.id + "」的missionGroup " + 
				"在表格中沒有值！");
			return 0;
		}
		return missionListData.missionGroup.Length;
	}
	
	/// <summary>
	/// 針對此 MissionListData 的 MissionList
	/// </summary>
	public static MissionList MissionList(this MissionListData missionListData)
	{
		// The lookup by id runs on every call; null means no progress record exists, and every
		// caller below maps that to 0 or false.
		return TeldatiaModuleManager.dataModule.missionService.GetMissionListProgress(missionListData.id);
	}
    
	/// <summary>
	/// MissionProgress
	/// </summary>
	public static int MissionProgress(this MissionListData missionListData)
	{
		var missionList = missionListData.MissionList();
        return (missionList == null) ? 0 : missionList.progress;
	}
	
	/// <summary>
	/// 判斷Mission進度有沒有大於等於MissionSchedule的總數
	/// </summary>
	public static bool IsMissionComplete(this MissionListData missionListData)
	{
		// For example, progress 3 with a 3-entry missionGroup is complete. With no progress record
		// the progress is 0, so the list is complete only when the schedule length is 0.
		return missionListData.MissionProgress() >= missionListData.MissionScheduleLength();
	}

	/// <summary>
	/// 重置次數
	/// </summary>
	public static int MissionResetCount(this MissionListData missionListData)
	{
		var missionList = missionListData.MissionList();

		return (missionList == null) ? 0 : missionList.resetCount;

	}
	
	/// <summary>
	/// 重置花費(金幣)
	/// </summary>
	public static int GetResetCost(this MissionListData missionListData)
	{
		var missionList = missionListData.MissionList();

		int resetCount = (missionList == null) ? 0 : missionList.resetCount;

		// Cost rows are keyed by which reset this would be, so a list already reset twice looks up
		// resetTimes 3. If no such row exists, the row with resetTimes 0 supplies the cost.
		ResetMissionCostData resetTimes = TeldatiaModuleManager.dataModule.LoadSourceData<ResetMissionCostData>().FirstOrDefault(x => x.resetTimes == resetCount + 1);

		if (resetTimes == null)
		{
			return TeldatiaModuleManager.dataModule.LoadSourceData<ResetMissionCostData>().FirstOrDefault(x => x.resetTimes == 0).resetCost;
		}
		else
		{
			return resetTimes.resetCost;
		}
	}

	/// <summary>
	/// 完成的次數
	/// </summary>
	public static int MissionCompleteTimes(this MissionListData missionListData)
	{
		var missionList = missionListData.MissionList();

		return (missionList == null) ? 0 : missionList.completeTimes;
	}

	public static bool IsResetMax(this MissionListData missionListData)
	{
		// DailyExploreHard lists use the VIP daily reset limit, and every other list uses the hard
		// mission reset limit. Reaching the limit already counts as maxed, for example 2 resets
		// with a limit of 2.
		if(missionListData.IsType_DailyExploreHard())
		{
			return missionListData.MissionResetCount() >= TeldatiaModuleManager.dataModule.playerService.vipData.dailyResetMissionTimes;
		}
		else
		{
			return missionListData.MissionResetCount() >= TeldatiaModuleManager.dataModule.playerService.vipData.hardMissionResetTimes;
		}
	}

	/// <summary>
	/// 獲得獎勵數量
	/// </summary>
	public static long MissionBonusCount(this MissionListData missionListData)
	{
		var missionList = missionListData.MissionList();
		
		return (missionList == null) ? 0 : 0;
	}
	
	/// <summary>
	/// 是否領取過 Mission Bonus [無本地化資料，為伺服器下發值]
	/// </summary>
	public static bool IsBonusReceive(this MissionListData missionListData)
	{
        var missionList = missionListData.MissionList();
		
		// Only a value of exactly 1 counts as received.
		return (missionList == null) ? false : (missionList.bonusReceive == 1);
	}

	public static int BranchSortType(this MissionListData missionListData)
	{
		// The sort key is 0 for received or hidden lists, 2 for locked lists and 1 otherwise;
		// received or hidden wins over locked because it is checked first.
		if (missionListData.IsBonusReceive() || missionListData.IsHiddenMission())
			return 0;
		else if (missionListData.IsLockMission())
			return 2;
		else
			return 1;
	}
}

/*
 * Extension methods on NodeData. They provide one type test per NodeType value, a filter for
 * master-type mission lists, and a lock check driven by the mission service's list of unlocked
 * nodes. OpenLevel gives the player level a node opens at, read from the Level precondition of its
 * single mission list. ExtMissionListData relies on IsLock and IsNodeType_Grid from here.
 */
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// NodeData 擴展功能寫在這裡
/// </summary>
public static class ExtNodeData
{
	/// <summary>
	/// 配合NodeData的type定義
	/// </summary>
	public enum NodeType
	{
		/// <summary>
		/// These values match NodeData.type, and each IsNodeType_* method compares against one of
		/// them.
		/// </summary>
		Large		= 0,
		Monster		= 1,
		Daily		= 2,
		Activity	= 3,
		Grid		= 4,
		Cobattle	= 5,
	}

	/// <summary>
	/// 判斷大型NODE
	/// </summary>
	public static bool IsNodeType_Large(this NodeData nodeData)
	{
		return nodeData.type == (int)NodeType.Large;
	}
	/// <summary>
	/// 判斷怪物NODE
	/// </summary>
	public static bool IsNodeType_Monster(this NodeData nodeData)
	{
		return nodeData.type == (int)NodeType.Monster;
	}
	/// <summary>
	/// 判斷每日NODE
	/// </summary>
	public static bool IsNodeType_Daily(this NodeData nodeData)
	{
		return nodeData.type == (int)NodeType.Daily;
	}
	/// <summary>
	/// 判斷活動NODE
	/// </summary>
	public static bool IsNodeType_Activity(this NodeData nodeData)
	{
		return nodeData.type == (int)NodeType.Activity;
	}
	/// <summary>
	/// 判斷格子NODE
	/// </summary>
	public static bool IsNodeType_Grid(this NodeData nodeData)
	{
		return nodeData.type == (int)NodeType.Grid;
	}
	/// <summary>
	/// 判斷協戰怪NODE
	/// </summary>
	public static bool IsNodeType_Cobattle(this NodeData nodeData)
	{
		return nodeData.type == (int)NodeType.Cobattle;
	}

	/// <summary>
	/// 取得 NodeData 之下 Mission Type 是夥伴任務 的所有 MissionSchedule List
	/// </summary>
	public static List<MissionListData> GetMasterMissions(this NodeData nodeData)
	{
		// This uses IsType_Master, so ActivityMaster lists are included too.
		return nodeData.missionListGroup.Where(x => x.IsType_Master()).ToList();
	}

	/// <summary>
	/// 判斷 NodeData 是不是「鎖住的」
	/// </summary>
	public static bool IsLock(this NodeData nodeData)
	{
		// 目前只有大型怪物需要判斷
		if (nodeData.IsNodeType_Large() || nodeData.IsNodeType_Monster())
		{
			// Only Large and Monster nodes can be locked. A node is unlocked only if its id
			// appears in the unlocked list for its parent (belong.id), and a null list means it is
			// locked.
			var nodeList = TeldatiaModuleManager.dataModule.missionService.GetUnlockNodeList(nodeData.belong.id);
			if (nodeList == null) return true;
			else return (nodeList.FirstOrDefault(x => x.id == nodeData.id) == null);
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// Node開啟的等級
	/// </summary>
	public static int OpenLevel(this NodeData nodeData)
	{
		if(nodeData.IsNodeType_Large())
		{
			return 0;
		}

		// Only a node with exactly one mission list reports a level, taken from that list's first
		// Level-type precondition. For example, conditions [Partner, Level 12] give 12, and a list
		// with no Level condition gives 0.
		if (nodeData.missionListGroup == null || nodeData.missionListGroup.Length != 1) return 0;

		// 前置條件
		if (nodeData.missionListGroup[0].precondition == null || nodeData.missionListGroup[0].precondition.Length <= 0) return 0;
		
		foreach(var conditionData in nodeData.missionListGroup[0].precondition)
		{
			if (conditionData.type != (int)ExtMissionListData.MissionListConditionType.Level) continue;	// 只需求等級
			return conditionData.level;
		}
		return 0;
	}
}

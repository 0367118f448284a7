/*
 * Works out which grid cells to show as active roads and which node cells to disable on a mission
 * map. Both methods take data, which holds one node ID per grid cell index, with 0 or less meaning
 * an empty cell. Each method picks the unlocked (or the locked) Large nodes, pairs them up and
 * asks the map for the route between each pair. A route that passes through another Large node is
 * ignored, and every other route contributes its inner cells.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using System;
using Packet;
public class MissionActiveRoadTool : MonoBehaviour
{
	/// <summary>
	/// GridMap.FindNeighbors reads this flag; when it is true, every cell reports all six neighbors
	/// regardless of its road type.
	/// </summary>
	public static bool FindAllNeighbors;
	public static List<int> GetActiveRoadIndex(List<long> data, MissionGridMapAbstract map)
	{
		List<int>	showObjectIndex		= new List<int>();
		List<int>	showExploreIndex	= new List<int>();
		
		// 找出所有可顯示的Large Node
		for (int i = 0; i < data.Count; i++)
		{
			if (data[i] <= 0) continue;
			
			var nodeData = TeldatiaModuleManager.dataModule.missionService.GetNodeData(data[i]);
			if (nodeData == null) { TeldatiaDebug.LogWarning("MissionActiveRoadTool.GetActiveRoadIndex()：表格上找不到此Node「" + data[i] + "」，請檢查表格或地圖編輯器。"); continue; }
			if (!nodeData.IsNodeType_Large()) continue;	// 非 Large 類型的跳過
			if (nodeData.IsLock()) continue;			// 被鎖了的也跳過
			showExploreIndex.Add(i);
		}
		
		// 找出所有兩兩不重複的Large Node組合
		List<Vector2>	uniqueCombinationXY = new List<Vector2>();
		// Each unordered pair is formed once, so 4 nodes give 6 pairs (0-1, 0-2, 0-3, 1-2, 1-3,
		// 2-3), and fewer than 2 nodes give no paths at all.
		for (int i = 0; i < showExploreIndex.Count - 1; i++)
		{
			for (int j = i + 1; j < showExploreIndex.Count; j++)
			{
				uniqueCombinationXY.Add(new Vector2(showExploreIndex[i], showExploreIndex[j]));
			}
		}
		
        // 搜尋所有兩兩Large Node Combination之間的最短路徑
        foreach (var xy in uniqueCombinationXY)
        {
            // The path excludes both endpoints, so any Large node found on it is a third node
            // lying between the pair.
            List<int> path = map.GetRoadPath((int)xy.x, (int)xy.y);

			var nodeDatas = path.Where(x => (data[x] > 0));
			bool pathBeCut = false;
			if (nodeDatas.Count() > 0)
			{
				foreach (var i in nodeDatas)
				{
					var nodeData = TeldatiaModuleManager.dataModule.missionService.GetNodeData(data[i]);
					// A node missing from the table is logged but does not cut the path.
					if (nodeData == null) TeldatiaDebug.LogWarning("MissionActiveRoadTool.GetActiveRoadIndex()：表格上找不到此Node「" + data[i] + "」，請檢查表格或地圖編輯器。");
					else if (nodeData.IsNodeType_Large())
					{
						pathBeCut = true;
						break;
					}
				}	// END foreach (var d in nodeDatas)
			}	// END if (nodeDatas.Count() > 0)
			
			if (pathBeCut)
			{
			}
			else
			{
				// 顯示路徑上的Grid
				foreach(int i in path)
				{
					// Each cell is kept once, in the order it is first seen.
					if (showObjectIndex.Contains(i))
					{
						continue;
					}
					else
					{
						showObjectIndex.Add(i);
					}
				}
			}
        }	// END foreach (var uComb in uniqueCombinationXY)
		
		return showObjectIndex;
	}
	
	public static List<int> GetDisableSmallNodeIndex(List<long> data, MissionGridMapAbstract map)
	{
		List<int>	disableObjectIndex		= new List<int>();
		List<int>	hiddenExploreIndex = new List<int>();
		
		// 找鎖住的任務節點
		for (int i = 0; i < data.Count; i++)
		{
			if (data[i] <= 0) continue;
			
			var nodeData = TeldatiaModuleManager.dataModule.missionService.GetNodeData(data[i]);
			if (nodeData == null) { TeldatiaDebug.LogWarning("MissionActiveRoadTool.GetDisableSmallNodeIndex()：表格上找不到此Node「" + data[i] + "」，請檢查表格或地圖編輯器。"); continue; }
			// This mirrors GetActiveRoadIndex, except that only locked Large nodes are paired
			// here.
			if (!nodeData.IsNodeType_Large()) continue;
			if (!nodeData.IsLock()) continue;
			hiddenExploreIndex.Add(i);
		}
		
		// 找出所有兩兩不重複的大型任務節點組合
		List<Vector2>	uniqueCombinationXY = new List<Vector2>();
		for (int i = 0; i < hiddenExploreIndex.Count - 1; i++)
		{
			for (int j = i + 1; j < hiddenExploreIndex.Count; j++)
			{
				uniqueCombinationXY.Add(new Vector2(hiddenExploreIndex[i], hiddenExploreIndex[j]));
			}
		}
		
		// 搜尋所有兩兩大型任務節點Combination之間的最短路徑
		foreach (var xy in uniqueCombinationXY)
		{
            List<int> path = map.GetRoadPath((int)xy.x, (int)xy.y);
			
			
			var nodeDatas = path.Where(x => (data[x] > 0));
			bool pathBeCut = false;
			if (nodeDatas.Count() > 0)
			{
				foreach (var i in nodeDatas)
				{
					var nodeData = TeldatiaModuleManager.dataModule.missionService.GetNodeData(data[i]);
					if (nodeData == null) TeldatiaDebug.LogWarning("MissionActiveRoadTool.GetDisableSmallNodeIndex()：表格上找不到此Node「" + data[i] + "」，請檢查表格或地圖編輯器。");
					else if (nodeData.IsNodeType_Large())
					{
						pathBeCut = true;
						break;
					}
				}	// END foreach (var d in nodeDatas)
			}	// END if (nodeDatas.Count() > 0)
			
			if (pathBeCut)
			{
			}
			else
			{
				// 路徑上非空的Node都要停用
				foreach(int i in path)
				{
					if (disableObjectIndex.Contains(i))
					{
						continue;
					}
					else
					{
						// Only occupied cells are collected; empty road cells between locked nodes
						// are left alone.
						if (data[i] <= 0) continue; // 跳過空的Node
						disableObjectIndex.Add(i);
					}
				}
			}
		}	// END foreach (var uComb in uniqueCombinationXY)
		
		return disableObjectIndex;
	}
}

/*
 * Base for a hex-style mission map that lays out pooled grid cell objects and finds road paths
 * between cells. CreateGridMap recycles any previous cells into a pool, builds a GridMap of the
 * requested size and places one cell object per created index. GetRoadPath then runs the
 * pathfinder over that map. The map's FindNeighbors decides which cells connect, based on each
 * cell's GridType and NodeID. Subclasses supply OnStart, which runs through SetupGrid.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CellularChessBoard.Algorithm;

using UnityEngine;

public abstract class MissionGridMapAbstract : MonoBehaviour
{
	protected GridMap	map			= null;
	
	/// <summary>
	/// Holds deactivated cells between rebuilds; RecycleGrid creates it on first use, so
	/// RecycleGrid must run before any Pop.
	/// </summary>
	private Stack<MissionGridObjectAbstract> gridPool;

	[SerializeField]
	GameObject	gridPrefab			= null;
	[SerializeField]
	string		gridPrefabAssetID	= null;
	[SerializeField]
	Transform	gridsParent			= null;
	
	protected int	Rows	{ get; private set; }
	protected int	Cols	{ get; private set; }

	public List<MissionGridObjectAbstract> MapGrids
	{
		get
		{
			if (map == null) return null;
			return map.mapGrids;
		}
	}
	
	public const char SPLIT_CHAR = '~';
	
	public class GridMap : Map
	{
		public List<MissionGridObjectAbstract> mapGrids;
		public GridMap(int rows, int cols) : base(rows, cols)
		{
		}
		public override int[] FindNeighbors(int index)
		{
			// An index with no cell object has no neighbors, so paths cannot cross it.
			if (mapGrids[index] == null)
				return new List<int>().ToArray();
			
			int type = mapGrids[index].GridType;
			long nodeID = mapGrids[index].NodeID;
			List<int> N = new List<int>();
			int N1 =	GetNextNodeIndex(index, Edge.Up);
			int N2 =	GetNextNodeIndex(index, Edge.LeftUp);
			int N3 =	GetNextNodeIndex(index, Edge.LeftDown);
			int N4 =	GetNextNodeIndex(index, Edge.Down);
			int N5 =	GetNextNodeIndex(index, Edge.RightDown);
			int N6 =	GetNextNodeIndex(index, Edge.RightUp);
			// A cell that carries a node, or any cell while FindAllNeighbors is set, connects in
			// all six directions.
			if (nodeID > 0 || MissionActiveRoadTool.FindAllNeighbors)
			{
				N.Add(N1);
				N.Add(N2);
				N.Add(N3);
				N.Add(N4);
				N.Add(N5);
				N.Add(N6);
				return N.ToArray();
			}
			// Negative types are road pieces open on exactly two sides; for example, -1 joins
			// LeftDown and RightUp, and -5 joins Up and Down. Type 0 connects nowhere, and any
			// other value connects all six ways.
			switch (type)
			{
			case -1:
				N.Add(N3);
				N.Add(N6);
				break;
			case -2:
				N.Add(N3);
				N.Add(N5);
				break;
			case -3:
				N.Add(N2);
				N.Add(N5);
				break;
			case -4:
				N.Add(N2);
				N.Add(N4);
				break;
			case -5:
				N.Add(N1);
				N.Add(N4);
				break;
			case -6:
				N.Add(N3);
				N.Add(N1);
				break;
			case -7:
				N.Add(N2);
				N.Add(N6);
				break;
			case -8:
				N.Add(N1);
				N.Add(N5);
				break;
			case -9:
				N.Add(N4);
				N.Add(N6);
				break;
			case 0:
				break;
			default:
				N.Add(N1);
				N.Add(N2);
				N.Add(N3);
				N.Add(N4);
				N.Add(N5);
				N.Add(N6);
				break;
			}
			return N.ToArray();
		}
	}

	protected abstract IEnumerator OnStart(object param);
	
	public IEnumerator CreateGridMap(int rows = 10, int cols = 19, List<int> createIndex = null, Action endFunc = null)
	{
		RecycleGrid();
		
		// GridMap
		map = new GridMap(rows, cols);
		Rows = rows;
		Cols = cols;

		// GridMap Load Prefab
		if (!string.IsNullOrEmpty(gridPrefabAssetID) && gridPrefab == null)
		{
			yield return ViewManager.Inst.StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset(gridPrefabAssetID, (prefab) =>
			                                                                                          {
				gridPrefab = prefab;
			}));
		}
		
		// GridMap Initialize
		map.mapGrids = new List<MissionGridObjectAbstract>();
		// Centers the layout on the origin. With 19 columns, x runs from -765 to 765 in steps of
		// 85; with 10 rows, z runs from 445.5 down to -445.5 in steps of 99, and IsEven cells are
		// shifted half a row (49.5) down.
		Vector3 startPos = new Vector3(-(cols - 1) * 42.5f, 0, (rows - 1) * 49.5f);
		for (int i = 0; i < map.total; i++)
		{
			if (createIndex != null && !createIndex.Contains(i))
			{
				// A null entry is added for every skipped index, so mapGrids[i] always refers to
				// cell i, as FindNeighbors expects.
				map.mapGrids.Add(null);
				continue;
			}
			float x = startPos.x + map.ParseColumnIndex(i) * 85f;
			float z = startPos.z - map.ParseRowIndex(i) * 99f + (map.IsEven(i) ? -49.5f : 0);
			
			MissionGridObjectAbstract grid = null;
			
			// Pooled cells are reused and reactivated before any new prefab instance is created.
			if (gridPool.Count > 0)
			{
				grid = gridPool.Pop();
				
				CreateUtils.SetParent(grid.transform, gridsParent, new Vector3(x, 0, z));
				grid.gameObject.SetActive(true);
			}
			else
			{
				GameObject gridObject = CreateUtils.CreateByPrefab(gridPrefab, gridsParent, new Vector3(x, 0, z), true);
				grid = gridObject.GetComponent<MissionGridObjectAbstract>();
			}

			grid.Initialize(i);
			map.mapGrids.Add(grid);
		}
		
		if (endFunc != null) endFunc();
		
		yield return null;
	}
	
	public IEnumerator SetupGrid(object param = null)
	{
		yield return StartCoroutine(OnStart(param));
	}

	void RecycleGrid()
	{
		if (gridPool == null)
		{
			gridPool = new Stack<MissionGridObjectAbstract>();
		}

		if (map != null)
		{
			foreach(var item in map.mapGrids)
			{
				if(item == null)
				{
					continue;
				}

				item.gameObject.SetActive(false);
				gridPool.Push(item);
			}

			map = null;
		}
	}

    public List<int> GetRoadPath(int indexA, int indexB)
    {
        Pathfinding alg = new Pathfinding(map);
        int[] originalPath = alg.Find(indexA, indexB);
        List<int> pathResult = new List<int>();
        // Drops the first and last entries so only the cells between the two endpoints are
        // returned, and a path of two or fewer entries yields an empty list. CreateGridMap must
        // have built map before this is called.
        for (int i = 1; i < originalPath.Length - 1; i++)
        {
            pathResult.Add(originalPath[i]);
        }
        return pathResult;
    }
}

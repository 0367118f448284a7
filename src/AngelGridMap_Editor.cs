/*
 * Builds an editor grid of cells from a prefab and converts sets of routes between text and cell
 * markings. CreateGridMap must run first, because it creates map and mapGrids, which every button
 * handler reads. Import reads routes of comma-separated direction numbers joined by '~', walks
 * each one from the middle cell and marks the cell where it ends. Export finds the start cell
 * (type 1) and each end cell (type 2), asks Pathfinding for a direction path to each, and copies
 * them to the clipboard in the same text format.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CellularChessBoard.Algorithm;

public class AngelGridMap_Editor : MonoBehaviour {
	public static AngelGridMap_Editor Inst { get; private set; }

    Map map;
    List<MissionGridObjectAbstract> mapGrids;

    [SerializeField] UIInput importInputter;
    [SerializeField] GameObject gridPrefab;
    [SerializeField] Transform gridsParent;

	//===================================================================================
	void Awake () {
		Inst = this;
	}
	//===================================================================================
	public IEnumerator CreateGridMap (int rows=15, int cols=19, System.Action endFunc = null ) {
		map = new Map( rows , cols );
        mapGrids = new List<MissionGridObjectAbstract>();

        // Centres the grid on the origin: with cols=19 the first column sits at x = -18*42 = -756,
        // and columns step 84 to +756; with rows=15 the top row sits at y = 14*49.3 = 690.2, and
        // rows step 98.6 downward.
        Vector3 startPos = new Vector3( -(cols-1)*42f, (rows-1)*49.3f );
        for ( int i = 0; i < map.total; ++i ) {
            float x = startPos.x + map.ParseColumnIndex( i ) * 84f;
            // Cells for which map.IsEven(i) is true drop half a row (49.3), which staggers
            // alternate columns.
            float y = startPos.y - map.ParseRowIndex( i ) * 98.6f + (map.IsEven(i)? -49.3f : 0f);
            
            MissionGridObjectAbstract grid = null;
            var gridObject = CreateUtils.CreateByPrefab( gridPrefab, gridsParent, new Vector3(x, y, 0), true );
            grid = gridObject.GetComponent<MissionGridObjectAbstract>();
            // The cell stores its flat index, which matches its position in mapGrids, so
            // mapGrids[index] finds a cell from a map index.
            grid.Initialize(i);

            mapGrids.Add( grid );
        }

        // endFunc runs before the coroutine's only yield, so all cells already exist when it is
        // called.
        if ( endFunc != null )  endFunc();

        yield return null;
	}
	//===================================================================================
    public void OnImportButtonClick()
    {
        if ( string.IsNullOrEmpty(importInputter.value) ) {
            TeldatiaDebug.LogWarning("AngelGridMap_Editor.OnImportButtonClick():請輸入天使開拓地圖範圍資料！");
            return;
        }

        // Every cell is reset to type 0 first, so an import replaces the current markings rather
        // than adding to them.
        for ( int i = 0; i < mapGrids.Count; ++i ) {
            ((AngelGridObject_Editor)mapGrids[i]).Import(0);
        }

        // The start is the middle flat index; a 15x19 map has total 285, so the start is cell 142.
        int startIndex = map.total / 2;
        ((AngelGridObject_Editor)mapGrids[startIndex]).Import(1);

        var routes = importInputter.value;
        // "0,1~2" gives two routes, [0,1] and [2]; a non-numeric entry makes int.Parse throw after
        // the cells have already been cleared.
        var dirs = routes.Split('~').Select(x => x.Split(',')).Select(x => x.Select(x1 => int.Parse(x1))).ToArray();

        foreach ( var r in dirs )
        {
            // Each route starts again from the start cell, and each number is cast to Edge to take
            // one step.
            int curIndex = startIndex;
            foreach (var d in r) {
                curIndex = map.GetNextNodeIndex( curIndex, (Edge)d );
            }

            ((AngelGridObject_Editor)mapGrids[curIndex]).Import(2);
        }

        // The input is cleared only when every route parsed and walked without throwing.
        importInputter.value = string.Empty;
    }
    //===================================================================================
    public void OnExportButtonClick()
    {
        var instances = FindSelections();
        var start = instances.FirstOrDefault(x => x.GridTypeNumber == 1);
        var ends = instances.Where(x => x.GridTypeNumber == 2);

        Pathfinding pathfinding = new Pathfinding(map);

        List<int[]> targetIndies = new List<int[]>();
        foreach (var e in ends)
        {
            int[] indies = pathfinding.FindDirPath(start.Index, e.Index);
            targetIndies.Add(indies);
        }

        // Paths are joined with ',' inside a route and '~' between routes, the format
        // OnImportButtonClick parses, so an export can be pasted back in.
        string result = targetIndies.Select(x => x.Select(x1 => x1.ToString()).Aggregate((a, b) => string.Format("{0},{1}", a, b))).Aggregate((x, y) => string.Format("{0}" + '~' + "{1}", x, y));

        MissionGridMapManager_Editor.Clipboard(result);
    }
    //===================================================================================
    IEnumerable<AngelGridObject_Editor> FindSelections () {
        List<AngelGridObject_Editor> result = new List<AngelGridObject_Editor>();
        foreach ( var grid in mapGrids ) {
            result.Add( grid as AngelGridObject_Editor );
        }

        // Only marked cells (type 1 or 2) are returned; the filter runs lazily, each time the
        // result is enumerated.
        return result.Where(x => x.GridTypeNumber > 0);
    }
    //===================================================================================
    public void OnClearButtonClick() {
        // Reset also releases the static Angel if it points at a cell being cleared.
        for ( int i = 0; i < mapGrids.Count; ++i ) {
            ((AngelGridObject_Editor)mapGrids[i]).Reset();
        }

        importInputter.value = string.Empty;
    }
	//===================================================================================

}

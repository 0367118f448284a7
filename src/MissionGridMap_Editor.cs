/*
 * Lets a user paint the mission grid: a scroll view offers grid types, node toggles pick a node
 * brush, and each grid cell reads CurrentGridType and CurrentNodeType when clicked. It also loads
 * a country map prefab as a backdrop and resizes the grid from input fields. The whole layout
 * moves in and out as JSON holding Rows, Cols and a '~'-joined Map string, copied to the clipboard
 * or pasted into an input. After each rebuild it asks the manager to recount open grids.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Newtonsoft.Json;

/// <summary>
/// 任務網格地圖_編輯器
/// </summary>
public class MissionGridMap_Editor : MissionGridMapAbstract
{
    //---// Getter / Setter //---//
    public static MissionGridMap_Editor Inst { get; private set; }
    public int CurrentGridType { get; private set; }
    public int CurrentNodeType { get; private set; }

    //---// Unity function //---//
    void Awake()
    {
        Inst = this;
        CurrentGridType = 0;
        // -1 means no node brush, so clicks paint grid types until a node toggle is chosen.
        CurrentNodeType = -1;
    }

    protected override IEnumerator OnStart(object param)
    {
        InitializeScrollView();
        colsInputter.value = Cols.ToString();
        rowsInputter.value = Rows.ToString();
        yield return null;
    }

    //---// 初始化方格總共有多少種 //---//
    private void InitializeScrollView()
    {
        List<int> hexagons = new List<int>();
        for (int i = 0; i < 11; i++)
        {
            hexagons.Add(i);
        }

        // Offers selector values 0 to 10; MissionGridSelector_Editor draws 0 as a plain cell, 10
        // as clearing and 1 to 9 as roads.
        scrollView.Show<int>(mapGridSelectorPrefab, 11, hexagons, OnMapGridSelect, string.Empty);
    }

    private void OnMapGridSelect(ScrollItem scrollItem)
    {
        // Selector numbers are stored negated, so 3 becomes -3 and 10 becomes -10, the values
        // MissionGridObject_Editor treats as road and clear. Picking a grid type also turns off
        // the node toggles and the node brush, because a set node brush wins on click.
        CurrentGridType = -((MissionGridSelector_Editor)scrollItem).GridTypeNumber;
        currentGridTypeIcon.spriteName = ((MissionGridSelector_Editor)scrollItem).SpriteName;

        if (CurrentNodeType >= 0)
        {
            foreach (var toggle in nodeToggle)
            {
                toggle.value = false;
            }

            CurrentNodeType = -1;
        }
    }

    public void OnSelectMap(string map)
    {
        // The popup's item index is used directly as an index into mapResources, so both lists
        // must share one order.
        int index = mapPopupList.items.FindIndex(x => x == map);
        StartCoroutine(CreateMap(index));
    }

    private IEnumerator CreateMap(int index)
    {
        // Reselecting the map already shown does nothing.
        if (countryMap != null && mapResources[index] == countryMap.name)
        {
            yield break;
        }

        DestroyImmediate(countryMap);
        // The folder swaps "CountryMap" for "country_map", so "CountryMap_1100000001" loads
        // "AssetBundles/country_map_1100000001/CountryMap_1100000001". If loading fails, the old
        // map is already destroyed.
        var countryMapPrefab = Resources.Load("AssetBundles/" + mapResources[index].Replace("CountryMap", "country_map") + "/" + mapResources[index], typeof(GameObject)) as GameObject;

        if (countryMapPrefab == null)
        {
            yield break;
        }

        countryMap = CreateUtils.CreateByPrefab(countryMapPrefab, countryMapParent, true);
    }

    public void OnImportButtonClick()
    {
        if (string.IsNullOrEmpty(importInputter.value))
        {
            return;
        }

        StartCoroutine(StartImport());
    }

    /// <summary>
    /// 建構JSON格式
    /// </summary>
    private IEnumerator StartImport()
    {
        Hashtable json = JsonConvert.DeserializeObject<Hashtable>(importInputter.value);

        if (!json.ContainsKey("Rows") || !json.ContainsKey("Cols") || !json.ContainsKey("Map"))
        {
            TeldatiaDebug.LogWarning("MissionGridMap_Editor.StartImport():匯入格式錯誤！");
            yield break;
        }

        // Each '~'-separated entry is "gridType,nodeId,nodeType" in grid order, the layout
        // OnExportButtonClick writes. The grid is rebuilt to the imported size before any entry is
        // applied.
        string[] map = json["Map"].ToString().Split('~');
        yield return StartCoroutine(StartResetSize(int.Parse(json["Rows"].ToString()), int.Parse(json["Cols"].ToString())));

        for (int i = 0; i < MapGrids.Count; i++)
        {
            try
            {
                // An entry with fewer than three parts is logged and skipped. A missing entry
                // (fewer entries than grids) or a number that fails to parse is caught and logged,
                // and the loop moves on.
                string[] gridData = map[i].Split(',');
                if (gridData == null || gridData.Length < 3)
                {
                    TeldatiaDebug.LogWarning("MissionGridMap_Editor.StartImport():匯入格式錯誤！");
                    continue;
                }

                int gridType = int.Parse(gridData[0]);
                string nodeId = gridData[1];
                int nodeType = int.Parse(gridData[2]);
                ((MissionGridObject_Editor)MapGrids[i]).Import(gridType, nodeType, nodeId);
            }

            catch
            {
                TeldatiaDebug.LogWarning("MissionGridMap_Editor.StartImport():匯入的資料無法解析！");
            }
        }

        importInputter.value = string.Empty;
        yield return null;
    }

    //---// 匯出Json //---//
    public void OnExportButtonClick()
    {
        //建構Json
        Hashtable json = new Hashtable();
        // Rows and Cols are written as strings of the current grid size; import parses them back
        // with int.Parse.
        json.Add("Rows", Rows.ToString());
        json.Add("Cols", Cols.ToString());
        string data = string.Empty;

        foreach (MissionGridObject_Editor missionGrid in MapGrids)
        {
            // For example, a road cell with GridType -3, NodeID 5 and NodeType 1 writes "-3,5,1".
            string gridInfo = string.Format("{0},{1},{2}", missionGrid.GridType, missionGrid.NodeID, missionGrid.NodeType);
            data += gridInfo + '~';
        }//end foreach

        // Drops the '~' appended after the last entry.
        data = data.Substring(0, data.Length - 1);
        json.Add("Map", data);

        //轉換出Json
        string exportStr = JsonConvert.SerializeObject(json);
        MissionGridMapManager_Editor.Clipboard(exportStr);
    }

    public void OnClearButtonClick()
    {
        // Reset on each cell goes through SetGrid, which also refreshes the manager's count.
        for (int i = 0; i < MapGrids.Count; i++)
        {
            ((MissionGridObject_Editor)MapGrids[i]).Reset();
        }

        importInputter.value = string.Empty;
    }

    //---// 當重新設定網格地圖按鈕被點選呼叫 //---//
    public void OnResetSizeButtonClick()
    {
        StartCoroutine(StartResetSize(int.Parse(rowsInputter.value), int.Parse(colsInputter.value)));
    }

    private IEnumerator StartResetSize(int rows, int cols)
    {
        // Rebuild, setup and recount run in that order so the count reads the new grids.
        yield return StartCoroutine(CreateGridMap(rows, cols, null, null));
        yield return StartCoroutine(SetupGrid(null));
        MissionGridMapManager_Editor.Inst.OnChangeGrid();
    }

    //---// 當節點類型被點選時，設定為同步化的設定 //---//
    /// <summary>
    /// 當節點類型被點選時，設定為同步化的設定
    /// </summary>
    /// <param name="nodeName">被點選的GameObject結構網</param>
    /// <param name="isSelect">被點選的物件狀態是還有被選中</param>
    public void OnNodeTypeClick(string nodeName, bool isSelect)
    {
        if (isSelect)
        {
            // Maps the toggle names to node brushes 0, 1 and 2. An unknown name is logged and
            // leaves the brush unchanged, and deselecting any toggle clears it to -1.
            if (nodeName == "Node") { CurrentNodeType = 0; }
            else if (nodeName == "SmallNode") { CurrentNodeType = 1; }
            else if (nodeName == "RemoveNode") { CurrentNodeType = 2; }
            else { TeldatiaDebug.LogWarning("MissionGridMap_Editor.OnNodeTypeClick(): 未知nodeName = " + nodeName + ",isSelect = " + isSelect); }
        }
        else
        {
            CurrentNodeType = -1;
        }
    }

    public List<MissionGridObjectAbstract> GetGrids()
    {
        // Returns the MapGrids list itself rather than a copy.
        return MapGrids;
    }

    //---// Private function //---//
    [SerializeField]
    private UISprite currentGridTypeIcon;
    [SerializeField]
    private GameObject mapGridSelectorPrefab;
    [SerializeField]
    private GameObject scrollViewObject;
    [SerializeField]
    private LoopScrollView scrollView;
    [SerializeField]
    private UIInput colsInputter;
    [SerializeField]
    private UIInput rowsInputter;
    [SerializeField]
    private UIInput importInputter;
    [SerializeField]
    private UIPopupList mapPopupList;
    [SerializeField]
    private UIToggle[] nodeToggle;  //0:節點,1:小節點,2:刪除節點
    [SerializeField]
    private Transform countryMapParent;

    private string[] mapResources = new string[]
    {
        "CountryMap_1100000001",
        "CountryMap_1100000002",
        "CountryMap_1100000003",
        "CountryMap_1100000004",
        "CountryMap_1100000005",
        "CountryMap_1100000006",
        "CountryMap_1100000007",
        "CountryMap_1100000008",
        "CountryMap_1100000009",
        "CountryMap_1100000010",
        "CountryMap_1100000011",
        "CountryMap_1100000012",
        "CountryMap_LeagueBattleMap_0001",
        "CountryMap_LeagueBattleMap_0002",
    };
    private GameObject countryMap;
}

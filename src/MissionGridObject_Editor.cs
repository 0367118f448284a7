/*
 * Represents one editable cell of the mission grid. A click applies the editor's current brush
 * through SetGrid. SetGrid combines the requested grid or node type with the cell's existing
 * GridType and NodeType to choose the honeycomb sprite, draw depth, road overlay and node ID
 * input, then asks the manager to recount open grids. Import sets both types before calling
 * SetGrid, and OnInputterSubmitOrChange turns the typed ID into NodeID.
 */
using UnityEngine;

/// <summary>
/// 任務網格物件_編輯器
/// </summary>
public class MissionGridObject_Editor : MissionGridObjectAbstract
{
    //---// 顯示用 //---//
    private const string NONE_HONEYCOMB = "ImgHoneycomb_003";
    private const string ROAD_HONEYCOMB = "ImgHoneycomb_002";
    private const string NODE_HONEYCOMB = "ImgHoneycomb_006";
    private const string EMPTY_HONEYCOMB = "ImgHoneycomb_004";

    //---// Private group //---//
    private UIButton button;
    /// <summary>
    /// Fetched once in Initialize and used by SetGrid and SetButtonSprite, so Initialize must run
    /// before any click or import.
    /// </summary>
    private UISprite gridSprite;
    [SerializeField]
    private GameObject nodeObject;
    [SerializeField]
    private UIInput nodeIdInputter;
    [SerializeField]
    private UISprite roadSprite;
    [SerializeField]
    private UISprite nodeSprite;

    //---// Getter / Setter //---//
    public int NodeType { get; private set; } //-1:沒有任何節點,0:節點,1:小節點,2:刪除地圖池

    //---// MissionGridObjectAbstract Method //---//
    public override void Initialize(int index)
    {
        Index = index;

        if (gridSprite == null)
        {
            gridSprite = GetComponent<UISprite>();
            gridSprite.depth = 10;
        }

        Reset();
    }

    public void Reset()
    {
        GridType = 0;
        NodeType = -1;
        nodeIdInputter.value = string.Empty;
        nodeObject.SetActive(false);
        roadSprite.gameObject.SetActive(false);
        // Leaves a plain cell of grid type 0 with no node, then lays it flat with a 90 degree X
        // rotation.
        SetGrid(GridType, -1);
        transform.localRotation = Quaternion.Euler(90, 0, 0);
    }

    //---// Private function //---//
    private void OnClick()
    {
        // A node brush (0 or above) wins over the grid type brush, since SetGrid ignores gridType
        // when nodeType is 0 or more.
        SetGrid(MissionGridMap_Editor.Inst.CurrentGridType, MissionGridMap_Editor.Inst.CurrentNodeType);
    }

    /// <summary>
    /// 設定格子上的選項
    /// </summary>
    /// <param name="isOpenNodeInputter">是否顯示節點輸入器</param>
    /// <param name="isOpenRoad">是否顯示路</param>
    private void SetChild(bool isOpenNodeInputter, bool isOpenRoad)
    {
        nodeObject.SetActive(isOpenNodeInputter);
        roadSprite.gameObject.SetActive(isOpenRoad);

        if (isOpenRoad)
        {
            // Uses the absolute grid type padded to three digits, so GridType -3 shows
            // "ImgRoadNormal_003". SetGrid calls this after it has updated GridType.
            roadSprite.spriteName = "ImgRoadNormal_" + Mathf.Abs(GridType).ToString().PadLeft(3, '0');
        }
    }

    //---// 在匯入時匯入格子座標 //---//
    /// <summary>
    /// 匯入Json中的格子座標
    /// </summary>
    /// <param name="gridType">地圖塊</param>
    /// <param name="nodeType">節點類型:-1:沒有任何節點,0:節點,1:小節點,2:刪除地圖池</param>
    /// <param name="nodeId">節點上的ID</param>
    public void Import(int gridType, int nodeType, string nodeId = "")
    {
        // Both types are stored first because SetGrid reads them. For example, Import(-3, 1, "7")
        // keeps road -3, shows the road sprite at depth 20 and puts 7 in the ID input.
        GridType = gridType;
        NodeType = nodeType;
        SetGrid(gridType, nodeType, nodeId);
    }

    //---// 根據兩個方式判定座標上該顯示的格子色彩類別 //---//
    /// <summary>
    /// 根據座標類型設定色彩
    /// </summary>
    /// <param name="gridType">正方體格子類型</param>
    /// <param name="nodeType">節點類型:-1:沒有任何節點,0:節點,1:小節點,2:刪除</param>
    private void SetGrid(int gridType, int nodeType, string nodeId = "")
    {
        bool isOpenNodeInputter = false;
        bool isOpenRoad = false;
        string spriteName = string.Empty;

        //判定輸入格式
        if (nodeType >= 0)
        {
            //按下新增節點
            if (nodeType == 0)
            {
                // A node replaces the cell's road, forcing GridType to 0 and using 60, the highest
                // depth set here.
                isOpenRoad = false;
                isOpenNodeInputter = true;
                spriteName = NODE_HONEYCOMB;
                gridSprite.depth = 60;
                nodeSprite.spriteName = "ImgBuilding";
                GridType = 0;
                nodeIdInputter.value = nodeId;
            }
            //按下新增小節點
            else if (nodeType == 1)
            {
                // A small node keeps an existing road (-9 to -1) and turns a cleared cell (-10)
                // back to plain.
                isOpenRoad = (GridType > -10 && GridType < 0);
                isOpenNodeInputter = true;
                spriteName = isOpenRoad ? ROAD_HONEYCOMB : NONE_HONEYCOMB;
                gridSprite.depth = isOpenRoad ? 20 : 30;
                nodeSprite.spriteName = "ImgEnermy";
                GridType = GridType == -10 ? 0 : GridType;
                nodeIdInputter.value = nodeId;
            }
            //按下刪除節點
            else if (nodeType == 2)
            {
                isOpenNodeInputter = false;

                // Removing a former node (NodeType 0) restores a plain cell; otherwise the road is
                // kept, as with a small node.
                if (NodeType == 0)
                {
                    isOpenRoad = false;
                    spriteName = NONE_HONEYCOMB;
                    gridSprite.depth = 30;
                    GridType = 0;
                }
                else
                {
                    isOpenRoad = (GridType > -10 && GridType < 0);
                    spriteName = isOpenRoad ? ROAD_HONEYCOMB : NONE_HONEYCOMB;
                    gridSprite.depth = isOpenRoad ? 20 : 30;
                    GridType = GridType == -10 ? 0 : GridType;
                }

                nodeIdInputter.value = string.Empty;
            }

            // Only types 0 and 1 are kept. Removal or any other value leaves NodeType -1 with an
            // empty ID input, and a value of 3 or more also leaves spriteName empty.
            NodeType = (nodeType == 0 || nodeType == 1) ? nodeType : -1;

            if (NodeType == -1)
            {
                nodeIdInputter.value = string.Empty;
            }
        }
        else
        {
            // Every grid type brush shows the road overlay; SetChild names its sprite from the new
            // GridType.
            isOpenRoad = true;

            //按下清除
            if (gridType == -10)
            {
                // Clearing (-10) uses depth 40 and drops any node.
                spriteName = EMPTY_HONEYCOMB;
                gridSprite.depth = 40;
                isOpenNodeInputter = false;
                NodeType = -1;
                nodeIdInputter.value = string.Empty;
            }
            else
            {
                //按下正常方格
                if (gridType == 0)
                {
                    spriteName = NONE_HONEYCOMB;
                    gridSprite.depth = 30;
                }
                else
                {
                    spriteName = ROAD_HONEYCOMB;
                    gridSprite.depth = 20;
                }

                //按下普通方格判定
                if (NodeType == 1)
                {
                    // Painting a road or plain type keeps a small node, with its input visible as
                    // it is now, but removes a full node.
                    isOpenNodeInputter = nodeObject.activeSelf;
                }
                else
                {
                    isOpenNodeInputter = false;
                    NodeType = -1;
                    nodeIdInputter.value = string.Empty;
                }
            }

            GridType = gridType;
        }

        SetChild(isOpenNodeInputter, isOpenRoad);
        SetButtonSprite(spriteName);
        MissionGridMapManager_Editor.Inst.OnChangeGrid();
    }

    //---// 設定節點上的ID //---//
    public void OnInputterSubmitOrChange()
    {
        if (string.IsNullOrEmpty(nodeIdInputter.value))
        {
            // Emptying the input sets NodeID to -1.
            NodeID = -1;
            return;
        }

        try
        {
            int inputID = int.Parse(nodeIdInputter.value);
            
            // Negative IDs are made positive and written back, so "-12" becomes 12. Text that
            // fails to parse is logged, and NodeID keeps its previous value.
            if (inputID < 0)
            {
                inputID = Mathf.Abs(inputID);
                nodeIdInputter.value = inputID.ToString();
            }

            NodeID = inputID;
        }

        catch
        {
            TeldatiaDebug.LogWarning("MissionGridObject_Editor.OnInputterSubmitOrChange(): 輸入了非數字的字元 = " + nodeIdInputter.value);
        }
    }

    /// <summary>
    /// 設定按鈕圖片
    /// </summary>
    /// <param name="spriteName"></param>
    private void SetButtonSprite(string spriteName)
    {
        if (button == null)
        {
            button = GetComponent<UIButton>();
        }

        if (string.IsNullOrEmpty(spriteName))
        {
            // An empty name only dims the cell to half alpha and leaves the button sprites as they
            // were.
            gridSprite.alpha = 0.5f;
            return;
        }
        else
        {
            gridSprite.alpha = 1f;
        }

        // All four button states share one sprite, so hovering or pressing doesn't change the
        // cell's image.
        button.normalSprite = button.hoverSprite = button.pressedSprite = button.disabledSprite = spriteName;
    }
}

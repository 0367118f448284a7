/*
 * Coordinates the grid map editor scene. On start it builds the mission and angel grids in
 * sequence and keeps a label counting the grids that still count as open. It swaps between map and
 * angel editing by activating the matching object groups, and tilts the editor camera between 50
 * and 90 degrees. Other editor scripts reach it through the static Inst, which is set only in
 * Awake, so calls through it need this component awake first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Mission grid map manager_ editor.
/// </summary>
public class MissionGridMapManager_Editor : MonoBehaviour 
{
    public enum EditorMode
    {
        MapMode,
        AngelMode,
        /// <summary>
        /// NormalMap is an alias with MapMode's value, so the two compare equal.
        /// </summary>
        NormalMap = MapMode,
    }

    //---// Getter / Setter //---//
    public static MissionGridMapManager_Editor Inst { get; private set; }

    //---// Unity function //---//
    void Awake()
    {
        Inst = this;
        ChangeCameraAngle(50f);
    }

    IEnumerator Start()
    {
        // Each grid build is awaited before the next starts, and the label is filled only after
        // SetupGrid finishes. This first label shows the total grid count, not the filtered count
        // that OnChangeGrid computes.
        yield return StartCoroutine(gridMapEditor.CreateGridMap(10, 19, null, null));
        yield return StartCoroutine(angelGridMapEditor.CreateGridMap(15, 19, null));
        yield return StartCoroutine(gridMapEditor.SetupGrid(null));
        mapCanOpenAmount.text = gridMapEditor.GetGrids().Count.ToString();
        SetMode();
        yield return null;
    }

    //---// Private function //---//
    private EditorMode editorMode;
    [SerializeField]
    private GameObject[] mapModeObject;
    [SerializeField]
    private GameObject[] angelModeObject;
    [SerializeField]
    private MissionGridMap_Editor gridMapEditor;
    [SerializeField]
    private AngelGridMap_Editor angelGridMapEditor;
    [SerializeField]
    private MissionGridCamera_Editor missionGridCamera_Editor;
    [SerializeField]
    private UILabel mapCanOpenAmount;
    private bool isCameraAngle50 = false;

    /// <summary>
    /// 當改變網格格式類型
    /// </summary>
    public void OnChangeGrid()
    {
        var missionGridStructure = gridMapEditor.GetGrids();
        int mapCanOpenAmount = 0;
        for (int i = 0; i < missionGridStructure.Count; i++)
        {
            MissionGridObject_Editor missionGridObject_Editor = (MissionGridObject_Editor)missionGridStructure[i];

            // Counts only grids with GridType 0 whose NodeType isn't 0. Empty plain grids (-1) and
            // small-node grids (1) count; node grids, road grids (negative types) and cleared
            // grids (-10) don't.
            if (missionGridObject_Editor.GridType == 0 && missionGridObject_Editor.NodeType != 0)
            {
                mapCanOpenAmount++;
            }
        }

        this.mapCanOpenAmount.text = mapCanOpenAmount.ToString();
    }

    public void SetCameraBgColor(Color color)
    {
        missionGridCamera_Editor.GetCamera().backgroundColor = color;
    }

    /// <summary>
    /// 當改變天使編輯模式該按鈕被呼叫(一般U3D編輯器呼叫)
    /// </summary>
    public void OnChangeButtonClick()
    {
        if (editorMode == EditorMode.MapMode)
        {
            editorMode = EditorMode.AngelMode;
        }
        else
        {
            editorMode = EditorMode.MapMode;
        }

        SetMode();
    }

    /// <summary>
    /// 當攝影機角度改變呼叫(一般U3D編輯器呼叫)
    /// </summary>
    public void OnChangeAngleButtonClick()
    {
        if (isCameraAngle50)
        {
            ChangeCameraAngle(90f);
        }
        else
        {
            ChangeCameraAngle(50f);
        }
    }

    /// <summary>
    /// 改變攝影機角度
    /// </summary>
    private void ChangeCameraAngle(float angleX)
    {
        missionGridCamera_Editor.transform.localRotation = Quaternion.Euler(angleX, 0, 0);
        // The flag drives the toggle in OnChangeAngleButtonClick: true means the next click goes
        // to 90 degrees.
        isCameraAngle50 = angleX.Equals(50f);
    }

    /// <summary>
    /// 設定正確的模式
    /// </summary>
    private void SetMode()
    {
        //地圖模式
        for (int i = 0; i < mapModeObject.Length; i++)
        {
            mapModeObject[i].SetActive(editorMode == EditorMode.MapMode);
        }

        //天使模式
        for (int i = 0; i < angelModeObject.Length; i++)
        {
            angelModeObject[i].SetActive(editorMode == EditorMode.AngelMode);
        }

        missionGridCamera_Editor.SetMode(editorMode);
    }

    public static void Clipboard(string text)
    {
        // Copies through a temporary TextEditor, selecting all its text and calling Copy to put it
        // on the system clipboard.
        TextEditor txtEditor = new TextEditor();
        txtEditor.content = new GUIContent(text);
        txtEditor.SelectAll();
        txtEditor.Copy();
    }
}

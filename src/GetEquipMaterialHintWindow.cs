/*
 * Shows a popup listing where an item can be obtained: its icon, name and owned count, then a list
 * of sources read from ItemSourceData. Callers use OpenByResources, which reuses the live instance
 * in inst or asks GetFrontView for one. OpenByScene then stores the item and options, opens the
 * view, starts LoadUI and may offer a material package through PresentView. LoadUI gathers mission
 * sources into synthetic normal and hard rows placed ahead of system sources. NormalList and
 * HardList fill a second mission list and slide it in with ShowListAnimation, and OnMissionClose
 * slides it back out.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GetEquipMaterialHintWindow : FrontView
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so OpenByResources reuses a window that still exists
    /// instead of creating another.
    /// </summary>
    static GetEquipMaterialHintWindow inst;

    ItemData itemData;

    [TooltipAttribute("關閉按鈕")]
    [SerializeField]
    UIButton closeButton;

    #region mainPage
    [TooltipAttribute("主列表的道具圖示")]
    [SerializeField]
    UITexture mainItemIcon;

    [TooltipAttribute("主列表的道具名稱")]
    [SerializeField]
    UILabel mainItemName;

    [TooltipAttribute("主列表的道具數量")]
    [SerializeField]
    UILabel mainItemCount;

    [TooltipAttribute("主列表的ScrollView")]
    [SerializeField]
    UIScrollView mainScrollView;

    [TooltipAttribute("主列表ScrollView的Grid")]
    [SerializeField]
    UIGrid mainGrid;

    [SerializeField]
    [TooltipAttribute("List的物件")]
    GameObject mainListItem;

    [TooltipAttribute("道具無法索引來源提示")]
    [SerializeField]
    GameObject UnableToIndex;

    [SerializeField]
    [TooltipAttribute("主列表的Animator")]
    Animator mainAnimator;

    [TooltipAttribute("主列表的mask")]
    [SerializeField]
    UIPanel mainMask;
    #endregion

    #region mission

    [TooltipAttribute("任務的視窗標題")]
    [SerializeField]
    UILabel missionTitle;

    [TooltipAttribute("任務的ScrollView")]
    [SerializeField]
    UIScrollView missionScrollView;

    [TooltipAttribute("任務ScrollView的Grid")]
    [SerializeField]
    UIGrid missionGrid;

    [TooltipAttribute("任務List的物件")]
    [SerializeField]
    GameObject missionListItem;

    [TooltipAttribute("任務列表的Animator")]
    [SerializeField]
    Animator missionAnimator;
    #endregion

    Transform parent;

    /// <summary>
    /// Nullable so that a caller giving no position can pass null, which goes unchanged to Open
    /// along with parent.
    /// </summary>
    Vector3?  localPosition;

    Action CloseButtonAction;

    /// <summary>
    /// True while the mission list is shown; OnCloseButtonClickedToDo ignores clicks then, so the
    /// main window cannot close behind the open mission list.
    /// </summary>
    public bool missionListType = false;

    static Action det;

    HINT_TITLE_TYPE hintTitleType = HINT_TITLE_TYPE.GetHint;

    private List<SingleItemSource> itemSourceUIs = new List<SingleItemSource>();

    private List<ItemSourceData> itemSourceDataList = new List<ItemSourceData>();

    /// <summary>
    /// Filled by LoadUI from the current item's mission sources and read later by NormalList and
    /// HardList.
    /// </summary>
    List<MissionData> normalMission = new List<MissionData>();

    List<MissionData> hardMission = new List<MissionData>();

    public enum HINT_TITLE_TYPE
    {
        notEnough,
        GetHint
    }


    private void Awake()
    {
        inst = this;
    }

    private void Start()
    {
        // Registered once per instance; because the instance is reused through inst, later opens
        // do not add the handler again.
        EventDelegate.Add(closeButton.onClick, OnCloseButtonClickedToDo);

        // OpenByScene reloads this list if it is still empty, so the data is present whichever of
        // the two runs first.
        itemSourceDataList = TeldatiaModuleManager.dataModule.LoadSourceData<ItemSourceData>().ToList();
    }


    /// <summary>
    /// If no instance exists, GetFrontView supplies one and the callback forwards every argument to
    /// OpenByScene; otherwise the existing instance is reused. closeAction runs when the close
    /// button closes the window.
    /// </summary>
    public static void OpenByResources(ItemData itemData_, HINT_TITLE_TYPE hintTitleType_ = HINT_TITLE_TYPE.GetHint, Transform parent_ = null, Vector3? localPosition_ = null, Action closeAction = null)
    {

        if (inst == null)
        {
            GetFrontView<GetEquipMaterialHintWindow>(itemSourceWin =>
            {
                itemSourceWin.OpenByScene(itemData_, hintTitleType_, parent_, localPosition_, closeAction);
            });
        }
        else
        {
            inst.OpenByScene(itemData_, hintTitleType_, parent_, localPosition_, closeAction);
        }
    }

    /// <summary>
    /// Returns an integer from 0 to 99 inclusive, compared in OpenByScene against a percentage
    /// parameter.
    /// </summary>
    public int getRadomNember()
    {
        System.Random rand = new System.Random();
        return rand.Next(0, 100);
    }

    public void OpenByScene(ItemData itemData_, HINT_TITLE_TYPE hintTitleType_, Transform parent_ = null, Vector3? localPosition_ = null, Action closeAction = null)
    {
        itemData = itemData_;
        parent = parent_;
        localPosition = localPosition_;
        hintTitleType = hintTitleType_;
        CloseButtonAction = closeAction;


        Open(parent, localPosition);
        // The panels are layered just above topDepth: the main list, then the mask covering it,
        // then the mission list on top of the mask. For example, topDepth 10 gives depths 11, 12
        // and 13.
        mainScrollView.panel.depth = topDepth + 1;
        mainMask.depth = topDepth + 2;
        missionScrollView.panel.depth = topDepth + 3;

        // The icon loads asynchronously on ViewManager's coroutine runner, and the texture is
        // assigned only when the callback fires.
        ViewManager.Inst.StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset<Texture2D>(itemData.spriteName, tex_ =>
        {
            mainItemIcon.mainTexture = tex_;
        }));

        mainItemName.text = itemData.name;

        // Shows the amount held in the bag; UpdateMainItemCount refreshes it after the package
        // flow.
        mainItemCount.text = TeldatiaModuleManager.dataModule.bagService.FindByItemId(itemData.id).amount.ToString();

        if (itemSourceDataList.Count == 0)
        {
            itemSourceDataList = TeldatiaModuleManager.dataModule.LoadSourceData<ItemSourceData>().ToList();
        }

        ViewManager.Inst.StartCoroutine(LoadUI());


        DataModule dataModule = TeldatiaModuleManager.dataModule;

        // The package offer needs all four checks to pass: a roll below the trigger chance (a
        // chance of 30 passes rolls 0 to 29), purchases below the buy limit,
        // getMaterialPackageIsOver returning true, and a non-empty kitGroup for the item. It then
        // shows the loading overlay, prepares the package list for this item, and opens
        // PresentView with UpdateMainItemCount and a callback that closes the overlay.
        if (getRadomNember() < ParameterData.Find(ParameterEnum.SELECTIVE_KIT_MATERIAL_TRIGGER_CHANCE))
        {
            if (dataModule.packageSystemService.BuyMaterialCount < ParameterData.Find(ParameterEnum.SELECTIVE_KIT_MATERIAL_BUY_LIMIT))
            {

                if (dataModule.packageSystemService.getMaterialPackageIsOver())
                {
                    if (dataModule.LoadSourceData<ItemData>().FirstOrDefault(x => x.id == itemData_.id).kitGroup.Length != 0)
                    {
                        LoadingAnimation.Open(LoadingAnimationType.NoMask);
                        dataModule.packageSystemService.setMaterialGoodsPackageList(itemData_.id);

                        PresentView.OpenByResources(PackageSystemEnum.ePackageSystemType.Material_TypePackage_Type, UpdateMainItemCount,
                            () =>
                            {
                                LoadingAnimation.Close();
                            });
                    }
                }
            }
        }


    }

    /// <summary>
    /// Skipped when the window's object is inactive, so a window already closed before the package
    /// view returns keeps its label untouched.
    /// </summary>
    void UpdateMainItemCount()
    {

        if (gameObject.activeSelf)
        {
            mainItemCount.text = TeldatiaModuleManager.dataModule.bagService.FindByItemId(itemData.id).amount.ToString();
        }

    }

    /// <summary>
    /// Exits without building rows if the main list references are unassigned, or if no source data
    /// is loaded; in that second case it only enables the close button.
    /// </summary>
    private IEnumerator LoadUI()
    {
        if (mainListItem == null || mainScrollView == null || mainGrid == null)
        {
            yield break;
        }

        if (itemSourceDataList.Count == 0)
        {
            closeButton.enabled = true;
            yield break;
        }

        // Sources for this item only; when there are none, the unable-to-index hint replaces the
        // grid and building stops.
        List<ItemSourceData> itemIndex = itemSourceDataList.Where(x => x.itemId.id == itemData.id).ToList();
        UnableToIndex.SetActive(itemIndex.Count == 0);
        mainGrid.gameObject.SetActive(itemIndex.Count != 0);

        if (itemIndex.Count == 0)
        {
            yield break;
        }

        // Missions are split by their list type, so a mission of any other type lands in neither
        // list.
        normalMission = itemIndex.Where(x => x.mission != null).Select(x => x.mission).Where(x => x.belong.type == (int)MissionListData.MissionListType.Normal).ToList();
        hardMission = itemIndex.Where(x => x.mission != null).Select(x => x.mission).Where(x => x.belong.type == (int)MissionListData.MissionListType.Difficult).ToList();

        List<ItemSourceData> systemIndex = itemIndex.Where(x => x.system != null).ToList();

        List<ItemSourceData> mainIndex = new List<ItemSourceData>();

        if (normalMission.Count > 0)
        {
            // A synthetic row with id -1 and system key 998 stands for all normal missions (999
            // for hard), so SingleItemSource receives it like any system source.
            var normal = new ItemSourceData()
            {
                id = -1,
                itemId = null,
                mission = null,
                system = new SystemIdData()
                {
                    key = 998,
                    enumName = "NORMAL_MISSION",
                    value = -1,
                    lvThreshold = -1,
                    progressThreshold = -1,
                    systemName = TeldatiaModuleManager.dataModule.GetGameText("NORMAL_MISSION"),
                }
            };
            mainIndex.Add(normal);
        }


        if (hardMission.Count > 0)
        {
            var hard = new ItemSourceData()
            {
                id = -1,
                itemId = null,
                mission = null,
                system = new SystemIdData()
                {
                    key = 999,
                    enumName = "HARD_MISSION",
                    value = -1,
                    lvThreshold = -1,
                    progressThreshold = -1,
                    systemName = TeldatiaModuleManager.dataModule.GetGameText("HARD_MISSION"),
                }
            };

            mainIndex.Add(hard);
        }

        // The resulting order is the normal row, then the hard row, then system sources in data
        // order. For example, 3 normal missions, 0 hard missions and 2 systems give 3 rows.
        mainIndex.AddRange(systemIndex);

        TeldatiaDebug.Log(itemData.name + "->" + mainIndex.Count);

        // Existing children are reused. Surplus children are destroyed from the end, and missing
        // ones are cloned from mainListItem with their index replacing "(Clone)" in the name. For
        // example, 5 children and 3 rows destroys the children at indices 4 and 3.
        int nowCount = mainGrid.gameObject.transform.childCount;
        if (nowCount > mainIndex.Count)
        {
            for (int i = nowCount; i > mainIndex.Count; --i)
            {
                Transform more = mainGrid.gameObject.transform.GetChild(i - 1);
                NGUITools.Destroy(more.gameObject);
            }
        }
        else if (mainIndex.Count > nowCount)
        {
            for (int i = nowCount; i < mainIndex.Count; ++i)
            {
                var add = NGUITools.AddChild(mainGrid.gameObject, mainListItem);
                add.name = add.name.Replace("(Clone)", i.ToString());
                add.SetActive(true);
            }
        }

        if (mainIndex.Count != 0)
        {
            for (int i = 0; i < mainIndex.Count; i++)
            {
                var child = mainGrid.gameObject.transform.GetChild(i);
                // Adds SingleItemSource when the template lacks one, then fills each row in
                // mainIndex order.
                var saveData = child.GetComponent<SingleItemSource>();
                if (saveData == null)
                {
                    saveData = child.gameObject.AddComponent<SingleItemSource>();
                }

                saveData.SetContent(mainIndex[i]);
            }

            mainGrid.Reposition();
            mainScrollView.ResetPosition();

        }

    }

    /// <summary>
    /// Sets the title, fills the mission grid, then waits for the open animation to finish.
    /// </summary>
    public IEnumerator NormalList()
    {
        missionTitle.text = TeldatiaModuleManager.dataModule.GetGameText("NORMAL_MISSION");
        yield return StartCoroutine(ShowMissionList(normalMission));
        yield return StartCoroutine(ShowListAnimation(true));
        yield return null;
    }

    public IEnumerator HardList()
    {
        missionTitle.text = TeldatiaModuleManager.dataModule.GetGameText("HARD_MISSION");
        yield return StartCoroutine(ShowMissionList(hardMission));
        yield return StartCoroutine(ShowListAnimation(true));
        yield return null;
    }

    private IEnumerator ShowMissionList(List<MissionData> dataList)
    {
        if (missionScrollView == null || missionGrid == null || missionListItem == null)
        {
            yield return null;
        }

        // Uses the same reuse scheme as the main grid. Unity's Destroy is deferred to the end of
        // the frame, so trimmed children still count toward childCount in the check below.
        int nowCount = missionGrid.gameObject.transform.childCount;
        if (nowCount > dataList.Count)
        {
            for (int i = nowCount; i > dataList.Count; --i)
            {
                Transform more = missionGrid.gameObject.transform.GetChild(i - 1);
                Destroy(more.gameObject);
            }
        }
        else if (dataList.Count > nowCount)
        {
            for (int i = nowCount; i < dataList.Count; ++i)
            {
                var add = NGUITools.AddChild(missionGrid.gameObject, missionListItem);
                add.name = add.name.Replace("(Clone)", i.ToString());
                add.SetActive(true);
            }
        }

        if (dataList.Count != missionGrid.gameObject.transform.childCount)
        {
            TeldatiaDebug.Log("UpdateTypeItem Count Error....list" + dataList.Count + "childCount" + missionGrid.gameObject.transform.childCount);
        }

        for (int i = 0; i < dataList.Count; i++)
        {
            var child = missionGrid.gameObject.transform.GetChild(i);
            var saveData = child.GetComponent<MissionListItem>();
            if (saveData == null)
            {
                saveData = child.gameObject.AddComponent<MissionListItem>();
            }

            saveData.ShowMission(dataList[i]);
        }

        missionGrid.Reposition();
        missionScrollView.ResetPosition();

    }

    /// <summary>
    /// With true, it shows the mask and plays both open animations, then waits 0.5 seconds. With
    /// false, it plays the close animations and hides the mask only after the wait, so the mask
    /// stays up while the list slides out. missionListType changes at the start, before any
    /// animation plays.
    /// </summary>
    public IEnumerator ShowListAnimation(bool type)
    {
        missionListType = type;


        if (type)
        {
            mainMask.gameObject.SetActive(type);
            mainAnimator.Play("mainListOpen");
            missionAnimator.Play("missionListOpen");
            yield return new WaitForSeconds(0.5f);
        }
        else
        {
            mainAnimator.Play("mainListClose");
            missionAnimator.Play("missionListClose");
            yield return new WaitForSeconds(0.5f);
            mainMask.gameObject.SetActive(type);
        }
        yield return null;
    }
    /// <summary>
    /// Resets the header and destroys every tracked source UI at once with DestroyImmediate.
    /// </summary>
    private void ClearContent()
    {
        mainItemIcon.mainTexture = null;
        mainItemName.text = string.Empty;
        itemData = null;
        for (int i = 0; i < itemSourceUIs.Count; i++)
        {
            DestroyImmediate(itemSourceUIs[i].gameObject);
        }
        itemSourceUIs.Clear();
    }


    /// <summary>
    /// Runs in order: clear the content, run the caller's close callback, then OnClose.
    /// </summary>
    private void OnCloseButtonClickedToDo()
    {
        if (missionListType)
        {
            return;
        }
        ClearContent();
        if (CloseButtonAction != null)
        {
            CloseButtonAction();
        }
        OnClose();

    }

    public void OnMissionClose()
    {
        StartCoroutine(ShowListAnimation(false));
    }

    /// <summary>
    /// Clearing inst makes the next OpenByResources create a fresh window through GetFrontView.
    /// </summary>
    public override void OnDestroy()
    {
        base.OnDestroy();
        inst = null;
    }
}

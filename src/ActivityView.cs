/*
 * Drives the activity panel. Opening it makes sure an ActivityManager exists, adding one to this
 * GameObject if needed, and requests the activity list. The manager's response runs
 * UpdateShowList. That coroutine either shows a "no activity" tip or builds the icon atlas once,
 * picks the selected activity, fills the title and text, refreshes or rebuilds the left list, and
 * resizes the right detail grid. It can then scroll that grid to the first finished step.
 * mainActivity, the Create flag and needRefreshTime are shared between these steps.
 * SetupRefreshTime keeps the earliest refresh time and a coroutine reruns UpdateShowList when that
 * time arrives.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using Packet;

public class ActivityView : MonoBehaviour {
    /// <summary>
    /// Set in Initialize, not Awake, so it is null until the panel has been opened. ActivityManager
    /// uses it to start UpdateShowList when its delegate is unset.
    /// </summary>
    public static ActivityView Instance { get; private set; }
    [HideInInspector]
    public ActivityManager activityManager;

    private List<ActivityItem> activityItemList = new List<ActivityItem>();
    private List<ActivityAchievementDetail> activityDetail;
    /// <summary>
    /// The activity shown on the right. Initialize sets it to null so that UpdateShowList selects
    /// the first entry of the player list.
    /// </summary>
    public PlayerActivityAchievementData mainActivity = new PlayerActivityAchievementData();
    public PlayerActivityAchievementData MainActivity {
        get {
            return mainActivity;
        }
    }

    [Tooltip("左側列表的Grid")]
    public UIGrid activityLeftGrid;
    [Tooltip("活動列表的物件")]
    public GameObject activityPrefab;
    [Tooltip("細節列表的ScrollView")]
    public UIScrollView activityDetailScrollView;
    [Tooltip("細節列表的Grid")]
    public UIGrid activityDetailLeftGrid;
    [Tooltip("細節列表的物件")]
    public GameObject activityDetailPrefab;
    [Tooltip("活動的標題")]
    public UILabel activityTitle;
    [Tooltip("活動的內容")]
    public UILabel activityContents;
    [Tooltip("活動內容ScrollView")]
    public UIScrollView activityContentsScrollView;
    [Tooltip("無活動提示物件")]
    [SerializeField]
    private GameObject nullActivityTip;
    [Tooltip("活動上層控制顯示用")]
    public GameObject hasActivity;
    /// <summary>
    /// Set once the left list has been built. Together with an equal item count, it lets
    /// UpdateShowList refresh the existing items instead of rebuilding them.
    /// </summary>
    private bool activityLeftScroll;
    /// <summary>
    /// Becomes true in CreateAtlas's callback; Initialize resets it, so the atlas is built once per
    /// opening.
    /// </summary>
    private bool Create;

    private DynamicBatchingTexture ActivityDynamicTexture;
    [HideInInspector]
    public DateTime needRefreshTime = DateTime.MaxValue;

    /// <summary>
    /// Index of the detail row the scroll view is moved to; 0 when no step is in the Finished
    /// state.
    /// </summary>
    private int anchorObjectNo;

    private void OnDestroy() {
        Instance = null;
        StopCoroutine(CountingRefreshTime());
    }

    public void OpenActivitySystem() {
        gameObject.SetActive(true);
        // Runs on ViewManager's MonoBehaviour, so the coroutine is not tied to this object's
        // active state.
        ViewManager.Inst.StartCoroutine(Initialize());
        //存入當前view
        ViewManager.ChangeCurrentParameter(new List<object>() { ActivityMixEntrance.ActivityMixEntranceEnum.activityView, 0 });
    }

    public void CloseActivitySystem() {
        // Recomputes the activity hint before hiding, so claims made while the panel was open are
        // counted.
        activityManager.CheckActivityHint();
        gameObject.SetActive(false);
    }

    private IEnumerator Initialize() {
        Instance = this;
        ActivityDynamicTexture = new DynamicBatchingTexture();
        Create = false;
        // Used when no manager was assigned in the Inspector.
        if (activityManager == null) {
            activityManager = gameObject.AddComponent<ActivityManager>();
        }
        mainActivity = null;
        SendAskActivityPacket();      
        yield return null;
    }

    /// <summary>
    /// 發送團活動資料
    /// </summary>
    public void SendAskActivityPacket() {
        LoadingAnimation.Open(LoadingAnimationType.NoMask);
        // The stored serial id is sent so the server can tell which activity data is already
        // cached locally.
        activityManager.SendAskActivityListPacket(TeldatiaModuleManager.playerPrefsModule.GetInt("LocalSerialId"));
        TeldatiaDebug.Log("LocalID=" + TeldatiaModuleManager.playerPrefsModule.GetInt("LocalSerialId"));
    }

    public IEnumerator UpdateShowList() {
        // Empty state. It returns before the atlas, the left list or the details are built, so it
        // has to close the loading animation itself.
        if (activityManager.PlayerActivityList.Count <= 0 || activityManager.ActivityDataList.Count <= 0) {
            hasActivity.SetActive(false);
            //沒有活動
            TeldatiaDebug.Log("目前沒有活動喔!!");
            //---動態讀取---  
            ViewManager.Inst.StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset("Notactivity", delegate (GameObject prefab) {
                // The tip prefab is instantiated only the first time; later empty results just
                // reactivate it.
                if (nullActivityTip.transform.childCount == 0) {
                    GameObject tip = UnityEngine.Object.Instantiate(prefab);
                    tip.transform.parent = nullActivityTip.transform;
                    tip.transform.localScale = Vector3.one;
                }
                nullActivityTip.SetActive(true);
            }));
            LoadingAnimation.Close();
            yield break;
        }
        else {
            hasActivity.SetActive(true);
            nullActivityTip.SetActive(false);
        }

        // Waits for the atlas so that items created below can resolve their icons through SetIcon.
        if (!Create)
            yield return StartCoroutine(CreateAtlas());

        if (mainActivity == null) {
            mainActivity = activityManager.PlayerActivityList.First();
        }

        mainActivity.detail.Sort((x, y) => { return x.id.CompareTo(y.id); });
        // Title and text come from the definition whose id matches the selected player entry.
        activityTitle.text = activityManager.ActivityDataList.Where(x => x.id == mainActivity.id).FirstOrDefault().title;
        activityContents.text = activityManager.ActivityDataList.Where(x => x.id == mainActivity.id).FirstOrDefault().context;

        //讓它跑一次
        if (activityLeftScroll && activityItemList.Count == activityManager.PlayerActivityList.Count) {
            foreach (var _activityItem in activityItemList) {
                _activityItem.UpdateShow();
            }
        }
        else {
            foreach (var _activityItem in activityItemList) {
                NGUITools.Destroy(_activityItem.gameObject);
            }
            activityItemList.Clear();
            CreateActivityLeftScrollItem();
            activityLeftScroll = true;
        }


        // The right list is driven by the definition's steps ordered by detailOrder, not by the
        // player's steps, which are sorted by id above.
        activityDetail = activityManager.ActivityDataList.Where(x => x.id == mainActivity.id).FirstOrDefault().detail;
        activityDetail.Sort((x, y) => { return x.detailOrder.CompareTo(y.detailOrder); });
        CreateActivityRightScrollItem();

        LoadingAnimation.Close();
    }

    private void CreateActivityLeftScrollItem() {
        if (activityManager.PlayerActivityList.Count == 0) {
            return;
        }
        needRefreshTime = DateTime.MaxValue;
        for (int i = 0; i < activityManager.PlayerActivityList.Count; i++) {
            var scrollobj = NGUITools.AddChild(activityLeftGrid.gameObject, activityPrefab.gameObject);
            // A clone named "X(Clone)" at index 2 becomes "X2".
            scrollobj.name = scrollobj.name.Replace("(Clone)", i.ToString());
            scrollobj.SetActive(true);
            var activityItem = scrollobj.GetComponent<ActivityItem>();
            activityItem.view = this;
            activityItem.Show(activityManager.PlayerActivityList[i]);
            //-----按鈕事件Delegate-----  
            EventDelegate delegateParameter = new EventDelegate(this, "OnActivityClick");//設定點擊事件
            delegateParameter.parameters[0] = new EventDelegate.Parameter(activityItem, "SelectActivity");
            EventDelegate.Set(activityItem.GetComponent<UIButton>().onClick, delegateParameter);
            activityItemList.Add(activityItem);
        }
        // Reposition lays out the newly added children in the grid.
        activityLeftGrid.Reposition();
    }

    /// <summary>
    /// Reuses the grid's existing rows, adding or removing children until their number equals the
    /// step count, then shows one step per row.
    /// </summary>
    private void CreateActivityRightScrollItem() {
        if (activityDetail == null) {
            return;
        }
        var childCount = activityDetailLeftGrid.gameObject.transform.childCount;

        // E.g. five rows and three steps destroy the children at indices 4 and 3.
        if (childCount > activityDetail.Count) {
            for (var i = childCount; i > activityDetail.Count; i--) {
                Transform child = activityDetailLeftGrid.gameObject.transform.GetChild(i - 1);
                NGUITools.Destroy(child.gameObject);
            }
        }
        else if (activityDetail.Count > childCount) {
            for (int i = childCount; i < activityDetail.Count; i++) {
                GameObject scrollobj = NGUITools.AddChild(activityDetailLeftGrid.gameObject, activityDetailPrefab);
                scrollobj.name = scrollobj.name.Replace("(Clone)", i.ToString());
                scrollobj.SetActive(true);
            }
        }
        // Logged when the row count still differs from the step count after the adjustment.
        if (activityDetail.Count != activityDetailLeftGrid.gameObject.transform.childCount) {
            Debug.LogError("UpdateTypeItem Count Error....");
        }
        activityDetailLeftGrid.Reposition();



        // The anchor is the player's first step whose type equals ActivityDetailType.Finished. If
        // there is none, FirstOrDefault gives null and the anchor row is 0.
        PlayerActivityAchievementDetail anchorActivityDetail = new PlayerActivityAchievementDetail();
        if (activityManager.PlayerActivityList.First(x => x.id == MainActivity.id).detail != null) {
            anchorActivityDetail = activityManager.PlayerActivityList.FirstOrDefault(x => x.id == MainActivity.id).detail.FirstOrDefault(x => { return x.type == (int)ActivityDetailType.Finished; });
        }
        

        for (int i = 0; i < activityDetail.Count; i++) {
            Transform childObject = activityDetailLeftGrid.gameObject.transform.GetChild(i);
            var item = childObject.GetComponent<ActivityDetailItem>();
            item.Show(activityDetail[i]);

            if (anchorActivityDetail != null) {
                if (anchorActivityDetail.id == activityDetail[i].id) {
                    anchorObjectNo = i;
                }
            }
            else {
                anchorObjectNo = 0;
            }
        }
        // The detail list is scrolled to the anchor only once tutorial progress is more than one
        // step past activityProgress.
        if (TeldatiaModuleManager.dataModule.tutorialService.progress > TutorialManager.Inst.activityProgress + 1) {
            SetDetailScrollView();
        }
        activityContentsScrollView.ResetPosition();
    }

    /// <summary>
    /// Moves the detail scroll view so the anchor row is in view, using 240 units per row.
    /// </summary>
    private void SetDetailScrollView() {
        UIPanel panel = activityDetailScrollView.panel;
        if (panel == null) {
            return;
        }
        UIScrollView scrollView = activityDetailScrollView;
        if (scrollView == null) {
            return;
        }
        UIProgressBar scrollBar = scrollView.movement == UIScrollView.Movement.Vertical ? scrollView.verticalScrollBar : scrollView.horizontalScrollBar;
        if (scrollBar == null) {
            // When the scroll view has no bar, one is added to this object for its movement
            // direction.
            scrollBar = gameObject.AddComponent<UIProgressBar>();
            if (scrollView.movement == UIScrollView.Movement.Vertical) {
                scrollView.verticalScrollBar = scrollBar;
                scrollBar.fillDirection = UIProgressBar.FillDirection.TopToBottom;
            }
            else {
                scrollView.horizontalScrollBar = scrollBar;
                scrollBar.fillDirection = UIProgressBar.FillDirection.LeftToRight;
            }
        }
        scrollBar.value = anchorObjectNo / activityDetailLeftGrid.gameObject.transform.childCount;
        // E.g. anchor row 2 moves the view to y 480 and sets the clip offset to -480, keeping the
        // panel's clip area aligned with the content.
        scrollView.transform.localPosition = new Vector3(scrollView.transform.localPosition.x, anchorObjectNo * 240, scrollView.transform.localPosition.z);
        panel.clipOffset = new Vector2(0, -(anchorObjectNo * 240));
    }

    public void ActivityClick(ActivityItem scrollItem) {
        mainActivity = scrollItem.SelectActivity;
        StartCoroutine(UpdateShowList());
    }

    /// <summary>
    /// The target of the by-name click binding made in CreateActivityLeftScrollItem.
    /// </summary>
    public void OnActivityClick(PlayerActivityAchievementData achievementData) {
        mainActivity = achievementData;
        StartCoroutine(UpdateShowList());
    }

    public void OnHomeClick() {
        TeldatiaModuleManager.guiModule.ChangeViewToHomepage();
    }

    /// <summary>
    /// Gathers the sprite name of every reward item in every activity's steps; entries without item
    /// data are logged and skipped. The local list shadows the field of the same name.
    /// </summary>
    private IEnumerator CreateAtlas() {
        List<string> activityItemList = new List<string>();
        foreach (var _x in activityManager.ActivityDataList) {
            foreach (var _y in _x.detail) {
                foreach (var _z in _y.items) {
                    if (_z.item == null) {
                        Debug.LogError("獎勵沒有資料喔");
                        continue;
                    }
                    activityItemList.Add(_z.item.spriteName);
                }
            }
        }
        // ImgIcon_000 is always included because SetIcon falls back to it.
        activityItemList.Add("ImgIcon_000"); //添加兩次 個小心是否會出錯 保留預設的圖片

        yield return StartCoroutine(TeldatiaModuleManager.guiModule.CreateDynamicBatchingTexture(activityItemList.ToArray(), delegate (DynamicBatchingTexture tex) {
            ActivityDynamicTexture = tex;
            Create = true;
        }));
    }

    /// <summary>
    /// Uses the default icon when the name is not in the atlas.
    /// </summary>
    public void SetIcon(string textureName, UITexture textueObj) {
        if (ActivityDynamicTexture.spriteTextureDictionary.ContainsKey(textureName))
            TeldatiaModuleManager.guiModule.SetDynamicBatchingTexture(ActivityDynamicTexture, textureName, textueObj);
        else
            TeldatiaModuleManager.guiModule.SetDynamicBatchingTexture(ActivityDynamicTexture, "ImgIcon_000", textueObj);
    }

    /// <summary>
    /// Only a time earlier than the pending one is accepted, and the timer is restarted for it.
    /// </summary>
    public void SetupRefreshTime(DateTime time_) {
        if (DateTime.Compare(needRefreshTime, time_) > 0) {
            needRefreshTime = time_;
            StopCoroutine(CountingRefreshTime());
            StartCoroutine(CountingRefreshTime());
        }
    }

    /// <summary>
    /// Waits whole seconds, then clears needRefreshTime and reruns UpdateShowList; e.g. 90.7
    /// seconds left waits 90. Does nothing if the time has already passed.
    /// </summary>
    private IEnumerator CountingRefreshTime() {
        var timeModule = TeldatiaModuleManager.timeModule;
        if (DateTime.Compare(needRefreshTime, timeModule.Now) > 0) {
            TeldatiaDebug.Log("Refresh UI Timer is " + needRefreshTime.ToString());
            yield return new WaitForSeconds((int)(needRefreshTime - timeModule.Now).TotalSeconds);
            needRefreshTime = DateTime.MaxValue;
            StartCoroutine(UpdateShowList());
        }
    }
}

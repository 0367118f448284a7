/*
 * Lists league event log entries in a scrolling table and fetches more as the user reaches the
 * end. Awake wires the close button and requests the first batch with count 0; later requests use
 * -1. Replies land in OnNextLogListReture. The first builds every row through setLeagueEventInfo;
 * later ones add only logs not already held and set isAll once a reply adds nothing. Update
 * requests the next batch when the last created row becomes visible, blocked while rows are being
 * laid out, a request is pending or isAll is set. DelayRefreshEventPosition spreads the relayout
 * over several frames.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Packet;
using UnityEngine;

/// <summary>
/// 聯盟事件紀錄
/// </summary>
public class LeagueEventView : MonoBehaviour
{
    /// <summary>
    /// 關閉覆蓋
    /// </summary>
    [SerializeField]
    private UIButton BtnCloseGameObject;

    /// <summary>
    /// 副標題
    /// </summary>
    [SerializeField]
    private UILabel TitleText;

    /// <summary>
    /// Row template that CreateEventObject and the empty-list placeholder are copied from.
    /// </summary>
    [SerializeField]
    private GameObject scrollViewInfo;
    /// <summary>
    /// 訊息瀏覽窗
    /// </summary>
    [SerializeField]
    private UIScrollView Event_scrollView;
    /// <summary>
    /// 訊息瀏覽窗內的Table
    /// </summary>
    [SerializeField]
    private UITable Event_Table;

    /// <summary>
    /// 已讀取資料
    /// </summary>
    private List<LeagueEventLog> eventList = new List<LeagueEventLog>();

    /// <summary>
    /// True from sending a request until its reply is handled.
    /// </summary>
    private bool isSearching = false;
    /// <summary>
    /// True while the first rows are built, until DelayRefreshEventPosition finishes.
    /// </summary>
    private bool isCreating = false;
    /// <summary>
    /// Set once a reply brings no unseen log; Update then never requests again.
    /// </summary>
    private bool isAll = false;

    /// <summary>
    /// Most recently created row, which Update watches for visibility to trigger the next request.
    /// </summary>
    private GameObject theLastObject = null;

    void Awake()
    {
        SetupButtonEvent();
        AutoGetNextLogList(0);
    }

    private void setLeagueEventInfo()
    {
        isCreating = true;
        DataModule _dataModule = TeldatiaModuleManager.dataModule;
        eventList.AddRange(_dataModule.leagueService.GetEventLogToShow);
        if (eventList.Count == 0)
        {
            // With no logs, a single placeholder row with the NOT_LEAGUE_EVENT text and no time is
            // shown. theLastObject stays null, so Update requests nothing further.
            LeagueScrollInfo info = CreateUtils.CreateByPrefab<LeagueScrollInfo>(scrollViewInfo, Event_Table.transform, true);
            info.setUpdateData(string.Empty, _dataModule.GetGameText("NOT_LEAGUE_EVENT"));
        }
        else
        {
            for (int i = 0; i < eventList.Count; i++)
            {
                CreateEventObject(eventList[i]);
            }
        }
        this.StartCoroutine(DelayRefreshEventPosition());
        // Marks the logs as seen and refreshes LeagueView only after the rows exist.
        TeldatiaModuleManager.dataModule.leagueService.HasNewEventLog = false;
        LeagueView.Inst.UpdateData();
    }

    private GameObject CreateEventObject(LeagueEventLog eventLog)
    {
        LeagueScrollInfo info = CreateUtils.CreateByPrefab<LeagueScrollInfo>(scrollViewInfo, Event_Table.transform, true);
        // Larger times give smaller numbers, so sorting by name puts newer entries first: time 200
        // yields ...775607, time 100 yields ...775707.
        info.name = string.Format("{0}_{1}", long.MaxValue - eventLog.time, scrollViewInfo.name);

        DateTime time = TeldatiaModuleManager.timeModule.ConvertToLocalTime(eventLog.time);
        info.setUpdateData(time.ToString("yyyy/MM/dd HH:mm"), eventLog.content);

        // Each new row replaces the watched object, so paging follows the latest created row.
        theLastObject = info.gameObject;

        info.gameObject.SetActive(true);
        return info.gameObject;
    }

    public void Update()
    {
        if (isCreating)
        {
            return;
        }

        if (isAll)
        {
            return;
        }
        
        if (!isSearching)
        {
            // Checks whether the last created row's widget lies within the scroll view's panel.
            UIPanel panel = Event_scrollView.GetComponent<UIPanel>();
			if (theLastObject != null && 
                panel.IsVisible(theLastObject.GetComponent<UIWidget>()))
            {
                AutoGetNextLogList();
            }
        }

    }

    public void OnNextLogListReture(int errorCode)
    {
        DataModule _dataModule = TeldatiaModuleManager.dataModule;
        if (errorCode == 0)
        {
            bool _isAddList = false;
            List<LeagueEventLog> checkList = _dataModule.leagueService.GetEventLogToShow;

            // Nothing held yet means this reply is handled as the initial build; isSearching is
            // reset before the early return.
            if (eventList.Count <= 0)
            {
                setLeagueEventInfo();
                isSearching = false;
                return;
            }

            foreach(var log in checkList)
            {
                // A log counts as already shown when both its time and content match a held entry.
                var findResult = eventList.FirstOrDefault(x => x.time == log.time && x.content == log.content);

                if (findResult == null)
                {
                    CreateEventObject(log);

                    eventList.Add(log);
                    _isAddList = true;
                }
            }

            if (_isAddList)
            {
                // Passing false keeps the current scroll position while appended rows are laid
                // out.
                this.StartCoroutine(DelayRefreshEventPosition(false));
            }
            else
            {
                // A reply with no unseen logs is taken as the end of the list.
                isAll = true;
            }
        }
        else
        {
            NewMessageWindow.ErrorCode(_dataModule.GetGameText("ERROR_MESSAGE_TITLE"), errorCode);
        }
        // Cleared on error too, so the next time the last row is visible another request is sent.
        isSearching = false;
    }

    private IEnumerator DelayRefreshEventPosition(bool isResetPosition = true)
    {
        // Each frame wait lets newly created widgets update before labels are processed, the table
        // is repositioned and the scroll view is reset.
        yield return null;
        UILabel[] eventLabels = this.scrollViewInfo.transform.GetComponentsInChildren<UILabel>();
        for (int i = 0; i < eventLabels.Length; i++)
        {
            eventLabels[i].ProcessText();
        }
        yield return null;
        Event_Table.Reposition();
        yield return null;
        if (isResetPosition)
        {
            Event_scrollView.ResetPosition();
        }
        // Hides the template and clears isCreating, which lets Update resume paging.
        this.scrollViewInfo.SetActive(false);
        isCreating = false;
    }

    /// <summary>
    /// Awake passes 0 for the first request; paging from Update uses the default -1.
    /// </summary>
    private void AutoGetNextLogList(int count = -1)
    {
        isSearching = true;
        TeldatiaModuleManager.dataModule.leagueService.GetEventList(count, OnNextLogListReture);
    }

    #region 自動生成物件區域

    [ContextMenu("設定按鈕事件")]
    public void SetupButtonEvent()
    {
        Action<UIButton, EventDelegate.Callback> setEvent = (btn, clickEvent) =>
        {
            if (btn == null) return;
            btn.onClick.Clear();
            EventDelegate.Add(btn.onClick, clickEvent);
        };

        setEvent(this.BtnCloseGameObject, this.OnBtnCloseClick);
    }
    #endregion

    #region Button事件
    public void OnBtnCloseClick()
    {
        // Restores LeagueView's particles before this overlay hides.
        LeagueView.Inst.UpdateParticleState(true);
        this.gameObject.SetActive(false);
    }
    #endregion

    public void OnEnable()
    {
        // On re-enable the list scrolls back to its start only when rows have been loaded.
        if (eventList.Count > 0)
        {
            Event_scrollView.ResetPosition();
        }
    }
}

/*
 * Shows a scrollable list of leagues to join and loads it page by page from the league service: a
 * default list on start, or search results after the search button. Update watches the loop scroll
 * view and, once the first visible row nears the end of the loaded data, asks for the next page
 * with the loaded count as the offset. isSearching and isDefaulting each let one paging mode fire,
 * and are cleared before a request and set again on reply, so only one page request is pending at
 * a time. Replies are merged by league id. noMoreLeagues, isAllList and listRequestVersion end
 * paging or discard stale default-list replies.
 */
using Packet;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LeagueJoinWindow : MonoBehaviour
{
    [Tooltip("關閉按鈕")]
    public UIButton BtnClose;

    [Tooltip("搜尋按鈕")]
    public UIButton BtnSearch;

    [Tooltip("輸入框")]
    public UIInput SearchInput;

    [Tooltip("列表用Grid")]
    public UIGrid ListGrid;

    [Tooltip("列表內項目")]
    public GameObject DefaultObj;

    [Tooltip("空白列表顯示文字")]
    public UILabel DefaultMessage;

    [Tooltip("畫面顯示數量")]
    public int ShowCount = 3;

    [Tooltip("循環列表")]
    public LoopScrollView loopScrollView;

    [Tooltip("未加入聯盟時的提示訊息")]
    public GameObject leagueYetWindow;

    public static LeagueJoinWindow Inst;

    /// <summary>
    /// Set only after a search reply arrives, and cleared again before each page request, so Update
    /// cannot send the same request on every frame.
    /// </summary>
    private bool isSearching;

    /// <summary>
    /// Default-list counterpart of isSearching; stays false after isAllList is set, which ends
    /// default paging.
    /// </summary>
    private bool isDefaulting;

    /// <summary>
    /// Blocks all paging in Update once a page comes back empty; a successful search with results
    /// clears it again.
    /// </summary>
    private bool noMoreLeagues;

    private int index;

    /// <summary>
    /// Loaded leagues whose count is used as the server offset; in default mode this excludes the
    /// already-asked leagues shown above them.
    /// </summary>
    private List<LeagueInfo> leagueList = new List<LeagueInfo>();

    /// <summary>
    /// Leagues returned as already asked, shown ahead of leagueList in default mode and skipped
    /// when later pages are merged.
    /// </summary>
    private List<LeagueInfo> askLeagueList = new List<LeagueInfo>();

    private bool isAllList;

    /// <summary>
    /// Number of rows shown after the previous default page, compared with the next page's total to
    /// detect that nothing new arrived.
    /// </summary>
    private int defaultListCount;

    /// <summary>
    /// Bumped by each new search so default-list page replies that were requested earlier are
    /// ignored.
    /// </summary>
    private int listRequestVersion;

    private void Awake()
    {
        LeagueJoinWindow.Inst = this;
    }

    public void OnDestroy()
    {
        LeagueJoinWindow.Inst = null;
    }

    private void Start()
    {
        this.GetDefaultList();
    }

    /// <summary>
    /// Paging trigger. Example: with 20 loaded leagues and ShowCount 3, the next page is requested
    /// once firstDataIndex reaches 17.
    /// </summary>
    private void Update()
    {
        if (this.noMoreLeagues)
        {
            return;
        }
        if (this.isSearching && this.loopScrollView.firstDataIndex >= this.leagueList.Count - this.ShowCount)
        {
            this.AutoSearch();
        }
        if (this.isDefaulting && this.loopScrollView.firstDataIndex >= this.leagueList.Count - this.ShowCount)
        {
            this.AutoDefualtList();
        }
    }

    /// <summary>
    /// Both paging flags are cleared so that no page request starts while the first search page is
    /// pending.
    /// </summary>
    public void OnSearchClick()
    {
        this.isSearching = false;
        this.isDefaulting = false;
        this.listRequestVersion++;
        LoadingAnimation.Open(LoadingAnimationType.NoMask);
        // Offset 0 asks for the first page; later pages use leagueList.Count in AutoSearch.
        TeldatiaModuleManager.dataModule.leagueService.GetSearchJoinList(this.SearchInput.value, 0, new Action<int, List<LeagueInfo>>(this.OnSearchReturn));
    }

    public void OnSearchReturn(int errorCode, List<LeagueInfo> infoList)
    {
        if (errorCode == 0)
        {
            // A new search replaces the list rather than adding to it, and the default list's
            // paging stays off.
            this.isDefaulting = false;
            this.leagueList.Clear();
            if (infoList.Count > 0)
            {
                this.leagueList.AddRange(infoList);
                this.loopScrollView.Show<LeagueInfo>(this.DefaultObj, this.ShowCount, this.leagueList, delegate (ScrollItem scrollItem)
                {
                }, string.Empty);
                LoadingAnimation.Close();
                this.isSearching = true;
                this.noMoreLeagues = false;
                GUIModule.SetupText(this.DefaultMessage, string.Empty);
            }
            else
            {
                // No matches: the old rows are cleared and the empty-list message is shown; paging
                // stays off because isSearching remains false.
                this.loopScrollView.ClearContent();
                LoadingAnimation.Close();
                GUIModule.SetupText(this.DefaultMessage, TeldatiaModuleManager.dataModule.GetGameText("LEAGUE_SEARCH_ERROR", new object[0]));
            }
        }
        else
        {
            // On any error the message window's callback returns to the homepage.
            NewMessageWindow.ErrorCode(TeldatiaModuleManager.dataModule.GetGameText("LEAGUE_TITLE_MESSAGE", new object[0]), errorCode, false, delegate ()
            {
                TeldatiaModuleManager.guiModule.ChangeViewToHomepage();
            }, string.Empty, false);
            LoadingAnimation.Close();
        }
    }

    private void AutoSearch()
    {
        // Cleared first so Update does not ask again while this page is pending;
        // OnAutoSearchReturn sets it back.
        this.isSearching = false;
        TeldatiaModuleManager.dataModule.leagueService.GetSearchJoinList(this.SearchInput.value, this.leagueList.Count, new Action<int, List<LeagueInfo>>(this.OnAutoSearchReturn));
    }

    private void OnAutoSearchReturn(int errorCode, List<LeagueInfo> infoList)
    {
        if (errorCode == 0)
        {
            if (infoList.Count == 0)
            {
                // An empty page ends paging for both modes until a new search succeeds.
                this.noMoreLeagues = true;
            }
            else
            {
                using (List<LeagueInfo>.Enumerator enumerator = infoList.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        LeagueInfo info = enumerator.Current;
                        // Skips leagues already loaded, so overlapping pages do not add duplicate
                        // rows.
                        if (this.leagueList.FirstOrDefault((LeagueInfo x) => x.id == info.id) == null)
                        {
                            this.leagueList.Add(info);
                        }
                    }
                }
                this.loopScrollView.UpdateData<LeagueInfo>(this.leagueList);
            }
            // Re-enables paging only on success; after an error isSearching stays false and no
            // further pages are requested.
            this.isSearching = true;
        }
        else
        {
            NewMessageWindow.ErrorCode(TeldatiaModuleManager.dataModule.GetGameText("LEAGUE_TITLE_MESSAGE", new object[0]), errorCode, false, delegate ()
            {
                TeldatiaModuleManager.guiModule.ChangeViewToHomepage();
            }, string.Empty, false);
        }
    }

    private void GetDefaultList()
    {
        this.isDefaulting = false;
        this.isSearching = false;
        LoadingAnimation.Open(LoadingAnimationType.NoMask);
        // The reply carries two lists: leagues that can be joined and leagues the player has
        // already asked to join.
        TeldatiaModuleManager.dataModule.leagueService.GetDefaultJoinList(0, new Action<int, List<LeagueInfo>, List<LeagueInfo>>(this.OnGetDefaultListReturn));
    }

    private void OnGetDefaultListReturn(int errorCode, List<LeagueInfo> infoList, List<LeagueInfo> alreadyAsks)
    {
        if (errorCode == 0)
        {
            this.askLeagueList.Clear();
            this.askLeagueList.AddRange(alreadyAsks);
            this.leagueList.Clear();
            // The window is filled if either list has entries; only when both are empty is the
            // empty-list message shown.
            if (infoList.Count > 0 || this.askLeagueList.Count > 0)
            {
                this.noMoreLeagues = false;
                this.leagueList.AddRange(infoList);
                // A fresh combined list is built with asked leagues first, so leagueList itself
                // holds only the joinable ones.
                List<LeagueInfo> shownLeagues = new List<LeagueInfo>();
                shownLeagues.AddRange(this.askLeagueList);
                shownLeagues.AddRange(this.leagueList);
                this.loopScrollView.Show<LeagueInfo>(this.DefaultObj, this.ShowCount, shownLeagues, delegate (ScrollItem scrollItem)
                {
                }, string.Empty);
                LoadingAnimation.Close();
                this.isDefaulting = true;
                GUIModule.SetupText(this.DefaultMessage, string.Empty);
            }
            else
            {
                LoadingAnimation.Close();
                GUIModule.SetupText(this.DefaultMessage, TeldatiaModuleManager.dataModule.GetGameText("LEAGUE_SEARCH_ERROR", new object[0]));
            }
        }
        else
        {
            NewMessageWindow.ErrorCode(TeldatiaModuleManager.dataModule.GetGameText("LEAGUE_TITLE_MESSAGE", new object[0]), errorCode, false, delegate ()
            {
                TeldatiaModuleManager.guiModule.ChangeViewToHomepage();
            }, string.Empty, false);
            LoadingAnimation.Close();
        }
    }

    private void AutoDefualtList()
    {
        // Cleared before the request; if isAllList is set no request is made, so default paging
        // stays off from then on.
        this.isDefaulting = false;
        if (!this.isAllList)
        {
            // Captures the version at request time; a search started before the reply increments
            // listRequestVersion and the reply is dropped.
            int version = this.listRequestVersion;
            TeldatiaModuleManager.dataModule.leagueService.GetDefaultJoinList(this.leagueList.Count, new Action<int, List<LeagueInfo>, List<LeagueInfo>>(delegate (int errorCode, List<LeagueInfo> infoList, List<LeagueInfo> alreadyAsks)
            {
                if (version == this.listRequestVersion)
                {
                    this.OnAutoDefaultListReturn(errorCode, infoList, alreadyAsks);
                }
            }));
        }
    }

    private void OnAutoDefaultListReturn(int errorCode, List<LeagueInfo> infoList, List<LeagueInfo> alreadyAsks)
    {
        // Replies arriving after the window is destroyed or hidden are ignored, which also leaves
        // isDefaulting false.
        if (LeagueJoinWindow.Inst == null || !base.gameObject.activeInHierarchy)
        {
            return;
        }
        if (errorCode == 0)
        {
            // Ends paging only when the page is empty and there are no asked leagues either.
            if (infoList.Count == 0 && this.askLeagueList.Count == 0)
            {
                this.noMoreLeagues = true;
            }
            else
            {
                using (List<LeagueInfo>.Enumerator enumerator = infoList.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        LeagueInfo league = enumerator.Current;
                        // A league is added only if it is neither an already-asked league nor
                        // already loaded.
                        if (this.askLeagueList.FirstOrDefault((LeagueInfo x) => x.id == league.id) == null)
                        {
                            if (this.leagueList.FirstOrDefault((LeagueInfo x) => x.id == league.id) == null)
                            {
                                this.leagueList.Add(league);
                            }
                        }
                    }
                }
                List<LeagueInfo> shownLeagues = new List<LeagueInfo>();
                shownLeagues.AddRange(this.askLeagueList);
                shownLeagues.AddRange(this.leagueList);
                // An unchanged row total means the page added nothing new. Example: 10 rows after
                // one page and still 10 after the next sets isAllList, which stops further
                // requests.
                if (this.defaultListCount == shownLeagues.Count)
                {
                    this.isAllList = true;
                }
                else
                {
                    this.defaultListCount = shownLeagues.Count;
                }
                if (LeagueJoinWindow.Inst != null && base.gameObject.activeInHierarchy && this.loopScrollView != null)
                {
                    this.loopScrollView.UpdateData<LeagueInfo>(shownLeagues);
                }
            }
            this.isDefaulting = true;
        }
        else
        {
            NewMessageWindow.ErrorCode(TeldatiaModuleManager.dataModule.GetGameText("LEAGUE_TITLE_MESSAGE", new object[0]), errorCode, false, delegate ()
            {
                TeldatiaModuleManager.guiModule.ChangeViewToHomepage();
            }, string.Empty, false);
        }
    }

    public void OnCloseClick()
    {
        // Closing shows the not-yet-in-a-league window in place of this one.
        this.leagueYetWindow.SetActive(true);
        base.gameObject.SetActive(false);
    }

    /// <summary>
    /// Editor helper that finds child objects by name, wires button clicks and fills the serialized
    /// fields.
    /// </summary>
    [ContextMenu("建立連結")]
    public void SetupInspector()
    {
        // Replaces any existing click handlers with a single one; a missing button is logged and
        // left unwired.
        Action<UIButton, EventDelegate.Callback> action = delegate (UIButton btn, EventDelegate.Callback clickEvent)
        {
            if (btn == null)
            {
                TeldatiaDebug.LogError("Button miss ");
                return;
            }
            btn.onClick.Clear();
            EventDelegate.Add(btn.onClick, clickEvent);
        };
        this.BtnSearch = base.transform.FindChild("BtnSearch").gameObject.GetComponent<UIButton>();
        this.BtnClose = base.transform.FindChild("BtnClose").gameObject.GetComponent<UIButton>();
        action(this.BtnClose, new EventDelegate.Callback(this.OnCloseClick));
        action(this.BtnSearch, new EventDelegate.Callback(this.OnSearchClick));
        this.SearchInput = base.transform.FindChild("NameFrameImg").gameObject.GetComponent<UIInput>();
        this.ListGrid = base.transform.FindChild("Scroll View").FindChild("UIGrid").gameObject.GetComponent<UIGrid>();
        this.DefaultObj = base.transform.FindChild("List").gameObject;
        // The list item template needs both a LeagueInfoScrollItem and a ScrollItem; either is
        // added if it is missing.
        LeagueInfoScrollItem allianceScrollItem = this.DefaultObj.gameObject.GetComponent<LeagueInfoScrollItem>();
        if (allianceScrollItem == null)
        {
            allianceScrollItem = this.DefaultObj.gameObject.AddComponent<LeagueInfoScrollItem>();
        }
        allianceScrollItem.SetupInspector();
        if (allianceScrollItem.gameObject.GetComponent<ScrollItem>() == null)
        {
            allianceScrollItem.gameObject.AddComponent<ScrollItem>();
        }
        this.DefaultMessage = base.transform.FindChild("Text").gameObject.GetComponent<UILabel>();
        this.loopScrollView = base.transform.FindChild("Scroll View").gameObject.GetComponent<LoopScrollView>();
    }
}

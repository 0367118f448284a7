/*
 * Runs a home-page carousel of web-image banners that scrolls itself every five seconds. Start
 * finds the wrap, centering and scroll-view components, hides the banner root and asks
 * HomepageManager for banner data. ShowBanner then copies the URL pairs, CreateBanner spawns one
 * prefab instance per pair, and BannerMoveAuto schedules BannerMoveNext. Finger and drag callbacks
 * pause the auto-scroll while the user drags and resume it after recentering. OnCenterFinished
 * leaves only the centered banner's collider active, and OnDestroy cancels the repeating call and
 * removes the finger handlers added in Start.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class HomepageBanner : MonoBehaviour
{
    [Tooltip("活動Banner最上層，用於關閉")]
    public GameObject BannerTop;
    [Tooltip("活動Banner的Grid")]
    public UIGrid BannerGrid;
    [Tooltip("WrapContect元件")]
    public UIWrapContent WrapContectObj;
    [Tooltip("活動Banner")]
    public DisplayWebTexture BannerDefaultObj;
    [Tooltip("活動Banner的元件")]
    public GameObject BannerPrefab;

    protected UIWrapContent BannerWrap;
    protected UICenterOnChild BannerCenter;
    protected List<DisplayWebTexture> bannerList;
    protected UIScrollView bannerScrollView;

    //拖曳中的flag
    private bool isDrag = false;
    public bool IsDrag { get { return isDrag; } }

    //活動Banner的資料網址（Resource網址，Banner網址）
    [Tooltip("首頁廣告圖片網址列表")]
    protected List<string[]> BannerUrlList = new List<string[]>();
    public List<GameObject> BannerObjList = new List<GameObject>();
    [Tooltip("拖曳速度調整")]
    public float DragPlusValue = 0.028f;

    /// <summary>
    /// 首頁DisplayWebTexture執行緒圖片序列
    /// </summary>
    protected List<Transform> childList = new List<Transform>();

    /// <summary>
    /// Cached name of BannerMoveNext, filled on the first BannerMoveAuto call, because Unity's
    /// Invoke APIs address methods by string name.
    /// </summary>
    string BannerMoveNextMethodName = string.Empty;
    #region Unity
    void Start()
    {
        // The grid path takes precedence, and WrapContectObj is used only when BannerGrid is
        // unassigned. In both paths the scroll view is looked up on the parent of the wrap's
        // transform.
        if (BannerGrid != null)
        {
            BannerWrap = BannerGrid.GetComponent<UIWrapContent>();
            BannerCenter = BannerGrid.GetComponent<UICenterOnChild>();
            BannerCenter.onCenter = OnCenterFinished;
            bannerScrollView = BannerGrid.transform.parent.GetComponent<UIScrollView>();
        }
        else if (WrapContectObj != null)
        {
            BannerWrap = WrapContectObj;
            BannerCenter = BannerWrap.GetComponent<UICenterOnChild>();
            BannerCenter.onCenter = OnCenterFinished;
            bannerScrollView = BannerWrap.transform.parent.GetComponent<UIScrollView>();
        }
        
        // Without BannerTop no data is requested, and ShowBanner also returns early on a null
        // BannerTop, so no banners are built.
        if (BannerTop != null)
        {
            BannerTop.SetActive(false);
            GetBannerData();
        }

        // These subscriptions are balanced by the removals in OnDestroy; without them the gesture
        // module would keep calling into a destroyed component.
        FingerGesturesModule fingerGesturesModule = TeldatiaModuleManager.fingerGesturesModule;
        fingerGesturesModule.fingerUpDetector.OnFingerUp += OnFingerUp;
        fingerGesturesModule.fingerDownDetector.OnFingerDown += OnFingerDown;
    }

    public void OnFingerUp(FingerUpEvent upEvent)
    {
        // Finger-up only ends a drag that OnDragStarted began, so a tap elsewhere leaves
        // auto-scroll untouched.
        if (!isDrag)
            return;
        OnDragFinished();
    }

    public void OnFingerDown(FingerDownEvent downEvent)
    {
        // Only touches that land on an object tagged "Banner" count as the start of a drag.
        if(downEvent.Selection != null && downEvent.Selection.tag == "Banner")
        {
            OnDragStarted();
        }

    }

    public void OnDestroy()
    {
        // Stops the InvokeRepeating schedule so BannerMoveNext is not called on a destroyed
        // component.
        BannerMoveAuto(false);

        FingerGesturesModule fingerGesturesModule = TeldatiaModuleManager.fingerGesturesModule;
        fingerGesturesModule.fingerUpDetector.OnFingerUp -= OnFingerUp;
        fingerGesturesModule.fingerDownDetector.OnFingerDown -= OnFingerDown;
    }
    #endregion

    /// <summary>
    ///  取得首頁訊息
    /// </summary>
    protected void GetBannerData()
    {
        // The data request is only sent when BannerDefaultObj is assigned; that object is hidden
        // and ShowBanner is passed as the reply callback.
        if (BannerDefaultObj != null)
        {
            BannerDefaultObj.gameObject.SetActive(false);
            HomepageManager.manager.SendGetBannerPacket(ShowBanner);
        }
    }

    public virtual void ShowBanner()
    {
        if (BannerTop == null)
            return;

        // Cleared before copying, so a repeated callback replaces the previous list instead of
        // appending to it.
        BannerUrlList.Clear();

        List<string[]> urlList = HomepageManager.manager.BannerUrlList;

        // With no URLs the whole banner root stays hidden and no auto-scroll is scheduled.
        if (urlList.Count > 0)
        {
            BannerTop.SetActive(true);
            foreach (string[] bannerUrl in urlList)
            {
                BannerUrlList.Add(bannerUrl);
            }

            CreateBanner();

            BannerMoveAuto(true);
        }
        else
        {
            BannerTop.SetActive(false);
        }
    }

    /// <summary>
    ///  創造動態Banner
    /// </summary>
    protected virtual void CreateBanner()
    {
        if ((BannerGrid == null && BannerWrap == null) || BannerDefaultObj == null)
            return;

        // Old banners are deactivated and handed to DelayDestroy, and auto-scroll is paused first.
        // childList is cleared so BannerMoveNext rebuilds its order on its next run.
        if (BannerObjList.Count > 0)
        {
            BannerMoveAuto(false);
            foreach (GameObject thisBanner in BannerObjList)
            {
                StartCoroutine(DelayDestroy(thisBanner));

            }
            BannerObjList.Clear();
            childList.Clear();
        }

        foreach (string[] url in BannerUrlList)
        {
            GameObject tmpDisplayObj = NGUITools.AddChild(BannerTop, BannerPrefab);
            tmpDisplayObj.SetActive(true);
            // Each instance is turned 180 degrees about Y, and its scale is copied from the
            // prefab.
            tmpDisplayObj.transform.localEulerAngles = new Vector3(0, 180, 0);
            tmpDisplayObj.transform.localScale = BannerPrefab.transform.localScale;
            
            // The first DisplayWebTexture found, including on inactive children, is used. Every
            // URL entry must hold at least two strings, because indices 0 and 1 are read.
            DisplayWebTexture tmpDisplayWebTexture = tmpDisplayObj.GetComponentsInChildren<DisplayWebTexture>(true)[0];
            tmpDisplayWebTexture.BannerParent = BannerWrap.gameObject;
            //用來讀的時候作為Resource的參數
            tmpDisplayWebTexture.SetupUrl(url[0], url[1]);
            //讓圖片產生DisplayWebTexture的委派
            tmpDisplayWebTexture.clickCheckEvent = OnBannerClick;
            tmpDisplayWebTexture.onDragStart = OnDragStarted;
            tmpDisplayWebTexture.onDragEnd = OnDragFinished;
            tmpDisplayWebTexture.OnCreateFinished = OnBannerCreateFinished;

            // The added FingerTapEvent routes taps to the GameObject overload of OnBannerClick,
            // which opens the texture's webUrl; clickCheckEvent gets the string overload.
            FingerTapEvent fingerTapEvent = tmpDisplayWebTexture.gameObject.AddComponent<FingerTapEvent>();
            fingerTapEvent.onClick = OnBannerClick;
        }
    }

    /// <summary>
    /// 當Banner建立完成時觸發
    /// </summary>
    public virtual void OnBannerCreateFinished()
    {
        if (BannerCenter == null)
            return;

        // With an empty list there is nothing to center on.
        if (BannerObjList.Count <= 0)
            return;

        BannerCenter.CenterOn(BannerObjList[0].transform);
    }

    /// <summary>
    /// 當Banner被點擊時觸發，須返回false
    /// </summary>
    public virtual bool OnBannerClick(string url)
    {
        // Both branches return false. The only difference is that the URL is logged when
        // HomepageManager allows clicks.
        if (HomepageManager.manager.CanClick() == false)
        {
            return false;
        }
        TeldatiaDebug.Log("Bannr url " + url);
        return false;
    }

    public void OnBannerClick(GameObject clickObj)
    {
        DisplayWebTexture texture = clickObj.GetComponent<DisplayWebTexture>();

        if (texture != null)
        {
            TeldatiaDebug.Log(texture.webUrl);
            // Passes the tapped banner's webUrl to placard.OpenByResources.
            placard.OpenByResources(texture.webUrl, null);
        }
    }

    /// <summary>
    /// Banner自動移動
    /// </summary>
    protected virtual void BannerMoveNext()
    {
        if (BannerObjList.Count <= 0)
            return;

        // If no child matches the centered object, tmpIndex stays 0 and the move centers on the
        // second banner.
        int tmpIndex = 0;

        //當Child數量不相等時，重新設置新的List
        if (BannerObjList.Count != childList.Count)
        {
            // Sorting by horizontal position makes list order match on-screen order, so "next"
            // means the banner to the right.
            childList.Clear();
            foreach (GameObject baBanner in BannerObjList)
            {
                childList.Add(baBanner.transform);
            }
            //照著順序排列
            childList.Sort(UIGrid.SortHorizontal);
        }

        //當前的物件位置
        for (int i = 0; i < childList.Count; i++)
        {
            if (childList[i].gameObject == BannerCenter.centeredObject)
            {
                tmpIndex = i;
                break;
            }
        }

        //判斷是在最後一個或是移動到下一個
        if (tmpIndex < childList.Count - 1)
        {
            // Example with 3 banners: centered at index 1 moves to index 2, and centered at index
            // 2 (the last) wraps back to index 0.
            BannerCenter.CenterOn(childList[tmpIndex + 1]);
        }
        else
        {
            BannerCenter.CenterOn(childList[0]);
        }
    }

    /// <summary>
    /// 開啟或關閉Banner自動輪播
    /// </summary>
    /// <param name="bAuto">是否自動輪播</param>
    public void BannerMoveAuto(bool bAuto)
    {
        if(BannerMoveNextMethodName == string.Empty)
        {
            // Resolving the name through a delegate gives the exact method-name string that
            // InvokeRepeating, IsInvoking and CancelInvoke need.
            BannerMoveNextMethodName = new Action(BannerMoveNext).Method.Name;
        }

        if(bAuto)
        {
            // The IsInvoking check keeps a second schedule from stacking. The first move comes 5 s
            // after enabling, then one every 5 s.
            if (IsInvoking(BannerMoveNextMethodName) == false)
                InvokeRepeating(BannerMoveNextMethodName, 5.0f, 5.0f);
        }
        else
        {
            if (IsInvoking(BannerMoveNextMethodName) == true)
                CancelInvoke(BannerMoveNextMethodName);
        }
    }
    /// <summary>
    /// 當拖曳開始時觸發
    /// </summary>
    public void OnDragStarted()
    {
        isDrag = true;
        // Disabling the SpringPanel on BannerTop stops any running spring motion, so it does not
        // pull against the finger.
        SpringPanel springPanel = BannerTop.GetComponent<SpringPanel>();
        if (springPanel != null)
        {
            springPanel.enabled = false;
        }

        BannerMoveAuto(false);
    }

    /// <summary>
    /// 當拖曳結束時觸發
    /// </summary>
    public void OnDragFinished()
    {
        isDrag = false;

        // Snaps to the nearest banner before auto-scroll resumes. The IsInvoking guard in
        // BannerMoveAuto keeps the repeat from being scheduled twice.
        BannerCenter.Recenter();

        BannerMoveAuto(true);
    }

    /// <summary>
    /// 當停止時，Banner啟用
    /// </summary>
    public virtual void OnCenterFinished(GameObject obj)
    {
        // Auto-scroll resumes after every completed centering, including ones the auto-scroll
        // itself caused.
        BannerMoveAuto(true);

        if (BannerObjList.Count <= 0)
            return;

        // Only the centered banner keeps its first BoxCollider enabled, so taps register on the
        // visible banner alone and the banners beside it ignore touches.
        for (int i = 0; i < BannerObjList.Count; i++)
        {
            if (obj == BannerObjList[i])
            {
                BannerObjList[i].GetComponentsInChildren<BoxCollider>(true)[0].enabled = true;
            }
            else
            {
                BannerObjList[i].GetComponentsInChildren<BoxCollider>(true)[0].enabled = false;
            }
        }
    }

    /// <summary>
    /// 用於手機拖曳event system
    /// </summary>
    public void OnBannerDrag(float deltaValue)
    {
        if (bannerScrollView == null)
            return;
        // The delta is negated and scaled. A delta of 100 with the default 0.028 moves the scroll
        // view by -2.8 on X.
        bannerScrollView.MoveRelative(new Vector3(deltaValue * -1 * DragPlusValue, 0, 0)); 
    }

    IEnumerator DelayDestroy(GameObject destroyObject)
    {
        // The banner is deactivated and reparented to this component's object at once, so it
        // leaves BannerTop immediately. Destruction follows 0.5 s later and is skipped if the
        // object was already destroyed.
        destroyObject.SetActive(false);
        destroyObject.transform.parent = gameObject.transform;
        yield return new WaitForSeconds(0.5f);
        if (destroyObject != null)
        {
            NGUITools.Destroy(destroyObject);
        }
        
    }
}

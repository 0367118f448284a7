/*
 * Downloads an image from a URL into this object's UITexture and, inside a banner, moves itself
 * into its container. SetupUrl stores the URLs and starts the load, activating the object first if
 * needed. After a successful download the object is parented under GridObj or BannerParent,
 * registered once in the parent HomepageBanner's BannerObjList, and OnCreateFinished fires. A
 * failed download hides the object and sets needUpdate, so the next OnEnable retries the same
 * imageUrl.
 */
using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// 為了讓所有Banner可以有的頻道開啟位置不同，所以不用HomePageBanner這支管理
/// </summary>
[RequireComponent(typeof(UITexture))]
public class DisplayWebTexture : MonoBehaviour
{
    [Tooltip("圖片網址，可填入預設值")]
    public string imageUrl = string.Empty;
    [Tooltip("連結網頁，可填入預設值")]
    public string webUrl = string.Empty;
    /// <summary>
    /// Cached in Start and checked after each download before use.
    /// </summary>
    private UITexture webTexture;

    // 用於呼叫過場景後重設
    private bool needUpdate = false;

    // 確認cell是否可以點擊
    public Func<string, bool> clickCheckEvent;

    //因為某些HomepageBanner中的Banner位置會因為SortBasedOnScrollMovement重置而交換位置，所以需要暫存
    [HideInInspector]
    public UIGrid GridObj;

    [HideInInspector]
    public GameObject BannerParent;

    /// <summary>
    /// Invoked by OnDragStart and OnDragEnd when assigned.
    /// </summary>
    public Action onDragStart;
    public Action onDragEnd;

    [HideInInspector]
    public Action OnCreateFinished;

    void Start()
    {
        webTexture = GetComponent<UITexture>();
    }

    public void SetupUrl(string iImageUrl, string iWebUrl)
    {
        this.imageUrl = iImageUrl;
        this.webUrl = iWebUrl;
        needUpdate = true;
        if (gameObject.activeInHierarchy)
        {
            UpdateUrl();
        }
        else
        {
            gameObject.SetActive(true);
            UpdateUrl();
        }
    }

    protected IEnumerator LoadImageFromWeb(string iImageUrl)
    {
        WWW loader = new WWW(iImageUrl);
        yield return loader;

        // Unity's destroyed-object check; stops if this component was destroyed during the
        // download.
        if (!this) yield break;

        if (string.IsNullOrEmpty(loader.error))
        {
            if (webTexture && webTexture != null)
            {
                gameObject.SetActive(true);
                webTexture.mainTexture = loader.texture;
                // 保險起見，重置一下圖片顯示範圍，有時候在讀取時顯示範圍會變怪
                webTexture.uvRect = new Rect(0, 0, 1, 1);

                if (GridObj != null)
                {
                    // With a grid, BannerParent defaults to the grid's object; the grid is then
                    // repositioned to place the new child.
                    if (BannerParent == null)
                    {
                        BannerParent = GridObj.gameObject;
                    }
                    gameObject.transform.parent = BannerParent.transform;
                    gameObject.transform.localPosition = Vector3.zero;
                    gameObject.transform.gameObject.SetActive(true);
                    GridObj.Reposition();

                    HomepageBanner hb = gameObject.GetComponentInParent<HomepageBanner>();

                    if (hb != null && !hb.BannerObjList.Contains(gameObject))
                    {
                        hb.BannerObjList.Add(gameObject);
                    }
                }
                else if (BannerParent != null)
                {
                        gameObject.transform.parent = BannerParent.transform;
                        gameObject.SetActive(true);
                        HomepageBanner hb = gameObject.GetComponentInParent<HomepageBanner>();

                        if (hb != null && !hb.BannerObjList.Contains(gameObject))
                        {
                            hb.BannerObjList.Add(gameObject);
                        }

                        // A wrap container re-sorts and re-wraps so the newly parented banner is
                        // laid out.
                        UIWrapContent wrapContent = BannerParent.GetComponent<UIWrapContent>();
                        if (wrapContent != null)
                        {
                            wrapContent.SortBasedOnScrollMovement();
                            wrapContent.WrapContent();
                        }
                    }

                    // Fires once per assignment, on a successful download whether or not a
                    // container was set.
                    if (OnCreateFinished != null)
                    {
                        OnCreateFinished();
                        OnCreateFinished = null;
                    }
                }
            }
            else
            {
                needUpdate = true;
                gameObject.transform.gameObject.SetActive(false);
            }
    }

    public void OnEnable()
    {
        if (needUpdate)
            UpdateUrl();
    }

    private void UpdateUrl()
    {
        // Cleared before the load starts, so it is only set again by SetupUrl or a failed
        // download.
        this.needUpdate = false;
        TeldatiaThread.Start(LoadImageFromWeb(this.imageUrl)); // 由程式設定貼圖時，透過此方法載入圖片，主要是用在廣告輪播由後端傳送連結後使用
    }

    public void OnClick()
    {
        // Only runs the check with webUrl; nothing else happens on click.
        if (clickCheckEvent != null && clickCheckEvent(webUrl) == false)
            return;
    }

    public void OnDragStart()
    {
        if (onDragStart != null)
        {
            onDragStart();
        }
    }

    public void OnDragEnd()
    {
        if (onDragEnd != null)
        {
            onDragEnd();
        }
    }
}

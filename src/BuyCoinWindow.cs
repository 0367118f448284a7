using System;
using UnityEngine;

/// <summary>
/// Window to buy money, AP, arena points, infinite tickets or cobattle tickets with diamonds. AP
/// has its own pane (BuyAP); the other types share the BuyCoin list, built for the type given.
/// Clicks are throttled by CanClick. The function given to OpenByResources runs when the window
/// closes.
/// </summary>
public class BuyCoinWindow : FrontView
{
    public enum BuyType
    {
        Money,
        AP,
        ArenaPoint,
        InfiniteTicket,
        CobattleTicket,
    }

    /// <summary>
    /// Seconds between two accepted clicks.
    /// </summary>
    private const float ClickInterval = 0.5f;

    private static BuyCoinWindow inst;
    private static float lastClickTime = -ClickInterval;

    [Tooltip("購買體力的窗格")]
    [SerializeField] private BuyAP buyApPane;
    [Tooltip("購買金幣、競技點與票券的窗格")]
    [SerializeField] private GameObject buyCoinPanePrefab;
    [SerializeField] private Transform buyCoinPaneRoot;

    private BuyCoin buyCoinPane;
    private Action closeCallBack;

    void Awake()
    {
        inst = this;
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        if (inst == this)
        {
            inst = null;
        }
    }

    public static void OpenByResources(BuyType buyType, Action callBack = null)
    {
        if (inst != null)
        {
            inst.OpenByScene(buyType, callBack);
        }
        else
        {
            FrontView.GetFrontView<BuyCoinWindow>(window =>
            {
                if (window != null)
                {
                    window.OpenByScene(buyType, callBack);
                }
            });
        }
    }

    /// <summary>
    /// Closes the open window, if any.
    /// </summary>
    public static void Close()
    {
        if (inst != null)
        {
            inst.OnClose();
        }
    }

    /// <summary>
    /// True at most once per ClickInterval seconds.
    /// </summary>
    public static bool CanClick()
    {
        float now = Time.realtimeSinceStartup;
        if (now - lastClickTime < ClickInterval)
        {
            return false;
        }
        lastClickTime = now;
        return true;
    }

    public void OpenByScene(BuyType buyType, Action callBack)
    {
        closeCallBack = callBack;
        gameObject.SetActive(true);
        Open();

        bool isAp = (buyType == BuyType.AP);
        if (buyApPane != null)
        {
            buyApPane.gameObject.SetActive(isAp);
            if (isAp)
            {
                buyApPane.UpdateData();
            }
        }

        // The list is built in BuyCoin.Start for its type, so a pane of another type is replaced.
        if (buyCoinPane != null && (isAp || buyCoinPane.buyType != buyType))
        {
            Destroy(buyCoinPane.gameObject);
            buyCoinPane = null;
        }
        if (!isAp && buyCoinPane == null && buyCoinPanePrefab != null)
        {
            GameObject go = NGUITools.AddChild((buyCoinPaneRoot != null) ? buyCoinPaneRoot.gameObject : frontView, buyCoinPanePrefab);
            buyCoinPane = go.GetComponent<BuyCoin>();
            buyCoinPane.buyType = buyType;
            go.SetActive(true);
        }

        ResetChildDepth();
    }

    public override void OnClose()
    {
        base.OnClose();
        Action func = closeCallBack;
        closeCallBack = null;
        if (func != null)
        {
            func();
        }
    }
}

/*
 * Singleton item detail popup. The static OpenByResources calls either reuse the live instance or
 * load one through GetFrontView, then fill it and invoke the optional callback. Filling clears
 * every setter in windowSetters and enables the one chosen by item type. Awake sets inst and
 * OnDestroy clears it; the static helpers do nothing while no instance exists.
 */
using Packet;
using System;
using UnityEngine;

public class ItemDetailWindow : FrontView
{
    private static ItemDetailWindow inst;
    [Tooltip("各種類型的道具類型的setter")]
    public ItemDetailWinSetter[] windowSetters;

    private void Awake()
    {
        inst = this;
    }

    /// <summary>
    /// 從Resources讀取道具內容
    /// </summary>
    public static void OpenByResources(ItemData itemData, Transform parent = null, Vector3? localPosition = null)
    {
        if(itemData == null)
        {
            return;
        }

        OpenByResources(itemData, null, parent, localPosition);
    }

    public static void OpenByResources(ItemData itemData, Action<ItemDetailWindow> resFunc, Transform parent = null, Vector3? localPosition = null)
    {
        if(itemData == null)
        {
            return;
        }

        // With no instance yet, the window is loaded asynchronously; it is filled, and resFunc is
        // called, only inside the load callback.
        if(inst == null)
        {
            GetFrontView<ItemDetailWindow>(itemDetailWin =>
            {
                itemDetailWin.OpenByScene(itemData, parent, localPosition);
                if(resFunc != null)
                {
                    resFunc(itemDetailWin);
                }
            });
        }
        else
        {
            inst.OpenByScene(itemData, parent, localPosition);
            if(resFunc != null)
            {
                resFunc(inst);
            }
        }

    }

    /// <summary>
    /// 從Scene讀取道具內容
    /// </summary>
    private void OpenByScene(ItemData itemData, Transform parent = null, Vector3? localPosition = null)
    {
        // Order matters: Init hides every setter, SetItem turns on exactly one, and Open then
        // displays the window.
        Init();
        SetItem(itemData);
        Open(parent, localPosition);
    }

    #region 開啟前整理時間

    private void Init()
    {
        for(int i = 0; i < windowSetters.Length; i++)
        {
            windowSetters[i].CleanAllUI();
            windowSetters[i].gameObject.SetActive(false);
        }
    }

    #endregion

    private void SetItem(ItemData itemData)
    {
        // Any type not listed falls through to setter 0.
        switch(itemData.type)
        {
            case 8: //碎片
                windowSetters[1].gameObject.SetActive(true);
                windowSetters[1].SetInfo(itemData);
                break;
            case 9: //人物
                windowSetters[2].gameObject.SetActive(true);
                windowSetters[2].SetInfo(itemData);
                break;
            case 10: //專武
            case 11: //專武碎片
                windowSetters[3].gameObject.SetActive(true);
                windowSetters[3].SetInfo(itemData);
                break;
            case 12: //神裝
                windowSetters[4].gameObject.SetActive(true);
                windowSetters[4].SetInfo(itemData);
                break;
            default: //一般道具
                windowSetters[0].gameObject.SetActive(true);
                windowSetters[0].SetInfo(itemData);
                break;
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        inst = null;
    }

    public static Vector3 GetWindowSize()
    {
        if(inst == null)
        {
            // Returns a zero vector when no window is open.
            return Vector3.zero;
        }
        return inst.GetSize();
    }

    public static void ResetPosition(Vector3 localPosition)
    {
        if(inst == null)
        {
            return;
        }

        // Re-parents to the current parent, which only moves the window to the given local
        // position.
        inst.SetParent(inst.transform.parent, localPosition);
    }

    public static void Close()
    {
        if(inst == null)
        {
            return;
        }

        inst.OnClose();
    }
}

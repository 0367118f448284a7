using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scroll list that shows a long data list with a few recycled rows. SetScrollList creates
/// showAmount rows (TeldatiaWrapItem) from a prefab; as the scroll view moves, the rows are moved
/// and rebound to the data now in view. Rows are itemSize apart along the scroll view's axis.
/// </summary>
public class TeldatiaWrapContent : MonoBehaviour
{
    [Tooltip("每個項目的間距")]
    public float itemSize = 100f;

    private UIScrollView scrollView;
    private UIPanel panel;
    private IList dataList;
    private readonly List<TeldatiaWrapItem> itemList = new List<TeldatiaWrapItem>();
    private int firstIndex;

    private bool IsHorizontal
    {
        get { return scrollView != null && scrollView.movement == UIScrollView.Movement.Horizontal; }
    }

    /// <summary>
    /// Loads the row prefab by asset id, then builds the list as the GameObject overload does.
    /// </summary>
    public void SetScrollList<T>(string assetId, List<T> list, int showAmount, Action onFinish = null)
    {
        StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset(assetId, (GameObject prefab) =>
        {
            SetScrollList(prefab, list, showAmount, onFinish);
        }));
    }

    /// <summary>
    /// Creates min(showAmount, list.Count) rows from prefab and binds them to the start of list.
    /// </summary>
    public void SetScrollList<T>(GameObject prefab, List<T> list, int showAmount, Action onFinish = null)
    {
        FindScrollView();
        Clear();

        dataList = list;
        firstIndex = 0;

        int count = (list == null || prefab == null) ? 0 : Mathf.Min(showAmount, list.Count);
        for (int i = 0; i < count; i++)
        {
            GameObject go = NGUITools.AddChild(gameObject, prefab);
            TeldatiaWrapItem item = go.GetComponent<TeldatiaWrapItem>();
            if (item == null)
            {
                TeldatiaDebug.LogWarning("TeldatiaWrapContent：prefab " + prefab.name + " has no TeldatiaWrapItem.");
                Destroy(go);
                continue;
            }
            itemList.Add(item);
        }

        if (scrollView != null)
        {
            scrollView.ResetPosition();
        }
        Rebind();

        if (onFinish != null)
        {
            onFinish();
        }
    }

    /// <summary>
    /// The rows now created, in display order.
    /// </summary>
    public List<TeldatiaWrapItem> GetItemList()
    {
        return new List<TeldatiaWrapItem>(itemList);
    }

    /// <summary>
    /// Shows the data at index as the first row (clamped so the rows stay filled).
    /// </summary>
    public void MoveAt(int index)
    {
        if (dataList == null)
        {
            return;
        }
        int maxFirst = Mathf.Max(0, dataList.Count - itemList.Count);
        firstIndex = Mathf.Clamp(index, 0, maxFirst);

        if (panel != null)
        {
            Vector2 offset = panel.clipOffset;
            if (IsHorizontal)
            {
                offset.x = firstIndex * itemSize;
            }
            else
            {
                offset.y = -firstIndex * itemSize;
            }
            Vector3 position = panel.transform.localPosition;
            if (IsHorizontal)
            {
                position.x = -offset.x;
            }
            else
            {
                position.y = -offset.y;
            }
            panel.transform.localPosition = position;
            panel.clipOffset = offset;
        }
        Rebind();
    }

    public void Prev()
    {
        MoveAt(firstIndex - 1);
    }

    public void Next()
    {
        MoveAt(firstIndex + 1);
    }

    void LateUpdate()
    {
        if (panel == null || dataList == null || itemList.Count == 0)
        {
            return;
        }

        // The first row in view follows the panel's clip offset.
        float offset = IsHorizontal ? panel.clipOffset.x : -panel.clipOffset.y;
        int maxFirst = Mathf.Max(0, dataList.Count - itemList.Count);
        int index = Mathf.Clamp(Mathf.FloorToInt(offset / itemSize), 0, maxFirst);
        if (index != firstIndex)
        {
            firstIndex = index;
            Rebind();
        }
    }

    private void Rebind()
    {
        for (int i = 0; i < itemList.Count; i++)
        {
            int dataIndex = firstIndex + i;
            TeldatiaWrapItem item = itemList[i];
            item.transform.localPosition = IsHorizontal
                ? new Vector3(dataIndex * itemSize, 0f, 0f)
                : new Vector3(0f, -dataIndex * itemSize, 0f);
            item.Init(dataList[dataIndex]);
        }
    }

    private void Clear()
    {
        for (int i = 0; i < itemList.Count; i++)
        {
            if (itemList[i] != null)
            {
                Destroy(itemList[i].gameObject);
            }
        }
        itemList.Clear();
    }

    private void FindScrollView()
    {
        if (scrollView == null)
        {
            scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
        }
        if (panel == null && scrollView != null)
        {
            panel = scrollView.GetComponent<UIPanel>();
        }
    }
}

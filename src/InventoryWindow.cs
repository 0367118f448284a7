/*
 * Lists the items of an acquisition as name-and-amount rows cloned from a template row into a
 * grid. OpenByScene opens the window behind a loading overlay and starts the SetWindow coroutine.
 * That coroutine flattens the acquisition, matches the grid's row count to it, fills the rows and
 * then closes the overlay. The callback coroutine passed on open is started when the window
 * closes.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class InventoryWindow : FrontView {
    private static InventoryWindow inst;

    [Tooltip("條列list")]
    public InventoryItem ListObject;
    [Tooltip("Grid")]
    public UIGrid grid;
    [Tooltip("List")]
    public UIPanel list;

    private int girdCount;
    private IEnumerator back;

    public void OpenByScene(Packet.Acquisition item,IEnumerator callback)
    {
        LoadingAnimation.Open(LoadingAnimationType.NoMask);
        Open();
        back = callback;
        StartCoroutine(SetWindow(item));
        // The list panel sits one depth above the window's own panel so the list draws over it.
        list.depth = this.GetComponent<UIPanel>().depth + 1;
    }

    IEnumerator SetWindow(Packet.Acquisition itemList)
    {
        if(ListObject == null || grid == null)
        {
            yield break;
        }

        // The template may itself be a grid child. In that case tpl is 1, so the template is left
        // out of the row count and kept at index 0, and rows occupy indexes tpl and up.
        int tpl = ListObject.transform.parent == grid.transform ? 1 : 0;
        if(tpl == 1)
        {
            ListObject.transform.SetAsFirstSibling();
        }
        int nowCount = grid.gameObject.transform.childCount - tpl;
        List<ComplexItem> itemInfo = OnfoldAcquisition(itemList);

        // Example: with tpl 1 and four children there are three rows. For one item, children 3 and
        // 2 are destroyed from the end, leaving the template and one row.
        if(nowCount > itemInfo.Count)
        {
            for (int i = nowCount; i > itemInfo.Count; i--)
            {
                Transform more = grid.gameObject.transform.GetChild(i - 1 + tpl);
                NGUITools.Destroy(more.gameObject);
            }
        }
        else if(itemInfo.Count > nowCount)
        {
            for (int i = nowCount; i < itemInfo.Count; i++)
            {
                var add = NGUITools.AddChild(grid.gameObject, ListObject.gameObject);
                add.SetActive(true);
            }
        }

        // Destruction does not take effect at once, so if the count still differs the coroutine
        // waits one frame before reading the rows.
        if(grid.gameObject.transform.childCount - tpl != itemInfo.Count)
        {
            yield return null;
        }

        var rows = grid.GetChildList();
        // Removing the template makes rows[i] line up with itemInfo[i].
        rows.Remove(ListObject.transform);
        for(int i=0;i< itemInfo.Count;i++)
        {
            InventoryItem inventoryItem = rows[i].GetComponent<InventoryItem>();
            inventoryItem.SetItem(itemInfo[i].ItemName, itemInfo[i].amount);
        }

        
        ListObject.gameObject.SetActive(false);

        LoadingAnimation.Close();
    }


    /// <summary>
    /// back must have been set by OpenByScene. It is started before the base close runs.
    /// </summary>
    public override void OnClose()
    {
        StartCoroutine(back);
        base.OnClose();
    }

    private class ComplexItem
    {
        public string ItemName;
        public int amount;
    }

    /// <summary>
    /// Flattens in a fixed order: equipment, packs, treasures, then holy treasures. Only packs
    /// carry their own amount; every other entry counts as one.
    /// </summary>
    List<ComplexItem> OnfoldAcquisition(Packet.Acquisition itemList)
    {
        List<ComplexItem> list = new List<ComplexItem>();
        foreach(var e in itemList.equipments)
        {
            list.Add(new ComplexItem()
            {
                ItemName = e.detail.name,
                amount = 1
            });
        }

        foreach(var e in itemList.packs)
        {
            list.Add(new ComplexItem()
            {
                ItemName = e.detail.name,
                amount = e.amount
            });
        }

        foreach (var e in itemList.treasures)
        {
            list.Add(new ComplexItem()
            {
                ItemName = e.detail.name,
                amount = 1
            });
        }

        foreach (var e in itemList.holyTreasures)
        {
            list.Add(new ComplexItem()
            {
                ItemName = e.detail.name,
                amount = 1
            });
        }

        return list;
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        inst = null;
    }

}

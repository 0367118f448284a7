/*
 * Pages through charts activities. Each page change marks the page being left as known, stores the
 * new selected page, moves the view, shows that page's model, and calls LoopScrollViewSetUp on
 * every item.
 */
using UnityEngine;

public class ChartsActivityScrollView : LoopScrollView
{
    private int page;

    private void Awake()
    {
        page = 0;
    }

    public void OnNextClick() 
    {
        // The page being left is recorded before page changes.
        ChartsSystem.SetRecordKnowActivity(page);
        page++;
        ChartsSystem.SetSelectPage(page);
        Next(page);
        ChartsSystem.ShowModel(page);
        foreach (var listItem in GetItemList())
        {
            listItem.LoopScrollViewSetUp();
        }
    }

    public void OnPrevClick() 
    {
        ChartsSystem.SetRecordKnowActivity(page);
        page--;
        ChartsSystem.SetSelectPage(page);
        Prev(page);
        ChartsSystem.ShowModel(page);
        foreach (var listItem in GetItemList())
        {
            listItem.LoopScrollViewSetUp();
        }
    }

    public void MoveToIndex(int index) {

        // Does nothing while inactive; moving to the current index only refreshes the model and
        // the items.
        if (!gameObject.activeInHierarchy) {
            return;
        }

        if (page < index) {
            Next(index);
        } else if (page > index) {
            Prev(index);
        }

        page = index;

        ChartsSystem.SetSelectPage(page);
        ChartsSystem.ShowModel(page);
        foreach (var listItem in GetItemList()) {
            listItem.LoopScrollViewSetUp();
        }
    }

    public void UpdateBackgroundSize() {
        foreach (var listItem in GetItemList()) {
           // Every item in this list is cast to ChartsActivityObject.
           ChartsActivityObject chartsActivityObject =(ChartsActivityObject) listItem;
           chartsActivityObject.UpdateDetail();
        }
    }
}

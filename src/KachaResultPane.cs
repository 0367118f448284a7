/*
 * Lays out a variable-length draw result in a scrolling grid and reveals the cells one at a time.
 * ShowResult resets the scroll state, picks the grid pivot by result count, and starts a coroutine
 * that builds and fills the cells. The coroutine then waits, shows the touch tip and invokes the
 * end callback. Cell objects are pooled in kachaItems across calls and only grow when a result
 * needs more.
 */
using Holoville.HOTween;
using Packet;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class KachaResultPane : MonoBehaviour
{
    private const float SHOW_TOUCH_TIP_DELAY_TIME = 0.6f;
    private const float SHOW_RESULT_DELAY_TIME = 0.1f;

    private KachaPacketRes kachaPacketRes;

    [SerializeField]
    private UILabel touchTipText;
    [SerializeField]
    protected UIPanel resultListPanel;
    public UIScrollBar scrollBar;
    [SerializeField]
    protected UIGrid resultGrid;
    [SerializeField]
    protected GameObject originItemPrefab;
    protected List<KachaResultItemObject> kachaItems;
    private System.Action resultEndFunc;
    /// <summary>
    /// Pause between revealed cells, reset to SHOW_RESULT_DELAY_TIME by Init; at zero or less,
    /// cells fill with no waits and no scroll tween.
    /// </summary>
    protected float showResultDelayTime;

    /// <summary>
    /// 顯示抽卡結果
    /// </summary>
    public void ShowResult(KachaPacketRes _kachaPacketRes, System.Action _resultEndFunc)
    {
        kachaPacketRes = _kachaPacketRes;
        // The callback is invoked directly at the end of the reveal, so it must be non-null.
        resultEndFunc = _resultEndFunc;
        Init();
        // Activation comes before StartCoroutine, because a coroutine cannot start on an inactive
        // object.
        gameObject.SetActive(true);
        SetResultAnchor();
        StartCoroutine(StartCreateResult());
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    protected void Init()
    {
        touchTipText.enabled = false;
        originItemPrefab.SetActive(false);
        showResultDelayTime = SHOW_RESULT_DELAY_TIME;
        resultGrid.gameObject.SetActive(false);
        scrollBar.value = 0;
        resultListPanel.transform.localPosition = Vector3.zero;
        resultListPanel.clipOffset = Vector2.zero;
    }

    protected void SetResultAnchor()
    {
        // Results that fit in one row are centred. Longer ones anchor top-left with an offset of a
        // cell's size divided by maxPerLine, e.g. 130×140 cells and 5 per line give (-26, 28).
        if (kachaPacketRes.kachaResultList.Count <= resultGrid.maxPerLine)
        {
            resultGrid.pivot = UIWidget.Pivot.Center;
            resultGrid.transform.localPosition = Vector3.zero;
        }
        else
        {
            resultGrid.pivot = UIWidget.Pivot.TopLeft;
            resultGrid.transform.localPosition = new Vector3(
                                                    -resultGrid.cellWidth / resultGrid.maxPerLine, //避免UI 顯示到56度空間時，會消失一部份的卡片
                                                    resultGrid.cellHeight / resultGrid.maxPerLine,
                                                    0);
        }
    }

    private IEnumerator StartCreateResult()
    {
        yield return StartCoroutine(CreateResult());

        yield return new WaitForSeconds(SHOW_TOUCH_TIP_DELAY_TIME);

        touchTipText.enabled = true;

        // Runs even when the result list is empty, since CreateResult then exits without showing
        // anything.
        resultEndFunc();
        yield break;
    }

    protected virtual IEnumerator CreateResult()
    {
        if (kachaItems == null)
        {
            kachaItems = new List<KachaResultItemObject>();
        }

        if (kachaPacketRes.kachaResultList.Count <= 0)
        {
            yield break;
        }

        // Only the shortfall is instantiated, one cell per frame; extra pooled cells from a larger
        // earlier draw stay closed.
        int addCount = kachaPacketRes.kachaResultList.Count - kachaItems.Count;
        if (addCount > 0)
        {
            while (addCount > 0)
            {
                kachaItems.Add(CreateUtils.CreateByPrefab<KachaResultItemObject>(originItemPrefab, resultGrid.transform, true));
                addCount--;
                yield return null;
            }
        }

        for (int i = 0; i < kachaItems.Count; i++)
        {
            kachaItems[i].Close();
        }

        resultGrid.gameObject.SetActive(true);
        
        for (int i = 0; i < kachaPacketRes.kachaResultList.Count; i++)
        {
            // A partner entry wins. Next comes an item marked as formerly a partner, shown as
            // converted slices, then a plain item. An entry with neither stays closed. Entries
            // from index 10 onward get the bonus marker.
            if (kachaPacketRes.kachaResultList[i].partner != null)
            {
                kachaItems[i].SetPartner
                (
                    kachaPacketRes.kachaResultList[i].partner,
                    kachaPacketRes.kachaResultList[i].everGet.Equals(Constants.KachaPlayerPrefs.KACHA_RESULT_EVER_GET_YES),
                    i > 9
                );
            }
            else
            {
                if(kachaPacketRes.kachaResultList[i].itemAmount != null
                   && kachaPacketRes.kachaResultList[i].isPartnerBefore == Constants.KachaPlayerPrefs.IS_PARTNER_BEFORE)
                {
                    kachaItems[i].SetPartnerChangeSlice
                    (
                        kachaPacketRes.kachaResultList[i].itemAmount,
                        kachaPacketRes.kachaResultList[i].everGet.Equals(Constants.KachaPlayerPrefs.KACHA_RESULT_EVER_GET_YES),
                        i > 9
                    );
                }
                else if (kachaPacketRes.kachaResultList[i].itemAmount != null)
                {
                    kachaItems[i].SetItem
                    (
                        kachaPacketRes.kachaResultList[i].itemAmount,
                        kachaPacketRes.kachaResultList[i].everGet.Equals(Constants.KachaPlayerPrefs.KACHA_RESULT_EVER_GET_YES),
                        i > 9
                    );
                }
            }

            resultGrid.Reposition();

            if (showResultDelayTime > 0)
            {
                // The scroll bar tweens to the end when a new row starts past the first, e.g. with
                // 5 per line at i = 5, 10 and 15.
                if (i >= resultGrid.maxPerLine && i % resultGrid.maxPerLine == 0)
                {
                    HOTween.To(scrollBar, showResultDelayTime, new TweenParms().Prop("value", 1).Ease(EaseType.EaseOutQuad));
                }
                yield return new WaitForSeconds(showResultDelayTime);
            }
        }
    }
}

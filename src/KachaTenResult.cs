/*
 * Fills a fixed layout for a ten-draw result: ten preset cells, plus one bonus cell shown only
 * when the result has an eleventh entry. After filling, it fixes the grid to rows of five,
 * repositions it, then shifts and repositions the outer table. The touch tip stays hidden until
 * OpenTouchTip is called.
 */
using UnityEngine;
using Packet;
using System.Collections.Generic;

public class KachaTenResult : MonoBehaviour
{
    [SerializeField]
    private UITable resultTable;
    [SerializeField]
    private UIGrid kachaItemsGrid;
    [SerializeField]
    private List<KachaResultItemObject> kachaItems;
    [SerializeField]
    private GameObject bonusKacha;
    [SerializeField]
    private KachaResultItemObject bonusKachaItem;
    [SerializeField]
    private UILabel touchTipText;

    public void ShowResult(KachaPacketRes kachaPacketRes)
    {
        Open();

        // Cells are filled before the grid and table reposition, so the layout measures the final
        // content.
        SetTenKachaItems(kachaPacketRes);
        SetBonusKachaItem(kachaPacketRes);
        SetTenKachaItemGrid();
        SetResultTable();
    }

    public void Open()
    {
        gameObject.SetActive(true);
        touchTipText.enabled = false;
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    private void SetTenKachaItems(KachaPacketRes kachaPacketRes)
    {
        // The loop runs over the cells and indexes the result list by the same index, so the list
        // needs at least as many entries as kachaItems. Entries with neither a partner nor an item
        // leave that cell as it was.
        for (int i = 0; i < kachaItems.Count; i++)
        {
            if (kachaPacketRes.kachaResultList[i].partner != null)
            {
                kachaItems[i].SetPartner(kachaPacketRes.kachaResultList[i].partner, kachaPacketRes.kachaResultList[i].everGet.Equals(Constants.KachaPlayerPrefs.KACHA_RESULT_EVER_GET_YES), false);
            }
            else if(kachaPacketRes.kachaResultList[i].itemAmount != null)
            {
                kachaItems[i].SetItem(kachaPacketRes.kachaResultList[i].itemAmount, kachaPacketRes.kachaResultList[i].everGet.Equals(Constants.KachaPlayerPrefs.KACHA_RESULT_EVER_GET_YES), false);
            }
        }
    }

    private void SetBonusKachaItem(KachaPacketRes kachaPacketRes)
    {
        // Only a list of exactly 11 entries has a bonus, taken from index 10. Otherwise, or when
        // that entry has neither a partner nor an item, the bonus cell is hidden.
        bool haveBonusKacha = kachaPacketRes.kachaResultList.Count == 11;

        if (haveBonusKacha)
        {
            KachaResult bonusKachaResult = kachaPacketRes.kachaResultList[10];
            bonusKacha.SetActive(true);
            if (bonusKachaResult.partner != null)
            {
                bonusKachaItem.SetPartner(bonusKachaResult.partner, bonusKachaResult.everGet.Equals(Constants.KachaPlayerPrefs.KACHA_RESULT_EVER_GET_YES), true);
                return;
            }
            else if(bonusKachaResult.itemAmount != null)
            {
                bonusKachaItem.SetItem(bonusKachaResult.itemAmount, bonusKachaResult.everGet.Equals(Constants.KachaPlayerPrefs.KACHA_RESULT_EVER_GET_YES), true);
                return;
            }
        }

        bonusKacha.SetActive(false);
    }

    private void SetTenKachaItemGrid()
    {
        kachaItemsGrid.arrangement = UIGrid.Arrangement.Horizontal;
        // Five per row with 130×140 cells puts ten results in two rows of five.
        kachaItemsGrid.maxPerLine = 5;
        kachaItemsGrid.cellWidth = 130;
        kachaItemsGrid.cellHeight = 140;
        kachaItemsGrid.Reposition();
    }

    private void SetResultTable()
    {
        // 右移到中央
        Vector3 newPos = resultTable.transform.localPosition;
        // x becomes the negated table padding, e.g. padding.x 10 gives -10, before the table
        // repositions.
        newPos.x = -resultTable.padding.x;
        resultTable.transform.localPosition = newPos;

        resultTable.Reposition();
    }

    public void OpenTouchTip()
    {
        touchTipText.enabled = true;
    }
}

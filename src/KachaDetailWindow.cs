/*
 * Lists every partner and item a kacha can give. OpenByScene hides the template and grid, builds
 * showDatas from the Packet.KachaDetail, opens the window and starts CreateDetails. Partners come
 * first, grouped by initialRank from highest to lowest and by id ascending within each rank. Items
 * follow, grouped by type in the order equipment, use, rune, weapon, others; within each type they
 * are ordered by kachaLight descending, then id ascending. CreateDetails reuses slots from earlier
 * opens, adds one slot per frame when more are needed, and closes any extra slots.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class KachaDetailWindow : FrontView {
    /// <summary>
    /// Holds PartnerData and ItemData objects in display order; CreateDetails chooses the setter by
    /// each entry's runtime type.
    /// </summary>
    private List<object> showDatas;

    [SerializeField]
    private UIPanel kachaDetailListPanel;
    [SerializeField]
    private UIGrid kachaDetailGrid;
    [SerializeField]
    private GameObject originItemPrefab;


    /// <summary>
    /// Kept across opens so slots are reused, and created on the first CreateDetails call.
    /// </summary>
    private List<KachaDetailItemObject> detailList;

    #region 對外方法
    public void OpenByScene(Packet.KachaDetail kachaDetail) {
        Init();
        GetKachaDetailData(kachaDetail);
        Open();
        StartCoroutine(CreateDetails());
    }

    private void Init() {
        originItemPrefab.SetActive(false);
        kachaDetailGrid.gameObject.SetActive(false);
    }

    private void GetKachaDetailData(Packet.KachaDetail kachaDetail) {
        showDatas = new List<object>();

        List<PartnerData> partners = GetAllPartnerDatas(kachaDetail);
        List<ItemData> itemList = GetAllItemDatas(kachaDetail);

        showDatas.AddRange(partners.Select(x => (object)x).ToList());
        showDatas.AddRange(itemList.Select(x => (object)x).ToList());
    }

    private List<PartnerData> GetAllPartnerDatas(Packet.KachaDetail kachaDetail) {
        List<PartnerData> showList = new List<PartnerData>();

        // Buckets partners by initialRank, while rankList records each distinct rank once so the
        // buckets can be walked in sorted order.
        Dictionary<int, List<PartnerData>> rankDictionary = new Dictionary<int, List<PartnerData>>();
        List<int> rankList = new List<int>();

        List<PartnerData> sourcePartnerList = kachaDetail.AllPartnerDatas();
        foreach (PartnerData singlePartner in sourcePartnerList) {
            if (rankDictionary.ContainsKey(singlePartner.initialRank)) {
                rankDictionary[singlePartner.initialRank].Add(singlePartner);
            } else {
                rankDictionary.Add(singlePartner.initialRank, new List<PartnerData>() { singlePartner });
            }

            if (!rankList.Contains(singlePartner.initialRank)) {
                rankList.Add(singlePartner.initialRank);
            }
        }

        // 依照稀有度由大至小排序
        rankList.Sort((o1, o2) => o2.CompareTo(o1));

        // 依照傭兵ID由小至大排序
        foreach (int item in rankList) {
            // Example: partners with rank 3 and id 12, rank 5 and id 7, and rank 3 and id 4 give
            // ranks [5, 3] and the output ids 7, then 4, then 12.
            rankDictionary[item].Sort((o1, o2) => o1.id.CompareTo(o2.id));
            showList.AddRange(rankDictionary[item]);
        }

        return showList;
    }

    private List<ItemData> GetAllItemDatas(Packet.KachaDetail kachaDetail) {
        List<ItemData> showList = new List<ItemData>();

        List<ItemData> isEquipItemList = new List<ItemData>();
        List<ItemData> isUseItemList = new List<ItemData>();
        List<ItemData> isRuneItemList = new List<ItemData>();
        List<ItemData> isWeaponItemList = new List<ItemData>();
        List<ItemData> isOthersItemList = new List<ItemData>();


        // Whatever AllEquipmentItemDatas returns is split by type here; types not listed in the
        // cases go to the others bucket.
        List<ItemData> sourceItemList = kachaDetail.AllEquipmentItemDatas();
        foreach (ItemData singleItem in sourceItemList) {
            switch (singleItem.type) {
                case (int)TeldatiaItemData.TYPE.EQUIPMENT:
                    isEquipItemList.Add(singleItem);
                    break;
                case (int)TeldatiaItemData.TYPE.USE:
                    isUseItemList.Add(singleItem);
                    break;
                case (int)TeldatiaItemData.TYPE.RUNE:
                    isRuneItemList.Add(singleItem);
                    break;
                case (int)TeldatiaItemData.TYPE.WEAPON:
                    isWeaponItemList.Add(singleItem);
                    break;
                default:
                    isOthersItemList.Add(singleItem);
                    break;
            }
        }

        // The order of these calls fixes the order of the type groups on screen.
        showList.AddRange(ItemListSort(isEquipItemList));
        showList.AddRange(ItemListSort(isUseItemList));
        showList.AddRange(ItemListSort(isRuneItemList));
        showList.AddRange(ItemListSort(isWeaponItemList));
        showList.AddRange(ItemListSort(isOthersItemList));

        return showList;
    }

    /// <summary>
    /// Uses the same bucketing as the partner sort, but keyed on kachaLight instead of initialRank.
    /// </summary>
    private List<ItemData> ItemListSort(List<ItemData> originItemList) {
        List<ItemData> showList = new List<ItemData>();

        Dictionary<int, List<ItemData>> rankDictionary = new Dictionary<int, List<ItemData>>();
        List<int> rankList = new List<int>();

        foreach (ItemData item in originItemList) {
            if (rankDictionary.ContainsKey(item.kachaLight)) {
                rankDictionary[item.kachaLight].Add(item);
            } else {
                rankDictionary.Add(item.kachaLight, new List<ItemData>() { item });
            }

            if (!rankList.Contains(item.kachaLight)) {
                rankList.Add(item.kachaLight);
            }
        }

        // 依照稀有度由大至小排序
        rankList.Sort((o1, o2) => o2.CompareTo(o1));

        // 依照物品ID由小至大排序
        foreach (int item in rankList) {
            rankDictionary[item].Sort((o1, o2) => o1.id.CompareTo(o2.id));
            showList.AddRange(rankDictionary[item]);
        }

        return showList;
    }

    private IEnumerator CreateDetails() {
        if (detailList == null) {
            detailList = new List<KachaDetailItemObject>();
        }

        // With no entries the coroutine ends early, and the grid stays hidden as Init left it.
        if (showDatas.Count <= 0) {
            yield break;
        }
        kachaDetailGrid.gameObject.SetActive(true);
        // Example: 12 entries and 8 existing slots add 4 slots, one per frame. With 8 entries and
        // 12 slots, nothing is added and slots 8 to 11 are closed in the loop below.
        int addCount = showDatas.Count - detailList.Count;
        if (addCount > 0) {
            while (addCount > 0) {
                detailList.Add(CreateUtils.CreateByPrefab<KachaDetailItemObject>(originItemPrefab, kachaDetailGrid.transform));
                addCount--;
                yield return null;
            }
        }


        for (int i = 0; i < detailList.Count; i++) {
            if (i >= showDatas.Count) {
                detailList[i].Close();
            } else if (showDatas[i] is PartnerData) {
                detailList[i].SetPartner((PartnerData)showDatas[i]);
            } else if (showDatas[i] is ItemData) {
                // Items are always shown with an amount of 1.
                detailList[i].SetItem((ItemData)showDatas[i], 1);
            } else {
                TeldatiaDebug.LogWarning("KachaDetailWindow.CreateDetails()：未知的類型！");
            }
        }

        // Done after the slots are filled, so the list panel draws above the window and the grid
        // lays out the final set of slots.
        kachaDetailListPanel.depth = panel.depth + 1;
        kachaDetailGrid.Reposition();
    }
    #endregion
}

/*
 * Reward row for the double-reward window: it builds currency and item cells from a Package and
 * adds a toggle that doubles them. Show resets the toggle and fills the remaining-uses label.
 * StartCreatePackage builds the cells and only then makes the toggle clickable. OnToggle checks
 * the window's running count through ExploreDoubleWindow.GetCurrentDouble, then animates every
 * cell between single and doubled amounts. The window reads IsToggle and Package back to count
 * ticks and to gather the ticked packages.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Packet;

public class PackageObject : AcquisitionObject
{
    [SerializeField]
    private UIToggle doubleToggle;
    [SerializeField]
    private BoxCollider doubleToggleCollider;

    [SerializeField]
    private UILabel costAmountText;  //雙倍消費數量
    [SerializeField]
    private UILabel doubleCountText; //雙倍次數

    /// <summary>
    /// Set when the row is built; the window collects it from ticked rows on confirm.
    /// </summary>
    public Package Package { get; private set; }

    public bool IsToggle { get; private set; }
    //道具表現的格子-雙倍
    private List<ItemObjectDoubleDynamic> doubleItemList;


    /// <summary>
    /// Becomes true on the first toggle call and is never reset, so only that first call skips the
    /// animation.
    /// </summary>
    private bool hasToggleInit;
    private int maxDoubleCount;

    public void Show(int doubleCount, int _maxDoubleCount)
    {
        //初始化
        Init();

        maxDoubleCount = _maxDoubleCount;

        //設定目前雙倍UI
        SetDoubleUI();

        //設定可雙倍上限次數
        SetDoubleCountText(doubleCount);

        //格子啟用
        base.gameObject.SetActive(true);
    }

    public IEnumerator StartCreatePackage(string _title, Package _package)
    {
        //初始化參數
        GetPackageData(_package);

        //設定位置
        SetUIAnchor();

        //創建標題
        titleText.text = _title;

        yield return StartCoroutine(CreateMoney());
        yield return StartCoroutine(CreateItem());

        doubleToggleCollider.enabled = true;
    }

    //初始化
    protected override void Init()
    {
        base.Init();

        doubleToggle.value = false;
        // The collider stays off until StartCreatePackage finishes, so the toggle cannot be
        // clicked during the build.
        doubleToggleCollider.enabled = false;
    }

    //設定Double UI
    private void SetDoubleUI()
    {
        //設定消費次數
        costAmountText.text = ParameterData.Find(ParameterEnum.DOUBLE_COST).ToString();
    }

    public void SetDoubleCountText(int doubleCount)
    {
        string color = string.Empty;
        // The label shows remaining uses over the cap: a cap of 5 with 3 used gives (2/5). At 0 or
        // below, the first color tag marks that none are left.
        int currentDouble = maxDoubleCount - doubleCount;

        if (currentDouble <= 0)
        {
            color = "([FF0000]{0}[-]/{1})";
        }
        else
        {
            color = "([FFFB62]{0}[-]/{1})";
        }
        doubleCountText.text = string.Format(color, currentDouble, maxDoubleCount);
    }

    #region 獎勵資訊更改方法
    /// <summary>
    /// 初始化參數
    /// </summary>
    /// <param name="_package"></param>
    private void GetPackageData(Package _package)
    {
        this.Package = _package;
        GetAcquisitionData(_package.acquisition);
    }

    /// <summary>
    /// 創建道具(雙倍)
    /// </summary>
    /// <returns></returns>
    IEnumerator CreateItem()
    {
        //生成雙倍道具獎勵List
        if (doubleItemList == null)
            doubleItemList = new List<ItemObjectDoubleDynamic>();

        //確認是否有道具
        if (itemPacks == null || itemPacks.Count <= 0)
            yield break;

        // Item cells are pooled like the rows: only the shortfall is cloned, one per frame, then
        // all cells are closed, and only as many as there are items are filled.
        int addCount = itemPacks.Count - doubleItemList.Count;
        //大於0代表不夠生成的道具獎勵 
        if (addCount > 0)
        {
            //生成鑽石獎勵格子
            while (addCount > 0)
            {
                doubleItemList.Add(CreateUtils.CreateByPrefab<ItemObjectDoubleDynamic>(originItemPrefab, itemGrid.transform, true));
                addCount--;
                yield return null;
            }
        }
        //將所有道具獎勵生成關閉
        for (int i = 0; i < doubleItemList.Count; i++)
        {
            doubleItemList[i].Close();
            yield return null;
        }

        //啟用鑽石與道具生成列
        itemGrid.gameObject.SetActive(true);
        //生成道具
        for (int i = 0; i < doubleItemList.Count; i++)
        {
            //如果超出現在道具獎勵-1的範圍
            if (i >= itemPacks.Count)
                continue;

            //因為傳入的類別為object
            //先用is判定再轉換類別getItem
            if (itemPacks[i] is Pack)
            {
                // itemPacks holds objects of several types, so each is tested before the cast. Any
                // other type is logged and its cell is left unset.
                Pack pack = (Pack)itemPacks[i];
                doubleItemList[i].SetItem(pack.detail, pack.amount);
            }
            else if (itemPacks[i] is Equipment)
            {
                doubleItemList[i].SetEquipment((Packet.Equipment)itemPacks[i]);
            }
            else if (itemPacks[i] is Treasure)
            {
                doubleItemList[i].SetTreasure((Treasure)itemPacks[i]);
            }
            else
            {
                TeldatiaDebug.LogWarning("PackageObject.CreateItem()：未知的道具類型！");
            }
            itemGrid.Reposition();
            // A 0.1 s pause per item makes the cells appear one by one.
            yield return new WaitForSeconds(0.1f);
        }

        yield break;
    }
    #endregion 獎勵資訊更改方法


    /// <summary>
    /// 動態道具Double Toggle
    /// </summary>
    /// <param name="_isToggle"></param>
    public void OnToggle(bool _isToggle)
    {
        //如果已經超過上限，不給予Check
        if (ExploreDoubleWindow.GetCurrentDouble() >= maxDoubleCount && _isToggle == true)
        {
            // Ticking is refused once the window's count has reached the cap, for example 3 used
            // with a cap of 3. The toggle is forced back off and IsToggle keeps its previous
            // value. Unticking is always allowed.
            this.doubleToggle.value = false;
            return;
        }
        this.IsToggle = _isToggle;

        if (!hasToggleInit)
        {
            // The first call only records the state and does not animate.
            hasToggleInit = true;
            return;
        }
        //MONEY雙重獎勵
        for (int i = 0; i < moneyList.Count; i++)
        {
            //如果超出現在場資獎勵-1的範圍
            if (i >= moneyPacks.Count)
                continue;

            // Cells animate without sound. Money cells past the current currency count are
            // skipped, as are item cells past the item count.
            StartCoroutine(moneyList[i].StartDynamicDouble(this.IsToggle, false));
        }

        //道具與鑽石雙重獎勵
        for (int i = 0; i < doubleItemList.Count; i++)
        {
            //如果超出現在場資獎勵-1的範圍，不給予 
            if (i >= itemPacks.Count)
                continue;

            StartCoroutine(doubleItemList[i].StartDynamicDouble(this.IsToggle, false, false));
        }
    }
}

/*
 * Shows a reward panel for a received package. GetAcquisitionData first splits the package into
 * money packs and a mixed list of item entries. SetUIAnchor then sizes the background and places
 * the item grid from the row counts of those lists. Two coroutines fill pooled widgets one frame
 * at a time: money first, then items. The data step must run before the other two, because both
 * read moneyPacks and itemPacks. The widget lists survive between runs and only ever grow.
 */
using Packet;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AcquisitionObject : MonoBehaviour
{
    #region const
    /// <summary>
    /// Pixel heights used only by SetUIAnchor to compute the background height and the item grid's
    /// vertical position.
    /// </summary>
    private const int BG_ORIGIN_HEIGHT = 62;
    private const int BETWEEN_MONEY_ITEM = 14;
    private const int BG_FINAL_HEIGHT = 10;
    private const int ITEM_GRID_ORIGIN_HEIGHT = 55;
    private const int ITEM_GRID_UNDER_MONEY_HEIGHT = 26;
    #endregion

    /// <summary>
    /// Set by GetAcquisitionData to the acquisition that is being displayed.
    /// </summary>
    public Acquisition Acquisition { get; private set; }

    /// <summary>
    /// Holds only packs whose detail type is Money; packs with a null detail are left out of both
    /// lists.
    /// </summary>
    protected List<Pack> moneyPacks;
    /// <summary>
    /// Typed as object because it mixes Pack, Equipment, Treasure, HolyTreasure and ActivityBonus
    /// entries; CreateItem tells them apart by runtime type.
    /// </summary>
    protected List<object> itemPacks;

    [SerializeField]
    private UISprite bg;
    [SerializeField]
    protected UILabel titleText;
    [SerializeField]
    private UIGrid moneyGrid;
    [SerializeField]
    protected UIGrid itemGrid;
    [SerializeField]
    private GameObject originMoneyPrefab;
    [SerializeField]
    protected GameObject originItemPrefab;
    /// <summary>
    /// Pooled widgets; index i displays entry i of the matching data list, and widgets beyond the
    /// data count stay hidden.
    /// </summary>
    protected List<PackageMoney> moneyList;
    private List<ItemObject> itemList;

    public void Show()
    {
        // Init hides the templates and both grids before the panel appears; the Create coroutines
        // show the grids again once their widgets are reset.
        Init();
        gameObject.SetActive(true);
    }

    protected virtual void Init()
    {
        originMoneyPrefab.SetActive(false);
        originItemPrefab.SetActive(false);
        moneyGrid.gameObject.SetActive(false);
        itemGrid.gameObject.SetActive(false);
    }

    /// <summary>
    /// 開始表演增益內容
    /// </summary>
    public IEnumerator StartCreateAcquisition(string _title, Packet.Package _package)
    {
        // Uses the Package overload, so activity bonuses are included alongside the acquisition's
        // own contents.
        GetAcquisitionData(_package);

        SetUIAnchor();
        titleText.text = _title;

        // Waiting on each nested coroutine means every money widget is filled before item creation
        // starts.
        yield return StartCoroutine(CreateMoney());
        yield return StartCoroutine(CreateItem());
    }

    /// <summary>
    /// 取得內容資料
    /// </summary>
    protected void GetAcquisitionData(Acquisition _acquisition)
    {
        Acquisition = _acquisition;
        moneyPacks = _acquisition.packs.Where(x => x.detail != null && x.detail.type.Equals(PackType.Money)).ToList();

        // The order of these additions is the display order: non-money packs, then equipments,
        // treasures and holy treasures.
        itemPacks = _acquisition.packs.Where(x => x.detail != null && !x.detail.type.Equals(PackType.Money)).Select(x => (object)x).ToList();
        itemPacks.AddRange(_acquisition.equipments.Select(x => (object)x).ToList());
        itemPacks.AddRange(_acquisition.treasures.Select(x => (object)x).ToList());
        itemPacks.AddRange(_acquisition.holyTreasures.Select(x => (object)x).ToList());
    }

    /// <summary>
    /// 取得內容資料
    /// </summary>
    protected void GetAcquisitionData(Packet.Package _package)
    {
        // Same split as the Acquisition overload, plus the package's activity bonuses appended at
        // the end.
        Acquisition = _package.acquisition;
        moneyPacks = _package.acquisition.packs.Where(x => x.detail != null && x.detail.type.Equals(PackType.Money)).ToList();

        itemPacks = _package.acquisition.packs.Where(x => x.detail != null && !x.detail.type.Equals(PackType.Money)).Select(x => (object)x).ToList();
        itemPacks.AddRange(_package.acquisition.equipments.Select(x => (object)x).ToList());
        itemPacks.AddRange(_package.acquisition.treasures.Select(x => (object)x).ToList());
        itemPacks.AddRange(_package.acquisition.holyTreasures.Select(x => (object)x).ToList());
        // Money packs inside activity bonuses are not moved to moneyPacks; they appear as
        // ActivityBonus item entries.
        itemPacks.AddRange(ToObjectList(_package));
    }

    protected void SetUIAnchor()
    {
        // Row count is rounded up; for example, 5 money packs with maxPerLine 4 gives Ceil(1.25) =
        // 2 rows.
        int itemAmount_moneyRow = Mathf.CeilToInt((float)moneyPacks.Count / moneyGrid.maxPerLine);
        int itemAmount_itemRow = Mathf.CeilToInt((float)itemPacks.Count / itemGrid.maxPerLine);

        // Example: 2 money rows of height 40 and 3 item rows of height 80 gives 62 + 80 + 14 + 240
        // + 10 = 406. The money-to-item gap is added only when there is at least one money row.
        bg.height = BG_ORIGIN_HEIGHT
        + itemAmount_moneyRow * (int)moneyGrid.cellHeight
        + (itemAmount_moneyRow == 0 ? 0 : BETWEEN_MONEY_ITEM)
        + itemAmount_itemRow * (int)itemGrid.cellHeight
        + BG_FINAL_HEIGHT;

        Vector3 tempV = itemGrid.transform.localPosition;
        // With no money, the item grid sits at a fixed 55. Otherwise it sits below the money rows;
        // for example, money grid y 100 with 2 rows of 40 gives 100 - 26 - 80 = -6.
        tempV.y = (itemAmount_moneyRow == 0 ? ITEM_GRID_ORIGIN_HEIGHT : moneyGrid.transform.localPosition.y - ITEM_GRID_UNDER_MONEY_HEIGHT - itemAmount_moneyRow * moneyGrid.cellHeight);
        itemGrid.transform.localPosition = tempV;
    }

    #region 增益內容道具創建
    /// <summary>
    /// 創造貨幣
    /// </summary>
    protected IEnumerator CreateMoney()
    {
        // Created once and kept, so later runs reuse widgets instead of instantiating them again.
        if(moneyList == null)
        {
            moneyList = new List<PackageMoney>();
        }
        if(moneyPacks == null || moneyPacks.Count <= 0)
        {
            yield break;
        }

        // Only the shortfall is instantiated. When there are fewer packs than existing widgets,
        // the count is negative and nothing is created.
        int addCount = moneyPacks.Count - moneyList.Count;
        while(addCount > 0)
        {
            moneyList.Add(CreateUtils.CreateByPrefab<PackageMoney>(originMoneyPrefab, moneyGrid.transform, true));
            addCount--;
            // Yielding after each instantiation spreads the creation cost over several frames.
            yield return null;
        }

        for(int i = 0; i < moneyList.Count; i++)
        {
            // All widgets are hidden first, so leftovers from an earlier, larger run stay hidden.
            moneyList[i].gameObject.SetActive(false);
            yield return null;
        }
        moneyGrid.gameObject.SetActive(true);

        for(int i = 0; i < moneyList.Count; i++)
        {
            // Surplus pooled widgets are skipped and remain hidden.
            if(i >= moneyPacks.Count)
            {
                continue;
            }

            moneyList[i].ShowPackageMoney(moneyPacks[i]);
            // Repositioning after each widget makes the grid fill in one entry per frame.
            moneyGrid.Reposition();
            yield return null;
        }

        yield break;
    }

    /// <summary>
    /// 創造道具
    /// </summary>
    private IEnumerator CreateItem()
    {
        if(itemList == null)
        {
            itemList = new List<ItemObject>();
        }
        if(itemPacks == null || itemPacks.Count <= 0)
        {
            yield break;
        }

        // Same pooling rule as CreateMoney: create only the missing widgets.
        int addCount = itemPacks.Count - itemList.Count;
        if(addCount > 0)
        {
            while(addCount > 0)
            {
                itemList.Add(CreateUtils.CreateByPrefab<ItemObject>(originItemPrefab, itemGrid.transform, true));
                addCount--;
                yield return null;
            }
        }

        for(int i = 0; i < itemList.Count; i++)
        {
            // Items are reset with Close rather than by deactivating their GameObject.
            itemList[i].Close();
            yield return null;
        }
        itemGrid.gameObject.SetActive(true);

        for(int i = 0; i < itemList.Count; i++)
        {
            if(i >= itemPacks.Count)
            {
                continue;
            }
            // Dispatch is by runtime type; an entry matching none of these types is logged and its
            // widget is left closed.
            if(itemPacks[i] is Pack)
            {
                Pack _pack = (Pack)itemPacks[i];
                itemList[i].SetItem(_pack.detail, _pack.amount);
            }
            else if(itemPacks[i] is Equipment)
            {
                itemList[i].SetEquipment((Equipment)itemPacks[i]);
            }
            else if(itemPacks[i] is Treasure)
            {
                itemList[i].SetTreasure((Treasure)itemPacks[i]);
            }
            else if(itemPacks[i] is HolyTreasure)
            {
                itemList[i].SetHolyTreasure((HolyTreasure)itemPacks[i]);
            }
            else if(itemPacks[i] is ActivityBonus)
            {
                itemList[i].SetActivityBonus((ActivityBonus)itemPacks[i]);
            }
            else
            {
                TeldatiaDebug.LogWarning("AcquisitionObject.CreateItem()：未知的道具類型！");
            }

            itemGrid.Reposition();
            // Items appear 0.1 seconds apart, so 10 items take about one second to show.
            yield return new WaitForSeconds(0.1f);
        }
    }
    #endregion

    public void Close()
    {
        // Only hides the panel; the pooled widgets and data lists are kept for the next Show.
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 把Packet轉成List物件型態
    /// </summary>
    private List<object> ToObjectList(Package _package)
    {
        // Splits every activity bonus into one ActivityBonus per reward, each wrapping a new
        // Acquisition that holds just that reward and carries the same bonus type. For example, a
        // bonus with 2 packs and 1 equipment yields 3 entries, and so 3 item widgets.
        List<object> allObject = new List<object>();

        if(_package.activityBonus != null && _package.activityBonus.Count > 0)
        {
            foreach(var activityBonus in _package.activityBonus)
            {
                var packs = new List<ActivityBonus>();
                foreach(var pack in activityBonus.acquisition.packs)
                {
                    var acquisition_temp = new Acquisition();
                    acquisition_temp.packs.Add(pack);
                    packs.Add(new ActivityBonus() { type = activityBonus.type, acquisition = acquisition_temp });
                }
                foreach(var equipment in activityBonus.acquisition.equipments)
                {
                    var acquisition_temp = new Acquisition();
                    acquisition_temp.equipments.Add(equipment);
                    packs.Add(new ActivityBonus() { type = activityBonus.type, acquisition = acquisition_temp });
                }
                foreach(var treasure in activityBonus.acquisition.treasures)
                {
                    var acquisition_temp = new Acquisition();
                    acquisition_temp.treasures.Add(treasure);
                    packs.Add(new ActivityBonus() { type = activityBonus.type, acquisition = acquisition_temp });
                }
                foreach(var holyTreasures in activityBonus.acquisition.holyTreasures)
                {
                    var acquisition_temp = new Acquisition();
                    acquisition_temp.holyTreasures.Add(holyTreasures);
                    packs.Add(new ActivityBonus() { type = activityBonus.type, acquisition = acquisition_temp });
                }
                allObject.AddRange(packs.Select(x => (object)x).ToList());
            }
        }

        return allObject;
    }
}

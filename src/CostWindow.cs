/*
 * Hosts the six cost panels and shows one at a time. Each static Open...ByResources call uses the
 * live instance when inst is set; otherwise it asks GetFrontView for a CostWindow and runs the
 * same instance method in that callback. Every instance method follows the same order: hide all
 * panels, fill and activate the matching one, store the confirm callback, then Open. The confirm
 * button runs OnConfirm and then the stored callback.
 */
using System;
using UnityEngine;

public class CostWindow : FrontView
{
    private const string COST = "消耗";

    /// <summary>
    /// Set in Awake and cleared in OnDestroy; while it is null, the static openers load the view
    /// instead of reusing it.
    /// </summary>
    private static CostWindow inst;

    [SerializeField]
    private CostDetailWindow buy;

    /// <summary>
    /// 道具的消耗介面
    /// </summary>
    [SerializeField]
    private CostDetailWindow buyItem;

    /// <summary>
    /// 裝備的消耗介面
    /// </summary>
    [SerializeField]
    private CostDetailWindow buyEquipSlice;

    /// <summary>
    /// 寶物的消耗介面
    /// </summary>
    [SerializeField]
    private CostDetailWindow buyTreasureSlice;

    [SerializeField]
    private CostDetailWindow consumeWindow;
    
    [SerializeField]
    private CostDetailWindow buyHallows;

    /// <summary>
    /// Replaced on every opening, so only the latest caller's action runs; it may be null, since
    /// the consume opener defaults it to null.
    /// </summary>
    private Action confirmFunc;

    private void Awake()
    {
        inst = this;
    }

    /// <summary>
    /// When inst is null, the window opens only inside the callback handed to GetFrontView.
    /// </summary>
    public static void OpenByResources(string _message, ItemData _itemData, int _costAmount, Action _confirmFunc)
    {
        if (inst == null)
        {
            GetFrontView<CostWindow>(costWin =>
            {
                costWin.OpenByScene(_message, _itemData, _costAmount, _confirmFunc);
            });
        }
        else
        {
            inst.OpenByScene(_message, _itemData, _costAmount, _confirmFunc);
        }
    }

    public void OpenByScene(string _message, ItemData _itemData, int _costAmount, Action _confirmFunc)
    {
        // Hiding every panel first is needed because the panels share this window; without it, a
        // panel from an earlier opening would stay visible next to the new one.
        CloseAllWindow();
        SetCostDetailWindow(_message, _itemData, _costAmount);
        confirmFunc = _confirmFunc;
        Open();
    }

    /// <summary>
    /// 打開(商店)消耗資訊介面
    /// </summary>
    /// <param name="_itemData"> 商品的ItemData </param>
    /// <param name="_itemAmount"> 商品數量 </param>
    /// <param name="_costItemData"> 消耗資源或貨幣的ItemData </param>
    /// <param name="_costAmount"> 消耗量 </param>
    /// <param name="_confirmFunc"> 確認後事件 </param>
    public static void OpenStoreByResources(ItemData _itemData, int _itemAmount, ItemData _costItemData, int _costAmount, Action _confirmFunc)
    {
        if (inst == null)
        {
            GetFrontView<CostWindow>(costWin =>
            {
                costWin.OpenStoreByScene(_itemData, _itemAmount, _costItemData, _costAmount, _confirmFunc);
            });
        }
        else
        {
            inst.OpenStoreByScene(_itemData, _itemAmount, _costItemData, _costAmount, _confirmFunc);
        }
    }

    public void OpenStoreByScene(ItemData _itemData, int _itemAmount, ItemData _costItemData, int _costAmount, Action _confirmFunc)
    {
        CloseAllWindow();
        SetStoreCostDetailWindow(_itemData, _itemAmount, _costItemData, _costAmount);
        confirmFunc = _confirmFunc;
        Open();
    }
    
    /// <summary>
    /// confirmAction defaults to null, so a consume prompt can be confirmed without any follow-up
    /// action.
    /// </summary>
    public static void OpenConsumeWinByResources(string title ,string message, object icon, ItemData consumeItem, int consumeCount , Action confirmAction = null)
    {
        if (inst == null)
        {
            GetFrontView<CostWindow>(costWin =>
            {
                costWin.OpenConsumeWinByScene(title,message, icon, consumeItem, consumeCount , confirmAction);
            });
        }

        else
        {
            inst.OpenConsumeWinByScene(title,message, icon, consumeItem, consumeCount , confirmAction);
        }
    }

    public void OpenConsumeWinByScene(string title , string message , object icon , ItemData consumeItem , int consumeCount ,Action confirmAction)
    {
        CloseAllWindow();
        SetConsumeWindow(title,message,icon , consumeItem, consumeCount);
        confirmFunc = confirmAction;
        Open();
    }
    
    
    /// <summary>
    /// 關閉所有Window
    /// </summary>
    public void CloseAllWindow()
    {
        buy.gameObject.SetActive(false);
        buyItem.gameObject.SetActive(false);
        buyEquipSlice.gameObject.SetActive(false);
        buyTreasureSlice.gameObject.SetActive(false);
        buyHallows.gameObject.SetActive(false);
        consumeWindow.gameObject.SetActive(false);
    }

    /// <summary>
    /// 設置購買道具的資訊
    /// </summary>
    /// <param name="_message"> 提示字串 </param>
    /// <param name="_itemData"> 購買物品的ItemData </param>
    /// <param name="_costAmount"> 消耗數量 </param>
    public void SetCostDetailWindow(string _message, ItemData _itemData, int _costAmount)
    {
        buy.SetBuy(_message, _itemData, _costAmount);
        buy.gameObject.SetActive(true);
    }

    /// <summary>
    /// 設置購買商店道具窗格資訊
    /// </summary>
    /// <param name="_itemData"> 商品的ItemData </param>
    /// <param name="_itemAmount"> 商品數量 </param>
    /// <param name="_costItemData"> 消耗資源或貨幣的ItemData </param>
    /// <param name="_costAmount"> 消耗量 </param>
    public void SetStoreCostDetailWindow(ItemData _itemData, int _itemAmount, ItemData _costItemData, int _costAmount)
    {
        // Routes by item type: Equip and EquipWhole share the equipment panel, Treasure and
        // TreasureWhole share the treasure panel, HolyTreasure has its own panel, and any other
        // type uses the generic item panel.
        switch (_itemData.type)
        {
            case (int)ItemType.Equip:
            case (int)ItemType.EquipWhole:
                buyEquipSlice.SetBuyItem(_itemData, _itemAmount,_costItemData, _costAmount);
                buyEquipSlice.gameObject.SetActive(true);
                break;
            case (int)ItemType.Treasure:
            case (int)ItemType.TreasureWhole:
                buyTreasureSlice.SetBuyItem(_itemData, _itemAmount, _costItemData, _costAmount);
                buyTreasureSlice.gameObject.SetActive(true);
                break;
            case (int)ItemType.HolyTreasure:
                buyHallows.SetBuyItem(_itemData, _itemAmount, _costItemData, _costAmount);
                buyHallows.gameObject.SetActive(true);
                break;
            default:
                buyItem.SetBuyItem(_itemData, _itemAmount, _costItemData, _costAmount);
                buyItem.gameObject.SetActive(true);
                break;
        }
    }

    public void SetConsumeWindow(string title ,string message, object icon, ItemData consumeItem, int consumeCount)
    {
        consumeWindow.SetConsume(title,message,icon , consumeItem, consumeCount);
        consumeWindow.gameObject.SetActive(true);
    }

    /// <summary>
    /// OnConfirm, inherited from FrontView, runs before the stored callback, which is skipped when
    /// null.
    /// </summary>
    public void OnConfirmClick()
    {
        OnConfirm();
        if (confirmFunc != null)
            confirmFunc();
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        inst = null;
    }

    /// <summary>
    /// Does nothing when no instance is loaded.
    /// </summary>
    public static void Close()
    {
        if (inst == null) return;

        inst.OnClose();
    }
}

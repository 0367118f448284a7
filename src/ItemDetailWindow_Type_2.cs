/*
 * Single-layout popup for coin-type items (see the class summary), using the same static singleton
 * pattern as ItemDetailWindow: Awake sets inst, OnDestroy clears it, and the static helpers do
 * nothing while inst is null. OpenByScene writes the sprite, name, description and price labels
 * directly before opening.
 */
using System;
using UnityEngine;

/// <summary>
/// 類型2-金幣道具
/// </summary>
public class ItemDetailWindow_Type_2 : FrontView
{
    private static ItemDetailWindow_Type_2 inst;
    [SerializeField]
    private UISprite item;
    [SerializeField]
    private UILabel itemName;
    [SerializeField]
    private UILabel itemDesc;
    [SerializeField]
    private UILabel itemPriceText;
    private void Awake()
    {
        inst = this;
    }

    public static void OpenByResources(ItemData itemData, Transform parent = null, Vector3? localPosition = null)
    {
        OpenByResources(itemData, null, parent, localPosition);
    }

    /// <summary>
    /// With no instance, the window is filled and resFunc is called inside the asynchronous
    /// GetFrontView callback; otherwise both happen immediately on the existing instance.
    /// </summary>
    public static void OpenByResources(ItemData itemData, Action<ItemDetailWindow_Type_2> resFunc, Transform parent = null, Vector3? localPosition = null)
    {
        if(inst == null)
        {
            GetFrontView<ItemDetailWindow_Type_2>(itemDetailWin =>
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

    public void OpenByScene(ItemData itemData, Transform parent = null, Vector3? localPosition = null)
    {
        item.spriteName = itemData.spriteName;
        itemName.text = itemData.name;
        itemDesc.text = itemData.packDescription;
        // The price line is shown only for the GOODS type, as the sale-price label followed by
        // itemData.value; every other type gets an empty line.
        itemPriceText.text = (itemData.type == (int)Constants.ItemType.GOODS) ? "售價：" + itemData.value : string.Empty;

        Open(parent, localPosition);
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

        // Keeps the current parent and only moves the window.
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

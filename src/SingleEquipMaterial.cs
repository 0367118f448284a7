/*
 * Represents one material slot for equipment breakthrough. SetItem binds an item and a required
 * amount, loads the item's icon and writes an owned/required count; UpdateCostAmount rewrites that
 * count from the bag later. A tap opens the material hint window, which calls UpdateCostAmount
 * back, and a hold shows the item tooltip. Both tap and hold do nothing after ClearItem.
 * ItemIconMove plays a short tween on a copy of the icon.
 */
using Packet;
using System.Collections;
using UnityEngine;

/// <summary>
/// 裝備突破的素材格子，包含設定素材的功能
/// </summary>
public class SingleEquipMaterial : MonoBehaviour
{
    [SerializeField]
    private Vector2 itemIconMoveTarget;
    [SerializeField]
    private UITexture itemIcon;
    [SerializeField]
    private UIButton button;
    [SerializeField]
    private UITexture aniEquipIcon;
    [SerializeField]
    private UILabel costAmount;

    [SerializeField]
    private GameObject sliceIcon;//Fragment碎片裝備圖示
    [SerializeField]
    private TweenPosition aniIconTP;
    [SerializeField]
    private TweenAlpha aniIconTA;

    [SerializeField]
    private LongPressListener longPressListener;

    private ItemData itemData;
    private int itemCostAmount;
    private bool needToDoLongPressEvent = false;
    private bool isLongPress = false;

    private void Start()
    {
        // The long-press listener handles both tap and hold. The UIButton field is used only to
        // enable or disable the slot.
        longPressListener.onClick = OnMaterialButtonClickedToDo;
        longPressListener.onLongPress = OnLongPressToDo;
    }

    public void SetItem(ItemData itemData_, int costAmount_)
    {
        itemData = itemData_;
        itemCostAmount = costAmount_;

        ViewManager.Inst.StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset<Texture2D>(itemData.spriteName, (tex_) =>
        {
            if (tex_ != null)
            {
                itemIcon.mainTexture = tex_;
                if (aniEquipIcon != null)
                {
                    aniEquipIcon.mainTexture = tex_;
                }
            }
        }));

        // The slice badge is shown for the four slice item types and hidden otherwise. Both
        // branches tolerate an unassigned sliceIcon.
        if (itemData.type == (int)Constants.ItemType.SLICE_EQUIPMENT
           || itemData.type == (int)Constants.ItemType.SLICE_PARTNER
            || itemData.type == (int)Constants.ItemType.SLICE_PET
            || itemData.type == (int)Constants.ItemType.SLICE_TREASURE)
        {
            if (sliceIcon != null)
            {
                sliceIcon.gameObject.SetActive(true);
            }
        }
        else if (sliceIcon != null)
        {
            sliceIcon.gameObject.SetActive(false);
        }
        Pack stuffPack = TeldatiaModuleManager.dataModule.bagService.FindByItemId(itemData.id);

        // The count reads owned/required, after an NGUI color tag chosen by whether the bag covers
        // the cost. Example: owning 3 against a cost of 5 gives the FF0000 tag followed by 3/5.
        if (stuffPack.amount >= costAmount_)
        {
            costAmount.text = "[321400]";
        }
        else
        {
            costAmount.text = "[FF0000]";
        }
        costAmount.text += stuffPack.amount + "/" + costAmount_;
    }

    /// <summary>
    /// 更新消耗數量
    /// </summary>
    public void UpdateCostAmount()
    {
        // SetItem must have run first, because this reads itemData.id and the stored cost.
        Pack stuffPack = TeldatiaModuleManager.dataModule.bagService.FindByItemId(itemData.id);

        if (stuffPack.amount >= itemCostAmount)
        {
            costAmount.text = "[321400]";
        }
        else
        {
            costAmount.text = "[FF0000]";
        }
        costAmount.text += stuffPack.amount + "/" + itemCostAmount;
    }

    public void ClearItem()
    {
        itemData = null;
        itemIcon.mainTexture = null;
        if (aniEquipIcon != null)
        {
            aniEquipIcon.mainTexture = null;
        }
        costAmount.text = string.Empty;
    }

    /// <summary>
    /// 打開/關閉操作按鈕
    /// </summary>
    /// <param name="isOpen_"></param>
    public void SwitchButton(bool isOpen_)
    {
        button.isEnabled = isOpen_;
    }

    public void ItemIconMove()
    {
        // The coroutine is started by name on this component, so it stops if the slot is
        // deactivated.
        StartCoroutine("IconMove");
    }

    IEnumerator IconMove()
    {
        // Nothing plays unless both tweens are assigned. The animated icon is hidden after a fixed
        // 0.5 seconds, whatever the tweens' own durations are.
        if (aniIconTP == null || aniIconTA == null)
        {
            yield break;
        }
        aniIconTP.ResetToBeginning();
        aniIconTA.ResetToBeginning();
        aniEquipIcon.gameObject.SetActive(true);
        aniIconTP.PlayForward();
        aniIconTA.PlayForward();
        yield return new WaitForSeconds(0.5f);
        aniEquipIcon.gameObject.SetActive(false);
    }

    /// <summary>
    /// 材料按鈕按下
    /// </summary>
    private void OnMaterialButtonClickedToDo(GameObject go_)
    {
        if (itemData == null)
        {
            return;
        }
        // UpdateCostAmount is passed as the hint window's last callback, so that window can have
        // the count refreshed.
        GetEquipMaterialHintWindow.OpenByResources(itemData, GetEquipMaterialHintWindow.HINT_TITLE_TYPE.GetHint, null, null, UpdateCostAmount);
    }

    private void OnLongPressToDo(GameObject go_, bool isPressed_)
    {
        if (itemData == null)
        {
            return;
        }
        if (isPressed_)
        {
            TeldatiaModuleManager.guiModule.ShowItemTooltipResetPosition(gameObject, itemData);
        }
    }
}

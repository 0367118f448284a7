/*
 * Shows a tooltip for the item VIPScrollItem last assigned when its icon is long-pressed; after
 * ClearItemData a press does nothing.
 */
using UnityEngine;
using Packet;

public class VIPLongPressListener : MonoBehaviour
{
    [SerializeField]
    private ItemData materialItemData;
    [SerializeField]
    private LongPressListener longPressListener;
    private bool needToDoLongPressEvent = false;//是否啟動長按道具事件

    void Start()
    {
        // longPressListener must be assigned in the inspector; Start replaces any handler it
        // already had.
        longPressListener.onLongPress = new LongPressListener.OnLongPress(this.OnLongPress);
    }
    public void SetItemData(ItemData _itemData)
    {
        materialItemData = _itemData;
    }
    public void ClearItemData()
    {
        materialItemData = null;
    }
    /// <summary>
    /// 長按啟動
    /// </summary>
    /// <param name="pressObj"></param>
    /// <param name="isPress"></param>
    public void OnLongPress(GameObject pressObj, bool isPress)
    {
        // Hidden reward slots clear their data, so presses on them show nothing.
        if (materialItemData == null)
            return;
        if (isPress)
        {
            TeldatiaModuleManager.guiModule.ShowItemTooltipResetPosition(pressObj, materialItemData);
        }
    }
}

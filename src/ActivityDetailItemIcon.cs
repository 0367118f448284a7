/*
 * Keeps a reward slot's amount label and slice icon matched to thisItem every frame, and shows the
 * item tooltip on long press.
 */
using UnityEngine;
using Packet;

public class ActivityDetailItemIcon : MonoBehaviour {
    [TooltipAttribute("道具數量")]
    public UILabel AmountLabel;
    public ItemAmount thisItem;
    public UISprite SliceIcon;
    private bool needToDoLongPressEvent = false;//是否啟動長按道具事件

    void Start () {

    }

    // Update is called once per frame
    void Update()
    {
        // Until thisItem is assigned the slot draws nothing; after that the label, icon and
        // long-press handler are reapplied each frame, so a replaced reward appears on the next
        // frame.
        if(thisItem != null)
        {
            AmountLabel.text = thisItem.amount.ToString();

            TeldatiaNGUITools.SetSliceIcon(SliceIcon, thisItem.item);

            LongPressListener longPressListener = GetComponent<LongPressListener>();
            if (longPressListener != null)
            {
                longPressListener.onLongPress = new LongPressListener.OnLongPress(this.OnLongPress);
            }
        }
        
    }
    /// <summary>
    /// 長按啟動
    /// </summary>
    /// <param name="pressObj"></param>
    /// <param name="isPress"></param>
    public void OnLongPress(GameObject pressObj, bool isPress)
    {
        // Only the press-down edge opens the tooltip; release does nothing.
        if (isPress)
        {
            TeldatiaModuleManager.guiModule.ShowItemTooltipResetPosition(pressObj, thisItem.item);
        }
    }
}

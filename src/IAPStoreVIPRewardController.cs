/*
 * Fills one VIP reward slot from the reward list at a given index with icon, amount, highlight and
 * slice icon, and keeps the item's data so a long press can show its tooltip. ClearSetupData
 * blanks the visuals for an empty slot.
 */
using UnityEngine;

public class IAPStoreVIPRewardController : MonoBehaviour
{
    public UITexture itemIconsTexture;

    public UILabel itemAmountLabel;

    public GameObject itemHightLight;

    public UISprite sliceIcon;

    ItemData itemData;
    IVipService vipService;
    bool needToDoLongPressEvent = false;

    // Use this for initialization
    void Start()
    {
        // Long press handling is hooked up only when a LongPressListener sits on the same object.
        LongPressListener press = GetComponent<LongPressListener>();
        if (press != null)
        {
            press.onLongPress = OnLongPress;
        }
    }

    public void SetupData(int iIndex)
    {
        vipService = TeldatiaModuleManager.dataModule.vipService;
        // itemData is found by the reward's itemID and is what OnLongPress and the slice icon use.
        itemData = TeldatiaModuleManager.dataModule.bagService.GetItemDataById
            (vipService.vipRewardInfoList[iIndex].itemID);
        GUIModule.SetTexture(itemIconsTexture, vipService.itemIconName(vipService.vipRewardInfoList[iIndex].itemID));
        itemAmountLabel.text = vipService.vipRewardInfoList[iIndex].itemAmount.ToString();
        itemHightLight.SetActive(vipService.vipRewardInfoList[iIndex].hightLightOn);
        TeldatiaNGUITools.SetSliceIcon(sliceIcon, itemData);
    }

    public void OnLongPress(GameObject pressObj, bool isPress)
    {
        // Acts only on the press-down call, and only after SetupData has found item data.
        if (itemData != null && isPress)
        {
            TeldatiaModuleManager.guiModule.ShowItemTooltipResetPosition(pressObj, itemData);
        }
    }

    public void ClearSetupData()
    {
        GUIModule.SetTexture(itemIconsTexture, string.Empty);
        itemAmountLabel.text = string.Empty;
        itemHightLight.SetActive(false);
        sliceIcon.atlas = null;
    }
}

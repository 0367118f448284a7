/*
 * Shows one treasure-slice stack in the composite list. SetTreasureClip stores the bag item and
 * the controller, then fills the icon from the controller's shared texture, the name, the count
 * and the exclusive partner's job icon. The count turns red below the amount needed to combine,
 * and the reminder shows once enough are held. A click passes the item to the controller's
 * TreasureSliceSelected.
 */
using UnityEngine;
using Packet;

public class SingleTreasureClipUI : MonoBehaviour
{
    protected Pack sliceItem;
    [SerializeField] private UIButton button;
    [SerializeField] protected UITexture treasureClipIcon;
    [SerializeField] private UILabel treausreClipName;
    [SerializeField] private UILabel amount;
    [SerializeField] private UISprite jobIcon;
    [SerializeField] private GameObject sliceIcon;
    [SerializeField] private GameObject remindObject;

    private TreasureSliceListController treasureSliceListController;

    //----------------
    public Pack TREASURE_SLICE_ITEM
    {
        get
        {
            return sliceItem;
        }
    }

    //----------------
    void Start()
    {
        // EventDelegate.Set replaces any existing click handler rather than adding a second one.
        EventDelegate.Set(button.onClick, OnButtonClickedToDo);
    }
    //----------------
    public void SetTreasureClip(Pack item_, TreasureSliceListController treasureSliceListController_)
    {
        sliceItem = item_;
        treasureSliceListController = treasureSliceListController_;

        SetTexture();
        treausreClipName.text = sliceItem.detail.name;
        UpdateSliceAmount();

        TreasureData treasureData_ = TeldatiaModuleManager.dataModule.treasureService.GetTreasureDataBySliceID(item_.detail.id);
        GUIModule.SetSprite(jobIcon, treasureData_.exclusivePartner.jobType.iconAtlas, treasureData_.exclusivePartner.jobType.icon);

        // The slice badge is optional; cells without one skip it.
        if (sliceIcon != null)
        {
            TeldatiaNGUITools.SetSliceIcon(sliceIcon, item_.detail);
        }
    }

    protected virtual void SetTexture()
    {
        TeldatiaModuleManager.guiModule.SetDynamicBatchingTexture(treasureSliceListController.GetDBTexture(), sliceItem.detail.spriteName, treasureClipIcon);
    }

    public void UpdateSliceAmount()
    {
        TreasureData treasureData_ = TeldatiaModuleManager.dataModule.treasureService.GetTreasureDataBySliceID(sliceItem.detail.id);
        int needAmount_ = treasureData_.compositeSliceItemAmount;
        // NGUI color prefix: with a need of 5, holding 3 gives "[FF0000]3" in red and the reminder
        // off, while holding 5 gives "[FFFFFF]5" and the reminder on.
        if (sliceItem.amount < needAmount_)
        {
            amount.text = "[FF0000]";
        }
        else
        {
            amount.text = "[FFFFFF]";
        }
        amount.text += sliceItem.amount.ToString();
        remindObject.SetActive(sliceItem.amount >= treasureData_.compositeSliceItemAmount);
    }

    protected virtual void OnButtonClickedToDo()
    {
        // Forwards the stored bag item, so the controller acts on the item as it was when
        // SetTreasureClip last ran.
        treasureSliceListController.TreasureSliceSelected(sliceItem);
    }
}

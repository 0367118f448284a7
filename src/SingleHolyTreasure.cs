/*
 * A list entry for one owned holy treasure inside a HolyTreasureSystem. SetHolyTreasure stores the
 * treasure, its parent system and a partner id, then refreshes the name and icon. Start refreshes
 * as well, so the content shows whichever of the two runs last. A tap asks the parent to switch to
 * this treasure's id, and a long press shows its item tooltip.
 */
using UnityEngine;
using Packet;

public class SingleHolyTreasure : MonoBehaviour
{
    private HolyTreasure holyTreasure;
    private long selectedPartnerID = -1;
    
    [SerializeField]
    private UITexture holyTreasureIcon;
    [SerializeField]
    private UILabel holyTreasureName;
    [SerializeField]
    private LongPressListener longPressListener;
        
    //parent
    private HolyTreasureSystem holyTreasureSystem;

    private bool needToDoLongPressEvent;

    public int HOLY_TREASURE_SID
    {
        get
        {
            // Returns 0 while no treasure has been assigned; otherwise it returns the instance id
            // that a tap sends.
            if (this.holyTreasure == null)
            {
                return 0;
            }
            return this.holyTreasure.id;
        }
    }

    void Start()
    {
        longPressListener.onClick = OnTreasureButtonClickedToDo;
        longPressListener.onLongPress = OnTreasureLongPress;
        // UpdateContent exits quietly when no treasure is set yet, so calling it from Start before
        // SetHolyTreasure is harmless.
        UpdateContent();
    }

    public void SetHolyTreasure(HolyTreasure holyTreasure_, long selectedPartnerID_, HolyTreasureSystem holyTreasureSystem_)
    {
        this.holyTreasure = holyTreasure_;
        holyTreasureSystem = holyTreasureSystem_;
        selectedPartnerID = selectedPartnerID_;
        UpdateContent();
    }

    private void UpdateContent()
    {
        if (this.holyTreasure == null)
        {
            return;
        }
        // The static data is looked up by holyTreasureId, while HOLY_TREASURE_SID and taps use id.
        // If no data is found, the name and icon are left as they were.
        var treasureData = TeldatiaModuleManager.dataModule.holyTreasureService.GetHolyTreasureData(holyTreasure.holyTreasureId);
        if (treasureData == null)
        {
            return;
        }
        
        
        // The name comes from the treasure's own detail, not from treasureData, which only
        // supplies the sprite name.
        holyTreasureName.text = holyTreasure.detail.name;
        TeldatiaModuleManager.guiModule.SetDynamicBatchingTexture(holyTreasureSystem.GetDBTexture(),treasureData.spriteName, holyTreasureIcon);
    }


    public void OnTreasureButtonClickedToDo(GameObject obj_)
    {
        holyTreasureSystem.SendChangeHolyTreasure(this.holyTreasure.id);
    }

    public void OnTreasureLongPress(GameObject obj_, bool isPress_)
    {
        // The tooltip opens only when the press starts; the release call with false does nothing.
        if (isPress_)
        {
            TeldatiaModuleManager.guiModule.ShowItemTooltipResetPosition(this.gameObject, this.holyTreasure.detail.itemId);
        }
    }
}

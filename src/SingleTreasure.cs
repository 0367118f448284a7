/*
 * One entry in a treasure list. SetTreasure binds an owned treasure, the selected companion id and
 * the TreasureSystem that owns the list, then fills the name, job icon and exclusive partner name.
 * The icon comes from the system's dynamic-batching texture. Start wires a LongPressListener: a
 * tap asks the system to send a change request for this treasure, and a long press opens the
 * detail window. Start also calls UpdateContent, which returns early until a treasure is set, so
 * the content ends up filled whether SetTreasure runs before or after Start.
 */
using UnityEngine;


public class SingleTreasure : MonoBehaviour
{
    /// <summary>
    /// Holds the template id (treasureId), not the serial id that TREASURE_SID returns.
    /// </summary>
    long treasureID = -1;
    long selectedPartnerID = -1;    
    TreasureUIType treasureType = TreasureUIType.unload;
    Packet.Treasure treasure = null;
    [SerializeField]
    UITexture treasureIcon;
    [SerializeField]
    UILabel treasureName;
    [SerializeField]
    UISprite treasureJobTypeIcon;    
    [SerializeField]
    LongPressListener longPressListener;
    [SerializeField]
    UILabel exclusivePartnerName;
    TreasureSystem treasureSystem = null;
    bool needToDoLongPressEvent = false;

    public enum TreasureUIType
    {
        unload, treasure
    }

    /// <summary>
    /// Gives 0 while no treasure is bound, otherwise the serial id.
    /// </summary>
    public int TREASURE_SID
    {
        get
        {
            if (treasure == null)
            {
                return 0;
            }
            else
            {
                return treasure.id;
            }
        }
    }

    public TreasureUIType TREASURE_UI_TYPE
    {
        get
        {
            return treasureType;
        }
    }

    // Use this for initialization
    void Start()
    {
        longPressListener.onClick = this.OnTreasureButtonClickedToDo;
        longPressListener.onLongPress = this.OnTreasureLongPress;
        UpdateContent();
    }

    /// <summary>
    /// treasure_ is dereferenced right away, so it must not be null.
    /// </summary>
    public void SetTreasure(Packet.Treasure treasure_, long selectedPartnerID_,TreasureSystem treasureSystem_)
    {
        treasure = treasure_;
        treasureSystem = treasureSystem_;
        treasureID = treasure.treasureId;
        selectedPartnerID = selectedPartnerID_;
        treasureType = TreasureUIType.treasure;
        UpdateContent();
    }

    private void UpdateContent()
    {
        if (treasure == null)
        {
            return;
        }

        TreasureData treasureData = TeldatiaModuleManager.dataModule.treasureService.GetTreasureData(treasure.treasureId);
        // Without template data the labels and icon keep their previous content.
        if (treasureData == null)
        {
            return;
        }
        treasureName.text = treasure.detail.name;
        // A treasure without an exclusive partner shows no job icon and no partner name.
        if (treasure.detail.exclusivePartner != null)
        {
            GUIModule.SetSprite(treasureJobTypeIcon, treasure.detail.exclusivePartner.jobType.iconAtlas, treasure.detail.exclusivePartner.jobType.icon);
        }
        // Picks the icon named by the template's spriteName out of the texture shared by
        // treasureSystem.
        TeldatiaModuleManager.guiModule.SetDynamicBatchingTexture(treasureSystem.GetDBTexture(), treasureData.spriteName, treasureIcon);
        exclusivePartnerName.text = treasure.detail.exclusivePartner != null ? treasure.detail.exclusivePartner.name : string.Empty;
    }

    /// <summary>
    /// Uses treasure and treasureSystem, so it only works after SetTreasure.
    /// </summary>
    public void OnTreasureButtonClickedToDo(GameObject obj_)
    {        
        treasureSystem.SendChangeTreasure(treasure.id);
    }

    public void OnTreasureLongPress(GameObject obj_, bool isPress_)
    {
        // Only the press-down edge opens the detail window; the release is ignored.
        if (isPress_)
        {
            TreasureSystemDetailWindow.OpenByResources(treasure, this.transform, Vector3.zero);
        }
    }
}

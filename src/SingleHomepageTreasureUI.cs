/*
 * Shows one owned treasure in the home treasure list. SetTreasure fills the name, the exclusive
 * partner's name and job icon, the icon from the list controller's shared texture, and who is
 * using it. A tap selects the treasure through the controller, and releasing after a long press
 * opens the detail window. SetTexture and both input handlers are virtual so subclasses can change
 * them.
 */
using UnityEngine;
using Packet;

public class SingleHomepageTreasureUI : MonoBehaviour
{
    protected Treasure treasure;

    [SerializeField] private LongPressListener longPressListener;
    [SerializeField] protected UITexture treasureIcon;
    [SerializeField] private UITexture treasureUserIcon;
    [SerializeField] private UILabel useState;
    [SerializeField] private UILabel treasureName;
    [SerializeField] private UISprite jobTypeIcon;
    [SerializeField] private UILabel exclusivePartnerName;
    [SerializeField] private GameObject remindObject;

    private HomepageTreasureListController homepageTreasureListController;

    /// <summary>
    /// Set when a long press begins and cleared on release, so the detail window opens once per
    /// long press, at release time.
    /// </summary>
    private bool needToDoLongPressEvent;

    //----------------
    public Treasure TREASURE
    {
        get
        {
            return treasure;
        }
    }
    //----------------
    void Start()
    {
        longPressListener.onClick = OnButtonClickedToDo;
        longPressListener.onLongPress = OnlongPress;
    }
    //----------------
    public void SetTreasure(Treasure treasure_, HomepageTreasureListController homepageTreasureListController_)
    {
        treasure = treasure_;
        homepageTreasureListController = homepageTreasureListController_;

        TreasureData treasureData_ = TeldatiaModuleManager.dataModule.treasureService.GetTreasureData(treasure.treasureId);
        UpdateTreasureUser();
        SetTexture();
        treasureName.text = treasureData_.name;
        // Reads exclusivePartner without a null check, so every treasure shown here needs an
        // exclusive partner in its data.
        exclusivePartnerName.text = treasureData_.exclusivePartner.name;
        GUIModule.SetSprite(jobTypeIcon, treasureData_.exclusivePartner.jobType.iconAtlas, treasureData_.exclusivePartner.jobType.icon);

        UpdateRemingObject();
    }

    protected virtual void SetTexture()
    {
        TeldatiaModuleManager.guiModule.SetDynamicBatchingTexture(homepageTreasureListController.GetDBTexture(), treasure.detail.spriteName, treasureIcon);
    }

    public void UpdateRemingObject()
    {
        // The reminder is always hidden, whatever the treasure's state.
        remindObject.SetActive(false);
    }

    public void UpdateTreasureUser()
    {
        // The default icon is kept when nobody holds the treasure; otherwise the holder's icon is
        // used.
        string iconName_ = "ImgHeroIcon_000";
        Partner partner_ = TeldatiaModuleManager.dataModule.treasureService.GetTreasureUser(treasure.id);
        if (partner_ == null)
        {
            useState.text = TeldatiaModuleManager.dataModule.GetGameText("EQUIP_USE_STATE_NOONE_USE");
        }
        else
        {
            iconName_ = partner_.detail.icon;
            useState.text = TeldatiaModuleManager.dataModule.GetGameText("EQUIP_USE_STATE_USING");
        }

        // The icon loads asynchronously on ViewManager's coroutine runner and is assigned only
        // when the callback fires.
        ViewManager.Inst.StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset<Texture2D>(iconName_, (tex_) =>
        {
            treasureUserIcon.mainTexture = tex_;
        }));


    }

    protected virtual void OnButtonClickedToDo(GameObject obj_)
    {
        homepageTreasureListController.TreasureSelected(treasure.id);
    }

    protected virtual void OnlongPress(GameObject obj_, bool isPress_)
    {
        // A press only arms the flag, and the window opens on the release that follows.
        if (isPress_)
        {
            needToDoLongPressEvent = true;
        }
        else if(needToDoLongPressEvent)
        {
            needToDoLongPressEvent = false;
            TreasureSystemDetailWindow.OpenByResources(treasure, transform, Vector3.zero);
        }

    }

}

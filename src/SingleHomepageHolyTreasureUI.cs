/*
 * A homepage entry for one holy treasure. It shows the treasure's icon and name, which partner
 * uses it, and a reminder marker. SetTreasure stores the treasure and the
 * HomepageHolyTreasureSystem that owns it and fills all parts. A click reports the treasure's
 * instance id to that system. SetTexture and the click handler are virtual so subclasses can
 * change them.
 */
using UnityEngine;
using Packet;

public class SingleHomepageHolyTreasureUI : MonoBehaviour
{
    protected HolyTreasure holyTreasure;
    
    [SerializeField] 
    private UIButton button;
    [SerializeField]
    protected UITexture holyTreasureIcon;
    [SerializeField]
    private UITexture treasureUserIcon;
    [SerializeField]
    private UILabel useState;
    [SerializeField]
    private UILabel holyTreasureName;
    [SerializeField]
    private GameObject remindObject;

    private HomepageHolyTreasureSystem homepageHolyTreasureSystem;

    public HolyTreasure HOLY_TREASURE
    {
        get
        {
            return holyTreasure;
        }
    }
        
    void Start()
    {
        // EventDelegate.Add appends to onClick and keeps any delegates set in the inspector.
        EventDelegate.Add(button.onClick, OnButtonClickedToDo);
    }

    public void SetTreasure(HolyTreasure holyTreasure_, HomepageHolyTreasureSystem homepageHolyTreasuresystem_)
    {
        // Both fields are assigned before SetTexture and UpdateTreasureUser, because those methods
        // read them.
        holyTreasure = holyTreasure_;
        homepageHolyTreasureSystem = homepageHolyTreasuresystem_;
        var equipData = TeldatiaModuleManager.dataModule.holyTreasureService.GetHolyTreasureData(holyTreasure.holyTreasureId);
        SetTexture();
        UpdateTreasureUser();
        // The label uses the name from the service's data record, while the icon uses
        // holyTreasure.detail.spriteName.
        holyTreasureName.text = equipData.name;
        UpdateRemingObject();
    }

    protected virtual void SetTexture()
    {
        TeldatiaModuleManager.guiModule.SetDynamicBatchingTexture(homepageHolyTreasureSystem.GetDBTexture(), holyTreasure.detail.spriteName, holyTreasureIcon);
    }
    
    public void UpdateRemingObject()
    {
        // The reminder marker is always hidden here, whatever the treasure's state.
        remindObject.SetActive(false);
    }

    public void UpdateTreasureUser()
    {
        // This default hero icon is loaded when the service reports no partner using the treasure.
        string icon = "ImgHeroIcon_000";
        Partner partner = TeldatiaModuleManager.dataModule.holyTreasureService.GetHolyTreasureUser(holyTreasure.id);
        if (partner == null)
        {
            useState.text = TeldatiaModuleManager.dataModule.GetGameText("EQUIP_USE_STATE_NOONE_USE");
        }
        else
        {
            icon = partner.detail.icon;
            useState.text = TeldatiaModuleManager.dataModule.GetGameText("EQUIP_USE_STATE_USING");
        }
        
        // The load runs as a coroutine on ViewManager.Inst rather than on this component. The
        // loaded texture is assigned even if it is null.
        ViewManager.Inst.StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset<Texture2D>(icon, delegate(Texture2D tex_)
        {
            treasureUserIcon.mainTexture = tex_;
        }));
    }


    /// <summary>
    /// Sets whether the button is enabled, which turns clicks on or off.
    /// </summary>
    public void SwitchButton(bool idOpen_)
    {
        button.isEnabled = idOpen_;
    }

    //EventDelegate
    protected virtual void OnButtonClickedToDo()
    {
        homepageHolyTreasureSystem.HolyTreasureSelected(holyTreasure.id);
    }
}

/*
 * One row in the partner's equipment selection list. SetChangedEquipment binds a partner, item,
 * owning window and shared batched texture, then fills the icon, name, job icon, forge level,
 * stars, power level and unidentified marker. Start subscribes the long-press listener: a click on
 * an item no partner uses goes to the window's comparison check, and a press opens the detail
 * window.
 */
using Packet;
using System;
using UnityEngine;

public class SinglePartnerCanWearEquip : MonoBehaviour
{
    [SerializeField]
    private LongPressListener longPressListener;
    [SerializeField]
    private UITexture equipIcon;
    [SerializeField]
    private UILabel equipName;
    [SerializeField]
    private UISprite jobIcon;
    [SerializeField]
    private GameObject notIdentifyHint;
    [SerializeField]
    private UILabel powerLevel;
    [SerializeField]
    private UILabel forgeLevel;
    [SerializeField]
    private TeldatiaUIStars starIcons;
    private Packet.Partner partner;
    private Packet.Equipment equipment;
    private DynamicBatchingTexture dbTexture;
    private SelectEquipForPartnerWindow selectWindow;
    private ChangeEquipType changeType;
    private bool needToDoLongPressEvent;

    /// <summary>
    /// The item's current user is looked up at click time, so a click does nothing once any partner
    /// wears the item.
    /// </summary>
    private void OnEquipButtonClickedToDo(GameObject obj_)
    {
        Packet.Partner partner = TeldatiaModuleManager.dataModule.equipService.GetEquipmentUser(this.EQUIPMENT_SID);
        Action action = delegate {
            this.selectWindow.CheckOpenCompareEquipWindow(this.equipment);
        };
        if (partner == null)
        {
            action();
        }
    }

    private void OnLongPress(GameObject obj_, bool isPress_)
    {
        // Acts only when the long press starts, not when it is released.
        if (isPress_)
        {
            EquipmentSystemDetilWindow.OpenByResources(this.equipment, null, null, null);
        }
    }

    private void Start()
    {
        // Start runs once per instance, so these handlers are attached a single time however often
        // the row is rebound.
        this.longPressListener.onClick += new UIEventListener.VoidDelegate(this.OnEquipButtonClickedToDo);
        this.longPressListener.onLongPress += new LongPressListener.OnLongPress(this.OnLongPress);
    }

    public void SetChangedEquipment(Packet.Partner partner_, Packet.Equipment changedEquipment_, SelectEquipForPartnerWindow selectWindow_, DynamicBatchingTexture dbTexture_)
    {
        this.partner = partner_;
        this.equipment = changedEquipment_;
        this.selectWindow = selectWindow_;
        this.dbTexture = dbTexture_;
        this.changeType = ChangeEquipType.Equip;
        this.UpdateContent();
    }

    /// <summary>
    /// Does not set equipment, so on a fresh row UpdateContent returns at once and EQUIPMENT_SID
    /// reports -1.
    /// </summary>
    public void SetUnloadEquip(Packet.Partner partner_, SelectEquipForPartnerWindow selectWindow_)
    {
        this.partner = partner_;
        this.selectWindow = selectWindow_;
        this.changeType = ChangeEquipType.Unload;
        this.UpdateContent();
    }

    public void UpdateIdentifyHint()
    {
        // An isIdentify of 0 marks the item as unidentified and shows the marker.
        this.notIdentifyHint.SetActive(this.equipment.isIdentify == 0);
    }

    private void UpdateContent()
    {
        // Rows without an item keep their template visuals.
        if (this.equipment == null)
        {
            return;
        }
        ItemData data = TeldatiaModuleManager.dataModule.equipService.GetEquipData(this.equipment.equipId);
        if (data != null)
        {
            // The icon is drawn from the batched texture by sprite name; that texture may be null
            // if its creation failed.
            TeldatiaModuleManager.guiModule.SetDynamicBatchingTexture(this.dbTexture, data.spriteName, this.equipIcon);
            this.equipName.text = data.name;
            JobData jobData = TeldatiaModuleManager.dataModule.equipService.GetJobDataByID(data.lockType);
            GUIModule.SetSprite(this.jobIcon, jobData.iconAtlas, jobData.icon);
            // A forge level of 0 or less shows nothing, and 3 shows "+3".
            if (this.equipment.forgeLv <= 0)
            {
                this.forgeLevel.text = string.Empty;
            }
            else
            {
                this.forgeLevel.text = "+" + this.equipment.forgeLv;
            }
            // Shows rankMax stars with starRank of them lit.
            this.starIcons.SetStarIconShow(TeldatiaUIStars.StarShowTypeEnum.setActive, this.equipment.detail.rankMax, this.equipment.starRank);
            this.powerLevel.text = TeldatiaModuleManager.dataModule.equipService.GetEquipPowerLevel(this.equipment.detail, this.equipment.forgeLv).ToString();
            this.UpdateIdentifyHint();
        }
    }

    public void UpdateUser()
    {
    }

    /// <summary>
    /// Returns -1 when no item is bound, so lookups by sid in the window skip unbound rows.
    /// </summary>
    public int EQUIPMENT_SID
    {
        get
        {
            if (this.equipment == null)
            {
                return -1;
            }
            return this.equipment.sid;
        }
    }

    public ChangeEquipType CHANGE_EQUIP_TYPE =>
        this.changeType;

    /// <summary>
    /// Lookups in SelectEquipForPartnerWindow match rows by sid and Equip type together.
    /// </summary>
    public enum ChangeEquipType
    {
        Unload,
        Equip
    }
}

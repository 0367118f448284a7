/*
 * Shows one equipment cell in the homepage equipment list. SetEquipment stores the equipment and
 * its HomepageEquipListController. If no item data exists, it destroys the object; otherwise it
 * draws icon, name and job sprite, then calls the public Update methods. Those methods can also be
 * called on their own later to refresh the wearer, forge level and power, stars, identify hint and
 * reminder. Start hooks the button. A click selects the equipment on the controller, clears its
 * new flag, and passes 1 and the sid to ViewManager.ChangeCurrentParameter.
 */
using System.Collections.Generic;
using Packet;
using UnityEngine;

/// <summary>
/// 單一的裝備物件UI
/// </summary>
public class SingleHomepageEquipUI : MonoBehaviour
{
    /// <summary>
    /// 裝備物件
    /// </summary>
    protected Equipment equipment;

    #region NGUI欄位

    /// <summary>
    /// 裝備按鈕
    /// </summary>
    [SerializeField]
    private UIButton equipButton;

    /// <summary>
    /// 裝備圖示
    /// </summary>
    [SerializeField]
    protected UITexture equipIcon;

    /// <summary>
    /// 裝備配置狀態
    /// </summary>
    [SerializeField]
    private UITexture equipUserIcon;

    /// <summary>
    /// 裝備被誰配置狀態
    /// </summary>
    [SerializeField]
    private UILabel useStatus;

    /// <summary>
    /// 裝備強化level
    /// </summary>
    [SerializeField]
    private UILabel equipForgeLvText;

    /// <summary>
    /// 裝備名稱
    /// </summary>
    [SerializeField]
    private UILabel equipName;

    /// <summary>
    /// 裝備戰力
    /// </summary>
    [SerializeField]
    private UILabel powerLevel;

    /// <summary>
    /// 裝備屬性類型
    /// </summary>
    [SerializeField]
    private UISprite jobIcon;

    /// <summary>
    /// 裝備稀有度
    /// </summary>
    [SerializeField]
    private UIGrid starGrid;

    /// <summary>
    /// 裝備星等ICON
    /// </summary>
    [SerializeField]
    private TeldatiaUIStars starRankIcons;

    /// <summary>
    /// 沒鑑定過
    /// </summary>
    [SerializeField]
    private GameObject notIdentifyHint;

    /// <summary>
    /// 吸灌提醒
    /// </summary>
    [SerializeField]
    private GameObject remindObject;

    #endregion

    /// <summary>
    /// 裝備列表
    /// </summary>
    private HomepageEquipListController equipListController;

    #region 初始化設定

    // Use this for initialization
    private void Start()
    {
        // Hooked in Start, separately from SetEquipment, so the click handler is added once per
        // cell.
        EventDelegate.Add(this.equipButton.onClick, this.OnEquipButtonClickedToDo);
    }

    /// <summary>
    /// 取得這個裝備物件的sid
    /// </summary>
    public int EQUIPMENT_SID
    {
        // Reads this.equipment, so it is only usable after SetEquipment has stored one.
        get { return this.equipment.sid; }
    }

    /// <summary>
    /// 設定裝備
    /// </summary>
    /// <param name="equipment_"></param>
    /// <param name="equipListController_"></param>
    public void SetEquipment(Equipment equipment_, HomepageEquipListController equipListController_)
    {
        this.equipment = equipment_;
        this.equipListController = equipListController_;
        // 當使用的裝備為無裝備
        ItemData equipData_ = TeldatiaModuleManager.dataModule.equipService.GetEquipData(this.equipment.equipId);
        // Without item data the cell destroys itself and returns before any display or
        // controller-dependent work.
        if (equipData_ == null)
        {
            DestroyImmediate(base.gameObject);
            return;
        }
        //顯示裝備圖示
        this.SetTexture();

        //顯示裝備名稱
        this.equipName.text = equipData_.name;

        // 設定裝備屬職類型
        JobData jobData_ = TeldatiaModuleManager.dataModule.equipService.GetJobDataByID(equipData_.lockType);
        GUIModule.SetSprite(this.jobIcon, jobData_.iconAtlas, jobData_.icon);

        //顯示裝備誰穿戴這個裝備
        this.UpdateUser();

        //顯示此裝備強化度和裝備戰力
        this.UpdateForgeLevel();

        // 顯示星等
        this.UpdateStarRank();

        #region 初始化鑑定提示
        //沒有鑑定過就會顯示N
        this.UpdateIdentifyHint();
        #endregion

        // 更新拔絲吞噬提示
        UpdateRemindObject();
    }

    /// <summary>
    /// 設定圖片
    /// </summary>
    protected virtual void SetTexture()
    {
        TeldatiaModuleManager.guiModule.SetDynamicBatchingTexture(
            equipListController.GetDBTexture(),
            this.equipment.detail.spriteName, this.equipIcon);
    }
    #endregion

    #region 其他顯示觸發
    /// <summary>
    /// 顯示這個裝備被那個夥伴穿著
    /// </summary>
    public void UpdateUser()
    {
        // 顯示誰穿此裝備
        Partner equipmentUser_ = TeldatiaModuleManager.dataModule.equipService.GetEquipmentUser(this.equipment.sid);

        string texName_ = string.Empty;

        // With no wearer, the default hero icon name and the "no one uses" text are used;
        // otherwise the wearer's icon and the "using" text.
        if (equipmentUser_ == null)
        {
            texName_ = "ImgHeroIcon_000";
            this.useStatus.text = TeldatiaModuleManager.dataModule.GetGameText("EQUIP_USE_STATE_NOONE_USE");
        }
        else
        {
            texName_ = equipmentUser_.detail.icon;
            this.useStatus.text = TeldatiaModuleManager.dataModule.GetGameText("EQUIP_USE_STATE_USING");
        }

        // The load is hosted on ViewManager.Inst. A null texture is ignored, so a failed load
        // keeps whatever icon was shown before.
        ViewManager.Inst.StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset<Texture2D>(texName_, (tex_) =>
        {
            if (tex_ != null)
            {
                this.equipUserIcon.mainTexture = tex_;
            }
        }));
    }

    /// <summary>
    /// 顯示此裝備強化度和裝備戰力
    /// </summary>
    public void UpdateForgeLevel()
    {
        ItemData equipData_ = TeldatiaModuleManager.dataModule.equipService.GetEquipData(this.equipment.equipId);

        // Same rule as elsewhere: "+" followed by forgeLv when positive, empty otherwise.
        if (this.equipment.forgeLv <= 0)
        {
            //顯示裝備強化level
            this.equipForgeLvText.text = string.Empty;

        }
        else
        {
            this.equipForgeLvText.text = "+" + this.equipment.forgeLv;
        }

        // 顯示裝備戰力
        this.powerLevel.text = TeldatiaModuleManager.dataModule.equipService.GetEquipPowerLevel(this.equipment.detail, this.equipment.forgeLv).ToString();
    }

    /// <summary>
    /// 顯示星等
    /// </summary>
    public void UpdateStarRank()
    {
        // Uses the switchStarSprite mode, whereas the decomposition and partner rows use
        // setActive.
        starRankIcons.SetStarIconShow(TeldatiaUIStars.StarShowTypeEnum.switchStarSprite, equipment.detail.rankMax, equipment.starRank);
        this.starGrid.Reposition();
    }

    /// <summary>
    /// 顯示鑑定提示
    /// </summary>
    public void UpdateIdentifyHint()
    {
        this.notIdentifyHint.gameObject.SetActive(this.equipment.isIdentify == 0);
    }

    /// <summary>
    /// 顯示裝備可以吸灌或進化
    /// </summary>
    public void UpdateRemindObject()
    {
        // The reminder is shown when either forging or evolving is possible.
        this.remindObject.SetActive(this.equipment.IsCanForge() || this.equipment.IsCanEvolve());
    }

    /// <summary>
    /// 切換按鈕是否啟用
    /// </summary>
    public void SwitchButton(bool isOpen_)
    {
        this.equipButton.isEnabled = isOpen_;
    }
    #endregion

    #region 事件處理
    /// <summary>
    /// 按下裝備按鈕時觸發
    /// </summary>
    protected virtual void OnEquipButtonClickedToDo()
    {
        // Selection is reported before IsNew is cleared, so the controller still sees the item as
        // new during EquipSelected.
        this.equipListController.EquipSelected(this.equipment);

        if (equipment.IsNew == true)
        {
            equipment.IsNew = false;
        }

        // Passes a two-item list: the value 1 followed by this equipment's sid.
        ViewManager.ChangeCurrentParameter(new List<int>() { 1, equipment.sid });
    }
    #endregion
}

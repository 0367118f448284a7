/*
 * Shows one equipment row in the decomposition list. SetEquipment fills in name, icon, job sprite,
 * forge level, stars, decomposition reward and the unidentified hint. It then starts CheckHole on
 * ViewManager.Inst to show gem socket icons, and wires a long-press listener. A tap selects the
 * item on the EquipDecompositeController, and a long press opens the equipment detail window.
 * SetTexture and the tap handler are virtual, so subclasses can change the icon source and the tap
 * action.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Packet;
using UnityEngine;

public class SingleCanDecompositeEquipUI : MonoBehaviour
{
    protected Equipment equipment;
    
    #region NGUI欄位

    /// <summary>
    /// 列表用長按監聽器
    /// </summary>
    [SerializeField]
    private LongPressListener longPressListener;

    /// <summary>
    /// 裝備名稱
    /// </summary>
    [SerializeField]
    private UILabel equipName;

    /// <summary>
    /// 裝備圖示
    /// </summary>
    [SerializeField]
    protected UITexture equipIcon;

    /// <summary>
    /// 裝備強化度
    /// </summary>
    [SerializeField]
    private UILabel equipForgeLevel;

    /// <summary>
    /// 未鑑定提示
    /// </summary>
    [SerializeField]
    private GameObject notIdentifyHint;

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
    /// 裝備稀有度
    /// </summary>
    [SerializeField]
    private TeldatiaUIStars starIcons;

    /// <summary>
    /// 被選取的提示
    /// </summary>
    [SerializeField]
    private UISprite selectedHint;

    /// <summary>
    /// 樣靈回收素材數量
    /// </summary>
    [SerializeField]
    private UILabel decompositeMaterialAmount;

    /// <summary>
    /// 寶石列表
    /// </summary>
    [SerializeField]
    private UIGrid gemGrid;

    /// <summary>
    /// 寶石圖示
    /// </summary>
    [SerializeField]
    private List<UITexture> gemIcons = new List<UITexture>();

    /// <summary>
    /// 無寶石提示
    /// </summary>
    [SerializeField]
    private List<GameObject> notPunchHint = new List<GameObject>();
    
    #endregion

    /// <summary>
    /// 裝備回收面板
    /// </summary>
    private EquipDecompositeController equipDecompositeController;

    /// <summary>
    /// 需要進行長按事件
    /// </summary>
    private bool needToDoLongPressEvent;

    /// <summary>
    /// 此UI的裝備
    /// </summary>
    public Equipment EQUIPMENT
    {
        // Stays null until SetEquipment runs.
        get { return this.equipment; }
    }

    #region 初始化

    /// <summary>
    /// 設定裝備
    /// </summary>
    /// <param name="equipment_"></param>
    public void SetEquipment(Equipment equipment_, EquipDecompositeController equipDecompositeController_)
    {
        this.equipment = equipment_;
        // The controller must be stored before SetTexture below, which reads the controller's
        // batched texture.
        this.equipDecompositeController = equipDecompositeController_;
        ItemData equipData_ = TeldatiaModuleManager.dataModule.equipService.GetEquipData(this.equipment.equipId);
        //顯示裝備名稱
        this.equipName.text = equipData_.name;

        //顯示裝備圖示
        this.SetTexture();

        // 設定裝備屬職類型
        JobData jobData_ = TeldatiaModuleManager.dataModule.equipService.GetJobDataByID(equipData_.lockType);
        GUIModule.SetSprite(this.jobIcon, jobData_.iconAtlas, jobData_.icon);
        
        //顯示裝備強化level
        if (this.equipment.forgeLv <= 0)
        {
            // The forge level shows only when positive: forgeLv 3 gives "+3", while 0 or less
            // gives an empty label.
            this.equipForgeLevel.text = string.Empty;
        }
        else
        {
            this.equipForgeLevel.text = "+" + this.equipment.forgeLv;
        }

        // 裝備稀有度
        starIcons.SetStarIconShow(TeldatiaUIStars.StarShowTypeEnum.setActive, equipment.detail.rankMax, equipment.starRank);
        this.starGrid.Reposition();

        // Items without a decompoundId show "0"; otherwise the reward depends only on starRank.
        if (equipData_.decompoundId == null)
        {
            decompositeMaterialAmount.text = "0";
        }
        else
        {
            this.decompositeMaterialAmount.text = TeldatiaModuleManager.dataModule.equipService.
                GetEquipDecompositeReward(equipment.starRank).ToString();
        }

        #region 初始化鑑定提示
        //沒有鑑定過就會顯示N
        notIdentifyHint.SetActive(equipment.isIdentify == 0);
        #endregion

        #region 被選擇提示
        // 關閉被選擇提示
        this.SwitchSelectedHint(false);
        #endregion

        // Hosted on ViewManager.Inst rather than this component, so deactivating this row does not
        // stop the socket icon loading.
        ViewManager.Inst.StartCoroutine(this.CheckHole(equipment_));

        #region 長按放大功能
        // 設定點選法
        // 判斷zero Button替代
        longPressListener.onClick = this.OnButtonClickedToDo;
        // 設定支援長按功能
        longPressListener.onLongPress = OnLongPress;
        #endregion
    }

    /// <summary>
    /// 設定圖片
    /// </summary>
    protected virtual void SetTexture()
    {
        TeldatiaModuleManager.guiModule.SetDynamicBatchingTexture(
            this.equipDecompositeController.GetDBTexture(),
            this.equipment.detail.spriteName, this.equipIcon);
    }

    /// <summary>
    /// 檢查洞孔
    /// </summary>
    /// <param name="equipment_"></param>
    private IEnumerator CheckHole(Equipment equipment_)
    {
        int holeCountLimit_ = 0;
        // The socket limit comes from ParameterData for rare 1 to 6. Any other rare leaves it at
        // 0, which hides every gem slot.
        switch (equipment_.detail.rare)
        {
            case 1:
                holeCountLimit_ = Convert.ToInt32(ParameterData.Find(ParameterEnum.EMBEDDED_AMOUNT_RARE1));
                break;

            case 2:
                holeCountLimit_ = Convert.ToInt32(ParameterData.Find(ParameterEnum.EMBEDDED_AMOUNT_RARE2));
                break;

            case 3:
                holeCountLimit_ = Convert.ToInt32(ParameterData.Find(ParameterEnum.EMBEDDED_AMOUNT_RARE3));
                break;

            case 4:
                holeCountLimit_ = Convert.ToInt32(ParameterData.Find(ParameterEnum.EMBEDDED_AMOUNT_RARE4));
                break;

            case 5:
                holeCountLimit_ = Convert.ToInt32(ParameterData.Find(ParameterEnum.EMBEDDED_AMOUNT_RARE5));
                break;

            case 6:
                holeCountLimit_ = Convert.ToInt32(ParameterData.Find(ParameterEnum.EMBEDDED_AMOUNT_RARE6));
                break;
        }

        // gemIcons and notPunchHint are indexed together, so notPunchHint needs at least as many
        // entries as gemIcons.
        for (int i = 0; i < this.gemIcons.Count; i++)
        {
            // 不可穿孔的部分
            if (i >= holeCountLimit_)
            {
                this.gemIcons[i].mainTexture = null;
                this.gemIcons[i].gameObject.SetActive(false);
                this.notPunchHint[i].SetActive(false);
                continue;
            }

            // This default texture name is kept when the slot has no gem, or when no gem ability
            // data is found.
            string texName_ = "ImgIcon_000";
            // Holes are numbered from 1, so gemIcons[0] matches holeIndex 1 and gemIcons[2]
            // matches holeIndex 3.
            EquipmentHole equipmentHole_ = 
                equipment_.holes.FirstOrDefault(x=>x.holeIndex == (i + 1));
            this.notPunchHint[i].SetActive(equipmentHole_ == null);
            if (equipmentHole_ != null)
            {
                GemAbilityData data_ = TeldatiaModuleManager.dataModule.equipService.GetGemAbilityData(equipmentHole_.gemAbilityId);

                if (data_ != null)
                {
                    texName_ = data_.gemIcon;
                }
            }
            // Each slot's texture load is awaited before the next begins, so icons appear one by
            // one and the grid is repositioned after each.
            yield return this.StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset<Texture2D>(texName_, (tex_) =>
            {
                this.gemIcons[i].mainTexture = tex_;
                this.gemIcons[i].gameObject.SetActive(true);
                gemGrid.Reposition();
            }));
        }
    }

    #endregion

    #region 其他顯示功能
    /// <summary>
    /// 切換選取特效的顯示與否
    /// </summary>
    public void SwitchSelectedHint(bool isOpen_)
    {
        this.selectedHint.gameObject.SetActive(isOpen_);
    }

    /// <summary>
    /// 切換按鈕是否啟用
    /// </summary>
    public void SwitchButton(bool isOpen_)
    {
    }
    #endregion

    #region 事件處理
    /// <summary>
    /// 按下按鈕後觸發
    /// </summary>
    /// <param name="obj_"></param>
    protected virtual void OnButtonClickedToDo(GameObject obj_)
    {
        // A tap hands this row's equipment to the controller, which decides what selecting it
        // means.
        this.equipDecompositeController.SelectEquipToDecomposite(this.equipment);
    }

    /// <summary>
    /// 讓此UI綁定的按鈕能夠支援長按事件
    /// </summary>
    /// <param name="obj_"></param>
    /// <param name="isPress_"></param>
    private void OnLongPress(GameObject obj_, bool isPress_)
    {
        // 開放長按才顯示裝備細項
        if (isPress_)
        {
            // 開啟裝備說明視窗
            EquipmentSystemDetilWindow.OpenByResources(
                this.equipment, null, null, null);
        }
    }
    #endregion
}

/*
 * Shows one equipment slice item for EquipSliceListController. SetEquipSlice stores the pack and
 * controller. If the id is -1 or below it destroys the object; otherwise it draws icon, job
 * sprite, amount, name and an optional effect, then wires the click. UpdateAmount is public so the
 * amount can be refreshed alone. It colours the count by comparing it with the material cost and
 * toggles the reminder object. A click passes the pack back to the controller.
 */
using Packet;
using UnityEngine;

/// <summary>
/// 裝備樣靈物件
/// </summary>
public class SingleEquipSliceUI : MonoBehaviour
{
    /// <summary>
    /// 樣靈物件
    /// </summary>
    protected Pack equipSliceItem;

    #region NGUI欄位

    /// <summary>
    /// 點選按鈕
    /// </summary>
    [SerializeField]
    private UIButton button;

    /// <summary>
    /// 樣靈圖示
    /// </summary>
    [SerializeField]
    protected UITexture equipSliceIcon;

    /// <summary>
    /// 樣靈數量
    /// </summary>
    [SerializeField]
    private UILabel equipSliceAmount;

    /// <summary>
    /// 樣靈名稱
    /// </summary>
    [SerializeField]
    private UILabel equipSliceName;

    /// <summary>
    /// 樣靈類型圖示父物件 - 特效用
    /// </summary>
    [SerializeField]
    private GameObject sliceIcon;

    /// <summary>
    /// 裝備屬職類型
    /// </summary>
    [SerializeField]
    private UISprite jobIcon;

    /// <summary>
    /// 吸灌提醒
    /// </summary>
    [SerializeField]
    private GameObject remindObject;

    #endregion

    /// <summary>
    /// 樣靈清單控制器
    /// </summary>
    private EquipSliceListController equipSliceListController;

    /// <summary>
    /// 樣靈物件
    /// </summary>
    public Pack SLICE_ITEM
    {
        get { return this.equipSliceItem; }
    }

    /// <summary>
    /// 設定樣靈
    /// </summary>
    public void SetEquipSlice(Pack equipSliceItem_, EquipSliceListController equipSliceListController_)
    {
        // Both fields are set before the id check, so even a destroyed row has already stored
        // them.
        this.equipSliceItem = equipSliceItem_;
        this.equipSliceListController = equipSliceListController_;
        // 當樣靈id有問題時
        if (equipSliceItem_.id <= -1)
        {
            // The object is destroyed and nothing else is drawn or hooked up for a pack with an
            // invalid id.
            DestroyImmediate(base.gameObject);
            return;
        }

        //顯示裝備樣靈名稱和圖示
        this.SetTexture();

        // 設定裝備屬職類型
        ItemData equipData_ = TeldatiaModuleManager.dataModule.equipService.GetEquipDataBySliceID(equipSliceItem_.detail.id);
        JobData jobData_ = TeldatiaModuleManager.dataModule.equipService.GetJobDataByID(equipData_.lockType);
        GUIModule.SetSprite(this.jobIcon, jobData_.iconAtlas, jobData_.icon);

        //顯示裝備樣靈數量
        this.UpdateAmount();

        this.equipSliceName.text = equipSliceItem_.detail.name;

        // 設定樣靈特效
        if (this.sliceIcon != null)
        {
            // 使用函數以新增顯示方式
            TeldatiaNGUITools.SetSliceIcon(this.sliceIcon, equipSliceItem_.detail);
        }

        //樣靈點按觸發
        EventDelegate.Add(this.button.onClick, this.OnButtonClickedToDo);
    }

    /// <summary>
    /// 設定圖片
    /// </summary>
    protected virtual void SetTexture()
    {
        TeldatiaModuleManager.guiModule.SetDynamicBatchingTexture(
            this.equipSliceListController.GetDBTexture(),
            this.equipSliceItem.detail.spriteName, this.equipSliceIcon);
    }

    /// <summary>
    /// 更新數量文字
    /// </summary>
    public void UpdateAmount()
    {
        // The threshold is the material cost returned for argument 0.
        int needMaterial_ =
            TeldatiaModuleManager.dataModule.equipService.GetEquipEvolveMaterialCost(0);

        // Worked case: with a cost of 10, an amount of 7 gives "[FF0000]7" with the reminder
        // hidden. An amount of 12 gives "[FFFFFF]12" with the reminder shown, and an amount equal
        // to the cost counts as enough.
        if (equipSliceItem.amount < needMaterial_)
        {
            this.equipSliceAmount.text = "[FF0000]";
            this.remindObject.SetActive(false);
        }
        else
        {
            this.equipSliceAmount.text = "[FFFFFF]";
            this.remindObject.SetActive(true);
        }
        // The NGUI colour tag set above is kept, and the count is appended after it.
        this.equipSliceAmount.text += equipSliceItem.amount.ToString();
    }

    /// <summary>
    /// 切換按鈕是否啟用
    /// </summary>
    public void SwitchButton(bool isOpen_)
    {
        if (this.button != null)
        {
            this.button.isEnabled = isOpen_;
        }
    }

    /// <summary>
    /// 按下按鈕後觸發
    /// </summary>
    protected virtual void OnButtonClickedToDo()
    {
        // The controller receives the pack itself, not just its id.
        this.equipSliceListController.EquipSliceSelected(this.equipSliceItem);
    }
}

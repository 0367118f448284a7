/*
 * A warehouse holy-treasure row that keeps its list controller. It draws its icon from that
 * controller's batching texture by sprite name, and reports clicks by holy treasure id.
 */
using UnityEngine;
using Packet;


public class SingleEquipWarehouseHolyTreasureUI : SingleHomepageHolyTreasureUI
{
    private EquipWarehouseHolyTreasureListController equipWarehouseHolyTreasureListController;

    public void SetEquipWarehouseHolyTreasure(HolyTreasure _holyTreasure, EquipWarehouseHolyTreasureListController _equipWarehouseHolyTreasureListController)
    {
        equipWarehouseHolyTreasureListController = _equipWarehouseHolyTreasureListController;
        SetTreasure(_holyTreasure, null);
    }

    protected override void SetTexture()
    {
       
        // 取得Texture
        TeldatiaModuleManager.guiModule.SetDynamicBatchingTexture(equipWarehouseHolyTreasureListController.GetDBTexture(), holyTreasure.detail.spriteName, holyTreasureIcon);
    }

    protected override void OnButtonClickedToDo()
    {
        // Only the id is passed; the controller resolves and opens the info itself.
        equipWarehouseHolyTreasureListController.HolyTreasureSelected(holyTreasure.id);
    }
}

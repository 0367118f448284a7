/*
 * A warehouse equipment row that keeps its list controller. It takes its icon from the
 * controller's shared batching texture and forwards clicks to the controller's EquipSelected.
 */
using UnityEngine;

public class SingleEquipWarehouseEquipUI : SingleHomepageEquipUI
{
    private EquipWarehouseEquipListController equipWarehouseEquipListController;

    public void SetEquipWareHouseEquip(Packet.Equipment _equipment, EquipWarehouseEquipListController _equipWarehouseEquipListController)
    {
        // SetTexture reads this field, so it is assigned before SetEquipment is called.
        equipWarehouseEquipListController = _equipWarehouseEquipListController;

        SetEquipment(_equipment, null);
    }

    protected override void SetTexture()
    {
        // 取得Texture
        TeldatiaModuleManager.guiModule.SetDynamicBatchingTexture(equipWarehouseEquipListController.GetDBTexture(), equipment.detail.spriteName, equipIcon);
    }

    protected override void OnEquipButtonClickedToDo()
    {
        equipWarehouseEquipListController.EquipSelected(equipment);
    }
}

/*
 * A warehouse treasure row bound to EquipWarehouseTreasureListController. Its icon comes from the
 * controller's shared texture. A click selects the treasure and writes its id into the current
 * view parameter.
 */
using UnityEngine;


public class SingleEquipWarehouseTreasureUI : SingleHomepageTreasureUI
{
    private EquipWarehouseTreasureListController equipWarehouseTreasureListController;

    public void SetEquipWarehouseTreasure(Packet.Treasure _treasure, EquipWarehouseTreasureListController _equipWarehouseTreasureListController)
    {
        equipWarehouseTreasureListController = _equipWarehouseTreasureListController;
        SetTreasure(_treasure, null);
    }

    protected override void SetTexture()
    {
        // 取得Texture
        TeldatiaModuleManager.guiModule.SetDynamicBatchingTexture(equipWarehouseTreasureListController.GetDBTexture(), treasure.detail.spriteName, treasureIcon);
    }

    /// <summary>
    /// Selection runs first, then the id is stored: at index 2 as long inside the partner system,
    /// or at index 1 as int otherwise. Index 1 is the id slot that EquipWarehouseSystem.Initialize
    /// reads back.
    /// </summary>
    protected override void OnButtonClickedToDo(GameObject obj_)
    {        
        equipWarehouseTreasureListController.TreasureSelected(treasure.id);

        if (ViewManager.IsPartnerSystemNow())
        {
            ViewManager.ChangeCurrentParameterInIndex<long>(2, treasure.id);
        }
        else
        {
            ViewManager.ChangeCurrentParameterInIndex<int>(1, treasure.id);
        }
        

    }
}

/*
 * A list row for one equipment slice in the smelt screen; its icon and its click are both routed
 * through the SmeltEquipCompositeController it is given.
 */
using UnityEngine;

public class SingleSmeltEquipSliceUI : SingleEquipSliceUI
{
    #region Private
    SmeltEquipCompositeController equipSliceCompositeController;
    #endregion

    #region Public
    public void SetSmeltEquipSlice(Packet.Pack _equipSliceItem, SmeltEquipCompositeController _equipSliceCompositeController)
    {
        // The overrides below read this field, so it is set before the item is handed to the base
        // class.
        equipSliceCompositeController = _equipSliceCompositeController;
        SetEquipSlice(_equipSliceItem, null);
    }
    #endregion

    #region Overrides
    protected override void SetTexture()
    {
        equipSliceCompositeController.SetTexture(equipSliceItem.detail.spriteName, equipSliceIcon);
    }

    protected override void OnButtonClickedToDo()
    {
        equipSliceCompositeController.EquipSliceSelected(equipSliceItem);
        // The list has the tag-then-id shape that SliceCompositeController.OpenSliceComposite
        // reads, with a bag id in the second slot.
        ViewManager.ChangeCurrentParameter(new System.Collections.Generic.List<int>() { 1, equipSliceItem.id });
    }
    #endregion
}

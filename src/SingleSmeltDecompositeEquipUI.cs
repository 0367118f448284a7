/*
 * An equip cell for the smelt decomposite list. It takes its controller at setup, then sends icon
 * loading and clicks for its equipment back to that controller.
 */
using UnityEngine;

public class SingleSmeltDecompositeEquipUI : SingleCanDecompositeEquipUI
{
    [SerializeField]
    private SmeltEquipDecompositeController smeltDecompositeEquipController;

    public void SetDecompositeEquip(Packet.Equipment _equipment, SmeltEquipDecompositeController _smeltDecompositeEquipController)
    {
        // Overwrites any controller set in the editor, so SetTexture and clicks use whichever
        // controller was passed in last.
        smeltDecompositeEquipController = _smeltDecompositeEquipController;
        SetEquipment(_equipment, null);
    }

    protected override void SetTexture()
    {
        smeltDecompositeEquipController.SetTexture(equipment.detail.spriteName, equipIcon);
    }

    protected override void OnButtonClickedToDo(GameObject obj_)
    {
        smeltDecompositeEquipController.SelectEquipToDecomposite(equipment);
    }
}

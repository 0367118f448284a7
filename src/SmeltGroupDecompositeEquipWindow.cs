/*
 * A group window variant that passes the chosen job and rarity filters to the controller's group
 * select.
 */
using UnityEngine;

public class SmeltGroupDecompositeEquipWindow : GroupDecompositeEquipWindow
{
    [SerializeField]
    SmeltEquipDecompositeController smeltEquipDecompositeController;

    protected override void DoGroupDecomposite()
    {
        smeltEquipDecompositeController.DoGroupSelect(selectedJobId, selectedRare);
    }
}

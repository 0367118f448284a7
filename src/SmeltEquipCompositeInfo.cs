/*
 * Equipment composite info panel; when its animation ends, it refreshes the composed slice's list
 * row and then its own amount.
 */
using UnityEngine;

public class SmeltEquipCompositeInfo : CompositeEquipInfo
{
    [SerializeField]
    private SmeltEquipCompositeController smeltEquipCompositeController;

    protected override void AnimationEndFunc ()
    {
        smeltEquipCompositeController.UpdateSpecificEquipSliceUI (sliceItem.id);
        UpdateAmount ();
    }

}

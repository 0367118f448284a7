/*
 * Treasure composite panel; when its animation ends, it refreshes the composed slice's row in the
 * treasure list and then its own amount.
 */
using UnityEngine;

public class SmeltTreasureCompositeInfo : TreasureCompositeUI
{
    [SerializeField]
    private SmeltTreasureCompositeController smeltTreasureCompositeController;

    protected override void AnimationEndFunc ()
    {
        smeltTreasureCompositeController.UpdateSpecificEquipSliceUI (sliceItem.id);
        UpdateAmount ();
    }
}

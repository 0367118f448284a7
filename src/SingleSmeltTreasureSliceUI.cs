/*
 * A list row for one treasure slice in the smelt screen. Its icon comes from the
 * SmeltTreasureCompositeController it is given, and a click selects the slice there and records a
 * view parameter.
 */
using UnityEngine;

public class SingleSmeltTreasureSliceUI : SingleTreasureClipUI
{
    #region Private
    SmeltTreasureCompositeController treasureSliceCompositeController;
    #endregion

    #region Public
    public void SetSmeltTreasureSliceItem(Packet.Pack _treasureSliceitem, SmeltTreasureCompositeController _treasureSliceCompositeController)
    {
        // The overrides below read this field, so it is set before the item reaches the base
        // class.
        treasureSliceCompositeController = _treasureSliceCompositeController;
        SetTreasureClip(_treasureSliceitem, null);
    }
    #endregion

    #region Implemented
    protected override void SetTexture()
    {
        treasureSliceCompositeController.SetTexture(sliceItem.detail.spriteName, treasureClipIcon);
    }

    protected override void OnButtonClickedToDo()
    {
        // 當按下選擇這個寶物碎片，是期望兩個動作
        // 1.若當前時寶物碎片列表，將介面進到寶物合成介面 (Function:應該在這裡 OnClick中執行的)
        // 2.若當前是寶物合成介面，則跳出詢問窗口，詢問玩家是否要更換要合成的寶物 (Function:這個動作需要在清單那邊設定完成就要執行的)
        treasureSliceCompositeController.TreasureSliceSelected(sliceItem, () =>
            {
                ViewManager.ChangeCurrentParameter(new System.Collections.Generic.List<int>() { 2 });
            });

        // This is set right after TreasureSliceSelected returns. The {2} list in the callback
        // replaces it only if that callback runs afterwards.
        ViewManager.ChangeCurrentParameter(new System.Collections.Generic.List<int>() { 3, sliceItem.id });
    }
    #endregion
}

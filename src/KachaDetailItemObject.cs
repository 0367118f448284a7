/*
 * Item slot for the kacha detail list that adds a star row to the base item display. Partners pass
 * rankMax and initialRank to the stars. Equipment passes rankMax and 1. Any other item, or null
 * data, shows zero stars.
 */
using UnityEngine;

public class KachaDetailItemObject : ItemObjectBase {
    [SerializeField]
    private TeldatiaUIStars stars;
    private UIGrid starGrid;

    protected override void Init() {
        base.Init();
        // Stars start hidden, and starGrid is looked up once here and reused by both setters.
        stars.CloseStarIcon();

        #region 隨需而變（用到不同參數會改變自己）
        if (starGrid == null) {
            starGrid = stars.GetComponent<UIGrid>();
        }
        #endregion
    }

    #region 對外方法
    #region 設定隨我移動：傭兵樣板和[道具樣板]
    public override void SetPartner(PartnerData _partnerData) {
        base.SetPartner(_partnerData);

        if (_partnerData == null) {
            // Null data returns before Reposition, so the grid is not re-laid out for an empty
            // slot.
            stars.SetStarIconShow(TeldatiaUIStars.StarShowTypeEnum.setActive, 0, 0);
            return;
        }
        stars.SetStarIconShow(TeldatiaUIStars.StarShowTypeEnum.setActive, _partnerData.rankMax, _partnerData.initialRank);
        starGrid.Reposition();
    }

    public override void SetItem(ItemData _itemData, int _itemAmount) {
        base.SetItem(_itemData, _itemAmount);

        if (_itemData == null) {
            stars.SetStarIconShow(TeldatiaUIStars.StarShowTypeEnum.setActive, 0, 0);
            return;
        }
        // Non-equipment items get zero stars and, like null data, skip Reposition.
        if (_itemData.type != (int)TeldatiaItemData.TYPE.EQUIPMENT) {
            stars.SetStarIconShow(TeldatiaUIStars.StarShowTypeEnum.setActive, 0, 0);
            return;
        }
        stars.SetStarIconShow(TeldatiaUIStars.StarShowTypeEnum.setActive, _itemData.rankMax, 1);
        starGrid.Reposition();
    }

    #endregion
    #endregion
}

/*
 * Shows one partner's name and, when given, a treasure name. A null partner hides both sections,
 * and a null treasure hides only the treasure section. The object is activated first and the grid
 * is repositioned last, so the visible sections line up.
 */
using UnityEngine;

public class ChartsActivityPartnerInfo : MonoBehaviour {
    private PartnerData partnerData;
    private TreasureData treasureData;

    [SerializeField]
    private UIGrid grid;
    [SerializeField]
    private GameObject partnerUI;
    [SerializeField]
    private GameObject treasureUI;
    [SerializeField]
    private UILabel partnerNameText;
    [SerializeField]
    private UILabel treasureNameText;

    public void ShowPartnerInfo(PartnerData _partnerData, TreasureData _treasureData) {
        partnerData = _partnerData;
        treasureData = _treasureData;
        gameObject.SetActive(true);

        if (partnerData == null) {
            partnerUI.SetActive(false);
            treasureUI.SetActive(false);
            return;
        }
        partnerNameText.text = partnerData.name;
        partnerUI.SetActive(true);

        if (treasureData == null) {
            treasureUI.SetActive(false);
        } else {
            treasureNameText.text = treasureData.name;
            treasureUI.SetActive(true);
        }
        grid.Reposition();
    }
}

/*
 * One partner row in the cleansing picker. SetPartner stores the partner, the in-use flag and the
 * callback, clears the toggle and fills in the icon, stars, job and level. It then greys out and
 * locks the row if the partner is in use. OnToggle reports toggle changes to the stored callback.
 */
using UnityEngine;

public class AngelEyeSelectCleansingPartnerItem : MonoBehaviour
{
    private Packet.Partner partner;
    private bool isUsing;
    private System.Action<Packet.Partner, bool> onSelectResFunc;

    [SerializeField]
    private UITexture partnerIcon;

    [SerializeField]
    private UIGrid starGrid;

    [SerializeField]
    private TeldatiaUIStars stars;

    [SerializeField]
    private UISprite jobIcon;

    [SerializeField]
    private UILabel partnerLv;

    [SerializeField]
    private GameObject usingUI;

    [SerializeField]
    private UIToggle toggle;

    /// <summary>
    /// Grey tint for the icon, level, job icon and stars of a partner in use.
    /// </summary>
    private Color32 usingColor = new Color32(130, 130, 130, 255);

    public void SetPartner(Packet.Partner _partner, bool _isUsing, System.Action<Packet.Partner, bool> _onSelectResFunc) {
        partner = _partner;
        isUsing = _isUsing;
        // Clears the toggle and hides its active sprite, so a reused row does not keep an earlier
        // selection.
        toggle.value = false;
        toggle.activeSprite.alpha = 0;

        onSelectResFunc = _onSelectResFunc;

        SetPartnerDetail();
        SetUsingStatus();

        gameObject.SetActive(true);
    }

    private void SetUsingStatus() {
        usingUI.SetActive(isUsing);
        // A disabled toggle keeps a partner in use from being chosen again.
        toggle.enabled = !isUsing;

        Color color = Color.white;
        if (isUsing) {
            color = usingColor;
        }

        partnerIcon.color = color;
        partnerLv.color = color;
        jobIcon.color = color;
        stars.SetStarColor(color);
    }

    private void SetPartnerDetail() {
        // The icon loads on ViewManager's coroutine runner, so the load goes on even while this
        // row is inactive. A null texture leaves the previous icon in place.
        ViewManager.Inst.StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset<Texture2D>(partner.detail.icon,
            (Texture2D tex) => {
                if (tex != null) {
                    partnerIcon.mainTexture = tex;
                    partnerIcon.uvRect = new Rect(Vector2.zero, Vector2.one);
                }
            }
        ));

        stars.SetStarIconShow(TeldatiaUIStars.StarShowTypeEnum.setActive, partner.detail.rankMax, partner.starRank);
        starGrid.Reposition();

        TeldatiaModuleManager.guiModule.ChangeSprite(jobIcon, partner.detail.jobType.iconAtlas, partner.detail.jobIconSprite);

        partnerLv.text = TeldatiaModuleManager.dataModule.GetGameText("ARENA_PARTNER_LV", partner.lv);
    }

    public bool GetIsPartnerUsing() {
        return isUsing;
    }

    public void OnToggle(bool isToggle) {
        if (onSelectResFunc == null) {
            return;
        }

        // The sound plays only on selection, but both selecting and deselecting reach the
        // callback.
        if (isToggle) {
            TeldatiaModuleManager.audioMoule.PlaySE("se_ui_01");
        }
        onSelectResFunc(partner, isToggle);
    }
}

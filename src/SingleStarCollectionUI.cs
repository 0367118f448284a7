/*
 * Draws one star collection milestone: the star count it requires, an enough or not-enough icon
 * from comparing the partners' star rank sum with that count, and a selection hint. Clicking it
 * passes its data to the info window, which then calls SwitchSelectHint on every entry.
 */
using Packet;
using UnityEngine;

public class SingleStarCollectionUI : MonoBehaviour
{

    [SerializeField]
    private UISprite notEnoughIcon;

    [SerializeField]
    private UISprite enoughIcon;

    [SerializeField]
    private GameObject selectHint;

    [SerializeField]
    private UILabel starRankCount;

    [SerializeField]
    private UIButton button;

    [SerializeField]
    private Animator achieveAnimator;

    [SerializeField]
    private StarCollectionInfoWindow starCollectionWindow;

    /// <summary>
    /// Milestone data set by SetSingleStarCollentionUI; the other methods read it, so that call
    /// must come first.
    /// </summary>
    private StarsData starCollectionData;

    public StarsData STAR_COLLECTION_DATA
    {
        get { return starCollectionData; }
    }

    public void SetSingleStarCollentionUI(StarsData starCollectionData_)
    {
        starCollectionData = starCollectionData_;
        int starRankSum = TeldatiaModuleManager.dataModule.partnerService.GetPartnerStarRankSum();
        // The two icons are complementary: a sum of 30 against a requirement of 40 shows only the
        // not-enough icon, and a sum of 40 shows only the enough icon.
        notEnoughIcon.gameObject.SetActive(starRankSum < starCollectionData.allStars);
        enoughIcon.gameObject.SetActive(starRankSum >= starCollectionData.allStars);
        starRankCount.text = starCollectionData.allStars.ToString();
        EventDelegate.Set(button.onClick, OnButtonClicked);
    }

    public void SwitchAnimator(bool isShow_)
    {
        achieveAnimator.gameObject.SetActive(isShow_);
        if (isShow_)
            achieveAnimator.Play(0);
    }

    public void SwitchSelectHint(int starCollectionReqCount_)
    {
        // Every milestone, the selected one too, recomputes its icon from the current star sum.
        bool isSelected = starCollectionData.allStars == starCollectionReqCount_;
        // The hint shows when this milestone's count equals the chosen count, so milestones with
        // equal counts would all show it.
        selectHint.SetActive(isSelected);
        var starRankSum = TeldatiaModuleManager.dataModule.partnerService.GetPartnerStarRankSum();
        notEnoughIcon.gameObject.SetActive(starRankSum < starCollectionData.allStars);
        enoughIcon.gameObject.SetActive(starRankSum >= starCollectionData.allStars);
    }

    private void OnButtonClicked()
    {
        starCollectionWindow.UpdateSpecificStarCollectionInfo(starCollectionData);
    }
}

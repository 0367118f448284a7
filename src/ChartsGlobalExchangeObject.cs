/*
 * Renders one server-wide exchange reward row in a scroll list and lets the player claim it. Show
 * casts the row data, fills the item, name and required contribution, then ShowButtonState chooses
 * between a finished mark and a claim button. Claiming partner equipment first goes through
 * NormalEquipFullChecker; then the charts service is asked to exchange the reward. The result is
 * added to the bag and displayed, and the button state is evaluated again.
 */
using Packet;
using System;
using UnityEngine;

public class ChartsGlobalExchangeObject : ScrollItem {

    private const string GLOBAL_CONTRIBUTION = "累積貢獻度：{0}";


    private ChartsExchangeReward chartsExchangeReward;

    [SerializeField]
    private ItemObject reward;
    [SerializeField]
    private UILabel rewardNameText;
    [SerializeField]
    private UILabel requiredContributionText;
    [SerializeField]
    private UIButton getRewardButton;
    [SerializeField]
    private GameObject finishImg;

    protected override void Show(object _chartsExchangeReward) {
        chartsExchangeReward = (ChartsExchangeReward)_chartsExchangeReward;
        reward.SetItem(chartsExchangeReward.reward.detail, chartsExchangeReward.reward.amount);
        rewardNameText.text = chartsExchangeReward.reward.detail.name;
        requiredContributionText.text = chartsExchangeReward.requiredContribution.ToString();

        ShowButtonState();
    }

    private void ShowButtonState() {
        // A max of -1 means unlimited, which global rewards do not accept, so that case falls to
        // the else branch that hides both the mark and the button. Otherwise, with a max of 3 and
        // 3 already claimed, the finish mark replaces the button.
        if (chartsExchangeReward.maxExchangeTimes != -1) {
            if (chartsExchangeReward.alreadyExchangeTimes >= chartsExchangeReward.maxExchangeTimes) {
                finishImg.SetActive(true);
                getRewardButton.gameObject.SetActive(false);
            } else {
                finishImg.SetActive(false);
                getRewardButton.gameObject.SetActive(true);
                // The button stays visible but is enabled only once the activity's global
                // contribution reaches the requirement; for example, 800 against a requirement of
                // 1000 leaves it disabled.
                if (ChartsSystem.ChartsService.GetGlobalContribution(ChartsSystem.CurrentActivityDetail.activityId) >= chartsExchangeReward.requiredContribution) {
                    getRewardButton.isEnabled = true;
                } else {
                    getRewardButton.isEnabled = false;
                    getRewardButton.SetState(UIButtonColor.State.Disabled, true);
                }
            }
        } else {
            finishImg.SetActive(false);
            getRewardButton.gameObject.SetActive(false);
            TeldatiaDebug.LogWarning("ChartsGlobalExchangeObject.ShowButtonState()：Server不可將全服獎勵設定為無限領！");
        }
    }

    public void OnGetRewardButtonClick() {
        // The exchange call is wrapped so it can either run at once or be handed to
        // NormalEquipFullChecker as a callback.
        Action action = () => {
            ChartsSystem.ChartsService.ExchangeGlobalReward(ChartsSystem.CurrentActivityDetail.activityId,
                chartsExchangeReward.reward.id,
                OnGetRewardFinish);
        };

        if (chartsExchangeReward.reward.detail.type == (int)ItemType.PartnerEquip) {
            TeldatiaModuleManager.dataModule.equipService.NormalEquipFullChecker(chartsExchangeReward.reward.amount, action);
        } else {
            action();
        }
    }

    private void OnGetRewardFinish(Acquisition acquisition) {
        TeldatiaModuleManager.dataModule.bagService.AddAcquisition(acquisition);
        RewardWindow.OpenByResources(acquisition);
        ShowButtonState();
    }
}

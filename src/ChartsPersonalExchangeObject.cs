/*
 * Renders one personal exchange reward row and runs its exchange flow. Show fills the item, name
 * and required contribution, and ShowButtonState sets the button look and remaining count. Update
 * repeats that every frame after charts initialization, so the row follows refreshed data. A click
 * checks the limit and remaining contribution, runs the partner equipment check, confirms the cost
 * in a cost window, checks bag space, then asks the charts service to exchange. On success the
 * reward is added and shown, and the exchange list is fetched again.
 */
using static Constants;
using Packet;
using System;
using System.Linq;
using UnityEngine;

public class ChartsPersonalExchangeObject : ScrollItem {

    private const string REQUIRE_CONTRIBUTION = "需求貢獻度：{0}";
    private const string Exchange_MESSAGE = "兌換{0}";

    private ChartsExchangeReward chartsExchangeReward;

    [SerializeField]
    private ItemObject reward;
    [SerializeField]
    private UILabel rewardNameText;
    [SerializeField]
    private UILabel requiredContributionText;
    [SerializeField]
    private UIButton exchangeButton;
    [SerializeField]
    private UILabel rewardAmountText;

    protected override void Show(object _chartsExchangeReward) {
        chartsExchangeReward = (ChartsExchangeReward)_chartsExchangeReward;
        reward.SetItem(chartsExchangeReward.reward.detail, chartsExchangeReward.reward.amount);
        rewardNameText.text = chartsExchangeReward.reward.detail.name;
        requiredContributionText.text = chartsExchangeReward.requiredContribution.ToString();


        ShowButtonState();
    }

    private void ShowButtonState() {
        // A max of -1 means unlimited and never disables the button; otherwise reaching the max,
        // for example 5 of 5, shows the button in its disabled state, and the click handler
        // repeats the same check to block the exchange.
        if (chartsExchangeReward.maxExchangeTimes != -1 && chartsExchangeReward.alreadyExchangeTimes >= chartsExchangeReward.maxExchangeTimes) {
            exchangeButton.SetState(UIButtonColor.State.Disabled, true);
        } else {
            exchangeButton.SetState(UIButtonColor.State.Normal, true);
        }
        // With a max of 5 and 2 used, this shows 3 times left; for -1 the subtraction result is
        // ignored and a no-limit label is shown.
        int remainTimes = chartsExchangeReward.maxExchangeTimes - chartsExchangeReward.alreadyExchangeTimes;
        rewardAmountText.text = chartsExchangeReward.maxExchangeTimes == -1 ? "無限制" : string.Format("{0}次", remainTimes);
    }

    public void OnExchangeButtonClick() {
        int remainContribution = ChartsSystem.ChartsService.GetRemainContribution(ChartsSystem.CurrentActivityDetail.activityId);
        if (chartsExchangeReward.maxExchangeTimes != -1 && chartsExchangeReward.alreadyExchangeTimes >= chartsExchangeReward.maxExchangeTimes) {
            FloatingMessage.OpenByResources(TeldatiaModuleManager.dataModule.GetGameText("CONTRIBUTION_FULL"));
        } else {
            // Remaining contribution is read at click time; for example, 300 remaining against a
            // requirement of 500 opens the shortage message instead.
            if (remainContribution >= chartsExchangeReward.requiredContribution) {
                Action action = () => {
                    CostWindow.OpenByResources(
                        string.Format(Exchange_MESSAGE, chartsExchangeReward.reward.detail.name),
                        TeldatiaModuleManager.dataModule.bagService.GetItemDataById(ItemId.CONTRIBUTION_POINT),
                        chartsExchangeReward.requiredContribution,
                        ExchangePersonalReward);
                };

                if (chartsExchangeReward.reward.detail.type == (int)ItemType.PartnerEquip) {
                    TeldatiaModuleManager.dataModule.equipService.NormalEquipFullChecker(chartsExchangeReward.reward.amount, action);
                } else {
                    action();
                }
            } else {
                NewMessageWindow.Basic(TeldatiaModuleManager.dataModule.GetGameText("CONTRIBUTION_INADEQUATE"),
                    TeldatiaModuleManager.dataModule.GetGameText("CONTRIBUTION_INADEQUATE_MESSAGE"),
                    true,
                    null,
                    string.Empty,
                    false);
            }
        }

    }

    private void ExchangePersonalReward() {
        Action action = () => {
            ChartsSystem.ChartsService.ExchangePersonalReward(ChartsSystem.CurrentActivityDetail.activityId,
                chartsExchangeReward.reward.id,
                OnExchangeFinish);
        };

        // A full bag shows the bag-full window with the exchange request as its action instead of
        // sending the request immediately.
        if (TeldatiaModuleManager.dataModule.bagService.IsItemFull(chartsExchangeReward.reward.itemId)) {
            string messages = string.Format(TeldatiaModuleManager.dataModule.GetGameText("BAG_FULL_MESSAGE"), chartsExchangeReward.reward.detail.name, TeldatiaModuleManager.dataModule.GetGameText("EXCGANGE"));
            TeldatiaModuleManager.guiModule.ShowBagFullWindow(messages, action);
        } else {
            action();
        }
    }

    private void OnExchangeFinish(Acquisition acquisition) {
        TeldatiaModuleManager.dataModule.bagService.AddAcquisition(acquisition);
        RewardWindow.OpenByResources(acquisition);

        CheckButtonState();
    }

    private void CheckButtonState() {
        // Only a successful response whose list contains this row's reward id replaces the cached
        // data; otherwise the old data stays.
        Action<ChartsGetExchangeListPacketRes> action = (packetRes) => {
            if (packetRes.errorCode == ErrorCode.SUCCESS) {
                var reward = packetRes.rewards.FirstOrDefault(x => x.reward.id == chartsExchangeReward.reward.id);
                if (reward != null) {
                    chartsExchangeReward = reward;
                }
            }
        };

        ChartsGetExchangeListPacket packet = new ChartsGetExchangeListPacket() {
            activityId = ChartsSystem.CurrentActivityDetail.activityId,
            type = 0
        };
        View.SendPacketToServer(packet, action, true);
    }

    /// <summary>
    /// Skipped until the charts system reports initialization finished; after that, the button
    /// state and count are redrawn each frame, which is how data replaced by CheckButtonState
    /// reaches the screen.
    /// </summary>
    private void Update() {
        if (!ChartsSystem.IsInitEnd) {
            return;
        }
        ShowButtonState();
    }

}

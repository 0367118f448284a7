/*
 * Shows the player's remaining contribution and the personal exchange reward list. ShowView caches
 * and displays the remaining contribution, then requests the list. The callback sorts the list by
 * required contribution and passes it to the loop scroll view, loading and caching the row prefab
 * on first use. Update keeps the label current after exchanges.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ChartsPersonalExchangeView : MonoBehaviour {

    private const string NONE_REWARD = "尚無可兌換的個人獎勵項目";

    /// <summary>
    /// Last value written to the label; it is compared each frame so the text is rebuilt only when
    /// the value changes.
    /// </summary>
    private int remainContribution;
    [SerializeField]
    private UILabel remainContributionText;

    private GameObject chartsPersonalExchangePrefab;

    [SerializeField]
    private LoopScrollView scrollView;


    public void ShowView() {
        remainContribution = ChartsSystem.ChartsService.GetRemainContribution(ChartsSystem.CurrentActivityDetail.activityId);
        remainContributionText.text = ChartsSystem.ChartsService.GetThousands(remainContribution);
        ChartsSystem.ChartsService.GetPersonalExchangeList(ChartsSystem.CurrentActivityDetail.activityId, ShowExchangeList);
    }

    private void ShowRemainContribution() {
        int currentRemainContribution = ChartsSystem.ChartsService.GetRemainContribution(ChartsSystem.CurrentActivityDetail.activityId);
        // For example, after spending 500 of 1200 the service returns 700, which differs from the
        // cached 1200, so the label is rewritten once.
        if (remainContribution != currentRemainContribution) {
            remainContribution = currentRemainContribution;
            remainContributionText.text = ChartsSystem.ChartsService.GetThousands(remainContribution);
        }
    }

    private void ShowExchangeList(List<Packet.ChartsExchangeReward> chartsExchangeRewardList) {
        chartsExchangeRewardList = chartsExchangeRewardList.OrderBy(x => x.requiredContribution).ToList();
        if (chartsPersonalExchangePrefab == null) {
            StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset(typeof(ChartsPersonalExchangeObject).Name, (GameObject prefab) => {
                chartsPersonalExchangePrefab = prefab;
                scrollView.Show(chartsPersonalExchangePrefab, 10, chartsExchangeRewardList, null, NONE_REWARD);
            }));
        } else {
            scrollView.Show(chartsPersonalExchangePrefab, 10, chartsExchangeRewardList, null, NONE_REWARD);
        }
    }

    private void Update() {
        if (!ChartsSystem.IsInitEnd) {
            return;
        }
        ShowRemainContribution();

    }
}

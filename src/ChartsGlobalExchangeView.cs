/*
 * Shows the activity's global contribution total and the list of global exchange rewards. ShowView
 * writes the total, then requests the reward list from the charts service. The callback sorts the
 * list and feeds it to the loop scroll view, loading the row prefab on first use.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ChartsGlobalExchangeView : MonoBehaviour {

    private const string NONE_REWARD = "尚無可兌換的全服獎勵項目";

    [SerializeField]
    private UILabel globalContributionText;

    /// <summary>
    /// Cached after the first asset load so later refreshes reuse it instead of loading again.
    /// </summary>
    private GameObject chartsGlobalExchangePrefab;

    [SerializeField]
    private LoopScrollView scrollView;

    public void ShowView() {
        ShowGlobalContribution();
        ChartsSystem.ChartsService.GetGlobalExchangeList(ChartsSystem.CurrentActivityDetail.activityId, ShowExchangeList);
    }

    private void ShowGlobalContribution() {
        globalContributionText.text = ChartsSystem.ChartsService.GetThousands(ChartsSystem.ChartsService.GetGlobalContribution(ChartsSystem.CurrentActivityDetail.activityId));
    }

    private void ShowExchangeList(List<Packet.ChartsExchangeReward> chartsExchangeRewardList) {
        // Sorted ascending, so a row requiring 500 appears before one requiring 2000.
        chartsExchangeRewardList = chartsExchangeRewardList.OrderBy(x => x.requiredContribution).ToList();
        if (chartsGlobalExchangePrefab == null) {
            StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset(typeof(ChartsGlobalExchangeObject).Name, (GameObject prefab) => {
                chartsGlobalExchangePrefab = prefab;
                scrollView.Show(chartsGlobalExchangePrefab, 10, chartsExchangeRewardList, null, NONE_REWARD);
            }));
        } else {
            scrollView.Show(chartsGlobalExchangePrefab, 10, chartsExchangeRewardList, null, NONE_REWARD);
        }
    }

}

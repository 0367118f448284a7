/*
 * Shows the local player's rank and contribution for the current activity together with the global
 * player ranking. ShowView fills both labels from the charts service, then requests the ranking.
 * The callback hides the list when it is empty and hands the rows to the wrap content, loading the
 * row prefab once and caching it. The ranking bonus button fetches rank rewards and switches to
 * the reward view.
 */
using Packet;
using System.Collections.Generic;
using UnityEngine;

public class ChartsGlobalPlayerInfoView : MonoBehaviour {

    private const string NONE_CHARTS = "尚無排行";

    [SerializeField]
    private UILabel personalRankText;
    [SerializeField]
    private UILabel personalContributionText;

    private GameObject chartsGlobalPlayerInfoPrefab;

    [SerializeField]
    private TeldatiaWrapContent scrollView;

    public void ShowView() {
        ShowPersonalRank();
        ShowPersonalContribution();
        ChartsSystem.ChartsService.GetPlayerInfo(ChartsSystem.CurrentActivityDetail.activityId, ShowPlayerInfoList);
    }

    private void ShowPersonalRank() {
        personalRankText.text = ChartsSystem.ChartsService.GetRankToString(ChartsSystem.CurrentActivityDetail.activityId);
    }

    private void ShowPersonalContribution() {
        personalContributionText.text = ChartsSystem.ChartsService.GetThousands(ChartsSystem.ChartsService.GetContribution(ChartsSystem.CurrentActivityDetail.activityId));
    }

    private void ShowPlayerInfoList(List<ChartsPlayerInfo> chartsPlayerInfoList) {
        // An empty list hides the scroll view, but the list is still passed to SetScrollList
        // below.
        scrollView.gameObject.SetActive(chartsPlayerInfoList.Count > 0);
        if (chartsGlobalPlayerInfoPrefab == null) {
            StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset(typeof(ChartsGlobalPlayerInfoObject).Name, (GameObject prefab) => {
                chartsGlobalPlayerInfoPrefab = prefab;
                scrollView.SetScrollList(chartsGlobalPlayerInfoPrefab, chartsPlayerInfoList, 3, null);
            }));
        } else {
            scrollView.SetScrollList(chartsGlobalPlayerInfoPrefab, chartsPlayerInfoList, 3, null);
        }

    }

    public void OnChartsActivityRankingBonus() {
        ChartsSystem.ChartsService.GetRankReward(ChartsSystem.CurrentActivityDetail.activityId, ChartsSystem.ChangeToRewardView);
    }

}

/*
 * Shows the ranking rewards of the current activity. ShowView stores the reward tiers and writes
 * the contribution threshold and the player's rank. ShowList then resizes the grid's children to
 * match the tiers and binds each child to its tier through ChartsRewardInfo. The current rank
 * button scrolls to the tier containing the player's rank, and closing returns to the global
 * player view.
 */
using Packet;
using System.Collections.Generic;
using UnityEngine;

public class ChartsRewardView : MonoBehaviour {

    private const string CONTRIBUTION_TIP = "貢獻值需超過 {0}，\n活動結束後，獎勵透過信箱發放";

    [SerializeField]
    private UILabel contributionText;
    [SerializeField]
    private UIScrollView chartsRewardScrollView;
    [SerializeField]
    private UIGrid chartsRewardGrid;
    [SerializeField]
    private GameObject chartsRewardItem;
    [SerializeField]
    private UILabel playerRanking;

    private List<ChartsRankReward> rankRewardList;

    public void ShowView(List<ChartsRankReward> _rankRewardList, int contribution) {
        rankRewardList = _rankRewardList;
        contributionText.text = string.Format(CONTRIBUTION_TIP, contribution);
        int rank = TeldatiaModuleManager.dataModule.chartsService.GetRank(ChartsSystem.CurrentActivityDetail.activityId);
        // A rank of -1 means unranked and is shown as a dash.
        playerRanking.text = rank != -1 ? rank.ToString() : "-";
        ShowList();
    }

    private void ShowList() {
        if (chartsRewardGrid == null || chartsRewardItem == null) {
            return;
        }

        // Children are reused. With 5 children and 3 tiers, the last two are destroyed; with 3
        // children and 5 tiers, two copies of the row template are added and renamed with their
        // index.
        int itemChildCount = chartsRewardGrid.gameObject.transform.childCount;
        if (itemChildCount > rankRewardList.Count) {
            for (int i = itemChildCount; i > rankRewardList.Count; i--) {
                Transform transformToRemove = chartsRewardGrid.gameObject.transform.GetChild(i - 1);
                NGUITools.Destroy(transformToRemove.gameObject);
            }
        } else if (rankRewardList.Count > itemChildCount) {
            for (int i = itemChildCount; i < rankRewardList.Count; i++) {
                GameObject target = NGUITools.AddChild(chartsRewardGrid.gameObject, chartsRewardItem);
                target.name = target.name.Replace("(Clone)", i.ToString());
                target.SetActive(true);
            }
        }

        if (rankRewardList.Count != chartsRewardGrid.gameObject.transform.childCount) {
            Debug.LogError("UpdateTypeItem Count Error....");
        }

        for (int i = 0; i < rankRewardList.Count; i++) {
            Transform childTrans = chartsRewardGrid.gameObject.transform.GetChild(i);
            ChartsRewardInfo rewardInfo = childTrans.GetComponent<ChartsRewardInfo>();
            // Rows missing the component get one added, so every child can be bound to its tier.
            if (rewardInfo == null) {
                rewardInfo = childTrans.gameObject.AddComponent<ChartsRewardInfo>();
            }
            rewardInfo.SetItem(rankRewardList[i], i);
        }

        chartsRewardGrid.Reposition();
    }

    public void OnCurrentRankButtonClick() {
        int currentRank = TeldatiaModuleManager.dataModule.chartsService.GetRank(ChartsSystem.CurrentActivityDetail.activityId);

        // Tiers are checked in order and the first match wins; for example, rank 12 with tiers 1,
        // 2, 3, 4 to 10 and 11 to 50 stops at index 4.
        if (currentRank > 0) {
            for (int i = 0; i < rankRewardList.Count; i++) {
                if (currentRank >= rankRewardList[i].startRank) {
                    if (currentRank <= rankRewardList[i].endRank || rankRewardList[i].endRank < 0) {
                        // Jumps 100 units per tier, after stopping any spring motion: index 4
                        // moves the panel content up by 400 while the clip offset moves down by
                        // 400.
                        chartsRewardScrollView.DisableSpring();
                        chartsRewardScrollView.panel.clipOffset = new Vector2(0, -i * 100);
                        chartsRewardScrollView.transform.localPosition = new Vector3(0, i * 100, 0);
                        return;
                    }
                }
            }
        } else {
            FloatingMessage.OpenByResources("當前沒有排名!!");
        }
    }

    public void OnClose() {
        ChartsSystem.ChangeToGlobalPlayerInfoView();
    }

}

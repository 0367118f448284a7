/*
 * Fills one row of the ranking reward list: a crown sprite for the first three rows, the rank
 * range text, a marker when the player's own rank falls in the range, and the reward items.
 */
using Packet;
using UnityEngine;

public class ChartsRewardInfo : MonoBehaviour {

    private const string RANK = "第[C00000] {0} [-]名";
    private const string RANK_RANGE = "第[C00000] {0}~{1} [-]名";
    private const string RANK_AFTER = "第[C00000] {0} [-]名後";

    private ChartsRankReward chartsRankReward;

    [SerializeField]
    private ItemObject[] rewardItem;
    [SerializeField]
    private UISprite topThreeIcon;
    [SerializeField]
    private UILabel rankRangeText;
    [SerializeField]
    private GameObject ownerRank;

    private string[] topThreeSpritName = new string[] { "ImgCrown_001", "ImgCrown_002", "ImgCrown_003" };

    /// <summary>
    /// The index is the row position, not the rank; rows 0, 1 and 2 get the three crown sprites.
    /// </summary>
    public void SetItem(ChartsRankReward _chartsRankReward, int index) {
        chartsRankReward = _chartsRankReward;
        this.gameObject.SetActive(true);

        bool isTopThree = index < 3;
        topThreeIcon.gameObject.SetActive(isTopThree);
        if (isTopThree) {
            topThreeIcon.spriteName = topThreeSpritName[index];
        }

        ShowRank();
        ShowRewards(chartsRankReward);
    }

    private void ShowRank() {
        // A negative end rank means the tier is open-ended: a start of 51 gives the after-rank
        // text, a start of 4 with an end of 10 gives a range, and equal start and end give a
        // single rank.
        if (chartsRankReward.endRank < 0) {
            rankRangeText.text = string.Format(RANK_AFTER, chartsRankReward.startRank);
        } else {
            rankRangeText.text = chartsRankReward.startRank == chartsRankReward.endRank ?
                string.Format(RANK, chartsRankReward.startRank) : string.Format(RANK_RANGE, chartsRankReward.startRank, chartsRankReward.endRank);
        }

        int currentRank = TeldatiaModuleManager.dataModule.chartsService.GetRank(ChartsSystem.CurrentActivityDetail.activityId);

        // The marker uses the same rule: rank 7 lights the 4 to 10 row, and any rank at or above
        // the start lights an open-ended row.
        ownerRank.SetActive(currentRank >= chartsRankReward.startRank && (currentRank <= chartsRankReward.endRank || chartsRankReward.endRank < 0));
    }

    private void ShowRewards(ChartsRankReward chartsRankReward) {
        // Every slot is hidden first, so slots beyond this tier's reward count stay hidden when a
        // row is reused.
        for (int i = 0; i < rewardItem.Length; i++) {
            rewardItem[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < chartsRankReward.rewards.Count; i++) {
            rewardItem[i].SetItem(chartsRankReward.rewards[i].item, chartsRankReward.rewards[i].amount);
        }
    }

}

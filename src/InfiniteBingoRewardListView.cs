using System.Linq;
using UnityEngine;

/// <summary>
/// The line rewards of the purify board shown: one BingoLinkBonusGroup row per reward of the
/// board, in order of the lines needed, each stamped when reached.
/// </summary>
public class InfiniteBingoRewardListView : MonoBehaviour
{
    [Tooltip("獎勵列")]
    public BingoLinkBonusGroup[] rewardGroups;
    [Tooltip("排列用的Grid")]
    public UIGrid grid;

    public void Show(InfiniteBingoView view)
    {
        gameObject.SetActive(true);
        if (view == null || view.LinkRewardData == null || rewardGroups == null)
        {
            return;
        }

        // Board n (from 0) has the reward rows of group n + 1.
        var rewards = view.LinkRewardData.Where(x => x.group == view.ViewBingoIdNow + 1).OrderBy(x => x.link).ToList();
        for (int i = 0; i < rewardGroups.Length; i++)
        {
            if (rewardGroups[i] == null)
            {
                continue;
            }
            bool has = i < rewards.Count;
            rewardGroups[i].gameObject.SetActive(has);
            if (has)
            {
                rewardGroups[i].SetIcon(rewards[i], view);
            }
        }

        if (grid != null)
        {
            grid.Reposition();
        }
    }

    /// <summary>
    /// Reference by UI.
    /// </summary>
    public void OnCloseClick()
    {
        gameObject.SetActive(false);
    }
}

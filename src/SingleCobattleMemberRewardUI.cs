/*
 * Shows one member's rewards after a co-op battle. SetMemberReward stores the leader flag and item
 * list and fills the header. ShowReward then creates one item entry per reward over successive
 * frames. ShowLeaderReward animates the leader's extra amounts on those entries, so for the leader
 * each entry first shows about half its amount and the rest is added afterwards.
 */
using Packet;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SingleCobattleMemberRewardUI : MonoBehaviour
{
    private bool isLeader;
    public bool IS_LEADER { get { return isLeader; } }
    [SerializeField] GameObject leaderObject;
    [SerializeField] UITexture partnerIcon;
    [SerializeField] UILabel playerNameText;
    [SerializeField] UIScrollView scrollView;
    [SerializeField] UIGrid grid;
    [SerializeField] GameObject tempRewardItemObject;
    List<RewardItemObject> rewardItemUIs = new List<RewardItemObject>();
    private List<ItemAmount> rewardItems;

    public void SetMemberReward(bool isLeader, long partnerId, string playerName, List<ItemAmount> rewardItemIds)
    {
        this.isLeader = isLeader;
        rewardItems = rewardItemIds;
        leaderObject.SetActive(isLeader);
        PartnerData partnerData = TeldatiaModuleManager.dataModule.partnerService.GetPartnerDataByID(partnerId);
        ViewManager.Inst.StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset<Texture2D>(partnerData.icon, (tex) => partnerIcon.mainTexture = tex));
        playerNameText.text = playerName;
        // Puts the scroll panel one depth above the top depth of the Depth500 priority so it draws
        // over that layer.
        scrollView.panel.depth = FrontView.GetTopDepthByPriority(FrontView.Priority.Depth500) + 1;
        scrollView.ResetPosition();
    }

    public IEnumerator ShowReward()
    {
        foreach (ItemAmount itemAmount in rewardItems)
        {
            GameObject rewardObject = GameObject.Instantiate(tempRewardItemObject);
            rewardObject.transform.parent = grid.transform;
            rewardObject.transform.localScale = Vector3.one;
            RewardItemObject itemUI = rewardObject.GetComponent<RewardItemObject>();
            ItemData itemData = TeldatiaModuleManager.dataModule.bagService.GetItemDataById(itemAmount.itemId);
            // For the leader, amounts of 2 or more start at half using integer division, so 5
            // shows 2. Amounts of 0 or 1 show in full, which matches the >= 2 test in
            // ShowLeaderReward so nothing is added to them.
            int showAmount = 0;
            if (isLeader)
            {
                if (itemAmount.amount >= 2)
                {
                    showAmount = itemAmount.amount / 2;
                }
                else
                {
                    showAmount = itemAmount.amount;
                }
            }
            else
            {
                showAmount = itemAmount.amount;
            }
            itemUI.SetItem(itemData, isLeader ? showAmount : itemAmount.amount);
            rewardItemUIs.Add(itemUI);
            // One entry is created per frame; the grid is laid out only after all entries exist.
            yield return 0;
        }
        grid.Reposition();
    }

    public IEnumerator ShowLeaderReward()
    {
        // Only the leader has extra amounts to animate; for other members this coroutine ends at
        // once.
        if (isLeader)
        {
            for(int idx = 0; idx < rewardItemUIs.Count;idx++)
            {
                // Indices line up because rewardItemUIs was filled in the same order as
                // rewardItems; calling this before ShowReward finishes covers only the items made
                // so far. The added part is the remainder, so 5 becomes 2 plus 3.
                if (rewardItems[idx].amount >= 2)
                {
                    StartCoroutine(rewardItemUIs[idx].StartDynamicAdd(rewardItems[idx].amount - rewardItems[idx].amount / 2, true));
                }
            }
        }
        yield break;
    }
}

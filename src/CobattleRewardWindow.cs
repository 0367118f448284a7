/*
 * Shows each co-battle member's rewards in a grid and plays them in sequence before the window can
 * close. OpenByScene creates one row per member. ShowReward then animates each row in turn, waits
 * half a second, plays the leader's extra reward, and only then wires the mask button to OnClose.
 * Until that point the mask's click list is empty, so the window cannot be closed early. OnClose
 * destroys the rows and runs the stored callback once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;
using Packet;
using static Constants;

public class CobattleRewardWindow : FrontView
{
  [SerializeField]
  private UIButton maskButton;
  [SerializeField]
  private UIGrid grid;
  [SerializeField]
  private GameObject tempMemberRewardObject;

  private Action closeFunc;

  private List<SingleCobattleMemberRewardUI> memberRewardUIs = new List<SingleCobattleMemberRewardUI>();

  public void OpenByScene(List<CobattleMember> members, Action closeFunc)
  {
    Open();
    maskButton.onClick.Clear();

    foreach (var member in members)
    {
      this.closeFunc = closeFunc;
      GameObject memberRewardObject = Instantiate(tempMemberRewardObject);
      memberRewardObject.transform.parent = grid.transform;
      memberRewardObject.transform.localScale = Vector3.one;

      SingleCobattleMemberRewardUI memberRewardUI = memberRewardObject.GetComponent<SingleCobattleMemberRewardUI>();
      // The member at index 0 is treated as leader, and the id of its first partner is shown.
      // Rewards are fixed crystal amounts: 1, 2 and 300 for the leader, and 1, 1 and 150 for
      // everyone else.
      memberRewardUI.SetMemberReward(member.index == 0, member.partnerInfo.partnerDatas[0].id, member.nickname, new List<ItemAmount>()
      {
        new ItemAmount(){ itemId = ItemId.COMMON_CRYSTAL, amount = member.index == 0 ? 1 : 1, isIdentify = false},
        new ItemAmount(){ itemId = ItemId.COMMON_CRYSTAL, amount = member.index == 0 ? 2 : 1, isIdentify = false },
        new ItemAmount(){ itemId = ItemId.COMMON_CRYSTAL, amount = member.index == 0 ? 300 : 150, isIdentify = false }
      });
      memberRewardUIs.Add(memberRewardUI);
    }

    StartCoroutine(ShowReward());
  }

  private IEnumerator ShowReward()
  {
    yield return StartCoroutine(ShowTotalReward());
    yield return new WaitForSeconds(0.5f);
    yield return StartCoroutine(ShowLeaderReward());

    EventDelegate.Set(maskButton.onClick, OnClose);
  }

  private IEnumerator ShowTotalReward()
  {
    foreach (var rewardUI in memberRewardUIs)
    {
      yield return StartCoroutine(rewardUI.ShowReward());
    }
  }

  private IEnumerator ShowLeaderReward()
  {
    // Takes the first row flagged as leader; with none, this step is skipped.
    SingleCobattleMemberRewardUI rewardUI = memberRewardUIs.FirstOrDefault(x => x.IS_LEADER);
    if (rewardUI != null)
    {
      yield return StartCoroutine(rewardUI.ShowLeaderReward());
    }
  }

  public override void OnClose()
  {
    foreach (var memberRewardUI in memberRewardUIs)
    {
      DestroyImmediate(memberRewardUI.gameObject);
    }

    memberRewardUIs.Clear();

    // Cleared after the call so a second close does not run it again.
    if (closeFunc != null)
    {
      closeFunc();
      closeFunc = null;
    }
    base.OnClose();
  }
}

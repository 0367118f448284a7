/*
 * Shows the reward items for one invite-friends milestone together with its claim button.
 * UpdateData reads the attached save data and branches on its runtime type. A plain item list only
 * fills the gift slots and drops any stored milestone. An InviteAchievedReward also stores the
 * milestone, hooks the get button, sets the button states and shows the required invite count.
 * UpdateButtonState and OnGetInviteCountRewardClick read that stored milestone and return early
 * without it, and the owner can block claims through CanClickFunc.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Packet;

/// <summary>
/// 邀請好友禮包 
/// </summary>
[RequireComponent(typeof(UISaveData))]
public class InviteGifts : UIGetSaveData
{
    [Tooltip("邀請碼獲得的獎品列表")]
    public ItemObject[] GiftList;
    [Tooltip("領取按鈕")]
    public GameObject BTN_Get;
    [Tooltip("未達成按鈕")]
    public GameObject BTN_Not;
    [Tooltip("已領取按鈕")]
    public GameObject BTN_Receive;
    [Tooltip("需達成人數")]
    public UILabel AchievedCount;

    //對外回呼給外部控制是否可以點擊按鈕
    public Func<bool> CanClickFunc;
    /// <summary>
    /// Set only by the InviteAchievedReward branch of UpdateData; when null, button updates and
    /// claims do nothing.
    /// </summary>
    InviteAchievedReward inviteAchieveInfo;


    public override void ClearData()
    {

    }

    public override void UpdateData()
    {
        // The runtime type name of the saved object chooses which branch runs.
        string typeName = saveDataCom.GetData().GetType().Name;
        if (typeName == typeof(List<Packet.ItemAmount>).Name)
        {
            List<Packet.ItemAmount> rewardList = GetData<List<Packet.ItemAmount>>();
            if (rewardList != null)
            {
                // Slots past the reward count are hidden: 4 slots and 2 rewards fill slots 0 and 1
                // and hide 2 and 3.
                for (int i = 0; i < GiftList.Length; i++)
                {
                    if (rewardList.Count > i)
                    {
                        GiftList[i].gameObject.SetActive(true);
                        GiftList[i].SetItem(rewardList[i].item, rewardList[i].amount);
                    }
                    else
                    {
                        GiftList[i].gameObject.SetActive(false);
                    }
                }
            }


            // Cleared so the buttons and claim clicks stay inert for item-only data.
            inviteAchieveInfo = null;
        }
        else if(typeName == typeof(InviteAchievedReward).Name)
        {
            InviteAchievedReward info = GetData<InviteAchievedReward>();
            if(info != null)
            {
                for(int i = 0; i < GiftList.Length; i++)
                {
                    if (info.rewards.Count > i)
                    {
                        GiftList[i].gameObject.SetActive(true);
                        GiftList[i].SetItem(info.rewards[i].item, info.rewards[i].amount);
                    }
                    else
                    {
                        GiftList[i].gameObject.SetActive(false);
                    }
                }
            }
            // Stored before UpdateButtonState and the count text, which both read it.
            inviteAchieveInfo = info;

            //按鈕
            if (BTN_Get != null)
                EventDelegate.Add(BTN_Get.GetComponent<UIButton>().onClick, new EventDelegate.Callback(OnGetInviteCountRewardClick));
            UpdateButtonState();

            //人數需求
            GUIModule.SetupText(AchievedCount, TeldatiaModuleManager.dataModule.GetGameText("INVITE_COUNT_PEOPLE", inviteAchieveInfo.requiredAchievedCount));


        }
    }

    /// <summary>
    /// 更新按鈕狀態
    /// </summary>
    public void UpdateButtonState()
    {
        if (inviteAchieveInfo == null)
            return;

        Action<GameObject, bool> setState = (btn_obj, bShow) =>
        {
            if (btn_obj == null)
                return;

            btn_obj.SetActive(bShow);
        };

        // Eligibility comes from the homepage service by milestone index; when eligible,
        // rewardState 0 shows the get button and any other value shows the received one, and
        // otherwise the not-reached button is shown.
        if(TeldatiaModuleManager.dataModule.homepageService.IsInvitedCountCanReward(inviteAchieveInfo.index))
        {
            if(inviteAchieveInfo.rewardState == 0)
            {
                setState(BTN_Get, true);
                setState(BTN_Receive, false);
                setState(BTN_Not, false);
            }
            else
            {
                setState(BTN_Get, false);
                setState(BTN_Receive, true);
                setState(BTN_Not, false);
            }
        }
        else
        {
            setState(BTN_Get.gameObject, false);
            setState(BTN_Receive.gameObject, false);
            setState(BTN_Not.gameObject, true);
        }
    }

    /// <summary>
    /// 領取邀請好友人數對應的獎勵
    /// </summary>
    public void OnGetInviteCountRewardClick()
    {
        if (inviteAchieveInfo == null)
            return;

        // With no CanClickFunc the claim goes ahead; when set, it must return true.
        if(CanClickFunc != null && !CanClickFunc())
        {
            //不給領取
            return;
        }

        TeldatiaModuleManager.dataModule.homepageService.GetInvitedCountReward(inviteAchieveInfo, (resPacket) =>
        {
            DataModule data = TeldatiaModuleManager.dataModule;
            if(resPacket.errorCode == ErrorCode.SUCCESS)
            {
                RewardWindow.OpenByResources(resPacket.rewardItemList, null);
                // Refreshes the buttons from the stored milestone; a failed call opens the
                // server-error window instead.
                UpdateButtonState();
            }
            else
            {
                MessageWindow.OpenServerError(resPacket.errorCode);
            }
        });
    }
}

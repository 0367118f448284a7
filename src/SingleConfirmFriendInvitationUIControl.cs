/*
 * Shows one incoming friend invitation as a row. SetFriend stores the friend and its
 * FriendInvitationController, then fills the labels, partner icon, stars and job icon at once.
 * Accept and reject both send the friend's id to SendConfirmInvitePacket and differ only in the
 * boolean. The info button opens FriendInfoWindow for that id, and DestroyMe lets the controller
 * remove the row.
 */
using System;
using System.Collections.Generic;
using Packet;
using UnityEngine;

public class SingleConfirmFriendInvitationUIControl : MonoBehaviour
{
    [SerializeField]
    private UITexture partnerIcon;
    [SerializeField]
    private UISprite jobTypeIcon;
    [SerializeField]
    private UIButton friendInfoButton;
    [SerializeField]
    private UILabel partnerLevelText;
    [SerializeField]
    private UIGrid starGrid;
    [SerializeField]
    private List<UISprite> starIcons = new List<UISprite>();

    [SerializeField]
    private UILabel friendNickNameText;
    [SerializeField]
    private UILabel friendPlayerLvText;
    [SerializeField]
    private UILabel socialWebNameText;
    [SerializeField]
    private UILabel lastLoginTimeText;
    [SerializeField]
    private UIButton rejectButton;
    [SerializeField]
    private UIButton acceptButton;

    /// <summary>
    /// Null until SetFriend; with null data SetContent changes nothing and wires no buttons.
    /// </summary>
    private Friend myFriendData;
    public Friend FRIEND
    {
        get { return myFriendData; }
    }
    private FriendInvitationController invitationController;

    public void SetFriend(Friend friend_, FriendInvitationController invitationController_)
    {
        myFriendData = friend_;
        invitationController = invitationController_;
        SetContent();
    }

    private void SetContent()
    {
        if (myFriendData != null)
        {
            friendNickNameText.text = myFriendData.name;
            friendPlayerLvText.text = myFriendData.playerLv.ToString();

            // 尚未串接社群資訊
            socialWebNameText.text = TeldatiaModuleManager.dataModule.GetGameText("FRIEND_NOTHING_OF_SOCIAL");

            // The server's login time is converted to local time before friendService turns it
            // into interval text.
            DateTime lastLoginTime = TeldatiaModuleManager.timeModule.ConvertToLocalTime(myFriendData.lastLoginTime);
            lastLoginTimeText.text = TeldatiaModuleManager.dataModule.friendService.GetFriendLastLoginInterval(lastLoginTime);

            PartnerData partnerData = TeldatiaModuleManager.dataModule.partnerService.GetPartnerDataByID(myFriendData.partnerId);
            // The icon loads in a coroutine on this object, so the texture appears later; if the
            // object is disabled or destroyed first, the coroutine stops and the callback never
            // runs.
            StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset<Texture2D>(
                partnerData.icon, 
                (tex_) =>
            {
                partnerIcon.mainTexture = tex_;
            }));
            partnerLevelText.text = "Lv." + myFriendData.partnerLv.ToString();
            // Shows one star per rank: with partnerStarRank 3 and five icons, indices 0 to 2 are
            // shown and 3 and 4 are hidden, and the grid is then repositioned to close the gaps.
            for (int i = 0; i < starIcons.Count; i++)
            {
                starIcons[i].gameObject.SetActive((i + 1 <= myFriendData.partnerStarRank));
            }
            starGrid.Reposition();
            GUIModule.SetSprite(jobTypeIcon, partnerData.jobType.iconAtlas, partnerData.jobIconSprite);
            EventDelegate.Add(rejectButton.onClick, OnRejectButtonClickedToDo);
            EventDelegate.Add(acceptButton.onClick, OnAcceptButtonClickedToDo);
            EventDelegate.Add(friendInfoButton.onClick, OnFriendInfoButtonClickedToDo);
        }
    }

    public void DestroyMe()
    {
        // DestroyImmediate removes the row at once, so a grid Reposition that follows no longer
        // sees it.
        DestroyImmediate(gameObject);
    }

    private void OnAcceptButtonClickedToDo()
    {
        // 參數: id(好友id),isConfirm
        invitationController.SendConfirmInvitePacket(myFriendData.id, true);
    }

    private void OnRejectButtonClickedToDo()
    {
        // 參數: id(好友id),isConfirm
        invitationController.SendConfirmInvitePacket(myFriendData.id, false);
    }

    private void OnFriendInfoButtonClickedToDo()
    {
        FriendInfoWindow.OpenByResources(myFriendData.id);
    }
}

/*
 * Shows one search result as a row with a send-invitation button and a friend info button.
 * SetFriend stores the friend and the SearchFriendController and draws the row at once, and the
 * send button hands the friend back to SendInviteFriendPacket. UpdateButton disables sending while
 * friendService reports an invite to this id as pending. The search controller re-runs it after an
 * invite reply, and FriendInfoWindow can re-run it through the callback passed to it.
 */
using System;
using Packet;
using UnityEngine;

public class SingleSendFriendInvitationUIControl : MonoBehaviour
{
    private Friend myFriendData;

    [SerializeField]
    private UILabel friendNickNameText;
    [SerializeField]
    private UILabel friendPlayerLVText;
    [SerializeField]
    private UISprite socialWebIcon;
    [SerializeField]
    private UILabel socialWebName;
    [SerializeField]
    private UILabel lastLoginTimeText;
    [SerializeField]
    private UITexture partnerIcon;
    [SerializeField]
    private UISprite jobTypeIcon;
    [SerializeField]
    private UIGrid starGrid;
    /// <summary>
    /// An array, so the star loop uses Length; star i is shown when i + 1 is at most
    /// partnerStarRank.
    /// </summary>
    [SerializeField]
    private UISprite[] starIcons;
    [SerializeField]
    private UIButton friendInfoButton;
    [SerializeField]
    private UILabel friendPartnerLvText;

    [SerializeField]
    private UIButton sendInvitationButton;

    private SearchFriendController searchFriendController;

    /// <summary>
    /// Read by SearchFriendController to find this row by friend id when an invite reply arrives.
    /// </summary>
    public Friend FRIEND
    {
        get { return myFriendData; }
    }

    public void SetFriend(Friend friend_,SearchFriendController searchFriendController_)
    {
        myFriendData = friend_;
        searchFriendController = searchFriendController_;
        SetContent();
    }

    private void SetContent()
    {
        if (myFriendData != null)
        {
            friendNickNameText.text = myFriendData.name;
            friendPlayerLVText.text = myFriendData.playerLv.ToString();

            {
                // 尚未串接社群資訊
                TeldatiaDebug.Log("尚未串接好友社群");
                socialWebName.text = TeldatiaModuleManager.dataModule.GetGameText("FRIEND_NOTHING_OF_SOCIAL");

                DateTime lastLoginTime = TeldatiaModuleManager.timeModule.ConvertToLocalTime(myFriendData.lastLoginTime);
                string eLastLoginTime = TeldatiaModuleManager.dataModule.friendService.GetFriendLastLoginInterval(lastLoginTime);
                if (string.IsNullOrEmpty(eLastLoginTime))
                {
                    lastLoginTimeText.text = string.Empty;
                }
                else
                {
                    lastLoginTimeText.text = eLastLoginTime;
                }
            }

            PartnerData partnerData = TeldatiaModuleManager.dataModule.partnerService.GetPartnerDataByID(myFriendData.partnerId);
            StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset<Texture2D>(
                partnerData.icon, 
                    (tex_) =>
                    {
                        partnerIcon.mainTexture = tex_;
                    }));
            friendPartnerLvText.text = "Lv." + myFriendData.partnerLv.ToString();
            for(int i = 0; i < starIcons.Length; i++)
            {
                starIcons[i].gameObject.SetActive((i + 1 <= myFriendData.partnerStarRank));
            }
            starGrid.Reposition();
            GUIModule.SetSprite(jobTypeIcon, partnerData.jobType.iconAtlas, partnerData.jobIconSprite);
            EventDelegate.Set(sendInvitationButton.onClick, OnSendInvitationButtonClickedToDo);
            EventDelegate.Set(friendInfoButton.onClick, OnFriendInfoButtonClickedToDo);
            // Run after wiring so a friend already being invited shows a disabled button from the
            // start.
            UpdateButton();
        }
    }

    public void UpdateButton()
    {
        // Enabled only when friendService does not list this id as being invited.
        sendInvitationButton.isEnabled = !TeldatiaModuleManager.dataModule.friendService.CheckIsThisFriendInviting(myFriendData.id);
    }

    private void OnSendInvitationButtonClickedToDo()
    {
        searchFriendController.SendInviteFriendPacket(myFriendData);
    }

    private void OnFriendInfoButtonClickedToDo()
    {
        // Handed to FriendInfoWindow so the window can refresh this row's send button later.
        System.Action updateUIToDo = () =>
        {
            UpdateButton();
        };
        UnityEngine.Debug.Log("myFriendData.id : " + myFriendData.id);
        FriendInfoWindow.OpenByResources(myFriendData.id, updateUIToDo);
    }
}

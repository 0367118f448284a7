/*
 * Shows one entry of the friend list with a single action button. The button works either as send
 * gift or as delete friend, chosen by the flag passed to SetFriend and later by SwitchButton.
 * SetFriend only stores the data; the labels, icon, stars and button are filled in Start, so
 * SetFriend must run before this object's first frame. Each click re-reads the friend from
 * friendService by id, so a friend the service no longer holds shows a not-exist message instead
 * of acting. The packets themselves are sent through FriendListController.
 */
using System;
using System.Collections.Generic;
using Packet;
using UnityEngine;

public class SingleFriendUIControl : MonoBehaviour
{
    /// <summary>
    /// Friend id cached by SetFriend; FRIEND_IDX and every friendService lookup here use it rather
    /// than myFriendData.
    /// </summary>
    private int friendIDX;
    /// <summary>
    /// Sprite names that SwitchButton swaps onto the action button for the gift and delete modes.
    /// </summary>
    [SerializeField]
    private string buttonName_SendGift_Normal;
    [SerializeField]
    private string buttonName_SendGift_Pressed;
    [SerializeField]
    private string buttonName_Delete_Normal;
    [SerializeField]
    private string buttonName_Delete_Pressed;

    [SerializeField]
    private UILabel friendNickNameText;
    [SerializeField]
    private UILabel friendPlayerLVText;
    [SerializeField]
    private UIGrid starGrid;
    [SerializeField]
    private List<UISprite> starIcons = new List<UISprite>();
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
    private UIButton friendInfoButton;
    [SerializeField]
    private UILabel friendPartnerLvText;

    [SerializeField]
    private UIButton friendInteractButton;
    [SerializeField]
    private UILabel friendInteractBtnText;
    [SerializeField]
    private UISprite friendInteractBtnIcon;

    private Friend myFriendData;
    private FriendListController friendListController;

    /// <summary>
    /// True shows the send-gift mode, false the delete mode.
    /// </summary>
    private bool isSendGift = true;

    // Use this for initialization
    void Start()
    {
        SetContent();
    }
    
    public int FRIEND_IDX
    {
        get { return friendIDX; }
    }
    
    /// <summary>
    /// Stores values only; content is drawn by Start, and SwitchButton can change the mode later.
    /// </summary>
    public void SetFriend(Friend friend_,bool isSendGift_,FriendListController friendListController_)
    {
        myFriendData = friend_;
        friendListController = friendListController_;
        friendIDX = friend_.id;
        isSendGift = isSendGift_;
    }

    private void SetContent()
    {
        if (myFriendData != null)
        {
            DataModule dataModule = TeldatiaModuleManager.dataModule;
            friendNickNameText.text = myFriendData.name;
            friendPlayerLVText.text = myFriendData.playerLv.ToString();

            {
                // 尚未串接社群資訊
                TeldatiaDebug.Log("尚未串接好友社群");
                socialWebName.text = TeldatiaModuleManager.dataModule.GetGameText("FRIEND_NOTHING_OF_SOCIAL");

                DateTime lastLoginTime = TeldatiaModuleManager.timeModule.ConvertToLocalTime(myFriendData.lastLoginTime);
                string eLastLoginTime = TeldatiaModuleManager.dataModule.friendService.GetFriendLastLoginInterval(lastLoginTime);
                // Null or empty interval text becomes an empty label.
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
            for (int i = 0; i < starIcons.Count; i++)
            {
                starIcons[i].gameObject.SetActive((i + 1 <= myFriendData.partnerStarRank));
            }
            starGrid.Reposition();
            GUIModule.SetSprite(jobTypeIcon,partnerData.jobType.iconAtlas, partnerData.jobIconSprite);
            // Applies the mode from SetFriend; SwitchButton returns early and leaves the button
            // untouched if friendService no longer has this id.
            SwitchButton(isSendGift);
            EventDelegate.Set(friendInteractButton.onClick, OnButtonClickedToDo);
            EventDelegate.Set(friendInfoButton.onClick, OnFriendInfoButtonClickedToDo);
        }
    }

    /// <summary>
    /// Switching first checks that friendService still holds this friend; if not, both the mode and
    /// the button stay as they were. In gift mode the button is disabled when isSend is 1, as after
    /// a gift was already sent, while delete mode always enables it. Hover and disabled states
    /// reuse the normal sprite.
    /// </summary>
    public void SwitchButton(bool isSendFriendGift_)
    {
        if (TeldatiaModuleManager.dataModule.friendService.GetMyFriendDataByIDX(FRIEND_IDX) == null)
        {
            return;
        }
        isSendGift = isSendFriendGift_;
        if (isSendGift)
        {
            friendInteractButton.normalSprite = buttonName_SendGift_Normal;
            friendInteractButton.hoverSprite = buttonName_SendGift_Normal;
            friendInteractButton.pressedSprite = buttonName_SendGift_Pressed;
            friendInteractButton.disabledSprite = buttonName_SendGift_Normal;
            if (TeldatiaModuleManager.dataModule.friendService.GetMyFriendDataByIDX(FRIEND_IDX).isSend == 1)
            {
                friendInteractButton.isEnabled = false;
            }
            else
            {
                friendInteractButton.isEnabled = true;
            }
            friendInteractBtnText.text = TeldatiaModuleManager.dataModule.GetGameText("FRIEND_INTERACTION_BUTTON_NAME_SEND_GIFT");
        }
        else
        {
            friendInteractButton.normalSprite = buttonName_Delete_Normal;
            friendInteractButton.hoverSprite = buttonName_Delete_Normal;
            friendInteractButton.pressedSprite = buttonName_Delete_Pressed;
            friendInteractButton.disabledSprite = buttonName_Delete_Normal;
            friendInteractButton.isEnabled = true;
            friendInteractBtnText.text = TeldatiaModuleManager.dataModule.GetGameText("FRIEND_INTERACTION_BUTTON_NAME_DELETE");
        }
    }

    public void OnButtonClickedToDo()
    {
        // Re-reads the friend so the checks below use current service data, not the object stored
        // by SetFriend.
        Friend friend = TeldatiaModuleManager.dataModule.friendService.GetMyFriendDataByIDX(FRIEND_IDX);
        if (friend == null)
        {
            FloatingMessage.OpenByResources(TeldatiaModuleManager.dataModule.GetGameText("FRIEND_NOT_EXIST"));
            return;
        }

        if (isSendGift)
        {
            if (friend.isSend == 1)
            {
                FloatingMessage.OpenByResources(TeldatiaModuleManager.dataModule.GetGameText("FRIEND_HAD_SEND_GIFT"));
                return;
            }
            // Gift sending stops once SendGiftCount reaches FriendsLimit; a count of 20 with a
            // limit of 20 shows the full message and sends nothing.
            if(TeldatiaModuleManager.dataModule.playerService.SendGiftCount >= TeldatiaModuleManager.dataModule.playerService.FriendsLimit)
            {
                string msgTitle = TeldatiaModuleManager.dataModule.GetGameText("FRIEND_FULL_OF_GIFT_TIMES_TITLE");
                string msgContent = TeldatiaModuleManager.dataModule.GetGameText("FRIEND_FULL_OF_GIFT_TIMES_MESSAGE");
                NewMessageWindow.Basic(msgTitle,msgContent);
                return;
            }
            friendListController.SendGiftToFriendPacket(FRIEND_IDX);
        }
        else
        {
            // The delete packet is sent only from this action, passed to the two-button window as
            // its confirm callback; the friend's name fills the message text.
            System.Action confrimAction = () =>
            {
                friendListController.SendDeleteFriendPacket(FRIEND_IDX);
            };

            string content = TeldatiaModuleManager.dataModule.GetGameText("FRIEND_DELETE_MESSAGE", new string[] { friend.name });
            string eConfirm = TeldatiaModuleManager.dataModule.GetGameText("PARTNER_BUTTON_TEXT_CONFIRM");
            string eWait = TeldatiaModuleManager.dataModule.GetGameText("PARTNER_BUTTON_TEXT_WAIT");
            string msgTinle = TeldatiaModuleManager.dataModule.GetGameText("FRIEND_DELETE_TITLE");
            NewMessageWindow.TwoButton(msgTinle, content, false, confrimAction, null,eConfirm, eWait);
        }
    }

    private void OnFriendInfoButtonClickedToDo()
    {
        FriendInfoWindow.OpenByResources(myFriendData.id);
    }
}

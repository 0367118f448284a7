/*
 * Shows incoming friend invitations as one row per inviter and sends the player's accept or reject
 * choice to the server. UpdateInvitationList rebuilds the rows from the data module's invite list,
 * and each row is given this controller when it is set up. SendConfirmInvitePacket stores the
 * friend id and the choice in fields because the response callback receives only an error code.
 * ReceiveConfirmInvitePacket reads those fields to move the inviter into the friend list or drop
 * it, then rebuilds the rows. When no invitations remain, the rebuild switches the friend system
 * to the friend list tab.
 */
using UnityEngine;
using Packet;
using System.Collections.Generic;
using System.Linq;

public class FriendInvitationController : MonoBehaviour {
    [SerializeField] GameObject tempSingleConfirmFriendInvitationObject;
    [SerializeField] UIScrollView scrollView;
    [SerializeField] UIGrid invitationGrid;
    [SerializeField] GameObject nothingHint;
    [SerializeField] FriendSystemUIControl friendSystem;

    /// <summary>
    /// Choice of the request in flight; the response handler reads it to pick the accept or reject
    /// branch.
    /// </summary>
    private bool isAcceptInvitation = true;
    /// <summary>
    /// Friend id of the request in flight; -1 means none is pending.
    /// </summary>
    private int thisTimeFriendIdx = -1;

    /// <summary>
    /// Rows currently in the grid; UpdateInvitationList destroys and refills them.
    /// </summary>
    private List<SingleConfirmFriendInvitationUIControl>
        comfirmInvitationUIs = new List<SingleConfirmFriendInvitationUIControl>();
    
    public void OpenFriendInvitation()
    {
        gameObject.SetActive(true);
        UpdateInvitationList();
    }
    public void CloseFriendInvitation()
    {
        // Resets the scroll position so the list starts at the top the next time it opens.
        scrollView.panel.clipOffset = Vector2.zero;
        scrollView.transform.localPosition = Vector3.zero;
        gameObject.SetActive(false);    
    }

    private void UpdateInvitationList()
    {
        // Rows are built from this local snapshot of the service's invite list, not from the live
        // list.
        List<Friend> inviteMeFriends_ = new List<Friend>();
        inviteMeFriends_.Clear();
        inviteMeFriends_.AddRange(TeldatiaModuleManager.dataModule.friendService.InviteMeFriends);
        if (inviteMeFriends_ == null)
        {
            nothingHint.SetActive(true);
            return;
        }
        nothingHint.SetActive(false);
        for (int i = 0; i < comfirmInvitationUIs.Count; i++)
        {
            if (comfirmInvitationUIs[i] != null && comfirmInvitationUIs[i].gameObject != null)
            {
                // DestroyImmediate removes the old row at once, so the Reposition at the end lays
                // out only the new rows instead of rows still pending destruction.
                DestroyImmediate(comfirmInvitationUIs[i].gameObject);                
            }
        }
        comfirmInvitationUIs.Clear();
        // With nothing left to confirm, control passes to the friend list tab instead of showing
        // an empty grid.
        if (inviteMeFriends_.Count <= 0)
        {
            friendSystem.SwitchFriendFunction(FriendSystemUIControl.FriendFunctionTagEnum.friendList);
            return;
        }
        for (int i = 0; i < inviteMeFriends_.Count; i++)
        {
            // Skips an inviter whose row was already added earlier in this loop, so a duplicate id
            // in the invite list yields a single row.
            var ui = comfirmInvitationUIs.FirstOrDefault(x => x.FRIEND.id == inviteMeFriends_[i].id);
            if (ui != null)continue;
            var rowObject = GameObject.Instantiate(tempSingleConfirmFriendInvitationObject);
            ui = rowObject.GetComponent<SingleConfirmFriendInvitationUIControl>();         
            ui.SetFriend(inviteMeFriends_[i], this);
            comfirmInvitationUIs.Add(ui);
            // Assigning parent keeps the world scale, so the local scale is reset to one
            // afterwards to match the grid.
            rowObject.transform.parent = invitationGrid.transform; 
            rowObject.transform.localScale = Vector3.one;
        }
        invitationGrid.Reposition();
    }
    public void SendConfirmInvitePacket(int iFriendIdx_, bool bIsAccept_)
    {
        DataModule data = TeldatiaModuleManager.dataModule;
        this.isAcceptInvitation = bIsAccept_;
        // Only accepting adds a friend, so only accepting is blocked at the limit; e.g. with 30
        // friends and a limit of 30 the message shows and nothing is sent, while a rejection skips
        // this check.
        if (bIsAccept_ && data.friendService.Friends != null)
        {
            if (data.friendService.Friends.Count >= data.playerService.FriendsLimit)
            {
                FloatingMessage.OpenByResources(TeldatiaModuleManager.dataModule.GetGameText("FULL_OF_FRIEND_AMOUNT"));
                return;
            }
        }
        // Accept is sent as type 1 and reject as type 0.
        int iType_ = (bIsAccept_) ? 1 : 0;
        ConfirmInvitePacket packet = new ConfirmInvitePacket();
        packet.id = iFriendIdx_;
        packet.type = iType_;
        // Saved for the response handler, which receives only an error code.
        this.thisTimeFriendIdx = iFriendIdx_;
        View.SendPacketToServer<ConfirmInvitePacketRes>(packet, ReceiveConfirmInvitePacket, true);
    }
    public void ReceiveConfirmInvitePacket(ConfirmInvitePacketRes packetRes_)
    {
        switch (packetRes_.errorCode)
        {
            case 0:
                if (this.isAcceptInvitation)
                {
                    // The inviter is read from the invite list before it is removed below, since
                    // its fields and name are needed for the new friend entry and the message.
                    Friend friend = TeldatiaModuleManager.dataModule.friendService.InviteMeFriends.FirstOrDefault(x => x.id == this.thisTimeFriendIdx);
                    if (friend == null) return;
                    // A new Friend is built from the invite entry's fields with status set to
                    // Friend, and this copy is what goes into the friend list.
                    Friend tempFriend = new Friend();
                    tempFriend.id = friend.id;
                    tempFriend.inviteCode = friend.inviteCode;
                    tempFriend.isSend = friend.isSend;
                    tempFriend.lastLoginTime = friend.lastLoginTime;
                    tempFriend.name = friend.name;
                    tempFriend.partnerId = friend.partnerId;
                    tempFriend.partnerLv = friend.partnerLv;
                    tempFriend.partnerStarRank = friend.partnerStarRank;
                    tempFriend.playerLv = friend.playerLv;
                    tempFriend.status = (int)FriendStatusEnum.Friend;
                    tempFriend.bindingType = friend.bindingType;

                    TeldatiaModuleManager.dataModule.friendService.AddNewFriendToList(tempFriend);
                    TeldatiaModuleManager.dataModule.friendService.RemoveFriendFromInviteMeList(tempFriend.id);
                    // Battle helper state is refreshed for the new friend id after both lists have
                    // changed.
                    TeldatiaModuleManager.dataModule.battleService.UpdateBattleHelperState(tempFriend.id);

                    string title = TeldatiaModuleManager.dataModule.GetGameText("FRIEND_CONFIRM_TITLE");
                    string content = TeldatiaModuleManager.dataModule.GetGameText("FRIEND_CONFIRM_MESSAGE", new object[] { friend.name });
                    NewMessageWindow.Basic(title, content, false, null, string.Empty, false);
                }
                else
                {
                    // The name is captured before removal; if the entry is not found, the message
                    // is shown with an empty name.
                    Friend rejectedFriend = TeldatiaModuleManager.dataModule.friendService.InviteMeFriends.
                        FirstOrDefault(x => x.id == this.thisTimeFriendIdx);
                    string userName = (rejectedFriend != null) ? rejectedFriend.name : string.Empty;
                    TeldatiaModuleManager.dataModule.friendService.RemoveFriendFromInviteMeList(this.thisTimeFriendIdx);
                    string title = TeldatiaModuleManager.dataModule.GetGameText("FRIEND_REJECT_TITLE");
                    string content = TeldatiaModuleManager.dataModule.GetGameText("FRIEND_REJECT_MESSAGE", new object[] { userName});
                    NewMessageWindow.Basic(title, content, false, null, string.Empty, false);
                }
                // This rebuild switches to the friend list tab when the last invitation has just
                // been handled.
                UpdateInvitationList();
                break;

            // Error codes leave the lists untouched and only show a message.
            case -1:
                FloatingMessage.OpenByResources(TeldatiaModuleManager.dataModule.GetGameText("FRIEND_UNKNOWN_ERROR"));
                break;

            case -2:
                FloatingMessage.OpenByResources(TeldatiaModuleManager.dataModule.GetGameText("FRIEND_NOTHING_OF_INVITATION"));
                break;

            case -3:
                FloatingMessage.OpenByResources(TeldatiaModuleManager.dataModule.GetGameText("FRIEND_HAD_BEEN_FRIEND"));
                break;

            case -4:
                FloatingMessage.OpenByResources(TeldatiaModuleManager.dataModule.GetGameText("FRIEND_LISTFULL_ME"));
                break;

            case -5:
                FloatingMessage.OpenByResources(TeldatiaModuleManager.dataModule.GetGameText("FRIEND_LISTFULL_OTHER"));
                break;

            default:
                TeldatiaDebug.Log("收到未處理之ErrorCode : " + packetRes_.errorCode);
                break;
        }
        // Clears the pending id so the next request starts fresh.
        thisTimeFriendIdx = -1;
    }
}

/*
 * Popup that shows a battle helper's partner icon, name and level and lets the player send them a
 * friend invite. OpenByResource reuses the cached window, or loads it through FrontView first, and
 * then fills it. OpenByScene stores the helper and a callback. Closing the window, or any server
 * reply to the invite, runs the callback, clears the fields and closes the window. On success the
 * reply adds an inviting-friend record; known errors show a message.
 */
using System;
using UnityEngine;
using Packet;
public class BattleReportInviteFriendWindow : FrontView
{
    /// <summary>
    /// Shared window instance; reset in OnDestroy so a later open loads a fresh one.
    /// </summary>
    private static BattleReportInviteFriendWindow inst;
    private BattleHelper battleHelper;
    /// <summary>
    /// Runs when the window closes through the close button or an invite reply; may be null.
    /// </summary>
    private Action otherThingsToDo;


    [SerializeField]
    private UIButton closeButton;
    [SerializeField]
    private UITexture partnerIcon;
    [SerializeField]
    private UILabel playerName;
    [SerializeField]
    private UILabel playerLevel;
    [SerializeField]
    private UIButton inviteButton;

    void Start()
    {
        // EventDelegate.Add appends handlers, so each Start registers them once more.
        EventDelegate.Add(this.closeButton.onClick, this.OnCloseButtonClickedToDo);
        EventDelegate.Add(this.inviteButton.onClick, this.OnInviteButtonClickedToDo);
    }

    public static void OpenByResource(BattleHelper battleHelper_,Action otherThingsToDo_)
    {
        if (inst == null)
        {
            // The window is filled only when the load callback delivers it, not on this call.
            FrontView.GetFrontView<BattleReportInviteFriendWindow>((BattleReportInviteFriendWindow win) =>
            {
                inst = win;
                inst.OpenByScene(battleHelper_, otherThingsToDo_);
            });
        }
        else
        {
            inst.OpenByScene(battleHelper_, otherThingsToDo_);
        }
    }
    public void OpenByScene(BattleHelper battleHelper_,Action otherThingsToDo_)
    {
        this.battleHelper = battleHelper_;
        this.otherThingsToDo = otherThingsToDo_;
        // The icon comes from the partner data for the helper's partnerId.
        PartnerData partnerData = TeldatiaModuleManager.dataModule.partnerService.GetPartnerDataByID(this.battleHelper.partnerId);
        GUIModule.SetTexture(this.partnerIcon, partnerData.icon);
        this.playerName.text = this.battleHelper.name;
        this.playerLevel.text = this.battleHelper.playerLv.ToString();
        this.Open();
    }

    private void ClearContent()
    {
        this.partnerIcon.mainTexture = null;
        this.playerName.text = string.Empty;
        this.playerLevel.text = string.Empty;
    }

    private void OnCloseButtonClickedToDo()
    {
        this.ClearContent();
        if (this.otherThingsToDo != null)
        {
            this.otherThingsToDo();
        }
        this.ClearContent();
        this.OnClose();
    }

    private void OnInviteButtonClickedToDo()
    {
        InviteFriendPacket packetReq = new InviteFriendPacket()
        {
            id = this.battleHelper.playerId
        };
        // The reply is handled in OnReveiveInviteFriendPacketToDo.
        View.SendPacketToServer<InviteFriendPacketRes>(packetReq, this.OnReveiveInviteFriendPacketToDo, true);
    }
    private void OnReveiveInviteFriendPacketToDo(InviteFriendPacketRes packetRes_)
    {
        switch (packetRes_.errorCode)
        {
            case (int)ErrorMsg.OK:
                // On success the helper is recorded locally as a friend with status Inviting and
                // isSend 0, copied from the helper's fields.
                Packet.Friend newFriend = new Packet.Friend();
                newFriend.id = battleHelper.playerId;
                newFriend.isSend = 0;
                newFriend.lastLoginTime = battleHelper.lastLoginTime;
                newFriend.name = battleHelper.name;
                newFriend.partnerId = battleHelper.partnerId;
                newFriend.partnerLv = battleHelper.partnerLv;
                newFriend.playerLv = battleHelper.playerLv;
                newFriend.status = (int)FriendStatusEnum.Inviting;
                TeldatiaModuleManager.dataModule.friendService.AddInvitingFriend(newFriend);
                string messageOK = TeldatiaModuleManager.dataModule.GetGameText("FRIEND_INVITING");
                FloatingMessage.OpenByResources(messageOK);
                break;
            case (int)ErrorMsg.PACKET_ERROR:
                string message = TeldatiaModuleManager.dataModule.GetGameText("FRIEND_UNKNOWN_ERROR");
                MessageWindow.OpenByResources(MessageWindowTypeEnum.X, null, message, null);
                
                break;
            case (int)ErrorMsg.FRIEND_LISTFULL_OTHER:
                string messageFriendFull = TeldatiaModuleManager.dataModule.GetGameText("FRIEND_LISTFULL_OTHER");
                FloatingMessage.OpenByResources(messageFriendFull);
                break;
            case (int)ErrorMsg.FRIEND_FULL_OF_INVITE_TIMES:
                string messageFull = TeldatiaModuleManager.dataModule.GetGameText("FRIEND_FULL_OF_INVITE_TIMES");
                FloatingMessage.OpenByResources(messageFull);
                break;
            // Other error codes show nothing, but the window still closes below.
            default:
                break;
        }
        // Runs for every reply, so the window closes after an invite whatever the result.
        if (this.otherThingsToDo != null)
        {
            this.otherThingsToDo();
        }
        this.ClearContent();
        this.OnClose();
        

    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        // Resetting inst makes the next OpenByResource load the window again instead of reusing a
        // destroyed one.
        inst = null;
    }
}

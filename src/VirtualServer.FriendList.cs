using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Packet;

/// <summary>
/// The friend list: search, invite, confirm, delete and gifts. This server has one player, so the
/// other players are the server's own public lists (players to find, and players who invited this
/// one); an invite sent stays pending, as no other player answers it.
/// </summary>
public partial class VirtualServer : INetwork
{
    public List<Friend> friendPlayers = new List<Friend>();
    public List<Friend> friendInvitations = new List<Friend>();
    private List<int> friendInvitesSent = new List<int>();
    private List<int> friendGiftsSentToday = new List<int>();
    private DateTime friendGiftDay;

    private bool IsFriend(int id)
    {
        return friends.Any(x => x.id == id);
    }

    private bool IsFriendListFull()
    {
        return friends.Count >= TeldatiaModuleManager.dataModule.playerService.FriendsLimit;
    }

    /// <summary>
    /// Keyword search lists the players whose name holds the keyword; the recommend search lists
    /// the others; the social search has no bound community friends here. Friends are left out.
    /// </summary>
    private IEnumerator OnSearchFriendPacket(SearchFriendPacket packet)
    {
        SearchFriendPacketRes resPacket = new SearchFriendPacketRes();
        string keyword = packet.keyword ?? string.Empty;
        foreach (Friend player in friendPlayers.Where(x => !IsFriend(x.id)))
        {
            if (packet.type == (int)FriendService.eSearchFriendType.eSocial)
            {
                break;
            }
            if (packet.type == (int)FriendService.eSearchFriendType.eKeyWord && (player.name == null || !player.name.Contains(keyword)))
            {
                continue;
            }
            resPacket.friendList.Add(CopyOf(player));
        }

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// -1 no such player, -2 already a friend, -3 this player's list is full, -5 invited already.
    /// </summary>
    private IEnumerator OnInviteFriendPacket(InviteFriendPacket packet)
    {
        InviteFriendPacketRes resPacket = new InviteFriendPacketRes();
        if (!friendPlayers.Any(x => x.id == packet.id))
        {
            resPacket.errorCode = -1;
        }
        else if (IsFriend(packet.id))
        {
            resPacket.errorCode = -2;
        }
        else if (IsFriendListFull())
        {
            resPacket.errorCode = -3;
        }
        else if (friendInvitesSent.Contains(packet.id))
        {
            resPacket.errorCode = -5;
        }
        else
        {
            resPacket.errorCode = 0;
            friendInvitesSent.Add(packet.id);
        }

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// Accepts (type 1) or rejects (type 0) an invitation: -2 no such invitation, -3 already a
    /// friend, -4 this player's list is full.
    /// </summary>
    private IEnumerator OnConfirmInvitePacket(ConfirmInvitePacket packet)
    {
        ConfirmInvitePacketRes resPacket = new ConfirmInvitePacketRes();
        Friend invitation = friendInvitations.FirstOrDefault(x => x.id == packet.id);
        if (invitation == null)
        {
            resPacket.errorCode = -2;
        }
        else if (IsFriend(packet.id))
        {
            resPacket.errorCode = -3;
        }
        else if (packet.type == 1 && IsFriendListFull())
        {
            resPacket.errorCode = -4;
        }
        else
        {
            resPacket.errorCode = 0;
            friendInvitations.Remove(invitation);
            if (packet.type == 1)
            {
                Friend friend = CopyOf(invitation);
                friend.status = 2;
                friends.Add(friend);
            }
        }

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// -2 not a friend.
    /// </summary>
    private IEnumerator OnDeleteFriendPacket(DeleteFriendPacket packet)
    {
        DeleteFriendPacketRes resPacket = new DeleteFriendPacketRes();
        if (!IsFriend(packet.id))
        {
            resPacket.errorCode = -2;
        }
        else
        {
            resPacket.errorCode = 0;
            friends.RemoveAll(x => x.id == packet.id);
            friendGiftList.Remove(packet.id);
        }

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// One gift a friend a day; the list of the day starts over on a new day.
    /// </summary>
    private bool SendFriendGift(int id)
    {
        DateTime today = TeldatiaModuleManager.timeModule.Now.Date;
        if (friendGiftDay != today)
        {
            friendGiftDay = today;
            friendGiftsSentToday.Clear();
            friends.ForEach(x => x.isSend = 0);
        }
        if (friendGiftsSentToday.Contains(id))
        {
            return false;
        }
        friendGiftsSentToday.Add(id);
        friends.First(x => x.id == id).isSend = 1;
        return true;
    }

    /// <summary>
    /// -2 not a friend, -3 sent to this friend today already.
    /// </summary>
    private IEnumerator OnSendGiftToFriendPacket(SendGiftToFriendPacket packet)
    {
        SendGiftToFriendPacketRes resPacket = new SendGiftToFriendPacketRes();
        if (!IsFriend(packet.id))
        {
            resPacket.errorCode = -2;
        }
        else
        {
            resPacket.errorCode = SendFriendGift(packet.id) ? 0 : -3;
        }

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    private IEnumerator OnFriendSendAllGiftPacket(FriendSendAllGiftPacket packet)
    {
        FriendSendAllGiftPacketRes resPacket = new FriendSendAllGiftPacketRes { errorCode = 0 };
        foreach (Friend friend in friends.ToList())
        {
            if (SendFriendGift(friend.id))
            {
                resPacket.sendIds.Add(friend.id);
            }
        }

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// Takes a friend's gift once; -1 when there is none.
    /// </summary>
    private IEnumerator OnReceiveFriendGiftPacket(ReceiveFriendGiftPacket packet)
    {
        ReceiveFriendGiftPacketRes resPacket = new ReceiveFriendGiftPacketRes();
        resPacket.errorCode = friendGiftList.Remove(packet.id) ? 0 : -1;

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// A friend's gift arrives, as another player's sending would bring it, and the client is told.
    /// </summary>
    public void ReceiveGiftFromFriend(int id)
    {
        if (IsFriend(id) && !friendGiftList.Contains(id))
        {
            friendGiftList.Add(id);
            AddPacket(new FriendGiftBroadcastPacket { friendSid = id });
        }
    }

    /// <summary>
    /// Another player invites this one, and the client is told.
    /// </summary>
    public void ReceiveFriendInvitation(Friend player)
    {
        friendInvitations.RemoveAll(x => x.id == player.id);
        friendInvitations.Add(player);
        AddPacket(new AddFriendPacket { friend = CopyOf(player) });
    }

    /// <summary>
    /// The player this one invited accepts (a new friend) or rejects the invitation, and the client
    /// is told; false when no such invitation is pending.
    /// </summary>
    public bool AnswerFriendInvite(int id, bool accept)
    {
        Friend player = friendPlayers.FirstOrDefault(x => x.id == id);
        if (player == null || !friendInvitesSent.Remove(id))
        {
            return false;
        }
        if (!accept)
        {
            AddPacket(new DeleteInvitePacket { friendSid = id });
            return true;
        }
        Friend friend = CopyOf(player);
        friend.status = 2;
        friends.Add(friend);
        AddPacket(new FriendAgreeBroadcastPacket { friendSid = id });
        return true;
    }

    /// <summary>
    /// A friend deletes this player from his list, and the client is told.
    /// </summary>
    public void DeletedByFriend(int id)
    {
        friends.RemoveAll(x => x.id == id);
        friendGiftList.Remove(id);
        AddPacket(new DeleteFriendBroadcastPacket { friendSid = id });
    }

    /// <summary>
    /// The login's friend data: the login packets carry none, so the server hands the client what
    /// it keeps through the broadcasts the client listens to: each friend (an invitation agreed at
    /// once), each invitation waiting and each gift waiting.
    /// </summary>
    private void SendFriendLoginBroadcasts()
    {
        foreach (Friend friend in friends)
        {
            AddPacket(new AddFriendPacket { friend = CopyOf(friend) });
            AddPacket(new FriendAgreeBroadcastPacket { friendSid = friend.id });
        }
        foreach (Friend invitation in friendInvitations)
        {
            AddPacket(new AddFriendPacket { friend = CopyOf(invitation) });
        }
        foreach (int id in friendGiftList)
        {
            AddPacket(new FriendGiftBroadcastPacket { friendSid = id });
        }
    }

    /// <summary>
    /// The other players the server knows (friends, invitations, the public list), as the chat
    /// shows them.
    /// </summary>
    internal IEnumerable<ChatMember> GetKnownPlayers()
    {
        return friends.Concat(friendInvitations).Concat(friendPlayers).GroupBy(x => x.id).Select(x => new ChatMember
        {
            playerId = x.Key,
            nickname = x.First().name,
            lv = x.First().playerLv,
            leaderPartnerId = x.First().partnerId,
            inviteCode = x.First().inviteCode
        });
    }

    /// <summary>
    /// A player's card: the player himself, a friend, an invitation, a player the server lists, an
    /// arena rival, a league's member or applicant or a tower floor's owner; status 2 a friend, 1
    /// invited this player, 0 invited by him, -1 none. The card shows no other player's team.
    /// </summary>
    private IEnumerator OnGetPlayerTeamInfoPacket(GetPlayerTeamInfoPacket packet)
    {
        GetPlayerTeamInfoPacketRes resPacket = new GetPlayerTeamInfoPacketRes();
        IPlayerService player = TeldatiaModuleManager.dataModule.playerService;
        Friend info;
        if (packet.playerId == player.playerId)
        {
            info = new Friend { id = player.playerId, name = player.Nickname, playerLv = player.Level, inviteCode = player.inviteCode, partnerId = -1, status = -1 };
        }
        else
        {
            info = CopyOf(friends.FirstOrDefault(x => x.id == packet.playerId)
                ?? friendInvitations.FirstOrDefault(x => x.id == packet.playerId)
                ?? friendPlayers.FirstOrDefault(x => x.id == packet.playerId))
                ?? (arenaRivals ?? new List<ServerRival>()).Select(x => new Friend { id = x.info.id, name = x.info.nickname, playerLv = x.info.playerLv, partnerId = (int)x.info.leaderId })
                    .Concat((leagueState ?? new LeagueServerRecord()).leagues.SelectMany(x => x.members).Select(x => new Friend { id = x.playerId, name = x.nickname, playerLv = x.lv, partnerId = x.partnerId }))
                    .Concat((leagueState ?? new LeagueServerRecord()).leagues.SelectMany(x => x.applicants).Select(x => new Friend { id = x.playerId, name = x.nickname, playerLv = x.lv, partnerId = x.partnerId }))
                    .Concat(trialTowerInfo.floorInfoList.Select(x => new Friend { id = x.playerId, name = x.nickName, partnerId = (int)x.leaderId }))
                    .FirstOrDefault(x => x.id == packet.playerId)
                ?? new Friend { id = packet.playerId, name = string.Empty, partnerId = -1 };
            info.status = IsFriend(info.id) ? 2 : friendInvitations.Any(x => x.id == info.id) ? 1 : friendInvitesSent.Contains(info.id) ? 0 : -1;
        }
        resPacket.playerInfo = info;

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }
}

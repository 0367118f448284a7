using Packet;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ChatroomServer
{
    private VirtualServer network;

    public ChatroomServer(VirtualServer network)
    {
        this.network = network;
    }

    /// <summary>
    /// Only the six chat request types and the chat ticket purchase get a reply. Any other packet falls into the default case
    /// and is dropped silently, so a caller hooked for its reply waits forever.
    /// </summary>
    public void SendPacket(object packet)
    {
        switch (GamePacket.GetPacketType(packet))
        {
            case PacketType.ChatGetMessagePacket:
                Call<ChatGetMessagePacket>(OnChatGetMessagePacket, packet);
                break;
            case PacketType.ChatSendMessagePacket:
                Call<ChatSendMessagePacket>(OnChatSendMessagePacket, packet);
                break;
            case PacketType.ChatSearchPlayerPacket:
                Call<ChatSearchPlayerPacket>(OnChatSearchPlayerPacket, packet);
                break;
            case PacketType.ChatAddBlacklistPacket:
                Call<ChatAddBlacklistPacket>(OnChatAddBlacklistPacket, packet);
                break;
            case PacketType.ChatRemoveBlacklistPacket:
                Call<ChatRemoveBlacklistPacket>(OnChatRemoveBlacklistPacket, packet);
                break;
            case PacketType.ChatGetBlacklistPacket:
                Call<ChatGetBlacklistPacket>(OnChatGetBlacklistPacket, packet);
                break;
            case PacketType.BuyLpPacket:
                Call<BuyLpPacket>(OnBuyLpPacket, packet);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// The cast to T is unchecked apart from the switch above. If a PacketType case is paired with
    /// the wrong generic argument, this throws InvalidCastException before the coroutine starts.
    /// </summary>
    private void Call<T>(Func<T, IEnumerator> func, object packet)
    {
        // Each handler runs as a coroutine, so its reply is queued after SendPacket returns
        // instead of inside the caller's stack.
        TeldatiaThread.Start(func((T)packet));
    }

    protected void AddPacket(object packet)
    {
        network.AddPacket(packet);
    }

    /// <summary>
    /// Chat answers: a world message with no chat ticket, adding oneself to the blacklist, adding a
    /// player no one knows, removing a player not on the blacklist.
    /// </summary>
    private const int CHAT_ERROR_NO_TICKET = -350302;
    private const int CHAT_ERROR_BLACKLIST_SELF = -350901;
    private const int CHAT_ERROR_BLACKLIST_NO_PLAYER = -350903;
    private const int CHAT_ERROR_NOT_IN_BLACKLIST = -351101;
    private const int BUY_ERROR_NO_DATA = -300201;
    private const int BUY_ERROR_COIN_NOT_ENOUGH = -300202;

    /// <summary>
    /// Every message sent, oldest first, and the players this one blacklisted; one chat for the
    /// game server and the league battle server NetworkModule switches to.
    /// </summary>
    private static List<ChatMessage> messages = new List<ChatMessage>();
    private static List<ChatMember> blacklist = new List<ChatMember>();

    /// <summary>
    /// The channel's messages: the world's, the player's league's, or the private ones.
    /// </summary>
    private IEnumerator OnChatGetMessagePacket(ChatGetMessagePacket req)
    {
        ChatGetMessagePacketRes res = new ChatGetMessagePacketRes();
        res.errorCode = 0;
        int leagueId = TeldatiaModuleManager.dataModule.leagueService.LeagueId;
        foreach (ChatMessage message in messages.Where(x => x.chatChannelType == req.chatChannelType))
        {
            if (req.chatChannelType != ChatChannelType.LEAGUE || message.targetId == leagueId)
            {
                res.messages.Add(VirtualServer.CopyOf(message));
            }
        }

        AddPacket(res);
        yield break;
    }

    /// <summary>
    /// Keeps the message in its channel and hands it on; a world message needs a chat ticket, which
    /// the client takes on success.
    /// </summary>
    private IEnumerator OnChatSendMessagePacket(ChatSendMessagePacket req)
    {
        ChatSendMessagePacketRes res = new ChatSendMessagePacketRes();
        Pack ticket = TeldatiaModuleManager.dataModule.bagService.FindByItemId(Constants.ItemId.LP_ITEM_ID);
        if (req.chatChannelType == ChatChannelType.GLOBAL && (ticket == null || ticket.amount <= 0))
        {
            res.errorCode = CHAT_ERROR_NO_TICKET;
        }
        else
        {
            res.errorCode = 0;
            var timeModule = TeldatiaModuleManager.timeModule;
            // Each message is later than the one before it, as the channel keeps them in order.
            long speakTime = timeModule.ConvertToServerTime(timeModule.Now);
            if (messages.Count > 0 && speakTime <= messages[messages.Count - 1].speakTime)
                speakTime = messages[messages.Count - 1].speakTime + 1;
            messages.Add(new ChatMessage
            {
                chatChannelType = req.chatChannelType,
                targetId = req.targetId,
                speaker = Self(),
                message = req.message,
                speakTime = speakTime
            });
        }

        AddPacket(res);
        if (res.errorCode == 0)
        {
            // The channel's listeners, the speaker among them, get the new message as the chat's broadcast.
            AddPacket(new ChatNewMessagePacketBc { message = VirtualServer.CopyOf(messages[messages.Count - 1]) });
        }
        yield break;
    }

    /// <summary>
    /// The players the server knows whose nickname holds the keyword.
    /// </summary>
    private IEnumerator OnChatSearchPlayerPacket(ChatSearchPlayerPacket req)
    {
        ChatSearchPlayerPacketRes res = new ChatSearchPlayerPacketRes();
        string keyword = req.keyword ?? string.Empty;
        res.players.AddRange(network.GetKnownPlayers().Where(x => x.nickname != null && x.nickname.Contains(keyword)));

        AddPacket(res);
        yield break;
    }

    private IEnumerator OnChatAddBlacklistPacket(ChatAddBlacklistPacket req)
    {
        ChatAddBlacklistPacketRes res = new ChatAddBlacklistPacketRes();
        ChatMember player = network.GetKnownPlayers().FirstOrDefault(x => x.playerId == req.playerId);
        if (req.playerId == TeldatiaModuleManager.dataModule.playerService.playerId)
        {
            res.errorCode = CHAT_ERROR_BLACKLIST_SELF;
        }
        else if (player == null)
        {
            res.errorCode = CHAT_ERROR_BLACKLIST_NO_PLAYER;
        }
        else
        {
            res.errorCode = 0;
            blacklist.RemoveAll(x => x.playerId == req.playerId);
            blacklist.Add(player);
        }

        AddPacket(res);
        yield break;
    }

    private IEnumerator OnChatRemoveBlacklistPacket(ChatRemoveBlacklistPacket req)
    {
        ChatRemoveBlacklistPacketRes res = new ChatRemoveBlacklistPacketRes();
        res.errorCode = blacklist.RemoveAll(x => x.playerId == req.playerId) > 0 ? 0 : CHAT_ERROR_NOT_IN_BLACKLIST;

        AddPacket(res);
        yield break;
    }

    private IEnumerator OnChatGetBlacklistPacket(ChatGetBlacklistPacket req)
    {
        ChatGetBlacklistPacketRes res = new ChatGetBlacklistPacketRes();
        res.blackPlayers.AddRange(blacklist.Select(x => VirtualServer.CopyOf(x)));

        AddPacket(res);
        yield break;
    }

    /// <summary>
    /// Buys chat tickets by a BuyLpData row with shop coins; the reply carries the totals after
    /// the purchase (unchanged when refused: no such row, too few coins).
    /// </summary>
    private IEnumerator OnBuyLpPacket(BuyLpPacket req)
    {
        BuyLpPacketRes res = new BuyLpPacketRes();
        BuyLpData data = TeldatiaModuleManager.dataModule.LoadSourceData<BuyLpData>().FirstOrDefault(x => x.id == req.Id);
        IBagService bag = TeldatiaModuleManager.dataModule.bagService;
        if (data == null)
        {
            res.errorCode = BUY_ERROR_NO_DATA;
        }
        else if (bag.FindByItemId(Constants.ItemId.SHOP_COIN).amount < data.costShopCoin)
        {
            res.errorCode = BUY_ERROR_COIN_NOT_ENOUGH;
        }
        else
        {
            res.errorCode = 0;
            bag.RemoveItemByItemId(Constants.ItemId.SHOP_COIN, data.costShopCoin);
            bag.AddItem(Constants.ItemId.LP_ITEM_ID, data.getLp);
        }
        res.shopCoinLast = bag.FindByItemId(Constants.ItemId.SHOP_COIN).amount;
        Pack ticket = bag.FindByItemId(Constants.ItemId.LP_ITEM_ID);
        res.loudSpeakerAmount = new ItemAmount { itemId = Constants.ItemId.LP_ITEM_ID, amount = ticket == null ? 0 : ticket.amount };

        AddPacket(res);
        yield break;
    }

    /// <summary>
    /// This player as the chat shows a speaker.
    /// </summary>
    private static ChatMember Self()
    {
        IPlayerService player = TeldatiaModuleManager.dataModule.playerService;
        return new ChatMember
        {
            playerId = player.playerId,
            leaderPartnerId = player.playerIconID,
            lv = player.Level,
            nickname = player.Nickname,
            inviteCode = player.inviteCode,
            isOnline = 1
        };
    }
}

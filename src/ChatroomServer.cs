using BestHTTP;
using Packet;
using System;
using System.Collections;
using UnityEngine;

public class ChatroomServer
{
    private VirtualServer network;

    public ChatroomServer(VirtualServer network)
    {
        this.network = network;
    }

    /// <summary>
    /// Only the six chat request types get a reply. Any other packet falls into the default case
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
    /// Returns the same four sample messages for GLOBAL, LEAGUE and PRIVATE. Only chatChannelType
    /// and targetId differ between channels.
    /// </summary>
    private IEnumerator OnChatGetMessagePacket(ChatGetMessagePacket req)
    {
        ChatGetMessagePacketRes res = new ChatGetMessagePacketRes();

        // An unknown channel type still sends a reply. That reply has an empty message list and
        // errorCode left at its default.
        switch (req.chatChannelType)
        {
            case ChatChannelType.GLOBAL:
                {
                    res.errorCode = 0;
                    // speakTime values are millisecond timestamps. They are deliberately not in
                    // order, so the list tests any client-side sorting.
                    res.messages.Add(new Packet.ChatMessage()
                    {
                        chatChannelType = ChatChannelType.GLOBAL,
                        targetId = 0,
                        speaker = new ChatMember()
                        {
                            playerId = 1000,
                            leaderPartnerId = 2101000001,
                            lv = 5,
                            nickname = "nickname1",
                            inviteCode = "asdf1234",
                        },
                        message = "放棄治療，為什麼你要放棄治療",
                        speakTime = 1448304795220,
                    });
                    // This entry is 1,000,000 ms (about 16.7 minutes) after the first. The next
                    // two step back by 100,000 ms each.
                    res.messages.Add(new Packet.ChatMessage()
                    {
                        chatChannelType = ChatChannelType.GLOBAL,
                        targetId = 0,
                        speaker = new ChatMember()
                        {
                            playerId = 1001,
                            leaderPartnerId = 2101000004,
                            lv = 1,
                            nickname = "nickname2",
                            inviteCode = "zxcv5678",
                        },
                        message = "你的狀況比較特殊，因為你還沒真誠的面對自已真實的情感1",
                        speakTime = 1448305795220,
                    });
                    res.messages.Add(new Packet.ChatMessage()
                    {
                        chatChannelType = ChatChannelType.GLOBAL,
                        targetId = 0,
                        speaker = new ChatMember()
                        {
                            playerId = 1001,
                            leaderPartnerId = 2101000004,
                            lv = 1,
                            nickname = "nickname2",
                            inviteCode = "zxcv5678",
                        },
                        message = "主角是妮雅，好友角色是伊爾",
                        speakTime = 1448305695220,
                    });
                    res.messages.Add(new Packet.ChatMessage()
                    {
                        chatChannelType = ChatChannelType.GLOBAL,
                        targetId = 0,
                        speaker = new ChatMember()
                        {
                            playerId = 1001,
                            leaderPartnerId = 2101000004,
                            lv = 1,
                            nickname = "nickname2",
                            inviteCode = "zxcv5678",
                        },
                        message = "莫斯特森林BOSS出場會偶發紅字！",
                        speakTime = 1448305595220,
                    });
                    break;
                }
            case ChatChannelType.LEAGUE:
                {
                    res.errorCode = 0;
                    res.messages.Add(new Packet.ChatMessage()
                    {
                        chatChannelType = ChatChannelType.LEAGUE,
                        targetId = 10,
                        speaker = new ChatMember()
                        {
                            playerId = 1000,
                            leaderPartnerId = 2101000001,
                            lv = 5,
                            nickname = "nickname1",
                            inviteCode = "asdf1234",
                        },
                        message = "放棄治療，為什麼你要放棄治療",
                        speakTime = 1448304795220,
                    });
                    res.messages.Add(new Packet.ChatMessage()
                    {
                        chatChannelType = ChatChannelType.LEAGUE,
                        targetId = 10,
                        speaker = new ChatMember()
                        {
                            playerId = 1001,
                            leaderPartnerId = 2101000004,
                            lv = 1,
                            nickname = "nickname2",
                            inviteCode = "zxcv5678",
                        },
                        message = "你的狀況比較特殊，因為你還沒真誠的面對自已真實的情感1",
                        speakTime = 1448305795220,
                    });
                    res.messages.Add(new Packet.ChatMessage()
                    {
                        chatChannelType = ChatChannelType.LEAGUE,
                        targetId = 10,
                        speaker = new ChatMember()
                        {
                            playerId = 1001,
                            leaderPartnerId = 2101000004,
                            lv = 1,
                            nickname = "nickname2",
                            inviteCode = "zxcv5678",
                        },
                        message = "主角是妮雅，好友角色是伊爾",
                        speakTime = 1448305695220,
                    });
                    res.messages.Add(new Packet.ChatMessage()
                    {
                        chatChannelType = ChatChannelType.LEAGUE,
                        targetId = 10,
                        speaker = new ChatMember()
                        {
                            playerId = 1001,
                            leaderPartnerId = 2101000004,
                            lv = 1,
                            nickname = "nickname2",
                            inviteCode = "zxcv5678",
                        },
                        message = "莫斯特森林BOSS出場會偶發紅字！",
                        speakTime = 1448305595220,
                    });
                    break;
                }
            case ChatChannelType.PRIVATE:
                {
                    res.errorCode = 0;
                    // In PRIVATE, targetId matches the speaker's playerId, unlike GLOBAL and
                    // LEAGUE, which use a shared target.
                    res.messages.Add(new Packet.ChatMessage()
                    {
                        chatChannelType = ChatChannelType.PRIVATE,
                        targetId = 1000,
                        speaker = new ChatMember()
                        {
                            playerId = 1000,
                            leaderPartnerId = 2101000001,
                            lv = 5,
                            nickname = "nickname1",
                            inviteCode = "asdf1234",
                        },
                        message = "放棄治療，為什麼你要放棄治療",
                        speakTime = 1448304795220,
                    });
                    res.messages.Add(new Packet.ChatMessage()
                    {
                        chatChannelType = ChatChannelType.PRIVATE,
                        targetId = 1001,
                        speaker = new ChatMember()
                        {
                            playerId = 1001,
                            leaderPartnerId = 2101000004,
                            lv = 1,
                            nickname = "nickname2",
                            inviteCode = "zxcv5678",
                        },
                        message = "你的狀況比較特殊，因為你還沒真誠的面對自已真實的情感1",
                        speakTime = 1448305795220,
                    });
                    res.messages.Add(new Packet.ChatMessage()
                    {
                        chatChannelType = ChatChannelType.PRIVATE,
                        targetId = 1001,
                        speaker = new ChatMember()
                        {
                            playerId = 1001,
                            leaderPartnerId = 2101000004,
                            lv = 1,
                            nickname = "nickname2",
                            inviteCode = "zxcv5678",
                        },
                        message = "主角是妮雅，好友角色是伊爾",
                        speakTime = 1448305695220,
                    });
                    res.messages.Add(new Packet.ChatMessage()
                    {
                        chatChannelType = ChatChannelType.PRIVATE,
                        targetId = 1001,
                        speaker = new ChatMember()
                        {
                            playerId = 1001,
                            leaderPartnerId = 2101000004,
                            lv = 1,
                            nickname = "nickname2",
                            inviteCode = "zxcv5678",
                        },
                        message = "莫斯特森林BOSS出場會偶發紅字！",
                        speakTime = 1448305595220,
                    });
                    break;
                }
            default:
                {
                    break;
                }
        }

        // Runs for every channel type, including the default case, so a reply is always produced.
        AddPacket(res);
        yield break;
    }

    private IEnumerator OnChatSendMessagePacket(ChatSendMessagePacket req)
    {
        ChatSendMessagePacketRes res = new ChatSendMessagePacketRes();

        res.errorCode = 0;

        AddPacket(res);
        yield break;
    }

    /// <summary>
    /// Ignores the search terms in req and always returns the same two players. errorCode is not
    /// set, so it keeps the response type's default.
    /// </summary>
    private IEnumerator OnChatSearchPlayerPacket(ChatSearchPlayerPacket req)
    {
        ChatSearchPlayerPacketRes res = new ChatSearchPlayerPacketRes();

        res.players.Add(new ChatMember()
        {
            playerId = 1003,
            leaderPartnerId = 2101000003,
            lv = 5,
            nickname = "nickname3",
            inviteCode = "asdf1234",
        });
        res.players.Add(new ChatMember()
        {
            playerId = 1004,
            leaderPartnerId = 2101000005,
            lv = 1,
            nickname = "nickname5",
            inviteCode = "zxcv5678",
        });

        AddPacket(res);
        yield break;
    }

    /// <summary>
    /// Always reports success, but no blacklist state is stored. A later ChatGetBlacklistPacket
    /// will not include the added player.
    /// </summary>
    private IEnumerator OnChatAddBlacklistPacket(ChatAddBlacklistPacket req)
    {
        ChatAddBlacklistPacketRes res = new ChatAddBlacklistPacketRes();

        res.errorCode = 0;

        AddPacket(res);
        yield break;
    }

    private IEnumerator OnChatRemoveBlacklistPacket(ChatRemoveBlacklistPacket req)
    {
        ChatRemoveBlacklistPacketRes res = new ChatRemoveBlacklistPacketRes();

        // Always answers with this fixed negative error code, so the client's removal-failure path
        // gets exercised. The request contents are never read.
        res.errorCode = -351101;

        AddPacket(res);
        yield break;
    }

    /// <summary>
    /// Returns a fixed two-player list no matter what was added or removed earlier. errorCode is
    /// left at its default.
    /// </summary>
    private IEnumerator OnChatGetBlacklistPacket(ChatGetBlacklistPacket req)
    {
        ChatGetBlacklistPacketRes res = new ChatGetBlacklistPacketRes();

        res.blackPlayers.Add(new ChatMember()
        {
            playerId = 1005,
            leaderPartnerId = 2101000006,
            lv = 5,
            nickname = "nickname5",
            inviteCode = "asdf1234",
        });
        res.blackPlayers.Add(new ChatMember()
        {
            playerId = 1006,
            leaderPartnerId = 2101000007,
            lv = 1,
            nickname = "nickname6",
            inviteCode = "zxcv5678",
        });

        AddPacket(res);
        yield break;
    }
}

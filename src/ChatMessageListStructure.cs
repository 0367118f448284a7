using System.Collections.Generic;

/// <summary>
/// Messages of one chat channel (global, league, or one private partner) kept by ChatroomModule,
/// with a flag for messages not shown yet.
/// </summary>
public class ChatMessageListStructure
{
    public List<Packet.ChatMessage> chatMessages = new List<Packet.ChatMessage>();

    public bool hasNewMessage;
}

/// <summary>
/// One player of the private chat list kept by ChatroomModule: who, when they last spoke, and
/// whether a message from them is unread.
/// </summary>
public class ChatMemberListStructure
{
    public Packet.ChatMember chatMember;

    public long speakTime;

    public bool hasNewMessage;
}

/// <summary>
/// Error codes of the friend invite reply, the same numbers the friend search and invitation
/// views switch on.
/// </summary>
public enum ErrorMsg
{
    OK = 0,
    PACKET_ERROR = -1,
    FRIEND_HAD_BEEN_FRIEND = -2,
    FRIEND_LISTFULL_ME = -3,
    FRIEND_LISTFULL_OTHER = -4,
    FRIEND_INVITING = -5,
    FRIEND_FULL_OF_INVITE_TIMES = -6,
}

/// <summary>
/// Friend.status as FriendService sets it: 0 an invite I sent, 1 an invite to me, 2 a friend.
/// </summary>
public enum FriendStatusEnum
{
    Inviting = 0,
    InviteMe = 1,
    Friend = 2,
}

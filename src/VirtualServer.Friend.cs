using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Packet;

/// <summary>
/// Friends, the Facebook (community) binding and its rewards (FaceBookRewardData), and invite
/// codes. This server has one player: no one else can be a friend, an invited player or the owner
/// of another invite code, so those counts stay as the server keeps them.
/// </summary>
public partial class VirtualServer : INetwork
{
    /// <summary>
    /// Community answers: the account is not bound (on which the client logs Facebook out), the
    /// reward id is not in the table, the reward is not reached yet, it was taken already.
    /// </summary>
    private const int COMMUNITY_ERROR_NOT_BOUND = -460102;
    private const int COMMUNITY_ERROR_NO_SUCH_REWARD = -460105;
    private const int COMMUNITY_ERROR_NOT_REACHED = -460106;
    private const int COMMUNITY_ERROR_RECEIVED = -460107;

    /// <summary>
    /// Invite answers beyond NetworkErrorCode's: a code was entered already, a goal index not on
    /// the ladder, a goal not reached, a goal taken.
    /// </summary>
    private const int INVITE_ERROR_ALREADY_ENTERED = -3;
    private const int INVITE_ERROR_NO_SUCH_GOAL = -4;
    private const int INVITE_ERROR_NOT_REACHED = -5;
    private const int INVITE_ERROR_RECEIVED = -6;

    /// <summary>
    /// FaceBookRewardData.type of the reward for binding the account; the other types count
    /// invited friends.
    /// </summary>
    private const int COMMUNITY_TYPE_BINDING = 1;

    private List<Friend> friends = new List<Friend>();
    private List<int> friendGiftList = new List<int>();

    private string communityAccountId;
    private List<long> communityRewardsTaken = new List<long>();

    /// <summary>
    /// The invite ladder the server offers, the reward for entering someone's code, and the
    /// referrers' codes it takes besides those of its own accounts, as the operators' file sets
    /// them.
    /// </summary>
    public List<InviteAchievedReward> inviteGoals = new List<InviteAchievedReward>();
    public List<ItemAmount> inviteCodeRewards = new List<ItemAmount>();
    public List<string> referrerCodes = new List<string>();

    /// <summary>
    /// What the server keeps of invites for all its accounts: the codes it gave, how many accounts
    /// entered each code, the code each account entered, and the goals each account took.
    /// </summary>
    private const string INVITE_CODES_KEY = "virtual_server_invite_codes";
    private const string INVITED_COUNT_KEY = "virtual_server_invited_";
    private const string INVITE_ENTERED_KEY = "virtual_server_invite_entered_";
    private const string INVITE_GOAL_TAKEN_KEY = "virtual_server_invite_goal_taken_";

    /// <summary>
    /// The invite code of the account logged in.
    /// </summary>
    private string accountInviteCode;

    private string enteredInviteCode
    {
        get { return PlayerPrefs.GetString(INVITE_ENTERED_KEY + accountInviteCode, string.Empty); }
    }

    /// <summary>
    /// The accounts that entered this account's code; each counts for the ladder once it entered.
    /// </summary>
    private int invitedCount
    {
        get { return PlayerPrefs.GetInt(INVITED_COUNT_KEY + accountInviteCode, 0); }
    }

    private int inviteAchievedCount
    {
        get { return invitedCount; }
    }

    /// <summary>
    /// The invite code of the account the client logs in with, made from its id, which the server
    /// then takes from other accounts; the goals show what this account took.
    /// </summary>
    private string NewInviteCode(string openId)
    {
        uint hash = 17;
        foreach (char c in openId ?? string.Empty)
        {
            hash = hash * 31 + c;
        }
        accountInviteCode = "A" + (hash % 1000000000).ToString("D9");
        List<string> codes = PlayerPrefs.GetString(INVITE_CODES_KEY, string.Empty).Split(',').ToList();
        if (!codes.Contains(accountInviteCode))
        {
            codes.Add(accountInviteCode);
            PlayerPrefs.SetString(INVITE_CODES_KEY, string.Join(",", codes));
            PlayerPrefs.Save();
        }
        foreach (InviteAchievedReward goal in inviteGoals)
        {
            goal.rewardState = PlayerPrefs.GetInt(INVITE_GOAL_TAKEN_KEY + accountInviteCode + "_" + goal.index, 0);
        }
        return accountInviteCode;
    }

    private IEnumerator OnFriendGetListPacket(FriendGetListPacket packet)
    {
        FriendGetListPacketRes resPacket = new FriendGetListPacketRes();
        foreach (Friend friend in friends)
        {
            resPacket.friends.Add(CopyOf(friend));
        }
        resPacket.giftList.AddRange(friendGiftList);

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// Binds the external account the client signed in with.
    /// </summary>
    private IEnumerator OnCommunityBingAccountPacket(CommunityBindingAccountPacket packet)
    {
        CommunityBindingAccountPacketRes resPacket = new CommunityBindingAccountPacketRes();
        if (string.IsNullOrEmpty(packet.accountId))
        {
            resPacket.errorCode = COMMUNITY_ERROR_NOT_BOUND;
        }
        else
        {
            resPacket.errorCode = 0;
            communityAccountId = packet.accountId;
        }

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// One record per reward type: how far the player got, and for each table row whether it is
    /// not reached (0), due (1) or taken (2).
    /// </summary>
    private IEnumerator OnCommunityGetFriendDataPacket(CommunityGetFriendDataPacket packet)
    {
        CommunityGetFriendDataPacketRes resPacket = new CommunityGetFriendDataPacketRes();
        FaceBookRewardData[] datas = TeldatiaModuleManager.dataModule.LoadSourceData<FaceBookRewardData>() ?? new FaceBookRewardData[0];
        foreach (var group in datas.GroupBy(x => x.type).OrderBy(x => x.Key))
        {
            CommunityFriendData friendData = new CommunityFriendData
            {
                friendType = group.Key,
                count = GetCommunityCount(group.Key, packet.accountIds)
            };
            foreach (FaceBookRewardData data in group)
            {
                friendData.rewardId.Add(data.id);
                friendData.rewardState.Add(GetCommunityRewardState(data, friendData.count));
            }
            resPacket.communityFriendData.Add(friendData);
        }

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// Binding counts 1 once bound; the invite types count the listed friends who play on this
    /// server, and only a bound account plays here.
    /// </summary>
    private int GetCommunityCount(int type, IEnumerable<string> accountIds)
    {
        if (type == COMMUNITY_TYPE_BINDING)
        {
            return communityAccountId == null ? 0 : 1;
        }
        return accountIds == null ? 0 : accountIds.Count(x => x != null && x == communityAccountId);
    }

    private int GetCommunityRewardState(FaceBookRewardData data, int count)
    {
        if (communityRewardsTaken.Contains(data.id))
        {
            return 2;
        }
        if (communityAccountId == null)
        {
            return 0;
        }
        if (data.type == COMMUNITY_TYPE_BINDING)
        {
            return 1;
        }
        return count >= data.value_1 ? 1 : 0;
    }

    private IEnumerator OnCommunityGetRewardPacket(CommunityGetRewardPacket packet)
    {
        CommunityGetRewardPacketRes resPacket = new CommunityGetRewardPacketRes
        {
            items = new Acquisition()
        };
        FaceBookRewardData[] datas = TeldatiaModuleManager.dataModule.LoadSourceData<FaceBookRewardData>() ?? new FaceBookRewardData[0];
        FaceBookRewardData data = datas.FirstOrDefault(x => x.id == packet.rewardId);
        if (communityAccountId == null)
        {
            resPacket.errorCode = COMMUNITY_ERROR_NOT_BOUND;
        }
        else if (data == null)
        {
            resPacket.errorCode = COMMUNITY_ERROR_NO_SUCH_REWARD;
        }
        else if (communityRewardsTaken.Contains(data.id))
        {
            resPacket.errorCode = COMMUNITY_ERROR_RECEIVED;
        }
        else if (GetCommunityRewardState(data, GetCommunityCount(data.type, null)) != 1)
        {
            resPacket.errorCode = COMMUNITY_ERROR_NOT_REACHED;
        }
        else
        {
            resPacket.errorCode = 0;
            communityRewardsTaken.Add(data.id);
            if (data.reward != null)
            {
                resPacket.items = NewAcquisition(data.reward.id, data.rewardAmount);
            }
        }

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// The code this player entered, how many entered this player's code and reached the goal,
    /// the ladder with what is taken, and the reward for entering a code.
    /// </summary>
    private IEnumerator OnGetInviteInfoPacket(GetInviteInfoPacket packet)
    {
        GetInviteInfoPacketRes resPacket = new GetInviteInfoPacketRes
        {
            errorCode = NetworkErrorCode.OK,
            invitedCode = enteredInviteCode,
            invitedCount = invitedCount,
            achievedCount = inviteAchievedCount
        };
        foreach (InviteAchievedReward goal in inviteGoals)
        {
            InviteAchievedReward copy = CopyOf(goal);
            // The state is the client's own field, not part of the packet's bytes.
            copy.rewardState = goal.rewardState;
            resPacket.achievedRewards.Add(copy);
        }
        foreach (ItemAmount reward in inviteCodeRewards)
        {
            resPacket.inviteCodeRewards.Add(CopyOf(reward));
        }

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// Enters another player's invite code, once; the reward for it arrives by mail.
    /// </summary>
    private IEnumerator OnGetInviteRewardPacket(GetInviteRewardPacket packet)
    {
        GetInviteRewardPacketRes resPacket = new GetInviteRewardPacketRes();
        string code = packet.inviteCode == null ? string.Empty : packet.inviteCode.Trim();
        string known = referrerCodes.Concat(PlayerPrefs.GetString(INVITE_CODES_KEY, string.Empty).Split(','))
            .FirstOrDefault(x => x.Length > 0 && string.Equals(x, code, StringComparison.OrdinalIgnoreCase));
        if (!string.IsNullOrEmpty(enteredInviteCode))
        {
            resPacket.errorCode = INVITE_ERROR_ALREADY_ENTERED;
        }
        else if (string.Equals(code, accountInviteCode, StringComparison.OrdinalIgnoreCase))
        {
            resPacket.errorCode = NetworkErrorCode.INVITED_MYSELF_MY_OWN;
        }
        else if (known == null)
        {
            resPacket.errorCode = NetworkErrorCode.REFERRER_CODE_NOT_EXIST;
        }
        else
        {
            resPacket.errorCode = NetworkErrorCode.OK;
            PlayerPrefs.SetString(INVITE_ENTERED_KEY + accountInviteCode, known);
            PlayerPrefs.SetInt(INVITED_COUNT_KEY + known, PlayerPrefs.GetInt(INVITED_COUNT_KEY + known, 0) + 1);
            PlayerPrefs.Save();
            SendMail(MailSenderType.System, string.Empty, code, string.Empty, inviteCodeRewards.Select(x => new MailAttachment { itemId = x.itemId, amount = x.amount }));
        }

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// Takes the reward of a reached goal of the ladder. The invite page only shows it, so the
    /// server puts it in the bag.
    /// </summary>
    private IEnumerator OnGetInvitedAchievedRewardPacket(GetInviteAchievedRewardPacket packet)
    {
        GetInviteAchievedRewardPacketRes resPacket = new GetInviteAchievedRewardPacketRes();
        InviteAchievedReward goal = inviteGoals.FirstOrDefault(x => x.index == packet.index);
        if (goal == null)
        {
            resPacket.errorCode = INVITE_ERROR_NO_SUCH_GOAL;
        }
        else if (goal.rewardState != 0)
        {
            resPacket.errorCode = INVITE_ERROR_RECEIVED;
        }
        else if (inviteAchievedCount < goal.requiredAchievedCount)
        {
            resPacket.errorCode = INVITE_ERROR_NOT_REACHED;
        }
        else
        {
            resPacket.errorCode = 0;
            goal.rewardState = 1;
            PlayerPrefs.SetInt(INVITE_GOAL_TAKEN_KEY + accountInviteCode + "_" + goal.index, 1);
            PlayerPrefs.Save();
            resPacket.rewardItemList = NewAcquisition(goal.rewards.Select(x => new KeyValuePair<long, int>(x.itemId, x.amount)), new Dictionary<long, int>());
            GrantToBag(resPacket.rewardItemList);
        }

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    private IEnumerator OnGetInviteAchievedCountPacket(GetInviteAchievedCountPacket packet)
    {
        GetInviteAchievedCountPacketRes resPacket = new GetInviteAchievedCountPacketRes
        {
            errorCode = 0,
            invitedCount = invitedCount,
            achievedCount = inviteAchievedCount
        };

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }
}

/*
 * Keeps the client's copy of the friend state: friends, invitations in both directions and the ids
 * of friends who sent gifts. It updates these lists from server broadcast packets and also runs
 * the Facebook account-binding, invite-data and reward-claim requests. The list helpers recreate a
 * list that has become null, and most of them skip duplicates before adding. The broadcast
 * handlers build on those helpers, then refresh the homepage friend hint or the battle helper
 * state. Each Facebook request stores a single pending callback and sends a packet; its response
 * handler updates the cached community data, invokes that callback once and clears it. Reward
 * claims need that cache filled first by GetCommunityInviteFriendData.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;
using Packet;

public class FriendService : ServiceBase, IFriendService
{
    public enum eFriendListStatus
    {
        eSendGift = 0,
        eDeleteFriend = 1,
    }

    public enum eSearchFriendType
    {
        eKeyWord = 0,
        eCommend = 1,
        eSocial = 2,
    }

    // requested friend list.
    public bool hasRequestedFriendList { get; set; }
    public bool bIsPacketSending { get; set; }

    // FB event callback
    private Action<CommunityBindingAccountPacketRes> RegisterFBCallback;
    /// <summary>
    /// Each stored callback is called once by its response handler and then cleared. A second
    /// request sent before the response arrives overwrites the first callback, so only the later
    /// caller is answered.
    /// </summary>
    private Action<CommunityGetFriendDataPacketRes> GetInviteFriendCallback;
    private Action<CommunityGetRewardPacketRes> GetRegisterFBRewardCallback;

    /// <summary>
    /// Holds the last reward packet sent, so that GetRegisterFacebookRewardRes knows which rewardId
    /// to mark as claimed. Overlapping claims overwrite it.
    /// </summary>
    private CommunityGetRewardPacket RewardPacketCache;

    private List<Friend> friends = new List<Friend>();
    public List<Friend> Friends { get { return friends; } }

    /// <summary>
    /// Friend ids that have a gift pending. Entries come from ReceiveAddNewGiftBroadcastToDo and
    /// AddFriendIdxToGiftList, and both skip ids already present.
    /// </summary>
    private List<int> giftFriendIDXs = new List<int>();
    public List<int> GiftFriendIDXs { get { return giftFriendIDXs; } }

    private List<Friend> inviteMeFriends = new List<Friend>();
    public List<Friend> InviteMeFriends { get { return inviteMeFriends; } }

    private List<Friend> invitingFriends = new List<Friend>();
    public List<Friend> InvitingFriends { get { return invitingFriends; } }

    /// <summary>
    /// Cache of Facebook community entries, one per friendType. It is filled only by
    /// GetCommunityInviteFriendDataRes. While it is empty, GetCommunityInviteFriendData fetches it
    /// again and GetCommunityFBReward refuses to send.
    /// </summary>
    private List<CommunityFriendData> CommunityRewardInfo = new List<CommunityFriendData>();

    public int deleteLimit { get; set; }
    public eFriendListStatus friendListStatus { get; set; }

    public bool newHint { get; set; }

    /// <summary>
    /// Returns null when the list is null, is empty, or has no entry with that id. Otherwise it
    /// returns the first match.
    /// </summary>
    public Friend GetMyFriendDataByIDX(int iFriendIdx_)
    {
        if (friends == null)
        {
            return null;
        }
        if (friends.Count <= 0)
        {
            return null;
        }
        else
        {
            return friends.FirstOrDefault(x => x.id == iFriendIdx_);
        }
    }

    /// <summary>
    /// Duplicates are detected by id, and the entry already in the list wins: the new object is
    /// dropped and its status is left untouched. Only a newly added friend gets the Friend status.
    /// </summary>
    public void AddNewFriendToList(Friend newFriend_)
    {
        if (friends == null)
        {
            friends = new List<Friend>();
        }

        if (friends.FirstOrDefault(x => x.id == newFriend_.id) != null)
        {
            return;
        }

        newFriend_.status = (int)FriendStatusEnum.Friend;
        friends.Add(newFriend_);
    }
    /// <summary>
    /// Status -1 is written before removal, so any other reference to the same object also sees it
    /// as no longer a friend.
    /// </summary>
    public void RemoveFriendFromList(int iFriendIdx_)
    {
        if (friends == null)
        {
            return;
        }

        Friend removeFriend = friends.FirstOrDefault(x => x.id == iFriendIdx_);
        if (removeFriend != null)
        {
            removeFriend.status = -1;
            friends.Remove(removeFriend);
        }
    }

    /// <summary>
    /// Keeps each id at most once; adding an id that is already listed does nothing.
    /// </summary>
    public void AddFriendIdxToGiftList(int iFriendIdx_)
    {
        if (giftFriendIDXs == null)
        {
            giftFriendIDXs = new List<int>();
        }

        if (giftFriendIDXs.Contains(iFriendIdx_))
        {
            return;
        }

        giftFriendIDXs.Add(iFriendIdx_);
    }
    public void RemoveFriendFromGiftList(int iFriendIdx_)
    {
        if (giftFriendIDXs == null)
        {
            return;
        }

        if (giftFriendIDXs.Contains(iFriendIdx_))
        {
            giftFriendIDXs.Remove(iFriendIdx_);
        }
    }

    /// <summary>
    /// When the list is null it is rebuilt with just this friend, and the status is not set in that
    /// case. Otherwise duplicates are found by id, and only a newly appended friend gets the
    /// InviteMe status.
    /// </summary>
    public void AddFriendToInviteMeList(Friend friend_)
    {
        if (inviteMeFriends == null)
        {
            inviteMeFriends = new List<Friend> { friend_ };
            return;
        }

        for (int i = 0; i < inviteMeFriends.Count; i++)
        {
            if (inviteMeFriends[i].id == friend_.id)
            {
                return;
            }
        }

        friend_.status = (int)FriendStatusEnum.InviteMe;
        inviteMeFriends.Add(friend_);
    }
    /// <summary>
    /// Each entry whose id matches gets status -1 and is removed from the list.
    /// </summary>
    public void RemoveFriendFromInviteMeList(int iFriendIdx_)
    {
        if (inviteMeFriends == null)
        {
            return;
        }

        for (int i = 0; i < inviteMeFriends.Count; i++)
        {
            if (inviteMeFriends[i].id == iFriendIdx_)
            {
                inviteMeFriends[i].status = -1;
                bool ret = inviteMeFriends.Remove(inviteMeFriends[i]);
            }
        }
    }
    /// <summary>
    /// Returns null when no pending invitation to the player has this id.
    /// </summary>
    public Friend GetInviteMeFriendByIdx(int iFriendIdx_)
    {
        return inviteMeFriends.FirstOrDefault(x => x.id == iFriendIdx_);
    }

    /// <summary>
    /// Returns true only when the outgoing-invitation list exists and holds an entry with this id.
    /// </summary>
    public bool CheckIsThisFriendInviting(int iFriendIdx_)
    {
        if (invitingFriends != null)
        {
            if (invitingFriends.FirstOrDefault(x => x.id == iFriendIdx_) != null)
            {
                return true;
            }
        }

        return false;
    }
    /// <summary>
    /// Status is set to Inviting only when the list had to be created. In the other branch the
    /// friend is added as passed in, and duplicates are checked with List.Contains, which relies on
    /// Friend's equality rather than on the id.
    /// </summary>
    public void AddInvitingFriend(Friend friend_)
    {
        if (invitingFriends == null)
        {
            invitingFriends = new List<Friend>();
            friend_.status = (int)FriendStatusEnum.Inviting;
            invitingFriends.Add(friend_);
        }
        else
        {
            if (!invitingFriends.Contains(friend_))
            {
                invitingFriends.Add(friend_);
            }
        }
    }
    /// <summary>
    /// Removal goes by id, and the removed object's status is set to -1, as in the other remove
    /// helpers.
    /// </summary>
    public void RemoveInvitingFriend(int iFriendIdx_)
    {
        if (invitingFriends == null)
        {
            return;
        }

        Friend friend = invitingFriends.FirstOrDefault(x => x.id == iFriendIdx_);

        if (friend != null)
        {
            friend.status = -1;
            invitingFriends.Remove(friend);
        }
    }

    /// <summary>
    /// Subtracts each calendar field of lastLoginTime from the current time, from year down to
    /// minute. A negative field then borrows from the next positive larger field, and the text for
    /// the largest positive unit is returned. Minutes and seconds are never shown, so anything
    /// under an hour gives the "just" text. Example: now is 1 March 00:30 and the last login was 28
    /// February 23:45 in a non-leap year. The raw fields are month 1, day -27, hour -23, minute
    /// -15. The minute borrow takes the month, which gives day 0, hour 0 and minute 45, so the
    /// "just" text is returned.
    /// </summary>
    public string GetFriendLastLoginInterval(DateTime lastLoginTime)
    {
        DateTime tNow = TeldatiaModuleManager.timeModule.Now;
        string strIntervalTime = string.Empty;

        int iYearInterval = tNow.Year - lastLoginTime.Year;
        int iMonthInterval = tNow.Month - lastLoginTime.Month;
        int iDayInterval = tNow.Day - lastLoginTime.Day;
        int iHourInterval = tNow.Hour - lastLoginTime.Hour;
        int iMinuteInterval = tNow.Minute - lastLoginTime.Minute;

        // A negative minute borrows one hour from the nearest positive larger unit. When that hour
        // comes out of a day, month or year, each unit in between is refilled to its full size
        // minus the one unit passed further down.
        if (iMinuteInterval < 0)
        {
            if (iHourInterval > 0)
            {
                iHourInterval--;
                iMinuteInterval = iMinuteInterval + 60;
            }
            else if (iDayInterval > 0)
            {
                // One day becomes 24 hours. One of those hours is handed on to the minutes, hence
                // +24 then -1 for the hour and +60 for the minute.
                iDayInterval--;
                iHourInterval = iHourInterval + 24;
                iHourInterval--;
                iMinuteInterval = iMinuteInterval + 60;
            }
            else if (iMonthInterval > 0)
            {
                iMonthInterval--;
                // The length of the borrowed month is taken from the month of lastLoginTime, not
                // from the current month.
                iDayInterval = iDayInterval + GetDateOfMonth(lastLoginTime);
                iDayInterval--;
                iHourInterval = iHourInterval + 24;
                iHourInterval--;
                iMinuteInterval = iMinuteInterval + 60;
            }
            else if (iYearInterval > 0)
            {
                iYearInterval--;
                iMonthInterval = iMonthInterval + 12;
                iMonthInterval--;
                iDayInterval = iDayInterval + GetDateOfMonth(lastLoginTime);
                iDayInterval--;
                iHourInterval = iHourInterval + 24;
                iHourInterval--;
                iMinuteInterval = iMinuteInterval + 60;
            }
            else
            {
                // This is reached only when no larger unit is positive, for example when
                // lastLoginTime is later than now. The warning is logged and the computation goes
                // on with the negative field.
                Debug.LogWarning("年份間隔為 : " + iYearInterval + " , 不夠借位了!");
                strIntervalTime = string.Empty;
            }
        }

        // The same borrowing for a negative hour: one day becomes 24 hours, cascading through a
        // month or a year if needed.
        if (iHourInterval < 0)
        {
            if (iDayInterval > 0)
            {
                iDayInterval--;
                iHourInterval = iHourInterval + 24;
            }
            else if (iMonthInterval > 0)
            {
                iMonthInterval--;
                iDayInterval = iDayInterval + GetDateOfMonth(lastLoginTime);
                iDayInterval--;
                iHourInterval = iHourInterval + 24;
            }
            else if (iYearInterval > 0)
            {
                iYearInterval--;
                iMonthInterval = iMonthInterval + 12;
                iMonthInterval--;
                iDayInterval = iDayInterval + GetDateOfMonth(lastLoginTime);
                iDayInterval--;
                iHourInterval = iHourInterval + 24;
            }
            else
            {
                Debug.LogWarning("年份間隔為 : " + iYearInterval + " , 不夠借位了!");
                strIntervalTime = string.Empty;
            }
        }
        // A negative day borrows a whole month, sized by lastLoginTime's month.
        if (iDayInterval < 0)
        {
            if (iMonthInterval > 0)
            {
                iMonthInterval--;
                iDayInterval = iDayInterval + GetDateOfMonth(lastLoginTime);
            }
            else if (iYearInterval > 0)
            {
                iYearInterval--;
                iMonthInterval = iMonthInterval + 12;
                iMonthInterval--;
                iDayInterval = iDayInterval + GetDateOfMonth(lastLoginTime);
            }
            else
            {
                Debug.LogWarning("年份間隔為 : " + iYearInterval + " , 不夠借位了!");
                strIntervalTime = string.Empty;
            }
        }
        // A negative month borrows 12 months from the year; this is the last borrow step.
        if (iMonthInterval < 0)
        {
            if (iYearInterval > 0)
            {
                iYearInterval--;
                iMonthInterval = iMonthInterval + 12;
            }
            else
            {
                Debug.LogWarning("年份間隔為 : " + iYearInterval + " , 不夠借位了!");
                strIntervalTime = string.Empty;
            }
        }

        // Only the largest positive unit is reported, so 1 year 11 months shows as one year.
        if (iYearInterval > 0)
        {
            strIntervalTime = TeldatiaModuleManager.dataModule.GetGameText("FRIEND_LAST_LOGIN_TIME_YEAR", iYearInterval);
        }
        else if (iMonthInterval > 0)
        {
            strIntervalTime = TeldatiaModuleManager.dataModule.GetGameText("FRIEND_LAST_LOGIN_TIME_MONTH", iMonthInterval);
        }
        else if (iDayInterval > 0)
        {
            strIntervalTime = TeldatiaModuleManager.dataModule.GetGameText("FRIEND_LAST_LOGIN_TIME_DAY", iDayInterval);
        }
        else if (iHourInterval > 0)
        {
            strIntervalTime = TeldatiaModuleManager.dataModule.GetGameText("FRIEND_LAST_LOGIN_TIME_HOUR", iHourInterval);
        }
        else
        {
            strIntervalTime = TeldatiaModuleManager.dataModule.GetGameText("FRIEND_LAST_LOGIN_TIME_JUST");
        }

        return strIntervalTime;
    }

    /// <summary>
    /// Returns the number of days in dt_'s month, for example 29 for February of a leap year.
    /// </summary>
    private int GetDateOfMonth(DateTime dt_)
    {
        int retVal = 0;

        retVal = DateTime.DaysInMonth(dt_.Year, dt_.Month);

        return retVal;
    }

    /// <summary>
    /// Records the sender once, then turns the homepage friend hint on whether or not the id was
    /// new.
    /// </summary>
    public void ReceiveAddNewGiftBroadcastToDo(FriendGiftBroadcastPacket broadcastPacket_)
    {
        if (giftFriendIDXs == null)
        {
            giftFriendIDXs = new List<int> { broadcastPacket_.friendSid };
        }
        else
        {
            if (!giftFriendIDXs.Contains(broadcastPacket_.friendSid))
            {
                giftFriendIDXs.Add(broadcastPacket_.friendSid);
            }
        }
        TeldatiaModuleManager.dataModule.homepageService.SetupHints(SystemIdEnum.FRIEND, true);
    }
    /// <summary>
    /// Unlike AddFriendToInviteMeList, this checks duplicates with List.Contains rather than by id
    /// and does not change the friend's status. The hint is always turned on.
    /// </summary>
    public void ReceiveAddNewInvitationBroadcastToDo(AddFriendPacket broadcastPacket_)
    {
        if (inviteMeFriends == null)
        {
            inviteMeFriends = new List<Friend> { broadcastPacket_.friend };
        }
        else
        {
            if (!inviteMeFriends.Contains(broadcastPacket_.friend))
            {
                inviteMeFriends.Add(broadcastPacket_.friend);
            }
        }
        TeldatiaModuleManager.dataModule.homepageService.SetupHints(SystemIdEnum.FRIEND, true);
    }
    /// <summary>
    /// Looks up the friend among invitations to the player first, then among the player's own
    /// invitations. A friendSid found in neither list is ignored.
    /// </summary>
    public void ReceiveAddNewFriendBroadcastToDo(FriendAgreeBroadcastPacket broadcastPacket_)
    {
        // 1. 檢查 friend list 中是否有相關記錄。
        Friend friend = inviteMeFriends.FirstOrDefault(x => x.id == broadcastPacket_.friendSid);

        if (friend == null)
        {
            friend = invitingFriends.FirstOrDefault(x => x.id == broadcastPacket_.friendSid);
        }

        if (friend == null)
        {
            return;
        }

        // A fresh copy with status 2 is added instead of the pending object. This means the
        // reference-based Contains/Remove call below never matches that copy, and the id-based
        // removals do the real cleanup.
        Friend theNewFriend = new Friend();
        theNewFriend.id = friend.id;
        theNewFriend.inviteCode = friend.inviteCode;
        theNewFriend.isSend = friend.isSend;
        theNewFriend.lastLoginTime = friend.lastLoginTime;
        theNewFriend.name = friend.name;
        theNewFriend.partnerId = friend.partnerId;
        theNewFriend.partnerLv = friend.partnerLv;
        theNewFriend.playerLv = friend.playerLv;
        theNewFriend.status = (int)FriendStatusEnum.Friend;
        theNewFriend.bindingType = friend.bindingType;

        // The friend is added before the pending lists are cleaned. AddNewFriendToList still skips
        // the copy when that id is already a friend. The id-based removals set status -1 on the
        // old pending object, not on this copy.
        AddNewFriendToList(theNewFriend); //added
        RemoveFriendFromInviteMeList(theNewFriend.id); //remove
        RemoveInvitingFriend(theNewFriend.id);
        if (inviteMeFriends.Contains(theNewFriend)) inviteMeFriends.Remove(theNewFriend);

        // Lets the battle service refresh its helper state for the new friend's id.
        TeldatiaModuleManager.dataModule.battleService.UpdateBattleHelperState(theNewFriend.id);
    }
    /// <summary>
    /// Drops the id from both the gift list and the friend list and refreshes the battle helper
    /// state. The homepage hint is not touched.
    /// </summary>
    public void ReceiveDeleteFriendBroadcastToDo(DeleteFriendBroadcastPacket broadcastPacket_)
    {
        RemoveFriendFromGiftList(broadcastPacket_.friendSid);
        RemoveFriendFromList(broadcastPacket_.friendSid);
        TeldatiaModuleManager.dataModule.battleService.UpdateBattleHelperState(broadcastPacket_.friendSid);
    }
    /// <summary>
    /// Only the player's own outgoing invitation with this id is removed; invitations to the player
    /// are left alone.
    /// </summary>
    public void ReceiveDeleteFriendInvitationBroadcastToDo(DeleteInvitePacket broadcastPacket_)
    {
        RemoveInvitingFriend(broadcastPacket_.friendSid);
    }

    // 取得 FB 邀請好友數量
    public int FBInviteCount
    {
        // Reads the count of the cached entry whose friendType is Type_FriendCount. It returns 0
        // when the cache is null or has no such entry.
        get
        {
            if (CommunityRewardInfo == null)
            {
                return 0;
            }
            else
            {
                CommunityFriendData cfd = CommunityRewardInfo.FirstOrDefault(x => x.friendType == Constants.FacebookFriendConstant.Type_FriendCount);
                if (cfd == null)
                {
                    return 0;
                }
                else
                {
                    return cfd.count;
                }
            }
        }
    }
    // 取得 FB 邀請升級好友數量
    public int FBInviteLevelCount
    {
        // Same lookup as FBInviteCount, but for the Type_FriendCountLevel entry.
        get
        {
            if (CommunityRewardInfo == null)
            {
                return 0;
            }
            else
            {
                CommunityFriendData cfd = CommunityRewardInfo.FirstOrDefault(x => x.friendType == Constants.FacebookFriendConstant.Type_FriendCountLevel);
                if (cfd == null)
                {
                    return 0;
                }
                else
                {
                    return cfd.count;
                }
            }
        }
    }
    // 取得 FB 新手好友數量
    public int FBInviteNewLevelCount
    {
        // Same lookup, but for the Type_FriendNewCountLevel entry.
        get
        {
            if (CommunityRewardInfo == null)
            {
                return 0;
            }
            else
            {
                CommunityFriendData cfd = CommunityRewardInfo.FirstOrDefault(x => x.friendType == Constants.FacebookFriendConstant.Type_FriendNewCountLevel);
                if (cfd == null)
                {
                    return 0;
                }
                else
                {
                    return cfd.count;
                }
            }
        }
    }

    // 取得 FB 好友邀請下一個獎勵數量
    public int FacebookGetNextRewardCount(int rewardType)
    {
        // Finds the smallest value_1 among this type's rewards that are still Can or Cannot, which
        // is the next threshold. It returns 0 when every reward is Already and -1 when the type
        // has no entry or no rewardIds. It also returns -1 when no unclaimed reward has a table
        // row. rewardState is read at the same index as rewardId. Example: states Already, Can,
        // Cannot with value_1 5, 10, 20 give 10.
        CommunityFriendData rewardInfo = CommunityRewardInfo.FirstOrDefault(x => x.friendType == rewardType);
        if (rewardInfo != null && rewardInfo.rewardId.Count() > 0)
        {
            FaceBookRewardData[] source = TeldatiaModuleManager.dataModule.LoadSourceData<FaceBookRewardData>();

            bool GetAll = true;
            // 99999 is the "nothing found yet" marker checked after the loop. A table value_1 at
            // or above it is never picked.
            int nGetMin = 99999;
            for (int i = 0; i < rewardInfo.rewardId.Count; i++)
            {
                if (rewardInfo.rewardState[i] == Constants.FacebookFriendConstant.Reward_Already)
                {
                    continue;
                }
                else
                {
                    GetAll = false;
                }

                if (rewardInfo.rewardState[i] == Constants.FacebookFriendConstant.Reward_Can)
                {
                    FaceBookRewardData rewardData = source.FirstOrDefault(x => x.id == rewardInfo.rewardId[i]);
                    if (rewardData != null)
                    {
                        if (nGetMin > rewardData.value_1)
                        {
                            nGetMin = rewardData.value_1;
                        }
                    }
                }
                else if (rewardInfo.rewardState[i] == Constants.FacebookFriendConstant.Reward_Cannot)
                {
                    FaceBookRewardData rewardData = source.FirstOrDefault(x => x.id == rewardInfo.rewardId[i]);
                    if (rewardData != null)
                    {
                        if (nGetMin > rewardData.value_1)
                        {
                            nGetMin = rewardData.value_1;
                        }
                    }
                }
            }

            if (nGetMin != 99999)
            {
                return nGetMin;
            }

            // Reached when no threshold was found. This means either every reward was claimed, or
            // the unclaimed ones had no table row or another state.
            if (GetAll)
            {
                return 0;
            }

            return -1;
        }
        else
        {
            return -1;
        }
    }

    /// <summary>
    /// Sends the current Facebook token with accountType 1. The response goes to
    /// RegisterFacebookRes, which calls the stored callback.
    /// </summary>
    public void RegisterFacebook(Action<CommunityBindingAccountPacketRes> callback)
    {
        RegisterFBCallback = callback;

        CommunityBindingAccountPacket sendPacket = new CommunityBindingAccountPacket() { accountId = SocialModule.GetFacebookToken(), accountType = 1 };
        NetworkModule.SendPacketToServer<CommunityBindingAccountPacketRes>(sendPacket, RegisterFacebookRes);
    }
    private void RegisterFacebookRes(CommunityBindingAccountPacketRes resPacket)
    {
        // A failed binding logs the player out of Facebook before the caller's callback runs.
        if (resPacket.errorCode != 0)
        {
            SocialModule.FBLogout();
        }

        if (RegisterFBCallback != null)
        {
            RegisterFBCallback(resPacket);
            RegisterFBCallback = null;
        }
    }
    // 取得 FB 邀請好友數量
    public void GetCommunityInviteFriendData(Action<CommunityGetFriendDataPacketRes> callback = null)
    {
        // When the cache is empty, the Facebook friend list is fetched and its account ids are
        // sent to the server. The server's answer fills the cache in
        // GetCommunityInviteFriendDataRes. When the cache is filled, the callback runs at once
        // with a new response holding the cached entries, and no request is sent. The callback is
        // stored only on the fetching path.
        if (CommunityRewardInfo.Count <= 0)
        {
            GetInviteFriendCallback = callback;

            SocialModule.GetFBFriendList((string error, List<string> friends) =>
            {
                if (error != null && error != string.Empty)
                {

                    // On a Facebook error the caller gets an empty response. Nothing is cached, so
                    // the next call tries again.
                    CommunityGetFriendDataPacketRes resDummy = new CommunityGetFriendDataPacketRes();
                    if (GetInviteFriendCallback != null)
                    {
                        GetInviteFriendCallback(resDummy);
                        GetInviteFriendCallback = null;
                    }
                    return;
                }

                CommunityGetFriendDataPacket sendPacket = new CommunityGetFriendDataPacket();
                sendPacket.accountIds.AddRange(friends);
                NetworkModule.SendPacketToServer<CommunityGetFriendDataPacketRes>(sendPacket, GetCommunityInviteFriendDataRes);
            });
        }
        else
        {
            CommunityGetFriendDataPacketRes resDummy = new CommunityGetFriendDataPacketRes();
            resDummy.communityFriendData.AddRange(CommunityRewardInfo);
            if (callback != null)
            {
                callback(resDummy);
            }
        }
    }
    private void GetCommunityInviteFriendDataRes(CommunityGetFriendDataPacketRes resPacket)
    {
        // The cache is replaced before the hint is computed, because CheckFacebookAllTypeHint
        // reads it.
        CommunityRewardInfo.Clear();
        CommunityRewardInfo.AddRange(resPacket.communityFriendData);

        TeldatiaModuleManager.dataModule.homepageService.SetupHints(SystemIdEnum.FRIEND, this.newHint || this.InviteMeFriends.Count > 0 || this.GiftFriendIDXs.Count > 0 || CheckFacebookAllTypeHint());

        // 計算目前已領取的數量
        int iGetCount = 0;
        // Sums the Already states across all types and saves the total under
        // COMMUNITY_REWARD_COUNT_KEY, which IsCommunityAllFinished compares with the table size.
        foreach (CommunityFriendData fData in CommunityRewardInfo)
        {
            int count = fData.rewardState.Count(x => x == Constants.FacebookFriendConstant.Reward_Already);
            iGetCount += count;
        }

        TeldatiaModuleManager.playerPrefsModule.SetInt("COMMUNITY_REWARD_COUNT_KEY", iGetCount);

        if (GetInviteFriendCallback != null)
        {
            GetInviteFriendCallback(resPacket);
            GetInviteFriendCallback = null;
        }
    }

    /// <summary>
    /// Returns the cached entry for that friendType, or null when the cache has none.
    /// </summary>
    public CommunityFriendData GetCommunityInviteFriendData(int inviteType)
    {
        if (CommunityRewardInfo == null)
        {
            return null;
        }

        return CommunityRewardInfo.FirstOrDefault(x => x.friendType == inviteType);
    }

    /// <summary>
    /// Claims the first table row of type 1. If no such row exists, only a warning is logged and
    /// the callback is never called.
    /// </summary>
    public void GetRegisterFacebookReward(Action<CommunityGetRewardPacketRes> callback)
    {
        FaceBookRewardData fbData = GetRegisterFacebookRewardInfo();
        if (fbData != null)
        {
            GetCommunityFBReward(fbData.id, callback);
        }
        else
        {
            TeldatiaDebug.LogWarning("Facebook登錄獎勵在表格內找不到");
        }
    }

    /// <summary>
    /// Returns the first FaceBookRewardData row with type 1, or null if the table has none.
    /// </summary>
    public FaceBookRewardData GetRegisterFacebookRewardInfo()
    {
        FaceBookRewardData[] fbRewardDatas = dataModule.LoadSourceData<FaceBookRewardData>();
        return fbRewardDatas.FirstOrDefault(x => x.type == 1);
    }

    public void GetCommunityFBReward(long rewardId, Action<CommunityGetRewardPacketRes> callback)
    {
        // With an empty cache it returns without sending anything and without calling the
        // callback.
        if (CommunityRewardInfo == null || CommunityRewardInfo.Count <= 0)
        {
            return;
        }

        GetRegisterFBRewardCallback = callback;

        FaceBookRewardData fbData = dataModule.LoadSourceData<FaceBookRewardData>().FirstOrDefault(x => x.id == rewardId);

        // The packet carries the id of the table row found for rewardId. The packet is also kept
        // in RewardPacketCache so the response can be matched to it.
        CommunityGetRewardPacket sendPacket = new CommunityGetRewardPacket() { rewardId = fbData.id };
        RewardPacketCache = sendPacket;
        NetworkModule.SendPacketToServer<CommunityGetRewardPacketRes>(sendPacket, GetRegisterFacebookRewardRes);
    }
    private void GetRegisterFacebookRewardRes(CommunityGetRewardPacketRes resPacket)
    {
        if (resPacket.errorCode == 0)
        {
            // On success every cached entry listing the claimed id has that slot set to Already.
            // break only ends the scan of one entry. Each touched entry's RewardStateCache is
            // cleared, and the granted items go to the bag.
            foreach (CommunityFriendData item in CommunityRewardInfo)
            {
                for (int i = 0; i < item.rewardId.Count; i++)
                {
                    if (item.rewardId[i] == RewardPacketCache.rewardId)
                    {
                        item.rewardState[i] = Constants.FacebookFriendConstant.Reward_Already;
                        item.RewardStateCache.Clear();
                        break;
                    }
                }
            }

            // 物品加到背包
            dataModule.bagService.AddAcquisition(resPacket.items);
        }
        else
        {
            // These specific error codes log the player out of Facebook; any other error only
            // reaches the callback.
            switch (resPacket.errorCode)
            {
                case -460104:
                case -460103:
                case -460102:
                case -460502:
                    SocialModule.FBLogout();
                    break;
                default: break;
            }
        }

        // The callback runs on both success and failure, then is cleared.
        if (GetRegisterFBRewardCallback != null)
        {
            GetRegisterFBRewardCallback(resPacket);
            GetRegisterFBRewardCallback = null;
        }
    }


    public bool IsCommunityAllFinished()
    {
        // The stored claim count defaults to -1. It is written only by
        // GetCommunityInviteFriendDataRes, so the result is false until that response has arrived
        // once. After that it is true once the claimed total reaches the number of table rows.
        int iNowCount = TeldatiaModuleManager.playerPrefsModule.GetInt("COMMUNITY_REWARD_COUNT_KEY", -1, true);
        FaceBookRewardData[] fbDatas = TeldatiaModuleManager.dataModule.LoadSourceData<FaceBookRewardData>();
        int iTotalCount = fbDatas.Count();

        if (iNowCount >= iTotalCount)
        {
            return true;
        }

        return false;
    }

    public bool CheckFacebookAllTypeHint()
    {
        // Facebook登錄獎勵
        CommunityFriendData cfd = GetCommunityInviteFriendData(Constants.FacebookFriendConstant.Type_Register);
        // The registration reward counts only while Facebook is logged in and the first state of
        // its entry is Can.
        if (SocialModule.IsFacebookLoginingNow() && cfd != null && cfd.rewardState[0] == Constants.FacebookFriendConstant.Reward_Can)
        {
            return true;
        }

        // Types 2, 3 and 4 are paired with FBInviteCount, FBInviteLevelCount and
        // FBInviteNewLevelCount. A hint shows when the next threshold is positive and already
        // reached. For example, a threshold of 5 with a count of 6 gives true. A result of 0 (all
        // claimed) or -1 never triggers.
        int iCount = FacebookGetNextRewardCount(2);
        if (iCount > 0 && FBInviteCount >= iCount)
        {
            return true;
        }

        iCount = FacebookGetNextRewardCount(3);
        if (iCount > 0 && FBInviteLevelCount >= iCount)
        {
            return true;
        }

        iCount = FacebookGetNextRewardCount(4);
        if (iCount > 0 && FBInviteNewLevelCount >= iCount)
        {
            return true;
        }
        return false;
    }
}

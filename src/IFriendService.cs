/*
 * Declares the client-side friend state: the friend list, a list of friend IDXs for gifts, two
 * invitation lists, and settable status flags. Callers change these lists through paired Add and
 * Remove methods. Server broadcasts come in through one handler for each packet type, and Facebook
 * community requests return their response packets through callbacks.
 */
using System;
using System.Collections.Generic;
using Packet;

public interface IFriendService
{
	// 狀態值
	bool hasRequestedFriendList { get; set; }
	bool bIsPacketSending { get; set; }
	
	List<Packet.Friend> Friends { get; }
	/// <summary>
	/// Holds int IDXs rather than Friend objects, and is changed only through
	/// AddFriendIdxToGiftList and RemoveFriendFromGiftList.
	/// </summary>
	List<int> GiftFriendIDXs { get; }
	List<Packet.Friend> InviteMeFriends { get; }
	List<Packet.Friend> InvitingFriends { get; }

	int deleteLimit { get; set; }
	FriendService.eFriendListStatus friendListStatus { get; set; }
	bool newHint { get; set; }

	Packet.Friend GetMyFriendDataByIDX(int iFriendIdx_);
	
	void AddNewFriendToList(Packet.Friend newFriend_);
	void RemoveFriendFromList(int iFriendIDX_);

	void AddFriendIdxToGiftList(int iFriendIdx_);
	void RemoveFriendFromGiftList(int iFriendIdx_);
	
	void AddFriendToInviteMeList(Packet.Friend friend_);
	void RemoveFriendFromInviteMeList(int iFriendIdx_);
	Packet.Friend GetInviteMeFriendByIdx(int iFriendIdx_);

	bool CheckIsThisFriendInviting(int iFriendIdx_);
	
	void AddInvitingFriend(Packet.Friend friend_);
	void RemoveInvitingFriend(int iFriendIdx_);
	
	string GetFriendLastLoginInterval(DateTime LastLoginTime);
	
#region broadcast
	/// <summary>
	/// Each handler takes its own broadcast packet type.
	/// </summary>
	void ReceiveAddNewGiftBroadcastToDo(Packet.FriendGiftBroadcastPacket broadcastPacket_);
	void ReceiveAddNewInvitationBroadcastToDo(Packet.AddFriendPacket broadcastPacket_);
	void ReceiveAddNewFriendBroadcastToDo(Packet.FriendAgreeBroadcastPacket broadcastPacket_);
	void ReceiveDeleteFriendBroadcastToDo(Packet.DeleteFriendBroadcastPacket broadcastPacket_);
	void ReceiveDeleteFriendInvitationBroadcastToDo(Packet.DeleteInvitePacket broadcastPacket_);
#endregion	
	
#region Community

	
	int FBInviteCount { get; }
	int FBInviteLevelCount { get; }
	int FBInviteNewLevelCount { get; }
	int FacebookGetNextRewardCount(int rewardType);
	
	void RegisterFacebook(Action<CommunityBindingAccountPacketRes> callback);
	/// <summary>
	/// The callback defaults to null, so a caller can send the request without waiting for the
	/// response.
	/// </summary>
	void GetCommunityInviteFriendData(Action<CommunityGetFriendDataPacketRes> callback = null);
	void GetRegisterFacebookReward(Action<CommunityGetRewardPacketRes> callback);
	FaceBookRewardData GetRegisterFacebookRewardInfo();
	void GetCommunityFBReward(long rewardId, Action<CommunityGetRewardPacketRes> callback);
	/// <summary>
	/// This overload takes an inviteType and returns its data directly, without a callback.
	/// </summary>
	CommunityFriendData GetCommunityInviteFriendData(int inviteType);
	bool IsCommunityAllFinished();
	bool CheckFacebookAllTypeHint();
	# endregion
}

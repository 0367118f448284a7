/*
 * Runs the cooperative battle lobby. It switches among three child views: the mission list, the
 * mission info and the battle adjust view. It sends create, join, exit, ready, partner, room-type
 * and start requests, and keeps the shared room state (roomId, roomType, myIndex, mission data,
 * members) in step with the replies. The usual path is list, then info, then create or join, then
 * battle adjust, then start, which hands the chosen members to CoBattleView. Room broadcasts, once
 * registered, edit the same members list and push each change into the battle adjust view.
 */
using Packet;
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class CobattleSystem : View
{
	/// <summary>
	/// Records which child view is open, so OnBack can decide where the back action leads.
	/// </summary>
	private enum CobattlePageEnum
	{
		missionList = 0,
		missionInfo,
		battleAdjust
	}

	public enum RoomType
	{
		PublicRoom,
		PrivateRoom,
	}

	/// <summary>
	/// Stays -1 until a successful create or join reply sets it. Exit does not reset it, so it
	/// keeps the last room's id after leaving.
	/// </summary>
	private int roomId = -1;
	public int ROOM_ID { get { return roomId; } }

	private RoomType roomType;
	public RoomType ROOM_TYPE { get { return roomType; } }

	/// <summary>
	/// The local player's slot in the room. A create sets it to 0, a join sets it from the reply,
	/// and member lookups match it against CobattleMember.index.
	/// </summary>
	private int myIndex = -1;
	public int MY_INDEX { get { return myIndex; } }

	private CobattleMissionData cobattleMissionData;
	public CobattleMissionData COBATTLE_MISSION_DATA { get { return cobattleMissionData; } }
	
	/// <summary>
	/// Null until a create or join reply replaces it with a new list. The broadcast handlers add,
	/// remove and edit entries in this same list.
	/// </summary>
	private List<CobattleMember> members;
	public List<CobattleMember> MEMBERS { get { return members; } }

	private CobattlePageEnum currentPage;
	/// <summary>
	/// Remembers how the info view was last opened, so backing out of battle adjust returns to the
	/// info view only when it was shown with the create button; opening the list view resets it to
	/// false.
	/// </summary>
	private bool isShowCreateRoomButton;
	
	[SerializeField]
	private CobattleMissionListView cobattleMissionListView;

	[SerializeField]
	private CobattleMissionInfoView cobattleMissionInfoView;

	[SerializeField]
	private CobattleBattleAdjustView cobattleBattleAdjustView;

	/// <summary>
	/// Finishes in a single step with no waits: it opens the home state, then shows the mission
	/// list.
	/// </summary>
	public override IEnumerator Initialize(object param)
	{
		OpenHome();

		ChangeToCobattleMissionListView();

		yield break;
	}
	
	/// <summary>
	/// Every page switch opens one child view and closes the other two. Resetting the flag here
	/// makes a later back from battle adjust land on the list.
	/// </summary>
	public void ChangeToCobattleMissionListView()
	{
		currentPage = CobattlePageEnum.missionList;
		isShowCreateRoomButton = false;
		
		cobattleMissionListView.OpenView();
		cobattleMissionInfoView.CloseView();
		cobattleBattleAdjustView.CloseView();
	}
	
	/// <summary>
	/// Keeps the mission and flag for OnBack. roomId is passed as currently held, which is -1 only
	/// before any room was created or joined.
	/// </summary>
	public void ChangeToCobattleMissionInfoView(CobattleMissionData cobattleMissionData, bool isShowCreateRoomButton)
	{
		currentPage = CobattlePageEnum.missionInfo;
        this.cobattleMissionData = cobattleMissionData;
        this.isShowCreateRoomButton = isShowCreateRoomButton;

		cobattleMissionInfoView.OpenView(cobattleMissionData, isShowCreateRoomButton, roomId);
		cobattleMissionListView.CloseView();
		cobattleBattleAdjustView.CloseView();
	}
	
	/// <summary>
	/// Stores none of its arguments; callers set the fields first. It leaves isShowCreateRoomButton
	/// alone, so OnBack can still tell which page to return to.
	/// </summary>
	public void ChangeToCobattleBattleAdjustView(int roomId, RoomType roomType, CobattleMissionData cobattleMissionData, int index, List<CobattleMember> members)
	{
		currentPage = CobattlePageEnum.battleAdjust;
		
		cobattleBattleAdjustView.OpenView(roomId, roomType, cobattleMissionData, index, members);
		cobattleMissionInfoView.CloseView();
		cobattleMissionListView.CloseView();
	}

	/// <summary>
	/// Picks the first id in the MissionTeam prefs array if it resolves to an owned partner;
	/// otherwise, or when the array is empty, it takes the highest battle power partner. For
	/// example, [57] with partner 57 not owned falls back to the strongest partner. The method also
	/// rewrites cobattleService.teamIds, then builds a not-ready member from the player profile and
	/// that partner's gear, star sum and league research.
	/// </summary>
	public CobattleMember CreateMyCobattleMemberData(int index = 0)
    {
		var missionTeam = TeldatiaModuleManager.playerPrefsModule.GetLongArray("MissionTeam");
		Partner partner = null;

		if (missionTeam.Length > 0) 
		{
			partner = dataModule.partnerService.GetMyPartnerByID(missionTeam[0]);
			if (partner == null)
			{
				partner = dataModule.partnerService.GetHighestBattlePowerPartner();
			}
		}
		else
		{
			partner = dataModule.partnerService.GetHighestBattlePowerPartner();
		}

		ICobattleService cobattleService = TeldatiaModuleManager.dataModule.cobattleService;
		// Leaves teamIds holding exactly one id, the chosen partner. SendChangePartnerPacket later
		// overwrites entry 0 of this list.
		if (cobattleService.teamIds == null)
		{
			cobattleService.teamIds = new List<long>();
		}
		else
		{
			cobattleService.teamIds.Clear();
		}
		cobattleService.teamIds.Add(partner.id);

		IPlayerService playerService = TeldatiaModuleManager.dataModule.playerService;
		IEquipService equipService = TeldatiaModuleManager.dataModule.equipService;

		CobattleMember member = new CobattleMember();

		member.index = index;
		member.isReady = false;
		member.nickname = playerService.Nickname;
		member.playerLv = playerService.Level;
		member.vipLv = playerService.vipLevel;

		member.partnerInfo = new RivalPartnerInfo();
		member.partnerInfo.partnerDatas.Add(partner);
		// Each equipment sid is looked up and the results are appended in sid order.
		if (partner.equipmentSids.Count > 0)
		{
			member.partnerInfo.equipments.AddRange(partner.equipmentSids.Select(x => equipService.GetMyEquipment(x)).ToList());
		}

		// Treasure and holy treasure are added only when the lookup finds one, so either list may
		// stay empty.
		Treasure treasure = TeldatiaModuleManager.dataModule.treasureService.GetMyTreasure(partner.treasureSid);
		if (treasure != null) member.partnerInfo.treasures.Add(treasure);
        HolyTreasure holyTreasure = TeldatiaModuleManager.dataModule.holyTreasureService.GetMyHolyTreasureByID(partner.holyTreasureSid);
        if (holyTreasure != null) member.partnerInfo.holyTreasures.Add(holyTreasure);

        member.partnerInfo.starSum = TeldatiaModuleManager.dataModule.partnerService.GetPartnerStarRankSum();
        member.partnerInfo.leagueResearchs.AddRange(TeldatiaModuleManager.dataModule.leagueService.getLeagueResearchList().ToList());

        return member;
	}

	/// <summary>
	/// From the list, back goes to the homepage; from info, it goes to the list. From battle adjust
	/// it first sends an exit request, and the page changes only if that reply has errorCode 0;
	/// otherwise the view stays as is.
	/// </summary>
	public override void OnBack()
    {
		switch(currentPage)
        {
			case CobattlePageEnum.missionList:
				OnHome();
				break;
			case CobattlePageEnum.missionInfo:
				ChangeToCobattleMissionListView();
				break;
			case CobattlePageEnum.battleAdjust:
				Action endFucn = () => {
					if (isShowCreateRoomButton) {
						ChangeToCobattleMissionInfoView(cobattleMissionData, isShowCreateRoomButton);
					} else {
						ChangeToCobattleMissionListView();
					}
				};
				SendExitTeam(endFucn);
				break;
		}
	}

	public void OnHome()
    {
		TeldatiaModuleManager.guiModule.ChangeViewToHomepage();
	}
	
	public void SendCreateRoomPacket(CobattleMissionData cobattleMissionData)
    {
		// A ticket count of zero or less opens the buy prompt instead of sending the create
		// request.
		if (TeldatiaModuleManager.dataModule.playerService.CobattleTicket <= 0)
		{
			var messageTitle = dataModule.GetGameText("COBATTLE_WINDOW_TITLE_BUY_TICKET");
			var messageDescription = dataModule.GetGameText("COBATTLE_WINDOW_MESSAGE_BUY_TICKET");
			var messageButtonOkText = dataModule.GetGameText("ARENA_JUST_BUY");
			var messageButtonCancelText = dataModule.GetGameText("ARENA_JUST_WAIT");
			Action cbOk = () => {
				BuyCoinWindow.OpenByResources(BuyCoinWindow.BuyType.CobattleTicket);
			};
			NewMessageWindow.TwoButton(messageTitle, messageDescription, false, cbOk, null, messageButtonOkText, messageButtonCancelText);
		}
		else
		{
			// All room state is set only when errorCode is 0; any other code leaves the state
			// untouched and shows nothing.
			Action<CobattleCreatePacketRes> create = (packetRes) =>
			{
				int errorCode = packetRes.errorCode;
				if (errorCode == 0)
				{
					roomId = packetRes.roomId;
					// The creator's slot and the public type are set locally, not read from the
					// reply.
					myIndex = 0;
					roomType = RoomType.PublicRoom;
					this.cobattleMissionData = cobattleMissionData;

					// The new member list starts with only the local member, built from local
					// data.
					CobattleMember member = CreateMyCobattleMemberData();

					members = new List<CobattleMember>();
					members.Add(member);

					ChangeToCobattleBattleAdjustView(roomId, roomType, cobattleMissionData, 0, members);
				}
			};

			CobattleCreatePacket packet = new CobattleCreatePacket();
			packet.cobattleMissionId = cobattleMissionData.id;

			// Chooses the partner by the same rule as CreateMyCobattleMemberData, so the sent
			// partner id matches the member built after success.
			var missionTeam = TeldatiaModuleManager.playerPrefsModule.GetLongArray("MissionTeam");
			if (missionTeam.Length > 0)
			{
				if (dataModule.partnerService.GetMyPartnerByID(missionTeam[0]) == null)
				{
					packet.partnerId = dataModule.partnerService.GetHighestBattlePowerPartner().id;
				}
				else
				{
					packet.partnerId = missionTeam[0];
				}
			}
			else
			{
				packet.partnerId = dataModule.partnerService.GetHighestBattlePowerPartner().id;
			}

			SendPacketToServer(packet, create);
		}
	}
	
	/// <summary>
	/// Joins a specific room by id, with the mission id left at -1. The partner sent is always the
	/// highest battle power partner, whatever MissionTeam holds.
	/// </summary>
	public void SendSearchRoomPacket(int roomId)
    {
		Action<CobattleJoinRoomPacketRes> searchRoom = (packetRes) =>
		{
			// On errorCode 0 the reply fills the room state and opens battle adjust. Each listed
			// nonzero code opens a basic window with its own text keys, and any other code is
			// ignored.
			switch (packetRes.errorCode)
			{
				case 0:
					cobattleMissionListView.CloseCobattleSearchRoomWindow();

					this.roomId = packetRes.roomId;
					myIndex = packetRes.index;
					// A room type outside the two listed cases leaves roomType at its previous
					// value.
					switch (packetRes.roomType)
					{
						case CobattleJoinRoomPacketRes.RoomTypeEnum.publicType:
							roomType = RoomType.PublicRoom;
							break;
						case CobattleJoinRoomPacketRes.RoomTypeEnum.privateType:
							roomType = RoomType.PrivateRoom;
							break;
					}
					// The mission data is looked up from the reply's mission id, because this
					// request names no mission.
					cobattleMissionData = TeldatiaModuleManager.dataModule.cobattleService.GetCobattleMissionData(packetRes.cobattleMissionId);
					var createdMember = CreateMyCobattleMemberData(packetRes.index);

					// The member list comes only from the reply. The call just above still resets
					// cobattleService.teamIds to the chosen partner.
					members = new List<CobattleMember>();
					members.AddRange(packetRes.members);

					ChangeToCobattleBattleAdjustView(this.roomId, (RoomType)packetRes.roomType, cobattleMissionData, packetRes.index, members);
				break;
				case -140201: 
					string messageTitle = TeldatiaModuleManager.dataModule.GetGameText("COBATTLE_WINDOW_TITLE_SEARCH_RESULT");
					string messageDescription = TeldatiaModuleManager.dataModule.GetGameText("COBATTLE_WINDOW_MESSAGE_SEARCH_NOTHING_OF_TEAM");
					NewMessageWindow.Basic(messageTitle, messageDescription);
					break;
				case -140202:
					string messageTitle2 = TeldatiaModuleManager.dataModule.GetGameText("COBATTLE_WINDOW_TITLE_FULL_OF_MEMBER");
					string messageDescription2 = TeldatiaModuleManager.dataModule.GetGameText("COBATTLE_WINDOW_MESSAGE_FULL_OF_MEMBER");
					NewMessageWindow.Basic(messageTitle2, messageDescription2);
					break;
				case -140303:
					string messageTitle3 = TeldatiaModuleManager.dataModule.GetGameText("COBATTLE_WINDOW_TITLE_ROOM_CLOSED");
					string messageDescription3 = TeldatiaModuleManager.dataModule.GetGameText("COBATTLE_WINDOW_MESSAGE_ROOM_CLOSED");
					NewMessageWindow.Basic(messageTitle3, messageDescription3);
					break;
				case -140301: 
					string messageTitle4 = TeldatiaModuleManager.dataModule.GetGameText("COBATTLE_WINDOW_TITLE_SEARCH_RESULT");
					string messageDescription4 = TeldatiaModuleManager.dataModule.GetGameText("COBATTLE_WINDOW_MESSAGE_NONEXISTENT_TEAM");
					NewMessageWindow.Basic(messageTitle4, messageDescription4);
					break;
			}
		};

		CobattleJoinRoomPacket packet = new CobattleJoinRoomPacket();
		packet.joinRoomId = roomId;
		packet.cobattleMissionId = -1;
		packet.UsePartnerId = (int)dataModule.partnerService.GetHighestBattlePowerPartner().id;
		SendPacketToServer(packet, searchRoom);
	}
	
	/// <summary>
	/// Quick join sends -1 for both room id and mission id. Its success path matches the search
	/// path, except that no search window is closed.
	/// </summary>
	public void SendQuickJoinPacket()
    {
		Action<CobattleJoinRoomPacketRes> joinRoom = (packetRes) =>
		{
			switch (packetRes.errorCode)
			{
				case 0: 
					roomId = packetRes.roomId;
					myIndex = packetRes.index;
					switch (packetRes.roomType)
					{
						case CobattleJoinRoomPacketRes.RoomTypeEnum.publicType:
							roomType = RoomType.PublicRoom;
							break;
						case CobattleJoinRoomPacketRes.RoomTypeEnum.privateType:
							roomType = RoomType.PrivateRoom;
							break;
					}
					cobattleMissionData = TeldatiaModuleManager.dataModule.cobattleService.GetCobattleMissionData(packetRes.cobattleMissionId);
					var createMember = CreateMyCobattleMemberData(packetRes.index);

					members = new List<CobattleMember>();
					members.AddRange(packetRes.members);

					ChangeToCobattleBattleAdjustView(packetRes.roomId, (RoomType)packetRes.roomType, cobattleMissionData, packetRes.index, members);
				break;
				case -140201: 
					string messageTitle = TeldatiaModuleManager.dataModule.GetGameText("COBATTLE_WINDOW_TITLE_NOTHING_OF_ROOM");
					string messageDescription = TeldatiaModuleManager.dataModule.GetGameText("COBATTLE_WINDOW_MESSAGE_NOTHING_OF_ROOM");
					NewMessageWindow.Basic(messageTitle, messageDescription);
					break;
				case -140303: 
					string messageTitle2 = TeldatiaModuleManager.dataModule.GetGameText("COBATTLE_WINDOW_TITLE_ROOM_CLOSED");
					string messageDescription2 = TeldatiaModuleManager.dataModule.GetGameText("COBATTLE_WINDOW_MESSAGE_ROOM_CLOSED");
					NewMessageWindow.Basic(messageTitle2, messageDescription2);
					break;
			}
		};

		CobattleJoinRoomPacket packet = new CobattleJoinRoomPacket();
		packet.cobattleMissionId = -1;
		packet.joinRoomId = -1;
		packet.UsePartnerId = (int)dataModule.partnerService.GetHighestBattlePowerPartner().id;
		SendPacketToServer(packet, joinRoom);
	}

	/// <summary>
	/// Joins by mission id with the room id at -1. It keeps the caller's mission data instead of
	/// looking it up from the reply.
	/// </summary>
	public void SendJoinRoomPacket(CobattleMissionData cobattleMissionData)
    {
		Action<CobattleJoinRoomPacketRes> joinRoom = (packetRes) =>
		{
			switch (packetRes.errorCode)
			{
				case 0: 
					roomId = packetRes.roomId;
					myIndex = packetRes.index;
					switch (packetRes.roomType)
					{
						case CobattleJoinRoomPacketRes.RoomTypeEnum.publicType:
							roomType = RoomType.PublicRoom;
							break;
						case CobattleJoinRoomPacketRes.RoomTypeEnum.privateType:
							roomType = RoomType.PrivateRoom;
							break;
					}
					this.cobattleMissionData = cobattleMissionData;
					var createMember = CreateMyCobattleMemberData(packetRes.index);

					members = new List<CobattleMember>();
					members.AddRange(packetRes.members);
					// Sorts the reply's members by slot ascending; for example, slots 2, 0, 1
					// become 0, 1, 2.
					members = members.OrderBy(x => x.index).ToList();

					ChangeToCobattleBattleAdjustView(roomId, roomType, cobattleMissionData, myIndex, members);
				break;
				case -140201: 
					string messageTitle = TeldatiaModuleManager.dataModule.GetGameText("COBATTLE_WINDOW_TITLE_NOTHING_OF_ROOM");
					string messageDescription = TeldatiaModuleManager.dataModule.GetGameText("COBATTLE_WINDOW_MESSAGE_NOTHING_OF_ROOM");
					NewMessageWindow.Basic(messageTitle, messageDescription);
					break;
				case -140303: 
					string messageTitle2 = TeldatiaModuleManager.dataModule.GetGameText("COBATTLE_WINDOW_TITLE_ROOM_CLOSED");
					string messageDescription2 = TeldatiaModuleManager.dataModule.GetGameText("COBATTLE_WINDOW_MESSAGE_ROOM_CLOSED");
					NewMessageWindow.Basic(messageTitle2, messageDescription2);
					break;
			}
		};

		CobattleJoinRoomPacket packet = new CobattleJoinRoomPacket();
		packet.joinRoomId = -1;
		packet.cobattleMissionId = cobattleMissionData.id;
		packet.UsePartnerId = (int)dataModule.partnerService.GetHighestBattlePowerPartner().id;
		SendPacketToServer(packet, joinRoom);
	}

	/// <summary>
	/// endFunc runs only on a reply with errorCode 0; a failed exit runs nothing.
	/// </summary>
	public void SendExitTeam(Action endFunc)
    {
		Action<CobattleExitPacketRes> exitTeam = (packetRes) =>
		{
			if (packetRes.errorCode == 0)
			{
				endFunc();
			}
		};

		CobattleExitPacket packet = new CobattleExitPacket();
		packet.roomId = roomId;
		SendPacketToServer(packet, exitTeam);
	}
	
	/// <summary>
	/// The packet carries only the room id, so the new ready state is taken from the reply rather
	/// than chosen here. Only the local member's entry and view slot are updated.
	/// </summary>
	public void SendChangeReadyStatePacket()
    {
		Action<CobattleChangeReadyStatePacketRes> changeReadyState = (packetRes) =>
		{
			if (packetRes.errorCode == 0)
			{
				var myMember = members.FirstOrDefault(x => x.index == myIndex);
				if (myMember != null)
				{
					myMember.isReady = packetRes.isReady;
					cobattleBattleAdjustView.UpdateSpecificMemberReadyState(myIndex, myMember.isReady);
				}
			}
		};

		CobattleChangeReadyStatePacket packet = new CobattleChangeReadyStatePacket();
		packet.roomId = roomId;
		SendPacketToServer(packet, changeReadyState);
	}

	/// <summary>
	/// Returns early, with no request, when the local member already uses this partner. The lookup
	/// expects members to hold an entry for myIndex.
	/// </summary>
	public void SendChangePartnerPacket(long partnerId)
    {
		var member = members.FirstOrDefault(x => x.index == myIndex);
		if (member.partnerInfo.partnerDatas[0].id == partnerId)
		{
			return;
		}

		Action<CobattleChangePartnerPacketRes> changePartner = (packetRes) =>
		{
			if (packetRes.errorCode == 0)
			{
				// Overwrites the single entry that CreateMyCobattleMemberData left in teamIds.
				TeldatiaModuleManager.dataModule.cobattleService.teamIds[0] = partnerId;
				/** 編隊的資料已改變，需要重新抓取，再更新partner到model中 */
				var myMember = members.FirstOrDefault(x => x.index == myIndex);
				myMember.partnerInfo.partnerDatas[0] = TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerByID(partnerId);
				cobattleBattleAdjustView.UpdateSpecificMemberPartner(myIndex, partnerId);
			}
		};

		CobattleChangePartnerPacket packet = new CobattleChangePartnerPacket();
		packet.roomId = roomId;
		packet.partnerId = partnerId;
		SendPacketToServer(packet, changePartner);
	}
	
	/// <summary>
	/// Requests the opposite of the current type: public becomes private and private becomes
	/// public. The local roomType changes only after a successful reply.
	/// </summary>
	public void SendChangeRoomTypePacket()
    {
		CobattleChangeRoomTypePacket packet = new CobattleChangeRoomTypePacket();
		packet.roomId = roomId;
		var changedRoomType = CobattleChangeRoomTypePacket.RoomTypeEnum.privateType;
		switch (roomType)
		{
			case RoomType.PrivateRoom:
				changedRoomType = CobattleChangeRoomTypePacket.RoomTypeEnum.publicType;
				break;
			case RoomType.PublicRoom:
				changedRoomType = CobattleChangeRoomTypePacket.RoomTypeEnum.privateType;
				break;
		}
		packet.roomType = changedRoomType;

		Action<CobattleChangeRoomTypePacketRes> changeRoomType = (packetRes) =>
		{
			if (packetRes.errorCode == 0)
			{
				switch (changedRoomType)
				{
					case CobattleChangeRoomTypePacket.RoomTypeEnum.publicType:
						roomType = RoomType.PublicRoom;
						break;
					case CobattleChangeRoomTypePacket.RoomTypeEnum.privateType:
						roomType = RoomType.PrivateRoom;
						break;
				}
				cobattleBattleAdjustView.UpdateRoomTypeUI(roomType);
			}
		};

		SendPacketToServer(packet, changeRoomType);
	}

	/// <summary>
	/// The count starts at 1 for the slot-0 member and skips that slot, so only other ready members
	/// add to it. For example, slots 0, 1 and 2 with only 1 ready give 2, and the start goes ahead
	/// with [0, 1]; with none ready the count stays 1 and the not-enough message shows.
	/// </summary>
	public void SendBattlePacket()
    {
		int readyMemberCount = 1;
		for (int i = 0; i < members.Count; ++i)
		{
			if (members[i].index == 0) continue;
			if (members[i].isReady) readyMemberCount++;
		}

		if (readyMemberCount <= 1) 
		{
			var messageTitle = dataModule.GetGameText("COBATTLE_WINDOW_TITLE_MEMBER_NOT_ENOUGH");
			var messageDescription = dataModule.GetGameText("COBATTLE_WINDOW_MESSAGE_MEMBER_NOT_ENOUGH");
			NewMessageWindow.Basic(messageTitle, messageDescription);
			return;
		}

		// Slot 0 is always included, and other slots only when ready. The list is built before
		// sending, so ready changes that arrive before the reply are not reflected in it.
		List<CobattleMember> battleMembers = new List<CobattleMember>();
		for (int i = 0; i < members.Count; ++i)
		{
			if (members[i].index == 0)
			{
				battleMembers.Add(members[i]);
			}
			else if (members[i].isReady)
			{
				battleMembers.Add(members[i]);
			}
		}

		Action<CobattleStartPacketRes> battleStart = (packetRes) =>
		{
			if (packetRes.errorCode == 0)
			{
				ToCobattleBattleView(battleMembers);
			}
		};

		CobattleStartPacket packet = new CobattleStartPacket();
		packet.roomId = roomId;
		SendPacketToServer(packet, battleStart);
	}

	/// <summary>
	/// Stores the battle members and mission in cobattleService, then loads CoBattleView with a
	/// CoBattleInfo. That info carries the members, the mission, roomId as the party token, myIndex
	/// and the network module.
	/// </summary>
	private void ToCobattleBattleView(List<CobattleMember> battleMembers)
    {
		TeldatiaModuleManager.dataModule.cobattleService.battleMembers = battleMembers;
		TeldatiaModuleManager.dataModule.cobattleService.battleCobattleMissionData = cobattleMissionData;

		Assets.Scripts.CoBattle.Model.CoBattleInfo info = new Assets.Scripts.CoBattle.Model.CoBattleInfo();
		info.members = new List<Packet.CobattleMember>();
		info.members.AddRange(battleMembers);
		info.missionData = cobattleMissionData.mission;
		info.partyToken = roomId;
		info.myIndex = myIndex;
		info.networkModule = TeldatiaModuleManager.networkModule;

		ViewManager.LoadView("CoBattleView", param: info);
	}

	/// <summary>
	/// Handlers are registered per packet type, for every broadcast of the room (-1);
	/// RemoveBroadcastPacketListener removes them by type, so each type has one handler here.
	/// </summary>
	public void SetBroadcastPacketListener()
    {
		INetworkModule networkModule = TeldatiaModuleManager.networkModule;
		networkModule.AddPacketHandler<CobattleChangePartnerPacketBc>(OnReceiveChangePartnerPacketBc, -1);
		networkModule.AddPacketHandler<CobattleChangeReadyStatePacketBc>(OnReceiveChangeReadyStatePacketBc, -1);
		networkModule.AddPacketHandler<CobattleChangeRoomTypePacketBc>(OnReceiveChangeRoomTypePacketBc, -1);
		networkModule.AddPacketHandler<CobattlePlayerJoinPacketBc>(OnReceivePlayerJoinPacketBc, -1);
		networkModule.AddPacketHandler<CobattleExitPacketBc>(OnReceiveExitPacketBc, -1);
		networkModule.AddPacketHandler<CobattleStartPacketBc>(OnReceiveStartPacketBc, -1);
	}

	/// <summary>
	/// Removes all six broadcast types that SetBroadcastPacketListener registers, so none of these
	/// handlers touch members or the adjust view afterwards.
	/// </summary>
	public void RemoveBroadcastPacketListener()
	{
		INetworkModule networkModule = TeldatiaModuleManager.networkModule;
		networkModule.RemovePacketHandler<CobattleChangePartnerPacketBc>();
		networkModule.RemovePacketHandler<CobattleChangeReadyStatePacketBc>();
		networkModule.RemovePacketHandler<CobattleChangeRoomTypePacketBc>();
		networkModule.RemovePacketHandler<CobattlePlayerJoinPacketBc>();
		networkModule.RemovePacketHandler<CobattleExitPacketBc>();
		networkModule.RemovePacketHandler<CobattleStartPacketBc>();
	}

	/// <summary>
	/// Replaces the whole partnerInfo of the matching slot. The view receives the detail id of that
	/// slot's first partner.
	/// </summary>
	private void OnReceiveChangePartnerPacketBc(CobattleChangePartnerPacketBc packetBc)
	{
		var unit = members.FirstOrDefault(x => x.index == packetBc.index);
		unit.partnerInfo = packetBc.partnerInfo;

		cobattleBattleAdjustView.UpdateSpecificMemberPartner(packetBc.index, packetBc.partnerInfo.partnerDatas[0].detail.id);
	}

	/// <summary>
	/// Applies to any slot, including the local one, and so overlaps the local ready reply.
	/// </summary>
	private void OnReceiveChangeReadyStatePacketBc(CobattleChangeReadyStatePacketBc packetBc)
	{
		var unit = members.FirstOrDefault(x => x.index == packetBc.index);
		unit.isReady = packetBc.isReady;

		cobattleBattleAdjustView.UpdateSpecificMemberReadyState(packetBc.index, packetBc.isReady);
	}

	/// <summary>
	/// Keeps every member's roomType in step when the type changes; a type outside the two cases
	/// leaves it unchanged.
	/// </summary>
	private void OnReceiveChangeRoomTypePacketBc(CobattleChangeRoomTypePacketBc packetBc)
	{
		switch (packetBc.roomType)
		{
			case CobattleChangeRoomTypePacketBc.RoomTypeEnum.publicType:
				roomType = RoomType.PublicRoom;
				break;
			case CobattleChangeRoomTypePacketBc.RoomTypeEnum.privateType:
				roomType = RoomType.PrivateRoom;
				break;
		}

		cobattleBattleAdjustView.UpdateRoomTypeUI(roomType);
	}

	private void OnReceivePlayerJoinPacketBc(CobattlePlayerJoinPacketBc packetBc)
	{
		// A join carrying the local slot is ignored. Any other join is appended without checking
		// for an existing entry with the same index.
		if (packetBc.newMember.index == myIndex) return;
				
		members.Add(packetBc.newMember);
		cobattleBattleAdjustView.PlayerJoin(packetBc.newMember);
	}

	private void OnReceiveExitPacketBc(CobattleExitPacketBc packetBc)
    {
		// The local slot's own exit is ignored. Otherwise the first member with that slot is
		// removed, and Remove with null simply returns false when no member matches.
		if (packetBc.index == myIndex) return;

		members.Remove(members.FirstOrDefault(x => x.index == packetBc.index));
		cobattleBattleAdjustView.PlayerExit((packetBc.index));
	}

	private void OnReceiveStartPacketBc(CobattleStartPacketBc packetBc)
	{
		if (packetBc.errorCode == 0)
		{
			// The slot-0 player returns here, because its own start reply already opens the battle
			// view through SendBattlePacket.
			if (myIndex == 0) return;

			// Uses the same rule as SendBattlePacket: slot 0 plus every ready member.
			List<CobattleMember> battleMembers = members.Where(x => { bool b = true; return x.index == 0 || x.isReady == b;} ).ToList();
			// A player left out of the battle sees a message, and its callback returns the page to
			// the mission list.
			if (battleMembers.FirstOrDefault(x => x.index == myIndex) == null)
			{
				string messageTitle = dataModule.GetGameText("COBATTLE_WINDOW_TITLE_IS_BATTLING");
				string messageDescription = dataModule.GetGameText("COBATTLE_WINDOW_MESSAGE_IS_BATTLING");

				NewMessageWindow.Basic(messageTitle, messageDescription, false, delegate () {
					ChangeToCobattleMissionListView();
				});
			}
			else
			{
				ToCobattleBattleView(battleMembers);
			}
		}
	}
}

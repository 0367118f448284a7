/*
 * Shows another player's profile, defense team and a 3D model of their leader partner, with
 * buttons to blacklist, chat or send a friend invite. The one live instance is kept in inst;
 * OpenByResources reuses it or loads the view. OpenByScene then requests the player's team info
 * from the server, and Show fills the window from the reply. Show starts CreateLeaderModel, which
 * loads the partner prefab under partnerModelCamera and then attaches treasure and wing models at
 * named child anchors. Update re-evaluates the buttons every frame, and OnCloseButtonClickedToDo
 * tears everything down and runs the optional close callback.
 */
using Packet;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FriendInfoWindow : FrontView
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy; the static OpenByResources and Close go through it.
	/// </summary>
	private static FriendInfoWindow inst;

	[SerializeField]
	private UILabel friendName;

	[SerializeField]
	private UILabel friendRank;

	[SerializeField]
	private UILabel inviteCode;

	[SerializeField]
	private FriendSingleIcon friendPartner;

	[SerializeField]
	private FriendSingleIcon[] defenseTeam;

	[SerializeField]
	private UILabel teamPower;

	[SerializeField]
	private UIButton closeButton;

	[SerializeField]
	private UIButton blackListButton;

	[SerializeField]
	private UIButton addFriendButton;

	[SerializeField]
	private UIButton chatButton;

	public Camera partnerModelCamera;

	private GameObject partnerModel;

	private GameObject treasureModel;

	private GameObject wingModel;

	/// <summary>
	/// Player shown now; it is null before the server reply and after closing, and the button
	/// handlers assume it is set.
	/// </summary>
	private Friend thisFriend;

	/// <summary>
	/// Asset ids of the attached treasure and wing; a model is reloaded only when its id changes,
	/// and closing resets both to empty so the next open loads again.
	/// </summary>
	private string currentTreasureAssetID = string.Empty;

	private string currentWingAssetID = string.Empty;

	private List<ChatMember> blackList;

	private bool inBlackList;

	/// <summary>
	/// Caller's callback, replaced on each open and run on close before OnClose.
	/// </summary>
	private System.Action closeFunc;

	private void Awake()
	{
		inst = this;
	}

	private void Start()
	{
		EventDelegate.Set(closeButton.onClick, OnCloseButtonClickedToDo);
		EventDelegate.Set(blackListButton.onClick, OnBlackListButtonClickedToDo);
		EventDelegate.Set(addFriendButton.onClick, OnAddFriendButtonClickedToDo);
		EventDelegate.Set(chatButton.onClick, OnChatButtonClickedToDo);
	}

	public static void OpenByResources(int playerID, System.Action closeFunc = null)
	{
		if (inst == null)
		{
			// With no live window, GetFrontView supplies one and the request runs inside its
			// callback.
			GetFrontView(delegate(FriendInfoWindow win_)
			{
				win_.OpenByScene(playerID, closeFunc);
			});
		}
		else
		{
			inst.OpenByScene(playerID, closeFunc);
		}
	}

	public static void Close()
	{
		if (inst != null)
		{
			inst.OnCloseButtonClickedToDo();
		}
	}

	private void Update()
	{
		if (thisFriend != null)
		{
			// Viewing oneself disables all three action buttons and skips the blacklist lookup.
			if (thisFriend.id == TeldatiaModuleManager.dataModule.playerService.playerId)
			{
				blackListButton.isEnabled = false;
				chatButton.isEnabled = false;
				addFriendButton.isEnabled = false;
				return;
			}
			// Recomputed every frame, so a blacklist sync that completes later updates the buttons
			// without calling back into this window.
			inBlackList = ((TeldatiaModuleManager.chatroomModule.chatBlacklist.FirstOrDefault((ChatMember x) => x.playerId == thisFriend.id) != null) ? true : false);
		}
		// With thisFriend null, inBlackList keeps its last value and add-friend stays disabled.
		blackListButton.isEnabled = !inBlackList;
		chatButton.isEnabled = !inBlackList;
		// Add-friend is offered only when the status is neither Friend nor Inviting;
		// ReceiveInviteFriendPacketRes sets Inviting, which turns it off.
		bool canAddFriend = thisFriend != null && thisFriend.status != (int)FriendStatusEnum.Friend && thisFriend.status != (int)FriendStatusEnum.Inviting;
		addFriendButton.isEnabled = canAddFriend;
	}

	private void OpenByScene(int playerID, System.Action closeFunc = null)
	{
		// Open runs before the request, so the window shows empty under the loading overlay until
		// Show fills it.
		this.closeFunc = closeFunc;
		Open();
		LoadingAnimation.Open(LoadingAnimationType.NoMask);
		GetPlayerTeamInfoPacket sendPacket = new GetPlayerTeamInfoPacket
		{
			playerId = playerID
		};
		View.SendPacketToServer(sendPacket, delegate(GetPlayerTeamInfoPacketRes resPacket)
		{
			Show(resPacket);
		});
	}

	private void Show(GetPlayerTeamInfoPacketRes resFriendInfo)
	{
		thisFriend = resFriendInfo.playerInfo;
		friendName.text = resFriendInfo.playerInfo.name;
		friendRank.text = resFriendInfo.playerInfo.playerLv.ToString();
		inviteCode.text = resFriendInfo.playerInfo.inviteCode;
		// A partnerId of -1 means no leader partner: the model camera is hidden and the partner
		// icon cleared.
		if (resFriendInfo.playerInfo.partnerId != -1)
		{
			Partner partner = new Partner
			{
				id = resFriendInfo.playerInfo.partnerId,
				lv = resFriendInfo.playerInfo.partnerLv,
				starRank = resFriendInfo.playerInfo.partnerStarRank
			};
			friendPartner.SetIcon(partner);
			partnerModelCamera.gameObject.SetActive(true);
			// The model is built only once per open; a later Show while it exists keeps the old
			// model, which OnCloseButtonClickedToDo destroys.
			if (partnerModel == null)
			{
				StopCoroutine(CreateLeaderModel(null, null, null));
				StartCoroutine(CreateLeaderModel(partner, resFriendInfo.leaderTreasure, resFriendInfo.leaderHolyTreasure));
			}
		}
		else
		{
			partnerModelCamera.gameObject.SetActive(false);
			friendPartner.CleanData();
		}
		// Fills slots by index, so playerTeam must not hold more entries than defenseTeam; slots
		// past its count keep what they held until close clears them.
		for (int i = 0; i < resFriendInfo.playerTeam.Count; i++)
		{
			defenseTeam[i].SetIcon(resFriendInfo.playerTeam[i]);
		}
		teamPower.text = resFriendInfo.partnerPower.ToString();
		float screenWidth = Screen.width;
		float screenHeight = Screen.height;
		// Scales the camera to the screen aspect; e.g. 1920 by 1080 gives 1.778 / 1.775 * 2, about
		// 2.003, and an aspect of exactly 1.775 gives 2.
		partnerModelCamera.orthographicSize = screenWidth / screenHeight / 1.775f * 2f;
		LoadingAnimation.Close();
	}

	private IEnumerator CreateLeaderModel(Partner leaderPartner, Treasure showTreasure, HolyTreasure showHolyTreasure)
	{
		// leaderPartner must be non-null; Show passes the partner it just built.
		PartnerData partnerData = TeldatiaModuleManager.dataModule.partnerService.GetPartnerDataByID(leaderPartner.id);
		yield return StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset(partnerData.model, delegate(GameObject prefab)
		{
			if (!(prefab == null))
			{
				partnerModel = CreateUtils.CreateByPrefab(prefab, partnerModelCamera.transform);
				// Places the model in front of the camera, turned 180 degrees about Y.
				partnerModel.transform.localPosition = new Vector3(0f, -1.4f, 10f);
				partnerModel.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
				// Treasure and wing are attached only after the partner model exists, since both
				// look up their anchors inside it.
				CreateTreasure(showTreasure, partnerData);
				CreateHolyTreasure(showHolyTreasure, partnerData);
			}
		}));
	}

	private void CreateTreasure(Treasure leaderHolyTreasure_, PartnerData partnerData_)
	{
		string treasureAssetId = string.Empty;
		// Without this anchor the id stays empty, so no new treasure is attached.
		GameObject treasureRoot = partnerModel.FindInChildrenTrue("Treasure");
		if (treasureRoot == null)
		{
			TeldatiaDebug.Log("沒有treasureRoot");
		}
		else if (leaderHolyTreasure_ != null)
		{
			TreasureData treasureData = TeldatiaModuleManager.dataModule.treasureService.GetTreasureData(leaderHolyTreasure_.treasureId);
			// The equipped treasure's own asset is used only when it is exclusive to this partner;
			// otherwise the partner's base treasure is shown.
			if (treasureData.exclusivePartner != null && treasureData.exclusivePartner.id == partnerData_.id)
			{
				treasureAssetId = treasureData.assetId;
			}
			else
			{
				treasureAssetId = partnerData_.paraclete.baseTreasure;
			}
		}
		else
		{
			treasureAssetId = partnerData_.paraclete.baseTreasure;
		}
		// With the same id as the current one, the existing model is kept and no load starts.
		if (!(treasureAssetId == currentTreasureAssetID))
		{
			if (treasureModel != null)
			{
				UnityEngine.Object.DestroyImmediate(treasureModel.gameObject);
				treasureModel = null;
			}
			currentTreasureAssetID = treasureAssetId;
			StopCoroutine(LoadTreasureModel(treasureRoot));
			StartCoroutine(LoadTreasureModel(treasureRoot));
		}
	}

	private IEnumerator LoadTreasureModel(GameObject parent_)
	{
		if (parent_ == null)
		{
			yield break;
		}
		// Uses currentTreasureAssetID as set before the coroutine started; the callback drops the
		// prefab if the anchor was destroyed meanwhile, as a destroyed Unity object compares equal
		// to null.
		yield return StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset(currentTreasureAssetID, delegate(GameObject weapon)
		{
			if (!(weapon == null) && parent_ != null)
			{
				treasureModel = CreateUtils.CreateByPrefab(weapon, parent_.transform);
			}
		}));
	}

	private void CreateHolyTreasure(HolyTreasure leaderHolyTreasure_, PartnerData partnerData_)
	{
		GameObject wingRoot_ = partnerModel.FindInChildrenTrue("WingRoot");
		// A missing wing anchor returns early and leaves any existing wing in place.
		if (wingRoot_ == null)
		{
			TeldatiaDebug.Log("沒有wingRoot");
			return;
		}
		// No holy treasure, or no data for its id, removes the wing and clears the stored id.
		if (leaderHolyTreasure_ == null)
		{
			if (wingModel != null)
			{
				UnityEngine.Object.DestroyImmediate(wingModel.gameObject);
				wingModel = null;
			}
			currentWingAssetID = string.Empty;
			return;
		}
		HallowsData holyTreasureData = TeldatiaModuleManager.dataModule.holyTreasureService.GetHolyTreasureData(leaderHolyTreasure_.holyTreasureId);
		if (holyTreasureData == null)
		{
			if (wingModel != null)
			{
				UnityEngine.Object.DestroyImmediate(wingModel.gameObject);
				wingModel = null;
			}
			currentWingAssetID = string.Empty;
			return;
		}
		string assetId = holyTreasureData.assetId;
		if (!(assetId == currentWingAssetID))
		{
			currentWingAssetID = assetId;
			if (wingModel != null)
			{
				UnityEngine.Object.DestroyImmediate(wingModel.gameObject);
				wingModel = null;
			}
			// An empty asset id just removes the old wing.
			if (!string.IsNullOrEmpty(assetId))
			{
				// The load runs on ViewManager.Inst, so deactivating this window does not stop it.
				ViewManager.Inst.StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset(currentWingAssetID, delegate(GameObject wing)
				{
					if (!(wing == null) && wingRoot_ != null)
					{
						wingModel = CreateUtils.CreateByPrefab(wing, wingRoot_.transform);
					}
				}));
			}
		}
	}

	private void OnCloseButtonClickedToDo()
	{
		thisFriend = null;
		friendName.text = string.Empty;
		friendRank.text = string.Empty;
		inviteCode.text = string.Empty;
		friendPartner.CleanData();
		for (int i = 0; i < defenseTeam.Length; i++)
		{
			defenseTeam[i].CleanData();
		}
		teamPower.text = string.Empty;
		partnerModelCamera.gameObject.SetActive(false);
		if (partnerModel != null)
		{
			// Destroying the partner also removes the treasure and wing models, which were
			// parented under its children, so only their references are cleared below.
			UnityEngine.Object.DestroyImmediate(partnerModel.gameObject);
			partnerModel = null;
		}
		currentTreasureAssetID = string.Empty;
		currentWingAssetID = string.Empty;
		if (treasureModel != null)
		{
			treasureModel = null;
		}
		if (wingModel != null)
		{
			wingModel = null;
		}
		if (closeFunc != null)
		{
			closeFunc();
		}
		OnClose();
	}

	private void OnBlackListButtonClickedToDo()
	{
		ChatMember chatMember = new ChatMember();
		// Copies the shown player into a ChatMember stored as blackPlayer before the sync starts
		// with the same id.
		chatMember.playerId = thisFriend.id;
		chatMember.nickname = thisFriend.name;
		chatMember.inviteCode = thisFriend.inviteCode;
		chatMember.leaderPartnerId = thisFriend.partnerId;
		chatMember.lv = thisFriend.playerLv;
		TeldatiaModuleManager.chatroomModule.blackPlayer = chatMember;
		// Runs on ViewManager.Inst; Update picks up the result through chatBlacklist.
		ViewManager.Inst.StartCoroutine(TeldatiaModuleManager.chatroomModule.SyncChatAddBlacklist(thisFriend.id));
	}

	private void OnAddFriendButtonClickedToDo()
	{
		InviteFriendPacket sendPacket = new InviteFriendPacket
		{
			id = thisFriend.id
		};
		View.SendPacketToServer<InviteFriendPacketRes>(sendPacket, ReceiveInviteFriendPacketRes);
	}

	public void ReceiveInviteFriendPacketRes(InviteFriendPacketRes packetRes_)
	{
		// The reply can arrive after the window closed, leaving nothing to record.
		if (thisFriend == null)
		{
			TeldatiaDebug.Log("暫存送出邀請好友沒資料");
			return;
		}
		DataModule dataModule = TeldatiaModuleManager.dataModule;
		switch (packetRes_.errorCode)
		{
		case 0:
		{
			Friend friend = new Friend();
			friend.id = thisFriend.id;
			friend.inviteCode = thisFriend.inviteCode;
			friend.isSend = thisFriend.isSend;
			friend.lastLoginTime = thisFriend.lastLoginTime;
			friend.name = thisFriend.name;
			friend.partnerId = thisFriend.partnerId;
			friend.partnerLv = thisFriend.partnerLv;
			friend.playerLv = thisFriend.playerLv;
			// Marking the shown player Inviting makes Update disable add-friend; the copy added to
			// the inviting list carries the same status.
			thisFriend.status = (int)FriendStatusEnum.Inviting;
			friend.status = thisFriend.status;
			friend.bindingType = thisFriend.bindingType;
			dataModule.friendService.AddInvitingFriend(friend);
			FloatingMessage.OpenByResources(dataModule.GetGameText("FRIEND_SEND_INVITATION_CONTENT"));
			break;
		}
		case -1:
		{
			// Each negative code opens a message window with its own text key; unlisted codes show
			// nothing.
			MessageWindow.OpenByResources(MessageWindowTypeEnum.X, null, dataModule.GetGameText("FRIEND_UNKNOWN_ERROR"), null, string.Empty, null, false, string.Empty, " ");
			break;
		}
		case -2:
		{
			MessageWindow.OpenByResources(MessageWindowTypeEnum.X, null, dataModule.GetGameText("FRIEND_HAD_BEEN_FRIEND"), null, string.Empty, null, false, string.Empty, " ");
			break;
		}
		case -3:
		{
			MessageWindow.OpenByResources(MessageWindowTypeEnum.X, null, dataModule.GetGameText("FRIEND_LISTFULL_ME"), null, string.Empty, null, false, string.Empty, " ");
			break;
		}
		case -4:
		{
			MessageWindow.OpenByResources(MessageWindowTypeEnum.X, null, dataModule.GetGameText("FRIEND_LISTFULL_OTHER"), null, string.Empty, null, false, string.Empty, " ");
			break;
		}
		case -5:
		{
			MessageWindow.OpenByResources(MessageWindowTypeEnum.X, null, dataModule.GetGameText("FRIEND_INVITING"), null, string.Empty, null, false, string.Empty, " ");
			break;
		}
		case -6:
		{
			MessageWindow.OpenByResources(MessageWindowTypeEnum.X, null, dataModule.GetGameText("FRIEND_FULL_OF_INVITE_TIMES"), null, string.Empty, null, false, string.Empty, " ");
			break;
		}
		}
	}

	private void OnChatButtonClickedToDo()
	{
		// Stores the shown player as the private chat partner before switching to the homepage
		// chat view.
		TeldatiaModuleManager.chatroomModule.SetPrivateChatMember(new ChatMember
		{
			playerId = thisFriend.id,
			leaderPartnerId = thisFriend.partnerId,
			nickname = thisFriend.name,
			inviteCode = thisFriend.inviteCode,
			lv = thisFriend.playerLv
		});
		TeldatiaModuleManager.guiModule.ChangeViewToHomepageWithPrivateChat();
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		inst = null;
	}
}

/*
 * Shows a chat member's profile in a popup and offers friend and block actions. The opener sets
 * chatMember and then calls Init, which fills the icon, invite code, nickname and rank. Init also
 * shows the add-friend button only when the chatroom module allows an invite.
 * ChatroomUIControl.OnClick_BtnPrivateChat reads chatMember back from this component.
 */
using UnityEngine;
using Packet;

public class HeroInfoUIControl : MonoBehaviour
{
	/// <summary>
	/// Must be set before Init; the add-friend and block actions read it too.
	/// </summary>
	public ChatMember chatMember;

	[Tooltip("關閉使用者資訊")]
	public UIButton BtnClose;
	[Tooltip("玩家Icon")]
	public UITexture heroIcon;
	[Tooltip("邀請碼")]
	public UILabel inviteCode;
	[Tooltip("玩家名稱")]
	public UILabel nickname;
	[Tooltip("玩家LV")]
	public UILabel vipLv;

	[Tooltip("加好友")]
	public UIButton BtnAddFriend;
	[Tooltip("黑名單")]
	public UIButton BtnAddBlack;
	[Tooltip("私聊")]
	public UIButton BtnChat;
	[Tooltip("查看")]
	public UIButton BtnWatchInfo;

	void Start()
	{

	}

	void Update()
	{

	}

	public void Init()
	{
		PartnerData leaderPartner = TeldatiaModuleManager.dataModule.partnerService.GetPartnerDataByID(chatMember.leaderPartnerId);
		// The icon is left unchanged when no partner data matches the leader id.
		if (leaderPartner != null)
			GUIModule.SetTexture(heroIcon, leaderPartner.icon);
		inviteCode.text = chatMember.inviteCode;
		nickname.text = chatMember.nickname;
		vipLv.text = "Rank." + chatMember.lv;
        // The add-friend button appears only when the chatroom module allows inviting this player.
        BtnAddFriend.gameObject.SetActive(TeldatiaModuleManager.chatroomModule.CheckInviteFriend(chatMember.playerId));
	}

	public void OnClick_BtnCloseHeroInfo()
	{
		BtnClose.transform.parent.gameObject.SetActive(false);
	}

	public void OnClick_BtnAddFriend()
	{
		// Fills a Friend record from the chat member; the member's lv serves as both player level
		// and partner level.
		Friend player = new Friend();
		player.id = chatMember.playerId;
		player.name = chatMember.nickname;
		player.playerLv = chatMember.lv;
		player.lastLoginTime = 0;
		player.partnerId = chatMember.leaderPartnerId;
		player.partnerLv = chatMember.lv;
		player.inviteCode = chatMember.inviteCode;
		player.isSend = 1;
		player.status = 0;
		player.bindingType = 0;

		TeldatiaModuleManager.chatroomModule.SendInviteFriendPacket(player);
		// Hidden after sending, so this popup offers no second invite.
		BtnAddFriend.gameObject.SetActive(false);
	}

	public void OnClick_BtnAddBlack()
	{
		// Runs only after confirmation: records the player in the module, starts the blacklist
		// sync and closes the popup.
		System.Action blackCallback = delegate
		{
			TeldatiaModuleManager.chatroomModule.blackPlayer = chatMember;
			StartCoroutine(TeldatiaModuleManager.chatroomModule.SyncChatAddBlacklist(chatMember.playerId));
			BtnClose.transform.parent.gameObject.SetActive(false);
		};
		MessageWindow.OpenByResources(MessageWindowTypeEnum.Confirm_Cancel, null,
			TeldatiaModuleManager.dataModule.GetGameText("BLOCKING_PLAYER_DELETE_ALL_MESSAGE"), blackCallback, string.Empty, null, false);
	}

	public void OnClick_BtnWatchInfo()
	{
		MessageWindow.OpenByResources(MessageWindowTypeEnum.X, null,
				TeldatiaModuleManager.dataModule.GetGameText("CHATROOM_NO_METHOD"), null, string.Empty, null, false);
	}
}

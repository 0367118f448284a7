/*
 * List cell for a player found in chat: portrait, nickname, rank and online state. Its block
 * button shows only in blacklist cells, where it removes the player from the blacklist.
 */
using UnityEngine;

public class ChatSearchPlayersList_ListCell : MonoBehaviour {

	// data
	public Packet.ChatMember chatMember;

	[Tooltip("元件類別:程式自填")]
	public ChatroomUIControl.PlayerListType cellType;

	[Tooltip("玩家Icon")]
	public UITexture heroIcon;

	[Tooltip("玩家名稱")]
	public UILabel nickname;

	[Tooltip("玩家LV")]
	public UILabel vipLv;

	[Tooltip("是否上線")]
	public UILabel onLineStatus;

	[Tooltip("封鎖按鈕")]
	public UIButton BtnLock;

	void Start () {
	
	}
		
	/// <summary>
	/// Both chatMember and cellType must be set before Init.
	/// </summary>
	public void Init ()
	{
        var dataModule = TeldatiaModuleManager.dataModule;

		PartnerData partnerData = dataModule.partnerService.GetPartnerDataByID(chatMember.leaderPartnerId);
		if (partnerData != null)
			GUIModule.SetTexture(heroIcon, partnerData.icon);
		nickname.text = chatMember.nickname;
        vipLv.text = "Rank." + chatMember.lv.ToString();
		// Only an isOnline value of 1 counts as online; any other value shows the offline text.
		onLineStatus.text = chatMember.isOnline == 1 ? dataModule.GetGameText("Chat_Status_On") : dataModule.GetGameText("Chat_Status_Off");
		BtnLock.gameObject.SetActive(cellType == ChatroomUIControl.PlayerListType.Black);
	}
	
	public void OnClick_BtnRemoveBlack()
	{
		StartCoroutine(TeldatiaModuleManager.chatroomModule.SyncChatRemoveBlacklist(chatMember.playerId));
	}

	public void OnClick_OpenInfo()
    {
        FriendInfoWindow.OpenByResources(chatMember.playerId, null);
    }
}

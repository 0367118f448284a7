/*
 * Drives the chatroom window: switching between the private, league and global channels, the
 * settings and search tabs, and drawing message and player lists into NGUI grids. Start picks the
 * opening tab from the shared ChatroomModule, and forces global when the player has no league.
 * Update then polls flags the module sets and clears each one before acting on it. It redraws the
 * current channel only while a message tab is open. Grid redraws run as coroutines that first
 * empty the grid and wait until the destroyed children are gone, then fill it with cells reused or
 * instantiated from template objects.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Packet;

public class ChatroomUIControl : MonoBehaviour
{
	/// <summary>
	/// True while a message tab (private, league or global) is open; Update redraws chat messages
	/// only then, and the settings and search tabs set it false.
	/// </summary>
	private bool isNeedUpdateChatMessage;
	private ChatroomModule chatroomModule;
	/// <summary>
	/// Values are indices into chatroomButtons and, doubled, into buttonState, so the button array
	/// must follow this order.
	/// </summary>
	private enum ChatroomButtonType
	{
		BtnPrivate,
		BtnLeague,
		BtnGlobal,
		BtnSetting,
		BtnSearch
	}
	/// <summary>
	/// Tells a shared player-list cell whether it shows a search result or a blacklist entry.
	/// </summary>
	public enum PlayerListType
	{
		Search,
		Black
	}

	[Tooltip("關閉視窗")]
	public UIButton BtnClose;
	[Tooltip("聊天室View")]
	public GameObject chatroomView;
	[Tooltip("聊天室頁籤組")]
	public UIButton[] chatroomButtons;
	[Tooltip("私密頻道新訊息")]
	public GameObject PrivateChatNewTeg;
	[Tooltip("私密聊天目前對象")]
	public GameObject chatWithWho;
	[Tooltip("私密聊天目前對象Icon")]
	public UITexture chatWithHeroIcon;
	[Tooltip("私密聊天對象列表")]
	public GameObject chatWithFriendsList;
	[Tooltip("私密聊天對象列表")]
	public UIGrid chatWithFriendsListGrid;
	[Tooltip("私密聊天對象列表元素")]
	public GameObject FriendsIconCellOriginal;
	[Tooltip("大聲公不足警告窗")]
	public ChatroomNoTicketUIControl noTicket;

	[Tooltip("系統設定")]
	public GameObject soundSetting;
	[Tooltip("名單列表")]
	public GameObject playerList;
	[Tooltip("sound on")]
	public UIButton BtnSE_on;
	[Tooltip("sound off")]
	public UIButton BtnSE_off;
	[Tooltip("搜尋相關GameObject")]
	public GameObject searchWindow;
	[Tooltip("搜尋輸入框")]
	public UIInput searchPlayerInput;
	[Tooltip("搜尋後的玩家列表標題/與黑名單共用")]
	public GameObject titleText;
	[Tooltip("搜尋後的玩家列表/與黑名單共用")]
	public UIGrid searchPlayersListGrid;
	[Tooltip("搜尋後的玩家列表元素/與黑名單共用")]
	public GameObject searchPlayersCellOriginal;

	[Tooltip("聊天內容視窗")]
	public GameObject chatInfoWindow;
	[Tooltip("玩家檢視")]
	public GameObject playerInfoWindow;
	[Tooltip("符號表情視窗")]
	public GameObject faceInfoWindow;
	[Tooltip("其他人的內容")]
	public GameObject chatBeauMessageCellOriginal;
	[Tooltip("自己的內容")]
	public GameObject chatMyMessageCellOriginal;
	[Tooltip("聊天內容列表")]
	public UIGrid chatMessageGrid;
	[Tooltip("聊天輸入框")]
    public UIInput chatMessageInput;
	[Tooltip("收摺動畫")]
	[SerializeField]
	private Animator chatWindowAnimator;
	[Tooltip("聊天框關閉動畫時間")]
	[SerializeField]
	private float closeAnimationTime;
    [Tooltip("發話次數")]
    [SerializeField]
    private UILabel speakCount;
	[Tooltip("全螢幕遮罩")]
	public GameObject fullMask;
	public bool IsShow;
    /// <summary>
    /// Loudspeaker limit from the player's VIP data, shown as the right-hand number of speakCount.
    /// </summary>
    private int speakCountMax=0;
    /// <summary>
    /// Bag entry for the loudspeaker item, fetched once in Start and read again by Update for the
    /// global-channel counter.
    /// </summary>
    private Pack speakCountItem;


	/// <summary>
	/// Two sprites per tab: index i*2 is normal and i*2+1 is active; for BtnGlobal (2) that is
	/// entries 4 and 5.
	/// </summary>
	string[] buttonState = { 
		"BtnPrivateNormal",//0
		"BtnPrivateActive",//1
		"BtnGuildNormal",//2
		"BtnGuildActive",//3
		"BtnWorldNormal",//4
		"BtnWorldActive",//5
		"BtnSettingNormal",//6
		"BtnSettingActive",//7
		"BtnSearchNormal",//8
		"BtnSearchActive"//9
	};

	/// <summary>
	/// Largest number of messages kept per list; SetChatMessage trims the list it is given down to
	/// this.
	/// </summary>
	int chatMaxCount = 20;
	/// <summary>
	/// Counter of started message redraws; each SetChatMessage takes a ticket from it to detect
	/// that a newer redraw has begun.
	/// </summary>
	int chatMessageDraws;



	void Awake()
	{

	}

	void Start()
	{
		chatroomModule = TeldatiaModuleManager.chatroomModule;
		ChatChannelType chatChannelType = chatroomModule.chatChannelType;
		// Without a league (id 0) the league tab, index 1, is greyed out in every state and the
		// global channel opens instead of the stored channel.
		if (TeldatiaModuleManager.dataModule.leagueService.LeagueId == 0)
		{ 
			UIButton leagueButton = chatroomButtons[1];
			leagueButton.isEnabled = false;
			leagueButton.defaultColor = Color.gray;
			leagueButton.disabledColor = Color.gray;
			leagueButton.hover = Color.gray;
			leagueButton.pressed = Color.gray;
			chatChannelType = ChatChannelType.GLOBAL;
		}
		// Opening a tab through its click handler also sets the button sprites and draws that
		// channel's messages.
		switch (chatChannelType)
		{
		case ChatChannelType.LEAGUE:
			OnClick_BtnAssociation();
			break;
		case ChatChannelType.GLOBAL:
			OnClick_BtnGlobal();
			break;
		case ChatChannelType.PRIVATE:
			OnClick_BtnPrivate();
			break;
		}

		speakCountMax = TeldatiaModuleManager.dataModule.playerService.vipData.loudSpeakerTime;
        speakCountItem = TeldatiaModuleManager.dataModule.bagService.FindByItemId(Constants.ItemId.LP_ITEM_ID);
		// Assumes FindByItemId returned an entry; the label reads amount/max, e.g. 3/10.
		speakCount.text = speakCountItem.amount + "/" + speakCountMax;
		IsShow = true;
	}

	void Update()
	{
		// Each module flag is cleared before it is acted on, so one change triggers one response
		// even though Update runs every frame.
		if (chatroomModule.isPrivateChatMessageShowNewTeg)
		{
			chatroomModule.isPrivateChatMessageShowNewTeg = false;
			PrivateChatNewTeg.SetActive(true);
			// The notification sound follows the player's sound-effect setting.
			if (chatroomModule.isPlaySE)
				TeldatiaModuleManager.audioMoule.PlaySE("se_comm_traveler");
		}

		if (chatroomModule.isBlackListNeedUpdata)
		{
			chatroomModule.isBlackListNeedUpdata = false;
			StartCoroutine(SetBlackList());
		}

		if (chatroomModule.isShowNoTicketWindow)
		{
			chatroomModule.isShowNoTicketWindow = false;
			noTicket.Open();
		}

		// Message redraws are skipped while the settings or search tab is open.
		if (!isNeedUpdateChatMessage)
			return;
		switch (chatroomModule.chatChannelType)
		{
		case ChatChannelType.GLOBAL:
			if (chatroomModule.globalChatMessage.hasNewMessage)
			{
				chatroomModule.globalChatMessage.hasNewMessage = false;
				StartCoroutine(SetChatMessage(chatroomModule.globalChatMessage.chatMessages));
			}
			break;
		case ChatChannelType.LEAGUE:
			if (chatroomModule.associationChatMessage.hasNewMessage)
			{
				chatroomModule.associationChatMessage.hasNewMessage = false;
				StartCoroutine(SetChatMessage(chatroomModule.associationChatMessage.chatMessages));
			}
			break;
		case ChatChannelType.PRIVATE:
			// A private change rebuilds the partner list as well as the messages; with no current
			// partner the header is hidden and the grid emptied.
			if (chatroomModule.isPrivateChatMessageNeedUpdata)
			{
				chatroomModule.isPrivateChatMessageNeedUpdata = false;
				SetPrivateChatWithFriendsList();
				if (chatroomModule.privateChatPlayer == null)
				{
					chatWithWho.SetActive(false);
					StartCoroutine(DestroyUIGrid(chatMessageGrid));
				}
				else
				{
					// A positive speakTime is saved under the module's key prefix followed by the
					// partner's player id.
					if (chatroomModule.privateChatPlayer.speakTime > 0)
						TeldatiaModuleManager.playerPrefsModule.SetLong(chatroomModule.playerPrefs_key + chatroomModule.privateChatPlayer.chatMember.playerId, chatroomModule.privateChatPlayer.speakTime, true);
					StartCoroutine(SetChatMessage(GetPrivateChatWithWho(chatroomModule.privateChatPlayer.chatMember)));
				}
			}
			break;
		}

		// The loudspeaker counter is visible only on the global channel and is refreshed only when
		// the stored bag entry has a positive id.
		if (chatroomModule.chatChannelType == ChatChannelType.GLOBAL)
        {
			speakCount.gameObject.SetActive(true);
            if (speakCountItem.id > 0)
            {
                speakCount.text = speakCountItem.amount + "/" + speakCountMax;
            }
        }
		else
        {
            speakCount.gameObject.SetActive(false);
        }
	}

	/// <summary>
	/// Resets every tab button to its normal sprite and hides all tab-specific panels, so each tab
	/// handler starts from the same state before turning on its own parts.
	/// </summary>
	void SetNormal()
	{
		SetChatroomButtonsStateNormal();
		chatWithWho.SetActive(false);
		chatWithFriendsList.SetActive(false);
		soundSetting.SetActive(false);
		playerList.SetActive(false);
		searchWindow.SetActive(false);
		chatInfoWindow.SetActive(false);
		playerInfoWindow.SetActive(false);
		faceInfoWindow.SetActive(false);
	}

	/// <summary>
	/// Needs at most five buttons, since buttonState holds five sprite pairs.
	/// </summary>
	void SetChatroomButtonsStateNormal()
	{
		for (int i = 0; i < chatroomButtons.Length; i++)
		{
			UIButton btn = chatroomButtons[i].GetComponent<UIButton>();
			btn.normalSprite = buttonState[i * 2];
			btn.hoverSprite = buttonState[i * 2];
			btn.pressedSprite = buttonState[i * 2];
			btn.disabledSprite = buttonState[i * 2];
		}
	}

	/// <summary>
	/// Uses one sprite for all four states, so the button looks the same whether hovered, pressed
	/// or disabled.
	/// </summary>
	void SetChatroomButtonPressed(UIButton button, string buttonSprite_Pressed)
	{
		button.normalSprite = buttonSprite_Pressed;
		button.hoverSprite = buttonSprite_Pressed;
		button.pressedSprite = buttonSprite_Pressed;
		button.disabledSprite = buttonSprite_Pressed;
	}

	/// <summary>
	/// 在私聊時，設定聊過天的玩家列表 
	/// </summary>
	void SetPrivateChatWithFriendsList()
	{
		List<ChatMemberListStructure> playersInfo = chatroomModule.privateChatMessagePlayers;
		// With no partners the list is hidden but still rebuilt, which removes any leftover cells.
		chatWithFriendsList.SetActive(playersInfo.Count > 0);
		List<Transform> cells = chatWithFriendsListGrid.GetChildList();

		// Cells are reused by position and extra ones are instantiated; with 3 partners and 5
		// existing cells, cells 0 to 2 are refilled and 3 and 4 are destroyed.
		for (int i = 0; i < playersInfo.Count; i++)
		{
			ChatMessageHereIcon_ListCell cellUI = null;
			if (i < cells.Count)
			{
				cellUI = cells[i].GetComponent<ChatMessageHereIcon_ListCell>();
			}
			else
			{
				cellUI = Object.Instantiate(FriendsIconCellOriginal).GetComponent<ChatMessageHereIcon_ListCell>();
                cellUI.transform.parent = chatWithFriendsListGrid.transform;
                cellUI.transform.localScale = Vector3.one;
			}
			cellUI.gameObject.SetActive(true);
			cellUI.chatMemberStructure = playersInfo[i];
			cellUI.Init();
			// Only turns the new-message badge on; the tab and partner click handlers turn it off.
			if (playersInfo[i].hasNewMessage) PrivateChatNewTeg.SetActive(true);
		}
		for (int i = playersInfo.Count; i < cells.Count; i++)
		{
			chatWithFriendsListGrid.RemoveChild(cells[i]);
			Destroy(cells[i].gameObject);
		}
		chatWithFriendsListGrid.Reposition();
        // The grid's parent must carry a UIScrollView; resetting it shows the list from its start.
        chatWithFriendsListGrid.transform.parent.GetComponent<UIScrollView>().ResetPosition();
	}

	/// <summary>
	/// Returns the module's own stored list for that player, or a new empty list when there is
	/// none, so SetChatMessage trims the stored history itself.
	/// </summary>
	List<ChatMessage> GetPrivateChatWithWho(ChatMember iChatMember)
	{
		return (chatroomModule.privateChatMessageCollect.ContainsKey(iChatMember.playerId)) ? chatroomModule.privateChatMessageCollect[iChatMember.playerId].chatMessages : new List<ChatMessage>();
	}

	/// <summary>
	/// Requires privateChatPlayer to be set; shows the partner's leader icon and draws the
	/// conversation.
	/// </summary>
	void SetPrivateIconAndChatMessages()
	{
		chatWithWho.SetActive(true);
		PartnerData leaderPartner = TeldatiaModuleManager.dataModule.partnerService.GetPartnerDataByID(chatroomModule.privateChatPlayer.chatMember.leaderPartnerId);
		GUIModule.SetTexture(chatWithHeroIcon, leaderPartner.icon);
		StartCoroutine(SetChatMessage(GetPrivateChatWithWho(chatroomModule.privateChatPlayer.chatMember)));
	}

	/// <summary>
	/// Trims the given list in place, removing entries from the front until at most chatMaxCount
	/// remain: with 23 messages the first 3 are dropped. The copy is then reversed, so the list's
	/// last message becomes the first cell.
	/// </summary>
	IEnumerator SetChatMessage(List<ChatMessage> iChatMessages)
	{
		while (iChatMessages.Count > chatMaxCount) iChatMessages.Remove(iChatMessages[0]);

		List<ChatMessage> chatMessages = new List<ChatMessage>(iChatMessages);
		chatMessages.Reverse();
		// The ticket is taken before the wait, so comparing it afterwards shows whether another
		// redraw started in between.
		int draw = ++chatMessageDraws;
		yield return StartCoroutine(DestroyUIGrid(chatMessageGrid));
		// A later redraw, started while this one waited, shows the newer list.
		if (draw != chatMessageDraws) yield break;
		// After the clear the grid has no children, so in practice every message gets a new cell.
		List<Transform> children = chatMessageGrid.GetChildList();

		for (int i = 0; i < chatMessages.Count; i++)
		{
			ChatMessage_ListCell cellui = null;
			if (i < children.Count)
				cellui = children[i].GetComponent<ChatMessage_ListCell>();
			else
			{
				// The template depends on whether the speaker is the local player, giving one's
				// own and others' messages different layouts.
				if (chatMessages[i].speaker.playerId == TeldatiaModuleManager.dataModule.playerService.playerId)
					cellui = Object.Instantiate(chatMyMessageCellOriginal).GetComponent<ChatMessage_ListCell>();
				else
					cellui = Object.Instantiate(chatBeauMessageCellOriginal).GetComponent<ChatMessage_ListCell>();
				
                cellui.transform.parent = chatMessageGrid.transform;
                cellui.transform.localScale = Vector3.one;
			}
			cellui.gameObject.SetActive(true);
			cellui.chatMember = chatMessages[i].speaker;
			cellui.Init();
			cellui.message.text = chatMessages[i].message;
		}
		chatMessageGrid.Reposition();
        chatMessageGrid.transform.parent.GetComponent<UIScrollView>().ResetPosition();
	}

	/// <summary>
	/// Destroy takes effect only at the end of the frame, so after detaching every child this
	/// yields frame by frame until the grid reports none; callers yield on it before adding cells.
	/// </summary>
	IEnumerator DestroyUIGrid(UIGrid iUiGrid)
	{
		List<Transform> children = iUiGrid.GetChildList();
		for (int i = 0; i < children.Count; i++)
		{
			iUiGrid.RemoveChild(children[i]);
			Destroy(children[i].gameObject);
		}
		while (iUiGrid.GetChildList().Count > 0)
		{
			yield return null;
		}
	}

	/// <summary>
	/// Clears the list, waits for the module's search request to finish, then shows the members it
	/// stored for the keyword.
	/// </summary>
	IEnumerator SetPlayersListBySearch(string iKeyWord)
	{
		yield return StartCoroutine(DestroyUIGrid(searchPlayersListGrid));
		yield return StartCoroutine(chatroomModule.SyncChatSearchPlayer(iKeyWord));
		SetPlayersList(PlayerListType.Search, chatroomModule.chatMemberSearchByKeyWord);
	}

	/// <summary>
	/// Fills the grid shared by search results and the blacklist; surplus cells are not removed, so
	/// callers empty the grid first.
	/// </summary>
	void SetPlayersList(PlayerListType iListType, List<ChatMember> iChatMember)
	{
		List<Transform> cells = searchPlayersListGrid.GetChildList();
		for (int i = 0; i < iChatMember.Count; i++)
		{
			ChatSearchPlayersList_ListCell cellUI = null;
			if (i < cells.Count)
				cellUI = cells[i].GetComponent<ChatSearchPlayersList_ListCell>();
			else
			{
				cellUI = Object.Instantiate(searchPlayersCellOriginal).GetComponent<ChatSearchPlayersList_ListCell>();
                cellUI.transform.parent = searchPlayersListGrid.transform;
                cellUI.transform.localScale = Vector3.one;
			}
			cellUI.gameObject.SetActive(true);
			cellUI.chatMember = iChatMember[i];
			cellUI.cellType = iListType;
			cellUI.Init();
		}
		searchPlayersListGrid.Reposition();
        searchPlayersListGrid.transform.parent.GetComponent<UIScrollView>().ResetPosition();
	}

	/// <summary>
	/// Redraws the blacklist into the shared player grid after emptying it.
	/// </summary>
	IEnumerator SetBlackList()
	{
		yield return StartCoroutine(DestroyUIGrid(searchPlayersListGrid));
		SetPlayersList(PlayerListType.Black, chatroomModule.chatBlacklist);
	}

	/// <summary>
	/// A player on the blacklist gets a message window instead of the profile.
	/// </summary>
	void ShowPlayerInfoWindow(ChatMember iChatMember)
	{
		if (chatroomModule.isPlayerIDInBlackList(iChatMember.playerId))
		{
			MessageWindow.OpenByResources(MessageWindowTypeEnum.X, null,
				TeldatiaModuleManager.dataModule.GetGameText("CHATROOM_IN_BLACK_MENU"), null, string.Empty, null, false);
			return;
		}
		playerInfoWindow.SetActive(true);
		HeroInfoUIControl infoWindow = playerInfoWindow.GetComponent<HeroInfoUIControl>();
		// HeroInfoUIControl.Init reads chatMember, so it is set first.
		infoWindow.chatMember = iChatMember;
		infoWindow.Init();
	}

	public void OnClick_BtnCloseWindow()
	{
		// Only starts the close animation; the coroutine then waits closeAnimationTime.
		StartCoroutine(BtnCloseWindowRoutine());
	}

	IEnumerator BtnCloseWindowRoutine()
	{
		PlayCloseAnim();
		yield return new WaitForSeconds(closeAnimationTime);
	}


	/// <summary>
	/// With no current partner, the first entry of privateChatMessagePlayers becomes the partner;
	/// with no partners at all an empty list is drawn, which clears old messages from the grid.
	/// </summary>
	public void OnClick_BtnPrivate()
	{
		PrivateChatNewTeg.SetActive(false);
		isNeedUpdateChatMessage = true;
		chatroomModule.chatChannelType = ChatChannelType.PRIVATE;
		SetNormal();
		SetChatroomButtonPressed(chatroomButtons[(int)ChatroomButtonType.BtnPrivate],
			buttonState[(int)ChatroomButtonType.BtnPrivate * 2 + 1]);

		chatInfoWindow.SetActive(true);
		if (chatroomModule.privateChatPlayer == null)
		{
			if (chatroomModule.privateChatMessagePlayers.Count > 0)
			{
				chatroomModule.SetPrivateChatMember(chatroomModule.privateChatMessagePlayers[0].chatMember);
				SetPrivateIconAndChatMessages();
			}
			else
				StartCoroutine(SetChatMessage(new List<ChatMessage>()));
		}
		else
        {
			SetPrivateIconAndChatMessages();
        }
		if (chatroomModule.privateChatMessagePlayers.Count > 0)
		{
			SetPrivateChatWithFriendsList();
		}
	}

	// 2 league
	public void OnClick_BtnAssociation()
	{
		// Shows the league channel's stored messages; later ones arrive through Update.
		isNeedUpdateChatMessage = true;
		chatroomModule.chatChannelType = ChatChannelType.LEAGUE;
		SetNormal();
		SetChatroomButtonPressed(chatroomButtons[(int)ChatroomButtonType.BtnLeague],
			buttonState[(int)ChatroomButtonType.BtnLeague * 2 + 1]);

		chatInfoWindow.SetActive(true);
		StartCoroutine(SetChatMessage(chatroomModule.associationChatMessage.chatMessages));
	}

	// 3 global
	public void OnClick_BtnGlobal()
	{
		// Same flow as the league tab, using the global message list.
		isNeedUpdateChatMessage = true;
		chatroomModule.chatChannelType = ChatChannelType.GLOBAL;
		SetNormal();
		SetChatroomButtonPressed(chatroomButtons[(int)ChatroomButtonType.BtnGlobal],
			buttonState[(int)ChatroomButtonType.BtnGlobal * 2 + 1]);

		chatInfoWindow.SetActive(true);
		StartCoroutine(SetChatMessage(chatroomModule.globalChatMessage.chatMessages));
	}

	public void OnClick_BtnSetting()
	{
		// Stops message redraws, shows the blacklist and sets the sound toggle sprites to match
		// isPlaySE.
		isNeedUpdateChatMessage = false;
		SetNormal();
		SetChatroomButtonPressed(chatroomButtons[(int)ChatroomButtonType.BtnSetting],
			buttonState[(int)ChatroomButtonType.BtnSetting * 2 + 1]);

		soundSetting.SetActive(true);
		playerList.SetActive(true);
		titleText.SetActive(true);
		StartCoroutine(SetBlackList());
		if (chatroomModule.isPlaySE)
			OnClick_BtnSE_on();
		else
			OnClick_BtnSE_off();
	}

	public void OnClick_BtnSearch()
	{
		isNeedUpdateChatMessage = false;
		SetNormal();
		SetChatroomButtonPressed(chatroomButtons[(int)ChatroomButtonType.BtnSearch],
			buttonState[(int)ChatroomButtonType.BtnSearch * 2 + 1]);

		playerList.SetActive(true);
		searchWindow.SetActive(true);
		titleText.SetActive(false);
		// Empties the player grid shared with the blacklist, so only the results of a new search
		// appear there.
		StartCoroutine(DestroyUIGrid(searchPlayersListGrid));
	}

	public void OnClick_BtnShowEmotionSymbol()
	{
		faceInfoWindow.SetActive(true);
	}

	public void OnClick_BtnSendMessage()
	{
		// The input is cleared before the check, so an empty entry does nothing. The target id is
		// 0 for global, the league id for league and the partner's player id for private.
		string message = chatMessageInput.value;
		chatMessageInput.value = string.Empty;
		if (message == string.Empty)
			return;
		switch (chatroomModule.chatChannelType)
		{
		case ChatChannelType.GLOBAL:
			// A global message needs at least one loudspeaker item; the amount is read from the
			// bag at send time.
			if (TeldatiaModuleManager.dataModule.bagService.FindByItemId(Constants.ItemId.LP_ITEM_ID).amount <= 0)
			{
				noTicket.Open();
				return;
			}
			chatroomModule.CkeckMessageAndSend(chatroomModule.chatChannelType, 0, message);
			break;
		case ChatChannelType.LEAGUE:
			chatroomModule.CkeckMessageAndSend(chatroomModule.chatChannelType, TeldatiaModuleManager.dataModule.leagueService.LeagueId, message);
			break;
		case ChatChannelType.PRIVATE:
			// With no partner chosen, the private message is dropped.
			if (chatroomModule.privateChatPlayer == null) return;
			chatroomModule.CkeckMessageAndSend(chatroomModule.chatChannelType,
				chatroomModule.privateChatPlayer.chatMember.playerId, message);
			break;
		}
	}

	public void OnClick_BtnChatWithFriend(ChatMessageHereIcon_ListCell iCell)
	{
        PrivateChatNewTeg.SetActive(false);
		// The cell's position in the grid indexes privateChatMessagePlayers, matching the order in
		// which SetPrivateChatWithFriendsList filled it.
		int idx = chatWithFriendsListGrid.GetChildList().IndexOf(iCell.transform);
		chatroomModule.SetPrivateChatMember(chatroomModule.privateChatMessagePlayers[idx].chatMember);
		SetPrivateIconAndChatMessages();
		SetPrivateChatWithFriendsList();
	}

	public void OnClick_BtnShowPlayerInfo(ChatMessage_ListCell iCell)
	{
		ShowPlayerInfoWindow(iCell.chatMember);
	}

	public void OnClick_BtnShowPlayerInfoSearch(ChatSearchPlayersList_ListCell iCell)
	{
		ShowPlayerInfoWindow(iCell.chatMember);
	}


	public void OnClick_BtnPrivateChat()
	{
		// Takes the member shown in the profile window as the partner, then opens the private tab,
		// which draws that conversation.
		HeroInfoUIControl iWindow = playerInfoWindow.GetComponent<HeroInfoUIControl>();
		chatroomModule.SetPrivateChatMember(iWindow.chatMember);
		OnClick_BtnPrivate();
	}

	public void OnClick_BtnSearchPlayerEnter()
	{
		string keyWord = searchPlayerInput.value;
		// The field is cleared first; an empty keyword starts no search.
		searchPlayerInput.value = string.Empty;
		if (keyWord == string.Empty)
			return;
		StartCoroutine(SetPlayersListBySearch(keyWord));
	}

	public void OnClick_BtnSE_on()
	{
		// Turns sound effects on and gives both toggle buttons fixed sprites for that state.
		chatroomModule.isPlaySE = true;
		SetChatroomButtonPressed(BtnSE_on, "BtnNoActive");
		SetChatroomButtonPressed(BtnSE_off, "BtnYesNormal");
	}

	public void OnClick_BtnSE_off()
	{
		chatroomModule.isPlaySE = false;
		SetChatroomButtonPressed(BtnSE_on, "BtnNoNormal");
		SetChatroomButtonPressed(BtnSE_off, "BtnYesActive");
	}

	public void PlayOpenAnim()
	{
		// IsShow follows the animation played, and the full-screen mask is shown only while the
		// window is open.
		chatWindowAnimator.Play("Open");
		fullMask.SetActive(true);
		IsShow = true;
	}

	public void PlayCloseAnim()
	{
		chatWindowAnimator.Play("Close");
		fullMask.SetActive(false);
		IsShow = false;
	}
}

/*
 * Keeps the chat client state for the global, league and private channels and for the blacklist,
 * and opens and hides the chat window built from the "ChatView" asset. Each server request follows
 * the same pattern: a Sync coroutine sets a busy flag, registers a response handler, sends the
 * packet and yields every frame until that handler clears the flag. The handlers read values that
 * the request step stored on the module, such as chatChannelType, thisTimeSpeakType, blackPlayer
 * and removeBlackPlayer. The UI learns about changes only by polling the public bool flags. Live
 * broadcast messages are handled only after a successful private-channel fetch has registered the
 * broadcast handler.
 */
using System.Collections;
using UnityEngine;
using Packet;
using System.Collections.Generic;
using System;
using System.Linq;

/*
 目前接收頭上系統聊天室的封包為
  ChatNewMessagePacketBc
*/

public class ChatroomModule : TeldatiaModule
{
    #region 對外使用的變數
 
    /// <summary>
    /// Lazily built prefix for the stored last-read times of private chats, in the form
    /// "&lt;playerId&gt;_Chatroom_". It is computed on the first read and reused after that, so the
    /// player id must be known before the first access.
    /// </summary>
    private string mPlayerPrefs_key = null;
    public string playerPrefs_key
    {
        get
        {
            if (mPlayerPrefs_key == null)
            {
                mPlayerPrefs_key = TeldatiaModuleManager.dataModule.playerService.playerId.ToString() + "_Chatroom_";
            }
            return mPlayerPrefs_key;
        }
    }

    //控制左下角是否震動喇叭圖案
    public bool isChatGetNewMessage { get; set; }

    //控制是否已經跟Server 抓到所有私聊訊息, 否則進入聊天時會重新抓一次
    public bool isPrivateGetInitializeMessage { get; set; }

    //若私聊處於未被選取頻道中, 透過UI通知小飛機有新訊息回來(發送者顯示NEW)
    //由新訊息封包進來決定是否個開啟
    public bool isPrivateChatMessageShowNewTeg { get; set; }

    //收到訊息會更新聊天文字UI
    //由使用者操作開啟
    public bool isPrivateChatMessageNeedUpdata { get; set; }

    //黑名單更新UI
    public bool isBlackListNeedUpdata { get; set; }

    //說話沒有大聲公
    public bool isShowNoTicketWindow { get; set; }

    //控制小喇叭音效
    public bool isPlaySE { get; set; }

    //全局頻道訊息
    public ChatMessageListStructure globalChatMessage { get; set; }

    //聯盟聊天訊息
    public ChatMessageListStructure associationChatMessage { get; set; }

    //私聊訊息集合
    public Dictionary<int, ChatMessageListStructure> privateChatMessageCollect { get; set; }

    //搜尋出來的chat玩家
    public List<ChatMember> chatMemberSearchByKeyWord { get; set; }

    //有私聊訊息的玩家集合(ID,是否有新訊息)
    public List<ChatMemberListStructure> privateChatMessagePlayers { get; set; }

    //當前聊天玩家
    public ChatMemberListStructure privateChatPlayer { get; set; }

    //黑名單
    public List<ChatMember> chatBlacklist { get; set; }

    //暫存加入黑名單玩家
    public ChatMember blackPlayer { get; set; }

    //聊天頻道種類
    //聊天室改變IsShow時需記得呼叫ChatroomModule的現在頻道種類(ExChangeButtonFunction函式)
    public ChatChannelType chatChannelType { get; set; }

    #endregion //對外使用的變數

    #region 內部參考使用的變數
    /// <summary>
    /// Set in Initialize; every Sync coroutine uses it, so Initialize must run before any request
    /// is made.
    /// </summary>
    private INetworkModule networkModule;
    #endregion //內部參考使用的變數

    #region 封包相關的旗標
    //抓Server聊天訊息旗標
    private bool isChatGetMessageSyncing = false;

    //傳送聊天訊息旗標
    private bool isChatSeedMessageSyncing = false;

    //聊天搜尋玩家旗標
    private bool isChatSearchPlayerSyncing = false;

    //黑名單-加入 旗標
    private bool isChatAddBlacklistSyncing = false;

    //黑名單-移除 旗標
    private bool isChatRemoveBlacklistSyncing = false;

    //黑名單-抓取 旗標
    private bool isChatGetBlacklistSyncing = false;
    //暫存黑名單玩家ID
    private int removeBlackPlayer = 0;

    //使用物品 旗標
    private bool isChatUseItemSyncing = false;

    //暫存發送訊息頻道種類
    private ChatChannelType thisTimeSpeakType;
    #endregion //封包相關的旗標

    #region 是否開啟
    //是否已開啟
    private bool isShowing = false;
    #endregion //是否開啟

    #region 開啟聊天室參考變數
    //開啟的聊天視窗 根目錄
    private GameObject chatroomCached = null;

    //開啟的聊天視窗 Controller
    private ChatroomUIControl chatroomComponentCached = null;

    #endregion //開啟聊天室參考變數

    public override IEnumerator Initialize()
    {
        // Waits one frame before resetting state. Every collection is replaced with a new empty
        // one, so any references the UI held to the old lists are dropped.
        yield return null;

        isChatGetNewMessage = false;
        isPrivateGetInitializeMessage = false;
        isPrivateChatMessageShowNewTeg = false;
        isPrivateChatMessageNeedUpdata = false;
        isBlackListNeedUpdata = false;
        isShowNoTicketWindow = false;

        // The speaker sound flag is the only flag that starts out true.
        isPlaySE = true;
        networkModule = TeldatiaModuleManager.networkModule;
        globalChatMessage = new ChatMessageListStructure();
        associationChatMessage = new ChatMessageListStructure();
        privateChatMessageCollect = new Dictionary<int, ChatMessageListStructure>();
        chatMemberSearchByKeyWord = new List<ChatMember>();
        privateChatMessagePlayers = new List<ChatMemberListStructure>();
        privateChatPlayer = null;
        chatBlacklist = new List<ChatMember>();
    }

    public override void Remove()
    {
        var networkModule = TeldatiaModuleManager.networkModule;

        // Unregisters only the broadcast handler added by a successful private fetch. The
        // per-request response handlers are not touched here.
        networkModule.RemovePacketHandler<ChatNewMessagePacketBc>();
    }

    /// <summary>
    /// Feeds a message through the same path as a live broadcast, including the blacklist check and
    /// all the flag updates.
    /// </summary>
    public void TestChatMessage(ChatMessage iChatMessage)
    {
        AddNewMessage(iChatMessage);
    }

    /// <summary>
    /// Files one incoming message into its channel store and raises the UI flags. Private messages
    /// also update the conversation map, the side list of players and the current player.
    /// </summary>
    private void AddNewMessage(ChatMessage iChatMessage)
    {
        //呼叫封包需確認被叫的ID是否在他的黑名單中
        if (isPlayerIDInBlackList(iChatMessage.speaker.playerId) == true)
        {
            // A message from a blacklisted speaker is dropped before any flag is raised, so it
            // leaves no trace at all.
            return;
        }

        //目前沒打開視窗，或次窗視窗已經是關閉的
        if (chatroomCached == null || chatroomComponentCached != null && !chatroomComponentCached.IsShow)
        {
            // The && binds tighter than ||, so the speaker icon is flagged when no window exists,
            // or when a window exists but is hidden.
            isChatGetNewMessage = true;
        }

        // Global and league messages are appended at the end, which keeps the oldest-first order
        // that the fetch handler sets up, as long as they arrive in time order.
        if (iChatMessage.chatChannelType == ChatChannelType.GLOBAL)
        {
            //將封包丟進全局暫存
            globalChatMessage.chatMessages.Add(iChatMessage);
            globalChatMessage.hasNewMessage = true;
        }
        else if (iChatMessage.chatChannelType == ChatChannelType.LEAGUE)
        {
            //將封包丟進聯盟暫存
            associationChatMessage.chatMessages.Add(iChatMessage);
            associationChatMessage.hasNewMessage = true;
        }
        else if (iChatMessage.chatChannelType == ChatChannelType.PRIVATE)
        {
            //此封包為自已說話 但TargetID竟然是自已 改寫
            if (iChatMessage.targetId == TeldatiaModuleManager.dataModule.playerService.playerId)
            {
                // Normalizes the key to the other party in the conversation. For example, if the
                // local player is 7 and player 42 sends a message whose targetId is 7, the
                // targetId becomes 42. A message the local player sends to 42 already carries 42.
                iChatMessage.targetId = iChatMessage.speaker.playerId;
            }
            //--將封包存入私聊封包總集--//
            //  1.若總集已存在此玩家ID聊天封包
            if (privateChatMessageCollect.ContainsKey(iChatMessage.targetId))
            {
                privateChatMessageCollect[iChatMessage.targetId].chatMessages.Add(iChatMessage);
            }
            //  2.若總集未存在此玩家ID聊天封包
            else
            {
                // Creates the conversation on the first message from a new partner, so the indexer
                // on the next line and on the later hasNewMessage line cannot miss.
                privateChatMessageCollect.Add(iChatMessage.targetId, new ChatMessageListStructure());
                privateChatMessageCollect[iChatMessage.targetId].chatMessages.Add(iChatMessage);
            }

            //--更新聊天玩家資料--//
            //  1.收到的訊息屬於目前展開的聊天玩家
            if (privateChatPlayer != null &&
                iChatMessage.targetId == privateChatPlayer.chatMember.playerId)
            {
                // For the open conversation, only the time is refreshed. The member record is
                // replaced only when the other party spoke, because a message the local player
                // sent carries the local player as its speaker.
                privateChatPlayer.speakTime = iChatMessage.speakTime;
                //確認說話者不為自己
                if (iChatMessage.speaker.playerId != TeldatiaModuleManager.dataModule.playerService.playerId)
                {
                    privateChatPlayer.chatMember = iChatMessage.speaker;
                }
            }
            //  2.目前無展開玩家
            else
            {
                // Looks up the partner in the side list. A new entry is added only when the
                // partner spoke first, so a message the local player starts does not create one.
                // Afterwards the list is sorted newest first: negating the comparison of 100 with
                // 200 gives 1, so the entry with time 200 is placed before the one with time 100.
                ChatMemberListStructure tempChatMemberListStructure =
                    privateChatMessagePlayers.Find(x => x.chatMember.playerId == iChatMessage.targetId);

                //玩家與使用者無過聊天紀錄
                if (tempChatMemberListStructure == null)
                {
                    if (iChatMessage.speaker.playerId != TeldatiaModuleManager.dataModule.playerService.playerId)
                    {
                        privateChatMessagePlayers.Add(new ChatMemberListStructure 
                        { 
                            chatMember = iChatMessage.speaker , 
                            speakTime = iChatMessage.speakTime,
                            hasNewMessage = true
                        });
                    }
                }
                else
                {
                    // An existing entry always takes the speaker of the message. If the local
                    // player sent it, the entry then shows the local player as the member.
                    tempChatMemberListStructure.chatMember = iChatMessage.speaker;
                    tempChatMemberListStructure.speakTime = iChatMessage.speakTime;
                    tempChatMemberListStructure.hasNewMessage = true;
                }

                //資料關聯重新排序
                privateChatMessagePlayers.Sort((x, y) => -x.speakTime.CompareTo(y.speakTime));
            }

            privateChatMessageCollect[iChatMessage.targetId].hasNewMessage = true;
            
            //通知小飛機開啟新訊息TEG
            if (isPrivateChatMessageShowNewTeg == false
                && iChatMessage.speaker.playerId != TeldatiaModuleManager.dataModule.playerService.playerId)
            {
                // The new-message tag on the paper plane is raised only for messages from someone
                // else, and only when that person is not the partner in the open conversation.
                // Once raised, it stays raised until the UI clears it.
                if (privateChatPlayer == null)
                {
                    //無玩家正和使用者對話情況下,直接開啟
                    isPrivateChatMessageShowNewTeg = true;
                }
                else
                {
                    if (iChatMessage.speaker.playerId != privateChatPlayer.chatMember.playerId)
                    {
                        //若目前聊天訊息不為使用者聊天對象,則開啟
                        isPrivateChatMessageShowNewTeg = true;
                    }
                }
            }

            // Set for every private message, including ones the local player sent, so the chat
            // text refreshes after each one.
            isPrivateChatMessageNeedUpdata = true;

        }
    }

    /// <summary>
    /// Makes the given member the open conversation. The previous partner is returned to the side
    /// list, and the newest time of the conversation is saved as the last-read time.
    /// </summary>
    public void SetPrivateChatMember(ChatMember iChatMember)
    {
        //將原來的私聊玩家移到私聊清單列表
        if (privateChatPlayer != null && privateChatPlayer.speakTime > 0)
        {
            // The previous partner goes back to the list only if it has a nonzero time. A partner
            // that was opened but never chatted with is simply discarded.
            privateChatMessagePlayers.Add(new ChatMemberListStructure
            {
                chatMember = privateChatPlayer.chatMember,
                speakTime = privateChatPlayer.speakTime,
                hasNewMessage = privateChatPlayer.hasNewMessage
            });
        }

        //設定新的玩家到私聊玩家
        privateChatPlayer = new ChatMemberListStructure 
        { 
            chatMember = iChatMember , 
            speakTime =0,
            hasNewMessage = false
        };

        //更改listIcon顯示
        ChatMemberListStructure tempListPlayer =
            privateChatMessagePlayers.Find(x => x.chatMember.playerId == privateChatPlayer.chatMember.playerId);

        //若存在,將清單移除此玩家,改放到私聊玩家列表
        if (privateChatMessagePlayers.Contains(tempListPlayer))
        {
            //權重給權聊玩家使用 - 時間
            privateChatPlayer.speakTime = tempListPlayer.speakTime;
            // The partner leaves the side list while open and keeps its time, so the list holds
            // only the conversations that are not open.
            privateChatMessagePlayers.Remove(tempListPlayer);
        }

        //資料關聯重新排序
        privateChatMessagePlayers.Sort((x, y) => -x.speakTime.CompareTo(y.speakTime));

        //先搜尋總集內,是否已經過完此玩家聊天
        if (privateChatMessageCollect.ContainsKey(privateChatPlayer.chatMember.playerId))
        {
            // If messages exist, the time of the open conversation becomes the time of the last
            // message, which is the newest because the lists are kept oldest first. The
            // conversation's new-message mark is then cleared.
            var tempChatMessageListStructure = privateChatMessageCollect[privateChatPlayer.chatMember.playerId];

            // Assumes the stored conversation has at least one message; entries are created only
            // together with their first message.
            privateChatPlayer.speakTime = tempChatMessageListStructure.chatMessages[tempChatMessageListStructure.chatMessages.Count - 1].speakTime;
            tempChatMessageListStructure.hasNewMessage = false;
        }

        // Stores the time read for this partner. The private fetch compares against this value, so
        // a partner is flagged as new only when the server's latest time is greater than it.
        if (privateChatPlayer.speakTime > 0)
        { 
            //將最後說話資訊紀錄
            TeldatiaModuleManager.playerPrefsModule.SetLong(
                playerPrefs_key + privateChatPlayer.chatMember.playerId.ToString(), 
                privateChatPlayer.speakTime,
                true);
        }
    }

    public bool isPlayerIDInBlackList(int iPlayerID)
    {
        ChatMember blacklistedMember = chatBlacklist.Find(x => x.playerId == iPlayerID);
        // Find returns the matching member or null, and Contains then checks that result against
        // the list, so the result is true exactly when some member has this id.
        return chatBlacklist.Contains(blacklistedMember);
    }

    public void CkeckMessageAndSend(ChatChannelType iType, int iTaID, string iMessage)
    {
        //檢查是否包含敏感字元，若是將其轉成＊
        string starMessage = StarReplaceBanWords(iMessage);
        // Masks banned words before the send coroutine starts, so the server receives only the
        // masked text.
        StartCoroutine(SyncChatSendMessage(iType, iTaID, starMessage));
    }

    //抓所有訊息來源
    public IEnumerator SyncChatGetMessage(ChatChannelType iType)
    {
        // The channel is stored on the module because the response handler has no other way to
        // know which store to fill, so only one fetch should be in flight at a time.
        isChatGetMessageSyncing = true;
        chatChannelType = iType;

        networkModule.AddPacketHandler<ChatGetMessagePacketRes>(OnChatGetMessagePacketRes, 1);
        ChatGetMessagePacket packet = new ChatGetMessagePacket();
        packet.chatChannelType = iType;
        networkModule.SendPacket(packet);

        while (isChatGetMessageSyncing)
        {
            yield return null;
        }
        yield break;
    }

    /// <summary>
    /// Handles the fetch response. On success, global and league histories are replaced and sorted
    /// oldest first. A private fetch is merged into the conversation map, and then the live
    /// broadcast handler is registered.
    /// </summary>
    private void OnChatGetMessagePacketRes(ChatGetMessagePacketRes iPacket)
    {
        // On any nonzero errorCode, only the busy flag is cleared and no stored data changes.
        if (iPacket.errorCode == 0)
        {
            switch (chatChannelType)
            {
                case ChatChannelType.GLOBAL:
                    //全局聊天訊息
                    globalChatMessage.chatMessages = iPacket.messages;
                    // The whole list is replaced by the server's list, so messages that were
                    // appended live before the fetch are dropped.
                    globalChatMessage.chatMessages.Sort((x, y) => x.speakTime.CompareTo(y.speakTime));
                    break;

                case ChatChannelType.LEAGUE:
                    //聯盟聊天訊息
                    associationChatMessage.chatMessages = iPacket.messages;
                    associationChatMessage.chatMessages.Sort((x, y) => x.speakTime.CompareTo(y.speakTime));
                    break;

                // Whether messages is null or not, the private branch still flags unread partners
                // and registers the broadcast handler.
                case ChatChannelType.PRIVATE:
                    //私聊聊天訊息
                    if (iPacket.messages != null)
                    {
                        //將Server傳下來的最後說話時間分類存入
                        var allChatMessages = iPacket.messages;
                        
                        //將訊息按照時間重新排列(後聊天訊息放最前)
                        allChatMessages.Sort((x, y) => -x.speakTime.CompareTo(y.speakTime));

                        //本次新建立的聊天對象
                        var newTargetIds = new HashSet<int>();

                        // Messages are walked newest first. For each new partner, the first
                        // message seen is therefore the latest one in the conversation, and the
                        // first message that partner spoke sets the time in the side list.
                        foreach (var message in allChatMessages)
                        {
                            //此封包為自已說話 但TargetID竟然是自已 改寫
                            if (message.targetId == TeldatiaModuleManager.dataModule.playerService.playerId)
                            {
                                // Same normalization as for live messages: the dictionary is
                                // always keyed by the other party.
                                message.targetId = message.speaker.playerId;
                            }

                            //先找出此說話時間的User是誰
                            if (privateChatMessageCollect.ContainsKey(message.targetId))
                            {
                                //再進去getPlayer list的chat Message內新增
                                privateChatMessageCollect[message.targetId].chatMessages.Add(message);
                            }
                            else
                            {
                                privateChatMessageCollect.Add(message.targetId, new ChatMessageListStructure());
                                privateChatMessageCollect[message.targetId].chatMessages.Add(message);
                                // Only partners created during this response are recorded.
                                // Partners already in the map from earlier calls never get a
                                // side-list entry here.
                                newTargetIds.Add(message.targetId);
                            }

                            //聊天室左邊最後說話清單增加
                            if (newTargetIds.Contains(message.targetId)
                                && message.speaker.playerId != TeldatiaModuleManager.dataModule.playerService.playerId
                                && !privateChatMessagePlayers.Exists(x => x.chatMember.playerId == message.targetId))
                            {
                                // Example: messages to 42 at time 300 (sent by the local player)
                                // and from 42 at time 200. The first message creates key 42 but is
                                // skipped because the local player spoke. The second one adds 42
                                // to the list with time 200.
                                privateChatMessagePlayers.Add(new ChatMemberListStructure
                                {
                                    chatMember = message.speaker,
                                    speakTime = message.speakTime,
                                    hasNewMessage = false
                                });
                            }
                        }

                        //將各玩家內的聊天訊息再按照時間重新排列(先聊天訊息放最前)
                        foreach (var key in privateChatMessageCollect)
                        {
                            // Puts each conversation oldest first, which SetPrivateChatMember
                            // relies on when it reads the last element as the newest message.
                            privateChatMessageCollect[key.Key].chatMessages.Sort((x, y) => x.speakTime.CompareTo(y.speakTime));
                        }
                    }

                    //更新左邊聊天列表是否顯示最新訊息
                    foreach (var speaker in privateChatMessagePlayers)
                    {
                        // Reads the time stored by SetPrivateChatMember for this partner. With a
                        // stored 1000 and a list time of 1200, the entry is marked as new.
                        long privateChatPlayerSpeakTime = TeldatiaModuleManager.playerPrefsModule.GetLong(
                            playerPrefs_key + speaker.chatMember.playerId.ToString(),
                            true);

                        //最後說話時間與紀錄在本機中的說話時間不一致,顯示最新訊息
                        if (speaker.speakTime > privateChatPlayerSpeakTime)
                        {
                            // Only sets the mark and never clears it, so a mark set earlier stays
                            // even when the times now match.
                            speaker.hasNewMessage = true;
                        }
                    }

                    // The broadcast handler is added here, so live messages arrive only after a
                    // successful private fetch. Remove is the only place that unregisters it.
                    networkModule.AddPacketHandler<ChatNewMessagePacketBc>((_packet) =>
                    {
                        //將封包裡發言的訊息放入暫存
                        AddNewMessage(_packet.message);
                    }, -1);
                    break;
            }
        }

        // Cleared on every path, which ends the wait loop in SyncChatGetMessage.
        isChatGetMessageSyncing = false;
    }

    public IEnumerator SyncChatSendMessage(ChatChannelType iType, int iTaID, string iMessage)
    {
        LoadingAnimation.Open(LoadingAnimationType.NoMask);
        isChatSeedMessageSyncing = true;
        networkModule.AddPacketHandler<ChatSendMessagePacketRes>(OnChatSendMessagePacketRes, 1);

        // Stored for the response handler, which uses it to decide whether a speaker item is
        // consumed.
        thisTimeSpeakType = iType;
        ChatSendMessagePacket packet = new ChatSendMessagePacket();
        packet.chatChannelType = iType;
        packet.targetId = iTaID;
        packet.message = iMessage;
        networkModule.SendPacket(packet);

        // Loops until OnChatSendMessagePacketRes clears the flag. That handler also closes the
        // loading animation that was opened at the start.
        while (isChatSeedMessageSyncing)
        {
            yield return null;
        }
    }

    /// <summary>
    /// Maps the send result to an action. Error codes not listed here show nothing and only end the
    /// wait.
    /// </summary>
    private void OnChatSendMessagePacketRes(ChatSendMessagePacketRes iPacket)
    {
        switch (iPacket.errorCode)
        {
            case 0:
                {
                    if (thisTimeSpeakType == ChatChannelType.GLOBAL)
                    {
                        // A successful global message consumes one LP item from the local bag.
                        // Messages in other channels cost nothing here.
                        TeldatiaModuleManager.dataModule.bagService.AddItem(Constants.ItemId.LP_ITEM_ID, -1);
                    }
                }
                break;
            case -350301:
                {
                    MessageWindow.OpenByResources(MessageWindowTypeEnum.X,
                    null,
                    TeldatiaModuleManager.dataModule.GetGameText("CHAT_MESSAGE_TOO_LONG"),
                    null,
                    string.Empty,
                    null);
                }
                break;

            case -350302:
                {
                    // Nothing opens here; the flag lets the chat UI show its own no-ticket window.
                    isShowNoTicketWindow = true;
                }
                break;

            case -350303:
                {
                    //對方私聊頻道已滿
                    MessageWindow.OpenByResources(MessageWindowTypeEnum.X,
                        null,
                        TeldatiaModuleManager.dataModule.GetGameText("CHAT_PRIVATE_CHANNEL_IS_FULL"),
                        null,
                        string.Empty,
                        null);
                }
                break;
        }

        // Runs for every errorCode, so the sender coroutine always finishes once any response
        // arrives.
        isChatSeedMessageSyncing = false;
        LoadingAnimation.Close();
    }

    //抓搜尋玩家封包
    public IEnumerator SyncChatSearchPlayer(string iPlayerKeyWord)
    {
        // Shows the loading animation, which the response handler closes.
        LoadingAnimation.Open(LoadingAnimationType.NoMask);
        isChatSearchPlayerSyncing = true;
        networkModule.AddPacketHandler<ChatSearchPlayerPacketRes>(OnChatSearchPlayerPacketRes, 1);
        ChatSearchPlayerPacket packet = new ChatSearchPlayerPacket();
        packet.keyword = iPlayerKeyWord;
		networkModule.SendPacket(packet);

        while (isChatSearchPlayerSyncing)
        {
            yield return null;
        }
    }

    private void OnChatSearchPlayerPacketRes(ChatSearchPlayerPacketRes iPacket)
    {
        // The search results are replaced by the server's list as it is, with no filtering against
        // the blacklist.
        chatMemberSearchByKeyWord = iPacket.players;
        isChatSearchPlayerSyncing = false;
        LoadingAnimation.Close();
    }

    //加入黑名單
    public IEnumerator SyncChatAddBlacklist(int iPlayerID)
    {
        // The response handler adds the blackPlayer field, not iPlayerID, so callers must set
        // blackPlayer to the same member before starting this coroutine.
        LoadingAnimation.Open(LoadingAnimationType.NoMask);
        isChatAddBlacklistSyncing = true;
        networkModule.AddPacketHandler<ChatAddBlacklistPacketRes>(OnChatAddBlacklistPacketRes, 1);
        ChatAddBlacklistPacket packet = new ChatAddBlacklistPacket();
        packet.playerId = iPlayerID;
        networkModule.SendPacket(packet);

        while (isChatAddBlacklistSyncing)
        {
            yield return null;
        }
    }

    private void OnChatAddBlacklistPacketRes(ChatAddBlacklistPacketRes iPacket)
    {
        switch (iPacket.errorCode)
        {
            case 0:
                // After a successful add, the member is also removed from the search results so it
                // cannot be picked again.
                chatBlacklist.Add(blackPlayer);
                ChatMember searchedMember = chatMemberSearchByKeyWord.Find(x => x.playerId == blackPlayer.playerId);
                if (searchedMember != null)
                {
                    chatMemberSearchByKeyWord.Remove(searchedMember);
                }
                //大便將上次聊天玩家列表換成null
                privateChatPlayer = null;
                // The open conversation is cleared without moving it back to the side list, and
                // the chat view is flagged for a refresh.
                isPrivateChatMessageNeedUpdata = true;
                break;

            // Each known error opens a window with its own text. Any other code only ends the
            // wait.
            case -350901:
                MessageWindow.OpenByResources(MessageWindowTypeEnum.X,
                    null,
                    TeldatiaModuleManager.dataModule.GetGameText("CAN_NOT_ADD_SELF_TO_BLACKLIST"),
                    null,
                    string.Empty,
                    null);
                break;

            case -350902:
                MessageWindow.OpenByResources(MessageWindowTypeEnum.X,
                    null,
                    TeldatiaModuleManager.dataModule.GetGameText("BLACKLIST_ALREADY_FULL"),
                    null,
                    string.Empty,
                    null);
                break;

            case -350903:
                MessageWindow.OpenByResources(MessageWindowTypeEnum.X,
                    null,
                    TeldatiaModuleManager.dataModule.GetGameText("NO_THIS_PLAYER_TO_ADD_BLACKLIST"),
                    null,
                    string.Empty,
                    null);
                break;
        }

        // Cleared on all paths, together with the loading animation.
        isChatAddBlacklistSyncing = false;
        LoadingAnimation.Close();
    }

    //將黑名單移除
    public IEnumerator SyncChatRemoveBlacklist(int iPlayerID)
    {
        LoadingAnimation.Open(LoadingAnimationType.NoMask);

        isChatRemoveBlacklistSyncing = true;
        networkModule.AddPacketHandler<ChatRemoveBlacklistPacketRes>(OnChatRemoveBlacklistPacketRes, 1);
        ChatRemoveBlacklistPacket packet = new ChatRemoveBlacklistPacket();
        packet.playerId = iPlayerID;
        networkModule.SendPacket(packet);
        // Remembers the id for the handler, which removes the matching member only when errorCode
        // is 0.
        removeBlackPlayer = iPlayerID;

        while (isChatRemoveBlacklistSyncing)
        {
            yield return null;
        }
    }

    private void OnChatRemoveBlacklistPacketRes(ChatRemoveBlacklistPacketRes iPacket)
    {
        switch (iPacket.errorCode)
        {
            case 0:
                // If the id is not in the local list, a success changes nothing and no blacklist
                // refresh is flagged.
                ChatMember blacklistedMember = chatBlacklist.Find(x => x.playerId == removeBlackPlayer);
                if (blacklistedMember != null)
                {
                    chatBlacklist.Remove(blacklistedMember);
                    isBlackListNeedUpdata = true;
                }
                break;

            case -351101:
                MessageWindow.OpenByResources(MessageWindowTypeEnum.X,
                    null,
                    TeldatiaModuleManager.dataModule.GetGameText("PLAYER_NOT_IN_BLACKLIST_TO_REMOVE"),
                    null,
                    string.Empty,
                    null);
                break;
        }

        isChatRemoveBlacklistSyncing = false;
        LoadingAnimation.Close();
    }

    //抓黑名單
    public IEnumerator SyncChatGetBlacklist()
    {
        // Unlike the other blacklist requests, this one shows no loading animation.
        isChatGetBlacklistSyncing = true;
        networkModule.AddPacketHandler<ChatGetBlacklistPacketRes>(OnChatGetBlacklistPacketRes, 1);
        ChatGetBlacklistPacket packet = new ChatGetBlacklistPacket();
        networkModule.SendPacket(packet);

        while (isChatGetBlacklistSyncing)
        {
            yield return null;
        }
    }

    private void OnChatGetBlacklistPacketRes(ChatGetBlacklistPacketRes iPacket)
    {
        // A null list from the server keeps the current blacklist. Any other list replaces it
        // entirely.
        if (iPacket.blackPlayers != null)
        {
            chatBlacklist = iPacket.blackPlayers;
        }
        isChatGetBlacklistSyncing = false;
    }


    /// <summary>
    /// Returns true when the message contains any entry of the ban word list. Example: with the ban
    /// words ["ell"], "hello" matches, FirstOrDefault yields "ell", and the result is true.
    /// </summary>
    public bool isNeedBan(string iMessage)
    {
        //取的存在硬體的違禁字列表
        var banWords = TeldatiaModuleManager.dataModule.playerService.GetBanWord();

        //如果小於後面沒作用
        if (banWords.Length <= 0)
            return false;

        //  當有字串存在時把true帶出
        var isBan = banWords.Where(x => iMessage.IndexOf(x) != -1 ? true : false).FirstOrDefault();

        // FirstOrDefault returns the first matching word, or null when none matches, so a non-null
        // result means at least one match.
        if (isBan != null)
            return true;

        return false;
    }

    //將違禁字換成＊
    public string StarReplaceBanWords(string iMessage)
    {
        //取的存在硬體的違禁字列表
        var banWords = TeldatiaModuleManager.dataModule.playerService.GetBanWord();

        //如果小於後面沒作用
        if (banWords.Length <= 0)
            return iMessage;

        // Words are applied in list order, and each replacement works on the text produced by the
        // earlier ones.
        string tempBanMessage = iMessage;
        foreach (var word in banWords)
        {
            // Null entries are skipped because string.Replace rejects a null search value.
            if(word == null)
                continue;
            // Every occurrence becomes exactly two asterisks, whatever the word's length. For
            // example, "a bad day" with the ban word "bad" becomes "a ** day".
            tempBanMessage = tempBanMessage.Replace(word, "**");
        }

        return tempBanMessage;
    }


    #region 使用物品

    //使用聊天物品
    public IEnumerator SyncChatUseItem(Pack iItem)
    {
        // Follows the same flag-and-wait pattern as the chat requests, with its own busy flag and
        // response handler.
        LoadingAnimation.Open(LoadingAnimationType.NoMask);
        isChatUseItemSyncing = true;
        networkModule.AddPacketHandler<UseItemPacketRes>(OnUseItemPacketRes, 1);
        UseItemPacket packet = new UseItemPacket();
        packet.item = iItem;
        networkModule.SendPacket(packet);

        while (isChatUseItemSyncing)
        {
            yield return null;
        }
    }

    /// <summary>
    /// On success, applies the item changes the server returned and reports them. Every error code
    /// opens a message window, and the default case includes the raw code.
    /// </summary>
    private void OnUseItemPacketRes(UseItemPacketRes iPacket)
    {
        switch (iPacket.errorCode)
        {
            //無誤
            case 0:
                // The returned packs mix what was used and what was gained. Their sign tells them
                // apart in the loop below.
                List<Pack> newList = iPacket.items.packs; // 取得 內容
                List<Pack> useItem = new List<Pack>();
                List<Pack> afterUse = new List<Pack>();
                // Without a pack list, success only logs; the bag stays unchanged and no result
                // window appears.
                if(newList == null){
                    Debug.Log("(iItemList == null)");
                    break;
                } else {
                    // A negative amount marks a consumed item and any other amount marks a result,
                    // so a pack with amount 0 counts as a result.
                    foreach(Pack item in newList){
                        if(item.amount < 0){
                            useItem.Add(item);
                        } else {
                            afterUse.Add(item);
                        }
                    }
                    // Only the first pack of each group names the message. With no packs in a
                    // group, its name is empty and the amount is 0.
                    var bagService = TeldatiaModuleManager.dataModule.bagService as BagService;

                    //使用前的物品名稱
                    string oldName = useItem.Count > 0 ? bagService.GetItemDataById(useItem[0].itemId).name : string.Empty;
                    //使用後的物品名稱
                    string newName = afterUse.Count > 0 ? bagService.GetItemDataById(afterUse[0].itemId).name : string.Empty;
                    //使用後物品的數量
                    int newAmount = afterUse.Count > 0 ? afterUse[0].amount : 0;

                    //// 更新資料
                     TeldatiaModuleManager.dataModule.bagService.AddItems(newList, true);
                     // 彈視窗告知使用結果
                     MessageWindow.OpenByResources(MessageWindowTypeEnum.X,
                         null,
                         TeldatiaModuleManager.dataModule.GetGameText("BAG_ITEM_USED_MESSAGE", oldName, newName, newAmount),
                         null,
                         string.Empty,
                         null);

                    break;
                }
                

             
            //尚未建立邀請好友類型
            case -170201:
                MessageWindow.OpenByResources(MessageWindowTypeEnum.X,
                    null,
                    TeldatiaModuleManager.dataModule.GetGameText("FRIEND_UNKNOWN_ERROR"),
                    null,
                    string.Empty,
                    null);
                break;

                 //使用的物品並不存在
            case -170202:
                MessageWindow.OpenByResources(MessageWindowTypeEnum.X,
                    null,
                    TeldatiaModuleManager.dataModule.GetGameText("CHATROOM_ITEM_NOT_EXIST"),
                    null,
                    string.Empty,
                    null);
                break;

                 //使用的物品並非可使用型態
            case -170203:
                MessageWindow.OpenByResources(MessageWindowTypeEnum.X,
                    null,
                    TeldatiaModuleManager.dataModule.GetGameText("CHATROOM_CANNOT_USED"),
                    null,
                    string.Empty,
                    null);
                break;

            case -170204:
                //養成道具不足
                MessageWindow.OpenByResources(MessageWindowTypeEnum.X,
                    null,
                    TeldatiaModuleManager.dataModule.GetGameText("PARTNER_NOT_ENOUGH_LVUP_ITEM_TITLE"),
                    null,
                    string.Empty,
                    null);
                break;

                 //統一使用錯誤(尚未有此錯誤表)
            default:
                MessageWindow.OpenByResources(MessageWindowTypeEnum.X,
                    null,
                    TeldatiaModuleManager.dataModule.GetGameText("BAG_ITEM_USED_ERROR_MESSAGE", iPacket.errorCode),
                    null,
                    string.Empty,
                    null);
                break;

        }

        // Cleared after every case, including the early break when the pack list is null.
        isChatUseItemSyncing = false;
        LoadingAnimation.Close();

    }
    #endregion //使用物品

    #region 大飛機頭上TEG-邀請好友

    //可發送好友邀請判斷(好友數未滿 & 非已經為好友)
    public bool CheckInviteFriend(int iPlayerlD)
    {
        //因自行判斷是否有在邀請中之時間,故沒判斷是否有邀請中的玩家ID
        if (TeldatiaModuleManager.dataModule.friendService.CheckIsThisFriendInviting(iPlayerlD))
        {
            // Checks run in order: an invite already pending, then an existing friendship, then
            // the friend limit. The first check that fails returns false.
            Debug.Log("好友邀請中");
            return false;
        }

        // Stays 0 when the friend list is null, so only the limit is checked in that case.
        int friendsCount = 0;

        //目前好友不為nul
        if (TeldatiaModuleManager.dataModule.friendService.Friends != null)
        {
            var friends = TeldatiaModuleManager.dataModule.friendService.Friends;
            var userFriend = friends.FirstOrDefault(x => x.id == iPlayerlD);

            //查詢好友列表內是否有此玩家ID
            if (userFriend != null)
            {
                Debug.Log("已是好友");
                return false;
            }
            // Example: with 50 friends and a FriendsLimit of 50, the comparison on the next check
            // is true and no invite is allowed.
            friendsCount = TeldatiaModuleManager.dataModule.friendService.Friends.Count;
        }

        //檢查好友數是否達到我的最大好友數
        if (friendsCount >= TeldatiaModuleManager.dataModule.playerService.FriendsLimit)
        {
            Debug.Log("好友已滿");
            return false;
        }

        return true;

    }

    //送出邀請封包
    public void SendInviteFriendPacket(Friend iFriend)
    {
        // The loading animation opened here is closed at the end of ReceiveInviteFriendPacketRes.
        LoadingAnimation.Open(LoadingAnimationType.NoMask);

        // The callback captures iFriend, so the response is matched to the friend it was sent for
        // without storing it on the module.
        View.SendPacketToServer<InviteFriendPacketRes>
            (new InviteFriendPacket { id = iFriend.id },
            (resPacket) => ReceiveInviteFriendPacketRes(iFriend, resPacket),
            true);
    }

    //送出邀請封包解析
    public void ReceiveInviteFriendPacketRes(Friend iFriend, InviteFriendPacketRes iPacketRes)
    {
        // Returns before closing the loading animation.
        if (iFriend == null)
        {
            TeldatiaDebug.Log("暫存送出邀請好友沒資料");
            return;
        }

        switch(iPacketRes.errorCode){
            case 0:
                //將Chat戴出好友顯示於我的邀請邀請中
                Friend tempFriend = new Friend();
                // A copy of the friend is what gets added to the inviting list. The caller's
                // object is changed only through the status assignment after the success message.
                tempFriend.id = iFriend.id;
                tempFriend.inviteCode = iFriend.inviteCode;
                tempFriend.isSend = iFriend.isSend;
                tempFriend.lastLoginTime = iFriend.lastLoginTime;
                tempFriend.name = iFriend.name;
                tempFriend.partnerId = iFriend.partnerId;
                tempFriend.partnerLv = iFriend.partnerLv;
                tempFriend.playerLv = iFriend.playerLv;

                tempFriend.status = iFriend.status;
                tempFriend.bindingType = iFriend.bindingType;
                
                TeldatiaModuleManager.dataModule.friendService.AddInvitingFriend(tempFriend);

                FloatingMessage.OpenByResources
                    (TeldatiaModuleManager.dataModule.GetGameText("FRIEND_SEND_INVITATION_CONTENT"));
                // Marks the caller's own Friend object as inviting, so the UI holding it can
                // reflect the pending invite.
                iFriend.status = (int)FriendStatusEnum.Inviting;
                break;
            case -1:
                var unknownErrorText = TeldatiaModuleManager.dataModule.GetGameText("FRIEND_UNKNOWN_ERROR");
                MessageWindow.OpenByResources(MessageWindowTypeEnum.X,
                        null,
                        unknownErrorText,
                        null,
                        string.Empty,
                        null);
                break;
            case -2:
                var isFriendsErrorText = TeldatiaModuleManager.dataModule.GetGameText("FRIEND_HAD_BEEN_FRIEND");
                MessageWindow.OpenByResources(MessageWindowTypeEnum.X,
                        null,
                        isFriendsErrorText,
                        null,
                        string.Empty,
                        null);
                break;
            case -3:
                var selfListFullText = TeldatiaModuleManager.dataModule.GetGameText("FRIEND_LISTFULL_ME");
                MessageWindow.OpenByResources(MessageWindowTypeEnum.X,
                        null,
                        selfListFullText,
                        null,
                        string.Empty,
                        null);
                break;
            case -4:
                var otherListFullText = TeldatiaModuleManager.dataModule.GetGameText("FRIEND_LISTFULL_OTHER");
                MessageWindow.OpenByResources(MessageWindowTypeEnum.X,
                        null,
                        otherListFullText,
                        null,
                        string.Empty,
                        null);
                break;
            case -5:
                var inviteingText = TeldatiaModuleManager.dataModule.GetGameText("FRIEND_INVITING");
                MessageWindow.OpenByResources(MessageWindowTypeEnum.X,
                        null,
                        inviteingText,
                        null,
                        string.Empty,
                        null);
                break;
            case -6:
                var fullOfInviteTimesText = TeldatiaModuleManager.dataModule.GetGameText("FRIEND_FULL_OF_INVITE_TIMES");
                MessageWindow.OpenByResources(MessageWindowTypeEnum.X,
                        null,
                        fullOfInviteTimesText,
                        null,
                        string.Empty,
                        null);
                break;
        }

        // Runs for every errorCode that reaches the switch, including codes with no case.
        LoadingAnimation.Close();
    }
    #endregion  //大飛機頭上TEG-邀請好友

    #region 外部開關聊天室方法(打開;隱藏;關掉)

    //打開
    public void Show(GameObject parent)
    {
        // Opening the window clears the speaker-icon flag, whether the window is reused or still
        // loading.
        isChatGetNewMessage = false;

        //先確認有無打開視窗
        if (chatroomCached)
        {
            // A window that already exists is only reactivated and its open animation replayed;
            // nothing is instantiated again.
            chatroomCached.SetActive(true);
            chatroomComponentCached.PlayOpenAnim();
        }
        else if (!isShowing)
        {
            // Marks that a load is in progress, so repeated Show calls during loading do not start
            // a second load.
            isShowing = true;
            StartCoroutine(ShowChatViewRoutine(parent));
        }
    }

    //隱藏
    public void Hide(bool isDestroy = false)
    {
        // A destroying hide drops both cached references, so the next Show loads the asset again.
        // A plain hide only deactivates the window.
        if (isDestroy && chatroomCached != null)
        {
            GameObject.Destroy(chatroomCached);
            chatroomCached = null;
            chatroomComponentCached = null;
        }
        else if (chatroomCached != null)
        {
            chatroomCached.SetActive(false);
        }
    }

    //載入並建立聊天室
    private IEnumerator ShowChatViewRoutine(GameObject parent)
    {
        var assetModule = TeldatiaModuleManager.assetModule;

        // Instantiates the prefab under the parent once the asset is loaded. If the parent is
        // already gone by then, nothing is created.
        yield return StartCoroutine(assetModule.LoadAsset("ChatView", delegate(GameObject prefab)
        {
            if (parent)
            {
                //複製聊天室成傳進來的座標(存在chatRoomCached中)
                chatroomCached = NGUITools.AddChild(parent, prefab);
                chatroomComponentCached = chatroomCached.GetComponent<ChatroomUIControl>();
            }
        }));

        // Reset on both paths, so a later Show can retry when the parent was gone.
        isShowing = false;
    }
    #endregion  //外部開關聊天室方法(打開;隱藏;關掉)

    #region 購買大喇叭
    /// <summary>
    /// Buys a loudspeaker with shop coins when the balance allows. Otherwise it opens the
    /// buy-diamond window instead and sends no packet.
    /// </summary>
    public void SendBuyLoudSpeakerPacket(Action endFunc = null)
    {
        var datas = TeldatiaModuleManager.dataModule.LoadSourceData<BuyLpData>();
        // Picks the purchase entry whose id is 999 from the BuyLpData table.
        var result = datas.FirstOrDefault(x => x.id == 999);

        // Compares the current coin balance with the entry's cost before sending anything. A
        // shortfall shows the buy window with that cost.
        if (TeldatiaModuleManager.dataModule.playerService.ECoin < result.costShopCoin)
        {
            BuyDiamondWindow.OpenByResources(result.costShopCoin);
            return;
        }
        // The server response gives absolute values: the item amount and the remaining coins are
        // overwritten, not adjusted.
        View.SendPacketToServer<BuyLpPacketRes>
            (new BuyLpPacket { Id = Convert.ToInt32(result.id), },
            (packetRes) =>
            {
                //道具
                Pack loudSpeakerAmountPack = TeldatiaModuleManager.dataModule.bagService.FindByItemId(packetRes.loudSpeakerAmount.itemId);
                // Updates the pack already in the bag, which is found by the item id the server
                // returned.
                loudSpeakerAmountPack.amount = packetRes.loudSpeakerAmount.amount;
                //金幣
                TeldatiaModuleManager.dataModule.playerService.ECoin = packetRes.shopCoinLast;
                //購買成功後執行動作
                if (endFunc != null)
                {
                    // Runs only after the bag and the coin balance have been updated.
                    endFunc();
                }
            },
            true);
    }
    #endregion
  
}

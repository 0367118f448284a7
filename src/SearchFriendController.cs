/*
 * Drives the friend search panel: three buttons choose a keyword, recommended or social search,
 * and each sends a SearchFriendPacket whose reply rebuilds a scrollable list of
 * SingleSendFriendInvitationUIControl rows. Each row calls back into SendInviteFriendPacket, whose
 * reply updates friendService and refreshes that row's button. eCurrentSearchType is set when a
 * search is sent and is read by the reply handler to pick the empty hint. Together with
 * isRecommendNeedToSearchAgain it stops a repeated recommend or social click from re-sending the
 * same search. strSearchKeyWord carries the keyword from the click to the reply and is cleared
 * once the reply is handled.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Packet;
using UnityEngine;

public class SearchFriendController : MonoBehaviour
{
    /// <summary>
    /// Row prefab cloned once per result in ReceiveSearchFriendPacketRes; it must carry a
    /// SingleSendFriendInvitationUIControl component.
    /// </summary>
    [SerializeField]
    private GameObject tempSingleSendFriendInvitationObject;

    [SerializeField]
    private UIButton keyWordSearchButton;
    [SerializeField]
    private UIButton recommendButton;
    [SerializeField]
    private UIButton socialFriendButton;

    [SerializeField]
    private UIInput inputArea;

    [SerializeField]
    private GameObject searchNothingHint;
    [SerializeField]
    private UILabel nothingHintText;

    [SerializeField]
    private UIScrollView scrollView;
    [SerializeField]
    private UIGrid sendInvitationListGrid;

    /// <summary>
    /// Type of the most recently sent search; it holds the enum's default zero value until the
    /// first search is sent.
    /// </summary>
    private FriendService.eSearchFriendType eCurrentSearchType;

    /// <summary>
    /// Non-empty only between a keyword click and its reply; the reply handler treats empty as a
    /// recommend or social result and keeps the server's order.
    /// </summary>
    private string strSearchKeyWord = string.Empty;

    /// <summary>
    /// Rows currently in the grid, kept so they can be destroyed on the next result and found by
    /// friend id when an invite reply arrives.
    /// </summary>
    private List<SingleSendFriendInvitationUIControl> sendInvitationUIs = new List<SingleSendFriendInvitationUIControl>();

    /// <summary>
    /// Guards the recommend or social search shown from being re-sent; cleared after a non-keyword search
    /// returns, set again by a keyword search or a successful invite from recommend or social.
    /// </summary>
    public bool isRecommendNeedToSearchAgain = true;

    /// <summary>
    /// Set replaces any earlier handler, so each button keeps a single click action.
    /// </summary>
    void Start()
    {
        EventDelegate.Set(keyWordSearchButton.onClick, OnKeyWordSearchButtonClickedToDo);
        EventDelegate.Set(recommendButton.onClick, OnRecommendButtonClickedToDo);
        EventDelegate.Set(socialFriendButton.onClick, OnSocialButtonClickedToDo);
    }

    /// <summary>
    /// 開啟尋找好友介面
    /// </summary>
    public void OpenSearchFriend()
    {
        gameObject.SetActive(true);
        // Resets the scroll position to the top each time the panel opens.
        scrollView.panel.clipOffset = Vector2.zero;
        scrollView.transform.localPosition = Vector3.zero;
        // With no friends yet, the panel opens straight into a recommend search; this call still
        // obeys the repeat guard in OnRecommendButtonClickedToDo.
        if (TeldatiaModuleManager.dataModule.friendService.Friends == null ||
            TeldatiaModuleManager.dataModule.friendService.Friends.Count <= 0)
        {
            OnRecommendButtonClickedToDo();
        }
    }

    /// <summary>
    /// 關閉尋找好友介面
    /// </summary>
    public void CloseSearchFriend()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 關鍵字搜尋按鈕
    /// </summary>
    private void OnKeyWordSearchButtonClickedToDo()
    {
        // Stored in the field rather than a local because the reply handler uses it to put exact
        // name matches first.
        strSearchKeyWord = inputArea.value;

        // 偵測輸入區是否為空值
        if (string.IsNullOrEmpty(strSearchKeyWord))
        {
            FloatingMessage.OpenByResources(TeldatiaModuleManager.dataModule.GetGameText("FRIEND_TEXT_AREA_PRESET_STRING"));
            return;
        }

        // 以關鍵字搜尋再搜尋推薦好友()功能判斷式改變
        isRecommendNeedToSearchAgain = true;

        SendSearchFriendPacket(strSearchKeyWord, FriendService.eSearchFriendType.eKeyWord);
    }

    /// <summary>
    /// 推薦好友按鈕
    /// </summary>
    private void OnRecommendButtonClickedToDo()
    {
        // 偵測再次搜尋推薦好友(避免多次點擊)
        if (!isRecommendNeedToSearchAgain && eCurrentSearchType == FriendService.eSearchFriendType.eCommend)
        {
            // Example: after a recommend reply the flag is false and the type is eCommend, so a
            // second recommend click stops here, while a social click still sends because the type
            // differs.
            return;
        }
        SendSearchFriendPacket(string.Empty, FriendService.eSearchFriendType.eCommend);
    }

    /// <summary>
    /// 社群好友按鈕
    /// </summary>
    private void OnSocialButtonClickedToDo()
    {
        // 偵測再次搜尋推薦好友(避免多次點擊)
        if (!isRecommendNeedToSearchAgain && eCurrentSearchType == FriendService.eSearchFriendType.eSocial)
        {
            return;
        }
        SendSearchFriendPacket(string.Empty, FriendService.eSearchFriendType.eSocial);
    }

    /// <summary>
    /// 送出尋找好友封包
    /// </summary>
    public void SendSearchFriendPacket(string strKeyWord_, FriendService.eSearchFriendType eType_)
    {
        DataModule dataModule = TeldatiaModuleManager.dataModule;

        // Recorded before sending, so the reply handler reads the type of the latest request
        // rather than the previous one.
        if (eCurrentSearchType != eType_)
        {
            eCurrentSearchType = eType_;
        }

        // The reply is routed to ReceiveSearchFriendPacketRes; the enum travels as its integer
        // value.
        View.SendPacketToServer<SearchFriendPacketRes>(
            new SearchFriendPacket()
            {
                keyword = strKeyWord_,
                type = Convert.ToInt32(eType_)
            },
            ReceiveSearchFriendPacketRes,
            true);
    }

    /// <summary>
    /// 接收尋找好友封包
    /// </summary>
    public void ReceiveSearchFriendPacketRes(SearchFriendPacketRes packetRes_)
    {
        List<Friend> friends = new List<Friend>();

        // 判斷如果不是關鍵字搜尋將封包資料反映給UI
        if (string.IsNullOrEmpty(strSearchKeyWord))
        {
            // Recommend and social results keep the order the server gave.
            friends.AddRange(packetRes_.friendList);
        }
        else
        {
            List<Friend> ExactFriend = new List<Friend>();
            List<Friend> AmbiguousFriend = new List<Friend>();
            // Splits by exact, case-sensitive name equality: for keyword Ann and results Anna,
            // Ann, Bob the list becomes Ann, Anna, Bob, with each group keeping server order.
            for (int i = 0; i < packetRes_.friendList.Count; i++)
            {
                if (packetRes_.friendList[i].name == strSearchKeyWord)
                {
                    ExactFriend.Add(packetRes_.friendList[i]);
                }
                else
                {
                    AmbiguousFriend.Add(packetRes_.friendList[i]);
                }
            }
            friends.AddRange(ExactFriend);
            friends.AddRange(AmbiguousFriend);
        }
        
        // 刪除列表中的UIs
        for (int i = 0; i < sendInvitationUIs.Count; i++)
        {
            // DestroyImmediate removes the old rows at once, so the Reposition below lays out an
            // empty grid instead of the stale rows.
            DestroyImmediate(sendInvitationUIs[i].gameObject);
        }
        sendInvitationUIs.Clear();

        // 重新排列表格
        sendInvitationListGrid.Reposition();
        // Stops any running scroll spring so the reset offset and position below are not pulled
        // back.
        scrollView.DisableSpring();
        scrollView.panel.clipOffset = Vector2.zero;
        scrollView.transform.localPosition = Vector3.zero;

        // 偵測封包資料中的好友清單是否有資料
        if (friends.Count <= 0)
        {
            // The hint text follows the type of the search just answered; any other type leaves
            // the previous text in place.
            switch(eCurrentSearchType)
            {
                case FriendService.eSearchFriendType.eKeyWord:
                    nothingHintText.text = TeldatiaModuleManager.dataModule.GetGameText("FRIEND_NOTHING_HINT_KEYWORD");
                    break;
                case FriendService.eSearchFriendType.eCommend:
                    nothingHintText.text = TeldatiaModuleManager.dataModule.GetGameText("FRIEND_NOTHING_HINT_RECOMMEND");
                    break;
                case FriendService.eSearchFriendType.eSocial:
                    nothingHintText.text = TeldatiaModuleManager.dataModule.GetGameText("FRIEND_NOTHING_HINT_SOCIAL");
                    break;
            }
            searchNothingHint.SetActive(true);
        }
        // 有資料將在顯示尋找好友列表
        else
        {
            searchNothingHint.SetActive(false);

            for (int i = 0; i < friends.Count; i++)
            {
                // 在遊戲中生成UI物件
                GameObject sendInvitationUIInGameObject = GameObject.Instantiate(tempSingleSendFriendInvitationObject);

                // 重新設置UI佈局位置，一些UI資料與尋找好友系統中即時尋找的好友物件
                SingleSendFriendInvitationUIControl sendInvitationUIControl = sendInvitationUIInGameObject.GetComponent<SingleSendFriendInvitationUIControl>();
                // Each row gets this controller so its send button can call
                // SendInviteFriendPacket.
                sendInvitationUIControl.SetFriend(friends[i], this);
                sendInvitationUIs.Add(sendInvitationUIControl);
                // Parented under the grid with its scale reset to one, since reparenting keeps
                // world scale.
                sendInvitationUIInGameObject.transform.parent = sendInvitationListGrid.transform;
                sendInvitationUIInGameObject.transform.localScale = Vector3.one;
            }

            // 重新排列表格
            sendInvitationListGrid.Reposition();
        }
        // Cleared so a later recommend or social reply is not sorted as a keyword result.
        strSearchKeyWord = string.Empty;

        // Keyword replies leave the flag as the click set it (true), so only recommend and social
        // results arm the repeat guard.
        if (eCurrentSearchType != FriendService.eSearchFriendType.eKeyWord)
        {
            isRecommendNeedToSearchAgain = false;
        }
    }

    /// <summary>
    /// Snapshot of the friend for the invite awaiting a reply; it is null when none is pending, and
    /// a new send replaces it.
    /// </summary>
    private Friend thisTimeInviteFriend;

    /// <summary>
    /// 送出邀請好友封包
    /// </summary>
    public void SendInviteFriendPacket(Friend friend_)
    {
        InviteFriendPacket sendInvitation = new InviteFriendPacket();
        sendInvitation.id = friend_.id;

        // Copies each field into a new Friend so the reply handler works from values captured at
        // send time rather than from the row's object.
        thisTimeInviteFriend = new Friend();
        thisTimeInviteFriend.id = friend_.id;
        thisTimeInviteFriend.inviteCode = friend_.inviteCode;
        thisTimeInviteFriend.isSend = friend_.isSend;
        thisTimeInviteFriend.lastLoginTime = friend_.lastLoginTime;
        thisTimeInviteFriend.name = friend_.name;
        thisTimeInviteFriend.partnerId = friend_.partnerId;
        thisTimeInviteFriend.partnerLv = friend_.partnerLv;
        thisTimeInviteFriend.playerLv = friend_.playerLv;
        thisTimeInviteFriend.status = friend_.status;
        thisTimeInviteFriend.bindingType = friend_.bindingType;

        View.SendPacketToServer<InviteFriendPacketRes>(sendInvitation, ReceiveInviteFriendPacketRes, true);
    }

    /// <summary>
    /// 接收邀請好友封包
    /// </summary>
    public void ReceiveInviteFriendPacketRes(InviteFriendPacketRes packetRes_)
    {
        // A reply with no pending snapshot is only logged and ignored.
        if(thisTimeInviteFriend == null)
        {
            TeldatiaDebug.Log("暫存送出邀請好友沒資料");
            return;
        }
        // Codes not listed here show no message, but the snapshot is still cleared after the
        // switch.
        switch (packetRes_.errorCode)
        {
            // 送出邀請成功
            case 0:
                // A fresh copy goes to friendService as the inviting entry, separate from the
                // snapshot that is cleared at the end.
                Friend sendInviteData = new Friend();
                sendInviteData.id = thisTimeInviteFriend.id;
                sendInviteData.inviteCode = thisTimeInviteFriend.inviteCode;
                sendInviteData.isSend = thisTimeInviteFriend.isSend;
                sendInviteData.lastLoginTime = thisTimeInviteFriend.lastLoginTime;
                sendInviteData.name = thisTimeInviteFriend.name;
                sendInviteData.partnerId = thisTimeInviteFriend.partnerId;
                sendInviteData.partnerLv = thisTimeInviteFriend.partnerLv;
                sendInviteData.playerLv = thisTimeInviteFriend.playerLv;
                sendInviteData.status = thisTimeInviteFriend.status;
                sendInviteData.bindingType = thisTimeInviteFriend.bindingType;
                TeldatiaModuleManager.dataModule.friendService.AddInvitingFriend(sendInviteData);
                FloatingMessage.OpenByResources(TeldatiaModuleManager.dataModule.GetGameText("FRIEND_SEND_INVITATION_CONTENT"));
                sendInviteData.status = 0;
                // Finds the row by id and refreshes its button from friendService's inviting
                // check; no row is found if a newer search has replaced the list.
                SingleSendFriendInvitationUIControl thisTimeInviteFriendUIControl = sendInvitationUIs.FirstOrDefault(x => x.FRIEND.id == thisTimeInviteFriend.id);
                if (thisTimeInviteFriendUIControl != null)
                {
                    thisTimeInviteFriendUIControl.UpdateButton();
                }
                if (eCurrentSearchType != FriendService.eSearchFriendType.eKeyWord)
                {
                    // 只要是由推薦好友或社群好友產生的邀請好友，就可以再次執行搜尋動作
                    isRecommendNeedToSearchAgain = true;
                }
                break;
            // -1  = 傳遞錯誤
            case -1:
                string eConten_0 = TeldatiaModuleManager.dataModule.GetGameText("FRIEND_UNKNOWN_ERROR");
                MessageWindow.OpenByResources(MessageWindowTypeEnum.X, null, eConten_0);
                break;
            // -2  = id是彼此的好友
            case -2:
                string eConten_1 = TeldatiaModuleManager.dataModule.GetGameText("FRIEND_HAD_BEEN_FRIEND");
                MessageWindow.OpenByResources(MessageWindowTypeEnum.X, null, eConten_1);
                break;
            // -3  = 自己好友滿了
            case -3:
                string eConten_2 = TeldatiaModuleManager.dataModule.GetGameText("FRIEND_LISTFULL_ME");
                MessageWindow.OpenByResources(MessageWindowTypeEnum.X, null, eConten_2);
                break;
            // -4  = 對方好友滿了
            case -4:
                string eConten_3 = TeldatiaModuleManager.dataModule.GetGameText("FRIEND_LISTFULL_OTHER");
                MessageWindow.OpenByResources(MessageWindowTypeEnum.X, null, eConten_3);
                break;
            // -5  = 已送出交友邀請尚未被答覆
            case -5:
                {
                    // Also refreshes the row, since the server reports an invite to this id as
                    // already pending.
                    SingleSendFriendInvitationUIControl eForFindControl = sendInvitationUIs.FirstOrDefault(x => x.FRIEND.id == thisTimeInviteFriend.id);
                    if(eForFindControl != null)
                    {
                        eForFindControl.UpdateButton();
                    }
                    string eContent = TeldatiaModuleManager.dataModule.GetGameText("FRIEND_INVITING");
                    MessageWindow.OpenByResources(MessageWindowTypeEnum.X, null, eContent);
                }
                break;
            // -6  = 交友次數已達上限
            case -6:
                string eConten_4 = TeldatiaModuleManager.dataModule.GetGameText("FRIEND_FULL_OF_INVITE_TIMES");
                MessageWindow.OpenByResources(MessageWindowTypeEnum.X, null, eConten_4);
                break;
        }
        // 清除暫存送出邀請交友的人物資料
        thisTimeInviteFriend = null;
    }
}

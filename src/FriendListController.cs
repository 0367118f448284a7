/*
 * Lists the player's friends and lets the player either send gifts or delete friends, depending on
 * a mode toggled by the switch button. UpdateFriendList rebuilds one row per friend from the data
 * module, then refreshes rows, buttons and the count label; the smaller refresh methods redraw
 * only those parts after a mode switch or a server reply. Gift and delete requests store the
 * target friend id in a field because the response handlers read it to update the service data
 * after the server replies. Gift sends are capped by the player's friend limit and deletes by the
 * friend service's delete limit.
 */
using UnityEngine;
using Packet;
using System.Collections.Generic;
using System.Linq;

public class FriendListController : MonoBehaviour
{
    /// <summary>
    /// Sprite names for the switch button: the delete pair is shown in gift mode and the
    /// finish-delete pair in delete mode.
    /// </summary>
    [SerializeField] string buttonName_DeleteFriend_Normal;
    [SerializeField] string buttonName_DeleteFriend_Pressed;
    [SerializeField] string buttonName_FinishDelete_Normal;
    [SerializeField] string buttonName_FinishDelete_Pressed;

    [SerializeField] GameObject tempSingleFriendObject;
    [SerializeField] UIScrollView scrollView;
    [SerializeField] UIGrid friendListGrid;
    [SerializeField] UIButton sendAllFriendGiftButton;
    [SerializeField] UIButton switchFriendInteractButton;
    [SerializeField] UILabel switchFriendInteractButtonText;
    [SerializeField] GameObject nothingHint;
    [SerializeField] UILabel friendInteractCountMessage;

    /// <summary>
    /// True in gift mode, false in delete mode; opening and closing the list reset it to gift mode.
    /// </summary>
    private bool isSendFriendGift = true;
    /// <summary>
    /// Friend id of the gift or delete request in flight; -1 when none is pending.
    /// </summary>
    private int interactFriendIdx = -1;

    /// <summary>
    /// Rows currently in the grid, matched to friends by FRIEND_IDX when a single row needs
    /// updating.
    /// </summary>
    private List<SingleFriendUIControl> friendUIs = new List<SingleFriendUIControl>();

    /// <summary>
    /// Read-only view of the current mode.
    /// </summary>
    public bool IS_SEND_FRIEND_GIFT_STATUS
    {
        get { return isSendFriendGift; }
    }

    void Start()
    {
        // EventDelegate.Set replaces any handlers already on the buttons, so each click runs a
        // single handler.
        EventDelegate.Set(switchFriendInteractButton.onClick, OnSwitchFriendInteractButtonClickedToDo);
        EventDelegate.Set(sendAllFriendGiftButton.onClick, OnSendTotalFriendGiftButtonClickedToDo);
    }

    public void OpenFriendList()
    {
        // Mode is reset before the rebuild so new rows are created in gift mode.
        this.isSendFriendGift = true;
        UpdateFriendList();
        gameObject.SetActive(true);
        // Lays the grid out again now that the object is active; the rebuild above ran before
        // activation.
        friendListGrid.Reposition();
    }

    public void CloseFriendList()
    {
        // Scroll goes back to the top and the mode to gift mode, so the next opening starts from
        // the default view.
        scrollView.panel.clipOffset = Vector2.zero;
        scrollView.transform.localPosition = Vector3.zero;
        isSendFriendGift = true;
        UpdateButtonStatus();
        gameObject.SetActive(false);
    }

    public void UpdateFriendList()
    {
        // With no friend data the hint shows and UpdateButtonStatus disables both buttons before
        // returning.
        if (TeldatiaModuleManager.dataModule.friendService.Friends == null)
        {
            nothingHint.SetActive(true);
            UpdateButtonStatus();
            UpdateFriendInteractCountMessage();
            return;
        }
        else
        {
            nothingHint.SetActive(false);
        }

        List<Friend> lstCurrentFriends_ = TeldatiaModuleManager.dataModule.friendService.Friends;
        for (int i = 0; i < friendUIs.Count;i++ )
        {
            if(friendUIs[i] != null && friendUIs[i].gameObject != null)
            {
                // DestroyImmediate removes rows at once so the Reposition below does not lay out
                // rows still pending destruction.
                DestroyImmediate(friendUIs[i].gameObject);
            }
        }
        friendUIs.Clear(); 
        // The hint also shows for a list that exists but is empty.
        if (lstCurrentFriends_ == null || lstCurrentFriends_.Count <= 0)
        {
             nothingHint.SetActive(true);
        }
        else
        {            
            nothingHint.SetActive(false);
        }
        
        if (lstCurrentFriends_!= null)
        {
            for (int i = 0; i < lstCurrentFriends_.Count;i++)
            {
                // Skips a friend whose row was already made earlier in this loop, so a duplicate
                // id yields one row.
                var ui = friendUIs.FirstOrDefault(x => x.FRIEND_IDX == lstCurrentFriends_[i].id);
                if(ui!=null)
                {
                    continue;
                }
                GameObject rowObject = GameObject.Instantiate(tempSingleFriendObject);
                ui = rowObject.GetComponent<SingleFriendUIControl>();
                // Rows start in the current mode; UpdateFriendUIStatus switches them again
                // whenever the mode changes.
                ui.SetFriend(lstCurrentFriends_[i], this.isSendFriendGift, this);
                // Assigning parent keeps world position and scale, so both are reset to the grid's
                // local space.
                rowObject.transform.parent = friendListGrid.transform;
                rowObject.transform.localPosition = Vector3.zero;
                rowObject.transform.localScale = Vector3.one;
                friendUIs.Add(ui);
            }
            friendListGrid.Reposition();
        }
        
        // Preliminary state for the send-all button; UpdateButtonStatus below sets it again with
        // the per-friend check.
        if(TeldatiaModuleManager.dataModule.playerService.SendGiftCount>=TeldatiaModuleManager.dataModule.playerService.FriendsLimit)
        {
            sendAllFriendGiftButton.isEnabled = false;
        }
        else
        {
            sendAllFriendGiftButton.isEnabled = true;
        }

        UpdateFriendUIStatus();
        UpdateButtonStatus();
        UpdateFriendInteractCountMessage();
    }
    
    /// <summary>
    /// 更新所有好友目前的狀態
    /// </summary>
    private void UpdateFriendUIStatus()
    {
        for (int i = 0; i < friendUIs.Count; i++)
        {
            friendUIs[i].SwitchButton(this.isSendFriendGift);
        }
    }
    
    /// <summary>
    /// 更新按鈕狀態
    /// </summary>
    private void UpdateButtonStatus()
    {
        List<Friend> friends = TeldatiaModuleManager.dataModule.friendService.Friends;

        // With no friends, both branches force gift mode and disable both buttons, so delete mode
        // cannot be entered or kept while the list is empty.
        if (friends == null)
        {
            this.isSendFriendGift = true;
            sendAllFriendGiftButton.isEnabled = false;
            switchFriendInteractButton.normalSprite = buttonName_DeleteFriend_Normal;
            switchFriendInteractButton.hoverSprite = buttonName_DeleteFriend_Normal;
            switchFriendInteractButton.pressedSprite = buttonName_DeleteFriend_Pressed;
            switchFriendInteractButton.disabledSprite = buttonName_DeleteFriend_Normal;
            switchFriendInteractButtonText.text = TeldatiaModuleManager.dataModule.GetGameText("FRIEND_BUTTON_NAME_DELETE");
            switchFriendInteractButton.isEnabled = false;
        }
        else if (friends.Count <= 0)
        {
            this.isSendFriendGift = true;
            sendAllFriendGiftButton.isEnabled = false;
            switchFriendInteractButton.normalSprite = buttonName_DeleteFriend_Normal;
            switchFriendInteractButton.hoverSprite = buttonName_DeleteFriend_Normal;
            switchFriendInteractButton.pressedSprite = buttonName_DeleteFriend_Pressed;
            switchFriendInteractButton.disabledSprite = buttonName_DeleteFriend_Normal;
            switchFriendInteractButtonText.text = TeldatiaModuleManager.dataModule.GetGameText("FRIEND_BUTTON_NAME_DELETE");
            switchFriendInteractButton.isEnabled = false;
        }
        else
        {
            // The switch button names the other mode: in gift mode it offers deleting, in delete
            // mode it offers finishing.
            switchFriendInteractButton.isEnabled = true;
            if (isSendFriendGift)
            {
                switchFriendInteractButtonText.text = TeldatiaModuleManager.dataModule.GetGameText("FRIEND_BUTTON_NAME_DELETE");
                switchFriendInteractButton.normalSprite = buttonName_DeleteFriend_Normal;
                switchFriendInteractButton.hoverSprite = buttonName_DeleteFriend_Normal;
                switchFriendInteractButton.pressedSprite = buttonName_DeleteFriend_Pressed;
                switchFriendInteractButton.disabledSprite = buttonName_DeleteFriend_Normal;

                // Send-all is enabled only when the gift count is under the limit and at least one
                // friend has isSend 0; e.g. with limit 20, count 5 and isSend values 1 and 0 it is
                // enabled, while a count of 20 disables it whatever the flags.
                if (TeldatiaModuleManager.dataModule.playerService.SendGiftCount >= TeldatiaModuleManager.dataModule.playerService.FriendsLimit)
                {
                    sendAllFriendGiftButton.isEnabled = false;
                }
                else
                {
                    sendAllFriendGiftButton.isEnabled = false;
                    for (int i = 0; i < friends.Count;i++ )
                    {
                        if(friends[i].isSend == 0)
                        {
                            sendAllFriendGiftButton.isEnabled = true;
                            break;
                        }
                    }
                }
            }
            else
            {
                switchFriendInteractButtonText.text = TeldatiaModuleManager.dataModule.GetGameText("FRIEND_BUTTON_NAME_FINISH_DELETE");
                switchFriendInteractButton.normalSprite = buttonName_FinishDelete_Normal;
                switchFriendInteractButton.hoverSprite = buttonName_FinishDelete_Normal;
                switchFriendInteractButton.pressedSprite = buttonName_FinishDelete_Pressed;
                switchFriendInteractButton.disabledSprite = buttonName_FinishDelete_Normal;

                // Delete mode applies the same send-all rule as gift mode.
                if (TeldatiaModuleManager.dataModule.playerService.SendGiftCount >= TeldatiaModuleManager.dataModule.playerService.FriendsLimit)
                {
                    sendAllFriendGiftButton.isEnabled = false;
                }
                else
                {
                    sendAllFriendGiftButton.isEnabled = false;
                    for (int i = 0; i < friends.Count; i++)
                    {
                        if (friends[i].isSend == 0)
                        {
                            sendAllFriendGiftButton.isEnabled = true;
                            break;
                        }
                    }
                }
            }
        }
    }

    private void UpdateFriendInteractCountMessage()
    {
        // Gift mode shows the gift count over the friend limit; delete mode shows the delete count
        // over the friend service's delete limit, both formatted through game text.
        if(this.isSendFriendGift)
        {
            int currentTimes = TeldatiaModuleManager.dataModule.playerService.SendGiftCount;
            int limitTimes = TeldatiaModuleManager.dataModule.playerService.FriendsLimit;
            friendInteractCountMessage.text = 
                TeldatiaModuleManager.dataModule.GetGameText("FRIEND_SEND_COUNT_MESSAGE",new object[]{currentTimes,limitTimes});
        }
        else
        {
            int currentTimes = TeldatiaModuleManager.dataModule.playerService.DeleteFriendCount;
            int limitTimes = TeldatiaModuleManager.dataModule.friendService.deleteLimit;
            friendInteractCountMessage.text =
                TeldatiaModuleManager.dataModule.GetGameText("FRIEND_DELETE_COUNT_MESSAGE", new object[] { currentTimes, limitTimes });
        }
    }
    
    /// <summary>
    /// 更新傳送好友禮物按鈕狀態
    /// </summary>
    private void UpdateFriendUIStatus(int friendIdx_)
    {
        // Refreshes one row after a gift; if the friend no longer exists in the service data, its
        // row is destroyed, the grid re-laid out and the id removed from the friend list too.
        var ui = friendUIs.FirstOrDefault(x => x.FRIEND_IDX == friendIdx_);
        if(ui != null)
        {
            if (TeldatiaModuleManager.dataModule.friendService.GetMyFriendDataByIDX(friendIdx_) == null)
            {
                DestroyImmediate(ui.gameObject);
                friendUIs.Remove(ui);
                friendListGrid.Reposition();
                TeldatiaModuleManager.dataModule.friendService.RemoveFriendFromList(friendIdx_);
            }
            ui.SwitchButton(this.isSendFriendGift);
        }
    }

    /// <summary>
    /// 傳送所有好友點數統一處理
    /// </summary>
    private void OnSendTotalFriendGiftButtonClickedToDo()
    {
        List<Friend> friends = TeldatiaModuleManager.dataModule.friendService.Friends;
        // Nothing is sent for an empty friend list.
        if (friends == null || friends.Count <= 0) return;
        ItemData friendPoint = TeldatiaModuleManager.dataModule.bagService.GetItemDataById(Constants.ItemId.FRIEND_POINT);
        // When the player's friend points already reach the friend point item's limit, a message
        // window shows and no request is sent.
        if (TeldatiaModuleManager.dataModule.playerService.FriendPoint >= friendPoint.limit)
        {
            MessageWindow.OpenByResources(
                MessageWindowTypeEnum.X,
                string.Empty,
                TeldatiaModuleManager.dataModule.GetGameText("FRIEND_FULL_OF_FRIEND_POINT"),
                null,
                string.Empty,
                null,
                false,
                string.Empty,
                " ",
                -1,
                true,
                FrontView.Priority.Depth500);
            return;
        }
        
        if (TeldatiaModuleManager.dataModule.friendService.Friends == null ||
                TeldatiaModuleManager.dataModule.friendService.Friends.Count <= 0)
        {
            UpdateFriendList();
            return;
        }
        // The send-all request carries no fields; the reply lists which ids received a gift.
        FriendSendAllGiftPacket packetData = new FriendSendAllGiftPacket();
        View.SendPacketToServer<FriendSendAllGiftPacketRes>(packetData, OnReceiveSendAllFriendGiftPacketToDo,true);
    }

    /// <summary>
    /// 贈送所有好友點數收到response觸發事件
    /// </summary>
    private void OnReceiveSendAllFriendGiftPacketToDo(FriendSendAllGiftPacketRes packetRes_)
    {
        int iResCode_ = packetRes_.errorCode;
        // Only success is handled; other error codes change nothing.
        switch (iResCode_)
        {
            case 0:
                // Each id in the reply is converted to int, marked as sent in the service data and
                // its row refreshed; the gift count then grows by the number of ids, e.g. a count
                // of 5 with 3 ids becomes 8.
                for (int i = 0; i < packetRes_.sendIds.Count; i++)
                {
                    Friend tempFriend = TeldatiaModuleManager.dataModule.friendService.GetMyFriendDataByIDX(System.Convert.ToInt32(packetRes_.sendIds[i]));
                    tempFriend.isSend = 1;
                    UpdateFriendUIStatus(System.Convert.ToInt32(packetRes_.sendIds[i]));
                }
                TeldatiaModuleManager.dataModule.playerService.SendGiftCount+=packetRes_.sendIds.Count;
                FloatingMessage.OpenByResources(TeldatiaModuleManager.dataModule.GetGameText("SEND_FRIEND_GIFT"));
                UpdateButtonStatus();
                UpdateFriendInteractCountMessage();
                break;
        }
    }

    /// <summary>
    /// 切換好友互動模式
    /// </summary>
    void OnSwitchFriendInteractButtonClickedToDo()
    {
        // The mode flips first; with no friends a full rebuild follows, whose UpdateButtonStatus
        // puts the mode back to gift, so toggling has no lasting effect on an empty list.
        isSendFriendGift = !isSendFriendGift;
        if (TeldatiaModuleManager.dataModule.friendService.Friends == null ||
                TeldatiaModuleManager.dataModule.friendService.Friends.Count <= 0)
        {
            UpdateFriendList();
        }
        else
        {
            UpdateFriendUIStatus();
            UpdateButtonStatus();
            UpdateFriendInteractCountMessage();
        }
    }

    public void SendGiftToFriendPacket(int friendIdx_)
    {
        // An empty friend list triggers a rebuild instead of a request.
        if (TeldatiaModuleManager.dataModule.friendService.Friends == null ||
                TeldatiaModuleManager.dataModule.friendService.Friends.Count <= 0)
        {
            UpdateFriendList();
            return;
        }
        // Saved for the response handler, which receives only an error code.
        this.interactFriendIdx = friendIdx_;
        SendGiftToFriendPacket packetData = new SendGiftToFriendPacket(); 
        packetData.id = friendIdx_;
        View.SendPacketToServer<SendGiftToFriendPacketRes>(packetData, OnReceiveSendGiftToFriendPacketToDo, true);
    }

    private void OnReceiveSendGiftToFriendPacketToDo(SendGiftToFriendPacketRes packetRes_)
    {
        switch (packetRes_.errorCode)
        {
            case 0:
                // Success marks the friend as sent and counts one more gift, then refreshes that
                // row, the buttons and the label.
                TeldatiaModuleManager.dataModule.friendService.GetMyFriendDataByIDX(interactFriendIdx).isSend = 1;
                TeldatiaModuleManager.dataModule.playerService.SendGiftCount++;
                FloatingMessage.OpenByResources(TeldatiaModuleManager.dataModule.GetGameText("SEND_FRIEND_GIFT"));
                UpdateFriendUIStatus(interactFriendIdx);
                UpdateButtonStatus();
                UpdateFriendInteractCountMessage();
                break;

            case -1:
                FloatingMessage.OpenByResources(TeldatiaModuleManager.dataModule.GetGameText("FRIEND_UNKNOWN_ERROR"));
                break;

            // The friend no longer exists, so the id is dropped from the gift and friend lists
            // before rebuilding.
            case -2:
                FloatingMessage.OpenByResources(TeldatiaModuleManager.dataModule.GetGameText("FRIEND_NOT_EXIST"));
                TeldatiaModuleManager.dataModule.friendService.RemoveFriendFromGiftList(interactFriendIdx);
                TeldatiaModuleManager.dataModule.friendService.RemoveFriendFromList(interactFriendIdx);
                UpdateFriendList();
                break;

            // A gift was already sent; the id is dropped from the gift list only and the list
            // rebuilt.
            case -3:
                FloatingMessage.OpenByResources(TeldatiaModuleManager.dataModule.GetGameText("FRIEND_HAD_SEND_GIFT"));
                TeldatiaModuleManager.dataModule.friendService.RemoveFriendFromGiftList(interactFriendIdx);
                UpdateFriendList();
                break;

            // The send cap is reached; the rebuild redraws the buttons and count label from
            // current data.
            case -4:
                FloatingMessage.OpenByResources(TeldatiaModuleManager.dataModule.GetGameText("FRIEND_FULL_OF_SEND_TIMES"));
                UpdateFriendList();
                break;
        }
        // Cleared after the reply so a stale id is not reused by the next request.
        interactFriendIdx = -1;
    }
    
    public void SendDeleteFriendPacket(int friendIdx_)
    {
        // The delete cap is checked before sending; e.g. 3 deletes against a limit of 3 shows the
        // message and sends nothing.
        if(TeldatiaModuleManager.dataModule.playerService.DeleteFriendCount>=
                TeldatiaModuleManager.dataModule.friendService.deleteLimit)
        {
            FloatingMessage.OpenByResources(TeldatiaModuleManager.dataModule.GetGameText("FRIEND_FULL_OF_DELETE_TIMES"));
            return;
        }
        if (TeldatiaModuleManager.dataModule.friendService.Friends == null ||
                TeldatiaModuleManager.dataModule.friendService.Friends.Count <= 0)
        {
            UpdateFriendList();
            return;
        }
        this.interactFriendIdx = friendIdx_;
        DeleteFriendPacket packetData = new DeleteFriendPacket();
        packetData.id = friendIdx_;
        View.SendPacketToServer<DeleteFriendPacketRes>(packetData, OnReceiveDeleteFriendPacketToDo, true);
    }

    private void OnReceiveDeleteFriendPacketToDo(DeleteFriendPacketRes packetRes_)
    {
        switch (packetRes_.errorCode)
        {
            // Success removes the friend from the gift and friend lists, refreshes battle helper
            // state for the id, counts one more delete and rebuilds.
            case 0:
                TeldatiaModuleManager.dataModule.friendService.RemoveFriendFromGiftList(interactFriendIdx);
                TeldatiaModuleManager.dataModule.friendService.RemoveFriendFromList(interactFriendIdx);
                TeldatiaModuleManager.dataModule.battleService.UpdateBattleHelperState(interactFriendIdx);
                TeldatiaModuleManager.dataModule.playerService.DeleteFriendCount++;
                UpdateFriendList();
                break;

            case -1:
                FloatingMessage.OpenByResources(TeldatiaModuleManager.dataModule.GetGameText("FRIEND_UNKNOWN_ERROR"));
                break;

            // The friend is already gone, so the same cleanup runs without counting a delete.
            case -2:
                FloatingMessage.OpenByResources(TeldatiaModuleManager.dataModule.GetGameText("FRIEND_NOT_EXIST"));
                TeldatiaModuleManager.dataModule.friendService.RemoveFriendFromGiftList(interactFriendIdx);
                TeldatiaModuleManager.dataModule.friendService.RemoveFriendFromList(interactFriendIdx);
                TeldatiaModuleManager.dataModule.battleService.UpdateBattleHelperState(interactFriendIdx);
                UpdateFriendList();
                break;


            default:
                TeldatiaDebug.Log("收到未做處理的errorCode : " + packetRes_.errorCode);
                break;
        }
        interactFriendIdx = -1;
    }
}

/*
 * Displays a friend system information window with gift and delete counts against their limits. A
 * static instance set in Awake and cleared in OnDestroy lets OpenByResources reuse an existing
 * window; otherwise GetFrontView supplies one and OpenByScene runs in its callback.
 */
using UnityEngine;
using Packet;

public class FriendSystemInformationUIControl : FrontView {

    [SerializeField] UIButton closeButton;
    [SerializeField] UIPanel scrollViewPanel;
    [SerializeField] UILabel sendGiftCountText;
    [SerializeField] UILabel deleteFriendCountText;
    [SerializeField] UILabel informationContentText;

    private static FriendSystemInformationUIControl inst;

    private void Awake()
    {
        inst = this;
    }

    private void Start()
    {
        EventDelegate.Add(closeButton.onClick, OnCloseButtonClickedToDo);
    }

    public static  void OpenByResources()
    {
        if (inst == null)
        {
            GetFrontView<FriendSystemInformationUIControl>(friendSystemInformationUICtrl =>
            {
                friendSystemInformationUICtrl.OpenByScene();
            });
        }
        else
        {
            inst.OpenByScene();
        }
    }

    public void OpenByScene()
    {
        sendGiftCountText.text = string.Empty;
        deleteFriendCountText.text = string.Empty;
        // At or over a limit the count gets an NGUI red color tag prefix, e.g. 20 sends with limit
        // 20 gives [FF0000]20/20, while 5 sends gives plain 5/20.
        if (TeldatiaModuleManager.dataModule.playerService.SendGiftCount >= TeldatiaModuleManager.dataModule.playerService.FriendsLimit)
        {
            sendGiftCountText.text = "[FF0000]";
        }
        sendGiftCountText.text += TeldatiaModuleManager.dataModule.playerService.SendGiftCount + "/" + TeldatiaModuleManager.dataModule.playerService.FriendsLimit;
        if (TeldatiaModuleManager.dataModule.playerService.DeleteFriendCount >= TeldatiaModuleManager.dataModule.friendService.deleteLimit)
        {
            deleteFriendCountText.text = "[FF0000]";
        }
        deleteFriendCountText.text += TeldatiaModuleManager.dataModule.playerService.DeleteFriendCount + "/" + TeldatiaModuleManager.dataModule.friendService.deleteLimit;
        Open(null);
        // Set after Open so the scroll panel draws one depth above topDepth.
        scrollViewPanel.depth = topDepth + 1;
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        inst = null;
    }

    private void OnCloseButtonClickedToDo()
    {
        OnClose();
    }
}

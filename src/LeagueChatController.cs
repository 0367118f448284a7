/*
 * Keeps the league window's chat button in step with the shared chatroom module and forwards chat
 * actions to it. Update polls the module's isChatGetNewMessage flag every frame and only calls
 * UpdateStatus when the flag differs from the cached nowStatus. That copies the flag and toggles
 * the new-message effect. SetupPrivateChat sets the private chat target and switches the channel
 * to PRIVATE; OnChatClick and CloseChatWindow show and hide the chatroom.
 */
using UnityEngine;
using Packet;
/// <summary>
/// 聯盟窗開啟時同時開啟的聊天控制元件
/// </summary>
public class LeagueChatController : MonoBehaviour 
{
    [Tooltip("聊天按鈕")]
    public UIButton BtnChat;
    [Tooltip("有新訊息特效")]
    public GameObject haveNewMessage;
    /// <summary>
    /// Last flag value shown, so the effect is only toggled when the flag actually changes.
    /// </summary>
    private bool nowStatus = false;

    private ChatroomModule chatroomModule;

    void Update()
    {
        if(TeldatiaModuleManager.chatroomModule.isChatGetNewMessage != nowStatus)
        {
            UpdateStatus();
        }
    }

    /// <summary>
    /// 更新狀態
    /// </summary>
    private void UpdateStatus()
    {
        nowStatus = TeldatiaModuleManager.chatroomModule.isChatGetNewMessage;
        if (haveNewMessage != null)
        {
            haveNewMessage.SetActive(nowStatus);
        }
    }

    /// <summary>
    /// 設定私聊對象為LeagueAttack對應的成員
    /// </summary>
    public void SetupPrivateChat(string targetName, int targetId, long leaagerId)
    {
        // Only the id, leader partner id and name come from the caller; inviteCode "0" and lv 1
        // are fixed values.
        TeldatiaModuleManager.chatroomModule.SetPrivateChatMember(new ChatMember() { 
            playerId = targetId, leaderPartnerId = leaagerId, nickname = targetName, inviteCode = "0", lv = 1
        });
        TeldatiaModuleManager.chatroomModule.chatChannelType = ChatChannelType.PRIVATE;
    }
    
    public void OnChatClick()
    {
        TeldatiaModuleManager.chatroomModule.Show(this.gameObject);
    }

    public void CloseChatWindow()
    {
        TeldatiaModuleManager.chatroomModule.Hide(false);
    }

    #region 自動生成
	[ContextMenu("建立連結")]
    public void SetupInspector()
    {
        this.BtnChat = this.transform.FindChild("BtnChat").GetComponent<UIButton>();

        // Clearing first keeps repeated menu runs from adding OnChatClick more than once.
        this.BtnChat.onClick.Clear();
        EventDelegate.Add(this.BtnChat.onClick, this.OnChatClick);
    }
    #endregion
}

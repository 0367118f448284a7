using UnityEngine;

public class ChatMessageHereIcon_ListCell : MonoBehaviour {

	public ChatMemberListStructure chatMemberStructure;

	[Tooltip("私密聊天對象列表元素新訊息")]
	public GameObject targetChatNewTeg;

	[Tooltip("玩家頭像")]
	public UITexture heroIcon;			// 頭像


	public void Init ()
	{
		// The portrait is the icon of the member's leader partner; a partner missing from the
		// settings leaves none.
		PartnerData partnerData = TeldatiaModuleManager.dataModule.partnerService.GetPartnerDataByID(chatMemberStructure.chatMember.leaderPartnerId);
		if (partnerData != null)
			GUIModule.SetTexture(heroIcon, partnerData.icon);

		// The new-message marker follows the member's unread flag.
		targetChatNewTeg.SetActive( chatMemberStructure.hasNewMessage );
	}
}

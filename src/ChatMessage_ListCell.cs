/*
 * List cell showing a chat member's portrait, taken from the leader partner's icon when the
 * settings have that partner, and nickname; a click opens the member's info window. Init reads
 * chatMember, so it must be assigned first.
 */
using UnityEngine;

public class ChatMessage_ListCell : MonoBehaviour {

	public Packet.ChatMember chatMember;

	public UITexture heroIcon;
	public UILabel nameText;
	public UILabel message;

	public void Init()
	{
		PartnerData partnerData = TeldatiaModuleManager.dataModule.partnerService.GetPartnerDataByID(chatMember.leaderPartnerId);
		if (partnerData != null)
			GUIModule.SetTexture(heroIcon, partnerData.icon);
		nameText.text = chatMember.nickname;                
        
    }
    public void OnClick_OpenInfo()
    {
        FriendInfoWindow.OpenByResources(chatMember.playerId, null);
    }
}

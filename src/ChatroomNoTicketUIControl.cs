/*
 * Popup shown when the player tries to use a loudspeaker. It offers to use the item when the bag
 * holds any and to buy one otherwise. Open fills the icon, message and cost, then shows the popup.
 */
using UnityEngine;
using System.Linq;

public class ChatroomNoTicketUIControl : MonoBehaviour {

	[Tooltip("關閉大聲公視窗")]
	public UIButton BtnClose;

	[Tooltip("item Icon")]
	public UITexture itemIcon;

	[Tooltip("文字訊息")]
	public UILabel contentMessage;

	[Tooltip("使用大聲公")]
	public UIButton BtnUseLoudspeaker;

	[Tooltip("購買大聲公")]
	public UIButton BtnBuyLoudspeaker;

	public UILabel BuyLoudspeakerCost;

	public void Open()
	{
		var ItemData = TeldatiaModuleManager.dataModule.bagService.GetItemDataById(1701001016);
		GUIModule.SetTexture(itemIcon, ItemData.spriteName);

		// Exactly one of the two buttons is visible.
		var hasLoudSpeaker = TeldatiaModuleManager.dataModule.bagService.FindByItemId(1701001016).amount > 0;
		BtnUseLoudspeaker.gameObject.SetActive(hasLoudSpeaker);
		BtnBuyLoudspeaker.gameObject.SetActive(!hasLoudSpeaker);
		
		var message = hasLoudSpeaker ? TeldatiaModuleManager.dataModule.GetGameText("CHAT_USE_LOUD_SPEAKER_MESSAGE") : TeldatiaModuleManager.dataModule.GetGameText("CHAT_BUY_LOUD_SPEAKER_MESSAGE");
		contentMessage.text = message;

		var Settings = TeldatiaModuleManager.dataModule.LoadSourceData<BuyLpData>();
		var buyLoudSpeakerData = Settings.FirstOrDefault(x => x.id == 999);
		// The cost comes from the BuyLpData entry with id 999.
		BuyLoudspeakerCost.text = buyLoudSpeakerData.costShopCoin.ToString();

		gameObject.SetActive( true );
	}
	
	public void OnClick_BtnCloseNoTicketWindow()
	{
		gameObject.SetActive( false );
	}

	public void OnClick_BtnUseLoudspeaker()
	{
		var useLoudSpeakerPack = TeldatiaModuleManager.dataModule.bagService.FindByItemId(1701001016);
		Packet.Pack pack = new Packet.Pack ();
		pack.id = useLoudSpeakerPack.id;
		pack.itemId = useLoudSpeakerPack.itemId;
		// One unit is sent, carrying the bag entry's id and item id.
		pack.amount = 1;
		
		StartCoroutine( TeldatiaModuleManager.chatroomModule.SyncChatUseItem( pack ) );

		// Hides the close button's grandparent, not necessarily this object.
		var noTicketWindow = BtnClose.transform.parent.parent;
		noTicketWindow.gameObject.SetActive( false );
	}

	public void OnClick_BtnBuyLoudspeaker()
	{
		// 開啟提示視窗
		System.Action missedCallBack = () =>
		{
			this.OnClick_BtnCloseNoTicketWindow();
		};
		TeldatiaModuleManager.chatroomModule.SendBuyLoudSpeakerPacket( missedCallBack );
	}
}

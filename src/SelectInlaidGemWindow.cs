/*
 * Lists the player's gem items as selectable entries, asks for confirmation when one is picked,
 * and sends an inlay request for one hole of one piece of equipment. OpenSelectInlaidGem stores
 * the equipment and hole, shows the window and starts LoadSingleUI, which builds one entry per
 * distinct gem item id under the grid. GemSelected runs when an entry is picked. Its confirmed
 * action disables every entry's button, records the gem id in currentSelectedGemID and sends the
 * packet. OnReceiveInlaidGemPacketToDo later reads that id to update the hole and the bag, and
 * CloseSelectInlaidGem destroys the entries and resets the selection so the next open rebuilds
 * them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/*======================================================================================
 * DATE : 2016/03/18
 *PARAM : 鑲嵌寶石選擇介面
 *======================================================================================*/
public class SelectInlaidGemWindow : MonoBehaviour {
//==============宣告區===========
	private Packet.Equipment     equipment;         // 裝備資料
	private Packet.EquipmentHole equipmentHole;     // 裝備孔資料

	[SerializeField] private GameObject      tempSingleSelectedGemObject;   // 單一寶石物件
	[SerializeField] private UIButton        closeButton;                   // 關閉介面
	[SerializeField] private UIPanel         scrollViewPanel;               // ScrollView Panel
	[SerializeField] private UIGrid          gemGrid;                       // 寶石Grid
	[SerializeField] private InlaidGemWindow inlaidGemWindow;               // 鑲嵌寶石介面
	private List<SingleSelectedGemUI> singleGemUIs 		= new List<SingleSelectedGemUI>();  // 單一寶石清單

    /// <summary>
    /// Gem item id that was confirmed and sent, read back by the response handler; it is -1 while
    /// nothing is pending and is reset to -1 on close.
    /// </summary>
    private long currentSelectedGemID = -1;

//==============方法區===========
	#region UI
	/// <summary>
	/// 開始執行
	/// </summary>
    void Start()
    {
		EventDelegate.Add(closeButton.onClick, OnCloseButtonClickedToDo);
    }

	/// <summary>
	/// 開啟寶石選擇介面
	/// </summary>
	/// <param name="equipment_">Equipment_.</param>
	/// <param name="equipmentHole_">Equipment hole_.</param>
	public void OpenSelectInlaidGem(Packet.Equipment equipment_, Packet.EquipmentHole equipmentHole_)
	{
		equipment     = equipment_;
		equipmentHole = equipmentHole_;
		this.gameObject.SetActive(true);
		// Places the scroll panel one depth above the inlaid gem window so the list draws on top
		// of it.
		scrollViewPanel.depth = inlaidGemWindow.WINDOW_DEPTH + 1;
		StartCoroutine("LoadSingleUI");
	}

	/// <summary>
	///  建立寶石單一UI
	/// </summary>
	/// <returns>The single U.</returns>
	private
	IEnumerator LoadSingleUI() {
		List<Packet.Pack> gemItems_ = TeldatiaModuleManager.dataModule.bagService.items.Where(x =>
            x.detail.type == (int)Constants.ItemType.GEM).ToList();
	
		string[] gemIconNames_ = gemItems_.Select(x => x.detail.spriteName).ToArray();
		
		DynamicBatchingTexture dbTexture_ = null;
		// Waits until a batched texture is built from all gem sprite names, so dbTexture_ is
		// already set before any entry receives it.
		yield return StartCoroutine(TeldatiaModuleManager.guiModule.CreateDynamicBatchingTexture(gemIconNames_, tex_ => {
			dbTexture_ = tex_;
		}));
		
		for (int i = 0; i < gemItems_.Count; ++i)
		{
			// An entry is reused when one for the same gem item id already exists, so two bag
			// packs of one gem id give a single entry.
			SingleSelectedGemUI selectedGemUI_ = singleGemUIs.FirstOrDefault(x => x.GEM_ITEM_ID == gemItems_[i].detail.id);
			if (selectedGemUI_ == null)
			{
			    GameObject gemObject_ = Instantiate(tempSingleSelectedGemObject);
				selectedGemUI_ = gemObject_.GetComponent<SingleSelectedGemUI>();
				selectedGemUI_.SetGem(gemItems_[i].detail.id, this, dbTexture_);
			    singleGemUIs.Add(selectedGemUI_);
			    gemObject_.transform.parent  = gemGrid.transform;
				gemObject_.transform.localScale = Vector3.one;
			}
		}
		
		gemGrid.Reposition();
	}

	/// <summary>
	/// 關閉介面
	/// </summary>
	public void CloseSelectInlaidGem()
	{
		for (int i = 0; i < singleGemUIs.Count; ++i) {
			// Entries are destroyed at once rather than at frame end, and the list is then
			// cleared, so a following LoadSingleUI finds no stale match to reuse.
			DestroyImmediate(singleGemUIs[i].gameObject);
		}
		singleGemUIs.Clear();
        currentSelectedGemID = -1;
		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// 切換按鈕顯示
	/// </summary>
	/// <param name="isOpen_">If set to <c>true</c> is open.</param>
	private
	void SwitchButton(bool isOpen_)
	{
		for (int i = 0; i < this.singleGemUIs.Count; i++) {
			this.singleGemUIs[i].SwitchButton(isOpen_);
		}
	}
	#endregion
	
	#region callback
	/// <summary>
	/// 當寶石被選取
	/// </summary>
	/// <param name="gemItemID_">Gem item I d_.</param>
	public
	void GemSelected(long  gemItemID_)
	{
		var gemData      = TeldatiaModuleManager.dataModule.bagService.GetItemDataById(gemItemID_);
		var equipData    = TeldatiaModuleManager.dataModule.bagService.GetItemDataById(this.equipment.equipId);

		// Runs only if the player accepts the confirmation; the second action passed to the window
		// is null, so declining leaves the window as it was.
		System.Action selectedAction = delegate {
			this.SwitchButton(false);
			// The buttons stay disabled until the next server message event, when
			// ReceiveServerMessageToDo turns them back on.
			TeldatiaModuleManager.eventModule.RegisterHandler(TeldatiaEventType.ReceiveServerMessagePacket, ReceiveServerMessageToDo, 1);
			Packet.InlaidGemPacket inlaidGemPacket   = new Packet.InlaidGemPacket();
			inlaidGemPacket.equipmentSid = this.equipment.sid;
			inlaidGemPacket.gemItemId    = gemItemID_;
            currentSelectedGemID = gemItemID_;
            inlaidGemPacket.holeIndex    = this.equipmentHole.holeIndex;
			View.SendPacketToServer<Packet.InlaidGemPacketRes>(inlaidGemPacket, OnReceiveInlaidGemPacketToDo,true);
		};

        string title          = TeldatiaModuleManager.dataModule.GetGameText("EQUIP_INLAID_HINT_TITLE");
        string message        = TeldatiaModuleManager.dataModule.GetGameText("EQUIP_INLAID_HINT_MESSAGE",gemData.name,equipData.name);
        string acceptableText = TeldatiaModuleManager.dataModule.GetGameText("PARTNER_BUTTON_TEXT_CONFIRM");
        string cancelText     = TeldatiaModuleManager.dataModule.GetGameText("PARTNER_BUTTON_TEXT_WAIT");
		NewMessageWindow.TwoButton(title, message, false, selectedAction, null, acceptableText, cancelText);
	}

	/// <summary>
	/// 收到鑲嵌寶石封包
	/// </summary>
	/// <param name="packetRes_">Packet res_.</param>
	private
	void OnReceiveInlaidGemPacketToDo(Packet.InlaidGemPacketRes packetRes_)
	{
		switch (packetRes_.errorCode)
		{
			// On success the hole takes the gem item's value as its ability id and one gem is
			// removed from the bag. Then the window closes for this hole index and the ability
			// upgrade animation check runs.
			case 0:
                TeldatiaModuleManager.audioMoule.PlaySE("se_equip_05");

                var selectedGem = TeldatiaModuleManager.dataModule.bagService.GetItemDataById(currentSelectedGemID);
					
					equipmentHole.gemAbilityId = selectedGem.value;
					
					Packet.Pack item = TeldatiaModuleManager.dataModule.bagService.FindByItemId(selectedGem.id);

					TeldatiaModuleManager.dataModule.bagService.DecreaseItemAmount(item.id, 1);

					inlaidGemWindow.CloseSelectGemWindow(equipmentHole.holeIndex);
					inlaidGemWindow.CheckShowAbilityUpgradeAnimation();
				break;
			
			// Only these error codes open an error window; any other non-zero code matches no case
			// and nothing is shown.
			case -201104:
			case -201103:
            case -201102:
            case -201101:
			string errorTitle = TeldatiaModuleManager.dataModule.GetGameText("ERROR_WINDOW_TITLE");
			NewMessageWindow.ErrorCode(errorTitle, packetRes_.errorCode);
            break;
		}
	}

	/// <summary>
	/// 當收到伺服器訊息，則開啟按鈕。Receives the server message to do.
	/// </summary>
	/// <param name="param_">Parameter_.</param>
	private
	void ReceiveServerMessageToDo(object[] param_)
	{
		this.SwitchButton(true);
	}


	/// <summary>
	///  按下關閉按鈕
	/// </summary>
	private
	void OnCloseButtonClickedToDo()
	{
		inlaidGemWindow.CloseSelectGemWindow();
	}
	#endregion
}

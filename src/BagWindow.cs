/*
 * Drives the bag screen. It builds per-category title and grid pairs under ListTop and fills each
 * grid with icon entries from the bag manager's item lists. It shows the picked item in the detail
 * panel and sends use-item and gem-synthesis requests, whose responses refresh the list. Opening
 * runs OpenByScene, which starts Initialize and then OnStart; OnStart waits for CreateAtlas, then
 * picks a category tab, which runs CreateLabel before UpdateBagList. The field newSelect is the
 * shared key into Manager.BagItemList and Manager.BagType, and every tab handler sets it before
 * the list is rebuilt.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using Packet;

/**
 * @class	BagWindow
 * @brief	背包介面的控制器。
 * 
 * 含有三種可能功能:
 * 1. 查詢道具資料與使用道具(產生),
 * 2. 碎片合成(繼承DetailFunction),
 * 3. 道具合成。
 * 
 */
public class BagWindow : FrontView
{
	#region Var Field
	/// <summary>
	/// Gets or sets the bag window instance.
	/// </summary>
	/// <value>The instance.</value>
	public static BagWindow Inst { get; private set; }

	/// <summary>道具詳細資料介面</summary>
	[Tooltip("道具詳細資料介面")]
	public PackItemContent ItemContent;
	
	/// <summary>列表上層</summary>
	[Tooltip("列表上層")]
	public GameObject ListTop;
	
	/// <summary>道具分類標題</summary>
	[Tooltip("道具分類標題")]
	public GameObject TitlePrefab;
	
	/// <summary>列表的Grid</summary>
	[Tooltip("列表的Grid")]
	public GameObject ListGrid;
	
	/// <summary>道具圖示</summary>
	[Tooltip("道具圖示")]
	public GameObject ItemPrefab;
	
	/// <summary>道具列表編排用Table</summary>
	[Tooltip("道具列表編排用Table")]
	public UITableVertical ListTable;
	
	/// <summary>道具種類按鈕上的New提示</summary>
	[Tooltip("道具種類按鈕的New提示")]
	public GameObject[] TypeButtonNew;
	
	/// <summary>標籤按鈕</summary>
	[Tooltip("標籤按鈕")]
	public UIButton[] LabelButton;

	/// <summary>
	/// Sprite names put onto the label buttons per category in CreateLabel; each colour pair gives
	/// the resting sprite and the pressed sprite.
	/// </summary>
	string LabelButtonRedNormal = "BtnSortKNormal";
	string LabelButtonRedActive = "BtnSortKActive";
	string LabelButtonYellowNormal = "BtnSortFNormal";
	string LabelButtonYellowActive = "BtnSortFActive";
	string LabelButtonGreenNormal = "BtnSortINormal";
	string LabelButtonGreenActive = "BtnSortIActive";
	string LabelButtonBlueNormal = "BtnSortHNormal";
	string LabelButtonBlueActive = "BtnSortHActive";

	/// <summary>
	/// Index into Manager.BagItemList and Manager.BagType for the open category, as set by the tab
	/// handlers: 4 props, 3 material, 1 partner, 2 gem. It starts on props.
	/// </summary>
	int newSelect = 4;
	/// <summary>
	/// Static so it holds across calls while the view is still being fetched asynchronously,
	/// keeping a second OpenByResources from requesting it again.
	/// </summary>
	static bool isOpening = false;
	BagManager Manager;

	/// <summary>
	/// Title and grid objects are kept in step: entry i of each belongs to section i of the current
	/// category. Both lists only grow, and unused entries are hidden.
	/// </summary>
	List<GameObject> titleList;
	List<GameObject> typeGridList;

	DynamicBatchingTexture BagDynamicTexture;
	/// <summary>
	/// Textures loaded one by one for icons not in the batched atlas, keyed by sprite name so a
	/// loaded texture is reused instead of loaded again.
	/// </summary>
	Dictionary<string, Texture2D> PiecemealTexture;

	#endregion

	#region private function

	/**
	 * @fn void OpenByScene(object)
	 *
	 * @brief	場景開啟時。
	 *
	 * @date	2014/4/23
	 * 
	 * @param	param	參數。
	 */
	private void OpenByScene(object param = null)
	{
		Open();
		ListTop.GetComponent<UIPanel>().depth = GetComponent<UIPanel>().depth + 1;
		// StartCoroutine runs Initialize up to its first yield at once, so on a first open Manager
		// and the lists exist before OnStart begins using them.
		StartCoroutine(Initialize(param));
		StartCoroutine(OnStart(param));
	}

	private IEnumerator Initialize(object param)
	{
		Inst = this;
		Manager = GetComponent<BagManager>();						
		if (Manager == null) {
			Manager = gameObject.AddComponent<BagManager>();
		}
		titleList = new List<GameObject>();
		typeGridList = new List<GameObject>();
		BagDynamicTexture = new DynamicBatchingTexture();
		PiecemealTexture = new Dictionary<string, Texture2D>();
		
		// Destroy all GameObject
		for (int i = 0; i < ListTop.transform.childCount; i++)
		{
			// Unity defers Destroy to the end of the frame, so childCount stays fixed during the
			// loop and forward indexing visits every child left from a previous open.
			GameObject more = ListTop.transform.GetChild(i).gameObject;
			Destroy(more);
		}
		yield return null;
	}
	/**
	 * @fn IEnumerator OnStart()
	 *
	 * @brief	開始。
	 *
	 * @date	2014/4/23
	 * 
	 * @returns	An enumerator that allows foreach to be used to process on start in this collection.
	 */
	private IEnumerator OnStart(object param)
	{
		// The atlas is built before any tab click so the icons set by UpdateBagList can be found
		// in BagDynamicTexture.
		yield return StartCoroutine(CreateAtlas());
		if (ItemContent != null) {
			ItemContent.ClearData();
		}
		DataModule dataModule = TeldatiaModuleManager.dataModule;
		// Click the correct level tab and list data.
		if (param != null)
		{
			// param is a two-entry list: entry 0 the category as an int, entry 1 a Packet.Pack to
			// preselect or null. OnTypeClick and the item-select handlers store lists of the same
			// shape through ViewManager.
			var paramList = (List<object>)param;
			Constants.PackType pageType = (Constants.PackType)(int)paramList[0];
			switch (pageType)
			{
				case Constants.PackType.Props:
					OnPropsClick();
					break;
				case Constants.PackType.Material:
					OnMaterialClick();
					break;
				case Constants.PackType.Partner:
					OnPartnerClick();
					break;
				case Constants.PackType.Gem:
					OnGemClick();
					break;
				default:
					OnPropsClick();
					break;
			}
			if (paramList[1] != null)
			{
				Packet.Pack selectItem = (Packet.Pack)paramList[1];
				BagListItemSelect(selectItem);
			}
		}
		else {
			OnPropsClick();
		}
		// The templates are hidden after the tab click, so only their clones under ListTop stay
		// visible; the clones were activated when created.
		TitlePrefab.SetActive(false);
		ListGrid.SetActive(false);
		ItemPrefab.SetActive(false);
		UpdateTypeButton();
		LoadingAnimation.Close();

		yield return null;
	}
	#endregion

	#region public function
	/// <summary>
	/// Opens the by resources.
	/// </summary>
	/// <param name="param">Parameter.</param>
	public static void OpenByResources(object param = null)
	{
		// Ignores calls while a first load is pending; the flag is cleared in the load callback
		// and in OnDestroy.
		if (isOpening)
		{
			return;
		}

		ViewManager.SetupOpenWindow(SystemIdEnum.BAG, param);
		if (Inst == null)
		{
			isOpening = true;
			// On a first open the window is fetched asynchronously and opened in the callback;
			// later opens reuse Inst directly.
			GetFrontView<BagWindow>((window) =>
			{
				isOpening = false;
				window.OpenByScene(param);
			});
		}
		else
		{
			Inst.OpenByScene(param);
		}
	}

	public override void OnClose()
	{
		ViewManager.RemoveOpenWindow();
		if (ViewManager.Inst.CurrentView is HomepageView)
		{
			((HomepageView)(ViewManager.Inst.CurrentView)).ResetHomePageHint();
		}
		base.OnClose();
	}

	/// <summary>
	/// Raises the destroy event.
	/// </summary>
	public override void OnDestroy()
	{
		isOpening = false;
		// Clearing the static instance makes the next OpenByResources fetch a fresh view instead
		// of reusing this one.
		Inst = null;
		Manager.ClearNewTag();
		base.OnDestroy();
	}
	#endregion


	#region on button click
	/**
	 * @fn void OnHomeClick()
	 *
	 * @brief	返回首頁按鈕的事件處理。
	 *
	 * @date	2014/4/23
	 */
	public void OnHomeClick()
	{
		TeldatiaModuleManager.guiModule.ChangeViewToHomepage();
	}
	/// <summary>
	/// Raises the props click event.
	/// </summary>
	public void OnPropsClick()
	{
		newSelect = 4;
		OnTypeClick(Constants.PackType.Props);
	}
	/// <summary>
	/// Raises the material click event.
	/// </summary>
	public void OnMaterialClick()
	{
		newSelect = 3;
		OnTypeClick(Constants.PackType.Material);
	}
	/// <summary>
	/// Raises the partner click event.
	/// </summary>
	public void OnPartnerClick()
	{
		newSelect = 1;
		OnTypeClick(Constants.PackType.Partner);
	}
	/// <summary>
	/// Raises the gem click event.
	/// </summary>
	public void OnGemClick()
	{
		newSelect = 2;
		OnTypeClick(Constants.PackType.Gem);
	}
	public void OnLabelButtonClick(int labelButtonNumber)
	{
		TeldatiaDebug.Log(labelButtonNumber);
		int index = labelButtonNumber;
		UIScrollView scroll = ListTop.GetComponent<UIScrollView>();
		scroll.DisableSpring();

		// The scroll target is the vertical distance from the hidden TitlePrefab template to the
		// chosen title, negated; only y is kept, so the list scrolls without sideways shift. A
		// title 300 units below the template gives a target y of 300. index must be within
		// titleList.
		Vector3 displace = (titleList[index].transform.position - TitlePrefab.transform.position)*-1;
		Vector3 newPosition = new Vector3(0, displace.y, 0);
		scroll.MoveAbsolute(newPosition);
	}
	/**
	 * @fn void OnTypeClick(Constants.PackType)
	 *
	 * @brief	類型按鈕的事件處理。
	 *
	 * @date	2014/4/23
	 * 
	 * @param	btnType	儲存道具的類型。
	 */
	protected void OnTypeClick(Constants.PackType btnType)
	{
		// CreateLabel runs first because it makes sure typeGridList has one grid per section,
		// which UpdateBagList indexes into. UpdateBagList does its work before its first yield, so
		// the grids are already filled when the Reposition calls run.
		CreateLabel(newSelect);
		StartCoroutine(UpdateBagList());
		ListTop.GetComponent<UITable>().Reposition();
		ListTable.Reposition();
		UIScrollView scroll = ListTop.GetComponent<UIScrollView>();
		scroll.DisableSpring();
		scroll.ResetPosition();

		// Stores the category with no selected item, so a later reopen returns to this tab.
		ViewManager.SetupOpenWindowParam(new List<object>() { newSelect, null });
	}

	/// <summary>
	/// Raises the bag list item click event.
	/// </summary>
	/// <param name="itemObject">Item object.</param>
	public void OnBagListItemClick(GameObject itemObject)
	{
		if (ItemContent == null)
		{
			return;
		}

		ItemContent.gameObject.SetActive(true);
		// Each list entry carries its Packet.Pack in UISaveData, set by UpdateTypeItem.
		Packet.Pack item = itemObject.GetComponent<UISaveData>().GetData<Packet.Pack>();
		UpdateContentData(item);
		Manager.RemoveNewTag(item.itemId);

		ViewManager.SetupOpenWindowParam(new List<object>() { newSelect, item });
	}
	/// <summary>
	/// Preselect path used by OnStart; unlike the click handler it accepts null and then hides the
	/// detail panel.
	/// </summary>
	void BagListItemSelect(Packet.Pack item)
	{
		if (ItemContent == null)
		{
			return;
		}

		if (item == null)
		{
			ItemContent.gameObject.SetActive(false);
			return;
		}

		ItemContent.gameObject.SetActive(true);
		UpdateContentData(item);
		Manager.RemoveNewTag(item.itemId);

		ViewManager.SetupOpenWindowParam(new List<object>() { newSelect, item });
	}

	void UpdateContentData(Packet.Pack item)
	{
		UISaveData itemObjectData = ItemContent.GetComponent<UISaveData>();
		if (itemObjectData == null)
		{
			itemObjectData = ItemContent.gameObject.AddComponent<UISaveData>();
		}
		// The use and gem handlers read the current item back from this UISaveData, so passing
		// null also clears what they would read.
		itemObjectData.SetData(item);
		ItemContent.TextureIcon.gameObject.SetActive(true);
		if (item != null)
		{
			SetBagIcon(item.detail.spriteName, ItemContent.TextureIcon);
		}
		else {
			ItemContent.TextureIcon.gameObject.SetActive(false);
		}
	}
	/**
	 * @fn void OnUseItemClick()
	 *
	 * @brief	使用道具時的事件處理。
	 *
	 * @date	2014/4/23
	 */
	public void OnUseItemClick(int useAmount, DemandBoxData demandBoxIndex = null)
	{
		if (ItemContent == null)
		{
			return;
		}
		DataModule dataModule = TeldatiaModuleManager.dataModule;
		Packet.Pack item = ItemContent.GetComponent<UISaveData>().GetData<Packet.Pack>();

		// Check If Item is Chest
		if(item.detail.effect == (int)Constants.ItemEffect.Chest && item.detail.value2 != 0)
		{
			// For a chest, detail.value2 holds a key item id; if fewer keys are held than the
			// amount to open, a message shows and nothing is sent.
			Packet.Pack itemKey = TeldatiaModuleManager.dataModule.bagService.FindByItemId(item.detail.value2);
			if(itemKey.amount < useAmount)
			{
				FloatingMessage.OpenByResources( TeldatiaModuleManager.dataModule.GetGameText("CHEST_KEY_INSUFFICIENT"));
				return;
			}
		}

		switch ((Constants.ItemEffect)item.detail.effect)
		{
			case Constants.ItemEffect.ApRecover:
				int apNow = TeldatiaModuleManager.dataModule.playerService.AP;
				// AP items are refused once current AP has reached the limit stored on the AP
				// item's detail; below it the request is sent.
				int apMax = TeldatiaModuleManager.dataModule.bagService.itemAp.detail.limit;
				if (apNow >= apMax)
				{
					NewMessageWindow.Basic(dataModule.GetGameText("USE_AP_ITEM"), dataModule.GetGameText("AP_LIMIT_CANNOT_ADD"));
					return;
				}
				else {
					ManagerSendUseItem(item, useAmount);
				}
				break;
			case Constants.ItemEffect.Megaphone:
				int lpMax = System.Convert.ToInt32(ParameterData.Find(ParameterEnum.LP_MAX));
				int useLpMax = TeldatiaModuleManager.dataModule.bagService.GetItemDataById(1701001016).value;
				int lpNow = TeldatiaModuleManager.dataModule.bagService.FindByItemId(ParameterData.Find(ParameterEnum.POINT_ID_LP)).amount;
				// Megaphone use is refused if it would push LP over LP_MAX. The message reports
				// how many would fit, by integer division: with a maximum of 100, 70 held and 20
				// per item, using 2 gives 110, and (100 - 70) / 20 is 1.
				if ((lpNow + (useLpMax * useAmount)) > lpMax)
				{
					int numberHave = (lpMax - lpNow) / useLpMax;
					MessageWindow.OpenByResources(MessageWindowTypeEnum.Basic, string.Empty,
												  dataModule.GetGameText("BAG_USE_LOUD_SPEAKER_HINT_MESSAGE",
																		  numberHave),
												  null, string.Empty, null, false, string.Empty, " ", -1, true, FrontView.Priority.Depth500);
					return;
				}
				ManagerSendUseItem(item, useAmount);
				break;

			case Constants.ItemEffect.LeagueUse:
				// League items are sent only when the player has joined a league.
				if (dataModule.leagueService.IsAlreadyJoin())
				{
					ManagerSendUseItem(item, useAmount);
				}
				else {
					FloatingMessage.OpenByResources(dataModule.GetGameText("LEAGUE_ALREADY_NOT_JOIN"));
				}
				break;
			default:
				// Only the default branch forwards the demand box choice; a null choice takes the
				// plain call.
				if(demandBoxIndex == null)
				{
					ManagerSendUseItem(item, useAmount);
				}
				else
				{
					ManagerSendUseItem(item, useAmount, demandBoxIndex);
				}

				break;
		}
	}
	void ManagerSendUseItem(Packet.Pack item, int useAmount, DemandBoxData index = null)
	{
		// The loading overlay opened here is closed in OnUseItemRes, whatever the error code.
		LoadingAnimation.Open(LoadingAnimationType.NoMask);
		Manager.UseItem(item, OnUseItemRes, useAmount, index);
	}
	/**
	 * @fn void OnUseItemRes(Packet.UseItemPacketRes)
	 *
	 * @brief	伺服器回應使用道具後的事件處理。
	 *
	 * @date	2014/4/23
	 * 
	 * @param	resPacket	伺服器封包。
	 */
	public void OnUseItemRes(Packet.UseItemPacketRes resPacket)
	{
		if (resPacket.errorCode == 0)
		{
			DataModule dataModule = TeldatiaModuleManager.dataModule;
			// The item is read back from the detail panel, which still holds the used item because
			// UpdateContentData(null) runs only afterwards.
			Packet.Pack item = ItemContent.GetComponent<UISaveData>().GetData<Packet.Pack>();
			switch ((Constants.ItemEffect)item.detail.effect)
			{
				case Constants.ItemEffect.Chest: // Add Chest Item Result
				case Constants.ItemEffect.Reward:	// 內容物改成獎勵列表
					Packet.Acquisition acq = new Packet.Acquisition();
					acq.equipments.AddRange(resPacket.items.equipments);
					acq.treasures.AddRange(resPacket.items.treasures);
					acq.holyTreasures.AddRange(resPacket.items.holyTreasures);
					// Packs with an amount of zero or less are dropped from the reward display.
					acq.packs.AddRange(resPacket.items.packs.Where(x => x.amount > 0));
					acq.sendToMailBox = resPacket.items.sendToMailBox;
					RewardWindow.OpenByResources(acq);
					break;
				case Constants.ItemEffect.DemandBox:

					Packet.Acquisition acquisition = new Packet.Acquisition();
					acquisition.packs.AddRange(resPacket.items.packs.Where(x => x.amount > 0));
					RewardWindow.OpenByResources(acquisition);			

					break;
				case Constants.ItemEffect.Mission:
				case Constants.ItemEffect.AchievementMission: // Add Mission Result
					dataModule.missionService.MissionProgressInit();
					break;
				default:
					break;
			}
			// After a successful use the list is rebuilt and the detail panel cleared; on an error
			// only the overlay is closed.
			StartCoroutine(UpdateBagList());
			UpdateContentData(null);
		}
		LoadingAnimation.Close();
	}
	/// <summary>
	/// Raises the use gem click event.
	/// </summary>
	public void OnUseGemClick()
	{
		// Three material slots, filled in order from forgingMaterials1 to forgingMaterials3 of the
		// item's forging data with their matching amounts.
		ItemAmount[] materials = new ItemAmount[3];
		if (ItemContent == null)
		{
			return;
		}
		// The overlay opens before the forging check, so the early return for items without
		// forging data closes it again.
		LoadingAnimation.Open(LoadingAnimationType.NoMask);
		Packet.Pack item = ItemContent.GetComponent<UISaveData>().GetData<Packet.Pack>();
		ItemAmount resultItem = new ItemAmount();
		resultItem.itemId = item.detail.id;
		// The request asks for one of the selected item as the product.
		resultItem.amount = 1;
		ForgingData ItemforgingData = item.detail.forgingId;
		if (ItemforgingData != null) {
			TeldatiaDebug.Log("forgingListHave");
		} else {
			LoadingAnimation.Close();
			return;
		}

		for (int i = 0; i < 3; i++) {
			ItemAmount itemAmount = new ItemAmount();
			switch (i)
			{
				case 0:
					itemAmount.itemId = ItemforgingData.forgingMaterials1.id;
					itemAmount.amount = ItemforgingData.forgingAmount1;
					break;
				case 1:
					itemAmount.itemId = ItemforgingData.forgingMaterials2.id;
					itemAmount.amount = ItemforgingData.forgingAmount2;
					break;
				case 2:
					itemAmount.itemId = ItemforgingData.forgingMaterials3.id;
					itemAmount.amount = ItemforgingData.forgingAmount3;
					break;
			}
			materials[i] = itemAmount;
		}
		Manager.UseSynthesisGemPacket(resultItem, materials, OnUseGemRes);
	}
	/**
	 * @fn void OnUseGemRes(Packet.SynthesisGemPacketRes)
	 *
	 * @brief	伺服器回應道具合成後的事件處理。
	 *
	 * @date	2014/4/23
	 * 
	 * @param	resPacket	伺服器封包。
	 */
	public void OnUseGemRes(Packet.SynthesisGemPacketRes resPacket)
	{
		// UsedWindow slot 3 is expected to hold the GemUpWindow.
		GemUpWindow gemUp = ItemContent.UsedWindow[3].GetComponent<GemUpWindow>();
		if (resPacket.errorCode == 0)
		{
			StartCoroutine(UpdateBagList());
		}
		LoadingAnimation.Close();
		// The gem window is told the outcome after the overlay closes; the list is refreshed only
		// on success.
		if (gemUp != null)
		{
			gemUp.SynthesisResult(resPacket.errorCode == 0);
		}
	}
	#endregion
	/**
	 * @fn IEnumerator UpdateBagList()
	 *
	 * @brief	更新道具顯示列表。
	 *
	 * @date	2014/4/23
	 * 
	 * @returns	An enumerator that allows foreach to be used to process update bag list in this collection.
	 */
	IEnumerator UpdateBagList()
	{
		if (Manager == null)
		{
			yield break;
		}

		// BagItemList and BagType are both keyed by the category index; BagType gives the ordered
		// item types that become the category's sections.
		List<Packet.Pack> itemList = Manager.BagItemList[newSelect];
		int[] typeMax = Manager.BagType[newSelect];

		for(int i=0; i<typeMax.Length; i++)
		{
			// Section i shows the items whose type equals typeMax[i] and is drawn into
			// typeGridList[i], made by CreateLabel.
			List<Packet.Pack> itemChildrenList = itemList.Where(x => x.detail.type == typeMax[i]).ToList();
			if (typeMax[i] == (int)Constants.ItemType.ActivityTicket)
			{ // Add Activity ticket to Ticket type.
				// The ticket section also gathers invite and optional activity tickets, appended
				// after the plain activity tickets.
				List<Packet.Pack> activityTicketList = itemList.Where(x => x.detail.type == (int)Constants.ItemType.ActivityInviteTicket		||
																	  					  	x.detail.type == (int)Constants.ItemType.ActivityOptionalTicket		).ToList();
				itemChildrenList.AddRange(activityTicketList);
			}
			UpdateTypeItem(typeGridList[i].GetComponent<UIGrid>(), itemChildrenList);

		}
		yield return new WaitForEndOfFrame();

	}
	/**
	 * @fn void UpdateTypeItem(UIGrid, List<Packet.Pack>)
	 *
	 * @brief	更新類型的項目。
	 *
	 * @date	2014/4/23
	 * 
	 * @param	grid		 	A UI grid.
	 * @param	itemList	 	List of items.
	 */
	void UpdateTypeItem(UIGrid grid, List<Packet.Pack> itemList)
	{
		if (grid == null || ItemPrefab == null)
		{
			return;
		}
		// Update grid layout
		int count = grid.gameObject.transform.childCount;
		// The grid is resized to the list by deleting from the last child backwards or adding
		// clones of ItemPrefab. With 5 children and 3 items, children 4 and 3 are removed; with 2
		// children and 5 items, three clones named with 2, 3 and 4 are added.
		if (count > itemList.Count)
		{
			for (int i = count; i > itemList.Count; i--)
			{
				Transform more = grid.gameObject.transform.GetChild(i-1);
				NGUITools.Destroy(more.gameObject);
			}
		}
		else if (itemList.Count > count)
		{
			for (int i = count; i < itemList.Count; i++)
			{
				GameObject more = NGUITools.AddChild(grid.gameObject, ItemPrefab);
				more.name = more.name.Replace("(Clone)", i.ToString());
				more.SetActive(true);
			}
		}
		// List check
		if (itemList.Count != grid.gameObject.transform.childCount)
		{
			Debug.LogError("UpdateTypeItem Count Error....");
		}

		for (int i = 0; i < itemList.Count; i++)
		{
			Transform more = grid.gameObject.transform.GetChild(i);
			UISaveData item = more.GetComponent<UISaveData>();
			if (item == null)
			{
				item = more.gameObject.AddComponent<UISaveData>();
			}
			// Each child gets its Packet.Pack stored for OnBagListItemClick and its icon set
			// through SetBagIcon.
			item.SetData(itemList[i]);
			UITexture textureIcon = more.GetComponent<ShowBagItemIcon>().UITextureIcon;
			SetBagIcon(itemList[i].detail.spriteName, textureIcon);
		}
		grid.Reposition();
	}

	void UpdateTypeButton()
	{
	}

	public void CreateLabel(int packType)
	{
		// Rebuilding a tab clears the detail panel and hides all label buttons, titles and grids,
		// then shows one of each per entry in BagType[packType].
		ItemContent.ClearData();
		CloseLabelButton();
		CloseTitleAndGrid();
		int[] typeMax = Manager.BagType[packType];
		for (int i = 0; i < typeMax.Length; i++)
		{
			// A title and grid pair is created only when this slot has none yet, so switching tabs
			// reuses earlier clones.
			if (i >= titleList.Count)
			{
				GameObject titleTemp = NGUITools.AddChild(ListTop, TitlePrefab);
				titleTemp.name = titleTemp.name.Replace("(Clone)", i.ToString());
				titleList.Add(titleTemp);

				GameObject typeGridTemp = NGUITools.AddChild(ListTop, ListGrid);
				typeGridTemp.name = typeGridTemp.name.Replace("(Clone)", i.ToString());
				typeGridList.Add(typeGridTemp);
			}
			// LabelButton needs at least as many entries as the longest BagType list.
			UIButton UILabelButton = LabelButton[i];
			int typeNumber = typeMax[i];
			UILabelButton.gameObject.SetActive(true);
			ChangeUILabelText(UILabelButton.GetComponentInChildren<UILabel>(), typeNumber);
			// The button sprites follow the category index, with the same values as newSelect;
			// hover and disabled reuse the resting sprite.
			switch(packType)
			{
				case 4:
					UILabelButton.normalSprite   = LabelButtonRedNormal;
					UILabelButton.hoverSprite    = LabelButtonRedNormal;
					UILabelButton.pressedSprite  = LabelButtonRedActive;
					UILabelButton.disabledSprite = LabelButtonRedNormal;
					break;
				case 3:
					UILabelButton.normalSprite   = LabelButtonYellowNormal;
					UILabelButton.hoverSprite    = LabelButtonYellowNormal;
					UILabelButton.pressedSprite  = LabelButtonYellowActive;
					UILabelButton.disabledSprite = LabelButtonYellowNormal;
					break;
				case 1:
					UILabelButton.normalSprite  = LabelButtonGreenNormal;
					UILabelButton.hoverSprite   = LabelButtonGreenNormal;
					UILabelButton.pressedSprite = LabelButtonGreenActive;
					UILabelButton.disabledSprite= LabelButtonGreenNormal;
					break;
				case 2:
					UILabelButton.normalSprite   = LabelButtonBlueNormal;
					UILabelButton.hoverSprite    = LabelButtonBlueNormal;
					UILabelButton.pressedSprite  = LabelButtonBlueActive;
					UILabelButton.disabledSprite = LabelButtonBlueNormal;
					break;
			}
			titleList[i].SetActive(true);
			typeGridList[i].SetActive(true);
			ChangeUILabelText(titleList[i].GetComponentInChildren<UILabel>(), typeNumber);
		}
	}

	void ChangeUILabelText(UILabel label, int type)
	{
		if (label == null)
		{
			return;
		}
	    switch((Constants.ItemType)type)
	    {
		    case Constants.ItemType.Gem:
					label.text = TeldatiaModuleManager.dataModule.GetGameText("BAG_ITEM_TYPE_GEM");
		        break;
		    case Constants.ItemType.Material:
				    label.text = TeldatiaModuleManager.dataModule.GetGameText("BAG_ITEM_TYPE_MATERIAL");
		        break;
		    case Constants.ItemType.Exp:
				    label.text = TeldatiaModuleManager.dataModule.GetGameText("BAG_ITEM_TYPE_EXP");
		        break;
			case Constants.ItemType.Partner:
					label.text = TeldatiaModuleManager.dataModule.GetGameText("BAG_ITEM_TYPE_SLICE_PARTNER");
		        break;
			case Constants.ItemType.TalentCrystal:
					label.text = TeldatiaModuleManager.dataModule.GetGameText("BAG_ITEM_TYPE_TALENT_CRYSTAL");
					break;
			case Constants.ItemType.ActivityTicket:
					label.text = TeldatiaModuleManager.dataModule.GetGameText("BAG_ITEM_TYPE_TICKET");
					break;
			case Constants.ItemType.UseEffect:
					label.text = TeldatiaModuleManager.dataModule.GetGameText("BAG_ITEM_TYPE_EFFECT");
					break;
			case Constants.ItemType.Goods:
					label.text = TeldatiaModuleManager.dataModule.GetGameText("BAG_ITEM_TYPE_GOODS");
					break;
		    default:
					// Types without a text key fall back to the word title followed by the type
					// number.
					label.text = "title" + type.ToString();
		        break;
	    }
	}

	void CloseLabelButton()
	{
		for (int i=0; i<LabelButton.Length; i++)
		{
			LabelButton[i].gameObject.SetActive(false);
		}
	}

	void CloseTitleAndGrid()
	{
		for (int i=0; i<titleList.Count; i++)
		{
			titleList[i].SetActive(false);
		}
		for (int i = 0; i < typeGridList.Count; i++)
		{
			typeGridList[i].SetActive(false);
		}
	}

	/// <summary>
	/// Creates the atlas.
	/// </summary>
	/// <returns>The atlas.</returns>
	IEnumerator CreateAtlas()
	{
		List<Packet.Pack> bagItemList = new List<Packet.Pack>();
		// Items whose spriteName is "-1" are left out of the atlas; the four categories are
		// gathered in props, material, partner, gem order.
		bagItemList.AddRange(Manager.BagItemList[4].Where(x => x.detail.spriteName != "-1").ToList());
		bagItemList.AddRange(Manager.BagItemList[3].Where(x => x.detail.spriteName != "-1").ToList());
		bagItemList.AddRange(Manager.BagItemList[1].Where(x => x.detail.spriteName != "-1").ToList());
		bagItemList.AddRange(Manager.BagItemList[2].Where(x => x.detail.spriteName != "-1").ToList());

		var bagItemNames = new List<string>();
		foreach (var _i in bagItemList)
		{
			bagItemNames.Add(_i.detail.spriteName);
		}
		#region 加疊圖素材
		// One extra name is appended, so the name list ends one longer than the item list.
		bagItemNames.Add("ImgIcon_000");
		#endregion

		// 等待meta資訊建立
		while (bagItemNames.Count != bagItemList.Count+1)
		{
			yield return null;
		}

		// The batched texture replaces the empty one made in Initialize once the callback fires;
		// CreateAtlas finishes only after that coroutine does.
		yield return StartCoroutine(TeldatiaModuleManager.guiModule.CreateDynamicBatchingTexture(bagItemNames.ToArray(), (tex) =>
		{
			BagDynamicTexture = tex;
		}));
	}

	public void SetBagIcon(string textureName, UITexture textueObj)
	{
		// Lookup order: the batched atlas, then textures already loaded singly, then an
		// asynchronous load. A single texture is shown with the full uvRect, unlike an atlas
		// entry.
		if (BagDynamicTexture.spriteTextureDictionary.ContainsKey(textureName))
		{
			TeldatiaModuleManager.guiModule.SetDynamicBatchingTexture(BagDynamicTexture, textureName, textueObj);
		}
		else if (PiecemealTexture.ContainsKey(textureName))
		{
			textueObj.mainTexture = PiecemealTexture[textureName];
			textueObj.uvRect = new Rect(Vector2.zero, Vector2.one);
		}
		else
		{
			StartCoroutine(
				TeldatiaModuleManager.assetModule.LoadAsset<Texture2D>(textureName, tex =>
			{
				textueObj.mainTexture = tex;
				textueObj.uvRect = new Rect(Vector2.zero, Vector2.one);
				// Several icons may request the same name before any load finishes, so only the
				// first texture to arrive is cached.
				if (!PiecemealTexture.ContainsKey(textureName))
				{
					PiecemealTexture.Add(textureName, tex);
				}
			}));
		}
	}
}

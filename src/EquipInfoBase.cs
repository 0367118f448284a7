/*
 * Shows one piece of equipment in a panel and sends the request to identify it. OpenEquipInfo
 * stores the partner and equipment and records the partner's battle power and abilities. It then
 * activates the object and waits until the whole hierarchy is active before filling labels,
 * ability rows, the user icon, gem holes and the set bonus, in that order. Most update methods
 * read the stored equipment, so OpenEquipInfo must run first; ClearEquipInfoUI and CloseEquipInfo
 * drop it. SendIdentifyPacket remembers the identification type so the reply handler knows which
 * ticket to deduct.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class EquipInfoBase : MonoBehaviour {
	
	//決定是一般鑑定還是進階鑑定的 Type
	public enum IdentifyType{
		general,
		advanced,
	};
	
	
	#region [Member]
	
	/// <summary>
	/// Heights that UpdateEquipHole gives to identifyInfoWidget: the first for unidentified
	/// equipment, the other three for one, two or three holes. Any other hole count leaves the
	/// height as it was.
	/// </summary>
	[SerializeField] int notIdentifyWidgetHeight = 95 ;
	[SerializeField] int oneHoleWidgetHeight = 53 ;
	[SerializeField] int twoHoleeWidgetHeight = 108 ;
	[SerializeField] int threeHolesWidgetHeight = 160 ;
	
	//目前打開的裝備資料
	protected Packet.Partner partner;
	protected Packet.Equipment equipment;
	
	
	//另一個窗口關閉時要執行的 function
	System.Action closeEquipInfoFunc;
	
	
	#region [UI Member]
	
	[SerializeField] UITexture		equipIcon;							//裝備ICON
	[SerializeField] UILabel		forgeLevel;							//鍛造等級
	[SerializeField] UITexture		currentUserIcon;					//目前使用者Icon
	[SerializeField] UILabel		useStatus;							//使用狀態
	[SerializeField] UILabel		equipName;							//裝備名稱
	[SerializeField] UISprite		jobIcon;							//職業 icon
	[SerializeField] UILabel		equipDescription;					//裝備說明

	[SerializeField] UILabel powerLevel;								//戰力等級
	
	[SerializeField] UIGrid starGrid;								//星星grid
	[SerializeField] TeldatiaUIStars starIcons;
	
	[SerializeField] List<UILabel> equipAbilityTitles;		//裝備技能
	[SerializeField] List<UILabel> equipAbilityValues;		//裝備技能
	
	[SerializeField] UIScrollView contentScrollView;					//面板 scroll view
	
	[SerializeField] UIWidget identifyInfoWidget;						//鑑定與寶石 Widget
	
	[SerializeField] SuitInfo suitInfo;									//套裝效果
	
	[SerializeField] GameObject notIdentifyHintObject;					//尚未鑑定的提示物件
	[SerializeField] GameObject equipHoleObject;						//裝備洞的物件
	[SerializeField] List<SingleEquipHoleInfo> holeInfos = new List<SingleEquipHoleInfo>();	//裝備洞 object 資訊
	
	#endregion [UI Member]
	
	#region [合成資訊暫存用]

    /// <summary>
    /// Both pairs are stored per open panel; OpenEquipInfo fills the previous values from the
    /// partner's total ability.
    /// </summary>
    protected Dictionary<int, int> prevPartnerAbilities = null; // 合成前的角色能力
    protected Dictionary<int, int> newPartnerAbilities = null; // 合成後的角色能力
    protected int prevBattlePower = 0; // 合成前的角色戰力
    protected int newBattlePower = 0; // 合成後的角色戰力

    #endregion
	
	//輸送的是一般還是進階鑑定封包
	Packet.IdentifyEquipmentPacket.IdentificationType thisTimeIdentifyType;

	#endregion [Member]
	
	#region [OpenEquipInfo]
	
	//打開裝備資訊窗
	public void OpenEquipInfo(Packet.Partner partner_, Packet.Equipment equipment_, System.Action closeEquipInfoFunc_ = null){
		
		//如果裝備資料丟進去是空的，就關閉資訊窗
		if(equipment_ == null){
			// A null equipment clears the panel and returns at once, so no stored field or
			// callback is changed.
			ClearEquipInfoUI();
			return;
		}
		
		//如果夥伴資料丟進去是空的，就會更新不了裝備戰力
		partner = partner_;
		equipment = equipment_;
		closeEquipInfoFunc = closeEquipInfoFunc_;
		
		//紀錄裝備合成前的戰力資訊
		PartnerTotalAbility partnerTotalAbility = TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerTotalAbility(partner);
		this.prevBattlePower = partnerTotalAbility.battlePower;
		this.prevPartnerAbilities = TeldatiaModuleManager.dataModule.partnerService.GetPartnerAbilitiesDictionary(partnerTotalAbility);
		
		this.gameObject.SetActive(true);
		
		//等待物件啟用後再更新
		ViewManager.Inst.StartCoroutine(WaitActive());
	}
	
	System.Collections.IEnumerator WaitActive(){
		
		while(this.gameObject.activeInHierarchy == false){
			yield return 0;
		}
		
		UpdateContent();
		// UpdateSuitInfo is passed as the end callback, so the set bonus and the scroll reset run
		// after the hole section has set the widget height.
		UpdateEquipHole(UpdateSuitInfo);
	}
	
	
	#endregion [OpenEquipInfo]
	
	#region [TeldatiaUpdate]
	
	//UpdateContent
	public void UpdateContent(){
		
		// Comparing this to null uses Unity's overloaded check, so a destroyed component returns
		// here instead of touching its fields.
		if(this == null || this.gameObject == null || this.gameObject.activeInHierarchy == false)
			return;
		
		ItemData equipData = TeldatiaModuleManager.dataModule.equipService.GetEquipData(equipment.equipId);
		
		//取得裝備 icon
		ViewManager.Inst.StartCoroutine( TeldatiaModuleManager.assetModule.LoadAsset<Texture2D>(equipData.spriteName, (tex_) => {
			this.equipIcon.mainTexture = tex_;
		}));
		
		//裝備名稱
		equipName.text = equipData.name;
		
		if(equipDescription != null)
			equipDescription.text = equipData.packDescription;
		
		//鍛造等級
        // 如果鍛造等級為 0 則不顯示 +0
        if (equipment.forgeLv <= 0)
        {
            forgeLevel.text = string.Empty;
        }
        else
        {
		    // A forge level of 3 shows as "+3"; a level of zero or below shows nothing.
		    forgeLevel.text = "+" + equipment.forgeLv;
        }
		
		// 計算裝備戰力
		if(powerLevel !=null)
			powerLevel.text = TeldatiaModuleManager.dataModule.equipService.GetEquipPowerLevel(equipment.detail, equipment.forgeLv).ToString();
		
		//拿取此裝備的職業
		JobData jobData = TeldatiaModuleManager.dataModule.equipService.GetJobDataByID(equipData.lockType);
		if(jobData != null){
			TeldatiaModuleManager.guiModule.ChangeSprite(jobIcon, jobData.iconAtlas, jobData.icon);
		}
		
		// Passes the maximum rank and the current star rank to the star row. The grid is
		// repositioned afterwards so the stars are laid out again.
		starIcons.SetStarIconShow(TeldatiaUIStars.StarShowTypeEnum.switchStarSprite , equipment.detail.rankMax, equipment.starRank);
		
		//最後會重新 Reposition 一次
		starGrid.Reposition();
		
		// The ability rows and the user icon are filled next, then the two virtual button hooks.
		UpdateAbility();

		UpdateEquipUser();
		
		//更新按鈕狀態
		UpdateChangeEquipButton();
		UpdateButton();

        	
	}
	
	//關閉裝備資訊頁面的方式集合
	public void CloseEquipInfo(){
		
		//清除 UI
		ClearEquipInfoUI();
		
		//關閉物件
		this.gameObject.SetActive(false);
		
		//執行關閉時的 callback
		if(closeEquipInfoFunc != null){
			// The callback is cleared after it runs, so a second close does not call it again.
			closeEquipInfoFunc();
			closeEquipInfoFunc = null;
		}
	}
	
	
	//更新裝備資訊
	protected void UpdateAbility()
	{
		ItemData equipData = TeldatiaModuleManager.dataModule.equipService.GetEquipData(equipment.equipId);
        // Abilities come from the equipment data together with forge level and star rank, as a map
        // from ability type to value.
        Dictionary<int, int> equipAbilities = TeldatiaModuleManager.dataModule.equipService.GetEquipAvailableAbilityDic(equipData, equipment.forgeLv, equipment.starRank);

        // 因只有3行技能,因此最多只處理3個能力
        int equipAbilityCount = 0;
        foreach (int abilityType in equipAbilities.Keys)
        {
            // Only three rows are filled. With two abilities, rows 0 and 1 are filled and shown,
            // and the loop after this one hides row 2 and any later title rows. A fourth ability
            // is logged and dropped.
            if (equipAbilityCount >= 3)
            {
                TeldatiaDebug.Log("檢查到裝備能力種類超過三種，請檢查表格 : " + equipment.equipId);
                break;
            }

            equipAbilityTitles[equipAbilityCount].text = TeldatiaModuleManager.dataModule.partnerService.GetPartnerAbilityTypeName(abilityType);
            equipAbilityValues[equipAbilityCount].text = equipAbilities[abilityType].ToString();
            equipAbilityTitles[equipAbilityCount].gameObject.SetActive(true);
            equipAbilityCount++;
        }

        for (int equipAbilityCountLeft = equipAbilityCount; equipAbilityCountLeft < equipAbilityTitles.Count; equipAbilityCountLeft++)
        {
            equipAbilityTitles[equipAbilityCountLeft].gameObject.SetActive(false);
        }
	}
	
	//檢查來源 dictionary 是否有該 ability
	//無的話就新增這個ability進去
	//有的話就覆蓋
	void CheckEquipAbility(int abilityType_, int abilityValue_, ref Dictionary<int, int> dic_)
	{
		// Either branch leaves dic_[abilityType_] equal to abilityValue_, so a duplicate type
		// overwrites the earlier value.
		if(dic_.ContainsKey(abilityType_) == false)
			dic_.Add(abilityType_, abilityValue_);
		else
			dic_[abilityType_] = abilityValue_;
	}
	
	//檢查是誰裝備此裝備
	public void UpdateEquipUser(){
		if(currentUserIcon != null){
			
			// Finds who wears this equipment by its sid. This local partner hides the field of the
			// same name.
			Packet.Partner partner = TeldatiaModuleManager.dataModule.equipService.GetEquipmentUser(equipment.sid);
			
			string iconName = string.Empty;
			
			if(partner == null){
				// With no wearer, a fixed placeholder icon is loaded and the status text reads as
				// unused.
				iconName = "ImgHeroIcon_000";//暫時用此圖
				useStatus.text = TeldatiaModuleManager.dataModule.GetGameText("EQUIP_USE_STATE_NOONE_USE");
				
			}else{
				iconName = partner.detail.icon;
				useStatus.text = TeldatiaModuleManager.dataModule.GetGameText("EQUIP_USE_STATE_USING");
			}
	
			
			ViewManager.Inst.StartCoroutine(	TeldatiaModuleManager.assetModule.LoadAsset<Texture2D>(iconName, (tex_)=>{
					this.currentUserIcon.mainTexture = tex_;
				
					// The icon object is shown only after its texture has loaded.
					this.currentUserIcon.gameObject.SetActive(true);
				}));			
		}
	}
	
	public void UpdateEquipHole(System.Action endFunc_ = null)
	{
		if(this == null || this.gameObject == null || this.gameObject.activeInHierarchy == false)
			return;
		
		//若未鑑定過, 顯示尚未鑑定
		if(equipment.isIdentify == 0)
		{
			// Unidentified equipment shows only the hint and hides the hole section. It still
			// calls endFunc_, so the caller's follow-up runs in both branches.
			notIdentifyHintObject.SetActive(true);
			equipHoleObject.SetActive(false);

			//調整鑑定與寶石窗口
			if(identifyInfoWidget != null)
				identifyInfoWidget.height = notIdentifyWidgetHeight;
            if (endFunc_ != null)
                endFunc_();
			return;
		}
		
		
		notIdentifyHintObject.SetActive(false);
		equipHoleObject.SetActive(true);
		
		int holeAmount = 0;
		ItemData equipData		= TeldatiaModuleManager.dataModule.equipService.GetEquipData(equipment.equipId);
		// The hole count comes from a game parameter for each rarity from 1 to 6. Any other rarity
		// is logged and leaves holeAmount at 0, so every slot without a hole closes.
		switch(equipData.rare){
		case 1:
			holeAmount = System.Convert.ToInt32(ParameterData.Find(ParameterEnum.EMBEDDED_AMOUNT_RARE1));
			break;
		case 2:
			holeAmount = System.Convert.ToInt32(ParameterData.Find(ParameterEnum.EMBEDDED_AMOUNT_RARE2));
			break;
		case 3:
			holeAmount = System.Convert.ToInt32(ParameterData.Find(ParameterEnum.EMBEDDED_AMOUNT_RARE3));
			break;
		case 4:
			holeAmount = System.Convert.ToInt32(ParameterData.Find(ParameterEnum.EMBEDDED_AMOUNT_RARE4));
			break;
		case 5:
			holeAmount = System.Convert.ToInt32(ParameterData.Find(ParameterEnum.EMBEDDED_AMOUNT_RARE5));
			break;
		case 6:
			holeAmount = System.Convert.ToInt32(ParameterData.Find(ParameterEnum.EMBEDDED_AMOUNT_RARE6));
			break;
			
		default :
			TeldatiaDebug.Log("檢查到規範外稀有度 : " + equipData.rare);
			break;
		}
		
		
		
		
		//開啟已裝備的洞
		for(int idx = 0; idx < holeInfos.Count; idx++)
		{
			// Slots are matched to the equipment's holes by HOLE_INDEX, not by list position. A
			// slot with no hole opens empty only if its position is within holeAmount. With
			// holeAmount 2 and three slots, slots 0 and 1 open empty and slot 2 closes. A slot
			// with a matching hole always opens with that hole's data.
			Packet.EquipmentHole playerHoleInfo = equipment.holes.FirstOrDefault(x=>x.holeIndex == holeInfos[idx].HOLE_INDEX);
			
			if(playerHoleInfo == null){
				if((idx+1) <= holeAmount){
					//打開空洞
					holeInfos[idx].OpenHoleInfo(null);
				}
				else{
					
					//空洞不可用
					holeInfos[idx].CloseHoleInfo();
				}
			}
			else {
				holeInfos[idx].OpenHoleInfo(playerHoleInfo);
			}
		}
		
		
		//調整鑑定與寶石窗口
		if(identifyInfoWidget != null){
			
			switch(holeAmount){
			case 1:
				identifyInfoWidget.height = oneHoleWidgetHeight;
				break;
			case 2:
				identifyInfoWidget.height = twoHoleeWidgetHeight;
				break;
			case 3:
				identifyInfoWidget.height = threeHolesWidgetHeight;
				break;
			}
		}
		
        if (endFunc_ != null)
            endFunc_();
	}
	
	
	//更新套裝效果
	public void UpdateSuitInfo()
	{
		// Only the group of the first suit entry is used. A null or empty suit array clears the
		// set bonus section.
		if( equipment.detail.suit!=null && equipment.detail.suit.Length>0)
		{
			suitInfo.UpdateSuitInfo(equipment, equipment.detail.suit[0].group);
		}
		else{
			suitInfo.ClearSuitInfo();
		}
		
		//不知道為什麼, 每次看都要拉一遍, 乾脆每次都拉好了
		contentScrollView.ResetPosition();
	}
	
	#endregion [TeldatiaUpdate]
	
	#region [ClearEquipInfoUI]
	
	//清洗 UI
	public void ClearEquipInfoUI()
	{
		// Moving the scroll view back to zero and zeroing the panel's clip offset makes the next
		// open start at the top of the content.
		if(contentScrollView != null){
			
			contentScrollView.transform.localPosition = Vector3.zero;
			
			if(contentScrollView.panel != null)
				contentScrollView.panel.clipOffset = Vector2.zero;
		}
		
		// After this, any method that reads equipment needs OpenEquipInfo to run again first.
		partner					= null;
		equipment				= null;
		
		equipIcon.mainTexture	= null;
		equipName.text			= string.Empty;
		forgeLevel.text			= string.Empty;
		
		if(powerLevel != null)
			powerLevel.text = string.Empty;
		
		for(int idx=0; idx<equipAbilityTitles.Count; idx++)
		{
			equipAbilityTitles[idx].text = string.Empty;
		}
		
		for(int idx=0; idx<equipAbilityValues.Count; idx++)
		{
			equipAbilityValues[idx].text = string.Empty;
		}
		
		// Every hole slot is closed. The hint, user icon, description and set bonus are not
		// touched here.
		for(int idx=0; idx<holeInfos.Count; idx++)
		{
			holeInfos[idx].CloseHoleInfo();
		}
	}
	
	#endregion [ClearEquipInfoUI]
	
	
	
	#region [SendIdentifyPacket]
	
	//輸入封包要傳送一般或進階封包
	public void SendIdentifyPacket(Packet.IdentifyEquipmentPacket.IdentificationType identifyType_){
		
		
		// Stored so that the reply handler picks the same ticket to deduct. A second request sent
		// before the first reply arrives would overwrite it.
		thisTimeIdentifyType = identifyType_;
		
		long ticketId = -1;
		
		// Each type maps to a ticket item id taken from the game parameters; any other type leaves
		// -1.
		switch(thisTimeIdentifyType){
		
		case Packet.IdentifyEquipmentPacket.IdentificationType.NORMAL :
			
			ticketId = System.Convert.ToInt64(ParameterData.Find(ParameterEnum.TICKET_ID_GENERAL_IDENTIFICATION));
			break;
		case Packet.IdentifyEquipmentPacket.IdentificationType.ADVANCED :
			
			ticketId = System.Convert.ToInt64(ParameterData.Find(ParameterEnum.TICKET_ID_ADVANCED_IDENTIFICATION));
			break;
		}
		
		//先檢查點數足不足夠
		Packet.Pack identifyPoint = TeldatiaModuleManager.dataModule.bagService.FindByItemId(ticketId);
		
		// With no ticket in the bag, a confirm box named after the ticket item appears and nothing
		// is sent.
		if(identifyPoint.amount < 1){
			
			//拿取道具名稱
			ItemData itemData = TeldatiaModuleManager.dataModule.bagService.GetItemDataById(ticketId);
			
			//點數不足就不用送封包拉
			MessageWindow.OpenByResources(MessageWindowTypeEnum.Confirm, string.Empty, itemData.name + "不足", null, string.Empty, null, false, string.Empty, " ", -1, true, FrontView.Priority.Depth500);
			return;
		}
		

		//傳送封包
		Packet.IdentifyEquipmentPacket identifyEquipmentPacket = new Packet.IdentifyEquipmentPacket();
		identifyEquipmentPacket.equipmentSid 		= equipment.sid;
		identifyEquipmentPacket.identificationType 	= identifyType_;
		
		
		//記錄這次使用哪種鑑定對應哪種道具id，以提供回封包時判斷
		thisTimeIdentifyType = identifyType_; //傳進來後立刻存進去

		// OnReceiveIdentifyEquipmentPacketToDo runs when the IdentifyEquipmentPacketRes reply
		// arrives.
		View.SendPacketToServer<Packet.IdentifyEquipmentPacketRes>(identifyEquipmentPacket, OnReceiveIdentifyEquipmentPacketToDo, true);
	}
	#endregion [SendIdentifyPacket]


    #region [OnReceiveIdentifyEquipmentPacketToDo]
    // 收到回應封包
	void OnReceiveIdentifyEquipmentPacketToDo(Packet.IdentifyEquipmentPacketRes packetRes_){
		
		// Only SUCCESS is handled; other error codes change nothing.
		switch(packetRes_.errorCode){
		case Packet.ErrorCode.SUCCESS:
			
            //扣掉點數
			long ticketId = -1;
			switch(thisTimeIdentifyType){
			
			case Packet.IdentifyEquipmentPacket.IdentificationType.NORMAL :
				
				ticketId = System.Convert.ToInt64(ParameterData.Find(ParameterEnum.TICKET_ID_GENERAL_IDENTIFICATION));
				break;
			case Packet.IdentifyEquipmentPacket.IdentificationType.ADVANCED :
				
				ticketId = System.Convert.ToInt64(ParameterData.Find(ParameterEnum.TICKET_ID_ADVANCED_IDENTIFICATION));
				break;
			}
			
			Packet.Pack identifyPoint = TeldatiaModuleManager.dataModule.bagService.FindByItemId(ticketId);
			// Deducts one ticket from the local bag copy, using the ticket chosen by the stored
			// identify type.
			identifyPoint.amount--;
			
			// Copies the identity fields from the reply into the stored equipment object. The
			// panel shows them the next time UpdateContent and UpdateEquipHole run.
			equipment.equipId = packetRes_.equipment.equipId;
			equipment.isIdentify = packetRes_.equipment.isIdentify;
			equipment.sid = packetRes_.equipment.sid;

            // 處理裝備洞
            for (int holeIdx = 0; holeIdx < packetRes_.equipment.holes.Count; holeIdx++)
            {
                // Each hole in the reply is copied into a new object and appended to the existing
                // list, so a reply with two holes adds two entries.
                Packet.EquipmentHole equipmentHole = new Packet.EquipmentHole();
                equipmentHole.holeIndex = packetRes_.equipment.holes[holeIdx].holeIndex;
                equipmentHole.gemAbilityId = packetRes_.equipment.holes[holeIdx].gemAbilityId;
                equipment.holes.Add(equipmentHole);
            }
			
			//當要花去時間長等待的到時候執行鑑定動畫...
			this.StartCoroutine( WaitIdentifyAnimation() );
			break;
		
		}
	}
	
	System.Collections.IEnumerator WaitIdentifyAnimation(){
		
		// Ends at once, so nothing else follows a successful identification here.
		yield break;
	}
	#endregion [OnReceiveIdentifyEquipmentPacketToDo]
	
	
	#region [Update]
	
	//換裝備 的 active 會隨著職業是否匹配而改變
	protected virtual void UpdateChangeEquipButton(){
		
	}
	
	
	/// <summary>
	/// Empty here. UpdateContent calls it last, after UpdateChangeEquipButton, so subclasses can
	/// refresh their buttons.
	/// </summary>
	public virtual void UpdateButton(){
		
	}

	#endregion [Update]
}

/*
 * Shows one equipment slot of a partner, chosen by the serialized partIndex, with its icon, forge
 * level, stars and reminder bubble. When the slot is empty it shows a hint instead if a wearable
 * free piece exists. SetPartner must be called first, because UpdateEquip reads the partner's
 * equipment sids and job. Clicking the slot either opens the equip system for this part or, when
 * there is nothing the partner could wear, a guide window pointing to other systems.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

/*======================================================================================
 * DATE : 2016/04/26
 *PARAM : 單一搭配欄位
 *======================================================================================*/
public class SinglePartnerEquip : MonoBehaviour {
    
    private Packet.Partner       partner;       //設定哪個搭配夥伴
	private Packet.Equipment equipment;     // 設定搭配夥伴欄位

	[SerializeField] private UIButton       equipButton;        // 搭配欄位按鈕
	[SerializeField] private UITexture      equipIcon;          // 搭配欄位icon
	[SerializeField] private UISprite       equipOutline;       // 搭配欄位框線
	[SerializeField] private UILabel        equipForgeLevel;    // 搭配欄位鍛造等級
	[SerializeField] private UIGrid         starGrid;           // 搭配欄位星星欄位
	[SerializeField] private TeldatiaUIStars    starIcons;          // 搭配欄位星星角色
	[SerializeField] private GameObject     remindObject;       // 搭配欄位提示角色

	[SerializeField] private GameObject haveEquipToWearHint;	//裝備是否有可搭配物件：符合擁有者職業、以及沒有其他夥伴搭配：true顯示，反之則false
	[SerializeField] private int      partIndex   = -1;       // 設定搭配欄位部位編號
	[SerializeField] private PartnerInformationUIControl partnerInformationUI;//夥伴資訊介面控制
    public int PART_INDEX { get { return partIndex; } }

    //開始執行
    void Start()
    {
        EventDelegate.Add(equipButton.onClick, OnEquipButtonClickedToDo);
    }

    /// <summary>
    /// Sets the partner.
    /// </summary>
    /// <param name="partner_">Partner_.</param>
    public void SetPartner(Packet.Partner partner_)
    {
        partner = partner_;
    }

    /// <summary>
    /// Sets the equip.
    /// </summary>
    public
    void SetEquip()
    {
        // Delegates to UpdateEquip, so the slot is rebuilt from the partner's current equipment
        // sids.
        UpdateEquip();
    }

    /// <summary>
    /// Clears the equip.
    /// </summary>
    public void ClearEquip()
    {
        equipIcon.mainTexture      = null;
        equipForgeLevel.text       = string.Empty;
        starIcons.CloseStarIcon();
        starGrid.Reposition();
        remindObject.gameObject.SetActive(false);
        haveEquipToWearHint.SetActive(false);
		this.equipment = null;
    }

    /// <summary>
    /// Updates the equip.
    /// </summary>
    public void UpdateEquip()
    {
        ItemData    equipData = null;
		// Walks the worn sids until one resolves to equipment for this part. A sid with no owned
		// equipment stops the walk, and a non-matching piece is dropped, so both values stay null
		// when nothing matches.
		for (int i = 0; i < partner.equipmentSids.Count; i++) {
			this.equipment = TeldatiaModuleManager.dataModule.equipService.GetMyEquipment(partner.equipmentSids[i]);
			if (equipment == null) break;
			equipData = TeldatiaModuleManager.dataModule.equipService.GetEquipData(equipment.equipId);
			if (equipData.equipPart == partIndex) break;
			this.equipment = null;
			equipData = null;
		}

        //如果沒有裝備棗顯示未裝備
        if (equipment == null || equipData == null)
        {
            ClearEquip();
			this.haveEquipToWearHint.gameObject.SetActive(false);


			// Shows the hint when any owned piece fits this part, is locked to the partner's job
			// type id and is worn by no one.
			for (int i = 0; i < TeldatiaModuleManager.dataModule.equipService.Equipments.Count; i++) {
				Packet.Equipment ident = TeldatiaModuleManager.dataModule.equipService.Equipments[i];
				equipData = TeldatiaModuleManager.dataModule.equipService.GetEquipData(ident.equipId);
				if(equipData == null)continue;
				if(equipData.lockType != this.partner.detail.jobType.id)continue;
				if(TeldatiaModuleManager.dataModule.equipService.GetEquipmentUser(ident.sid) != null)continue;
				if(equipData.equipPart == this.partIndex){
					this.haveEquipToWearHint.SetActive(true);
					break;
				}
			}


            starIcons.CloseStarIcon();
            return;
        }
		this.haveEquipToWearHint.gameObject.SetActive(false);

        // The icon arrives asynchronously; the fields below are set without waiting for it.
        StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset<Texture2D>(equipData.spriteName,
            tex_ =>
            {
                equipIcon.mainTexture = tex_;
            }));

        // A forge level of 3 shows as "+3"; 0 or below shows nothing.
        if(equipment.forgeLv <= 0)
        {
            equipForgeLevel.text = string.Empty;
        } 
        else
        {
            equipForgeLevel.text = "+" + equipment.forgeLv;
        }

        starIcons.SetStarIconShow(TeldatiaUIStars.StarShowTypeEnum.switchStarSprite, equipment.detail.rankMax, equipment.starRank);
        starGrid.Reposition();

		//玩家等級有達到引導需求，才會出現搭配新裝備的提示泡泡。
		bool isChangeUnlocked = TeldatiaModuleManager.dataModule.tutorialService.progress>=TutorialManager.Inst.equipChangeCondition.progress;
		isChangeUnlocked&= TeldatiaModuleManager.dataModule.playerService.Level>=TutorialManager.Inst.equipChangeCondition.level;

		bool canChange = TeldatiaModuleManager.dataModule.equipService.CheckCanInherit(this.partner, this.equipment);

		bool canForge = equipment.IsCanForge();

        bool canEvolve = equipment.IsCanEvolve();

		// The bubble shows when the feature is unlocked and the piece can be inherited, forged or
		// evolved.
		if(isChangeUnlocked && (canChange || canForge ||canEvolve)) remindObject.SetActive(true); else remindObject.SetActive(false);
    }
    /// <summary>
    /// Handles the equip button clicked to do.
    /// </summary>
    void OnEquipButtonClickedToDo() {
        // Without a partner set, the click does nothing.
        if (partner == null) return;

		// For an empty slot the equip system opens only if at least one owned piece fits this part
		// and job and is not worn. Otherwise the guide window listing MISSION, PVP and KACHA
		// appears.
		if(equipment == null){   
			if(TeldatiaModuleManager.dataModule.equipService.Equipments.Count <= 0)
			{
				string title = TeldatiaModuleManager.dataModule.GetGameText("EQUIP_GET_HINT_TITLE");
				string message = TeldatiaModuleManager.dataModule.GetGameText("EQUIP_GET_HINT_MESSAGE");
				GuideWindow.OpenByResources(title, message, new List<SystemIdEnum>{ SystemIdEnum.MISSION, SystemIdEnum.PVP, SystemIdEnum.KACHA});
				return;
			}

			// 取得裝備資料
			List<Packet.Equipment> equip_list = TeldatiaModuleManager.dataModule.equipService.Equipments.Where(x => x.detail.equipPart == partIndex).Where(x => x.detail.lockType == partner.detail.jobType.id).ToList();

			// Pieces worn by any partner are removed, and i is stepped back after each removal so
			// the element shifted into that index is also checked.
			for (int i = 0; i < equip_list.Count; i++) {
				if(TeldatiaModuleManager.dataModule.equipService.GetEquipmentUser(equip_list[i].sid) != null){
					equip_list.Remove(equip_list[i]);
					i--;
				}
			}

			if(equip_list.Count <= 0)
			{
                string title   = TeldatiaModuleManager.dataModule.GetGameText("EQUIP_GET_HINT_TITLE");
				string message = TeldatiaModuleManager.dataModule.GetGameText("EQUIP_GET_HINT_MESSAGE");
				GuideWindow.OpenByResources(title, message, new List<SystemIdEnum>{ SystemIdEnum.MISSION, SystemIdEnum.PVP, SystemIdEnum.KACHA});
				return;
			}else{
                partnerInformationUI.OpenEquipSystemByPartIdx(partIndex);
            }
		}else{
			// An occupied slot opens the equip system directly, without checking the other owned
			// pieces.
			partnerInformationUI.OpenEquipSystemByPartIdx(partIndex);
		}
      
    }
}

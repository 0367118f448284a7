/*
 * Shows one equipment's detail panel on the homepage equipment screen, building on
 * EquipFunctionInfoBase. It decides which action buttons are enabled for the shown equipment and
 * opens the partner picker for equipping. After a successful unequip it updates local state and
 * refreshes the parent screen's tab buttons.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class HomepageSingleEquipInfo : EquipFunctionInfoBase
{
	[SerializeField]
	private SelectPartnerForEquipWindow selectPartnerWindow = null;
	[SerializeField]
	private HomepageEquipSystemVer5 homepageEquipSystem = null;
	


	protected	override	void	OnChangeEquipButtonClickedToDo()
	{
		selectPartnerWindow.OpenByScene(null, Vector3.zero, equipment);
	}


	/// <summary>
	/// Forging is enabled while the level limit from GetEquipDataForgingLevel is within both the
	/// equipment's forgingLevelMax and MAX_KNIGHT_LEVEL. Evolving is enabled while starRank is
	/// below rankMax. Only one of inlay or identify is shown, depending on whether isIdentify is 1
	/// or 0.
	/// </summary>
	public		override	void	UpdateButton()
	{
		bool isCanForge = equipment.IsCanForge();
		bool isCanEvolve = equipment.IsCanEvolve();
		int lvLimit = TeldatiaModuleManager.dataModule.equipService.GetEquipDataForgingLevel(equipment.detail, equipment.forgeLv);
		forgeButton.isEnabled = (lvLimit <= equipment.detail.forgingLevelMax) && (lvLimit <= ParameterData.Find(ParameterEnum.MAX_KNIGHT_LEVEL));

		evolveButton.isEnabled = equipment.starRank < equipment.detail.rankMax;

		inlaidButton.gameObject.SetActive(equipment.isIdentify == 1);
		identifyButton.gameObject.SetActive(equipment.isIdentify == 0);

		if (forgeRemindObject != null)
		{
			forgeRemindObject.SetActive(isCanForge);
		}
		if (evolveRemindObject != null)
		{
			evolveRemindObject.SetActive(isCanEvolve);
		}

		// When unworn, the candidates are partners whose job type id equals the equipment's
		// lockType. A partner is dropped if it already wears gear in the same part with equal or
		// higher rare, and the change button is enabled only if any candidate remains.
		Packet.Partner ptr = TeldatiaModuleManager.dataModule.equipService.GetEquipmentUser(equipment.sid);
		if (ptr == null)
		{
			List<Packet.Partner> lstPtr = TeldatiaModuleManager.dataModule.partnerService.partners.Where(x => x.detail.jobType.id == equipment.detail.lockType).ToList();
			IEquipService svr = TeldatiaModuleManager.dataModule.equipService;
			for (int i = 0; i < lstPtr.Count; i++)
			{
				for (int j = 0; j < lstPtr[i].equipmentSids.Count; j++)
				{
					Packet.Equipment eq = svr.GetMyEquipment(lstPtr[i].equipmentSids[j]);
					if (eq != null)
					{
						if (eq.detail.equipPart == equipment.detail.equipPart)
						{
							if (eq.detail.rare >= equipment.detail.rare)
							{
								lstPtr.Remove(lstPtr[i]);
								// Stepping i back after the removal keeps the next partner from
								// being skipped, and break leaves the inner loop because that
								// partner is gone.
								i--;
								break;
							}
						}
					}
				}
			}
			changeEquipButton.isEnabled = (lstPtr.Count > 0);
			unloadEquipButton.isEnabled = false;
		}
		else
		{
			unloadEquipButton.isEnabled = true;
			changeEquipButton.isEnabled = false;
		}
	}




	protected	override	void	OnReceiveUnloadEquipPacketToDo(Packet.ChangeEquipmentPacketRes packetRes_)
	{
		switch (packetRes_.errorCode)
		{
		// Only errorCode 0 is acted on; other codes change nothing. The undress ticket count drops
		// by starRank, so a 3-star item uses 3 tickets.
		case 0:
			Packet.Pack ticketItem = TeldatiaModuleManager.dataModule.bagService.FindByItemId(ParameterData.Find(ParameterEnum.TICKET_ID_UNDRESS));
			TeldatiaModuleManager.dataModule.bagService.DecreaseItemAmount(ticketItem.id, equipment.starRank);
			
			Packet.Partner currentPartner = TeldatiaModuleManager.dataModule.equipService.GetEquipmentUser(equipment.sid);
			currentPartner.equipmentSids.Remove(equipment.sid);
			UpdateEquipUser();
			UpdateSuitInfo();
			UpdateButton();
			if (homepageEquipSystem != null)
			{
				homepageEquipSystem.UpdateTagButtons();
			}
			break;
		}
	}



	protected	override	void	UpdateChangeEquipButton()
	{
		// Enables changing whenever nobody wears the equipment, without the partner filtering that
		// UpdateButton applies.
		changeEquipButton.isEnabled = (TeldatiaModuleManager.dataModule.equipService.GetEquipmentUser(equipment.sid) == null);
	}
}

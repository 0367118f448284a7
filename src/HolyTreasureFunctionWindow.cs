/*
 * Info panel with equip and unequip buttons whose behaviour depends on which of three controllers
 * is assigned in the inspector. UpdateButton, called by the base class after a refresh with found
 * data, enables unequip when a partner holds this treasure and enables equip according to the
 * assigned controller. Unequip sends a ChangeHolyTreasurePacket carrying the holder's partner id
 * and this treasure's sid. On error code 0 it clears the holder locally, refreshes the panel and
 * notifies the controller.
 */
using System.Linq;
using UnityEngine;
using Packet;

/// <summary>
/// 聖器的功能視窗
/// </summary>
public class HolyTreasureFunctionWindow : HolyTreasureInfoWindowBase
{
	[SerializeField] private UILabel equipButtonName;
	[SerializeField] UIButton equipHolyTreasureButton;
	[SerializeField] UIButton undressTreasureButton;
	
	[SerializeField] HolyTreasureSystem holyTreasureSystem;
	[SerializeField] HomepageHolyTreasureSystem homepageHolyTreasureSystem;
	[SerializeField] EquipWarehouseHolyTreasureListController equipWarehouseHolyTreasureListController;

	void Start ()
	{
		EventDelegate.Set (equipHolyTreasureButton.onClick, OnEquipTreasureButtonClickedToDo);
		EventDelegate.Set (undressTreasureButton.onClick, OnUndressTreasureButtonClickedToDo);
	}
	
	public override void UpdateButton ()
	{
		Packet.Partner partner = TeldatiaModuleManager.dataModule.holyTreasureService.GetHolyTreasureUser (holyTreasure.id);

        // Unequip only makes sense while some partner holds this treasure.
        undressTreasureButton.isEnabled = partner != null;

		// In the holyTreasureSystem case, equip is enabled when at least one owned treasure is
		// held by nobody.
		if (holyTreasureSystem != null) {
				var unheldTreasures = TeldatiaModuleManager.dataModule.holyTreasureService.HolyTreasures.ToList ();
				
				for (int i = 0; i < unheldTreasures.Count; i++) {
						Partner havePartner	= TeldatiaModuleManager.dataModule.holyTreasureService.GetHolyTreasureUser (unheldTreasures [i].id);
						
						if (havePartner != null) {
								unheldTreasures.Remove (unheldTreasures [i]);
								// Stepping i back keeps the element that shifted into slot i from
								// being skipped: with [held A, B], A is removed at i=0, i becomes
								// -1, then 0, and B is checked.
								i--;
						}
				}

				equipHolyTreasureButton.isEnabled = unheldTreasures.Count > 0;
		}

		// If several controllers are assigned, the last matching check here decides equip's state.
		if (homepageHolyTreasureSystem != null) {
			equipHolyTreasureButton.isEnabled = partner == null;
		}

		if (equipWarehouseHolyTreasureListController != null) {
			equipHolyTreasureButton.isEnabled = partner == null;
		}
	}
	
	private void OnEquipTreasureButtonClickedToDo ()
	{
		// Each assigned controller opens its own selection flow; several may fire on one click.
		if (holyTreasureSystem != null) {
			holyTreasureSystem.OpenHolyTreasureList ();
		}

		if (homepageHolyTreasureSystem != null) {
			homepageHolyTreasureSystem.OpenSelectPartnerWindow (holyTreasure, this);
		}
		if (equipWarehouseHolyTreasureListController != null) {
			equipWarehouseHolyTreasureListController.OpenSelectPartnerWindow (holyTreasure, this);
		}
	}
	
	public void OnUndressTreasureButtonClickedToDo ()
	{
		ChangeHolyTreasurePacket packet = new ChangeHolyTreasurePacket ();
		Partner haveHolyTreasurePartner = TeldatiaModuleManager.dataModule.holyTreasureService.GetHolyTreasureUser (holyTreasure.id);

		// Assumes a holder exists, which UpdateButton ensures by disabling this button otherwise.
		packet.partnerId = haveHolyTreasurePartner.id;
		packet.holyTreasureSid = holyTreasure.id;
		View.SendPacketToServer<ChangeHolyTreasurePacketRes> (packet, OnReceiveUndressTreasurePacketToDo, true);
		
	}
	
	private void OnReceiveUndressTreasurePacketToDo (ChangeHolyTreasurePacketRes packetRes_)
	{
		int errorCode = packetRes_.errorCode;
		// On a nonzero error code nothing local changes.
		if (errorCode != 0) {
			return;
		}
		
		Packet.Partner partner = TeldatiaModuleManager.dataModule.holyTreasureService.GetHolyTreasureUser (holyTreasure.id);
		// The local partner record is changed before the refresh below, which reruns UpdateUser
		// and UpdateButton from the service's state.
		partner.holyTreasureSid = -1;

        NotCreateModelUpdateTreasureInfo (holyTreasure.id);

		// Only holyTreasureSystem goes back to partner information; the warehouse controller is
		// not notified here.
		if (holyTreasureSystem != null) {
			holyTreasureSystem.BackToPartnerInformation ();
		}

		if (homepageHolyTreasureSystem != null) {
			homepageHolyTreasureSystem.UpdateSpecificHolyTreasureUser(holyTreasure.id);
		}
	}
}

/*
 * A treasure info window with action buttons, built on TreasureInfoWindowBase. The base calls
 * UpdateButton after each info refresh, and this override decides which buttons are enabled. The
 * window can be hosted by TreasureSystem, a homepage treasure list or an equip warehouse list.
 * Which of these references are set decides which checks run and where an equip click goes.
 * Unequip sends a ChangeTreasurePacket for the current wearer. On success it clears that wearer
 * locally, redraws the info and notifies the hosts.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class TreasureFunctionWindow : TreasureInfoWindowBase
{
    [SerializeField]
    UILabel equipButtonName;
    [SerializeField]
    UIButton equipTreasureButton;
    [SerializeField]
    UIButton undressTreasureButton;
    [SerializeField]
    UIButton openRefineWindowButton;
    [SerializeField]
    TreasureRefineWindow treasureRefineWindow;
    [SerializeField]
    TreasureSystem treasureSystem;
    [SerializeField]
    HomepageTreasureListController treasureListController;
    [SerializeField]
    EquipWarehouseTreasureListController equipWarehouseTreasureListController;
    // Use this for initialization
    void Start()
    {
        EventDelegate.Add(equipTreasureButton.onClick, OnEquipTreasureButtonClickedToDo);
        EventDelegate.Add(openRefineWindowButton.onClick, OnOpenRefineButtonClickedToDo);
        EventDelegate.Add(undressTreasureButton.onClick, OnUndressTreasureButtonClickedToDo);
    }

    public override void UpdateButton()
    {
        // Gets the current wearer, or null; unequip is only possible when there is one.
        Packet.Partner partner = TeldatiaModuleManager.dataModule.treasureService.GetTreasureUser(treasure.id);
        undressTreasureButton.isEnabled = (partner != null);
        if (treasureSystem != null)
        {
            // Only treasures with the same exclusive job type count; treasures without an
            // exclusive partner are left out of this filter. A shown treasure without an exclusive
            // partner counts its wearer's job.
            long jobTypeId = treasure.detail.exclusivePartner != null ? treasure.detail.exclusivePartner.jobType.id : (partner != null ? partner.detail.jobType.id : -1);
            // Example: the shown treasure is exclusive to job 2, so this collects every owned
            // treasure exclusive to job 2, including the shown one. Worn treasures are then
            // removed, and equip is enabled if any remain.
            List<Packet.Treasure> sameTypeTreasureList = TeldatiaModuleManager.dataModule.treasureService.Treasures.Where(x => x.detail.exclusivePartner != null && x.detail.exclusivePartner.jobType.id == jobTypeId).ToList();
            for (int i = 0; i < sameTypeTreasureList.Count; i++)
            {
                if (TeldatiaModuleManager.dataModule.treasureService.GetTreasureUser(sameTypeTreasureList[i].id) != null)
                {
                    sameTypeTreasureList.Remove(sameTypeTreasureList[i]);
                    // Stepping back keeps the index on the element that shifted into the removed
                    // slot.
                    i--;
                }
            }
            equipTreasureButton.isEnabled = (sameTypeTreasureList.Count > 0);
        }

        // Runs after the TreasureSystem check, so when both kinds of host are set, this result
        // decides the equip button.
        if (treasureListController != null || equipWarehouseTreasureListController != null)
        {
            // A treasure without an exclusive partner takes every companion; otherwise only
            // companions of the exclusive job type.
            List<Packet.Partner> sameTypePartnerList = TeldatiaModuleManager.dataModule.partnerService.partners.Where(x => treasure.detail.exclusivePartner == null || x.detail.jobType.id == treasure.detail.exclusivePartner.jobType.id).ToList();
            // A treasure without an exclusive partner fits every companion. The current wearer is
            // left out, so equip is only enabled if another companion who fits exists.
            if (partner != null)
            {
                for (int i = 0; i < sameTypePartnerList.Count; i++)
                {
                    if (sameTypePartnerList[i].id == partner.id)
                    {
                        sameTypePartnerList.Remove(sameTypePartnerList[i]);
                        i--;
                        // Only the first entry with the wearer's id is removed.
                        break;
                    }
                }
            }
            equipTreasureButton.isEnabled = (sameTypePartnerList.Count > 0);
        }

    }

    public void CheckShowAbilityUpgradeAnimation()
    {
        if (treasureSystem != null)
        {
            treasureSystem.CheckShowAbilityUpgradeAnimation();
        }
    }

    /// <summary>
    /// Each host that is set acts on the click, so more than one can react.
    /// </summary>
    void OnEquipTreasureButtonClickedToDo()
    {
        if (treasureSystem != null)
        {
            treasureSystem.OpenTreasureList();
        }
        if (treasureListController != null)
        {
            treasureListController.OpenSelectPartnerWindow(treasure);
        }
        if (equipWarehouseTreasureListController != null)
        {
            equipWarehouseTreasureListController.OpenSelectPartnerWindow(treasure);
        }
    }

    public void OnOpenRefineButtonClickedToDo()
    {
        treasureRefineWindow.OpenTreasureRefineWindow(treasure);
    }

    public void OnUndressTreasureButtonClickedToDo()
    {
        Packet.ChangeTreasurePacket packet = new Packet.ChangeTreasurePacket();
        Packet.Partner partner = TeldatiaModuleManager.dataModule.treasureService.GetTreasureUser(treasure.id);
        // The wearer isn't null-checked; UpdateButton disables this button when there is no
        // wearer.
        packet.partnerId = partner.id;
        packet.treasureSid = treasure.id;
        View.SendPacketToServer<Packet.ChangeTreasurePacketRes>(packet,
            (packetRes_) =>
            {
                OnReceiveUndressTreasurePacketToDo(packetRes_);
            }, true);
    }

    void OnReceiveUndressTreasurePacketToDo(Packet.ChangeTreasurePacketRes packetRes_)
    {
        // A non-zero error code leaves the local data and the view unchanged.
        if (packetRes_.errorCode != 0)
        {
            return;
        }
        Packet.Partner partner = TeldatiaModuleManager.dataModule.treasureService.GetTreasureUser(treasure.id);
        // The wearer's local record is set to -1 before the redraw below.
        partner.treasureSid = -1;
        // Re-reads the treasure and redraws the texts, abilities, user and buttons.
        NotCreateModelUpdateTreasureInfo(treasure.id);
        if (treasureSystem != null)
        {
            treasureSystem.BackToPartnerInformation();
            treasureSystem.CheckShowAbilityUpgradeAnimation();
        }
        if (treasureListController != null)
        {
            treasureListController.UpdateSpecificTreasureUser(treasure.id);
        }
        if (equipWarehouseTreasureListController != null)
        {
            equipWarehouseTreasureListController.UpdateSpecificTreasureUser(treasure.id);
        }
    }
}

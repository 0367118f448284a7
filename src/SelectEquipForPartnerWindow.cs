/*
 * Lists owned items for one slot that a partner can switch to and sends the change request.
 * UpdateEquipList filters and sorts candidates and creates one SinglePartnerCanWearEquip row per
 * item, tracked in singleChangedEquipUIs. A row click goes to CheckOpenCompareEquipWindow, which
 * opens a comparison window if the slot is filled or goes straight to SendChangeEquipPacket. That
 * method shows a confirmation dialog whose confirm action stores currentSelectedEquipment and
 * sends ChangeEquipmentPacket. ReceiveChangeEquipmentPacketToDo updates the local inventory and
 * the partner's equipment list, hands control back to PartnerEquipSystemVer5, and plays the
 * ability-change animation.
 */
using Packet;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SelectEquipForPartnerWindow : MonoBehaviour
{
    [SerializeField]
    private GameObject tempSingleChangedEquipObject;
    [SerializeField]
    private UIScrollView scrollView;
    [SerializeField]
    private UIGrid grid;
    [SerializeField]
    private UILabel inheritHintText;
    [SerializeField]
    private CompareChangedEquipWindow compareEquipWindow;
    [SerializeField]
    private PartnerEquipSystemVer5 partnerEquipSystem;
    [SerializeField]
    private PartnerEquipIdentifyWindow partnerEquipIdentifyWindow;
    private Packet.Partner partner;
    private int partIndex = -1;
    /// <summary>
    /// Rows currently shown; ClearContent destroys them and empties the list.
    /// </summary>
    private List<SinglePartnerCanWearEquip> singleChangedEquipUIs = new List<SinglePartnerCanWearEquip>();
    /// <summary>
    /// Set only when the user confirms a change, and read by the response handler to learn which
    /// item the reply concerns.
    /// </summary>
    private Packet.Equipment currentSelectedEquipment;
    private bool isRetainEquip;
    /// <summary>
    /// Ability snapshot taken before the partner's equipment list changes, so the animation shows
    /// the difference; it is assigned only in the branch where the item had no user.
    /// </summary>
    private Dictionary<int, int> prevPartnerAbilities_;
    private Dictionary<int, int> newPartnerAbilities;
    private int prevBattlePower_;
    private int newBattlePower;

    /// <summary>
    /// Slots are compared by ItemData.equipPart. If a worn item shares the slot, the row's identify
    /// marker is refreshed and the comparison window opens with worn and new items, taking
    /// SendChangeEquipPacket as its confirm callback.
    /// </summary>
    public void CheckOpenCompareEquipWindow(Packet.Equipment changedEquipment_)
    {
        ItemData changedEquipData = TeldatiaModuleManager.dataModule.equipService.GetEquipData(changedEquipment_.equipId);
        for (int i = 0; i < this.partner.equipmentSids.Count; i++)
        {
            Packet.Equipment myEquipment = TeldatiaModuleManager.dataModule.equipService.GetMyEquipment(this.partner.equipmentSids[i]);
            if (myEquipment != null)
            {
                ItemData equipData = TeldatiaModuleManager.dataModule.equipService.GetEquipData(myEquipment.equipId);
                if (equipData != null)
                {
                    if (equipData.equipPart == changedEquipData.equipPart)
                    {
                        SinglePartnerCanWearEquip singleChangedEquipUI = this.singleChangedEquipUIs.FirstOrDefault<SinglePartnerCanWearEquip>(x => x.EQUIPMENT_SID == changedEquipment_.sid);
                        if (singleChangedEquipUI != null)
                        {
                            singleChangedEquipUI.UpdateIdentifyHint();
                        }
                        this.compareEquipWindow.OpenByScene(null, Vector3.zero, myEquipment, changedEquipment_, new Action<Packet.Equipment>(this.SendChangeEquipPacket));
                        return;
                    }
                }
            }
        }
        // No worn item in this slot, so no comparison is needed before the confirmation dialog.
        this.SendChangeEquipPacket(changedEquipment_);
    }

    /// <summary>
    /// DestroyImmediate removes rows within this frame, so a list rebuilt in the same frame does
    /// not lay out stale children.
    /// </summary>
    private void ClearContent()
    {
        for (int i = 0; i < this.singleChangedEquipUIs.Count; i++)
        {
            if (this.singleChangedEquipUIs[i] != null)
            {
                if (this.singleChangedEquipUIs[i].gameObject != null)
                {
                    UnityEngine.Object.DestroyImmediate(this.singleChangedEquipUIs[i].gameObject);
                }
            }
        }
        this.singleChangedEquipUIs.Clear();
    }

    public void OnCloseSeleceEquipWindow()
    {
        this.ClearContent();
        base.gameObject.SetActive(false);
    }

    public void OpenByScene(Transform parent_, Vector3 pos_, Packet.Partner partner_, int partIndex_)
    {
        this.partner = partner_;
        this.partIndex = partIndex_;
        // The inheritance hint text is set on every open, but UpdateEquipList shows it only when
        // the slot is filled.
        this.inheritHintText.text = TeldatiaModuleManager.dataModule.GetGameText("EQUIP_INHERIT_HINT_MESSAGE", new object[0]);
        base.gameObject.SetActive(true);
        this.UpdateEquipList();
    }

    private void ReceiveChangeEquipmentPacketToDo(ChangeEquipmentPacketRes packetRes_)
    {
        // An error code of 0 means the change succeeded.
        int errorCode = packetRes_.errorCode;
        if (errorCode == 0)
        {
            this.compareEquipWindow.CloseCompareChangedEquipWindow();
            // The server's forge level is copied onto the local item, because the change can alter
            // it.
            this.currentSelectedEquipment.forgeLv = packetRes_.equipment.forgeLv;
            // The server names an equipment sid to delete; it is dropped from the local inventory
            // only if it is known there.
            Packet.Equipment myEquipment = TeldatiaModuleManager.dataModule.equipService.GetMyEquipment(packetRes_.deleteEquipmentSid);
            if (myEquipment != null)
            {
                TeldatiaModuleManager.dataModule.equipService.RemoveEquipment(myEquipment);
            }
            PartnerTotalAbility myPartnerTotalAbility = TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerTotalAbility(this.partner);
            // User lookup after the change: no user means the item was newly equipped, and this
            // partner as user means it was taken off.
            Packet.Partner partner = TeldatiaModuleManager.dataModule.equipService.GetEquipmentUser(this.currentSelectedEquipment.sid);
            if (partner == null)
            {
                // Previous totals are captured before the sid swap below, so the animation covers
                // the gain from the new item.
                this.prevBattlePower_ = myPartnerTotalAbility.battlePower;
                this.prevPartnerAbilities_ = TeldatiaModuleManager.dataModule.partnerService.GetPartnerAbilitiesDictionary(myPartnerTotalAbility);
                // The deleted sid leaves the partner's list and the selected sid joins it before
                // the info panel opens for the new item.
                this.partner.equipmentSids.Remove(packetRes_.deleteEquipmentSid);
                this.partner.equipmentSids.Add(this.currentSelectedEquipment.sid);
                this.partnerEquipSystem.OpenPartnerEquipInfo(this.currentSelectedEquipment);
                this.compareEquipWindow.CloseCompareChangedEquipWindow();
                this.ClearContent();
                base.gameObject.SetActive(false);
            }
            else if (partner.id == this.partner.id)
            {
                // Removing the selected sid empties the slot; OnUnloadEquipToCheck then decides
                // between the list and the information view.
                this.partner.equipmentSids.Remove(this.currentSelectedEquipment.sid);
                this.ClearContent();
                base.gameObject.SetActive(false);
                this.partnerEquipSystem.OnUnloadEquipToCheck();
            }
            // Totals are recomputed after the list changes so the animation ends at the partner's
            // new values.
            myPartnerTotalAbility = TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerTotalAbility(this.partner);
            this.newBattlePower = myPartnerTotalAbility.battlePower;
            this.newPartnerAbilities = TeldatiaModuleManager.dataModule.partnerService.GetPartnerAbilitiesDictionary(myPartnerTotalAbility);
            AbilityUpgradeAnimationController.Inst.OpenAbilityUpgradeAnimationWithBattlePower(this.prevPartnerAbilities_, this.newPartnerAbilities, this.prevBattlePower_, this.newBattlePower);
        }
        else if (((errorCode == -200504) || (errorCode == -200503)) || ((errorCode == -200502) || (errorCode == -200501)))
        {
            NewMessageWindow.ErrorCode(TeldatiaModuleManager.dataModule.GetGameText("ERROR_WINDOW_TITLE", new object[0]), packetRes_.errorCode, false, null, string.Empty, false);
        }
    }

    public void OpenPartnerEquipIdentifyWindow(Packet.Equipment equipment_)
    {
        this.partnerEquipIdentifyWindow.OpenByScene(equipment_);
    }

    /// <summary>
    /// Builds the send step as a deferred action, so nothing is sent and currentSelectedEquipment
    /// is unchanged until the user confirms. It then picks one of three dialogs: inheritance
    /// warning, change confirmation or equip confirmation.
    /// </summary>
    private void SendChangeEquipPacket(Packet.Equipment equipment_)
    {
        Action firstFunc = delegate {
            ChangeEquipmentPacket packet = new ChangeEquipmentPacket {
                partnerId = this.partner.id,
                equipmentSid = equipment_.sid
            };
            this.currentSelectedEquipment = equipment_;
            View.SendPacketToServer<ChangeEquipmentPacketRes>(packet, new Action<ChangeEquipmentPacketRes>(this.ReceiveChangeEquipmentPacketToDo), true);
        };
        bool isPartWorn = false;
        Packet.Equipment myEquipment = null;
        // Slot match here uses the item's detail.equipPart.
        for (int i = 0; i < this.partner.equipmentSids.Count; i++)
        {
            myEquipment = TeldatiaModuleManager.dataModule.equipService.GetMyEquipment(this.partner.equipmentSids[i]);
            if (myEquipment != null)
            {
                if (myEquipment.detail.equipPart == equipment_.detail.equipPart)
                {
                    isPartWorn = true;
                    break;
                }
            }
        }
        string gameText = TeldatiaModuleManager.dataModule.GetGameText("PARTNER_BUTTON_TEXT_CONFIRM", new object[0]);
        string secondaryButtonText = TeldatiaModuleManager.dataModule.GetGameText("PARTNER_BUTTON_TEXT_WAIT", new object[0]);
        if (isPartWorn)
        {
            // A filled slot whose incoming derived forging level exceeds the player level gets the
            // inheritance warning; for example, 40 against player level 35.
            if (TeldatiaModuleManager.dataModule.equipService.GetEquipDataForgingLevel(equipment_.detail, equipment_.forgeLv) > TeldatiaModuleManager.dataModule.playerService.Level)
            {
                string titleText = TeldatiaModuleManager.dataModule.GetGameText("EQUIP_INHERIT_HINT_WINDOW_TITLE", new object[0]);
                string sub = TeldatiaModuleManager.dataModule.GetGameText("EQUIP_INHERIT_HINT_WINDOW_MESSAGE", new object[0]);
                string subTitleText = TeldatiaModuleManager.dataModule.GetGameText("EQUIP_INHERIT_HINT_WINDOW_SUB_MESSAGE", new object[0]);
                string confirmButtonText = TeldatiaModuleManager.dataModule.GetGameText("EQUIP_INHERIT_HINT_WINDOW_BUTTON_NAME_CONFIRM", new object[0]);
                string cancelButtonText = TeldatiaModuleManager.dataModule.GetGameText("EQUIP_INHERIT_HINT_WINDOW_BUTTON_NAME_CANCEL", new object[0]);
                // Here the send action and the confirm label both sit in the second position,
                // where the other two dialogs put them first.
                NewMessageWindow.Subtitle(titleText, sub, subTitleText, false, null, firstFunc, cancelButtonText, confirmButtonText, false);
            }
            else
            {
                string titleText = TeldatiaModuleManager.dataModule.GetGameText("EQUIP_CHANGE_HINT_TITLE", new object[0]);
                string messageText = TeldatiaModuleManager.dataModule.GetGameText("EQUIP_CHANGE_HINT_MESSAGE", new object[0]);
                string subTitleText = TeldatiaModuleManager.dataModule.GetGameText("EQUIP_CHANGE_HINT_SUBTITLE", new object[0]);
                NewMessageWindow.Subtitle(titleText, messageText, subTitleText, false, firstFunc, null, gameText, secondaryButtonText, false);
            }
        }
        else
        {
            string titleText = TeldatiaModuleManager.dataModule.GetGameText("EQUIP_DRESS_HINT_TITLE", new object[0]);
            string messageText = TeldatiaModuleManager.dataModule.GetGameText("EQUIP_DRESS_HINT_MESSAGE", new object[0]);
            string subTitleText = TeldatiaModuleManager.dataModule.GetGameText("EQUIP_DRESS_HINT_SUBTITLE", new object[0]);
            NewMessageWindow.Subtitle(titleText, messageText, subTitleText, false, firstFunc, null, gameText, secondaryButtonText, false);
        }
    }

    /// <summary>
    /// Loads owned items for the slot, finds the item the partner wears there, and removes items
    /// worn by any partner, items locked to another job and, when the slot is filled, items whose
    /// rarity does not exceed the worn one. For example, with rarity 3 worn, a rarity 3 candidate
    /// is dropped and a rarity 4 one stays. The survivors are sorted, a tutorial item may be moved
    /// to the front, and rows are created for items not already shown.
    /// </summary>
    public void UpdateEquipList()
    {
        Packet.Equipment wornEquipment = null;
        List<Packet.Equipment> equipmentsByPartIndex = TeldatiaModuleManager.dataModule.equipService.GetEquipmentsByPartIndex(this.partIndex);
        if (equipmentsByPartIndex != null)
        {
            Packet.Equipment partnerEquipment = null;
            for (int i = 0; i < this.partner.equipmentSids.Count; i++)
            {
                partnerEquipment = TeldatiaModuleManager.dataModule.equipService.GetMyEquipment(this.partner.equipmentSids[i]);
                if (partnerEquipment != null)
                {
                    if (partnerEquipment.detail != null)
                    {
                        if (partnerEquipment.detail.equipPart == this.partIndex)
                        {
                            wornEquipment = partnerEquipment;
                            break;
                        }
                    }
                }
            }
            this.inheritHintText.gameObject.SetActive(wornEquipment != null);
            for (int j = 0; j < equipmentsByPartIndex.Count; j++)
            {
                if (TeldatiaModuleManager.dataModule.equipService.GetEquipmentUser(equipmentsByPartIndex[j].sid) != null)
                {
                    equipmentsByPartIndex.Remove(equipmentsByPartIndex[j]);
                    // Stepping the index back re-checks the slot that the next item shifted into.
                    j--;
                    continue;
                }
                ItemData equipData = TeldatiaModuleManager.dataModule.equipService.GetEquipData(equipmentsByPartIndex[j].equipId);
                if (equipData.lockType != this.partner.detail.jobType.id)
                {
                    equipmentsByPartIndex.Remove(equipmentsByPartIndex[j]);
                    j--;
                    continue;
                }
                if ((wornEquipment != null) && (equipData.rare <= wornEquipment.detail.rare))
                {
                    equipmentsByPartIndex.Remove(equipmentsByPartIndex[j]);
                    j--;
                }
            }
            IEquipService equipService = TeldatiaModuleManager.dataModule.equipService;
            // Each later OrderByDescending is the primary key because LINQ sorting is stable. The
            // final order is rarity, then star rank, then power level, then unidentified before
            // identified, all descending.
            equipmentsByPartIndex = equipmentsByPartIndex.OrderByDescending<Packet.Equipment, bool>(x => !x.IsIdentify()).ToList<Packet.Equipment>().OrderByDescending<Packet.Equipment, int>(x => equipService.GetEquipPowerLevel(x.detail, x.forgeLv)).ToList<Packet.Equipment>().OrderByDescending<Packet.Equipment, int>(x => x.starRank).ToList<Packet.Equipment>().OrderByDescending<Packet.Equipment, int>(x => x.detail.rare).ToList<Packet.Equipment>();
            DataModule dataModule = TeldatiaModuleManager.dataModule;
            ITutorialService tutorialService = dataModule.tutorialService;
            // When tutorial progress equals an entry of hes_progress, the first unidentified item
            // with the matching hes_equip id is swapped into position 0. The displaced first item
            // moves to that item's old place, outside the sorted order.
            for (int k = 0; k < TutorialManager.Inst.hes_progress.Length; k++)
            {
                if (tutorialService.progress == TutorialManager.Inst.hes_progress[k])
                {
                    for (int m = 0; m < equipmentsByPartIndex.Count; m++)
                    {
                        if ((equipmentsByPartIndex[m].equipId == TutorialManager.Inst.hes_equip[k]) && !equipmentsByPartIndex[m].IsIdentify())
                        {
                            Packet.Equipment firstEquipment = equipmentsByPartIndex[0];
                            equipmentsByPartIndex[0] = equipmentsByPartIndex[m];
                            equipmentsByPartIndex[m] = firstEquipment;
                            break;
                        }
                    }
                }
            }
            DynamicBatchingTexture dBTexture = this.partnerEquipSystem.GetDBTexture();
            for (int idx = 0; idx < equipmentsByPartIndex.Count; idx++)
            {
                // A row is created only when no Equip-type row already shows this sid, so
                // reopening without ClearContent does not duplicate rows.
                SinglePartnerCanWearEquip singleChangedEquipUI = this.singleChangedEquipUIs.FirstOrDefault<SinglePartnerCanWearEquip>(x => (x.EQUIPMENT_SID == equipmentsByPartIndex[idx].sid) && (x.CHANGE_EQUIP_TYPE == SinglePartnerCanWearEquip.ChangeEquipType.Equip));
                if (singleChangedEquipUI == null)
                {
                    GameObject child = UnityEngine.Object.Instantiate<GameObject>(this.tempSingleChangedEquipObject);
                    child.transform.parent = this.grid.transform;
                    // Reparenting through transform.parent keeps world scale, so local scale is
                    // reset to match the template under the grid.
                    child.transform.localScale = Vector3.one;
                    SinglePartnerCanWearEquip newChangedEquipUI = child.GetComponent<SinglePartnerCanWearEquip>();
                    newChangedEquipUI.SetChangedEquipment(this.partner, equipmentsByPartIndex[idx], this, dBTexture);
                    this.singleChangedEquipUIs.Add(newChangedEquipUI);
                }
            }
            // Lays out the new rows, then resets the scroll view's position and clip offset so the
            // list starts at its origin.
            this.grid.Reposition();
            this.scrollView.transform.localPosition = Vector3.zero;
            this.scrollView.panel.clipOffset = Vector2.zero;
        }
    }
}

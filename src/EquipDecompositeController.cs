/*
 * Runs the equipment-breakdown list. Each piece of equipment for which GetEquipmentUser returns
 * null is shown in a pooled row. Selected equipment sids are toggled through
 * SelectEquipToDecomposite and sent to the server together in one DecomposeEquipmentPacket.
 * OpenEquipDecomposite sets the parent system's layer and builds the list, and
 * UpdateEquipDecomposite rebuilds it from the equip service each time it runs. On a success
 * response the sent equipment is removed locally, the gained items are added to the bag, an
 * animation plays and a reward window opens whose confirm callback rebuilds the list. A pending
 * copy of the sent sids blocks a second request until the response arrives.
 */
using Packet;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class EquipDecompositeController : MonoBehaviour
{
    [SerializeField]
    private GameObject singleCanDecompositeEquipObject;

    [SerializeField]
    private UIScrollView canDecompositeEquipScrollView;

    [SerializeField]
    private UIGrid canDecompositeEquipGrid;

    [SerializeField]
    private UIButton groupDecompositeButton;

    [SerializeField]
    private GroupDecompositeEquipWindow groupDecompositeEquipWindow;

    [SerializeField]
    private UIButton sendDecompositePacketButton;

    [SerializeField]
    private UIButton resetDecompositeButton;

    [SerializeField]
    private Animator decompositeAnimator;

    [SerializeField]
    private UILabel selectedDecompositeEquipCount;

    [SerializeField]
    private HomepageEquipSystemVer5 homepageEquipSystem;

    /// <summary>
    /// Sids the player has marked. The send and reset buttons are enabled only while this list is
    /// non-empty, and the count label shows its size.
    /// </summary>
    private List<int> selectedDecompositeEquipmentSIDs = new List<int>();
    /// <summary>
    /// Copy of the sids in flight. It is non-null from the send until the response handler runs,
    /// and any further send is ignored meanwhile.
    /// </summary>
    private List<int> pendingDecompositeEquipmentSIDs = null;

    /// <summary>
    /// Row pool. After UpdateEquipDecomposite it holds one row per listed equipment; rows are
    /// reused across rebuilds and only created or destroyed to match the count.
    /// </summary>
    private List<SingleCanDecompositeEquipUI> canDecompositeUIs = new List<SingleCanDecompositeEquipUI>();

    private void Start()
    {
        // The send and reset handlers themselves ignore clicks while nothing is selected, so the
        // buttons need no extra guard here.
        EventDelegate.Set(this.groupDecompositeButton.onClick, new EventDelegate.Callback(this.OnGroupDecompositeButtonClicked));
        EventDelegate.Set(this.sendDecompositePacketButton.onClick, new EventDelegate.Callback(this.OnSendDecompositePacketButtonClickedToDo));
        EventDelegate.Set(this.resetDecompositeButton.onClick, new EventDelegate.Callback(this.OnResetDecompositeButtonClickedToDo));
    }

    public void OpenEquipDecomposite()
    {
        // The layer is set first, then the panel is activated and filled.
        this.homepageEquipSystem.CURRENT_LAYER = HomepageEquipSystemVer5.EquipLayerEnum.decompositeList;
        this.CreateSingleCanDecompositeEquip();
    }

    private void CreateSingleCanDecompositeEquip()
    {
        base.gameObject.SetActive(true);
        this.UpdateEquipDecomposite();
    }

    public void CloseEquipDecomposite()
    {
        // Closing drops the selection and hides every row's hint but keeps the rows, so reopening
        // reuses them. A pending request is not touched here.
        this.selectedDecompositeEquipmentSIDs.Clear();
        this.selectedDecompositeEquipCount.text = "0";
        for (int i = 0; i < this.canDecompositeUIs.Count; i++)
        {
            // Rows may already have been destroyed by Unity, so both the reference and its
            // gameObject are checked before use.
            if (this.canDecompositeUIs[i] != null && this.canDecompositeUIs[i].gameObject != null)
            {
                this.canDecompositeUIs[i].SwitchSelectedHint(false);
            }
        }
        this.canDecompositeEquipScrollView.ResetPosition();
        base.gameObject.SetActive(false);
    }

    public void UpdateEquipDecomposite()
    {
        IEquipService equipService = TeldatiaModuleManager.dataModule.equipService;
        // Only equipment with no user can be listed or broken down.
        List<Packet.Equipment> unusedEquipments = (from x in equipService.Equipments
                                       where equipService.GetEquipmentUser(x.sid) == null
                                       select x).ToList<Packet.Equipment>();
        // When nothing is left to list, all rows are destroyed and the parent switches view: to
        // the owned-equipment list if any equipment remains (all of it in use), otherwise to the
        // slice list. With no unused equipment and no rows, the method instead falls through and
        // just refreshes the empty grid.
        if (unusedEquipments.Count <= 0 && this.canDecompositeUIs.Count > 0)
        {
            for (int i = 0; i < this.canDecompositeUIs.Count; i++)
            {
                UnityEngine.Object.DestroyImmediate(this.canDecompositeUIs[i].gameObject);
            }
            this.canDecompositeUIs.Clear();
            if (equipService.Equipments.Count > 0)
            {
                this.homepageEquipSystem.OnMyEquipsButtonClickedToDo();
            }
            else
            {
                this.homepageEquipSystem.OnEquipSlicesButtonClickedToDo();
            }
            return;
        }
        // The pool is resized to the item count. New rows are instantiated from the prefab under
        // the grid, and surplus rows are destroyed from the front. For example, 5 rows and 3 items
        // destroys the first two rows and keeps the last three.
        if (unusedEquipments.Count != this.canDecompositeUIs.Count)
        {
            if (unusedEquipments.Count > this.canDecompositeUIs.Count)
            {
                int missingRowCount = unusedEquipments.Count - this.canDecompositeUIs.Count;
                for (int j = 0; j < missingRowCount; j++)
                {
                    GameObject rowObject = UnityEngine.Object.Instantiate<GameObject>(this.singleCanDecompositeEquipObject);
                    SingleCanDecompositeEquipUI rowUI = rowObject.GetComponent<SingleCanDecompositeEquipUI>();
                    this.canDecompositeUIs.Add(rowUI);
                    // Reparenting through transform.parent keeps the world transform, so local
                    // scale is reset to one afterwards.
                    rowObject.transform.parent = this.canDecompositeEquipGrid.transform;
                    rowObject.transform.localScale = UnityEngine.Vector3.one;
                }
            }
            else
            {
                int extraRowCount = this.canDecompositeUIs.Count - unusedEquipments.Count;
                for (int k = 0; k < extraRowCount; k++)
                {
                    UnityEngine.Object.DestroyImmediate(this.canDecompositeUIs[0].gameObject);
                    this.canDecompositeUIs.Remove(this.canDecompositeUIs[0]);
                }
            }
        }
        // LINQ orderby is stable, so each later sort is the higher key and earlier sorts break its
        // ties. The final order is rarity descending, then lockType and equipPart ascending, then
        // starRank descending, then power level descending, then items whose IsIdentify() is false
        // first, then detail id descending.
        unusedEquipments = (from x in unusedEquipments
                orderby x.detail.id descending
                select x).ToList<Packet.Equipment>();
        unusedEquipments = (from x in unusedEquipments
                orderby !x.IsIdentify() descending
                select x).ToList<Packet.Equipment>();
        unusedEquipments = (from x in unusedEquipments
                orderby equipService.GetEquipPowerLevel(x.detail, x.forgeLv) descending
                select x).ToList<Packet.Equipment>();
        unusedEquipments = (from x in unusedEquipments
                orderby x.starRank descending
                select x).ToList<Packet.Equipment>();
        unusedEquipments = (from x in unusedEquipments
                orderby x.detail.equipPart
                select x).ToList<Packet.Equipment>();
        unusedEquipments = (from x in unusedEquipments
                orderby x.detail.lockType
                select x).ToList<Packet.Equipment>();
        unusedEquipments = (from x in unusedEquipments
                orderby x.detail.rare descending
                select x).ToList<Packet.Equipment>();
        // The first item whose detail id equals the tutorial's hide_equipment_id is swapped into
        // slot 0, and the item that was first takes its old slot. For example, [A,B,T,C] becomes
        // [T,B,A,C].
        if ((from x in unusedEquipments
             where x.detail.id == TutorialManager.Inst.hide_equipment_id
             select x).Count<Packet.Equipment>() > 0)
        {
            for (int l = 0; l < unusedEquipments.Count; l++)
            {
                if (unusedEquipments[l].detail.id == TutorialManager.Inst.hide_equipment_id)
                {
                    Packet.Equipment tutorialEquipment = unusedEquipments[l];
                    unusedEquipments[l] = unusedEquipments[0];
                    unusedEquipments[0] = tutorialEquipment;
                    break;
                }
            }
        }
        // Relies on the pool above holding exactly unusedEquipments.Count rows; a mismatch would index past
        // the end or leave stale rows.
        for (int m = 0; m < unusedEquipments.Count; m++)
        {
            this.canDecompositeUIs[m].SetEquipment(unusedEquipments[m], this);
        }
        // Grid and scroll view are laid out again after the rows change, then the buttons and the
        // parent's tag buttons are refreshed.
        this.canDecompositeEquipGrid.Reposition();
        this.canDecompositeEquipScrollView.ResetPosition();
        this.UpdateDecompositeButton();
        this.homepageEquipSystem.UpdateTagButtons();
    }

    private void UpdateDecompositeButton()
    {
        // Both buttons follow the same rule: enabled exactly when at least one sid is selected.
        this.sendDecompositePacketButton.isEnabled = (this.selectedDecompositeEquipmentSIDs.Count > 0);
        this.resetDecompositeButton.isEnabled = (this.selectedDecompositeEquipmentSIDs.Count > 0);
        this.selectedDecompositeEquipCount.text = this.selectedDecompositeEquipmentSIDs.Count.ToString();
    }

    /// <summary>
    /// Acts as a toggle: a call for an already selected sid goes to CancelEquipToComposite. The row
    /// is looked up by sid; if no row shows it, only the selection and count change.
    /// </summary>
    public void SelectEquipToDecomposite(Packet.Equipment equipment_)
    {
        if (this.selectedDecompositeEquipmentSIDs.Contains(equipment_.sid))
        {
            this.CancelEquipToComposite(equipment_);
            return;
        }
        this.selectedDecompositeEquipmentSIDs.Add(equipment_.sid);
        SingleCanDecompositeEquipUI singleCanDecompositeEquipUI = this.canDecompositeUIs.FirstOrDefault((SingleCanDecompositeEquipUI x) => x.EQUIPMENT.sid == equipment_.sid);
        if (singleCanDecompositeEquipUI != null)
        {
            singleCanDecompositeEquipUI.SwitchSelectedHint(true);
        }
        this.UpdateDecompositeButton();
    }

    /// <summary>
    /// Does nothing for an unselected sid, so repeated cancels leave the count unchanged.
    /// </summary>
    public void CancelEquipToComposite(Packet.Equipment equipment_)
    {
        if (!this.selectedDecompositeEquipmentSIDs.Contains(equipment_.sid))
        {
            return;
        }
        SingleCanDecompositeEquipUI singleCanDecompositeEquipUI = this.canDecompositeUIs.FirstOrDefault((SingleCanDecompositeEquipUI x) => x.EQUIPMENT.sid == equipment_.sid);
        if (singleCanDecompositeEquipUI != null)
        {
            singleCanDecompositeEquipUI.SwitchSelectedHint(false);
        }
        this.selectedDecompositeEquipmentSIDs.Remove(equipment_.sid);
        this.UpdateDecompositeButton();
    }

    private void OnGroupDecompositeButtonClicked()
    {
        this.groupDecompositeEquipWindow.OpenByScene();
    }

    /// <summary>
    /// Replaces any manual selection with a filter over unused equipment and sends it at once. When
    /// both lists are non-empty, an item must match a lockType in groupJobs_ and a rarity in
    /// groupRare_; when one is empty, matching the other suffices, and two empty lists select
    /// nothing. For example, jobs {1} with rares {} selects every unused lockType 1 item of any
    /// rarity, while jobs {1} with rares {5} selects only lockType 1 items of rarity 5.
    /// </summary>
    public void DoGroupDecomposite(List<int> groupJobs_, List<int> groupRare_)
    {
        this.selectedDecompositeEquipmentSIDs.Clear();
        for (int i = 0; i < this.canDecompositeUIs.Count; i++)
        {
            if (this.canDecompositeUIs[i] != null && this.canDecompositeUIs[i].gameObject != null)
            {
                this.canDecompositeUIs[i].SwitchSelectedHint(false);
            }
        }
        this.UpdateDecompositeButton();
        IEquipService equipService = TeldatiaModuleManager.dataModule.equipService;
        List<Packet.Equipment> equipments = new List<Packet.Equipment>();
        equipments.AddRange(equipService.Equipments);
        for (int j = 0; j < equipments.Count; j++)
        {
            if (equipService.GetEquipmentUser(equipments[j].sid) != null)
            {
                // Removing at j shifts the next item into slot j, so j is stepped back to check
                // that item too.
                equipments.Remove(equipments[j]);
                j--;
            }
            else if (groupJobs_.Count > 0 && groupRare_.Count > 0)
            {
                if (groupJobs_.Contains(equipments[j].detail.lockType) && groupRare_.Contains(equipments[j].detail.rare))
                {
                    if (!this.selectedDecompositeEquipmentSIDs.Contains(equipments[j].sid))
                    {
                        this.selectedDecompositeEquipmentSIDs.Add(equipments[j].sid);
                    }
                }
            }
            else if (groupJobs_.Contains(equipments[j].detail.lockType) || groupRare_.Contains(equipments[j].detail.rare))
            {
                if (!this.selectedDecompositeEquipmentSIDs.Contains(equipments[j].sid))
                {
                    this.selectedDecompositeEquipmentSIDs.Add(equipments[j].sid);
                }
            }
        }
        // When nothing matched, a message is shown and no request is sent.
        if (this.selectedDecompositeEquipmentSIDs.Count <= 0)
        {
            FloatingMessage.OpenByResources(TeldatiaModuleManager.dataModule.GetGameText("EQUIP_SELECT_NOTHING_TO_DECOMPOSITE", new object[0]));
            return;
        }
        this.OnSendDecompositePacketButtonClickedToDo();
    }

    private void OnSendDecompositePacketButtonClickedToDo()
    {
        // Ignored when nothing is selected or when a previous request is still awaiting its
        // response.
        if (this.selectedDecompositeEquipmentSIDs == null || this.selectedDecompositeEquipmentSIDs.Count <= 0 || this.pendingDecompositeEquipmentSIDs != null)
        {
            return;
        }
        TeldatiaModuleManager.audioMoule.PlaySE("se_ui_01");
        DecomposeEquipmentPacket decomposeEquipmentPacket = new DecomposeEquipmentPacket();
        // The ids sent are kept apart from the selection, which may change while the request is
        // pending.
        this.pendingDecompositeEquipmentSIDs = new List<int>(this.selectedDecompositeEquipmentSIDs);
        for (int i = 0; i < this.pendingDecompositeEquipmentSIDs.Count; i++)
        {
            decomposeEquipmentPacket.equipmentSid.Add(this.pendingDecompositeEquipmentSIDs[i]);
        }
        // The response arrives in OnReceiveDecompositeEquipmentPacketToDo, which releases the
        // pending list.
        View.SendPacketToServer<DecomposeEquipmentPacketRes>(decomposeEquipmentPacket, new Action<DecomposeEquipmentPacketRes>(this.OnReceiveDecompositeEquipmentPacketToDo), true);
    }

    private void OnReceiveDecompositeEquipmentPacketToDo(DecomposeEquipmentPacketRes packetRes_)
    {
        // Pending is taken and cleared before the result is checked, so every response, success or
        // error, allows a new send. A null pending yields an empty list and removes nothing.
        List<int> sentSIDs_ = this.pendingDecompositeEquipmentSIDs ?? new List<int>();
        this.pendingDecompositeEquipmentSIDs = null;
        // Only 0 (success) and -201501 have cases. Any other code leaves the data and the view as
        // they were.
        switch (packetRes_.errorCode)
        {
            case 0:
                {
                    TeldatiaModuleManager.audioMoule.PlaySE("se_wing_03");
                    // The sent SIDs are removed locally; the selection is cleared after them.
                    for (int i = 0; i < sentSIDs_.Count; i++)
                    {
                        Packet.Equipment equipment = TeldatiaModuleManager.dataModule.equipService.GetMyEquipment(sentSIDs_[i]);
                        ItemData equipData = TeldatiaModuleManager.dataModule.equipService.GetEquipData(equipment.equipId);
                        TeldatiaModuleManager.dataModule.equipService.RemoveEquipment(equipment);
                        TutorialManager.OnDecomposeEquipment(equipment.equipId);
                    }
                    // Rewards from the response go to the bag before the animation starts, so the
                    // data is updated whether or not the reward window is confirmed.
                    TeldatiaModuleManager.dataModule.bagService.AddAcquisition(packetRes_.items);
                    this.selectedDecompositeEquipmentSIDs.Clear();
                    base.StartCoroutine(this.WaitDecompositeAnimation(packetRes_.items.packs));
                    break;
                }
            case -201501:
                NewMessageWindow.ErrorCode(TeldatiaModuleManager.dataModule.GetGameText("ERROR_WINDOW_TITLE", new object[0]), packetRes_.errorCode, false, null, string.Empty, false);
                break;
        }
    }

    /// <summary>
    /// Shows the animator, plays its first state and waits the length of the controller's first
    /// clip. It then hides the animator and opens a reward window for the received packs.
    /// </summary>
    private IEnumerator WaitDecompositeAnimation(List<Packet.Pack> packs_)
    {
        this.decompositeAnimator.gameObject.SetActive(true);
        this.decompositeAnimator.Play(0);
        yield return new WaitForSeconds(this.decompositeAnimator.runtimeAnimatorController.animationClips[0].length);
        this.decompositeAnimator.gameObject.SetActive(false);
        Packet.Package package_ = new Packet.Package();
        package_.isLucky = 0;
        package_.acquisition = new Packet.Acquisition();
        // These are again stable sorts: non-slice items come before equipment slices, and each
        // group is ordered by rarity descending.
        packs_ = (from x in packs_
                  orderby x.detail.rare descending
                  select x).ToList<Pack>();
        packs_ = (from x in packs_
                  orderby x.detail.type != (int)Constants.ItemType.SLICE_EQUIPMENT descending
                  select x).ToList<Pack>();
        // Runs when the reward window is confirmed. The scroll view is moved back to its origin
        // with a zero clip offset, then the list is rebuilt without the removed equipment and
        // every hint is cleared.
        Action confirmFunc_ = delegate
        {
            if (this.canDecompositeEquipScrollView != null && this.canDecompositeEquipScrollView.panel != null)
            {
                this.canDecompositeEquipScrollView.transform.localPosition = UnityEngine.Vector3.zero;
                this.canDecompositeEquipScrollView.panel.clipOffset = UnityEngine.Vector2.zero;
            }
            this.UpdateEquipDecomposite();
            for (int i = 0; i < this.canDecompositeUIs.Count; i++)
            {
                if (this.canDecompositeUIs[i] != null && this.canDecompositeUIs[i].gameObject != null)
                {
                    this.canDecompositeUIs[i].SwitchSelectedHint(false);
                }
            }
        };
        package_.acquisition.packs.AddRange(packs_);
        PackageWindow.OpenNoDoubleByResources(package_, confirmFunc_);
        yield break;
    }

    /// <summary>
    /// Clears the whole selection at once. It does nothing when nothing is selected, so the sound
    /// plays only when something is actually reset.
    /// </summary>
    private void OnResetDecompositeButtonClickedToDo()
    {
        if (this.selectedDecompositeEquipmentSIDs == null || this.selectedDecompositeEquipmentSIDs.Count <= 0)
        {
            return;
        }
        TeldatiaModuleManager.audioMoule.PlaySE("se_ui_01");
        this.selectedDecompositeEquipmentSIDs.Clear();
        for (int i = 0; i < this.canDecompositeUIs.Count; i++)
        {
            if (this.canDecompositeUIs[i] != null && this.canDecompositeUIs[i].gameObject != null)
            {
                this.canDecompositeUIs[i].SwitchSelectedHint(false);
            }
        }
        this.UpdateDecompositeButton();
    }

    /// <summary>
    /// Passes through the parent system's texture.
    /// </summary>
    public DynamicBatchingTexture GetDBTexture()
    {
        return this.homepageEquipSystem.GetDBTexture();
    }
}

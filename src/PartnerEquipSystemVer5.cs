/*
 * Drives the equipment panel for one partner and one equipment slot. OpenPartnerEquipSystem stores
 * the partner, the slot index and the information UI, activates the object and starts a coroutine.
 * The coroutine first packs the icons of all owned equipment for the partner's job into one
 * batched texture. It then either shows the item already in the slot, possibly jumping to a forge,
 * evolve, identify or inlay page named by the caller, or opens the selection window for an empty
 * slot. SelectEquipForPartnerWindow later calls OpenPartnerEquipInfo, OnUnloadEquipToCheck and
 * GetDBTexture, which depend on the partner and slot stored at open time, so
 * OpenPartnerEquipSystem must run first.
 */
using Packet;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PartnerEquipSystemVer5 : MonoBehaviour
{
    [SerializeField]
    private PartnerSingleEquipInfo partnerEquipInfo;
    [SerializeField]
    private SelectEquipForPartnerWindow selectEquipWindow;
    private Packet.Partner partner;
    /// <summary>
    /// Slot index compared against equipPart; stays -1 until OpenPartnerEquipSystem sets it.
    /// </summary>
    private int partIndex = -1;
    /// <summary>
    /// Assigned only when texture creation hands back a non-null texture, so after a failure it
    /// keeps its earlier value, which is null on the first open.
    /// </summary>
    private DynamicBatchingTexture dbTexture;
    private PartnerInformationUIControl partnerInformationUI;
    private bool isMainView = true;

    /// <summary>
    /// param_ is either null, for the plain information page, or a List&lt;long&gt; whose entry at
    /// index 1 holds a PartnerSystem.PageTag value.
    /// </summary>
    public void OpenPartnerEquipSystem(Packet.Partner partner_, int partIdx_, PartnerInformationUIControl partnerInformation_, object param_)
    {
        this.partner = partner_;
        this.partIndex = partIdx_;
        this.partnerInformationUI = partnerInformation_;
        base.gameObject.SetActive(true);
        // The object is activated before the coroutine starts because Unity refuses to start a
        // coroutine on an inactive GameObject.
        base.StartCoroutine(this.UpdateContent(param_));
    }

    public void ClosePartnerEquipSystem()
    {
        this.partnerEquipInfo.ClearEquipInfoUI();
        this.partnerEquipInfo.gameObject.SetActive(false);
        this.selectEquipWindow.OnCloseSeleceEquipWindow();
        base.gameObject.SetActive(false);
    }

    private IEnumerator UpdateContent(object param_)
    {
        List<string> iconNames = new List<string>();
        // Works on a copied list so the service's collection is not enumerated during the loop.
        List<Packet.Equipment> equipments = TeldatiaModuleManager.dataModule.equipService.Equipments.ToList<Packet.Equipment>();
        for (int idx = 0; idx < equipments.Count; idx++)
        {
            ItemData equipData = TeldatiaModuleManager.dataModule.equipService.GetEquipData(equipments[idx].equipId);
            // Only items locked to the partner's job count, and each sprite name is added once, so
            // three items sharing one icon add a single entry to the texture.
            if ((equipData.lockType == this.partner.detail.jobType.id) && !iconNames.Contains(equipData.spriteName))
            {
                iconNames.Add(equipData.spriteName);
            }
        }
        // Yielding here makes the slot check wait until the texture exists, so a selection window
        // opened below can read it through GetDBTexture.
        yield return base.StartCoroutine(TeldatiaModuleManager.guiModule.CreateDynamicBatchingTexture(iconNames.ToArray(), delegate (DynamicBatchingTexture tex_) {
            if (tex_ != null)
            {
                this.dbTexture = tex_;
            }
        }));
        bool isPartnerHaveEquipThisPart = false;
        Packet.Equipment equipment = null;
        // Finds the first worn item whose slot matches partIndex; equipment keeps the last lookup
        // even on a miss, so only the flag says whether a match was found.
        for (int idx = 0; idx < this.partner.equipmentSids.Count; idx++)
        {
            equipment = TeldatiaModuleManager.dataModule.equipService.GetMyEquipment(this.partner.equipmentSids[idx]);
            if ((equipment != null) && (equipment.detail.equipPart == this.partIndex))
            {
                isPartnerHaveEquipThisPart = true;
                break;
            }
        }
        if (isPartnerHaveEquipThisPart)
        {
            Action closeFunc = delegate {
                this.partnerInformationUI.SwitchPartnerFunction(PartnerInformationUIControl.PartnerFunctionEnum.information, null);
            };
            this.partnerEquipInfo.OpenEquipInfo(this.partner, equipment, closeFunc);
            this.partnerEquipInfo.SetPartnerInformationUI(this.partnerInformationUI);
            // The information page parameters are recorded first and are then replaced when a page
            // tag was passed in.
            List<long> parameters = new List<long> { this.partner.id, (long)PartnerSystem.PageTag.EquipInformation, equipment.sid };
            ViewManager.ChangeCurrentParameter(parameters);
            if (param_ != null)
            {
                List<long> lst = param_ as List<long>;
                // The page tag is read from index 1, so param_ must hold at least two entries.
                parameters = new List<long> { this.partner.id, (int)lst[1], equipment.sid };
                ViewManager.ChangeCurrentParameter(parameters);
                // A tag outside these five cases keeps the parameters set just above and opens no
                // sub-page.
                switch ((PartnerSystem.PageTag) ((int) lst[1]))
                {
                    case PartnerSystem.PageTag.EquipForge:
                        this.partnerEquipInfo.OnForgeButtonClickedToDo();
                        break;

                    case PartnerSystem.PageTag.EquipEvolve:
                        this.partnerEquipInfo.OnEvolveButtonClickedToDo();
                        break;

                    case PartnerSystem.PageTag.EquipIdentify:
                        this.partnerEquipInfo.OnIdentifyButtonClicked();
                        break;

                    case PartnerSystem.PageTag.EquipInlaid:
                        this.partnerEquipInfo.OnInlaidButtonClickedToDo();
                        break;

                    case PartnerSystem.PageTag.EquipInformation:
                        parameters = new List<long> { this.partner.id, (long)PartnerSystem.PageTag.EquipInformation, equipment.sid };
                        ViewManager.ChangeCurrentParameter(parameters);
                        break;
                }
            }
            else
            {
                parameters = new List<long> { this.partner.id, (long)PartnerSystem.PageTag.EquipInformation, equipment.sid };
                ViewManager.ChangeCurrentParameter(parameters);
            }
        }
        else
        {
            // The slot is empty, so the list of wearable items for this slot opens instead of the
            // info panel.
            this.selectEquipWindow.OpenByScene(base.transform, Vector3.zero, this.partner, this.partIndex);
        }
    }

    /// <summary>
    /// Called by the selection window after an equip succeeds; it shows the new item, switches the
    /// partner UI to the equip layer and records the information page parameters.
    /// </summary>
    public void OpenPartnerEquipInfo(Packet.Equipment equipment_)
    {
        this.isMainView = false;
        Action closeFunc = delegate {
            this.partnerInformationUI.SwitchPartnerFunction(PartnerInformationUIControl.PartnerFunctionEnum.information, null);
        };
        this.partnerEquipInfo.OpenEquipInfo(this.partner, equipment_, closeFunc);
        this.partnerEquipInfo.SetPartnerInformationUI(this.partnerInformationUI);
        this.partnerInformationUI.SetPartnerSystemLayer(PartnerInformationUIControl.PartnerFunctionEnum.equip);
        ViewManager.ChangeCurrentParameter(new List<long> { this.partner.id, (long)PartnerSystem.PageTag.EquipInformation, equipment_.sid });
    }

    public void CloseSeleceEquipWindow()
    {
        this.selectEquipWindow.OnCloseSeleceEquipWindow();
    }

    /// <summary>
    /// Runs after the worn item has left the slot. It keeps owned items that fit this slot and the
    /// partner's job and that no partner currently uses. If none remain it returns to the
    /// information view; otherwise it opens the list.
    /// </summary>
    public void OnUnloadEquipToCheck()
    {
        List<Packet.Equipment> equipments = (TeldatiaModuleManager.dataModule.equipService.Equipments
            .Where(x => (x.detail.equipPart == this.partIndex) && (x.detail.lockType == this.partner.detail.jobType.id))).ToList();
        for (int i = 0; i < equipments.Count; i++)
        {
            if (TeldatiaModuleManager.dataModule.equipService.GetEquipmentUser(equipments[i].sid) != null)
            {
                equipments.Remove(equipments[i]);
                // Stepping back re-checks the same index after a removal shifts later items down;
                // with [A used, B free], A is removed at 0 and B is then checked at 0.
                i--;
            }
        }
        if (equipments.Count <= 0)
        {
            this.partnerInformationUI.SwitchPartnerFunction(PartnerInformationUIControl.PartnerFunctionEnum.information, null);
        }
        else
        {
            this.partnerEquipInfo.CloseEquipInfo();
            this.selectEquipWindow.OpenByScene(base.transform, Vector3.zero, this.partner, this.partIndex);
        }
    }

    /// <summary>
    /// Repeats the coroutine's slot lookup without page-tag handling: a worn item shows its info
    /// panel, and an empty slot closes the panel and returns to the information view.
    /// </summary>
    public void OnCloseSelectEquipWindowCheck()
    {
        bool isPartnerHaveEquipThisPart = false;
        Packet.Equipment equipment = null;
        for (int i = 0; i < this.partner.equipmentSids.Count; i++)
        {
            equipment = TeldatiaModuleManager.dataModule.equipService.GetMyEquipment(this.partner.equipmentSids[i]);
            if ((equipment != null) && (equipment.detail.equipPart == this.partIndex))
            {
                isPartnerHaveEquipThisPart = true;
                break;
            }
        }
        if (isPartnerHaveEquipThisPart)
        {
            Action closeFunc = delegate {
                this.partnerInformationUI.SwitchPartnerFunction(PartnerInformationUIControl.PartnerFunctionEnum.information, null);
            };
            this.partnerEquipInfo.OpenEquipInfo(this.partner, equipment, closeFunc);
            this.partnerEquipInfo.SetPartnerInformationUI(this.partnerInformationUI);
            ViewManager.ChangeCurrentParameter(new List<long> { this.partner.id, (long)PartnerSystem.PageTag.EquipInformation, equipment.sid });
        }
        else
        {
            this.partnerEquipInfo.CloseEquipInfo();
            this.partnerInformationUI.SwitchPartnerFunction(PartnerInformationUIControl.PartnerFunctionEnum.information, null);
        }
    }

    /// <summary>
    /// Null until a batched texture has been created successfully.
    /// </summary>
    public DynamicBatchingTexture GetDBTexture() => 
        this.dbTexture;
}

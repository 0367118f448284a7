/*
 * Shows the player's equipment in a pooled NGUI grid, filtered by one of three job tabs, and
 * drives the detail panel for the chosen item. Either OpenMyEquipments overload stores the
 * equipment list and tab and updates the count label. It then runs LoadDBTexture on ViewManager,
 * which builds the shared icon texture once, activates the object and calls CreateSingleEquip.
 * CreateSingleEquip resizes the row pool, sorts, applies any tutorial or requested pick, moves
 * that pick to the top and may open it through EquipSelected. selectSpecificEquipmentSID links
 * these steps: it carries a requested pick into the rebuild and records the open item so repeated
 * selections are ignored.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Equipment = Packet.Equipment;
using Partner = Packet.Partner;

public class EquipWarehouseEquipListController : MonoBehaviour
{
    [SerializeField] private GameObject singleEquipObject;
    /// <summary>
    /// Set by OpenMyEquipments from the equip service and filtered again by each CreateSingleEquip
    /// call.
    /// </summary>
    private List<Equipment> myEquipments;
    /// <summary>
    /// Row pool reused across rebuilds; CreateSingleEquip grows or shrinks it to the filtered
    /// count, so after each rebuild row i shows the i-th sorted equipment.
    /// </summary>
    private List<SingleEquipWarehouseEquipUI> equipWarehouseEquipUIs = new List<SingleEquipWarehouseEquipUI>();

    /// <summary>
    /// -1 means no pick. It holds either a sid to bring to the top on the next rebuild or the sid
    /// whose info panel is open; CreateSingleEquip's &gt; 0 checks treat any value of 0 or below as
    /// no pick.
    /// </summary>
    private int selectSpecificEquipmentSID = -1;

    public HomepageSingleEquipInfo homepageEquipInfo;

    [SerializeField] private UIScrollView myEquipScrollView;
    [SerializeField] private UIGrid myEquipGrid;
    [SerializeField] private GameObject nothingHintObject;
    [SerializeField] private EquipWarehouseSystem equipWarehouseSystem;
    [SerializeField] private UILabel equipmentCountText;

    [SerializeField] private UIButton swordTypeButton;
    [SerializeField] private UIButton archerTypeButton;
    [SerializeField] private UIButton magicTypeButton;

    /// <summary>
    /// Icon texture built once, on the first open, from every owned equipment's sprite name, then
    /// reused and exposed through GetDBTexture.
    /// </summary>
    private DynamicBatchingTexture dbTexture;

    /// <summary>
    /// Active tab; it starts as sword and is only ever set to sword, archer or magic, never none.
    /// </summary>
    private EquipJobType currentJobType = EquipJobType.sword;

    public enum EquipJobType
    {
        none,
        sword,
        archer,
        magic,
    }

    /// <summary>
    /// Binds the three tab buttons; EventDelegate.Set replaces any existing onClick handlers
    /// instead of adding to them.
    /// </summary>
    private void Start()
    {
        EventDelegate.Set(this.swordTypeButton.onClick, this.OnSwordButtonClick);
        EventDelegate.Set(this.archerTypeButton.onClick, this.OnArcherButtonClick);
        EventDelegate.Set(this.magicTypeButton.onClick, this.OnMagicButtonClick);
    }

    /// <summary>
    /// Clearing the pick first means no earlier item is swapped to the top or reopened by the
    /// rebuild.
    /// </summary>
    public void UpdateMyEquipmentsAfterChangeEquip()
    {
        selectSpecificEquipmentSID = -1;
        CreateSingleEquip();
    }

    /// <summary>
    /// A jobType of none, which the sid overload produces for an unmatched lockType, falls back to
    /// sword. This overload leaves selectSpecificEquipmentSID alone, so a pick set by the sid
    /// overload survives into the rebuild.
    /// </summary>
    public void OpenMyEquipments(EquipJobType jobType)
    {
        this.myEquipments = TeldatiaModuleManager.dataModule.equipService.Equipments;

        if (jobType != EquipJobType.none)
        {
            currentJobType = jobType;
        }
        else
        {
            currentJobType = EquipJobType.sword;
        }

        // The label reads count/limit and turns red once the limit is reached: 30 items with a
        // limit of 30 shows 30/30 in red, and 29 items shows 29/30 in dark blue. The label is
        // hidden when nothing is owned.
        int equipmentCountLimit = System.Convert.ToInt32(ParameterData.Find(ParameterEnum.EQUIPMENT_COUNT_LIMIT));
        int equipmentsCount = myEquipments.Count;
        this.equipmentCountText.gameObject.SetActive(equipmentsCount > 0);
        if (equipmentsCount > 0)
        {
            this.equipmentCountText.text = equipmentsCount + "/" + equipmentCountLimit;
            this.equipmentCountText.color = equipmentsCount >= equipmentCountLimit ? new Color32(255, 0, 0, 255) : new Color32(0, 25, 118, 255);
        }

        // Runs on ViewManager rather than this component because this object may still be inactive
        // here, and Unity cannot start a coroutine on an inactive GameObject; LoadDBTexture
        // activates it afterwards.
        ViewManager.Inst.StartCoroutine(LoadDBTexture());
    }

    /// <summary>
    /// Opens on the tab that matches the equipment's lockType (1 sword, 2 archer, 3 magic; any
    /// other value falls back to sword). It stores the sid so the rebuild puts that item first and
    /// opens its info.
    /// </summary>
    public void OpenMyEquipments(int equipmentSid_)
    {
        selectSpecificEquipmentSID = equipmentSid_;

        Equipment selectEquipment = TeldatiaModuleManager.dataModule.equipService.GetMyEquipment(equipmentSid_);

        EquipJobType equipJobType = EquipJobType.none;

        switch (selectEquipment.detail.lockType)
        {
            case 1:
                equipJobType = EquipJobType.sword;
                break;
            case 2:
                equipJobType = EquipJobType.archer;
                break;
            case 3:
                equipJobType = EquipJobType.magic;
                break;
        }

        OpenMyEquipments(equipJobType);
    }

    /// <summary>
    /// Only the first call shows the loading animation and waits for the texture; later calls go
    /// straight to activation and rebuild.
    /// </summary>
    IEnumerator LoadDBTexture()
    {
        if (this.dbTexture == null)
        {
            LoadingAnimation.Open(LoadingAnimationType.NoMask);

            List<string> iconNames = new System.Collections.Generic.List<string>();
            iconNames.AddRange((from x in TeldatiaModuleManager.dataModule.equipService.Equipments select x.detail.spriteName).ToList());

            yield return ViewManager.Inst.StartCoroutine(TeldatiaModuleManager.guiModule.CreateDynamicBatchingTexture(iconNames.ToArray(),
                (tex_) =>
                {
                    this.dbTexture = tex_;
                }));

            LoadingAnimation.Close();
        }

        gameObject.SetActive(true);
        CreateSingleEquip();
    }

    void CreateSingleEquip()
    {
        // Without a row prefab nothing can be listed, so only the info panel is closed.
        if (singleEquipObject == null)
        {
            homepageEquipInfo.CloseEquipInfo();
            return;
        }

        List<Equipment> showEquipments = new System.Collections.Generic.List<Equipment>();

        // Keeps only equipment whose lockType matches the current tab.
        switch (currentJobType)
        {
            case EquipJobType.sword:
                showEquipments.AddRange((from x in myEquipments where x.detail.lockType == (int)ED_EQUIP_LOCK_TYPE.SWORD select x).ToList());
                break;
            case EquipJobType.archer:
                showEquipments.AddRange((from x in myEquipments where x.detail.lockType == (int)ED_EQUIP_LOCK_TYPE.ARCHER select x).ToList());
                break;
            case EquipJobType.magic:
                showEquipments.AddRange((from x in myEquipments where x.detail.lockType == (int)ED_EQUIP_LOCK_TYPE.MAGIC select x).ToList());
                break;
        }

        // Pool resize: it grows by instantiating rows under the grid and shrinks by destroying
        // rows from the front. For example, 5 rows and 8 items creates 3 rows, and 8 rows and 5
        // items destroys 3.
        if (showEquipments.Count != equipWarehouseEquipUIs.Count)
        {
            if (showEquipments.Count > equipWarehouseEquipUIs.Count)
            {
                int createAmount = showEquipments.Count - equipWarehouseEquipUIs.Count;
                for (int i = 0; i < createAmount; i++)
                {
                    GameObject rowObject = Instantiate(singleEquipObject);
                    // Placeholder name; every row is renamed with its index after binding.
                    rowObject.name = "SingleHomepageEquipUI";
                    SingleEquipWarehouseEquipUI ui = rowObject.GetComponent<SingleEquipWarehouseEquipUI>();
                    equipWarehouseEquipUIs.Add(ui);
                    rowObject.transform.parent = myEquipGrid.transform; ;
                    // Resets the scale after reparenting so the row keeps its prefab size under
                    // the grid.
                    rowObject.transform.localScale = Vector3.one;
                }
            }
            else
            {
                int church = equipWarehouseEquipUIs.Count - showEquipments.Count;
                for (int i = 0; i < church; i++)
                {
                    // DestroyImmediate removes the row at once, so the grid's Reposition later in
                    // this call does not lay it out; a deferred Destroy would leave it as a child
                    // until the end of the frame.
                    DestroyImmediate(equipWarehouseEquipUIs[0].gameObject);
                    equipWarehouseEquipUIs.Remove(equipWarehouseEquipUIs[0]);
                }
            }
        }

        // On an empty tab the hint and a guide window pointing to mission, PvP and KACHA are
        // shown. The method then returns before selection, panel handling and grid repositioning.
        nothingHintObject.SetActive(showEquipments.Count <= 0);
        if (showEquipments.Count <= 0)
        {
            string title = TeldatiaModuleManager.dataModule.GetGameText("EQUIP_GET_HINT_TITLE");
            string message = TeldatiaModuleManager.dataModule.GetGameText("EQUIP_GET_HINT_MESSAGE");
            GuideWindow.OpenByResources(title, message, new System.Collections.Generic.List<SystemIdEnum>()
            {
                SystemIdEnum.MISSION,
                SystemIdEnum.PVP,
                SystemIdEnum.KACHA,
            });
            return;
        }

        // LINQ orderby is stable, so each later sort is the primary key and earlier ones only
        // break ties. The final order is rare descending, then lockType and equipPart ascending,
        // then starRank and powerLevel descending, then unidentified before identified, then
        // detail.id descending. In the identify sort, true sorts after false and descending
        // reverses that, which puts unidentified items first.
        showEquipments = (from x in showEquipments orderby x.detail.id descending select x).ToList();
        showEquipments = (from x in showEquipments orderby !x.IsIdentify() descending select x).ToList();
        showEquipments = (from x in showEquipments orderby x.detail.powerLevel descending select x).ToList();
        showEquipments = (from x in showEquipments orderby x.starRank descending select x).ToList();
        showEquipments = (from x in showEquipments orderby x.detail.equipPart ascending select x).ToList();
        showEquipments = (from x in showEquipments orderby x.detail.lockType ascending select x).ToList();
        showEquipments = (from x in showEquipments orderby x.detail.rare descending select x).ToList();

        // Tutorial override: for an entry whose hes_progress equals the current progress,
        // hes_equip gives an equipId to pick. A hes_partner of -1 searches the shown list;
        // otherwise the search covers that partner's equipped items. The first match sets the pick
        // and isExist, and isExist later keeps EquipSelected from being called.
        bool isExist = false;
        DataModule dataModule = TeldatiaModuleManager.dataModule;
        ITutorialService tutorialService = dataModule.tutorialService;
        for (int i = 0; i < TutorialManager.Inst.hes_progress.Length; i++)
        {
            if (tutorialService.progress == TutorialManager.Inst.hes_progress[i])
            {
                if (TutorialManager.Inst.hes_partner[i] == -1)
                {
                    var matchingEquipment = showEquipments.FirstOrDefault(x => x.equipId == TutorialManager.Inst.hes_equip[i]);
                    if (matchingEquipment != null)
                    {
                        isExist = true;
                        selectSpecificEquipmentSID = matchingEquipment.sid;
                        break;
                    }
                }
                else
                {
                    Partner partner = dataModule.partnerService.GetMyPartnerByID(TutorialManager.Inst.hes_partner[i]);
                    var matchingEquipment = partner.equipmentSids.Select(x => dataModule.equipService.GetMyEquipment(x)).FirstOrDefault(x => x.equipId == TutorialManager.Inst.hes_equip[i]);
                    if (matchingEquipment != null)
                    {
                        isExist = true;
                        selectSpecificEquipmentSID = matchingEquipment.sid;
                        break;
                    }
                }
            }
        }

        // Swap, not shift: with the pick at index 3, items 0 and 3 trade places and the others
        // keep their sorted positions.
        if (selectSpecificEquipmentSID > 0)
        {
            for (int i = 0; i < showEquipments.Count; i++)
            {
                if (showEquipments[i].sid == selectSpecificEquipmentSID)
                {
                    var equipment = showEquipments[i];
                    showEquipments[i] = showEquipments[0];
                    showEquipments[0] = equipment;
                    break;
                }
            }
        }

        // After the resize, rows and items have equal counts here, so every row is bound.
        for (int i = 0; i < showEquipments.Count; i++)
        {
            equipWarehouseEquipUIs[i].SetEquipWareHouseEquip(showEquipments[i], this);
        }

        for (int i = 0; i < equipWarehouseEquipUIs.Count; i++)
        {
            equipWarehouseEquipUIs[i].name = "SingleHomepageEquipUI_" + i;
        }

        if (showEquipments.Count > 0)
        {
            // A pick from the sid overload opens its info through EquipSelected, while a tutorial
            // pick (isExist) is only moved to the top. In both cases the pick is cleared
            // afterwards; with no pick, the panel closes.
            if (selectSpecificEquipmentSID > 0)
            {
                Equipment selectEquipment = TeldatiaModuleManager.dataModule.equipService.GetMyEquipment(selectSpecificEquipmentSID);

                if (!isExist)
                {
                    // EquipSelected returns early when the sid already equals
                    // selectSpecificEquipmentSID, so the sid is first read into selectEquipment
                    // and reset before the call.
                    selectSpecificEquipmentSID = -1;
                    EquipSelected(selectEquipment);
                }
                else
                {
                    isExist = false;
                }

                selectSpecificEquipmentSID = -1;
            }
            else
            {
                homepageEquipInfo.CloseEquipInfo();
            }
        }
        else
        {
            homepageEquipInfo.CloseEquipInfo();
        }

        // Lays out the grid after rows were added, removed or rebound, and resets the scroll view
        // to its start.
        this.myEquipGrid.Reposition();
        this.myEquipScrollView.ResetPosition();
    }

    /// <summary>
    /// Clears the info panel's content and hides the list; the icon texture and row pool are kept
    /// for the next open.
    /// </summary>
    public void CloseMyEquipments()
    {
        this.homepageEquipInfo.ClearEquipInfoUI();
        gameObject.SetActive(false);
    }
    
    /// <summary>
    /// Ignores a repeat of the open sid. Otherwise it records the sid, opens the info panel with a
    /// refresh callback, switches the warehouse to its equipInfo layer and passes a list ending in
    /// the sid to ViewManager.ChangeCurrentParameter.
    /// </summary>
    public void EquipSelected(Equipment equipment_)
    {
        if (selectSpecificEquipmentSID == equipment_.sid)
        {
            return;
        }

        selectSpecificEquipmentSID = equipment_.sid;

        // Callback given to the info panel: it refreshes user, forge level, star rank, identify
        // hint and reminder on the row showing this sid, then refreshes the reminder on every row.
        System.Action action = () =>
        {
            var singleEquipInfo = equipWarehouseEquipUIs.FirstOrDefault(x => x.EQUIPMENT_SID == equipment_.sid);
            singleEquipInfo.UpdateUser();
            singleEquipInfo.UpdateForgeLevel();
            singleEquipInfo.UpdateStarRank();
            singleEquipInfo.UpdateIdentifyHint();
            singleEquipInfo.UpdateRemindObject();

            for (int i = 0; i < equipWarehouseEquipUIs.Count; i++)
            {
                equipWarehouseEquipUIs[i].UpdateRemindObject();
            }
        };

        this.homepageEquipInfo.OpenEquipInfo(null, equipment_, action);
        equipWarehouseSystem.SetLayer(EquipWarehouseSystem.EquipWarehouseLayerEnum.equipInfo);

        ViewManager.ChangeCurrentParameter(new List<int> { 2, equipment_.sid });
    }

    /// <summary>
    /// Each UpdateSpecific method finds the row by its EQUIPMENT_SID and refreshes one part of it.
    /// </summary>
    public void UpdateSpecificEquipUser(int equipmentSid_)
    {
        var singleEquip = equipWarehouseEquipUIs.FirstOrDefault(x => x.EQUIPMENT_SID == equipmentSid_);
        singleEquip.UpdateUser();
    }

    public void UpdateSpecificEquipForgeLevel(Equipment equipment_)
    {
        var singleEquip = equipWarehouseEquipUIs.FirstOrDefault(x => x.EQUIPMENT_SID == equipment_.sid);
        singleEquip.UpdateForgeLevel();
    }

    public void UpdateSpecificEquipStarRank(Equipment equipment_)
    {
        var singleEquip = equipWarehouseEquipUIs.FirstOrDefault(x => x.EQUIPMENT_SID == equipment_.sid);
        singleEquip.UpdateStarRank();
    }

    /// <summary>
    /// Resetting the sid lets EquipSelected reopen the same item, which it would otherwise ignore.
    /// </summary>
    public void CloseEquipInfo()
    {
        this.homepageEquipInfo.CloseEquipInfo();
        selectSpecificEquipmentSID = -1;
    }

    public DynamicBatchingTexture GetDBTexture()
    {
        return this.dbTexture;
    }

    /// <summary>
    /// Each tab handler skips the rebuild when its tab is already active.
    /// </summary>
    private void OnSwordButtonClick()
    {
        if (currentJobType == EquipJobType.sword)
        {
            return;
        }

        currentJobType = EquipJobType.sword;
        CreateSingleEquip();
    }

    private void OnArcherButtonClick()
    {
        if (currentJobType == EquipJobType.archer)
        {
            return;
        }

        currentJobType = EquipJobType.archer;
        CreateSingleEquip();
    }

    private void OnMagicButtonClick()
    {
        if (currentJobType == EquipJobType.magic)
        {
            return;
        }

        currentJobType = EquipJobType.magic;
        CreateSingleEquip();
    }
}

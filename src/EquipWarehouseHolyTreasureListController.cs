/*
 * Lists every owned holy treasure in a pooled grid, sorted by holyTreasureId, and opens a detail
 * window for the selected treasure. OpenHolyTreasureSystem activates the object and runs
 * LoadDBTexture on ViewManager. LoadDBTexture builds the shared icon texture once and then calls
 * CreateHolyTreasure to size and bind the rows. currentSelectedHolyTreasureSID records the open
 * treasure so repeated selections are ignored; it is reset when the info closes or after that
 * treasure's row user is refreshed.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using HolyTreasure = Packet.HolyTreasure;

public class EquipWarehouseHolyTreasureListController : MonoBehaviour
{
    private DynamicBatchingTexture dbTexture;

    [SerializeField] private GameObject singleHomepageHolyTreasureObject;

    [SerializeField] private HolyTreasureFunctionWindow holyTreasureFunctionWindow;
    [SerializeField] private HolyTreasureFunctionWindow holyTreasureFunctionWindow_NoBuff;
    [SerializeField] private SelectPartnerForHolyTreasureWindow selectPartnerForHolyTreasureWindow;
    [SerializeField] private UIScrollView scrollView;
    [SerializeField] private UIGrid treasureGrid;
    [SerializeField] private GameObject nothingHintObject;
    [SerializeField] private EquipWarehouseSystem equipWarehouseSystem;

    /// <summary>
    /// -1 means nothing is selected; HolyTreasureSelected sets it.
    /// </summary>
    private int currentSelectedHolyTreasureSID = -1;
    private int specificTreasureSID = -1;

    /// <summary>
    /// Row pool reused across rebuilds; after each CreateHolyTreasure, row i shows the i-th sorted
    /// treasure.
    /// </summary>
    private List<SingleEquipWarehouseHolyTreasureUI> singleHolyTreasureUIs = new List<SingleEquipWarehouseHolyTreasureUI>();
    
    public void OpenHolyTreasureSystem()
    {
        gameObject.SetActive(true);
        // The coroutine is hosted on ViewManager, and the texture is built only on the first open.
        ViewManager.Inst.StartCoroutine(LoadDBTexture());
    }

    /// <summary>
    /// The first call shows loading and builds the icon texture from every owned treasure's sprite
    /// name. Later calls skip straight to closing the animation and rebuilding the list.
    /// </summary>
    IEnumerator LoadDBTexture()
    {
        if (this.dbTexture == null)
        {
            LoadingAnimation.Open(LoadingAnimationType.NoMask);

            List<string> iconNames = new System.Collections.Generic.List<string>();
            iconNames.AddRange( (from x in TeldatiaModuleManager.dataModule.holyTreasureService.HolyTreasures select x.detail.spriteName).ToList());
            
            yield return ViewManager.Inst.StartCoroutine(TeldatiaModuleManager.guiModule.CreateDynamicBatchingTexture(iconNames.ToArray(),
                (tex_) =>
                {
                    this.dbTexture = tex_;
                }));
        }

        LoadingAnimation.Close();
        CreateHolyTreasure();
    }

    void CreateHolyTreasure()
    {
        List<HolyTreasure> holyTreasures = new System.Collections.Generic.List<HolyTreasure>();
        holyTreasures.AddRange(TeldatiaModuleManager.dataModule.holyTreasureService.HolyTreasures);

        // Same pool resize as the equipment list: missing rows are instantiated under the grid,
        // and surplus rows are destroyed immediately from the front so the Reposition below does
        // not lay them out.
        if (holyTreasures.Count != singleHolyTreasureUIs.Count)
        {
            if (holyTreasures.Count > singleHolyTreasureUIs.Count)
            {
                int createAmount = holyTreasures.Count - singleHolyTreasureUIs.Count;
                for (int i = 0; i < createAmount; i++)
                {
                    GameObject rowObject = Instantiate(singleHomepageHolyTreasureObject);
                    SingleEquipWarehouseHolyTreasureUI holyTreasureUI = rowObject.GetComponent<SingleEquipWarehouseHolyTreasureUI>();
                    singleHolyTreasureUIs.Add(holyTreasureUI);
                    rowObject.transform.parent = treasureGrid.transform; ;
                    rowObject.transform.localScale = Vector3.one;
                }
            }
            else
            {
                int amount = singleHolyTreasureUIs.Count - holyTreasures.Count;
                for (int i = 0; i < amount; i++)
                {
                    DestroyImmediate(singleHolyTreasureUIs[0].gameObject);
                    singleHolyTreasureUIs.Remove(singleHolyTreasureUIs[0]);
                }
            }
        }

        // With no treasures, the hint and a guide window pointing to KACHA and BUSINESSMAN are
        // shown, and the method returns before binding or repositioning.
        nothingHintObject.SetActive(holyTreasures.Count <= 0);
        if (holyTreasures.Count <= 0)
        {
            string title = TeldatiaModuleManager.dataModule.GetGameText("HOLY_TREASURE_INFORMATION_TITLE");
            string message = TeldatiaModuleManager.dataModule.GetGameText("HOLY_TREASURE_NO_TREASURE_MESSAGE");
            GuideWindow.OpenByResources(title, message, new System.Collections.Generic.List<SystemIdEnum>()
            {
                SystemIdEnum.KACHA,
                SystemIdEnum.BUSINESSMAN,
            });
            return;
        }

        // One sort key, so rows follow holyTreasureId ascending. Counts match after the resize, so
        // each row is bound to the treasure at its index.
        holyTreasures = (from x in holyTreasures orderby x.holyTreasureId ascending select x).ToList();

        for (int i = 0; i < holyTreasures.Count; i++)
        {
            singleHolyTreasureUIs[i].SetEquipWarehouseHolyTreasure(holyTreasures[i], this);
        }
        
        this.treasureGrid.Reposition();
        this.scrollView.ResetPosition();
    }

    /// <summary>
    /// Closing the whole system clears IsNew on every owned treasure, not only the ones that were
    /// selected.
    /// </summary>
    public void CloseHomepageHolyTreasureSystem()
    {
        holyTreasureFunctionWindow.CloseHolyTreasureInfo();

        List<HolyTreasure> holyTreasures = TeldatiaModuleManager.dataModule.holyTreasureService.HolyTreasures;
        for (int i = 0; i < holyTreasures.Count; i++)
        {
            holyTreasures[i].IsNew = false;
        }

        gameObject.SetActive(false);
    }

    /// <summary>
    /// Closes both window variants, since either may be the one open, and clears the selection so
    /// the same treasure can be reopened.
    /// </summary>
    public void CloseHolyTreasureInfo()
    {
        holyTreasureFunctionWindow.CloseHolyTreasureInfo();
        holyTreasureFunctionWindow_NoBuff.CloseHolyTreasureInfo();

        currentSelectedHolyTreasureSID = -1;
    }
    
    /// <summary>
    /// The buff window is used only when exclusiveBuffGroup exists, is non-empty and its first
    /// entry has a buffId; otherwise the NoBuff window opens. The unused variant is deactivated so
    /// only one window shows.
    /// </summary>
    public void HolyTreasureSelected(int holyTreasureSid_)
    {
        if (currentSelectedHolyTreasureSID == holyTreasureSid_)
        {
            return;
        }

        currentSelectedHolyTreasureSID = holyTreasureSid_;

        equipWarehouseSystem.SetLayer(EquipWarehouseSystem.EquipWarehouseLayerEnum.holyTreasureInfo);

        HolyTreasure holyTreasure = TeldatiaModuleManager.dataModule.holyTreasureService.GetMyHolyTreasureByID(currentSelectedHolyTreasureSID);
        if (holyTreasure.detail.exclusiveBuffGroup == null || holyTreasure.detail.exclusiveBuffGroup.Length <= 0 || holyTreasure.detail.exclusiveBuffGroup[0].buffId == null)
        {
            holyTreasureFunctionWindow_NoBuff.OpenTreasureInfo(currentSelectedHolyTreasureSID);
            holyTreasureFunctionWindow.gameObject.SetActive(false);
        }
        else
        {
            holyTreasureFunctionWindow.OpenTreasureInfo(currentSelectedHolyTreasureSID);
            holyTreasureFunctionWindow_NoBuff.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Refreshes the selected treasure's row, then clears the selection so a later
    /// HolyTreasureSelected with the same sid is not ignored.
    /// </summary>
    public void UpdateSpecificHolyTreasureUser()
    {
        UpdateSpecificHolyTreasureUser(currentSelectedHolyTreasureSID);
        currentSelectedHolyTreasureSID = -1;
    }

    public void UpdateSpecificHolyTreasureUser(int holyTreasureSid_)
    {
        // Rows are matched by comparing HOLY_TREASURE.id with the given sid; a sid with no
        // matching row does nothing.
        var singleHolyTreasure = singleHolyTreasureUIs.FirstOrDefault(x => x.HOLY_TREASURE.id == holyTreasureSid_);

        if (singleHolyTreasure != null)
        {
            singleHolyTreasure.UpdateTreasureUser();
        }
    }

    public void OpenSelectPartnerWindow(HolyTreasure holyTreasure_, HolyTreasureFunctionWindow holyTreasureFunctionWindow_)
    {
        selectPartnerForHolyTreasureWindow.OpenByScene(null, Vector3.zero, holyTreasure_, holyTreasureFunctionWindow_);
    }

    public DynamicBatchingTexture GetDBTexture()
    {
        return this.dbTexture;
    }
}

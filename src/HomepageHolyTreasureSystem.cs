/*
 * Lists every owned holy treasure on the homepage, with an info window for the selected one and a
 * partner picker for equipping. Opening builds a shared icon texture once. It then sizes the entry
 * list to the number of treasures and rebinds the entries by index in holyTreasureId order.
 * currentSelectedHolyTreasureSID drives the info windows. Closing and
 * UpdateSpecificHolyTreasureUser reset it to -1, so the same treasure can be selected again.
 */
using Packet;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class HomepageHolyTreasureSystem : MonoBehaviour {
    /// <summary>
    /// Selected treasure sid, or -1 for none; HolyTreasureSelected ignores a repeat of it.
    /// </summary>
    private int currentSelectedHolyTreasureSID = -1;
    private int specificTreasureSID = -1;
    /// <summary>
    /// Built on the first open and kept for later opens; GetDBTexture hands it out.
    /// </summary>
    private DynamicBatchingTexture dbTexture;

    [SerializeField]
    private GameObject singleHomepageHolyTreasureObject;
    [SerializeField]
    private HolyTreasureFunctionWindow holyTreasureFunctionWindow;
    [SerializeField]
    private HolyTreasureFunctionWindow holyTreasureFunctionWindow_NoBuff;
    [SerializeField]
    private SelectPartnerForHolyTreasureWindow selectPartnerForHolyTreasureWindow;

    [SerializeField]
    private UIScrollView scrollView;
    [SerializeField]
    private UIGrid treasureGrid;

    private TreasureSystemEntrance treasureSystemEntrance;
    private List<SingleHomepageHolyTreasureUI> singleHolyTreasureUIs = new List<SingleHomepageHolyTreasureUI>();


    public void OpenHolyTreasureSystem(TreasureSystemEntrance treasureSystemEntrance_)
    {
        this.treasureSystemEntrance = treasureSystemEntrance_;
        // Records on the entrance that the list layer is showing.
        treasureSystemEntrance_.currentTreasureLayerEnum = TreasureSystemEntrance.TreasureLayerEnum.holyTreasureList;
        gameObject.SetActive(true);
        // The coroutine runs on ViewManager.Inst, so deactivating this object does not stop it.
        ViewManager.Inst.StartCoroutine(LoadDBTexture());
    }

    private IEnumerator LoadDBTexture()
    {
        // The texture is built only on the first open; later opens go straight to rebuilding the
        // entries, and LoadingAnimation.Close still runs either way.
        if (dbTexture == null)
        {
            LoadingAnimation.Open(LoadingAnimationType.NoMask);
            List<string> iconNames_ = new List<string>();
            iconNames_.AddRange(TeldatiaModuleManager.dataModule.holyTreasureService.HolyTreasures.Select(x => x.detail.spriteName).ToList());

            yield return ViewManager.Inst.StartCoroutine(TeldatiaModuleManager.guiModule.CreateDynamicBatchingTexture(
                iconNames_.ToArray(),
                dbTexture_ =>
                {
                    this.dbTexture = dbTexture_;
                }));
        }
        LoadingAnimation.Close();
        CreateHolyTreasure();
    }

    private void CreateHolyTreasure()
    {
        List<Packet.HolyTreasure> myHolyTreasures_ = new List<Packet.HolyTreasure>();
        myHolyTreasures_.AddRange(TeldatiaModuleManager.dataModule.holyTreasureService.HolyTreasures);

        // Brings the entry count to the treasure count; e.g. 5 treasures and 3 entries create 2
        // entries, while 2 treasures and 3 entries destroy the first entry.
        if(myHolyTreasures_.Count != singleHolyTreasureUIs.Count)
        {
            if(myHolyTreasures_.Count > singleHolyTreasureUIs.Count)
            {
                int createSingleUICount_ = myHolyTreasures_.Count - singleHolyTreasureUIs.Count;
                for (int n = 0; n < createSingleUICount_; n++)
                {
                    GameObject singleObject_ = Instantiate(singleHomepageHolyTreasureObject);
                    SingleHomepageHolyTreasureUI singleUI_ = singleObject_.GetComponent<SingleHomepageHolyTreasureUI>();
                    singleHolyTreasureUIs.Add(singleUI_);
                    singleObject_.transform.parent = treasureGrid.transform;
                    singleObject_.transform.localScale = Vector3.one;
                }

            }
            else
            {
                int deleteSingleUICount_ = singleHolyTreasureUIs.Count - myHolyTreasures_.Count;
                for (int n = 0; n < deleteSingleUICount_; n++)
                {
                    // Always removes index 0, so each pass takes the new first entry.
                    DestroyImmediate(singleHolyTreasureUIs[0].gameObject);
                    singleHolyTreasureUIs.Remove(singleHolyTreasureUIs[0]);
                }
            }
        }

        // Entries are rebound by position, not matched by id, so after sorting by holyTreasureId
        // entry n shows the n-th treasure.
        myHolyTreasures_ = myHolyTreasures_.OrderBy(x => x.holyTreasureId).ToList();

        for(int n = 0; n < myHolyTreasures_.Count; n++)
        {
            singleHolyTreasureUIs[n].SetTreasure(myHolyTreasures_[n],this);
        }

        treasureGrid.Reposition();
        // Reposition lays out the grid, and ResetPosition scrolls back to the start.
        scrollView.ResetPosition();
    }

    public void CloseHomepageHolyTreasureSystem()
    {
        currentSelectedHolyTreasureSID = -1;
        this.holyTreasureFunctionWindow.CloseHolyTreasureInfo();
        // Works on the service's own list, so the IsNew flag is cleared on every owned treasure.
        List<Packet.HolyTreasure> myHolyTreasures_ = TeldatiaModuleManager.dataModule.holyTreasureService.HolyTreasures;
        for (int i = 0; i < myHolyTreasures_.Count; i++)
        {
            myHolyTreasures_[i].IsNew = false;
        }
        gameObject.SetActive(false);
    }

    public void ClearHolyTreasureInfo()
    {
        holyTreasureFunctionWindow.CloseHolyTreasureInfo();
        holyTreasureFunctionWindow_NoBuff.CloseHolyTreasureInfo();
    }

    public void HolyTreasureSelected(int holyTreasureSid_)
    {
        if (currentSelectedHolyTreasureSID == holyTreasureSid_)
            return;

        currentSelectedHolyTreasureSID = holyTreasureSid_;
        this.treasureSystemEntrance.currentTreasureLayerEnum = TreasureSystemEntrance.TreasureLayerEnum.holyTreasureInfo;

        Packet.HolyTreasure myHolyTreasure_ = TeldatiaModuleManager.dataModule.holyTreasureService.GetMyHolyTreasureByID(currentSelectedHolyTreasureSID);
        // The same buff test used elsewhere: a treasure is buffed only when its first exclusive
        // buff group exists and has a buffId.
        if(myHolyTreasure_.detail.exclusiveBuffGroup != null && myHolyTreasure_.detail.exclusiveBuffGroup.Length > 0 && myHolyTreasure_.detail.exclusiveBuffGroup[0].buffId != null)
        {
            holyTreasureFunctionWindow.OpenTreasureInfo(currentSelectedHolyTreasureSID);
            holyTreasureFunctionWindow_NoBuff.gameObject.SetActive(false);
        }
        else
        {
            holyTreasureFunctionWindow_NoBuff.OpenTreasureInfo(currentSelectedHolyTreasureSID);
            holyTreasureFunctionWindow.gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// Refreshes the selected treasure's entry, then clears the selection so selecting that
    /// treasure again is not ignored.
    /// </summary>
    public void UpdateSpecificHolyTreasureUser()
    {
        this.UpdateSpecificHolyTreasureUser(currentSelectedHolyTreasureSID);
        currentSelectedHolyTreasureSID = -1;
    }

    /// <summary>
    /// Finds the entry showing this sid and refreshes its user; if no entry matches, nothing
    /// happens.
    /// </summary>
    public void UpdateSpecificHolyTreasureUser(int holyTreasureSid_)
    {
        SingleHomepageHolyTreasureUI isHolynTreasure_ = singleHolyTreasureUIs.FirstOrDefault(x => x.HOLY_TREASURE.id == holyTreasureSid_);
        if(isHolynTreasure_ != null)
        {
            isHolynTreasure_.UpdateTreasureUser();
        }
    }

    public void OpenSelectPartnerWindow(Packet.HolyTreasure holyTreasure_, HolyTreasureFunctionWindow holyTreasureFunctionWindow_)
    {
        // The function window is passed on so the partner picker can refresh it after an equip.
        this.selectPartnerForHolyTreasureWindow.OpenByScene(null, Vector3.zero, holyTreasure_, holyTreasureFunctionWindow_);
    }

    public DynamicBatchingTexture GetDBTexture()
    {
        return dbTexture;
    }
}

/*
 * Runs the home-screen treasure panel, which switches between a list of owned treasures and a list
 * of treasure slices that can be combined. OpenTreasureSystem wires the two tab buttons, stores
 * the entrance and an optional parameter, shows the panel and starts LoadDBTexture. That coroutine
 * builds the shared icon texture, refreshes the tab buttons and then opens a tab. The tab comes
 * from the parameter, or else from whether any treasures are owned. GetDBTexture exposes the
 * texture, and CloseHomepageTreasureSystem clears the new flag on every owned treasure before
 * hiding the panel.
 */
using UnityEngine;
using Packet;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class HomepageTreasureSystem : MonoBehaviour
{
    /// <summary>
    /// Built by LoadDBTexture only while null, so later openings reuse the texture from the first
    /// load instead of rebuilding it.
    /// </summary>
    private DynamicBatchingTexture dbTexture;

    [SerializeField] private GameObject buttonsObject;
    [SerializeField] private UIButton treasureListButton;
    [SerializeField] private UIButton treasureCompositeButton;

    [SerializeField] private GameObject treasureListRemindObject;
    [SerializeField] private GameObject treasureSliceRemindObject;
    [SerializeField] private GameObject treasureListSelectHint;
    [SerializeField] private GameObject treasureSliceSelectHint;

    private TreasureSystemEntrance treasureSystemEntrance;

    [SerializeField] private HomepageTreasureListController treasureListController;
    [SerializeField] private TreasureSliceListController treasureSliceListController;

    /// <summary>
    /// Either null or a List&lt;int&gt;: element 0 is cast to TreasureTagEnum, and for the info,
    /// refine and composite tags element 1 is an id passed on to the list controllers.
    /// </summary>
    private object parameter;

    //----------------
    public void SetLayer(TreasureSystemEntrance.TreasureLayerEnum layer_)
    {
        // Writes straight into the stored entrance, so OpenTreasureSystem must have run first;
        // UpdateSelectHint reads this value back.
        treasureSystemEntrance.currentTreasureLayerEnum = layer_;
    }

    public void OpenTreasureSystem(TreasureSystemEntrance treasureSystemEntrance_, object param_ = null)
    {
        // EventDelegate.Set replaces any earlier handler, so opening the panel again does not
        // stack duplicate click handlers.
        EventDelegate.Set(treasureListButton.onClick, OnTreasureListButtonClickedToDo);
        EventDelegate.Set(treasureCompositeButton.onClick, OnTreasureCompositeButtonClickedToDo);

        treasureSystemEntrance = treasureSystemEntrance_;
        parameter = param_;

        gameObject.SetActive(true);

        // The coroutine runs on ViewManager's object rather than this component, so it keeps
        // running even if this panel is deactivated while the texture loads.
        ViewManager.Inst.StartCoroutine(LoadDBTexture());
    }

    private IEnumerator LoadDBTexture()
    {
        if (dbTexture == null)
        {
            // The loading overlay is opened only when a texture has to be built.
            LoadingAnimation.Open(LoadingAnimationType.NoMask);

            List<string> iconNames_ = new List<string>();
            // Treasure sprites and slice item sprites go into one texture, so both tabs can draw
            // their icons from the same batch.
            iconNames_.AddRange(TeldatiaModuleManager.dataModule.treasureService.Treasures.Select(x => x.detail.spriteName).ToList());
            iconNames_.AddRange(TeldatiaModuleManager.dataModule.bagService.items.Where(x => x.detail.type == (int)Constants.ItemType.SLICE_TREASURE).Select(x => x.detail.spriteName).ToList());

            // The yield waits until the texture is created; the callback stores it before the tab
            // logic below runs.
            yield return ViewManager.Inst.StartCoroutine(TeldatiaModuleManager.guiModule.CreateDynamicBatchingTexture(iconNames_.ToArray(), tex_ =>
            {
                dbTexture = tex_;
            }));
        }
        // Close is called on both paths, including when no overlay was opened during this call.
        LoadingAnimation.Close();

        // Button states are refreshed before a tab is chosen.
        UpdateTagButton();

        // With no parameter, the treasure list opens when at least one treasure is owned.
        // Otherwise the composite tab opens, and it shows a message instead if there are no slices
        // either.
        if (parameter == null)
        {
            if (TeldatiaModuleManager.dataModule.treasureService.Treasures.Count > 0)
            {
                OnTreasureListButtonClickedToDo();
            }
            else
            {
                OnTreasureCompositeButtonClickedToDo();
            }
        }
        else
        {
            // The as cast gives null for anything other than a List<int>.
            List<int> lst_ = parameter as List<int>;

            switch ((TreasureSystemEntrance.TreasureTagEnum)lst_[0])
            {
                case TreasureSystemEntrance.TreasureTagEnum.treasureList:
                    OnTreasureListButtonClickedToDo();
                    break;

                case TreasureSystemEntrance.TreasureTagEnum.treasureInfo:
                    OnTreasureListButtonClickedToDo();
                    // The list is opened first, then the treasure whose id is in lst_[1] is
                    // selected in it.
                    treasureListController.TreasureSelected(lst_[1]);
                    break;

                case TreasureSystemEntrance.TreasureTagEnum.treasureRefine:
                    OnTreasureListButtonClickedToDo();
                    treasureListController.TreasureSelected(lst_[1]);
                    // Refine goes through the same selection as info, then opens the refine view
                    // in the function window of that selected treasure.
                    treasureListController.treasureFunctionWindow.OnOpenRefineButtonClickedToDo();
                    break;

                case TreasureSystemEntrance.TreasureTagEnum.treasureSliceList:
                    OnTreasureCompositeButtonClickedToDo();
                    break;

                case TreasureSystemEntrance.TreasureTagEnum.treasureComposite:
                    OnTreasureCompositeButtonClickedToDo();
                    // lst_[1] is a bag item id here; the Pack found for it is handed to the slice
                    // list as the selection.
                    Pack sliceItem_ = TeldatiaModuleManager.dataModule.bagService.Find(lst_[1]);
                    treasureSliceListController.TreasureSliceSelected(sliceItem_);
                    break;

            }
        }
    }

    public void CloseHomepageTreasureSystem()
    {
        // Every owned treasure has IsNew cleared on close, so new markers show only until the
        // panel is left once.
        treasureListController.CloseTreasureInfoWindow();
        List<Treasure> myTreasures = TeldatiaModuleManager.dataModule.treasureService.Treasures;
        for (int i = 0; i < myTreasures.Count; i++)
        {
            myTreasures[i].IsNew = false;
        }
        gameObject.SetActive(false);
    }

    public void CloseTreasureInfo()
    {
        treasureListController.CloseTreasureInfoWindow();
    }

    /// <summary>
    /// Enables the list tab only when a treasure is owned, and the composite tab only when a slice
    /// item is in the bag. The reminder shows only if some slice stack can be combined; for
    /// example, 3 slices against a need of 5 enables the tab but leaves the reminder off, while 5
    /// of 5 turns it on.
    /// </summary>
    public void UpdateTagButton()
    {
        ITreasureService treasureService_ = TeldatiaModuleManager.dataModule.treasureService;

        List<Treasure> treasureList_ = treasureService_.Treasures;
        treasureListButton.isEnabled = treasureList_.Count > 0;

        List<Pack> treasureSliceList_ = TeldatiaModuleManager.dataModule.bagService.items.Where(x => x.detail.type == (int)Constants.ItemType.SLICE_TREASURE).ToList();
        treasureCompositeButton.isEnabled = treasureSliceList_.Count > 0;
        // Calls GetTreasureDataBySliceID for every slice item and reads its result, so each slice
        // type needs matching treasure data.
        treasureSliceList_ = treasureSliceList_.Where(x => x.amount >= treasureService_.GetTreasureDataBySliceID(x.itemId).compositeSliceItemAmount).ToList();
        treasureSliceRemindObject.SetActive(treasureSliceList_.Count > 0);
    }

    public void UpdateSelectHint()
    {
        // Both hints are hidden first, so at most one is visible afterwards, and a layer value not
        // listed below leaves both hidden.
        treasureListSelectHint.SetActive(false);
        treasureSliceSelectHint.SetActive(false);
        switch (treasureSystemEntrance.currentTreasureLayerEnum)
        {
            case TreasureSystemEntrance.TreasureLayerEnum.treasureList:
                treasureListSelectHint.SetActive(true);
                break;
            case TreasureSystemEntrance.TreasureLayerEnum.treasureSliceList:
                treasureSliceSelectHint.SetActive(true);
                break;
        }
    }

    //----------------
    public void OnHomeButtonClickedToDo()
    {
        // Both lists are closed and queued partner changes are synced to the server before the
        // view switches to the homepage.
        treasureListController.CloseTreasureList();
        treasureSliceListController.CloseTreasureSliceList();

        TeldatiaModuleManager.dataModule.partnerService.SendPartnerSyncPacket();

        TeldatiaModuleManager.guiModule.ChangeViewToHomepage();
    }

    private void OnTreasureListButtonClickedToDo()
    {
        // If nothing is owned, a message is shown and the current lists stay as they are.
        // Otherwise the slice list is closed before the treasure list opens, so only one tab is
        // visible.
        List<Treasure> myTreasures_ = TeldatiaModuleManager.dataModule.treasureService.Treasures.ToList();
        if (myTreasures_.Count <= 0)
        {
            string needTextKey = "NOTHING_OF_TREASURE_AND_SLICE";
            MessageWindow.OpenByResources(MessageWindowTypeEnum.X, string.Empty, TeldatiaModuleManager.dataModule.GetGameText(needTextKey));
        }
        else
        {
            treasureSliceListController.CloseTreasureSliceList();
            treasureListController.OpenTreasureList();
        }
    }

    private void OnTreasureCompositeButtonClickedToDo()
    {
        // The same pattern as the treasure tab: a message when the bag has no slice items,
        // otherwise the treasure list closes before the slice list opens.
        List<Pack> treasureSlice_ = TeldatiaModuleManager.dataModule.bagService.items.Where(x => x.detail.type == (int)Constants.ItemType.SLICE_TREASURE).ToList();
        if (treasureSlice_.Count <= 0)
        {
            string needTextKey = "NOTHING_OF_TREASURE_SLICE";
            MessageWindow.OpenByResources(MessageWindowTypeEnum.X, string.Empty, TeldatiaModuleManager.dataModule.GetGameText(needTextKey));
        }
        else
        {
            treasureListController.CloseTreasureList();
            treasureSliceListController.OpenTreasureSliceList();
        }
    }
    /// <summary>
    /// Used after slices are combined: the slice list closes and the treasure list opens on the
    /// treasure whose sid is passed in.
    /// </summary>
    public void CompositeFinishToOpenTreasureInfo(int treasureSid_)
    {
        treasureSliceListController.CloseTreasureSliceList();
        treasureListController.OpenTreasureList(treasureSid_);
    }

    public DynamicBatchingTexture GetDBTexture()
    {
        return dbTexture;
    }
}

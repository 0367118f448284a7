/*
 * Entry view of the smelting system that switches between a selector and three sub-panels: slice
 * composite, item composite and decomposite. Initialize wires the three buttons. Given a List<int>
 * whose first value is a SmeltSystemTagEnum, it jumps straight to the matching sub-panel;
 * otherwise it stays on the entrance layer. Opening a sub-panel hides the selector, records the
 * layer in currentLayer and sets the view's current parameter. OnBack reads that layer to close
 * the right sub-panel and return to the entrance. IsShowHomepageRemindObject decides whether the
 * slice-composite remind marker shows, based on bag stacks that have reached their composite cost.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class SmeltSystemEntrance : View
{
	/// <summary>
	/// The layer OnBack reads to decide what the back action closes.
	/// </summary>
	public enum SmelySystemLayerEnum
	{
		Entrance, //第一层界面
		SliceComposite, //融合界面, 分两层:第二层有两个按钮,继续融合或者是去获取碎片
		ItemComposite, //晶体融合
        Decomposite, //装备分解
	}
	private SmelySystemLayerEnum currentLayer;
    [SerializeField]
    private SliceCompositeController sliceCompositeController;
    [SerializeField]
    private ItemCompositeController itemCompositeController;
    [SerializeField]
    private DecompositeController decompositeController;

    [SerializeField]
    private GameObject selectControllerObject;

    [SerializeField]
    private UIButton openSliceCompositeButton;
    [SerializeField]
    private UIButton openItemCompositeButton;
    [SerializeField]
    private UIButton openDecompositeButtom;

    [SerializeField]
    private GameObject sliceCompositeRemindObject;

    private object parameter;

    public override IEnumerator Initialize (object param)
	{
		// Base initialization finishes before the home state is set and the loading animation
		// closes.
		yield return StartCoroutine (base.Initialize (param));

        OpenHome(null);
		LoadingAnimation.Close ();

    	// EventDelegate.Set replaces any handler already on the button, so initializing again does
    	// not stack click handlers.
    	EventDelegate.Set(openSliceCompositeButton.onClick, OnOpenSliceCompositeButtonClicked);
    	EventDelegate.Set(openItemCompositeButton.onClick, OnOpenItemCompositeButtonClicked);
    	EventDelegate.Set(openDecompositeButtom.onClick, OnDecompositeButtonClicked);
        
        parameter = param;
        if (param != null) {
            List<int> lst_ = param as List<int>;
            // The first int picks the sub-panel. Tags 0 to 3 open slice composite with the whole
            // list passed on, 4 to 9 open item composite, and 10 opens decomposite; for example,
            // {1, id} opens slice composite with that list as its parameter. Any other value stays
            // on the entrance.
            switch ((SmeltSystemTagEnum)lst_[0]) {
            case SmeltSystemTagEnum.equipSliceList:
            case SmeltSystemTagEnum.equipComposite:
            case SmeltSystemTagEnum.treasureSliceList:
            case SmeltSystemTagEnum.treausreComposite:
                OpenSliceCompositeButtonClicked (param);
                break;
            case SmeltSystemTagEnum.gemList:
            case SmeltSystemTagEnum.gemComposite:
            case SmeltSystemTagEnum.equipEvolveCrystalList:
            case SmeltSystemTagEnum.equipEvolveCrystalComposite:
            case SmeltSystemTagEnum.expItemList:
            case SmeltSystemTagEnum.expItemComposite:
                OpenItemCompositeButtonClicked (param);
                break;
            case SmeltSystemTagEnum.equipDecompositeList:
                OnDecompositeButtonClicked ();
                break;
            default:
                SetLayer(SmelySystemLayerEnum.Entrance);
                ViewManager.ChangeCurrentParameter (null);
                UpdateRemindObject();
                break;
            }
        } else {
            SetLayer (SmelySystemLayerEnum.Entrance);
            ViewManager.ChangeCurrentParameter (null);
            UpdateRemindObject ();
        }
	}

    public override void OnBack ()
    {
        // Sub-layers close their panel, show the selector and refresh the marker at once, but the
        // layer and parameter reset only inside the callback passed to ChangeViewToPrevView.
        switch (currentLayer)
        {
            case SmelySystemLayerEnum.Entrance:
                ViewManager.ChangeViewToPrevView(null);
                break;
            case SmelySystemLayerEnum.SliceComposite:
                sliceCompositeController.CloseSliceComposite();
                selectControllerObject.SetActive(true);
    		UpdateRemindObject();
                ViewManager.ChangeViewToPrevView(()=>
                {
                    SetLayer(SmelySystemLayerEnum.Entrance);
                    ViewManager.ChangeCurrentParameter (null);
                });
                break;
            case SmelySystemLayerEnum.ItemComposite:
                itemCompositeController.CloseItemCompositeController();
                selectControllerObject.SetActive(true);
                    UpdateRemindObject();
                ViewManager.ChangeViewToPrevView(()=>
                {
                    SetLayer(SmelySystemLayerEnum.Entrance);
                    ViewManager.ChangeCurrentParameter (null);
                });
                break;
            case SmelySystemLayerEnum.Decomposite:
                decompositeController.CloseDecompositeController();
                selectControllerObject.SetActive(true);
                UpdateRemindObject();
                ViewManager.ChangeViewToPrevView(()=>
                {
                    SetLayer(SmelySystemLayerEnum.Entrance);
                    ViewManager.ChangeCurrentParameter (null);
                });
                break;
            // Any layer not listed only resets the state and does not change the view.
            default:
                SetLayer(SmelySystemLayerEnum.Entrance);
                ViewManager.ChangeCurrentParameter (null);
                break;
        }
    }

    private void UpdateRemindObject()
    {
        // Shows the marker only while some slice stack can be composed.
        sliceCompositeRemindObject.gameObject.SetActive(IsShowHomepageRemindObject());
    }

    public void OnHomeClick ()
    {
        TeldatiaModuleManager.guiModule.ChangeViewToHomepage ();
    }

	/// <summary>
	/// 设置当前的界面大层级
	/// </summary>
	public void SetLayer (SmelySystemLayerEnum _layer)
	{
		currentLayer = _layer;
	}

    private void OnOpenSliceCompositeButtonClicked()
    {
        OpenSliceCompositeButtonClicked(null);
    }

    private void OpenSliceCompositeButtonClicked (object param)
    {
        // Passes the incoming parameter both to the slice panel and as the current parameter, so a
        // tag list from Initialize stays current; button clicks pass null.
        selectControllerObject.SetActive(false);
        sliceCompositeController.OpenSliceComposite (param);
        SetLayer(SmelySystemLayerEnum.SliceComposite);
            ViewManager.ChangeCurrentParameter (param);
    }

    private void OnOpenItemCompositeButtonClicked()
    {
        OpenItemCompositeButtonClicked (null);
    }

    private void OpenItemCompositeButtonClicked (object param)
    {
        selectControllerObject.SetActive(false);
        itemCompositeController.OpenItemCompositeController (param);
        SetLayer(SmelySystemLayerEnum.ItemComposite);
            // Always records {4}, which is gemList, whatever param was; Initialize routes that tag
            // back to the item panel.
            ViewManager.ChangeCurrentParameter(new List<int>{4});
    }

    private void OnDecompositeButtonClicked()
    {
        selectControllerObject.SetActive(false);
        decompositeController.OpenDecompositeController();
        SetLayer(SmelySystemLayerEnum.Decomposite);
        // {10} is equipDecompositeList, which Initialize routes back to this method.
        ViewManager.ChangeCurrentParameter(new List<int> { 10 });
    }

    public static bool IsShowHomepageRemindObject()
    {
        // Returns true as soon as any equipment slice stack reaches the level-0 evolve cost, the
        // same threshold the equipment list uses. With a cost of 30, one stack of 30 shows the
        // marker, while stacks of 29 alone fall through to the treasure check.
        int neededAmount = TeldatiaModuleManager.dataModule.equipService.GetEquipEvolveMaterialCost(0);
        var equipCompositeItems = TeldatiaModuleManager.dataModule.bagService.items.Where(x => x.detail.type == (int)Constants.ItemType.SLICE_EQUIPMENT && x.amount >= neededAmount).ToList();

        if (equipCompositeItems.Count > 0)
        {
            return true;
        }

        var treasureSvc = TeldatiaModuleManager.dataModule.treasureService;
        // Each treasure slice stack is checked against its own treasure's compositeSliceItemAmount
        // instead of a shared cost.
        var treasureCompositeItems = TeldatiaModuleManager.dataModule.bagService.items.Where(x=> x.detail.type == (int)Constants.ItemType.SLICE_TREASURE && x.amount>= treasureSvc.GetTreasureDataBySliceID(x.detail.id).compositeSliceItemAmount).ToList();

        if (treasureCompositeItems.Count > 0)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Entries are used by ordinal inside parameter lists, and 1, 4 and 10 are written as literals
    /// elsewhere, so reordering entries changes where those lists lead.
    /// </summary>
    public enum SmeltSystemTagEnum
    {
        equipSliceList,
        equipComposite,
        treasureSliceList,
        treausreComposite,
        gemList,
        gemComposite,
        equipEvolveCrystalList,
        equipEvolveCrystalComposite,
        expItemList,
        expItemComposite,
        equipDecompositeList,
    }
}

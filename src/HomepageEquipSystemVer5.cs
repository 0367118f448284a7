/*
 * Runs an equipment screen with three tabs: owned equipment, equipment slices (composition) and
 * decomposition, each handled by its own controller. Initialize builds a batched icon texture from
 * the sprite names of owned equipment and slice items. It then opens a tab chosen from the
 * optional parameter and wires the button handlers. currentTag records the open tab, so a tab
 * handler returns early when its tab is selected again; otherwise it closes the other controllers,
 * opens its own, and refreshes button states, reminder markers and the selection hint.
 * currentLayer, read and written through CURRENT_LAYER, decides what the back button does.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;

public class HomepageEquipSystemVer5 : View
{
	/// <summary>
	/// Assigned by the callback passed to CreateDynamicBatchingTexture in Initialize and returned
	/// by GetDBTexture; it stays null until that callback runs.
	/// </summary>
	private DynamicBatchingTexture dbTexture = null;

	[SerializeField]
	private UIButton backButton = null;
	[SerializeField]
	private UIButton homeButton = null;
	[SerializeField]
	private HomepageEquipListController equipListController = null;
	[SerializeField]
	private EquipSliceListController equipSliceListController = null;
	[SerializeField]
	private EquipDecompositeController equipDecompositeController = null;
	[SerializeField]
	private UIButton myEquipsButton = null;
	[SerializeField]
	private GameObject myEquipRemindObject = null;
	[SerializeField]
	private UIButton equipSlicesButton = null;
	[SerializeField]
	private GameObject equipSliceRemindObject = null;
	[SerializeField]
	private UIButton decompositeButton = null;
	[SerializeField]
	private GameObject equipmentsSelectHint = null;
	[SerializeField]
	private GameObject equipSliceSelectHint = null;
	[SerializeField]
	private GameObject decompositeEquipSelectHint = null;

	/// <summary>
	/// Starts as none so the first tab opened from Initialize passes the already-open check in each
	/// handler.
	/// </summary>
	private EquipTagEnum currentTag = EquipTagEnum.none;
	private EquipLayerEnum currentLayer = EquipLayerEnum.none;
	/// <summary>
	/// Holds the param_ given to Initialize: a List&lt;int&gt; with an EquipTagEnum value at index
	/// 0 and an sid at index 1, or null. The tab handlers read it on every call, not just the
	/// first.
	/// </summary>
	private object parameter = null;

	public EquipLayerEnum CURRENT_LAYER
	{
		get	{ return currentLayer;}
		set	{ currentLayer = value;}
	}

	public DynamicBatchingTexture GetDBTexture()
	{
		return dbTexture;
	}


	protected override IEnumerator OnStart(object param_)
	{
		yield return null;
	}


	public override IEnumerator Initialize(object param_)
	{
		yield return StartCoroutine(base.Initialize(param_));

		// Collects sprite names of every owned equipment plus every bag item of slice type;
		// duplicate names are not removed here.
		List<string> iconNames = new List<string>();
		iconNames.AddRange
		(
			TeldatiaModuleManager.dataModule.equipService.Equipments
			.Select(x => x.detail.spriteName)
			.ToList()
		);
		iconNames.AddRange
		(
			TeldatiaModuleManager.dataModule.bagService.items
			.Where(x => x.detail.type == (int)Constants.ItemType.SLICE_EQUIPMENT)
			.Select(x => x.detail.spriteName)
			.ToList()
		);
		// Awaited before any tab opens, so dbTexture is already set when the tab handlers below
		// run, provided the callback is invoked.
		yield return ViewManager.Inst.StartCoroutine
		(
			TeldatiaModuleManager.guiModule.CreateDynamicBatchingTexture(iconNames.ToArray(),
			(tex_) => {dbTexture = tex_;})
		);

		View.OpenHome(null);

		parameter = param_;
		// With no parameter, owned equipment opens if there is any, else the slices tab; if there
		// are no slices either, that handler shows a message and no tab opens.
		if (param_ == null)
		{
			if (TeldatiaModuleManager.dataModule.equipService.Equipments.Count > 0)
			{
				OnMyEquipsButtonClickedToDo();
			}
			else
			{
				OnEquipSlicesButtonClickedToDo();
			}
		}
		else
		{
			// Index 0 picks the tab. For example {2, 57} is equipForge, which opens the My Equips
			// tab, where equipment 57 is opened and its forge action started. Tag values not
			// listed here, such as none, open no tab.
			List<int> lst = param_ as List<int>;
			switch ((EquipTagEnum)lst[0])
			{
			case EquipTagEnum.myEquipment:
			case EquipTagEnum.equipInfo:
			case EquipTagEnum.equipForge:
			case EquipTagEnum.equipEvolve:
			case EquipTagEnum.equipIdentify:
			case EquipTagEnum.equipInlaid:
				OnMyEquipsButtonClickedToDo();
				break;
				
			case EquipTagEnum.compositeEquip:
			case EquipTagEnum.equipSliceInfo:
				OnEquipSlicesButtonClickedToDo();
				break;
				
			case EquipTagEnum.decompositeEquip:
				OnDecompositeButtonClickedToDo();
				break;
			}
		}

		// NGUI's EventDelegate.Set replaces any existing onClick delegates, so calling Initialize
		// again does not stack handlers.
		EventDelegate.Set(backButton.onClick, OnBackButtonClickedToDo);
		EventDelegate.Set(homeButton.onClick, OnHomeButtonClickedToDo);
		EventDelegate.Set(myEquipsButton.onClick, OnMyEquipsButtonClickedToDo);
		EventDelegate.Set(equipSlicesButton.onClick, OnEquipSlicesButtonClickedToDo);
		EventDelegate.Set(decompositeButton.onClick, OnDecompositeButtonClickedToDo);
		
		yield return ViewManager.Inst.StartCoroutine(TeldatiaModuleManager.audioMoule.PlayBGMRoutine("bgm_syschara", false));
		yield return null;
	}


	/// <summary>
	/// Recomputes which tab buttons are enabled and whether the reminder markers show, from current
	/// equipment, bag, money and tutorial state; it is called after every tab switch and by the
	/// detail panel after an unequip.
	/// </summary>
	public void UpdateTagButtons()
	{
		List<Packet.Equipment> myEquips = TeldatiaModuleManager.dataModule.equipService.Equipments.ToList();
		if (myEquips != null && myEquips.Count > 0)
		{
			IEquipService equipService = TeldatiaModuleManager.dataModule.equipService;

			myEquipsButton.isEnabled = true;
			// The My Equips reminder shows when at least one owned equipment can be forged or
			// evolved.
			List<Packet.Equipment> canForgeOrEvolveEquips = equipService.Equipments.Where(x => {return x.IsCanForge() || true == x.IsCanEvolve();}).ToList();
			myEquipRemindObject.SetActive(canForgeOrEvolveEquips.Count > 0);
			
			// Decomposition is enabled only if at least one owned equipment has no user, meaning
			// no partner wears it.
			bool unUsedEquipExist = false;
			for (int e = 0; e < myEquips.Count; ++e)
			{
				if (equipService.GetEquipmentUser(myEquips[e].sid) == null)
				{
					unUsedEquipExist = true;
					break;
				}
			}
			decompositeButton.isEnabled = unUsedEquipExist;
		}
		else
		{
			myEquipsButton.isEnabled = false;
			myEquipRemindObject.SetActive(false);
			decompositeButton.isEnabled = false;
		}
		
		List<Packet.Pack> sliceItems = TeldatiaModuleManager.dataModule.bagService.items.Where(x => x.detail.type == (int)Constants.ItemType.SLICE_EQUIPMENT).ToList();
		equipSlicesButton.isEnabled = sliceItems.Count > 0;
		
		// The slice reminder needs four things: enough money for GetEquipEvolveMoneyCost(0), at
		// least one slice stack of at least GetEquipEvolveMaterialCost(0) pieces, and tutorial
		// progress and player level that reach equipCompositeCondition. For example, with a
		// material cost of 10, stacks of 4 and 12 give one qualifying stack.
		if (TeldatiaModuleManager.dataModule.playerService.Money >= TeldatiaModuleManager.dataModule.equipService.GetEquipEvolveMoneyCost(0))
		{
			int compositeMatCost = TeldatiaModuleManager.dataModule.equipService.GetEquipEvolveMaterialCost(0);
			List<Packet.Pack> canCompositeEquipSlc = sliceItems.Where(x => x.amount >= compositeMatCost).ToList();
			equipSliceRemindObject.SetActive
			(
				canCompositeEquipSlc.Count > 0
				&& TeldatiaModuleManager.dataModule.tutorialService.progress >= TutorialManager.Inst.equipCompositeCondition.progress
				&& TeldatiaModuleManager.dataModule.playerService.Level >= TutorialManager.Inst.equipCompositeCondition.level
			);
		}
		else
		{
			equipSliceRemindObject.SetActive(false);
		}
	}


	/// <summary>
	/// Hides all three hints, then shows the one matching currentTag; any other tag, including
	/// none, leaves all three hidden.
	/// </summary>
	private void UpdateTagButtonSelectHint()
	{
		equipmentsSelectHint.SetActive(false);
		equipSliceSelectHint.SetActive(false);
		decompositeEquipSelectHint.SetActive(false);

		switch (currentTag)
		{
		case EquipTagEnum.myEquipment:
			equipmentsSelectHint.SetActive(true);
			break;

		case EquipTagEnum.compositeEquip:
			equipSliceSelectHint.SetActive(true);
			break;

		case EquipTagEnum.decompositeEquip:
			decompositeEquipSelectHint.SetActive(true);
			break;
		}
	}



	/// <summary>
	/// List layers leave the screen as the home button does. The info layer closes the detail,
	/// drops back to the list layer and clears the view manager's current parameter. The none layer
	/// does nothing.
	/// </summary>
	private void OnBackButtonClickedToDo()
	{
		switch (currentLayer)
		{
		case EquipLayerEnum.equipList:
		case EquipLayerEnum.equipSliceList:
		case EquipLayerEnum.decompositeList:
			OnHomeButtonClickedToDo();
			break;

		case EquipLayerEnum.equipInfo:
			equipListController.CloseEquipInfo();
			currentLayer = EquipLayerEnum.equipList;
			ViewManager.ChangeCurrentParameter(null);
			break;
		}
	}


	/// <summary>
	/// Closes all three controllers and clears the IsNew flag on every owned equipment. It then
	/// sends the partner sync packet before returning to the previous view.
	/// </summary>
	private void OnHomeButtonClickedToDo()
	{
		equipListController.CloseMyEquipments();
		equipSliceListController.CloseEquipComposite();
		equipDecompositeController.CloseEquipDecomposite();

		List<Packet.Equipment> equips = TeldatiaModuleManager.dataModule.equipService.Equipments;
		for (int i = 0; i < equips.Count; ++i)
		{
			equips[i].IsNew = false;
		}
		TeldatiaModuleManager.dataModule.partnerService.SendPartnerSyncPacket();
		ViewManager.ChangeViewToPrevView();
	}


	/// <summary>
	/// Works like the My Equips handler but opens the given sid and ignores parameter. If the tab
	/// is already myEquipment it returns without opening that sid.
	/// </summary>
	public void OpenSpecificEquip(int equipSid_)
	{
		if (TeldatiaModuleManager.dataModule.equipService.Equipments.Count <= 0)
		{
			MessageWindow.OpenByResources(MessageWindowTypeEnum.X, string.Empty, TeldatiaModuleManager.dataModule.GetGameText("NOTHING_OF_EQUIP"));
			return;
		}
		if (currentTag == EquipTagEnum.myEquipment)
		{
			return;
		}

		currentTag = EquipTagEnum.myEquipment;
		equipSliceListController.CloseEquipComposite();
		equipDecompositeController.CloseEquipDecomposite();
		equipListController.CloseEquipInfo();
		equipListController.OpenMyEquipments(equipSid_);

		UpdateTagButtons();
		UpdateTagButtonSelectHint();
	}

	public void OnMyEquipsButtonClickedToDo()
	{
		if (TeldatiaModuleManager.dataModule.equipService.Equipments.Count <= 0)
		{
			MessageWindow.OpenByResources(MessageWindowTypeEnum.X, string.Empty, TeldatiaModuleManager.dataModule.GetGameText("NOTHING_OF_EQUIP"));
			return;
		}
		if (currentTag == EquipTagEnum.myEquipment)
		{
			return;
		}

		currentTag = EquipTagEnum.myEquipment;
		equipSliceListController.CloseEquipComposite();
		equipDecompositeController.CloseEquipDecomposite();
		equipListController.CloseEquipInfo();
		
		// Without a parameter the plain list opens; otherwise the tag at index 0 chooses which
		// equipment is opened and which action starts on its detail panel.
		if (parameter == null)
		{
			equipListController.OpenMyEquipments();
		}
		else
		{
			List<int> lst = parameter as List<int>;
			// Index 1 is read before the switch, so a non-null parameter must hold at least two
			// entries even for the myEquipment tag.
			int sid = lst[1];
			switch ((EquipTagEnum)lst[0])
			{
			case EquipTagEnum.myEquipment:
				equipListController.OpenMyEquipments();
				break;
				
			case EquipTagEnum.equipInfo:
				equipListController.OpenMyEquipments(sid);
				break;

			case EquipTagEnum.equipForge:
				equipListController.OpenMyEquipments(sid);
				// The action is started on homepageEquipInfo only after OpenMyEquipments(sid) has
				// opened that equipment.
				equipListController.homepageEquipInfo.OnForgeButtonClickedToDo();
				break;
				
			case EquipTagEnum.equipEvolve:
				equipListController.OpenMyEquipments(sid);
				equipListController.homepageEquipInfo.OnEvolveButtonClickedToDo();
				break;

			case EquipTagEnum.equipIdentify:
				equipListController.OpenMyEquipments(sid);
				equipListController.homepageEquipInfo.OnIdentifyButtonClicked();
				break;
				
			case EquipTagEnum.equipInlaid:
				equipListController.OpenMyEquipments(sid);
				equipListController.homepageEquipInfo.OnInlaidButtonClickedToDo();
				break;
			}
		}

		UpdateTagButtons();
		UpdateTagButtonSelectHint();
	}

	public void OnEquipSlicesButtonClickedToDo()
	{
		List<Packet.Pack> sliceParts = TeldatiaModuleManager.dataModule.bagService.items.Where(x => x.detail.type == (int)Constants.ItemType.SLICE_EQUIPMENT).ToList();
		if (sliceParts.Count <= 0)
		{
			MessageWindow.OpenByResources(MessageWindowTypeEnum.X, string.Empty, TeldatiaModuleManager.dataModule.GetGameText("NOTHING_OF_EQUIP_SLICE"));
			return;
		}
		if (currentTag == EquipTagEnum.compositeEquip)
		{
			return;
		}

		currentTag = EquipTagEnum.compositeEquip;
		equipListController.CloseMyEquipments();
		equipDecompositeController.CloseEquipDecomposite();
		equipSliceListController.OpenEquipComposite();

		// Only an equipSliceInfo parameter preselects a slice, looked up in the bag by the sid at
		// index 1.
		if (parameter != null)
		{
			List<int> lst = parameter as List<int>;
			if (lst[0] == (int)EquipTagEnum.equipSliceInfo)
			{
				int sliceSid = lst[1];
				Packet.Pack slice = TeldatiaModuleManager.dataModule.bagService.Find(sliceSid);
				equipSliceListController.EquipSliceSelected(slice);
			}
		}

		UpdateTagButtons();
		UpdateTagButtonSelectHint();
	}


	/// <summary>
	/// Unlike the other tabs, this checks owned equipment rather than slices, and it closes the
	/// equipment info as well as the list before opening decomposition.
	/// </summary>
	private void OnDecompositeButtonClickedToDo()
	{
		if (TeldatiaModuleManager.dataModule.equipService.Equipments.Count <= 0)
		{
			MessageWindow.OpenByResources(MessageWindowTypeEnum.X, string.Empty, TeldatiaModuleManager.dataModule.GetGameText("NOTHING_OF_EQUIP_TO_DECOMPOSITE"));
			return;
		}
		if (currentTag == EquipTagEnum.decompositeEquip)
		{
			return;
		}

		currentTag = EquipTagEnum.decompositeEquip;
		equipListController.CloseEquipInfo();
		equipListController.CloseMyEquipments();
		equipSliceListController.CloseEquipComposite();

		equipDecompositeController.OpenEquipDecomposite();

		UpdateTagButtons();
		UpdateTagButtonSelectHint();
	}


	/// <summary>
	/// Tracks the navigation depth that OnBackButtonClickedToDo uses to choose between closing the
	/// detail and leaving the screen.
	/// </summary>
	public enum EquipLayerEnum
	{
		equipList = 0,
		equipInfo = 1,
		equipSliceList = 2,
		decompositeList = 3,
		none = 4,
	}

	/// <summary>
	/// The numeric values match the integers stored at index 0 of the parameter list; none is -1 so
	/// it matches no real tag.
	/// </summary>
	public enum EquipTagEnum
	{
		myEquipment = 0,
		equipInfo = 1,
		equipForge = 2,
		equipEvolve = 3,
		equipIdentify = 4,
		equipInlaid = 5,
		compositeEquip = 6,
		equipSliceInfo = 7,
		decompositeEquip = 8,
		none = -1,
	}
}

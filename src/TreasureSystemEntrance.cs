/*
 * Hosts the treasure area's entrance screen with buttons for the treasure and holy treasure
 * subsystems; each subsystem is loaded from a prefab on first use and kept for later opens.
 * Initialize starts the music, runs the base view setup and wires the buttons. When a tag list is
 * passed, it opens the matching subsystem at once and hands it the same parameter.
 * currentTreasureLayerEnum records which screen is showing and decides what the back button
 * closes, and the subsystems stay null until loaded.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Packet;

public class TreasureSystemEntrance : View
{
	public enum TreasureLayerEnum
	{
		entrance,
		treasureList,
		treasureInfo,
		treasureSliceList,
		treasureCompositeInfo,
		holyTreasureList,
		holyTreasureInfo,
		none,
	}

	public enum TreasureTagEnum
	{
		treasureList,
		treasureInfo,
		treasureRefine,
		treasureSliceList,
		treasureComposite,
		holyTreasureList
	}

	/// <summary>
	/// Read by the back button to choose what to close; the back button does nothing for none or
	/// treasureCompositeInfo.
	/// </summary>
	public TreasureLayerEnum currentTreasureLayerEnum = TreasureLayerEnum.none;

	[SerializeField] private UIButton backButton;
	[SerializeField] private UIButton homeButton;
	[SerializeField] private GameObject buttonsObject;
	[SerializeField] private UIButton treasureButton;
	[SerializeField] private UIButton holyTreasureButton;
	[SerializeField] private GameObject treasureRemindObject;
	[SerializeField] private GameObject holyTreasureRemindObject;

	private HomepageTreasureSystem homepageTreasureSystem;
	private HomepageHolyTreasureSystem homepageHolyTreasureSystem;

	/// <summary>
	/// Kept from Initialize and passed to the treasure subsystem on every open, not only the first.
	/// </summary>
	private object parameter;

	public override IEnumerator Initialize (object param)
	{
		TeldatiaModuleManager.audioMoule.PlayBGM ("bgm_syschara");
		// The base setup finishes before the home screen is opened and the buttons are wired.
		yield return StartCoroutine (base.Initialize (param));

		OpenHome ();
		EventDelegate.Set (backButton.onClick, OnBackButtonClicked);
		EventDelegate.Set (homeButton.onClick, OnHomeButtonClicked);
		EventDelegate.Set (treasureButton.onClick, OnTreasureSystemButtonClicked);
		EventDelegate.Set (holyTreasureButton.onClick, OnHolyTreasureSystemButtonClicked);
		UpdateRemindObject ();

		parameter = param;
		// A non-null param must be a List<int> with at least one element, and its first element is
		// read as a TreasureTagEnum. Every tag except holyTreasureList opens the treasure
		// subsystem.
		if (param != null) {
			var tags = param as List<int>;
			switch ((TreasureTagEnum)tags [0]) {
			case TreasureTagEnum.treasureList:
			case TreasureTagEnum.treasureInfo:
			case TreasureTagEnum.treasureRefine:
			case TreasureTagEnum.treasureSliceList:
			case TreasureTagEnum.treasureComposite:
				OnTreasureSystemButtonClicked ();
				break;
			case TreasureTagEnum.holyTreasureList:
				OnHolyTreasureSystemButtonClicked ();
				break;
			}
		}
	}

	private void UpdateRemindObject ()
	{
		treasureRemindObject.SetActive (TeldatiaModuleManager.dataModule.treasureService.IsShowHomepageHint ());
		holyTreasureRemindObject.SetActive (TeldatiaModuleManager.dataModule.holyTreasureService.IsShowHomepageHint ());
	}

	/// <summary>
	/// Goes back one level: from a list to the entrance (showing the buttons again and refreshing
	/// the hints), from an info screen to its list, and from the entrance to the homepage with a
	/// partner sync sent.
	/// </summary>
	private void OnBackButtonClicked ()
	{
		switch (currentTreasureLayerEnum) {
		case TreasureLayerEnum.entrance:
			OnHomeButtonClicked ();
			TeldatiaModuleManager.dataModule.partnerService.SendPartnerSyncPacket ();
			break;
		case TreasureLayerEnum.treasureList:
		case TreasureLayerEnum.treasureSliceList:
			homepageTreasureSystem.CloseHomepageTreasureSystem ();
			buttonsObject.SetActive (true);
			currentTreasureLayerEnum = TreasureLayerEnum.entrance;
			UpdateRemindObject ();
			break;
		case TreasureLayerEnum.treasureInfo:
			homepageTreasureSystem.CloseTreasureInfo ();
			currentTreasureLayerEnum = TreasureLayerEnum.treasureList;
			break;
		case TreasureLayerEnum.holyTreasureList:
			homepageHolyTreasureSystem.CloseHomepageHolyTreasureSystem ();
			buttonsObject.SetActive (true);
			currentTreasureLayerEnum = TreasureLayerEnum.entrance;
			UpdateRemindObject ();
			break;
		case TreasureLayerEnum.holyTreasureInfo:
			homepageHolyTreasureSystem.ClearHolyTreasureInfo ();
			homepageHolyTreasureSystem.UpdateSpecificHolyTreasureUser ();
			currentTreasureLayerEnum = TreasureLayerEnum.holyTreasureList;
			break;
		}
	}

	/// <summary>
	/// Subsystems are created only when first opened, so either may still be null here.
	/// </summary>
	private void OnHomeButtonClicked ()
	{
		if (homepageTreasureSystem != null) {
			homepageTreasureSystem.CloseHomepageTreasureSystem ();
		}
		if (homepageHolyTreasureSystem != null) {
			homepageHolyTreasureSystem.CloseHomepageHolyTreasureSystem ();
		}
		TeldatiaModuleManager.guiModule.ChangeViewToHomepage ();
	}

	private void OnTreasureSystemButtonClicked ()
	{
		// With no treasures and no slices, a guide window is shown instead and nothing is loaded.
		var treasureSlices = TeldatiaModuleManager.dataModule.bagService.items.Where (x => x.detail.type == PackType.treasureSlice).ToList ();
		if (TeldatiaModuleManager.dataModule.treasureService.Treasures.Count <= 0 && treasureSlices.Count <= 0) {
			GuideWindow.OpenByResources (string.Empty, TeldatiaModuleManager.dataModule.GetGameText ("NOTHING_OF_TREASURE_AND_SLICE"), new List<SystemIdEnum> () { SystemIdEnum.TRIAL_TOWER });
			return;
		}
		// On first use, the prefab is loaded and instantiated under this view and then opened
		// inside the load callback; later clicks reuse the cached component.
		if (homepageTreasureSystem == null) {
			LoadingAnimation.Open (LoadingAnimationType.NoMask);
			ViewManager.Inst.StartCoroutine (TeldatiaModuleManager.assetModule.LoadAsset ("HomepagetreasureSystem", prefab => {
				var treasureSystemObject = Object.Instantiate (prefab);
				treasureSystemObject.transform.parent = transform;
				treasureSystemObject.transform.localScale = Vector3.one;
				homepageTreasureSystem = treasureSystemObject.GetComponent<HomepageTreasureSystem> ();
				homepageTreasureSystem.OpenTreasureSystem (this, parameter);
			}));
		} else {
			homepageTreasureSystem.OpenTreasureSystem (this, parameter);
		}
		// The entrance buttons are hidden immediately, even while the prefab is still loading.
		buttonsObject.SetActive (false);
	}

	private void OnHolyTreasureSystemButtonClicked ()
	{
		// Unlike the treasure check, only owned holy treasures count here.
		if (TeldatiaModuleManager.dataModule.holyTreasureService.HolyTreasures.Count <= 0) {
			var title = TeldatiaModuleManager.dataModule.GetGameText ("HOLY_TREASURE_INFORMATION_TITLE");
			var message = TeldatiaModuleManager.dataModule.GetGameText ("HOLY_TREASURE_NO_TREASURE_MESSAGE");
			GuideWindow.OpenByResources (title, message, new List<SystemIdEnum> () { SystemIdEnum.KACHA, SystemIdEnum.BUSINESSMAN });
			return;
		}
		if (homepageHolyTreasureSystem == null) {
			LoadingAnimation.Open (LoadingAnimationType.NoMask);
			ViewManager.Inst.StartCoroutine (TeldatiaModuleManager.assetModule.LoadAsset ("HomepageHolyTreasureSystem", prefab => {
				var holyTreasureSystemObject = Object.Instantiate (prefab);
				holyTreasureSystemObject.transform.parent = transform;
				holyTreasureSystemObject.transform.localScale = Vector3.one;
				homepageHolyTreasureSystem = holyTreasureSystemObject.GetComponent<HomepageHolyTreasureSystem> ();
				homepageHolyTreasureSystem.OpenHolyTreasureSystem (this);
			}));
		} else {
			homepageHolyTreasureSystem.OpenHolyTreasureSystem (this);
		}
		buttonsObject.SetActive (false);
	}
}

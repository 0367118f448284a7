/*
 * Runs the arena's System pages (RivalList, ViewMyRecordPage, ViewRecordPage, TopTenList,
 * RewardList, RankingInfoList) as a back stack of ArenaService.SystemType values. ShowPage maps a
 * type to a Show method, which activates that page, pushes its type, swaps the Live2D model and
 * rebinds the info button. CloseOldPage pops a type and deactivates its page. OnBack closes the
 * top page and re-shows the one beneath it, or goes home when none is left. Disabling the view
 * empties the stack and hides the background.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ArenaSystem : View {
	[Tooltip("對手列表")]
	public GameObject RivalList;
	[Tooltip("查看自己的資料")]
	public GameObject ViewMyRecordPage;
	[Tooltip("查看特定玩家資料")]
	public GameObject ViewRecordPage;
	[Tooltip("榮譽榜")]
	public GameObject TopTenList;
	[Tooltip("戰鬥後獲得列表")]
	public GameObject RewardList;
	[Tooltip("排行獎勵列表")]
	public GameObject RankingInfoList;

	[Tooltip("場景背景")]
	public GameObject SystemBackground;
	[Tooltip("2D貼圖暫時用Camera")]
	public GameObject SystemBackgroundCamera;

	[Tooltip("Live2D使用的坐標位置")]
	public GameObject Live2DPosition;
	[Tooltip("CG使用的座標位置")]
	public GameObject CGPosition;
	GameObject partnerL2D;
	string l2dAssetIdNow = string.Empty;
	string l2dAssetIdRivalList = "CharCGLive2D_002";
	string l2dAssetIdTopTen = "CharCGLive2D_003";
	string l2dAssetIdRecord = "CharCGLive2D_008";
	string l2dAssetIdMyRecord = "CharCGLive2D_014";
	string l2dAssetIdRewardList = "CharCGLive2D_015";
	string l2dAssetIdRankRewardList = "CharCGLive2D_017";

	[Tooltip("說明按鈕")]
	public UIButton InfoButton;
	[Tooltip("一般說明")]
	public GameObject InfoWindow;
	[Tooltip("位階說明")]
	public GameObject RankInfoWindow;

	/// <summary>
	/// The top of the stack is the page on screen. Each Show method pushes its own type, so OnBack
	/// must pop a type before re-showing it, or it would be stacked twice.
	/// </summary>
	Stack PageStack = new Stack();

	/// <summary>
	/// param must be a boxed ArenaService.SystemType, or the cast throws. Opening straight into
	/// RecordPage pushes RankingList beneath it first, so Back from a player record lands on the
	/// ranking list instead of calling OpenHome.
	/// </summary>
	protected override IEnumerator OnStart(object param) {
		ArenaService.SystemType type = (ArenaService.SystemType)param;
		switch(type) {
		case ArenaService.SystemType.RecordPage:
			PageStack.Push(ArenaService.SystemType.RankingList);
			break;
		}
		ShowPage(type);
		yield return StartCoroutine(LoadScene());
		yield break;
	}

	/// <summary>
	/// When RivalList is unassigned this returns before pushing anything, while the other Show
	/// methods push their type even when their page object is missing.
	/// </summary>
	private void ShowRivalList() {
		if (RivalList == null) {
			return;
		}
		RivalList.SetActive(true);
		PageStack.Push(ArenaService.SystemType.ChoiceList);
		ChangeLive2DModel(null);
		InfoButton.onClick.Clear();
		EventDelegate.Add(InfoButton.onClick, ShowInfo);
	}

	private void ShowRankingList() {
		if (TopTenList != null) {
			TopTenList.SetActive(true);
		}
		PageStack.Push(ArenaService.SystemType.RankingList);
		ChangeLive2DModel(null);
		InfoButton.onClick.Clear();
		EventDelegate.Add(InfoButton.onClick, ShowInfo);
	}

	public void HideRankingList() {
		if (TopTenList != null) {
			TopTenList.SetActive(false);
		}
	}

	/// <summary>
	/// Points the arena service's record id at the local player first. This is the only page that
	/// shows a Live2D model, the team leader's; every other page passes null, which removes it.
	/// </summary>
	public void ShowMyRecordData() {
		dataModule.arenaService.RecordPlayerId = dataModule.playerService.playerId;
		if (ViewMyRecordPage != null) {
			ViewMyRecordPage.SetActive(true);
		}
		PageStack.Push(ArenaService.SystemType.MyRecordPage);
		ChangeLive2DModel(TeldatiaModuleManager.dataModule.teamService.GetLeader().detail);
		InfoButton.onClick.Clear();
		EventDelegate.Add(InfoButton.onClick, ShowInfo);
	}

	/// <summary>
	/// Hides the ranking page but leaves its type on the stack, so Back returns to it; for example
	/// [RankingList] becomes [RankingList, RecordPage].
	/// </summary>
	public void SetIdAndShowRecordData(int playerId) {
		HideRankingList();
		dataModule.arenaService.RecordPlayerId = playerId;
		ShowRecordData();
	}

	private void ShowRecordData() {
		if (ViewRecordPage != null) {
			ViewRecordPage.SetActive(true);
		}
		PageStack.Push(ArenaService.SystemType.RecordPage);
		ChangeLive2DModel(null);
		InfoButton.onClick.Clear();
		EventDelegate.Add(InfoButton.onClick, ShowInfo);
	}

	private void ShowRewardList() {
		if (RewardList != null) {
			RewardList.SetActive(true);
		}
		PageStack.Push(ArenaService.SystemType.ClassTypeList);
		ChangeLive2DModel(null);
		InfoButton.onClick.Clear();
		// The info button is cleared before binding, so only one handler runs; this page binds
		// ShowRankInfo, and the others bind ShowInfo.
		EventDelegate.Add(InfoButton.onClick, ShowRankInfo);
	}

	private void ShowRankingInfoList() {
		if (RankingInfoList != null) {
			RankingInfoList.SetActive(true);
		}
		PageStack.Push(ArenaService.SystemType.RankingRewardList);
		ChangeLive2DModel(null);
		InfoButton.onClick.Clear();
		EventDelegate.Add(InfoButton.onClick, ShowInfo);
	}

	/// <summary>
	/// Pops every remaining type through CloseOldPage, so each page object is deactivated and not
	/// just forgotten, and the next OnStart begins with an empty stack.
	/// </summary>
	public void OnDisable() {
		ReleaseScene();
		while (PageStack.Count > 0) {
			CloseOldPage();
		}
		PageStack.Clear();
	}

	public void OnEnable() {
	}

	IEnumerator LoadScene() {
		if (SystemBackgroundCamera != null) {
			SystemBackgroundCamera.SetActive(true);
		}
		if (SystemBackground != null) {
			SystemBackground.SetActive(true);
		}
		yield break;
	}

	void ReleaseScene() {
		if (SystemBackgroundCamera != null) {
			SystemBackgroundCamera.SetActive(false);
		}
		if (SystemBackground != null) {
			SystemBackground.SetActive(false);
		}
	}

	/// <summary>
	/// Example: from [RankingList, RecordPage], CloseOldPage pops and hides RecordPage, then
	/// RankingList is popped and ShowRankingList pushes it again. From a single page, the stack
	/// empties, OpenHome runs and the current child is reset to an empty id with no parameter.
	/// </summary>
	public override void OnBack() {
		CloseOldPage();
		if (PageStack.Count <= 0) {
			OpenHome(ArenaService.ChangeViewType.None);
			ViewManager.ChangeCurrentChildIdAndParameter(string.Empty, null);
		}
		else {
			ArenaService.SystemType type = (ArenaService.SystemType)PageStack.Pop();
			ShowPage(type);
		}
	}

	public void OnHome() {
		dataModule.arenaService.ClearData();
		TeldatiaModuleManager.guiModule.ChangeViewToHomepage();
	}

	public void ShowInfo() {
		if (InfoWindow != null) {
			InfoWindow.SetActive(true);
		}
	}

	public void ShowRankInfo() {
		if (RankInfoWindow != null) {
			RankInfoWindow.SetActive(true);
		}
	}

	/// <summary>
	/// None and any unlisted type fall back to the rival list.
	/// </summary>
	private void ShowPage(ArenaService.SystemType type) {
		switch(type) {
		case ArenaService.SystemType.ChoiceList:
			ShowRivalList();
			break;
		case ArenaService.SystemType.None:
			ShowRivalList();
			break;
		case ArenaService.SystemType.RankingList:
			ShowRankingList();
			break;
		case ArenaService.SystemType.RecordPage:
			ShowRecordData();
			break;
		case ArenaService.SystemType.MyRecordPage:
			ShowMyRecordData();
			break;
		case ArenaService.SystemType.ClassTypeList:
			ShowRewardList();
			break;
		case ArenaService.SystemType.RankingRewardList:
			ShowRankingInfoList();
			break;
		default:
			ShowRivalList();
			break;
		}
	}

	/// <summary>
	/// Does nothing on an empty stack. A popped type with no matching case, such as None, is
	/// dropped without hiding anything.
	/// </summary>
	private void CloseOldPage() {
		if (PageStack.Count <= 0) {
			return;
		}
		System.Action<GameObject> OnClear = (page) => {
			if (page != null) {
				page.SetActive(false);
			}
		};
		ArenaService.SystemType type = (ArenaService.SystemType)PageStack.Pop();
		switch(type) {
		case ArenaService.SystemType.ChoiceList:
			OnClear(RivalList);
			break;
		case ArenaService.SystemType.MyRecordPage:
			OnClear(ViewMyRecordPage);
			break;
		case ArenaService.SystemType.RankingList:
			OnClear(TopTenList);
			break;
		case ArenaService.SystemType.RecordPage:
			OnClear(ViewRecordPage);
			break;
		case ArenaService.SystemType.ClassTypeList:
			OnClear(RewardList);
			break;
		case ArenaService.SystemType.RankingRewardList:
			OnClear(RankingInfoList);
			break;
		}
	}

	/// <summary>
	/// null destroys the current model and forgets its asset id. Otherwise the id is live2dAssetId,
	/// or cg when that is "-1"; a request for the id already shown is ignored, so reopening the
	/// own-record page does not rebuild the model.
	/// </summary>
	private void ChangeLive2DModel(PartnerData partnerData_) {
		if (partnerData_ == null) {
			if (partnerL2D != null) {
				NGUITools.Destroy(partnerL2D.gameObject);
			}
			partnerL2D = null;
			l2dAssetIdNow = string.Empty;
			return;
		}
		string assetId = partnerData_.live2dAssetId != "-1" ? partnerData_.live2dAssetId : partnerData_.cg;
		if (l2dAssetIdNow == assetId) {
			return;
		}
		if (partnerL2D != null) {
			NGUITools.Destroy(partnerL2D.gameObject);
			partnerL2D = null;
		}
		// Nothing is created when Live2DPosition is unassigned. The callback records the id even
		// when no object comes back, so the same partner is not retried until a null request
		// clears it.
		if (Live2DPosition != null) {
			GUIModule.CreateLive2DModel(partnerData_, Live2DPosition.transform, CGPosition.transform, (live2dObj) => {
				l2dAssetIdNow = assetId;
				if (live2dObj != null) {
					partnerL2D = live2dObj;
				}
			});
		}
	}

	/// <summary>
	/// Hides the ranking page without popping its type, then opens this System child on
	/// ClassTypeList and records that as the current child.
	/// </summary>
	public void OnClassTypeInfoClickWithCloseRankinfo() {
		HideRankingList();
		View.OpenChild("System", ArenaService.SystemType.ClassTypeList);
		ViewManager.ChangeCurrentChildIdAndParameter("System", ArenaService.SystemType.ClassTypeList);
	}
}

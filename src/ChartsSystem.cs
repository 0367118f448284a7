/*
 * Runs the charts screen, which lists activities and shows 3D partner and treasure models for the
 * one selected, switching between a main list and four sub-pages. Initialize fetches the data from
 * the charts service, keeps its sorted activity list, and builds every model once, hidden and
 * keyed by id. OnStart fills the scroll list and opens a page from the navigation parameter: an
 * activity id, then an optional page number. Each page switch goes through ShowView and writes the
 * current activity and page back to ViewManager, so reopening returns there. Static members reach
 * the single live instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ChartsSystem : View 
{
	/// <summary>
	/// Page identifiers; OnStart reads the page as the second element of the navigation parameter
	/// list and casts it from int.
	/// </summary>
	public enum ChartsView
	{
		MainView,
		ChartsPersonalExchangeView,
		ChartsGlobalExchangeView,
		ChartsGlobalPlayerInfoView,
		ChartsRewardView,
	}

	/// <summary>
	/// Animator state played on each partner model as it is created.
	/// </summary>
	private const string ANIM_STATE = "Idle";

	/// <summary>
	/// Set in Initialize and cleared in OnDestroy; most static members dereference it, so they need
	/// a live screen, while IsExist and RefreshActivityDetail check it first.
	/// </summary>
	private static ChartsSystem inst;
	public static IChartsService ChartsService
	{
		get { return TeldatiaModuleManager.dataModule.chartsService; }
	}
	
	/// <summary>
	/// False from the start of Initialize until the charts service update finishes; IsInitEnd also
	/// needs a live instance.
	/// </summary>
	private static bool isInitEnd = false;
	public static bool IsExist { get { return inst != null; } }
	public static bool IsInitEnd { get { return (inst != null) && isInitEnd; } }
	
	/// <summary>
	/// One hidden model per distinct partner id across all activities, built in CreateModels and
	/// set to null while StartRefresh tears the models down.
	/// </summary>
	private Dictionary<long, GameObject> partnerModels;
	private Dictionary<long, GameObject> treasureModels;

	[SerializeField] private Transform[] partnerParent;
	[SerializeField] private Transform[] treasureParent;
	[SerializeField] private UIGrid gridTop;
	[SerializeField] private UIGrid gridBottom;
	[SerializeField] private UIGrid[] modelGrids;

	private List<Packet.ChartsActivityDetail> chartsActivityDetailList;
	[SerializeField] private GameObject chartsActivityPrefab;
	[SerializeField] private ChartsActivityScrollView scrollView;
	[SerializeField] private Transform modelParent;
	[SerializeField] private Camera modelCamera;
	[SerializeField] private GameObject cgParent;
	[SerializeField] private GameObject nullActivityTip;

	/// <summary>
	/// Forwards to the instance field, so it needs a live instance; ShowView clears it whenever the
	/// main list is shown.
	/// </summary>
	public static Packet.ChartsActivityDetail CurrentActivityDetail {
		get { return inst.currentActivityDetail; }
		set { inst.currentActivityDetail = value; }
	}
	private Packet.ChartsActivityDetail currentActivityDetail;

	/// <summary>
	/// Page currently shown; OnBack uses it to choose between leaving the screen and returning to
	/// the main list.
	/// </summary>
	private ChartsView chartsView = ChartsView.MainView;
	[SerializeField] private ChartsPersonalExchangeView chartsPersonalExchangeView;
	[SerializeField] private ChartsGlobalExchangeView chartsGlobalExchangeView;
	[SerializeField] private ChartsGlobalPlayerInfoView chartsGlobalPlayerInfoView;
	[SerializeField] private ChartsRewardView chartsRewardView;

	public static void RefreshActivityDetail()
	{
		if (inst == null) return;

		inst.StartCoroutine(inst.StartRefresh());
	}

	/// <summary>
	/// Destroys every existing model, yielding a frame after each one, then reruns Initialize under
	/// a loading overlay and OnStart with no parameter. OnStart therefore shows the first activity
	/// unless a jump activity is pending.
	/// </summary>
	private IEnumerator StartRefresh()
	{
		LoadingAnimation.Open(LoadingAnimationType.NoMask);

		if (partnerModels != null) {
			var lastPartnerModels = partnerModels.Values.ToArray();
			foreach (var partner in lastPartnerModels) {
				DestroyImmediate(partner);
				yield return null;
			}
			partnerModels = null;
		}

		if (treasureModels != null) {
			var lastTreasureModels = treasureModels.Values.ToArray();
			foreach (var treasure in lastTreasureModels) {
				DestroyImmediate(treasure);
				yield return null;
			}
			treasureModels = null;
		}

		// Initialize reassigns inst and rebuilds both the activity list and the model
		// dictionaries.
		yield return StartCoroutine(Initialize(null));

		LoadingAnimation.Close();

		yield return StartCoroutine(OnStart(null));
	}
	
	public override IEnumerator Initialize(object param)
	{
	    inst = this;
		isInitEnd = false;

		float nowWidth = Screen.width;
		float nowHeight = Screen.height;
		// Scales the model camera with the screen aspect: at 1920x1080 the ratio is about 1.7778,
		// divided by 1.775 gives about 1.0016, and times 7 gives about 7.01.
		var size = nowWidth / nowHeight / 1.775f * 7;
		modelCamera.orthographicSize = size;

		// Every page stays hidden while data and models load.
		ShowView(false, false, false, false, false);

		// 取得面板需要的數據資料
		yield return StartCoroutine(ChartsService.UpdateData());
		isInitEnd = true;
		// The list is read only after the update completes; CreateModels, the scroll view and
		// every index-based lookup use it.
		chartsActivityDetailList = ChartsService.GetSortChartsActivityDetail();
		
		// 這個必須等上面的資料都GET完才能做
		// ↓進面板前需載入的3D模型↓
		yield return StartCoroutine(CreateModels());
	}

	/// <summary>
	/// Gathers the distinct partner and treasure data across all activities, skips negative ids,
	/// and logs and skips ids the settings lack. It then loads every needed asset in one batch and
	/// instantiates each model under modelParent, hidden.
	/// </summary>
	private IEnumerator CreateModels()
	{
		partnerModels = new Dictionary<long, GameObject>();
		treasureModels = new Dictionary<long, GameObject>();
		
		var partners = new List<PartnerData>();
		var treasures = new List<TreasureData>();
		long partnerId;
		long treasureId;
		foreach (Packet.ChartsActivityDetail chartsActivityDetail in chartsActivityDetailList) {
			for (int i = 0; i < chartsActivityDetail.partnerIds.Count; i++) {
				partnerId = chartsActivityDetail.partnerIds[i];
				if (partnerId < 0) continue;
				// A partner shared by several activities gets one model, which ShowModel reparents
				// into whichever slot is current.
				if (partners.FirstOrDefault(x => x.id.Equals(partnerId)) != null) continue;
				PartnerData partnerData = TeldatiaModuleManager.dataModule.partnerService.GetPartnerDataByID(partnerId);
				if (partnerData == null) TeldatiaDebug.LogWarning("chartsActivityDetail「activityId:" + chartsActivityDetail.activityId + "」.partnerIds「" + partnerId + "」不存於 Settings！" );
				else partners.Add(partnerData);
			}

			for (int i = 0; i < chartsActivityDetail.treasureIds.Count; i++) {
				treasureId = chartsActivityDetail.treasureIds[i];
				if (treasureId < 0) continue;
				if (treasures.FirstOrDefault(x => x.id.Equals(treasureId)) != null) continue;
				TreasureData treasureData = TeldatiaModuleManager.dataModule.treasureService.GetTreasureData(treasureId);
				if (treasureData == null) TeldatiaDebug.LogWarning("chartsActivityDetail「activityId:" + chartsActivityDetail.activityId + "」.treasureIds「" + treasureId + "」不存於 Settings！");
				else treasures.Add(treasureData);
			}
		}
		
		var assetModule = TeldatiaModuleManager.assetModule;
		var work = assetModule.CreateWork();
		// A partner and a treasure naming the same asset request it only once.
		var ids = partners.Select(x => x.model).Union(treasures.Select(x => x.assetId)).Distinct();
		foreach (string e in ids)
			work.Add(e);
		
		// Load calls below are only valid once the whole batch has finished.
		yield return TeldatiaThread.inst.StartCoroutine(work.Wait());
		
		// 舞台去創造角色
		foreach (PartnerData partner in partners) {
			GameObject model = CreateUtils.CreateByPrefab(work.Load<GameObject>(partner.model), modelParent, true);
			model.GetComponent<Animator>().Play(ANIM_STATE);
			model.SetActive(false);
			// The de-duplication above keeps this Add from meeting a repeated key.
			partnerModels.Add(partner.id, model);
			yield return null;
		}
		
		foreach (TreasureData treasure in treasures) {
			GameObject model = CreateUtils.CreateByPrefab(work.Load<GameObject>(treasure.assetId), modelParent, Vector3.zero, true);
			model.SetActive(false);
			treasureModels.Add(treasure.id, model);
			yield return null;
		}
	}
	
	protected override IEnumerator OnStart(object param)
	{
		// With no activity, the tip prefab loads asynchronously, and its callback hides every page
		// once it arrives; the tip is made once, however often the screen starts.
		bool haveActivity = chartsActivityDetailList.Count > 0;

		if (!haveActivity) {
			ViewManager.Inst.StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset("Notactivity", (obj_) => { 
				if (nullActivityTip.transform.childCount == 0) {
					GameObject tipObject = GameObject.Instantiate(obj_);
					tipObject.transform.parent = nullActivityTip.transform;
					tipObject.transform.localScale = Vector3.one;
				}

				nullActivityTip.SetActive(true);
				ShowView(false, false, false, false, false);                
			}));
		}
		ChangeToMainView();
		MainViewInit();

		// The parameter must hold a boxed long activity id first; the page number is optional.
		if (param != null) {
			List<object> pList = param as List<object>;
			long activityId = (long)pList[0];

			if (pList.Count >= 2) {
				ChartsView page = (ChartsView)(int)pList[1];
				
				// Only the three detail pages are reopened; any other page scrolls the main list
				// to the activity.
				switch (page) {
					case ChartsView.MainView:
						MoveToTargetActivity(activityId);
						break;
					case ChartsView.ChartsGlobalPlayerInfoView:
						// Detail pages only set the current activity; they neither scroll nor
						// change the shown models.
						FindCurrentActivityAndSetup(activityId);
						ShowGlobalPlayerInfoView();
						break;
					case ChartsView.ChartsGlobalExchangeView:
						FindCurrentActivityAndSetup(activityId);
						ShowGlobalExchangeView();
						break;
					case ChartsView.ChartsPersonalExchangeView:
						FindCurrentActivityAndSetup(activityId);
						ShowPersonalExchangeView();
						break;
					case ChartsView.ChartsRewardView:
						MoveToTargetActivity(activityId);
						break;
					default:
						MoveToTargetActivity(activityId);
						break;
				}
			} else {
				MoveToTargetActivity(activityId);
			}

		} else {
			// With no parameter, the first activity's models are shown and it is marked as seen.
			Init3DModelAndRecord(0);
		}

		// A jump activity pending on the service overrides the above and is cleared, so it applies
		// once.
		if (TeldatiaModuleManager.dataModule.chartsService.JumpActivity != null) {
			MoveToTargetActivity(TeldatiaModuleManager.dataModule.chartsService.JumpActivity.activityId);
			TeldatiaModuleManager.dataModule.chartsService.JumpActivity = null;
		}

		yield return null;
	}

	/// <summary>
	/// An index past the list, including an empty list, does nothing.
	/// </summary>
	private void Init3DModelAndRecord(int index)
	{
		if (chartsActivityDetailList != null && chartsActivityDetailList.Count > index) {
			// 顯示3D模型相關
			Packet.ChartsActivityDetail data = chartsActivityDetailList[index];
			ShowModel(data.partnerIds, data.treasureIds);
			// 設定此個活動已瀏覽過
			ChartsService.RecordKnowActivity(data.activityId);
		}
	}

	/// <summary>
	/// The template is active only while the scroll view uses it, then hidden so it is not itself
	/// visible.
	/// </summary>
	private void MainViewInit()
	{
		if (!chartsActivityPrefab.activeSelf) {
			chartsActivityPrefab.SetActive(true);
		}

		string noActivityText = TeldatiaModuleManager.dataModule.GetGameText("CHARTS_SYSTEM_NO_ACTIVITY");
		scrollView.Show(chartsActivityPrefab, 4, chartsActivityDetailList, null, noActivityText);

		chartsActivityPrefab.SetActive(false);
	}

	public static void ChangeToMainView()
	{
		inst.ShowMainView();
	}

	public static void ChangeToPersonalExchangeView()
	{
		inst.ShowPersonalExchangeView();
	}

	public static void ChangeToGlobalExchangeView()
	{
		inst.ShowGlobalExchangeView();
	}

	public static void ChangeToGlobalPlayerInfoView()
	{
		inst.ShowGlobalPlayerInfoView();
	}

	public static void ChangeToRewardView(List<Packet.ChartsRankReward> rankRewardList, int contribution)
	{
		inst.ShowRewardView(rankRewardList, contribution);
	}

	/// <summary>
	/// The parameter is recorded before ShowView, because showing the main list clears
	/// currentActivityDetail.
	/// </summary>
	private void ShowMainView()
	{
		chartsView = ChartsView.MainView;
		if (CurrentActivityDetail != null) {
			ViewManager.ChangeCurrentParameter(new List<object>() { CurrentActivityDetail.activityId, ChartsView.MainView });
		}
		ShowView(true, false, false, false, false);
	}

	/// <summary>
	/// ShowView runs before the sub-view's own ShowView, so the activity's CG is requested first.
	/// </summary>
	private void ShowPersonalExchangeView()
	{
		chartsView = ChartsView.ChartsPersonalExchangeView;
		if (CurrentActivityDetail != null) {
			ViewManager.ChangeCurrentParameter(new List<object>() { CurrentActivityDetail.activityId, ChartsView.ChartsPersonalExchangeView });
		}
		ShowView(false, true, false, false, false);
		chartsPersonalExchangeView.ShowView();
	}

	private void ShowGlobalExchangeView()
	{
		chartsView = ChartsView.ChartsGlobalExchangeView;
		if (CurrentActivityDetail != null) {
			ViewManager.ChangeCurrentParameter(new List<object>() { CurrentActivityDetail.activityId, ChartsView.ChartsGlobalExchangeView });
		}
		ShowView(false, false, true, false, false);
		chartsGlobalExchangeView.ShowView();
	}

	private void ShowGlobalPlayerInfoView()
	{
		chartsView = ChartsView.ChartsGlobalPlayerInfoView;
		if (CurrentActivityDetail != null) {
			ViewManager.ChangeCurrentParameter(new List<object>() { CurrentActivityDetail.activityId, ChartsView.ChartsGlobalPlayerInfoView });
		}
		ShowView(false, false, false, true, false);
		chartsGlobalPlayerInfoView.ShowView();
	}

	/// <summary>
	/// Unlike the other pages, the reward page leaves the navigation parameter unchanged, so
	/// reopening cannot return to it.
	/// </summary>
	private void ShowRewardView(List<Packet.ChartsRankReward> rankRewardList, int contribution)
	{
		chartsView = ChartsView.ChartsRewardView;
		ShowView(false, false, false, false, true);
		chartsRewardView.ShowView(rankRewardList, contribution);
	}

	// 顯示cg type
	private GameObject CGNow;
	private string CGNowId = string.Empty;
	/// <summary>
	/// Does nothing with no activity, no CG id, or the same CG already shown. The new CG is created
	/// asynchronously; the previous one is destroyed only when the new one arrives, and a null
	/// result keeps the old one. Every sprite is drawn one above the root widget's depth: depth 5
	/// gives 6, and no widget gives 2.
	/// </summary>
	private void ShowCgType()
	{
		if (currentActivityDetail == null || string.IsNullOrEmpty(currentActivityDetail.cg)) return;
		if (CGNowId == currentActivityDetail.cg) return;
		string cgId = currentActivityDetail.cg;
		StartCoroutine(TeldatiaModuleManager.guiModule.CreateGameObject(cgId, cgParent.transform, (cgObj) => {
			if (cgObj == null) return;
			if (CGNow != null) {
				CGNow.SetActive(false);
				NGUITools.DestroyImmediate(CGNow);
			} 
			CGNowId = cgId;
			CGNow = cgObj;
			var widget = CGNow.GetComponent<UIWidget>();
			var d = widget == null ? 1 : widget.depth;
			UISprite[] AllSprite = CGNow.GetComponentsInChildren<UISprite>(true);
			foreach (UISprite temp in AllSprite) {
				temp.depth = d + 1;
			}
		}));
	}

	/// <summary>
	/// The CG area shows for the personal exchange, global exchange and reward pages, not for
	/// player info or the main list.
	/// </summary>
	private void ShowView(bool isShowHome, bool isShowPersonalExchange, bool isShowGlobalExchange, bool isShowGlobalPlayerInfo, bool isShowReward)
	{
		home.SetActive(isShowHome);
		chartsPersonalExchangeView.gameObject.SetActive(isShowPersonalExchange);
		chartsGlobalExchangeView.gameObject.SetActive(isShowGlobalExchange);
		chartsGlobalPlayerInfoView.gameObject.SetActive(isShowGlobalPlayerInfo);
		chartsRewardView.gameObject.SetActive(isShowReward);
		if (isShowPersonalExchange || isShowGlobalExchange || isShowReward) {
			cgParent.SetActive(true);
			ShowCgType();
		} else {
			cgParent.SetActive(false);
		}
		if (isShowHome) {
			currentActivityDetail = null;
		}
	}

	/// <summary>
	/// Logs and returns on an out-of-range index. It remembers the index so the activity is marked
	/// seen when the screen is destroyed, and records it as the main-list parameter.
	/// </summary>
	public static void ShowModel(int detailDataIndex)
	{
		if (detailDataIndex < 0 || detailDataIndex >= inst.chartsActivityDetailList.Count) {
			TeldatiaDebug.LogWarning("ChartsSystem.ShowModel()：傳入的 detailDataIndex「" + detailDataIndex + "」超出 chartsActivityDetailList 範圍！");
			return ;
		}

		inst.ShowModel(inst.chartsActivityDetailList[detailDataIndex].partnerIds, inst.chartsActivityDetailList[detailDataIndex].treasureIds);
		inst.beforeDestroyDetailDataIndex = detailDataIndex;
		ViewManager.ChangeCurrentParameter(new List<object>() { inst.chartsActivityDetailList[detailDataIndex].activityId, ChartsView.MainView });

	}

	public static void SetRecordKnowActivity(int detailDataIndex)
	{
		ChartsService.RecordKnowActivity(inst.chartsActivityDetailList[detailDataIndex].activityId);
	}

	/// <summary>
	/// Activates only the models whose ids are listed and hides the rest. If either list is null,
	/// positioning is skipped entirely. Position i in each list maps to slot i, and an id without a
	/// model leaves its slot empty.
	/// </summary>
	private void ShowModel(List<long> partnerIds, List<long> treasureIds)
	{
		foreach (KeyValuePair<long, GameObject> model in inst.partnerModels) {
			if (partnerIds != null && partnerIds.Contains(model.Key)) {
				model.Value.SetActive(true);
			} else {
				model.Value.SetActive(false);
			}
		}

		foreach (KeyValuePair<long, GameObject> model in inst.treasureModels) {
			if (treasureIds != null && treasureIds.Contains(model.Key)) {
				model.Value.SetActive(true);
			} else {
				model.Value.SetActive(false);
			}
		}

		if (partnerIds == null || treasureIds == null) return;

		// 設定角色位置
		for (int i = 0; i < partnerIds.Count; i++) {
			if (!inst.partnerModels.ContainsKey(partnerIds[i])) continue;
			CreateUtils.SetParent(inst.partnerModels[partnerIds[i]].transform, partnerParent[i], Vector3.zero);
		}

		// 設定寶物位置
		var settings = TeldatiaModuleManager.dataModule.LoadSourceData<TreasureData>();
		for (int i = 0; i < treasureIds.Count; i++) {
			if (!inst.treasureModels.ContainsKey(treasureIds[i])) continue;
			// Slot offset, rotation and scale are fixed for every treasure.
			CreateUtils.SetParent(inst.treasureModels[treasureIds[i]].transform, treasureParent[i], new Vector3(0.6f, -0.8f, 0), new Vector3(-50, -90, -90));
			inst.treasureModels[treasureIds[i]].transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
			
			// 原模型會有偏移導致無法置中顯示。
			var meshRenderer = inst.treasureModels[treasureIds[i]].GetComponentsInChildren<MeshRenderer>(true).FirstOrDefault();
			if (meshRenderer != null) {
				// Moves the model so the first mesh's bounds center lands on the slot position.
				inst.treasureModels[treasureIds[i]].transform.position += treasureParent[i].position - meshRenderer.bounds.center;
			}
			
			TreasureData treasure = settings.FirstOrDefault(x => x.id == treasureIds[i]);
			// Weapon types 4 and 5 get an extra 90° turn about z.
			if (treasure.exclusivePartner.paraclete.weaponType == 5 ||
				treasure.exclusivePartner.paraclete.weaponType == 4) {
				inst.treasureModels[treasureIds[i]].transform.Rotate(new Vector3(0, 0, 90));
			}
		}
		
		// The top grid shows with at least one partner, the bottom grid with more than two; three
		// partners show both.
		gridTop.gameObject.SetActive(partnerIds.Count > 0);
		gridBottom.gameObject.SetActive(partnerIds.Count > 2);

		for (int i = 0; i < modelGrids.Length; i++) {
			modelGrids[i].gameObject.SetActive(partnerIds.Count > i);
			// A slot shows only for a positive id, so ids of 0 or below leave it hidden.
			partnerParent[i].gameObject.SetActive(partnerIds.Count > i && partnerIds[i] > 0);
			treasureParent[i].parent.gameObject.SetActive(treasureIds.Count > i && treasureIds[i] > 0);
		}
		
		// 重新置中
		foreach (var grid in modelGrids) {
			// Grids reposition after the toggles so they center on their active children.
			grid.Reposition();
		}
		
		gridTop.Reposition();
		gridBottom.Reposition();
	}

	/// <summary>
	/// An unknown id yields index 0, so the list scrolls to the first activity and marks it seen.
	/// </summary>
	private void MoveToTargetActivity(long activityId)
	{
		int index = FindCurrentActivityAndSetup(activityId);
		Init3DModelAndRecord(index);
		scrollView.MoveToIndex(index);
	}

	/// <summary>
	/// A miss returns 0 and leaves currentActivityId and currentActivityDetail unchanged.
	/// </summary>
	private int FindCurrentActivityAndSetup(long activityId)
	{
		for (int i = 0; i < chartsActivityDetailList.Count; i++) {
			if (chartsActivityDetailList[i].activityId == activityId) {
				currentActivityId = activityId;
				currentActivityDetail = chartsActivityDetailList[i];
				return i;
			}
		}
		return 0;
	}

	/// <summary>
	/// Sets both fields so OnBack can return to this activity after a sub-page.
	/// </summary>
	public static void SetSelectPage(int pageIndex)
	{
	    inst.currentActivityId = inst.chartsActivityDetailList[pageIndex].activityId;
	    inst.currentActivityDetail = inst.chartsActivityDetailList[pageIndex];
	}

	/// <summary>
	/// From a sub-page it uses currentActivityId, which outlives the detail that ShowView clears,
	/// to scroll back.
	/// </summary>
	public override void OnBack()
	{
		switch (chartsView) {
			case ChartsView.MainView:
				PrevChildView(null);
				break;
			default:
				ChangeToMainView();
				MoveToTargetActivity(currentActivityId);
				scrollView.UpdateBackgroundSize();
				break;
		}
	}

	public void OnHomeClick()
	{
		TeldatiaModuleManager.guiModule.ChangeViewToHomepage();
	}

	private long currentActivityId = 0;
	/// <summary>
	/// -1 until the static ShowModel shows an activity; otherwise that activity is marked seen on
	/// destroy.
	/// </summary>
	private int beforeDestroyDetailDataIndex = -1;
	protected override void OverrideOnDestroy()
	{
		base.OverrideOnDestroy();
		if (inst.beforeDestroyDetailDataIndex != -1) {
			SetRecordKnowActivity(beforeDestroyDetailDataIndex);
		}
	}

	/// <summary>
	/// Clears the instance so IsExist turns false and RefreshActivityDetail does nothing.
	/// </summary>
	private void OnDestroy()
	{
		inst = null;
	}
}

/*
 * Drives the mission map screen for one country: it loads the country's map prefab and grid, fills
 * a scrollable mission list for one of four categories, and switches between a country-wide view
 * and a zoomed-in view of one node. OnStart works out the country and node to show from its
 * parameter, the static Page and IsNodeToBattle, reloads the map only when the country id changes,
 * then rebuilds the list and sets up country or node state. Page and countryStatus are the shared
 * state that Update, ShowMapUI and OnBack read, and node clicks, OnBack and the
 * ZoomInFinish/ZoomOutFinish pair move between the two states. The list's open state and category
 * are written back to the mission service on every category change and on destroy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Packet;
using UnityEngine;
using Holoville.HOTween;

public class MissionCountryView : View {
	
	/// <summary>
	/// Static, so it keeps its value when the view is destroyed and recreated. OnStart reads it to
	/// tell a return from a stage apart from other entries, SetCountry, OnClick_LargeNode and
	/// OnBack write it, and Update shows the kingdom button only while it is Country.
	/// </summary>
	public static MissionPage Page = MissionPage.Kingdom;
	/// <summary>
	/// Set in Initialize and cleared in OnDestroy. The delegates built by the static
	/// ChangeViewToAngelEye and SetupBackToAngelEye read it when they run, not when they are
	/// created.
	/// </summary>
	public static MissionCountryView Inst { get; private set; }

	private MissionPreloadManager missionPreloadManager;
	/// <summary>
	/// OnBack branches on this value: Country leaves the view or closes the angel eye map, and Node
	/// zooms back out to the country.
	/// </summary>
	private CountryStatus countryStatus = CountryStatus.Country;
	public MissionStageView Stage;
	public MissionKingdomView Kingdom;
	private long lastCountryId;          //!! 關卡介面返回時，怕關卡重複載入會消耗效能，注意！不見得要與MissionService.LastCountryId一致！
	/// <summary>
	/// Besides the reload concern above, this is the node that SetCountry(CountryData, NodeData),
	/// ShowMissionListMessage and ShowMissionListTip act on; it is set from a NodeData parameter in
	/// OnStart or by OnClick_LargeNode.
	/// </summary>
	private NodeData currentNodeData;    //!! 關卡介面返回時，怕關卡重複載入會消耗效能，注意！不見得要與MissionService.LastNodeId一致！
	private CountryData countryData;     //!! 參考MissionService.LastCountryId牽動的所有資料

	// --------------------[Inspector]-----------------------------------
	[SerializeField]
	private MissionMap missionMap;
	public MissionMap MissionMap { get { return missionMap; } }

	[SerializeField]
	private Transform countryMapParent;
	private CountryMap countryMap;

	[SerializeField]
	private AngelEyeMap angelEyeMap;
	public AngelEyeMap AngelEyeMap { get { return angelEyeMap; } }
	/// <summary>
	/// Per-instance flag set by the delegates from ChangeViewToAngelEye and SetupBackToAngelEye;
	/// OnStart consumes it by switching the button to angel eye view and then clearing it.
	/// </summary>
	private bool isChangeViewToAngelEye = false;
	public Transform CountryMapPool { get { return missionMap.transform; } }
	public MissionPreloadManager MissionPreloadManager { get { return missionPreloadManager; } }

	[SerializeField]
	private MissionCountryCamera missionCountryCamera;
	public MissionCountryCamera MissionCountryCamera { get { return missionCountryCamera; } }
	/// <summary>
	/// Filled in OnStart's map-load callback from the map texture size and the camera tilt; it
	/// keeps the value of the last loaded country until another country loads.
	/// </summary>
	public Vector3 cameraRange;
	public Vector3 CameraRange {
		get {
			return cameraRange;
		}
	}

	public Transform UI_2D;

	// --------------------[Inspector]-----------------------------------
	[SerializeField]
	private MissionKindomButton kingdomButton;
	[SerializeField]
	private Transform masterTag;

	[SerializeField] private StarGatherButton starGatherButton;
	[SerializeField]
	private GameObject dailyButton;
	[SerializeField]
	private GameObject activityButton;
	[SerializeField]
	private GameObject activityButtonHint;
	[SerializeField]
	private AngelEyeButton angelEyeButton;
	[SerializeField]
	private GameObject angelEyeHint;
	[SerializeField]
	private GameObject topBar;
	[SerializeField]
	private UILabel kingdomName;

	[SerializeField]
	private UIWidget missionListPanelSizeReference;
	[SerializeField]
	private UIPanel missionListPanel;
	[SerializeField]
	private GameObject mainMissionListGroup;
	[SerializeField]
	private Animator mainMissionListAnimator;
	public UIGrid mainMissionListGrid;
	public UIScrollView mainMissionListScrollView;
	[SerializeField]
	private GameObject mainMissionObject;
	public Transform mainMissionListBg;
	[SerializeField]
	private UISprite mainMissionListArrow;
	[SerializeField]
	private Transform missionListWrapPositionReference;

	[SerializeField]
	private GameObject nodeMissionListGroup;
	[SerializeField]
	private UIGrid nodeGrid;
	[SerializeField]
	private UIScrollView nodeScrollView;
	[SerializeField]
	private UILabel zoomInNodeName;
	[SerializeField]
	private GameObject missionListTip;
	[SerializeField]
	private TeldatiaTypeWriter missionListTipWriter;

	[SerializeField]
	private GameObject uiMask;

	/// <summary>
	/// Whether the main mission list is expanded. It is loaded from the mission service in
	/// Initialize, changed only after ShowMissionListGroup's animation wait or in
	/// SetMainMissionListGroup, and saved back with the category.
	/// </summary>
	private bool mainListStatus = false;
	public bool isShowMainList {
		get {
			return mainListStatus;
		}
	}
	/// <summary>
	/// When true while Page is Stage and the battle type is not AngelEyeBossBattle, OnStart resumes
	/// at the last node on the current map. Move clears it before opening a story or a stage.
	/// </summary>
	public bool IsNodeToBattle = false;
	private bool listMoveOut = false;

	//Main Story List
	private List<MissionListData> MainStoryData;
	private List<MissionListData> BranchData;
	private List<MissionListData> NormalData;
	private List<MissionListData> DifficultData;
	/// <summary>
	/// The member order matches the integer codes 0 to 3 that OnStart maps from
	/// GetMainMissionListType, so reordering them would change which list is restored.
	/// </summary>
	public enum mainMissionType
	{
		MainStory = 0,	//主線劇情 (含轉場)
		Branch,		//支線
		Normal,		//普通
		Difficult,	//困難
	}
	public mainMissionType thisMainMissionType = mainMissionType.MainStory;


    private GameObject CtrlBeginnerMissionGameObject = null;
	private GameObject CtrlBeginnerMissionRunaGameObject = null;

	/// <summary>
	/// Static counterpart of isChangeViewToAngelEye. It is set as soon as ChangeViewToAngelEye is
	/// called, read by OnBack to choose between going to the previous view and closing the angel
	/// eye map in place, and cleared by OnStart when no switch to angel eye is pending.
	/// </summary>
	private static bool IsChangeViewToAngleEye = false;
	public bool IsOpenHome { get; private set; }

	#region Flow
	/// <summary>
	/// Runs before OnStart. It waits for the base view, publishes Inst, hides the overlays and
	/// reads the saved list state, then yields once per frame until mission progress is ready; it
	/// has no timeout, so the view stays here until that flag turns true.
	/// </summary>
	public override IEnumerator Initialize(object param) {
		yield return StartCoroutine(base.Initialize(param));
		Inst = this;
		missionPreloadManager = new MissionPreloadManager();
		ShowMapUI();
		missionListTip.SetActive(false);
		masterTag.gameObject.SetActive(false);
		uiMask.SetActive(false);
		nodeMissionListGroup.SetActive(false);
		// Read here, before the first OnStart, because OnStart uses it both to choose newParam and
		// to decide whether to animate the list open.
		mainListStatus = dataModule.missionService.GetMainMissionListStatus();
		missionCountryCamera.Initialize();

		// 關卡進度初始化
		while (!TeldatiaModuleManager.dataModule.missionService.IsMissionProgressInit) {
			yield return null;
		}

		// Stays false until OnStart begins, so other code can tell a finished Initialize from a
		// view that has started opening.
		IsOpenHome = false;
	}
	
	/// <summary>
	/// Assumes OnStart has already set countryData. When the ids match, the request is dropped
	/// without reloading; otherwise the whole OnStart runs again and takes the CountryData branch.
	/// </summary>
	public IEnumerator ChangeCountry(CountryData _countryData) {
		if (countryData.id.Equals(_countryData.id)) {
			// 下載到發出訊號時，玩家可能已經切區域，造成這次沒有必要
			yield break;
		}
		yield return StartCoroutine(OnStart(_countryData));
	}

	protected override IEnumerator OnStart(object param)
	{
		IsOpenHome = true;
		LoadingAnimation.Open(LoadingAnimationType.FullScreen);

		TeldatiaModuleManager.audioMoule.PlayBGM("bgm_map_01", false);

		// Resolves the parameter into three cases. Returning from a stage with IsNodeToBattle set
		// becomes the last node on the current map. An expanded list with a non-country parameter
		// becomes null, which means the last country. Anything else passes through. For example,
		// Page Stage, a normal battle and IsNodeToBattle true give a NodeData, so the node path
		// runs later.
		object newParam = null;
		MainStoryData = null;
		BranchData = null;
		NormalData = null;
		DifficultData = null;
		if (Page == MissionPage.Stage && TeldatiaModuleManager.dataModule.missionService.BattleMissionType != MissionType.AngelEyeBossBattle && IsNodeToBattle) {
			newParam = dataModule.missionService.GetLastNodeData(LastMissionAtrribute.CURRENT_MAP);
		}
        else if (mainListStatus && !(param is CountryData)) {
            // 手動下關卡中，MissionCountryView.Page會是Stage，但又不是直接到下一個關卡時，要結算前不可將MissionCountryView.Page改為Country，當結算完成(也就是APK從背景回到前方)才改為Country
            // 也要注意手動下關卡中，若剛好APK被關閉，下次進遊戲遊玩進畫面時，Page會是Stage，所以要特殊處理
            newParam = null;
        }
		else
		{
			newParam = param;
		}

		// The saved category is restored only when coming from a country or a stage; on a Kingdom
		// entry the field keeps its current value, and a country change may reset it below.
		if(Page == MissionPage.Country || Page == MissionPage.Stage)
		{
			switch(dataModule.missionService.GetMainMissionListType())
			{
				case 0: thisMainMissionType = mainMissionType.MainStory; break;
				case 1: thisMainMissionType = mainMissionType.Branch; break;
				case 2: thisMainMissionType = mainMissionType.Normal; break;
				case 3: thisMainMissionType = mainMissionType.Difficult; break;
			}
		}

        countryData = null;
        // Both null and a MissionData[] (the return after finishing a mission) fall back to the
        // service's last country.
        if (newParam == null || newParam is MissionData[]) {
            // 關卡完成路徑
            countryData = dataModule.missionService.LastCountryData;
        }
		else if (newParam is CountryData) {
            // 上一頁面為區域
            countryData = (CountryData)newParam;
			// Entering a different country resets the category to MainStory; re-entering the same
			// country keeps the restored one.
			if(lastCountryId != countryData.id)
			{
				thisMainMissionType = mainMissionType.MainStory;
			}
		}
        else if (newParam is NodeData) {
            // 上一頁面為關卡選擇
            thisMainMissionType = mainMissionType.MainStory;
            currentNodeData = (NodeData)newParam;
            countryData = ((NodeData)newParam).belong;
        }

		//	fix：OnLevelHasBeenLoaded()時會呼叫一次AuerGeasture.Initialize()，可能把MissionService.LastCountryId更新了
		if(countryData == null)
		{
			countryData = dataModule.missionService.LastCountryData;
		}

        // The map, preloads and grid are rebuilt only when the id differs from the one cached
        // here, so returning to the same country skips all loading. The service's LastCountryID is
        // updated in the same statement so both agree on the new country.
        if (lastCountryId != countryData.id) {
			dataModule.missionService.LastCountryID = lastCountryId = countryData.id;
            if(countryMap != null) {
                // DestroyImmediate removes the old map right away, so it is gone before the new
                // prefab is created under the same parent.
                DestroyImmediate(countryMap.gameObject);
            }


            yield return StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset(countryData.mapAssetID, prefab => {
				// When the asset fails to load the callback returns early, so countryMap stays
				// null and cameraRange keeps its old value.
				if(prefab == null) {
					return;
				}
				countryMap = CreateUtils.CreateByPrefab<CountryMap>(prefab, countryMapParent, true);
				Texture2D texture = countryMap.GetCountryMapTexture();
				missionCountryCamera.SetCamreaEdgeColor(countryMap.CameraColor);
				float height = missionCountryCamera.MapCamera.transform.localPosition.y;
				// The angle is measured from straight down, and height times its tangent is the
				// horizontal offset the tilt adds. Example: height 1000 and an x rotation of 60
				// give 30 degrees and an offset of about 577; with a 2048x2048 texture the range
				// is (524, -53.4, -1201.4).
				float cameraAngle = 90.0f - missionCountryCamera.transform.rotation.eulerAngles.x;
				float cameraOffset = height * Mathf.Tan(cameraAngle * Mathf.Deg2Rad);
				cameraRange = new Vector3(texture.width / 2f - 500f, texture.height / 2f - cameraOffset - 500f, -texture.height / 2f - cameraOffset + 400f);
			})); 
            // Only non-monster node models are preloaded, and Distinct keeps a model shared by
            // several nodes from loading twice; the grid is built after the preload finishes.
            List<string> gridFbxList = countryData.nodeGroup.Where(x => !ExtNodeData.IsNodeType_Monster(x)).Select(x => x.model).Distinct().ToList();
            yield return StartCoroutine(missionPreloadManager.PreloadFBX(gridFbxList));
            yield return StartCoroutine(StartCreateMissionMap(countryData));
        }

		// Only the active category is fetched here; the other three stay null from the reset above
		// until a Click method loads them on demand. SetMainStoryList is started without waiting,
		// so OnStart continues while the list fills.
		switch(thisMainMissionType)
		{
			case mainMissionType.MainStory: MainStoryData = dataModule.missionService.GetMainStory(countryData.id); StartCoroutine(SetMainStoryList(MainStoryData)); break;
			case mainMissionType.Branch: BranchData = dataModule.missionService.GetBranchStory(countryData.id); StartCoroutine(SetMainStoryList(BranchData)); break;
			case mainMissionType.Normal: NormalData = dataModule.missionService.GetNormalStory(countryData.id); StartCoroutine(SetMainStoryList(NormalData)); break;
			case mainMissionType.Difficult: DifficultData = dataModule.missionService.GetDifficultStory(countryData.id); StartCoroutine(SetMainStoryList(DifficultData)); break;
		}

		// 區域部分
		if(newParam == null || newParam is CountryData) {
			mainMissionListGroup.SetActive(angelEyeButton.gameObject.activeSelf);
			yield return StartCoroutine(SetCountry());
		}

		// 關卡列表部分
		if(mainListStatus)
		{
			StartCoroutine(ShowMissionListGroup(mainListStatus,isChangeViewToAngelEye));
		}
		else if (newParam is NodeData) {
			yield return StartCoroutine(SetCountry(countryData, (NodeData)newParam));
		}
        kingdomButton.SetStatus(TeldatiaModuleManager.dataModule.missionService.LastCountryData);

		//開啟新手任務
		OnShowBeginnerMissionBtn();

		// Consumes the pending switch requested through the static helpers; the instance flag is
		// cleared so the next OnStart does not switch again.
		if (isChangeViewToAngelEye)
		{
			angelEyeButton.ChangeViewToAngelEye();
			isChangeViewToAngelEye = false;
		}
		else
		{
			IsChangeViewToAngleEye = false;
		}

		// Outside the node path, the master tag and the map's angel eye state follow the angel eye
		// button, which ShowMapUI shows only on the country page with angel eye closed.
		if (!(newParam is NodeData))
		{
			if (TeldatiaModuleManager.dataModule.missionService.IsMasterInCountry(lastCountryId))
			{
				masterTag.gameObject.SetActive(angelEyeButton.gameObject.activeSelf);
			} else
			{
				masterTag.gameObject.SetActive(false);
			}
		
			if (missionMap)
			{
				missionMap.OnActivateAngelEye(angelEyeButton.gameObject.activeSelf);
			}
		}

		// Node is reported as Country, so a saved child id never names the node state directly;
		// the NodeData parameter carries it instead.
		ViewManager.ChangeCurrentChildIdAndParameter((Page == MissionPage.Node) ? MissionPage.Country.ToString() : Page.ToString(), newParam);
		LoadingAnimation.Close();
	}

	/// <summary>
	/// Saves the list's open state and category so Initialize and OnStart can restore them next
	/// time.
	/// </summary>
	void OnDestroy() {
		Destroy(CtrlBeginnerMissionGameObject);
		dataModule.missionService.SaveMainMissionListStatus(mainListStatus, thisMainMissionType);
		Inst = null;
	}

	/// <summary>
	/// Grid cells are created only for keys that hold a node (NodeID above 0) or a GridType from -9
	/// to -1; for example GridType -3 is created, while -10 or 0 without a node are skipped. Setup
	/// then runs over the whole map data.
	/// </summary>
	private IEnumerator StartCreateMissionMap(CountryData countryData) {
		Vector2 mapSize = ExtCountryData.GetMapSize(countryData);
		var map = ExtCountryData.GetMapData(countryData);
		List<int> createIndex = map.Where(x => x.Value.NodeID > 0 || (x.Value.GridType < 0 && x.Value.GridType > -10)).Select(x => x.Key).ToList();
		yield return StartCoroutine(missionMap.CreateGridMap((int)mapSize.x, (int)mapSize.y, createIndex));
        yield return StartCoroutine(missionMap.SetupGrid(map));
	}
	#endregion

	private enum CountryStatus
	{
		Country = 0,
		Node = 1
	}

	public enum MissionPage
	{
		Kingdom = 0,
		Country = 1,
		Node = 2,
		Stage = 3
	}

	/// <summary>
	/// Puts the view in country state and lets Reset centre the camera, then shows unlock messages
	/// and the master tag.
	/// </summary>
	private IEnumerator SetCountry() {
		Page = MissionPage.Country;
		countryStatus = CountryStatus.Country;
		Reset();
		ShowCountryMessage();
		yield break;
	}
	
	/// <summary>
	/// Decides by currentNodeData rather than the parameter. A large node restores the zoomed-in
	/// state without animation through Complete; a monster node returns to the country state; any
	/// other type throws.
	/// </summary>
	private IEnumerator SetCountry(CountryData countryData, NodeData param) {
		if (ExtNodeData.IsNodeType_Large(currentNodeData)) {
			countryStatus = CountryStatus.Node;
			MissionMapItem missionMapItem = missionMap.GetMissionMapItem(currentNodeData.id);
			missionMap.Complete(currentNodeData);
			missionCountryCamera.Complete(missionMapItem);
            Page = MissionPage.Node;
			if(mainMissionListGroup.activeSelf)
			{
				mainMissionListGroup.SetActive(false);
			}
			ShowMapUI();
			ShowMissionListMessage();
			yield break;
		}
		
		if (ExtNodeData.IsNodeType_Monster(currentNodeData)) {
			Page = MissionPage.Country;
			countryStatus = CountryStatus.Country;
			if (!mainMissionListGroup.activeSelf)
			{
				mainMissionListGroup.SetActive(true);
			}
			Reset();
		}
		else {
			throw new NotSupportedException("nodeData.type 含有例外的類型待處理！" + currentNodeData.type);
		}
		
		ShowCountryMessage();
		yield break;
	}

	/// <summary>
	/// Reuses existing rows: surplus children are destroyed from the end and missing ones are
	/// cloned from mainMissionObject. Example: 5 rows for a list of 3 destroys children 4 and 3.
	/// Unity's Destroy takes effect at frame end, so childCount still counts them, but the fill
	/// loop only reads the first listData.Count children.
	/// </summary>
	private IEnumerator SetMainStoryList(List<MissionListData> listData) {
		int anchorIndex = -1;
		if (mainMissionListGrid == null || mainMissionObject == null)
		{
			yield return null;
		}

		if (!mainMissionListGrid.gameObject.activeSelf)
		{
			mainMissionListGrid.gameObject.SetActive(true);
		}

		int nowCount = mainMissionListGrid.gameObject.transform.childCount;
		if(nowCount > listData.Count)
		{
			for(int i = nowCount;i>listData.Count;i--)
			{
				Transform surplusRow = mainMissionListGrid.gameObject.transform.GetChild(i-1);
				Destroy(surplusRow.gameObject);
			}
		}
		else if(listData.Count > nowCount)
		{
			for(int i = nowCount;i<listData.Count;i++)
			{
				GameObject addedRow = NGUITools.AddChild(mainMissionListGrid.gameObject,mainMissionObject);
				// Clones are renamed by replacing the "(Clone)" suffix with their index, so each
				// row has a distinct name.
				addedRow.name = addedRow.name.Replace("(Clone)",i.ToString());
				addedRow.SetActive(true);
			}
		}
		
		mainMissionObjectList.Clear();
		for(int i = 0;i<listData.Count;i++)
		{
			Transform child = mainMissionListGrid.gameObject.transform.GetChild(i);
			MainMissionObject saveData = child.GetComponent<MainMissionObject>();
			mainMissionObjectList.Add(saveData);
			if (saveData == null)
			{
				saveData = child.gameObject.AddComponent<MainMissionObject>();
			}
			saveData.ShowMission(listData[i]);
			// The anchor is the first mission whose bonus is not yet received and that is not
			// locked; it is the row the list scrolls to and the one told to move out when the list
			// opens.
			if (anchorIndex == -1 && !ExtMissionListData.IsBonusReceive(listData[i]) && !ExtMissionListData.IsLockMission(listData[i]))
			{
				anchorIndex = i;
				mainAnchorObject = saveData;
			}
		}
		mainMissionListGrid.Reposition();
		mainMissionListScrollView.ResetPosition();
		// Anchors at index 0 to 2 keep the reset position. Further down, the panel is shifted by
		// (anchorIndex - 1) * 124 and the clip offset by the same amount negated, so the view
		// moves while the clip area stays aligned; anchorIndex 5 gives 496. Spring is disabled
		// first so it does not pull the list back.
		if(anchorIndex!=-1 && anchorIndex > 2)
		{
			mainMissionListScrollView.DisableSpring();
			mainMissionListScrollView.panel.clipOffset = new Vector2(0, -(anchorIndex - 1) * 124);
			mainMissionListScrollView.transform.localPosition = new Vector3(0, (anchorIndex - 1) * 124, 0);
		}
		kingdomName.text = countryData.name;
		// The grid was forced active above so rows could be laid out; it is now set to match
		// whether the list is expanded.
		mainMissionListGrid.gameObject.SetActive(mainListStatus);
		yield return null;
	}

	/// <summary>
	/// All four category handlers work the same way: do nothing if the category is already shown,
	/// fetch its data once for the current country, rebuild the rows and save the choice right
	/// away.
	/// </summary>
	public void ClickMainStory()
	{
		if(thisMainMissionType == mainMissionType.MainStory)
		{
			return;
		}
		if(MainStoryData == null)
		{
			MainStoryData = dataModule.missionService.GetMainStory(countryData.id);
		}
		thisMainMissionType = mainMissionType.MainStory;
		StartCoroutine(SetMainStoryList(MainStoryData));
		dataModule.missionService.SaveMainMissionListStatus(mainListStatus, thisMainMissionType);
	}

	public void ClickBranch()
	{
		if(thisMainMissionType == mainMissionType.Branch)
		{
			return;
		}
		if(BranchData == null)
		{
			BranchData = dataModule.missionService.GetBranchStory(countryData.id);
		}
		thisMainMissionType = mainMissionType.Branch;
		StartCoroutine(SetMainStoryList(BranchData));
		dataModule.missionService.SaveMainMissionListStatus(mainListStatus, thisMainMissionType);
	}

	public void ClickNormal()
	{
		if(thisMainMissionType == mainMissionType.Normal)
		{
			return;
		}
		if(NormalData == null)
		{
			NormalData = dataModule.missionService.GetNormalStory(countryData.id);
		}
		thisMainMissionType = mainMissionType.Normal;
		StartCoroutine(SetMainStoryList(NormalData));
		dataModule.missionService.SaveMainMissionListStatus(mainListStatus, thisMainMissionType);
	}

	public void ClickDifficult()
	{
		if(thisMainMissionType == mainMissionType.Difficult)
		{
			return;
		}
		if(DifficultData == null)
		{
			DifficultData = dataModule.missionService.GetDifficultStory(countryData.id);
		}
		thisMainMissionType = mainMissionType.Difficult;
		StartCoroutine(SetMainStoryList(DifficultData));
		dataModule.missionService.SaveMainMissionListStatus(mainListStatus, thisMainMissionType);
	}

	//任務點小光球在會動的期間
	private bool canClick = true;

	#region Action
	/// <summary>
	/// In country state with angel eye open, it goes back a view only when a previous view exists
	/// and the switch came from ChangeViewToAngelEye; otherwise it closes the angel eye map and
	/// restores the list in place. Node state zooms out and re-applies the beginner banner. Any
	/// other state throws.
	/// </summary>
	public override void OnBack() {
        if (countryStatus == CountryStatus.Country) {
			if (TeldatiaModuleManager.dataModule.angelEyeService.IsOpeningAngelEye)
			{
				if (ViewManager.HasPrevView() && IsChangeViewToAngleEye)
					View.PrevChildView();
				else
				{
					Inst.AngelEyeMap.Close();
					StartCoroutine(Inst.SetMainMissionListGroup(true));
					ViewManager.ChangeCurrentChildIdParamEndFunc(MissionPage.Country.ToString(), null, null);
				}
			}
			else
			{
				View.PrevChildView();
			}
        }
        else if (countryStatus == CountryStatus.Node) {
            missionCountryCamera.StartZoomOut();
			StartCoroutine(missionMap.PartnerZoomOut());
			mainMissionListGroup.SetActive(true);
			nodeMissionListGroup.SetActive(false);
            Page = MissionPage.Country;
            countryStatus = CountryStatus.Country;
			ViewManager.ChangeCurrentChildIdAndParameter(MissionPage.Country.ToString(), null);

			if (CtrlBeginnerMissionGameObject != null)
			{
				activityBannerStatus status = TeldatiaModuleManager.dataModule.beginnerMissionService.CheckButtenStatus();
				if (status == activityBannerStatus.activeAndOpen)
				{
					//新手任務
					BeginnerMissionHomeView beginnerMission = this.CtrlBeginnerMissionGameObject.GetComponent<BeginnerMissionHomeView>();
					beginnerMission.setBeginnerMissionStatic();
				}
			}
        }
        else {
            throw new NotSupportedException("未知的countryStatus類型 = " + countryStatus);
        }
	}
		
	/// <summary>
	/// Keeps the kingdom button visible only on the country page; checking activeSelf first avoids
	/// calling SetActive every frame.
	/// </summary>
	void Update() {
		if (Page == MissionPage.Country) {
			if (!kingdomButton.gameObject.activeSelf) {
				kingdomButton.gameObject.SetActive(true);
			}
		}
		else {
			if (kingdomButton.gameObject.activeSelf) {
				kingdomButton.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// A locked node is still zoomed into, but it is not saved as the last node, so Reset and later
	/// OnStart calls do not centre on it.
	/// </summary>
	public void OnClick_LargeNode(MissionMapItem missionMapItem) {
        if (!ExtNodeData.IsLock(missionMapItem.nodeData)) {
            dataModule.missionService.SaveLastNodeId(missionMapItem.nodeData.id);
        }
        currentNodeData = missionMapItem.nodeData;
        missionMap.OnClick_LargeNode(missionMapItem.nodeData);
		masterTag.gameObject.SetActive(false);
		Page = MissionPage.Node;
		countryStatus = CountryStatus.Node;
		missionCountryCamera.StartZoomIn(missionMapItem);
		mainMissionListGroup.SetActive(false);
		ShowMapUI();
		ViewManager.ChangeCurrentChildIdAndParameter(MissionPage.Country.ToString(), currentNodeData);
    }

	private void OpenMapPlane() {
		StartCoroutine(missionMap.ZoomOut());
	}

	/// <summary>
	/// Records the small node and opens the stage with the mission data, and stores the same pair
	/// as the current child so a return can resolve it.
	/// </summary>
	public void OnClick_MonsterNode(long nodeId, MissionData missionData) {
		TeldatiaModuleManager.audioMoule.StopBGM();
		dataModule.missionService.SaveLastSmallNodeId(nodeId);
		View.OpenChild("Stage", missionData);
		ViewManager.ChangeCurrentChildIdAndParameter("Stage", missionData);
	}

    /// <summary>
    /// Completes the zoom-in: shows the node's name and mission rows, then its unlock messages and
    /// tip.
    /// </summary>
    public void ZoomInFinish(MissionMapItem missionMapItem) {
        nodeMissionListGroup.SetActive(true);
		zoomInNodeName.text = missionMapItem.nodeData.name;
		StartCoroutine(SetNodeList(missionMapItem.MissionDatas));
		ShowMissionListMessage();
    }

	/// <summary>
	/// Same row reuse as SetMainStoryList, with the same template prefab, but no anchor search and
	/// no scroll offset.
	/// </summary>
	private IEnumerator SetNodeList(List<MissionData> listData) {
		if (nodeGrid == null || mainMissionObject == null)
		{
			yield return null;
		}
		if (!nodeGrid.gameObject.activeSelf)
		{
			nodeGrid.gameObject.SetActive(true);
		}
	
		int nowCount = nodeGrid.gameObject.transform.childCount;
		if(nowCount > listData.Count)
		{
			for(int i = nowCount;i>listData.Count;i--)
			{
				Transform surplusNode = nodeGrid.gameObject.transform.GetChild(i-1);
				Destroy(surplusNode.gameObject);
			}
		}
		else if(listData.Count > nowCount)
		{
			for(int i = nowCount;i<listData.Count;i++)
			{
				GameObject addedNode = NGUITools.AddChild(nodeGrid.gameObject,mainMissionObject);
				addedNode.name = addedNode.name.Replace("(Clone)",i.ToString());
				addedNode.SetActive(true);
			}
		}
		
		for(int i = 0;i<listData.Count;i++)
		{
			Transform child = nodeGrid.gameObject.transform.GetChild(i);
			MainMissionObject saveData = child.GetComponent<MainMissionObject>();
			if (saveData == null)
			{
				saveData = child.gameObject.AddComponent<MainMissionObject>();
			}
			saveData.ShowMission(listData[i]);
		}
		nodeGrid.Reposition();
		nodeScrollView.ResetPosition();
		yield return null;
	}

	/// <summary>
	/// Completes the return to the country state: the map plane zooms out, the UI is refreshed for
	/// the current page and country messages run.
	/// </summary>
	public void ZoomOutFinish() {
		OpenMapPlane();
        ShowMapUI();
		ShowCountryMessage();
    }
	#endregion

	/// <summary>
	/// Every master tag position is a node item's local position plus the fixed offset below.
	/// GetMasterNode receives two delegates, one that places the tag at a node and one that
	/// animates it between two nodes.
	/// </summary>
	private void ShowCountryMessage() {
		Vector3 masterTagVariable = new Vector3(5006, 110, 0);
		Action<long> showMasterTag = delegate (long nodeId) {
			masterTag.gameObject.SetActive(true);
			Vector3 toPos = missionMap.GetMissionMapItem(nodeId).transform.localPosition;
			toPos += masterTagVariable;
			masterTag.localPosition = toPos;
		};

		Action<long, long> showMoveMasterTag = delegate (long nodeIdFrom, long nodeIdTo) {
			masterTag.gameObject.SetActive(true);
			Vector3 fromPos = missionMap.GetMissionMapItem(nodeIdFrom).transform.localPosition;
			Vector3 toPos = missionMap.GetMissionMapItem(nodeIdTo).transform.localPosition;
			fromPos += masterTagVariable;
			toPos += masterTagVariable;
			StartCoroutine(MoveMasterTag(fromPos, toPos));
		};

		// Runs after the unlock messages: pending windows are checked and the stored battle result
		// is cleared so the same result is not used again.
		Action endFunc = delegate()
		{
			TeldatiaModuleManager.dataModule.missionService.CheckShowWindowsFunc();
			TeldatiaModuleManager.dataModule.battleService.mBattleResultPacketRes = null;
		};
		MissionUnlockManager.ShowCountryMessage(lastCountryId, endFunc);

		if(TeldatiaModuleManager.dataModule.missionService.IsMasterInCountry(lastCountryId))
		{
			MissionUnlockManager.GetMasterNode(lastCountryId, showMasterTag,showMoveMasterTag);
		}
		else
		{
			masterTag.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// HOTween's second argument is the duration in seconds, so the tag eases in over 3 seconds and
	/// the coroutine waits the same time. The start position is set first so the tween always
	/// begins at fromPos.
	/// </summary>
	IEnumerator MoveMasterTag(Vector3 fromPos,Vector3 toPos)
	{
		int moveSpeed = 3;
		masterTag.localPosition = fromPos;
		HOTween.To(masterTag, moveSpeed, new TweenParms().Prop("localPosition", toPos).Ease(EaseType.EaseInQuad));
		yield return new WaitForSeconds(moveSpeed);
	}

	/// <summary>
	/// Clearing MainStoryData makes the next main-story selection fetch the list again instead of
	/// reusing this country's data.
	/// </summary>
	public void OnKindomButtonClick(KingdomData kingdomData) {
		View.OpenChild("Kingdom", kingdomData.id);
		MainStoryData = null;
	}

	/// <summary>
	/// Chooses the node the camera centres on: the last saved node when it belongs to the last
	/// country, or else the first node in that country's nodeGroup. An empty nodeGroup only logs an
	/// error. If no item is found it warns and returns before the camera reset and ZoomOutFinish.
	/// </summary>
	private void Reset() {
		nodeMissionListGroup.SetActive(false);
		MissionMapItem missionMapItem = null;
		CountryData lastCountryData = dataModule.missionService.LastCountryData;
		Action foundNodeGroupAction = delegate () {
			if (lastCountryData.nodeGroup == null || lastCountryData.nodeGroup.Length <= 0) {
				TeldatiaDebug.LogError(
					"MissionCountryView.Reset() : " + 
					lastCountryData.name + "、Id" + lastCountryData.id + "，於表格內沒有nodeGroup！"
				);
				return;
			}
			
			missionMapItem = missionMap.GetMissionMapItem(
				lastCountryData.nodeGroup[0].id
			);
		};
		NodeData lastNodeData = dataModule.missionService.GetLastNodeData(LastMissionAtrribute.DEFAULT);
		if (lastNodeData == null) {
			foundNodeGroupAction();
		}
        else {
            CountryData nodeBelong = lastNodeData.belong;
            if (nodeBelong == null) {
                foundNodeGroupAction();
            }
            else if(nodeBelong.id == lastCountryData.id) {
                missionMapItem = missionMap.GetMissionMapItem(lastNodeData.id);
            }
            else {
                foundNodeGroupAction();
            }
        }

		if (missionMapItem == null) {
			TeldatiaDebug.LogWarning("MissionCountryView.Reset() : 沒有初始的gridObject供攝影機對位！");
			return;
		}

		missionCountryCamera.Reset(missionMapItem.transform);
		ZoomOutFinish();
    }

	/// <summary>
	/// Works only while the list is expanded and canClick is true. The camera moves to the list's
	/// node, and after the move the callback opens a story view or a stage depending on the mission
	/// type; any other type throws. The partner model moves at the same time.
	/// </summary>
	public void Move(MissionListData data, MissionData missionData, Action endFunc = null) {
		if (!mainListStatus)
			return;

		if (!canClick)
			return;

		nodeMissionListGroup.SetActive(false);
        MissionMapItem missionMapItem = null;
        missionMapItem = missionMap.GetMissionMapItem(
            data.belong.id
        );
		dataModule.missionService.SaveLastNodeId(missionMapItem.nodeData.id);
		Action onClickEndFunc = delegate () {
            if (ExtMissionData.IsStoryType(missionData)) {
                IsNodeToBattle = false;
                TeldatiaModuleManager.guiModule.ChangeViewToStory(missionData);
            }
            else if(ExtMissionData.IsBattleType(missionData)) {
                IsNodeToBattle = false;
                View.OpenChild("Stage", missionData, endFunc);
            }
            else {
                throw new NotSupportedException("未知的類型！非劇情/戰鬥");
            }
		};

		if (missionMapItem != null) {
            StartCoroutine(missionCountryCamera.Move(missionMapItem.transform, onClickEndFunc));
        }
		else
        {
            Debug.LogError("無法取得MissionMapItem");
        }
       
		
		missionMap.MovePartnerModel(missionMapItem);
	}

	public void OnDailyButtonClick() {
		TeldatiaModuleManager.guiModule.ChangeViewToDailyMission();
	}

	public void OnActivityButtonClick() {
		TeldatiaModuleManager.guiModule.ChangeViewToActivityMission();
	}

	/// <summary>
	/// The daily button is shown only on the country page with angel eye closed, and the angel eye
	/// button and main list group copy its state; the activity button also needs at least one
	/// activity. The top bar hides whenever angel eye is open.
	/// </summary>
	private void ShowMapUI() {
		bool angelEyeStatus = TeldatiaModuleManager.dataModule.angelEyeService.IsOpeningAngelEye;
		dailyButton.SetActive(Page == MissionPage.Country && !angelEyeStatus);
		List<ActivityData> activityDataList = TeldatiaModuleManager.dataModule.missionService.GetActivityDataList();
		activityButton.SetActive(activityDataList.Count > 0 && Page == MissionPage.Country && !angelEyeStatus);
		activityButtonHint.SetActive(activityButton.activeSelf && TeldatiaModuleManager.dataModule.missionService.CheckActivityMissionHint());
		angelEyeButton.gameObject.SetActive(dailyButton.activeSelf);
		if (dailyButton.activeSelf)
		{
			angelEyeHint.SetActive(TeldatiaModuleManager.dataModule.angelEyeService.CheckAngelEyeHint());
		}
		mainMissionListGroup.SetActive(dailyButton.activeSelf);
		
		topBar.SetActive(!angelEyeStatus);

		if (Page != MissionPage.Node) {
			missionListTip.SetActive(false);
		}
	}

	/// <summary>
	/// Any status other than inactive creates the banner asynchronously; when it arrives it
	/// replaces an earlier one, is parented under the main list group with panel depth 14, and is
	/// opened only if the group is visible and the status is activeAndOpen.
	/// </summary>
	public void OnShowBeginnerMissionBtn()
	{
        activityBannerStatus status = TeldatiaModuleManager.dataModule.beginnerMissionService.CheckButtenStatus();
		
        if (status != activityBannerStatus.inactive)
		{
            //新手任務
            StartCoroutine(TeldatiaModuleManager.guiModule.CreateGameObject("activityBanner", TeldatiaModuleManager.guiModule.UI_ROOT.transform, (banner) =>
            {
                if (CtrlBeginnerMissionGameObject != null)
                {
                    Destroy(CtrlBeginnerMissionGameObject);
                }
                CtrlBeginnerMissionGameObject = banner;
                UIPanel panel = banner.GetComponent<UIPanel>();
                panel.depth = 14;
                CtrlBeginnerMissionGameObject.transform.SetParent(mainMissionListGroup.transform);
                if (mainMissionListGroup.activeSelf && status == activityBannerStatus.activeAndOpen)
						{
                    //新手任務
                    BeginnerMissionHomeView beginnerMission = this.CtrlBeginnerMissionGameObject.GetComponent<BeginnerMissionHomeView>();
                    beginnerMission.setBeginnerMissionStatic();
                }
            }));
        }
        // Runs without waiting for the banner, so the star button shows for any status but
        // inactive.
        StartCoroutine(starGatherButton.SetButton((status == activityBannerStatus.inactive) ? false : true, false));
    }

	/// <summary>
	/// Refreshes the map UI after angel eye is toggled. The master tag and the map's angel eye
	/// state follow the angel eye button, which ShowMapUI shows only while angel eye is closed.
	/// </summary>
	public void OnSwitchAngelEye()
	{
		ShowMapUI();
		Inst.MissionMap.RefreshMapStatus();
		if (TeldatiaModuleManager.dataModule.missionService.IsMasterInCountry(lastCountryId))
		{
			masterTag.gameObject.SetActive(angelEyeButton.gameObject.activeSelf);
		} else
		{
			masterTag.gameObject.SetActive(false);
		}

		missionMap.OnActivateAngelEye(angelEyeButton.gameObject.activeSelf);
	}

	private void ShowMissionListMessage() {
		Action endFunc = delegate()
		{
			TeldatiaModuleManager.dataModule.missionService.CheckShowWindowsFunc();
			TeldatiaModuleManager.dataModule.battleService.mBattleResultPacketRes = null;
		};
		MissionUnlockManager.ShowMissionListMessage(currentNodeData, endFunc);
		ShowMissionListTip();
	}

	#region RunaTip
	/// <summary>
	/// A locked node gets the lock tip. Otherwise it scans master-type lists whose precondition is
	/// met, that were not tipped before, and that are fully played while the next list has not
	/// started. A next list in the same node is only recorded; one in another node shows the
	/// new-story tip and stops the scan, so each list is tipped at most once.
	/// </summary>
	private void ShowMissionListTip() {
		if (currentNodeData == null) {
			TeldatiaDebug.LogWarning("MissionCountryView.ShowRunaTip()：currentNodeData = null！");
			return;
		}

		if (ExtNodeData.IsLock(currentNodeData)) {
			missionListTip.SetActive(true);
			missionListTipWriter.StartWriter(TeldatiaModuleManager.dataModule.GetGameText("MISSION_LIST_TIP_NODE_LOCK"), 20, false);
			return;
		}

		foreach (var missionList in currentNodeData.missionListGroup) {
			if (!ExtMissionListData.IsType_Master(missionList)) {
				continue;
			}
			if (!ExtMissionListData.IsFinishPrecondition(missionList)) {
				continue;
			}
			if (MissionUnlockManager.HasRecord("IsMissionListTipOpen", missionList.id)) {
				continue;
			}
			
			Packet.MissionList runaMissionList = ExtMissionListData.MissionList(missionList);
			if (runaMissionList == null) {
				continue;
			}

			// Progress below the list's mission count means it is not finished: 3 missions with
			// progress 2 is skipped.
			if (runaMissionList.progress < missionList.missionGroup.Length) {
				continue;
			}

            if(missionList.nextStoryMissionList == null) {
                TeldatiaDebug.LogWarning("MissionCountryView.ShowMissionListTip：此主線MissionListData「" + missionList.id + "」的下一筆主線nextStoryMissionList = null！");
                continue;
            }

			Packet.MissionList runaNextMissionList = ExtMissionListData.MissionList(missionList.nextStoryMissionList);
			if (runaNextMissionList != null && runaNextMissionList.progress > 0) {
				continue;
			}

			if (missionList.nextStoryMissionList.belong == missionList.belong) {
				MissionUnlockManager.Record("IsMissionListTipOpen", missionList.id);
			}
			else {
				missionListTip.SetActive(true);
				missionListTipWriter.StartWriter(TeldatiaModuleManager.dataModule.GetGameText("MISSION_LIST_TIP_NEW_STORY"), 20, false);
				MissionUnlockManager.Record("IsMissionListTipOpen", missionList.id);
				break;
			}
		}
	}
	#endregion

	/// <summary>
	/// The static flag is set at once, while the instance flag is set by the delegate, so it lands
	/// on the Inst that exists when the mission system calls it back.
	/// </summary>
	public static void ChangeViewToAngelEye()
	{
		Action AngelEyeFunc = delegate ()
		{
			Inst.isChangeViewToAngelEye = true;
		};
		IsChangeViewToAngleEye = true;
		TeldatiaModuleManager.guiModule.ChangeViewToMissionSystem(AngelEyeFunc);
	}

	/// <summary>
	/// Like ChangeViewToAngelEye, but only records a callback on the current child id, so the
	/// switch happens the next time OnStart runs.
	/// </summary>
	public static void SetupBackToAngelEye()
	{
		Action AngelEyeFunc = delegate ()
		{
			Inst.isChangeViewToAngelEye = true;
		};
		ViewManager.ChangeCurrentChildIdParamEndFunc(MissionPage.Country.ToString(), null,AngelEyeFunc);
	}

	public void ChangeMainMissionListStatus()
	{
		StartCoroutine(ShowMissionListGroup(!mainListStatus));
	}
	
	/// <summary>
	/// Plays the open or close animation with uiMask active, and only after the wait (0.5 s
	/// opening, 0.45 s closing) sets mainListStatus, the arrow sprite and grid visibility. On
	/// opening, the anchor row is moved out unless the open comes with an angel eye switch.
	/// </summary>
	private IEnumerator ShowMissionListGroup(bool type,bool isAngelEye = false)
	{
		if (type)
		{
			uiMask.SetActive(true);
			mainMissionListAnimator.Play("AnimaList01");
			yield return new WaitForSeconds(0.5f);
			uiMask.SetActive(false);
			mainListStatus = true;
			mainMissionListArrow.spriteName = "ImgListArrow02";
			mainMissionListGrid.gameObject.SetActive(true);
			if (mainAnchorObject != null && !isAngelEye)
			{
				mainAnchorObject.MissionListMoveOut();
			}
		}
		else
		{
			uiMask.SetActive(true);
			mainMissionListAnimator.Play("AnimaList02");
			yield return new WaitForSeconds(0.45f);
			uiMask.SetActive(false);
			mainListStatus = false;
			mainMissionListArrow.spriteName = "ImgListArrow01";
			mainMissionListGrid.gameObject.SetActive(false);
		}

	}

	/// <summary>
	/// Whether the list was expanded before SetMainMissionListGroup(false), so the matching true
	/// call can restore it.
	/// </summary>
	private bool beforeCloseType;
	/// <summary>
	/// Hiding waits for the close animation if the list was expanded, then hides the group. Showing
	/// re-enables the group and reopens the list only if it was expanded before.
	/// </summary>
	public IEnumerator SetMainMissionListGroup(bool type)
	{
		if (!type)
		{
			beforeCloseType = mainListStatus;
			if (mainListStatus)
			{
				yield return StartCoroutine(ShowMissionListGroup(false));
			}
			else
			{
				mainListStatus = false;
			}
			mainMissionListGroup.SetActive(false);
		}
		else
		{
			mainMissionListGroup.SetActive(true);
			if (beforeCloseType)
			{
				StartCoroutine(ShowMissionListGroup(true));
			}
			// Set right away, so callers see the restored state while the open animation is still
			// running.
			mainListStatus = beforeCloseType;
		}
		yield return null;
	}

	/// <summary>
	/// Set by SetMainStoryList to the first row that is neither received nor locked; it stays null
	/// when every row is, and then opening the list moves nothing.
	/// </summary>
	private MainMissionObject mainAnchorObject;
	private List<MainMissionObject> mainMissionObjectList = new List<MainMissionObject>();

	/// <summary>
	/// The hint is shown only while the angel eye button is visible.
	/// </summary>
	public void ShowAngelEyeHint()
	{
		if (angelEyeButton.gameObject.activeSelf)
		{
			angelEyeHint.SetActive(true);
		}
	}

	/// <summary>
	/// When the angel eye map is showing after a refresh, service data and map data are rebuilt
	/// before the button switches back to angel eye view.
	/// </summary>
	public override void OnEndRefresh()
	{
		base.OnEndRefresh();
		if (AngelEyeMap.gameObject.activeSelf)
		{
			TeldatiaModuleManager.dataModule.angelEyeService.AngelEyeReorganizeData();
			AngelEyeMap.AngelEyeMapReorganizeData();
			angelEyeButton.ChangeViewToAngelEye();
		}
	}

	/// <summary>
	/// Returns whether the angel eye button is visible, which ShowMapUI makes true only on the
	/// country page while angel eye is closed.
	/// </summary>
	public bool AngelEyeStatus()
	{
		return angelEyeButton.gameObject.activeSelf;
	}
}

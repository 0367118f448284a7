/*
 * Builds the home scene's 3D side and wires it to the homepage UI view. Start registers this
 * object with HomepageManager, attaches tap handlers to building colliders, binds 2D UI tags to 3D
 * anchor objects and routes finger gestures here. It then requests data, which leads to three
 * things: random partner and friend models placed on the TestCharactor slots, a bonus monster
 * running along a path, and a ranking podium that cycles entries on a Quartz job. Update advances
 * that job. A horizontal drag turns and slides the camera rig inside a clamped range. OnDestroy
 * hands gesture routing and server callbacks back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Battle.Model;
using System;
using System.Linq;
using Packet;

public class HomeSceneRoot : MonoBehaviour
{
	[Tooltip("3D攝影機")]
	public Camera HomeCamera;

	[Tooltip("排行榜第一二三名")]
	public GameObject[] CharPosition;
	[Tooltip("旅行商人")]
	public GameObject BusinessMan;

	[Tooltip("任務按鈕")]
	public GameObject MissionCollider;
	[Tooltip("協力按鈕")]
	public GameObject CobattleCollider;
	[Tooltip("競技場按鈕")]
	public GameObject ArenaCollider;
	[Tooltip("騎士團聯盟按鈕")]
	public GameObject GuildCollider;
	[Tooltip("轉蛋按鈕")]
	public GameObject KachaCollider;
	[Tooltip("旅行商人按鈕")]
	public GameObject BusinessManCollider;
	[Tooltip("排行榜按鈕")]
	public GameObject ChartsCollider;
	[Tooltip("試煉之塔按鈕")]
	public GameObject TrialTowerCollider;
	[Tooltip("無限之戰按鈕")]
	public GameObject InfiniteBattleCollider;
	[Tooltip("商店按鈕")]
	public GameObject StoreCollider;
	[Tooltip("排行榜按鈕")]
	public GameObject PlatformCollider;

	[Tooltip("鏡頭鎖定目標")]
	public GameObject CameraLookTarget;
	[Tooltip("旋轉鏡頭用上層物件")]
	public GameObject RotateCameraTop;
	[Tooltip("旋轉鏡頭中心物件(最上層)")]
	public GameObject CameraRotateCenter;

	[Tooltip("測試用3D模型")]
	public GameObject[] TestCharactor;

	[Tooltip("移動碰撞用Collider物件")]
	public GameObject MoveTriggerPrefab;

	[Tooltip("獎勵怪位置")]
	public GameObject[] BonusMonsterPositions;
	[Tooltip("獎勵怪移動路徑1")]
	public GameObject[] BonusMonsterPath1;

	[Tooltip("任務標籤位置")]
	public GameObject MissionPanel;
	[Tooltip("協力標籤位置")]
	public GameObject CobattlePanel;
	[Tooltip("競技場標籤位置")]
	public GameObject ArenaPanel;
	[Tooltip("騎士團聯盟標籤")]
	public GameObject GuildPanel;
	[Tooltip("領地戰標籤")]
	public GameObject leagueBattlePanel;

	[Tooltip("轉蛋標籤位置")]
	public GameObject KachaPanel;
	[Tooltip("旅行商人標籤位置")]
	public GameObject BusinessManPanel;
	[Tooltip("排行榜標籤位置")]
	public GameObject ChartsPanel;
	[Tooltip("綜合商店按鈕")]
	public GameObject StorePanel;
	[Tooltip("試煉之塔標籤")]
	public GameObject TrialTowerPanel;
	[Tooltip("無限之戰標籤")]
	public GameObject InfiniteBattlePanel;
	[Tooltip("活動Banner標籤")]
	public GameObject BannerPanel;
	[Tooltip("活動Banner位置")]
	public GameObject BannerPosition;

	[Tooltip("預設移動位置")]
	public GameObject MoveDefaultPosition;

	[Tooltip("頒獎台123名名稱")]
	public GameObject[] PlatFormRankingPosition;
	[Tooltip("頒獎台名稱")]
	public GameObject PlatFormNamePosition; //會顯示項目名稱或活動名稱
	UILabel PlatFormNameLabel;

	private float cameraRotateLeft = -8f;
	private float cameraRotateRight = 8f;
	private float cameraMoveLeft = 13f;
	private float cameraMoveRight = -13f;

	private Quartz quartz = new Quartz();

	private float nowMoveCameraRange; //記錄現在移動的量，超過後不再移動。
	private float nowMoveX; //記錄現在畫面停留位置

	/// <summary>
	/// Degrees of rig rotation per pixel of horizontal finger movement; 200 px gives 0.75 degrees.
	/// </summary>
	private float MoveSpeedFix = 0.00375f;
	private IHomepageService homepageService;

	private GameObject[] BonusMonsterRandomPath;
	private GameObject bonusMonster;
	/// <summary>
	/// Holds -999 until the first MoveCameraCenter call stores the rig's starting local x, which
	/// every later slide is offset from.
	/// </summary>
	float cameraPosCenterX = -999;

	protected Quartz.Job ChangeRanking;
	int ShowMemberNumber = 4;// isChange == true 因為要辨別敵我，故上方三個及下方第一敵人，總數是4個
	/// <summary>
	/// Starts at -1 so that ChangeRankingIndex, which increments before indexing, lands on entry 0
	/// if it runs before SetupRankingPlatform picks a random start.
	/// </summary>
	int RankingIndex = -1;// 排行榜隊伍第幾隻。
	private HomepageBanner bannerManagerCache;

	private void Start()
	{
		HomepageManager.manager.homepageScene = this;
		homepageService = TeldatiaModuleManager.dataModule.homepageService;

		var objs = HomepageManager.manager.homepageView.RewardBonusPositions;
		// Start needs at least three TestCharactor entries, and the view's RewardBonusPositions
		// must have room for three.
		objs[0] = TestCharactor[0];
		objs[1] = TestCharactor[1];
		objs[2] = TestCharactor[2];

		transform.parent = HomepageManager.manager.homepageView.ScenePosition.transform;
		// A delta of 0.01 adds only 0.0000375 degrees, so this call mostly records
		// cameraPosCenterX and snaps the rig's x to match its current angle.
		MoveCameraCenter(0.01f);

		var view = HomepageManager.manager.homepageView;

		// Each building gets a tap handler only if its system is open. The platform collider below
		// has no system check and no title sprite.
		CreateBuildingColliderEvent(MissionCollider, view.OnNormalMissionClick, SystemIdEnum.MISSION, view.MissionPanel);
		CreateBuildingColliderEvent(ArenaCollider, view.OnArenaClick, SystemIdEnum.PVP, view.PvpPanel);
		CreateBuildingColliderEvent(GuildCollider, view.OnGuildClick, SystemIdEnum.LEAGUE, view.GuildPanel);
		CreateBuildingColliderEvent(KachaCollider, view.OnKachaClick, SystemIdEnum.KACHA, view.KachaPanel);
		CreateBuildingColliderEvent(ChartsCollider, view.OnChartsSystemClick, SystemIdEnum.CHARTS_ACTIVITY, view.ChartsPanel);
		CreateBuildingColliderEvent(TrialTowerCollider, view.OnTrialTowerClick, SystemIdEnum.TRIAL_TOWER, view.TrialTowerPanel);
		CreateBuildingColliderEvent(BusinessManCollider, view.OnTravelClick, SystemIdEnum.BUSINESSMAN, view.BusinessManPanel);
		CreateBuildingColliderEvent(InfiniteBattleCollider, view.OnInfiniteBattleClick, SystemIdEnum.INFINITE_BATTLE, view.InfiniteBattlePanel);
		CreateBuildingColliderEvent(StoreCollider, view.OnStoreClick, SystemIdEnum.STORE, view.StorePanel);
		CreateBuildingColliderEvent(PlatformCollider, view.OnPlatformClick);

		view.BusinessMan.ModelPosition = BusinessMan;
		view.BusinessMan.CheckOpen();
		view.leagueBattleEntrance.CheckOpen();
		view.SetupBannerPosition(BannerPosition);
		PlatFormNameLabel = view.SetupPlatformRankingPosition(PlatFormNamePosition);

		SetupFingerModule();

		//這是動態長出center時候，會同步創造 UI 標籤的部分
		Action<GameObject,GameObject> UITagIcon = (twoDPanel, threeDPanel) =>
		{
			// Panels missing on either side are skipped, so a scene without some anchors still
			// starts.
			if(threeDPanel == null || twoDPanel == null) return;
			TwoDLockThreeDPos twoDLockThreeD = twoDPanel.GetComponent<TwoDLockThreeDPos>();
			if(twoDLockThreeD != null)
			{
				twoDLockThreeD.twoCamera = ViewManager.Inst.UI_Camera.GetComponent<Camera>();
				twoDLockThreeD.threeCamera = HomeCamera;	//主控端管理
				twoDLockThreeD.threeTarget = threeDPanel.gameObject;	//傳送座標
			}
		};

		//配對 center 的位置，注定要對應到的 UI Icon。
		UITagIcon(view.MissionPanel, MissionPanel);
		UITagIcon(view.CobattlePanel, CobattlePanel);
		UITagIcon(view.PvpPanel, ArenaPanel);
		UITagIcon(view.BusinessManPanel,BusinessManPanel);
		UITagIcon(view.ChartsPanel,ChartsPanel);
		UITagIcon(view.KachaPanel,KachaPanel);
		UITagIcon(view.StorePanel,StorePanel);
		UITagIcon(view.TrialTowerPanel,TrialTowerPanel);
		UITagIcon(view.InfiniteBattlePanel,InfiniteBattlePanel);
		UITagIcon(view.GuildPanel,GuildPanel);
		UITagIcon(view.leagueBattlePanel,leagueBattlePanel);
		UITagIcon(view.BannerPanel,BannerPanel);

		// view.PlatformGameObject must have at least as many entries as PlatFormRankingPosition.
		for (int i = 0; i < PlatFormRankingPosition.Length; ++i)
		{
			UITagIcon(view.PlatformGameObject[i], PlatFormRankingPosition[i]);
		}

		view.CobattlePanel.gameObject.SetActive(false);

		// The job is created here but only started in SetupRankingPlatform, once the ranking
		// response and its models have loaded. Until then Update ticks it without effect.
		ChangeRanking = quartz.Create(10.0f, ChangeRankingIndex);

		StartCoroutine(this.CreatePartnerModel());

		// Both requests reply through callbacks. OnDestroy releases them through the service.
		homepageService.SendGetTreasureMonsterConditionPacket(resPacket =>
		{
			CreateBonusMonster();
		});

		homepageService.SendGetRankingListPacket(() =>
		{
			StartCoroutine(SetupRankingPlatform());
			TeldatiaDebug.Log("設定頒獎台");
		});
	}

	private void Update()
	{
		// Drives the ranking rotation job; it advances only while this component updates.
		quartz.Update(Time.deltaTime);
	}

	private void OnDestroy()
	{
		ReleaseFingerModule();
		if (homepageService != null)
		{
			homepageService.ReleaseGetMonsterTreasurePacketCallback();
			homepageService.ReleaseGetRankingListCallback();
		}
		homepageService = null;

		// Replaces the lightmap array with a single entry holding a new 2x2 texture, so
		// LightmapSettings stops referencing the scene's lightmap textures.
		if (LightmapSettings.lightmaps.Length > 0)
		{
			Texture2D texture = new Texture2D(2, 2);
			LightmapData[] lightmapDatas = new LightmapData[1];
			lightmapDatas[0] = new LightmapData();
			lightmapDatas[0].lightmapFar = texture;
			LightmapSettings.lightmaps = lightmapDatas;
		}

		this.CancelInvoke();
		this.StopAllCoroutines();
	}

	//-----

	public void SetupFingerModule()
	{
		var fmod = TeldatiaModuleManager.fingerGesturesModule;
		if (fmod != null)
		{
			fmod.Set3DCamera(HomeCamera);
			// Gesture messages go to this object, which is where OnFingerMove and OnFingerUp live.
			// ReleaseFingerModule points them back at the module's own object.
			fmod.fingerMotionDetector.MessageTarget = this.gameObject;
			fmod.pinchRecognizer.EventMessageTarget = this.gameObject;
		}
	}

	public void ReleaseFingerModule()
	{
		var fmod = TeldatiaModuleManager.fingerGesturesModule;
		if (fmod != null)
		{
			fmod.Set3DCamera(null);
			fmod.fingerMotionDetector.MessageTarget = fmod.gameObject;
			fmod.pinchRecognizer.EventMessageTarget = fmod.gameObject;
		}
	}

	//------------

	void OnPartnerClick(GameObject clickPartner)
	{
		// clickPartner is the move-trigger child added in OnCreatePartnerModelFinished. Its parent
		// is the partner model, which carries HomePageFriend only when the slot held a Friend.
		var friend = clickPartner.transform.parent.GetComponent<HomePageFriend>();
		if (friend == null)
		{
			StartCoroutine(ShowClickAction(clickPartner));
		}
		else 
		{
			FriendInfoWindow.OpenByResources(friend.friendPacket.id);
		}
	}

	IEnumerator ShowClickAction(GameObject clickPartner)
	{
		var animEvent = clickPartner.transform.parent.GetComponent<IShowAnimationEvent>();
		if (animEvent != null)
		{
			// Sound events play only during the 0.5 second attack, then are muted again. If there
			// is no actor, the events stay unmuted.
			animEvent.IsMute = false;
		}
		var actor = clickPartner.transform.parent.GetComponent<UIPartnerModelActor>();
		if(actor == null)
		{
			yield break;
		}

		actor.isAction = true;
		actor.SetStopMove(false,0.5f);
		actor.PlayAttack1Action();

		yield return new WaitForSeconds(0.5f);
		if (animEvent != null)
		{
			animEvent.IsMute = true;
		}
		actor.isAction = false;
	}

	/// <summary>
	/// 根據系統關開狀態，在足夠的條件下創建建築碰撞
	/// </summary>
	/// <param name="colliderObj"></param>
	/// <param name="clickEvent"></param>
	/// <param name="systemID"></param>
	private void CreateBuildingColliderEvent(GameObject colliderObj, Action<GameObject> clickEvent, SystemIdEnum systemID, GameObject titlePanel = null)
    {
		var closeState = TeldatiaModuleManager.dataModule.systemIdService.GetSystemOpenState(systemID);
		// ServerClose and NotReady leave the collider with no tap handler. Any other state gets
		// one.
		switch (closeState)
		{
			case SystemIdService.SystemOpenState.ServerClose:
			case SystemIdService.SystemOpenState.NotReady:
				return;
			default:
				CreateBuildingColliderEvent(colliderObj, clickEvent, titlePanel);
				return;
		}
	}

	/// <summary>
	/// 建築點擊事件設置
	/// </summary>
	/// <param name="colliderObj"></param>
	/// <param name="clickEvent"></param>
    private void CreateBuildingColliderEvent(GameObject colliderObj, Action<GameObject> clickEvent, GameObject titlePanel = null)
    {
        if (colliderObj == null)
        {
			return;
        }
		var tapEvent = colliderObj.AddComponent<HomepageBuildingTapEvent>();
		tapEvent.onClick = clickEvent;
		if (titlePanel != null)
		{
			// The search includes inactive children, so a BtnTitle sprite that is hidden at this
			// point is still found and used as the pressed-state sprite.
			var sprites = titlePanel.GetComponentsInChildren<UISprite>(true);
			var spr = sprites.FirstOrDefault(x => x.name == "BtnTitle");
			if (spr != null)
			{
				tapEvent.SetupFingerDownSprite(spr);
			}
		}
	}

	void CreatePartnerColliderTapEvent(GameObject colliderObj, Action<GameObject> clickEvent)
	{
		if (colliderObj == null)
		{
			return;
		}
		var tapEvent = colliderObj.AddComponent<FingerTapEvent>();
		tapEvent.onClick = clickEvent;
		var rigidbody = colliderObj.GetComponent<Rigidbody>();
		// A sleeping rigidbody is woken once so the new tap component starts with an awake body.
		if (rigidbody != null && rigidbody.IsSleeping())
		{
			rigidbody.WakeUp();
		}
	}

	//---------------

	void OnFingerMove(FingerMotionEvent move)
	{
		if (!HomepageManager.manager.SetCanClicked)
		{
			return;
		}
		// A selected NGUI object takes precedence, so the scene doesn't scroll while a UI control
		// is being used.
		if (UICamera.selectedObject != null)
		{
			return;
		}

		if (move.Phase == FingerMotionPhase.Updated)
		{
			// While the banner is being dragged, horizontal movement scrolls the banner instead of
			// the camera.
			if (BannerManager != null && BannerManager.IsDrag)
			{
				BannerManager.OnBannerDrag(move.Finger.DeltaPosition.x);
			}
			else
			{
				MoveCameraCenter(move.Finger.DeltaPosition.x);
			}
		}
	}

	void MoveCameraCenter(float fingerDeltaPosX)
	{
		if (CameraRotateCenter == null)
			return;

		if (cameraPosCenterX == -999)
		{
			cameraPosCenterX = CameraRotateCenter.transform.localPosition.x;
		}

		float nowYDir = CameraRotateCenter.transform.localEulerAngles.y;
		//nowYDir 會是正正負負，要轉換成1~-1才對
		if (nowYDir > 180.0f)
			nowYDir = nowYDir - 360.0f;

		if (nowYDir < -180.0f)
			nowYDir = nowYDir + 360.0f;

		float nextYDir = nowYDir + (fingerDeltaPosX * MoveSpeedFix);
		float min = -2;
		float max = 2;

		// Rotation is limited to plus or minus 2 degrees. The angle is read in local space but
		// written in world space.
		float setValue = Mathf.Clamp(nextYDir, min, max);
		CameraRotateCenter.transform.eulerAngles = new Vector3(0.0f, setValue, 0.0f);

		float progress = (setValue - min) / (max - min);

		//啟始位置
		Vector3 center = CameraRotateCenter.transform.localPosition;
		// The clamped angle also sets the slide. Starting at 0 degrees with a 200 px drag gives
		// 0.75 degrees, progress (0.75+2)/4 = 0.6875, and x = -65 + 130*0.6875 = 24.375 added to
		// cameraPosCenterX.
		float x = Mathf.Lerp(-65, 65, progress) + cameraPosCenterX;
		CameraRotateCenter.transform.localPosition = new Vector3(x, center.y, center.z);
	}

	void OnFingerUp(FingerUpEvent e)
	{
	}

	/// <summary>
	/// 設置鏡頭目標位置
	/// </summary>
	/// <param name="rotateY"></param>
	/// <param name="moveX"></param>
	private void SetupCameraPosition(float rotateY, float moveX)
	{
		if (CameraLookTarget != null)
		{
			HomeCamera.transform.LookAt(CameraLookTarget.transform);
		}
	}

	IEnumerator CreatePartnerModel()
	{
		var dataModule = TeldatiaModuleManager.dataModule;
		var partnerObjects = new List<object>();

		// Picks up to four distinct random friends from the stored previous friend list, removing
		// each pick so none repeats.
		var friends = TeldatiaModuleManager.playerPrefsModule.GetObject<List<Friend>>("PrevFriendList");
		if (friends != null)
		{
			for (int i = 1; i <= ShowMemberNumber; ++i)
			{
				if (friends.Count <= 0) break;
				var index = UnityEngine.Random.Range(0, friends.Count);
				partnerObjects.Add(friends[index]);
				friends.RemoveAt(index);
			}
		}

		// Fills any remaining places with distinct random own partners. The loop allows five
		// passes, but the count check stops at four. For example, two stored friends plus two
		// partners gives four.
		if (partnerObjects.Count < ShowMemberNumber)
		{
			var myPartners = new List<Partner>(dataModule.partnerService.partners.ToList());
			for (int i = 0; i <= ShowMemberNumber; ++i)
			{
				if (myPartners.Count == 0) break;
				if (partnerObjects.Count >= ShowMemberNumber) break;
				var index = UnityEngine.Random.Range(0, myPartners.Count);
				partnerObjects.Add(myPartners[index]);
				myPartners.RemoveAt(index);
			}
		}

		List<string> models = new List<string>();
		foreach(var _object in partnerObjects)
		{
			long id = 0;
			// Friends map to their partnerId and partners to their id. Any other type gives id 0.
			if(_object is Partner)
			{
				id = (_object as Partner).id ;
			}
			else if (_object is Friend)
			{
				id = (_object as Friend).partnerId;
			}

			var data = dataModule.partnerService.GetPartnerDataByID(id);
			if (data == null) continue;
			// Model names are deduplicated so that each asset is loaded once before any model is
			// placed.
			if (models.Contains(data.model)) continue;
			models.Add(data.model);
		}

		yield return StartCoroutine(TeldatiaModuleManager.assetModule.LoadAssets(models.ToArray()));

		List<GameObject> positions = this.TestCharactor.ToList();

		for (int i = 0; i < partnerObjects.Count(); ++i)
		{
			// Each object takes a random free slot, and a slot is removed once used. With three
			// slots, a fourth object is dropped.
			if (i >= TestCharactor.Length) break;
			var random = UnityEngine.Random.Range(0, positions.Count);
			var createScript = positions[random].GetComponent<CreatePartnerModel>();
			if (createScript == null)
			{
				createScript = positions[random].AddComponent<CreatePartnerModel>();
			}
			// The finish callback is set on the slot before SetData stores the partner or friend
			// on it.
			createScript.onCreateFinished = OnCreatePartnerModelFinished;

			var saveData = positions[random].GetComponent<UISaveData>();
			if (saveData == null)
			{
				saveData = positions[random].AddComponent<UISaveData>();
			}
			positions.RemoveAt(random);
			saveData.SetData(partnerObjects[i]);
		}
	}

	void OnCreatePartnerModelFinished(GameObject partnerModel)
	{
		if (partnerModel == null)
		{
			return;
		}
		partnerModel.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
		var actor = partnerModel.GetComponentInChildren<UIPartnerModelActor>();
		// Tags the model as an AutoMoveTarget and assumes it has a UIPartnerModelActor child.
		partnerModel.tag = "AutoMoveTarget";
		actor.PlayIdleAction();

        if (MoveTriggerPrefab != null)
		{
			var moveTrigger = NGUITools.AddChild(partnerModel, MoveTriggerPrefab);
			CreatePartnerColliderTapEvent(moveTrigger, OnPartnerClick);
			// The trigger is disabled for one second after spawning, then enabled.
			StartCoroutine(WaitForColliderReset(moveTrigger));
		}

		// Reads the data back from the slot that created this model, so the model must be a direct
		// child of that slot.
		var data = partnerModel.transform.parent.GetComponent<CreatePartnerModel>().GetData<object>();
		if (data is Friend)
		{
			var script = partnerModel.AddComponent<HomePageFriend>();
			script.SetFriend((Friend)data);
		}
	}

    private IEnumerator WaitForColliderReset(GameObject triggerObject)
    {
        triggerObject.SetActive(false);
        yield return new WaitForSeconds(1.0f);
        triggerObject.SetActive(true);
    }

	//-----

	private void CreateBonusMonster()
	{
		if (homepageService.ShouldShowReward())
		{
			// Only BonusMonsterPath1 is used. The monster spawns at its first point.
			BonusMonsterRandomPath = BonusMonsterPath1;
			StartCoroutine(TeldatiaModuleManager.guiModule.CreateGameObject("BonusMonster_005", BonusMonsterRandomPath[0].transform, OnCreateBonusMonsterFinished));
		}
	}

	private void OnCreateBonusMonsterFinished(GameObject _bonusMonster)
	{
		bonusMonster = _bonusMonster;
		_bonusMonster.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
		var partnerModelActor = _bonusMonster.GetComponentInChildren<UIPartnerModelActor>();
		if (partnerModelActor == null)
		{
			partnerModelActor = _bonusMonster.AddComponent<UIPartnerModelActor>();
		}
		// Runs along the path with the Run animation and is hidden when it reaches the end.
		partnerModelActor.SetMovePaths(BonusMonsterRandomPath, AnimStateName.Run.ToString(), OnBonusMonsterMoveFinished);
		CreatePartnerColliderTapEvent(bonusMonster, OnBonusMonsterClick);
		// Loads the effect as a child of the monster, with no completion callback.
		StartCoroutine(TeldatiaModuleManager.guiModule.CreateGameObject("bonusEffect", bonusMonster.transform, null));
	}

	private void OnBonusMonsterMoveFinished()
	{
		if (bonusMonster == null)
			return;

		bonusMonster.SetActive(false);
	}

	private void OnBonusMonsterClick(GameObject clickObj)
	{
		HomepageManager.manager.homepageView.OnBonusClick(clickObj);
	}

	private void UpdateSystemCloseState()
	{
		// The two lists are parallel: entry i of each must name the same system, so they must keep
		// the same order and length.
		var systemIdList = new List<SystemIdEnum>
		{
			SystemIdEnum.BUSINESSMAN,
			SystemIdEnum.MISSION,
			SystemIdEnum.PVP,
			SystemIdEnum.KACHA,
		};

		var systemIdGroupList = new List<GameObject>
		{
			BusinessManCollider,
			MissionCollider,
			ArenaCollider,
			KachaCollider,
		};

		Action<SystemIdEnum, GameObject> setColliderState = (systemIdEnum, systemCollider) =>
		{
			var collider = systemCollider.GetComponent<Collider>();
			var systemState = TeldatiaModuleManager.dataModule.systemIdService.GetSystemOpenState(systemIdEnum);
			if (collider != null)
			{
				// The collider is enabled only for Ready. Any other state disables clicks on that
				// building.
				collider.enabled = (systemState == SystemIdService.SystemOpenState.Ready);
			}
		};

		for (int i = 0; i < systemIdList.Count; ++i)
		{
			setColliderState(systemIdList[i], systemIdGroupList[i]);
		}
	}

	private HomepageBanner BannerManager
	{
		get
		{
			if (BannerPosition == null) return null;
			// The lookup is cached only once it finds a HomepageBanner. A miss returns null and
			// searches again on the next access.
			if (bannerManagerCache != null) return bannerManagerCache;

			bannerManagerCache = BannerPosition.GetComponentInChildren<HomepageBanner>();
			return bannerManagerCache;
		}
	}

	GetRankingListPacketRes tempRankingListPacketRes;
	IEnumerator SetupRankingPlatform()
	{
		// Uses the response cached by homepageService from the ranking request sent in Start.
		tempRankingListPacketRes = TeldatiaModuleManager.dataModule.homepageService.GetRankingListPacketRes;
		if (tempRankingListPacketRes == null)
			yield break;

		List<long> leaderIds = new List<long>();
		foreach (var item in tempRankingListPacketRes.rankingData)
		{
			leaderIds.AddRange(item.leaderId);
		}

		List<string> models = new List<string>();
		var dataModule = TeldatiaModuleManager.dataModule;
		foreach (var id in leaderIds)
		{
			var data = dataModule.partnerService.GetPartnerDataByID(id);
			if (data == null) continue;
			if (models.Contains(data.model)) continue;
			models.Add(data.model);
		}

		yield return StartCoroutine(TeldatiaModuleManager.assetModule.LoadAssets(models.ToArray()));
		// Range(0, Count) minus one gives -1 to Count-2, so the first increment picks a random
		// entry. With 5 entries the start is -1..3 and the first shown entry is 0..4. With 0
		// entries the start is -1, and ChangeRankingIndex returns early.
		RankingIndex = UnityEngine.Random.Range(0, tempRankingListPacketRes.rankingData.Count) - 1;
		// The first entry shows at once, then a new one every period, for as long as the scene lives.
		ChangeRanking.Start(0f, 0);
	}

	void ChangeRankingIndex()
	{
		var res = tempRankingListPacketRes;

		if (res == null) return;
		if (res.rankingData == null) return;
		if (res.rankingData.Count <= 0) return;

		RankingIndex++;
		// Wraps past the end: with 3 entries, index 2 becomes 3 % 3 = 0.
		RankingIndex %= res.rankingData.Count;
		ChangeRankingPlatform(res.rankingData[RankingIndex]);
	}

	void ChangeRankingPlatform(RankingData rankingData)
	{
		var view = HomepageManager.manager.homepageView;

		if(PlatFormNameLabel != null)
		{
			// Cleared first so that a missing system entry or activity detail leaves the title
			// blank instead of showing the previous entry's title.
			PlatFormNameLabel.text = string.Empty;
			var sysIdData = TeldatiaModuleManager.dataModule.systemIdService.GetSystemIdDataByKey(rankingData.systemId);
			if (sysIdData != null)
			{
				// Charts activities show the title of their activity type. Other systems show
				// their system name.
				if (sysIdData.enumName == SystemIdEnum.CHARTS_ACTIVITY.ToString())
				{
					var detail = TeldatiaModuleManager.dataModule.chartsService.GetChartsActivityDetailByType(rankingData.type);
					if (detail != null)
					{
						PlatFormNameLabel.text = detail.title;
					}
				}
				else
				{
					PlatFormNameLabel.text = sysIdData.systemName;
				}
			}
		}

		for (int i = 0; i < view.PlatformLabel.Length; ++i)
		{
			// Labels beyond the number of names are blanked. Longer names are cut to four
			// characters plus "...", so "Knights" becomes "Knig...".
			if (rankingData.playerName.Count <= i)
			{
				view.PlatformLabel[i].text = string.Empty;
			}
			else
			{
				string name = rankingData.playerName[i];
				if (name.Length > 4)
				{ 
					name = name.Substring(0, 4) + "...";
				}
				view.PlatformLabel[i].text = name;
			}
		}

		for (int i = 0; i < CharPosition.Length; ++i)
		{
			var create = CharPosition[i].GetComponent<CreatePartnerModelAllById>();
			if (create == null)
			{
				create = CharPosition[i].AddComponent<CreatePartnerModelAllById>();
			}

			// Podium spots beyond the number of leaders are cleared. leaderTreasure and
			// leaderHolyTreasure are read at the same index, so they must be at least as long as
			// leaderId.
			if (rankingData.leaderId.Count <= i)
			{
				create.ClearData();
			}
			else
			{
				var save = CharPosition[i].GetComponent<UISaveData>();
				if (save == null)
				{
					save = CharPosition[i].AddComponent<UISaveData>();
				}
				var data = new CreatePartnerModelAllById.SingleCreateByPartnerId()
				{
					partnerId = rankingData.leaderId[i],
					treasuresId = rankingData.leaderTreasure[i],
					holyTreasuresId = rankingData.leaderHolyTreasure[i],
				};
				save.SetData(data);
			}
		}
	}
}

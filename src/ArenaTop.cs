/*
 * Drives the arena entrance screen. It fetches arena info, fills the rank, streak, class and
 * countdown labels, binds the attack team to the 3D scene's partner slots, and routes taps and
 * buttons to the System child pages, the store and the defence team setup. ShowArenaTop starts the
 * info request and the ArenaMap scene load; that scene's ArenaTopSceneRoot then calls
 * UpdateTeamMember, SetupFinger, CreateFightEvent and SetupDoorLight and runs WaitForSceneReady.
 * WaitCreate counts outstanding work, one for the info request and one per partner model, and the
 * loading animation stays open until it reaches zero or a minute passes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ArenaTop : MonoBehaviour {
	[Tooltip("目前排名")]
	public UILabel RankNow;
	[Tooltip("連勝次數")]
	public UILabel WinCount;
	[Tooltip("積分/升級")]
	public UILabel ArenaPoint;
	[Tooltip("出戰角色列表，通常為三個")]
	public GameObject[] PartnerPosition;
	[Tooltip("出戰角色資訊")]
	public GameObject[] PartnerInfos;
	[Tooltip("角色資訊上方")]
	public TwoDLockThreeDPos[] PartnerInfosTop;
	[Tooltip("角色資訊下方")]
	public TwoDLockThreeDPos[] PartnerInfosDown;
	[Tooltip("暫時使用的背景")]
	public GameObject Background;
	[Tooltip("3D物件使用的攝影機")]
	public Camera FingerCamera;
	[Tooltip("進場用Collider")]
	public GameObject EnterCollider;
	[Tooltip("倒數天")]
	public UILabel CountDownDay;
	[Tooltip("倒數小時")]
	public UILabel CountDownHour;
	[Tooltip("倒數單位")]
	public UILabel CountDownTime;
	[Tooltip("位階暱稱")]
	public UILabel ClassType;
	[Tooltip("位階徽章")]
	public UISprite ClassSprite;
	[Tooltip("位階暱稱圖示")]
	public UISprite ClassTypeSprite;
	[Tooltip("連勝標籤")]
	public GameObject CountWinTop;
	[Tooltip("入口特效")]
	public GameObject EnterEffect;

	Packet.ArenaInfoInitPacketRes arenaInfo;
	[HideInInspector]
	public GameObject BackgroundScene = null;
	public GameObject Arena3DScenePosition;
	DataModule dataModuleCache;

	public int WaitCreate { get; set; }
	/// <summary>
	/// Resolved lazily from TeldatiaModuleManager and cached; OnDestroy drops the cache.
	/// </summary>
	DataModule dataModule {
		get {
			if (dataModuleCache == null) {
				dataModuleCache = TeldatiaModuleManager.dataModule;
			} 
			return dataModuleCache;
		}
	}
	System.DateTime startCreateTime;
	/// <summary>
	/// Sets WaitCreate to 1 for the info request before any reply can arrive. A null reply sends
	/// the player home and releases that count. A reply that is not an ArenaInfoInitPacketRes
	/// becomes a null arenaInfo, which UpdateData handles the same way. The scene load starts
	/// without waiting for the reply.
	/// </summary>
	public void ShowArenaTop() {
		IArenaService arenaService = dataModule.arenaService;
		LoadingAnimation.Open(LoadingAnimationType.FullScreen);
		WaitCreate = 0;
		WaitCreate++;
		arenaService.GetArenaInfo((resPacket) => {
			if (resPacket != null) {
				arenaInfo = resPacket as Packet.ArenaInfoInitPacketRes;
				UpdateData();
			} else {
				TeldatiaModuleManager.guiModule.ChangeViewToHomepage();
				WaitCreate--;
			}
		});
		StartCoroutine(LoadScene());
	}

	void UpdateData() {
		if (arenaInfo == null) {
			TeldatiaModuleManager.guiModule.ChangeViewToHomepage();
			WaitCreate--;
			return;
		}
		SetupText(RankNow, arenaInfo.nowRanking.ToString());
		// A streak of 0 or 1 hides the streak tag, so WinCount is only written for 2 or more.
		if (arenaInfo.continueWinTime <= 1) {
			if (CountWinTop != null) {
				CountWinTop.SetActive(false);
			}
		} 
		else {
			if (CountWinTop != null) {
				CountWinTop.SetActive(true);
			}
			SetupText(WinCount, arenaInfo.continueWinTime.ToString());
		}
		ArenaClassScoreData nowClassData = dataModule.arenaService.GetNowClassData();
		// Looks up the class that starts just above the current class's top score, to tell whether
		// a higher class exists.
		ArenaClassScoreData bigClassData = dataModule.arenaService.GetClassData(nowClassData.scoreMax + 1);
		SetupText(ClassType, 
			dataModule.arenaService.GetBadgeNickname(arenaInfo.nowRanking, nowClassData));
		GUIModule.SetSprite(ClassTypeSprite,
		                    dataModule.arenaService.GetBadgeNickNameSprite(arenaInfo.nowRanking, nowClassData));
		// Example: with scoreMax 500 and nowRankPoint 350, both 350 and 500 go through the
		// TITLE_ACTION_DIVIDE text. When scoreMax is -1, or the lookup for 501 returns the same
		// class object, only 350 is shown.
		if (nowClassData.scoreMax == -1 || nowClassData == bigClassData) {
			SetupText(ArenaPoint, arenaInfo.nowRankPoint.ToString());
		} else {
			SetupText(ArenaPoint, dataModule.GetGameText("TITLE_ACTION_DIVIDE", arenaInfo.nowRankPoint, nowClassData.scoreMax));
		}
		GUIModule.SetSprite(ClassSprite, TeldatiaModuleManager.dataModule.arenaService.GetBadgeSpriteName(arenaInfo.nowRanking, nowClassData));
		// Starts the self-scheduling countdown; the info request's WaitCreate count is released
		// only after every label is set.
		UpdateFinishedTime();
		WaitCreate--;
	}

	/// <summary>
	/// Must start after the scene root exists, since SetupNameAndStarPosition reads
	/// ArenaTopSceneRoot.Inst. It polls once per frame, and after more than one minute it stops
	/// waiting for the missing WaitCreate decrements and closes the loading animation anyway.
	/// </summary>
	public IEnumerator WaitForSceneReady() {
		ITimeModule timeModule = TeldatiaModuleManager.timeModule;
		startCreateTime = timeModule.Now;
		while (WaitCreate > 0) {
			yield return new WaitForEndOfFrame();
			if ((timeModule.Now - startCreateTime).TotalMinutes > 1) {
				break;
			}
		}
		SetupNameAndStarPosition();
		LoadingAnimation.Close();
	}

	/// <summary>
	/// Ties each partner info's top and bottom labels, by index, to the scene root's up and down
	/// anchors as seen through its scene camera. Label arrays shorter than PartnerInfos, and null
	/// entries, are skipped.
	/// </summary>
	void SetupNameAndStarPosition() {
		for (int i = 0; i < PartnerInfos.Length; i++) {
			if (PartnerInfosTop.Length > i && PartnerInfosTop[i] != null) {
				PartnerInfosTop[i].twoCamera = UICamera.mainCamera;
				PartnerInfosTop[i].threeCamera = ArenaTopSceneRoot.Inst.SceneCamera;
				PartnerInfosTop[i].threeTarget = ArenaTopSceneRoot.Inst.PartnerUpPosition[i];
			}
			if (PartnerInfosDown.Length > i && PartnerInfosDown[i] != null) {
				PartnerInfosDown[i].twoCamera = UICamera.mainCamera;
				PartnerInfosDown[i].threeCamera = ArenaTopSceneRoot.Inst.SceneCamera;
				PartnerInfosDown[i].threeTarget = ArenaTopSceneRoot.Inst.PartnerDownPosition[i];
			}
		}
	}

	/// <summary>
	/// Team ids are applied only when there are at least as many positions as ids; otherwise no
	/// slot is touched. Slot i gets teams[i] and PartnerInfos[i].
	/// </summary>
	public void UpdateTeamMember(GameObject[] positions) {
		PartnerPosition = positions;
		System.Action<GameObject, long, GameObject> UpdateP = delegate(GameObject position, long partnerId, GameObject info) {
			// A null position is skipped before counting, so it never holds up WaitForSceneReady.
			if (position == null) {
				return;
			}
			UISaveData savePosition = position.GetComponent<UISaveData>();
			UISaveData saveInfo = info.GetComponent<UISaveData>();
			// An id of -1 marks an empty slot. Both saved data are cleared and no model is
			// awaited.
			if (partnerId == -1) {
				savePosition.SetData(null);
				saveInfo.SetData(null);
				return;
			}
			// Each filled slot adds one to WaitCreate. OnCreatePartnerFinished takes it back,
			// because the scene root registers it as the model creator's callback.
			WaitCreate++;
			Packet.Partner playerPartner = dataModule.partnerService.GetMyPartnerByID(partnerId);
			CreatePartnerModelAll.SingleCreatPartner partnerModelData = new CreatePartnerModelAll.SingleCreatPartner {
				partner = playerPartner
			};
			savePosition.SetData(partnerModelData);
			saveInfo.SetData(playerPartner);
		};
		long[] teams = dataModule.arenaService.GetAttackTeamIds();
		if (PartnerPosition.Length >= teams.Length) {
			for (int i = 0; i < teams.Length; i++) {
				UpdateP(PartnerPosition[i], teams[i], PartnerInfos[i]);
			}
		}
	}

	/// <summary>
	/// A tap on the scene's entrance collider calls OnFight.
	/// </summary>
	public void CreateFightEvent(GameObject enterCollider) {
		CreateColliderEvent(enterCollider, OnFight);
	}

	void ClearData() {
		SetupText(RankNow, string.Empty);
		SetupText(WinCount, string.Empty);
		// The points label is reset to a lone slash instead of being emptied.
		SetupText(ArenaPoint, "/");
		for (int i = 0; i < PartnerPosition.Length; i++) {
			UISaveData savePosition = PartnerPosition[i].GetComponent<UISaveData>();
			savePosition.SetData(null);
		}
	}

	void SetupText(UILabel iLabel, string iText) {
		if (iLabel != null) {
			iLabel.text = iText;
		}
	}

	/// <summary>
	/// Releases one WaitCreate count even when creation yields no model, so a failed slot does not
	/// stall the wait. A created model has its local rotation reset.
	/// </summary>
	public void OnCreatePartnerFinished(GameObject partnerModel) {
		WaitCreate--;
		if (partnerModel == null) {
			return;
		}
		partnerModel.transform.localRotation = Quaternion.Euler(new Vector3(0,0,0));
	}

	/// <summary>
	/// Stops the pending countdown refresh, hands gesture messages back to the gesture module and
	/// unloads the 3D scene.
	/// </summary>
	public void OnDisable() {
		CancelInvoke("UpdateFinishedTime");
		ReleaseFinger();
		ReleaseScene();
	}

	/// <summary>
	/// Opens the rival list only when fighting is open and the bag holds at least one PVP_COIN.
	/// Otherwise it shows the closed notice, or a two-button prompt: the buy choice opens the coin
	/// purchase window for arena points, and the other choice does nothing.
	/// </summary>
	public void OnFight(GameObject clickObject) {
		TeldatiaModuleManager.audioMoule.PlaySE("se_ui_01");
		if (dataModule.arenaService.IsNoFightStage()) {
			NewMessageWindow.Basic(dataModule.GetGameText("ARENA_SYSTEM_LOCKING"), dataModule.GetGameText("ARENA_CLOSING_WAITING"), true);
			return;
		}
		Packet.Pack pack = dataModule.bagService.FindByItemId(Constants.ItemId.PVP_COIN);
		if (pack.amount <= 0) {
			NewMessageWindow.TwoButton(dataModule.GetGameText("ARENA_ITEM_NOT_ENOUGH"), dataModule.GetGameText("ARENA_WAIT_OR_BUY"), false,
			                           delegate() {
				// 開啟貨幣購買系統
				BuyCoinWindow.OpenByResources(BuyCoinWindow.BuyType.ArenaPoint);
			},
			                           null, dataModule.GetGameText("ARENA_JUST_BUY"), dataModule.GetGameText("ARENA_JUST_WAIT"), false);
			return;
		}
		View.OpenChild("System", ArenaService.SystemType.ChoiceList);
		ViewManager.ChangeCurrentChildIdAndParameter("System", ArenaService.SystemType.ChoiceList);
	}

	/// <summary>
	/// Sends gesture motion and pinch messages to this object and uses the scene camera for 3D
	/// hits; ReleaseFinger reverses both.
	/// </summary>
	public void SetupFinger(Camera sceneCamera) {
		FingerGesturesModule finger = TeldatiaModuleManager.fingerGesturesModule;
		finger.Set3DCamera(sceneCamera);
		finger.fingerMotionDetector.MessageTarget = gameObject;
		finger.pinchRecognizer.EventMessageTarget = gameObject;
	}

	/// <summary>
	/// Skipped when the gesture module is already gone; otherwise messages return to the module's
	/// own object.
	/// </summary>
	void ReleaseFinger() {
		FingerGesturesModule finger = TeldatiaModuleManager.fingerGesturesModule;
		if (finger == null) {
			return;
		}
		finger.Set3DCamera(null);
		finger.fingerMotionDetector.MessageTarget = finger.gameObject;
		finger.pinchRecognizer.EventMessageTarget = finger.gameObject;
	}

	/// <summary>
	/// Reuses an existing FingerTapEvent or adds one, replaces any previous handler, and activates
	/// the collider so it can receive taps.
	/// </summary>
	void CreateColliderEvent(GameObject colliderObj, System.Action<GameObject> clickEvent) {
		FingerTapEvent tapEvent = colliderObj.GetComponent<FingerTapEvent>();
		if (tapEvent == null) {
			tapEvent = colliderObj.AddComponent<FingerTapEvent>();
		}
		tapEvent.onClick = clickEvent;
		if (colliderObj.activeInHierarchy == false) {
			colliderObj.SetActive(true);
		}
	}

	/// <summary>
	/// ArenaTopSceneRoot.Start sets BackgroundScene once ArenaMap is running, so a scene that is
	/// still loaded is not loaded twice. ReleaseScene destroys it and clears the field, so the next
	/// call loads it again.
	/// </summary>
	IEnumerator LoadScene() {
		if (Background != null) {
			Background.SetActive(true);
		}
		if (BackgroundScene != null) {
			yield break;
		}
		yield return StartCoroutine(TeldatiaModuleManager.assetModule.LoadScene("ArenaMap"));
	}

	void ReleaseScene() {
		if (Background != null) {
			Background.SetActive(false);
		}
		if (BackgroundScene != null) {
			Destroy(BackgroundScene);
			BackgroundScene = null;
		}
	}

	public void OnRankingListClick() {
		View.OpenChild("System", ArenaService.SystemType.RankingList);
		ViewManager.ChangeCurrentChildIdAndParameter("System", ArenaService.SystemType.RankingList);
	}

	public void OnMyRankInfoClick() {
		View.OpenChild("System", ArenaService.SystemType.MyRecordPage);
		ViewManager.ChangeCurrentChildIdAndParameter("System", ArenaService.SystemType.MyRecordPage);
	}

	public void OnClassTypeInfoClick() {
		View.OpenChild("System", ArenaService.SystemType.ClassTypeList);
		ViewManager.ChangeCurrentChildIdAndParameter("System", ArenaService.SystemType.ClassTypeList);
	}

	public void OnRankingInfoClick() {
		View.OpenChild("System", ArenaService.SystemType.RankingRewardList);
		ViewManager.ChangeCurrentChildIdAndParameter("System", ArenaService.SystemType.RankingRewardList);
	}

	/// <summary>
	/// The parameter list carries the ArenaDefend open type first and the arena mission data
	/// second.
	/// </summary>
	public void OnSetupDefandTeam() {
		string id = "BattleAdjustSystem";
		List<object> param = new List<object>();
		param.Add(BattleAdjustSystem.OpenBattleAdjustSystemType.ArenaDefend);
		param.Add(TeldatiaModuleManager.dataModule.arenaService.mMissionData);
		ViewManager.LoadViewNonAutoCloseLoadingAni(id, null, param, null);
	}

	/// <summary>
	/// Counts down to the start time while fighting is closed, hiding the entrance effect, and to
	/// the finish time while it is open, showing the effect. Over a day, the day and hour labels
	/// are used; under a day, hours and minutes go into those labels and CountDownTime gets a
	/// suffix text.
	/// </summary>
	void UpdateFinishedTime() {
		// 判別是否是準備期間
		if (dataModule.arenaService.IsNoFightStage()) {
			// 準備期間
			System.DateTime time = dataModule.arenaService.GetStartTime();
			if (CountDownTime != null) {
				System.TimeSpan counter = time - TeldatiaModuleManager.timeModule.Now;
				// 大於一天
				if (counter.Days > 0) {
					SetupText(CountDownDay, dataModule.GetGameText("BRIBETO-PC3085", counter.Days.ToString()));
					SetupText(CountDownHour, dataModule.GetGameText("BRIBETO-PC3086", counter.Hours.ToString()));
				} else {
					SetupText(CountDownDay, dataModule.GetGameText("BRIBETO-PC3086", counter.Hours.ToString()));
					SetupText(CountDownHour, dataModule.GetGameText("BRIBETO-PC3080", counter.Minutes.ToString()));
					SetupText(CountDownTime, dataModule.GetGameText("ARENA_TOP_CLOSE_MINUTE_MADA"));
				}
				if (EnterEffect != null && EnterEffect.activeInHierarchy == true) {
					EnterEffect.SetActive(false);
				}
				// Next refresh is Seconds+1 seconds away, just after the minute label changes.
				// Once the time has passed it gives 1 s, so it polls every second.
				Invoke("UpdateFinishedTime", Mathf.Max(counter.Seconds, 0) + 1);
				return;
			} else {
				SetupText(CountDownDay, string.Empty);
				SetupText(CountDownHour, string.Empty);
				SetupText(CountDownTime, string.Empty);
				if (EnterEffect != null) {
					EnterEffect.SetActive(false);
				}
				TeldatiaDebug.LogWarning("Arena Service GetStartTime return null.");
				Invoke("UpdateFinishedTime", 61);
			}
		} else {
			// Example: 0 days, 5 h 42 min 30 s left puts 5 hours in CountDownDay, 42 minutes in
			// CountDownHour and the suffix in CountDownTime, and the next call comes 31 s later.
			System.DateTime time = dataModule.arenaService.GetFinishedTime();
			System.TimeSpan counter = time - TeldatiaModuleManager.timeModule.Now;
			SetupText(CountDownDay, counter.Days.ToString());
			SetupText(CountDownHour, counter.Hours.ToString());
			if (counter.Days > 0) {
				SetupText(CountDownDay, dataModule.GetGameText("BRIBETO-PC3085", counter.Days.ToString()));
				SetupText(CountDownHour, dataModule.GetGameText("BRIBETO-PC3086", counter.Hours.ToString()));
			} else {
				SetupText(CountDownDay, dataModule.GetGameText("BRIBETO-PC3086", counter.Hours.ToString()));
				SetupText(CountDownHour, dataModule.GetGameText("BRIBETO-PC3080", counter.Minutes.ToString()));
				SetupText(CountDownTime, dataModule.GetGameText("ARENA_TOP_CLOSE_MINUTE_MADA"));
			}
			if (EnterEffect != null && EnterEffect.activeInHierarchy == false) {
				EnterEffect.SetActive(true);
			}
			Invoke("UpdateFinishedTime", Mathf.Max(counter.Seconds, 0) + 1);
		}
	}

	/// <summary>
	/// Pins EnterEffect over the 3D light position, using the scene camera and the UI camera.
	/// Without the effect or its TwoDLockThreeDPos, nothing is set.
	/// </summary>
	public void SetupDoorLight(GameObject lightPos, Camera threeCamera) {
		if (EnterEffect == null) {
			return;
		}
		TwoDLockThreeDPos pos = EnterEffect.GetComponent<TwoDLockThreeDPos>();
		if (pos == null) {
			return;
		}
		pos.threeTarget = lightPos;
		pos.threeCamera = threeCamera;
		pos.twoCamera = ViewManager.Inst.UI_Camera.GetComponent<Camera>();
	}

	public void OnStoreClick() {
		TeldatiaModuleManager.guiModule.ChangeViewToStorePane(Packet.Store.StoreType.Arena);
	}

	public void OnDestroy() {
		dataModuleCache = null;
	}

}

/*
 * Drives a mission-stage popup: Show resets the panel through Initialize, stores the mission and
 * boss HP, then fills in the boss block, recommended types, progress and limit counters, drops,
 * star rank, raid controls and cost. The boss preview is made by loading a model asynchronously
 * under a camera this component creates, which renders into the UI texture. Update keeps the daily
 * cooldown and daily opening-hours countdowns running, and those set the isCoolDown and isOpenHour
 * flags that OnNextButtonClick reads when it decides between a popup and the battle-adjust view.
 * Raid and the reset and cooldown-clear popups send packets to the server, apply the result to the
 * local bag and mission data, and then call Show again to redraw.
 */
using Packet;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 關卡小視窗(取代Window_MissionStage)
/// </summary>
public class MissionStage:MonoBehaviour{
	/// <summary>
	/// 關卡資料
	/// </summary>
	MissionData missionData;

	/// <summary>
	/// boss血量，如果是負數表示沒有boss血量(純Boss關)，如果是0表示已打死了
	/// </summary>
	long bossHp;

	/// <summary>
	/// 普通怪的動畫名稱(不同怪物的招式名稱可能會不同)
	/// </summary>
	const string BOSS_ANIM_NAME = "Idle";
	/// <summary>
	/// Boss資訊欄背景圖檔名稱格式字串
	/// </summary>
	const string BOSS_INFO_BG_PREFIX = "ImgMonsterFrame_00{0}";
	/// <summary>
	/// Heart sprites replace the star sprites when the mission list is the activity-limited-partner
	/// type; see SetStageRank.
	/// </summary>
	const string IMG_STAR_ACTIVE = "ImgClearingStarActive";
	const string IMG_STAR_NORMAL = "ImgClearingStarNormal";
	const string IMG_LOVE_ACTIVE = "ImgClearingHeartActive";
	const string IMG_LOVE_NORMAL = "ImgClearingHeartNormal";

	/// <summary>
	/// boss區塊根節點
	/// </summary>
	[SerializeField]GameObject bossGroup;
	/// <summary>
	/// 快照經紀人攝影機
	/// </summary>
	Camera bossCamera;
	/// <summary>
	/// Boss模型
	/// </summary>
	GameObject bossModel;
	/// <summary>
	/// 快照boss的攝影機的 render texture
	/// </summary>
	[SerializeField]UITexture bossRenderTexture;
	[SerializeField]UISprite bossInfoBg;
	[SerializeField]UILabel bossLvText;
	[SerializeField]UILabel bossNameText;
	[SerializeField]UISprite bossElementIcon;
	[SerializeField]TeldatiaUIStars bossStars;
	[SerializeField]UILabel bossRaceNameText;
	[SerializeField]UILabel bossJobNameText;
	[SerializeField]UISlider bossHpSlider;
	[SerializeField]UILabel bossHpPercentText;

	[SerializeField]UISprite[] missionStars;
	[SerializeField]GameObject informationButten;		//關卡情報按鈕

	[SerializeField]GameObject informationMain;			//關卡情報視窗
	[SerializeField]GameObject informationStars;		//關卡得星畫面

	//關卡情報視窗變數
	[SerializeField]UILabel missionNameText;
	[SerializeField]UILabel missionDescriptionText;
	[SerializeField]UIGrid missionDropObjectGrid;
	/// <summary>
	/// Up to five slots are created once by SetDropItem and kept across Show calls, because
	/// Initialize does not clear this list.
	/// </summary>
	List<ItemObject> missionDropObjectList;

	//關卡得星畫面變數
	[SerializeField]UISprite[] informationStarsArray;
	[SerializeField]UILabel[] informationStarsText;
	/// <summary>
	/// Toggled by ChangeInformation; Initialize sets it to false and Show toggles it once, so each
	/// Show opens on the information panel.
	/// </summary>
	bool informationType = false;

	/// <summary>
	/// Only the first this-many recommended types get a sprite, even when more grid children exist.
	/// </summary>
	int recommendMaxCount = 4;
	[SerializeField]UIGrid recommendGrid;
	[SerializeField]UISprite recommendObject;

	[SerializeField]GameObject progressStatus;
	[SerializeField]UILabel progressText;
	Color statusTextColor_Blue = new Color32(22, 79, 128, 255);
	/// <summary>
	/// Used for counters that have reached their limit or a completed mission list; the blue is
	/// used otherwise.
	/// </summary>
	Color statusTextColor_Red = new Color32(178, 0, 0, 255);

	[SerializeField]GameObject hardStatus;
	[SerializeField]UILabel challengeTimesText;
	[SerializeField]UILabel resetCountText;

	[SerializeField]GameObject dailyStatus;
	[SerializeField]GameObject timeStatus;
	[SerializeField]UILabel timeTitleText;
	[SerializeField]UILabel timeText;
	[SerializeField]GameObject notOpenTipText;
	/// <summary>
	/// Set only by SetDailyStatus when the next battle time is still ahead, and cleared by
	/// UpdateDailyCoolDown once it passes.
	/// </summary>
	bool isCoolDown = false;
	/// <summary>
	/// Recomputed every frame by UpdateDailyTime; OnNextButtonClick lets a daily-time mission start
	/// only while it is true.
	/// </summary>
	bool isOpenHour = false;		//需要確認是否在每日任務的開放時間內 (便於不斷更新倒數時，不做連續的call())

	[SerializeField]UISprite costItemIcon;
	[SerializeField]UILabel costItemAmountText;

	/// <summary>
	/// Last successful raid response, kept so the travel-store tip can be opened after the level-up
	/// flow ends.
	/// </summary>
	RaidPacketRes tempRaidPacketRes;
	[SerializeField]GameObject raidUI;
	[SerializeField]GameObject raidMultipleButton;
	[SerializeField]UILabel raidMultipleText;
	[SerializeField]UILabel raidTicketCountText;
	Color raidTicketTextColor = new Color32(56, 20, 0, 255);
	#region COMMON_LOGIC
	void Initialize(){
		// Runs at the start of every Show, so each call starts from a blank panel whatever the
		// previous mission showed.
		LoadingAnimation.Close();

		// When the stage window opens inside the country view, that view's page state is set to
		// Stage.
		if (ViewManager.Inst.CurrentView.name.Equals ("MissionCountryView")) {
			MissionCountryView.Page = MissionCountryView.MissionPage.Stage;
		}

		bossNameText.text = string.Empty;
		missionNameText.text = string.Empty;
		missionDescriptionText.text = string.Empty;
		progressStatus.SetActive(false);
		hardStatus.SetActive(false);
		dailyStatus.SetActive(false);
		timeStatus.SetActive(false);
		notOpenTipText.SetActive (false);
		raidUI.SetActive (false);

		missionData = null;

		isCoolDown = false;
		isOpenHour = false;

		// The old boss model is removed here, but bossCamera is kept so later Show calls reuse it.
		if(bossModel != null) {
			DestroyImmediate(bossModel);
			bossModel = null;
		}
		informationType = false;
	}
	/// <summary>
	/// 關卡視窗顯示，bossHp為負數時不顯示boss血量
	/// </summary>
	public void Show(MissionData _missionData, long _bossHp) {
		// Initialize must run first: it hides every status block, and the Set methods below only
		// switch on the ones that apply to this mission.
		Initialize();

		missionData = _missionData;
		bossHp = _bossHp;

		ShowBoss(missionData.battle);
		ShowRecommend(missionData.battle.recommendTypeIcon);
		missionNameText.text = ExtMissionData.MissionName(missionData);
		SetProgress();
		SetHardStatus();
		SetDailyStatus();
		SetDailyTimeStatus();
		SetDropItem();
		SetStageRank();
		SetRaidShowStatus();

		GUIModule.CheckActivityIconAndChangeIcon(costItemIcon, missionData.battle.costItem);
		costItemAmountText.text = missionData.battle.costItemAmount.ToString();

		informationButten.SetActive(ExtMissionListData.IsShowStar(missionData.belong));

		// Star condition texts are written only for missions that show stars; otherwise the star
		// panel keeps its earlier labels.
		if (ExtMissionData.IsShowStar (missionData)) {
			ShowStarsInformation ();
		}
		ChangeInformation ();
	}
	/// <summary>
	/// 設置顯示Boss相關資訊
	/// </summary>
	void ShowBoss(BattleData battleData) {
		// Without battle data or boss info the whole boss block is hidden and nothing is loaded.
		bool showBoss = battleData != null && battleData.bossInfo != null;
		bossGroup.SetActive(showBoss);
		if (!showBoss) {
			return;
		}

		// Boss資訊欄
		bossInfoBg.spriteName = string.Format(BOSS_INFO_BG_PREFIX, battleData.bossInfo.elementType.id);
		bossLvText.text = TeldatiaModuleManager.dataModule.GetGameText("ARENA_PARTNER_LV", battleData.bossInfo.level);
		bossNameText.text = battleData.bossInfo.name;
		TeldatiaModuleManager.guiModule.ChangeSprite(bossElementIcon, battleData.bossInfo.elementType.iconAtlas, battleData.bossInfo.elementType.iconSprite);
		bossStars.SetStarIconShow(TeldatiaUIStars.StarShowTypeEnum.switchStarSprite, 7, battleData.bossInfo.rank);
		bossRaceNameText.text = battleData.bossInfo.race.raceName;
		bossJobNameText.text = battleData.bossInfo.job.name;

		// A negative bossHp hides the bar; zero still shows it, at 0.00%.
		bool showBossHp = bossHp >= 0;
		bossHpSlider.gameObject.SetActive(showBossHp);
		if(showBossHp) {
			int bossOriHp = battleData.bossInfo.hp;
			// Fraction of the original HP, for example 2500 of 10000 gives 0.25, shown by the
			// format below as "25.00%".
			float sliderValue = (float)bossHp / bossOriHp;
			bossHpSlider.value = sliderValue;
			bossHpPercentText.text = string.Format("{0:0.00%}", sliderValue);
		}

		// Kept hidden until the model has been loaded and placed, so the old render does not show
		// while loading.
		bossRenderTexture.gameObject.SetActive(false);

		// 顯示Boss模型
		StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset(battleData.bossInfo.model, (GameObject prefab) => {
			if (prefab == null){
				return;
			}

			// Stops when the component or its object no longer exists, so a load that finishes
			// after the window closes builds nothing.
			if (this.gameObject == null || this == null){
				prefab = null;
				return;
			}

			// 如果有原本第一個模型，要先刪除
			if(bossModel != null) {
				DestroyImmediate(bossModel.gameObject);
				bossModel = null;
			}

			// The camera is a separate scene object, not a child of this window, created once and
			// reused; OnDestroy and OnDisable remove it.
			if(bossCamera == null) {
				// 先創建快照攝影機與設定
				GameObject cameraObject = new GameObject("BossCamera");
				// Placed away from the origin, and drawing into the UI texture's RenderTexture
				// rather than the screen.
				cameraObject.transform.localPosition = new Vector3(10, 0, 0);
				bossCamera = cameraObject.AddComponent<Camera>();

				bossCamera.clearFlags = CameraClearFlags.SolidColor;
				bossCamera.backgroundColor = new Color32(49, 77, 121, 0);
				bossCamera.orthographic = true;
				bossCamera.orthographicSize = 1;
				bossCamera.nearClipPlane = 0.01f;
				bossCamera.farClipPlane = 100;
				bossCamera.targetTexture = bossRenderTexture.mainTexture as RenderTexture;
			}

			bossRenderTexture.gameObject.SetActive(true);

			// 設定boss的具體顯示模式
			bossModel = CreateUtils.CreateByPrefab(prefab, bossCamera.gameObject.transform, false);

			MissionStageBossModelHeightAdjust modelHeightAdjust = bossModel.GetComponentInChildren<MissionStageBossModelHeightAdjust>();
			if(modelHeightAdjust != null) {
				// A height-adjust component on the prefab overrides the default vertical offset;
				// z=50 keeps the model inside the 0.01 to 100 clip range.
				bossModel.transform.localPosition = new Vector3(0, modelHeightAdjust.heightAdjust, 50);
			} else {
				bossModel.transform.localPosition = new Vector3(0, -0.45f, 50);
			}
			// Turned 180 degrees so the model faces the camera.
			bossModel.transform.localEulerAngles = new Vector3(0f, -180f, 0f);
			// Larger bosses are scaled down more: size 2 gives 0.27, size 1 gives 0.35, any other
			// value 0.5.
			if(battleData.bossInfo.buffSize == 2) {
				bossModel.transform.localScale = Vector3.one * 0.27f;
			} else if(battleData.bossInfo.buffSize == 1) {
				bossModel.transform.localScale = Vector3.one * 0.35f;
			} else { // 0:一般大小
				bossModel.transform.localScale = Vector3.one * 0.5f;
			}

			Animator bossAnimator = bossModel.GetComponent<Animator>();
			if(bossAnimator != null) {
				bossAnimator.Play(BOSS_ANIM_NAME);
			}

			// 把特效與光圈都先關掉
			ParticleSystem[] particleSystems = bossModel.GetComponentsInChildren<ParticleSystem>();
			if(particleSystems != null) {
				foreach(ParticleSystem each in particleSystems) {
					each.gameObject.SetActive(false);
				}
			}
		}));
	}
	/// <summary>
	/// Destroying the camera also removes the boss model parented under it.
	/// </summary>
	void OnDestroy() {
		if(bossCamera != null) {
			Debug.Log("摧毀攝影機");
			DestroyImmediate(bossCamera.gameObject);
			bossCamera = null;
		}
	}
	/// <summary>
	/// Runs when the window is hidden, so the next Show after re-enabling builds a fresh camera in
	/// the boss load callback.
	/// </summary>
	void OnDisable() {
		if(bossCamera != null) {
			Debug.Log("摧毀攝影機");
			DestroyImmediate(bossCamera.gameObject);
			bossCamera = null;
		}
	}
	/// <summary>
	/// Makes the grid's child count equal the number of recommended types, cloning or destroying
	/// children, then writes sprite names.
	/// </summary>
	void ShowRecommend(string[] recommends){
		if(recommendGrid == null || recommendObject == null){
			return;
		}

		int childCnt = recommendGrid.gameObject.transform.childCount;

		if(childCnt > recommends.Length){
			// Extra children are destroyed from the last index down, so the remaining ones keep
			// their indices.
			for(int i = childCnt; i > recommends.Length; i--){
				Transform child = recommendGrid.gameObject.transform.GetChild(i-1);
				NGUITools.Destroy(child.gameObject);
			}
		}else if(recommends.Length > childCnt){
			for(int i = childCnt; i < recommends.Length; i++){
				GameObject recommendItem = NGUITools.AddChild(recommendGrid.gameObject, recommendObject.gameObject);
				// Clones get the slot index instead of "(Clone)", for example the third new child
				// after two existing ones becomes named with 4.
				recommendItem.name = recommendItem.name.Replace("(Clone)", i.ToString());
				recommendItem.SetActive(true);
			}
		}

		if(recommends.Length != recommendGrid.gameObject.transform.childCount){
			Debug.LogError("UpdateTypeItem Count Error....");
		}

		if(recommends.Length > 0) {
			// Example: six recommended types give six children but only indices 0 to 3 get sprite
			// names, because of recommendMaxCount.
			for(int i = 0; i < (recommends.Length > recommendMaxCount ? recommendMaxCount : recommends.Length); i++) {
				Transform typeObject = recommendGrid.gameObject.transform.GetChild(i);
				UISprite typeSprite = typeObject.GetComponent<UISprite>();

				// A child without a UISprite gets one added so the sprite name can still be set.
				if(typeSprite == null) {
					typeSprite = typeObject.gameObject.AddComponent<UISprite>();
				}

				typeSprite.spriteName = recommends[i];
			}

			recommendGrid.Reposition();
		}
	}
	void SetProgress(){
		bool showProgress = ExtMissionListData.IsShowMissionProgress(missionData.belong);
		progressStatus.SetActive(showProgress);

		if(showProgress){
			// Shown as "done/total", for example "3/10"; the text turns red once the mission list
			// is complete.
			progressText.text = string.Format ("{0}/{1}", ExtMissionListData.MissionProgress(missionData.belong).ToString(), ExtMissionListData.MissionScheduleLength(missionData.belong).ToString());
			progressText.color = ExtMissionListData.IsMissionComplete(missionData.belong) ? statusTextColor_Red : statusTextColor_Blue;
		}
	}
	void SetHardStatus(){
		if(!ExtMissionListData.IsType_ExploreHard(missionData.belong)){
			return;
		}
		hardStatus.SetActive(true);

		int count = ExtMissionListData.MissionCompleteTimes(missionData.belong);
		// The daily hard type takes its cap from VIP data; other hard missions use the
		// HARD_MISSION_EXPLORE_TIMES parameter.
		int limit = ExtMissionListData.IsType_DailyExploreHard(missionData.belong) ? TeldatiaModuleManager.dataModule.playerService.vipData.maxDailyLimitMissionTimes : (int)ParameterData.Find(ParameterEnum.HARD_MISSION_EXPLORE_TIMES);

		challengeTimesText.text = string.Format ("{0}/{1}", count, limit);
		// Red once the completed count reaches the cap, for example "3/3".
		challengeTimesText.color = count >= limit ? statusTextColor_Red : statusTextColor_Blue;

		// The reset cap also depends on the daily-hard check; the counter turns red when the
		// resets used reach it.
		int maxCount = ExtMissionListData.IsType_DailyExploreHard(missionData.belong) ? TeldatiaModuleManager.dataModule.playerService.vipData.dailyResetMissionTimes : TeldatiaModuleManager.dataModule.playerService.vipData.hardMissionResetTimes;
		int resetCount = ExtMissionListData.MissionResetCount(missionData.belong);

		resetCountText.text = string.Format("{0}/{1}", resetCount, maxCount);
		resetCountText.color = resetCount < maxCount ? statusTextColor_Blue : statusTextColor_Red;
	}
	void SetDailyStatus(){
		if(!ExtMissionListData.IsType_Daily(missionData.belong)){
			return;
		}
		dailyStatus.SetActive(true);

		timeTitleText.text = TeldatiaModuleManager.dataModule.GetGameText("MISSION_COOLDOWN");

		// The countdown starts only when the next battle time is still ahead, the mission needs no
		// ECoin and the list is not complete.
		if(ExtMissionData.MissionNextBattleTime(missionData) > TeldatiaModuleManager.timeModule.Now && ExtMissionData.GetRequireECoin(missionData) <= 0 && !ExtMissionListData.IsMissionComplete(missionData.belong)){
			isCoolDown = true;
			timeStatus.SetActive (true);
		}
	}
	void SetDailyTimeStatus(){
		if(!ExtMissionListData.IsType_DailyTime(missionData.belong)){
			return;
		}
		dailyStatus.SetActive(true);

		// Daily-time missions share the daily status block but with a remaining-time title; the
		// countdown itself is written by UpdateDailyTime.
		timeTitleText.text = TeldatiaModuleManager.dataModule.GetGameText("MISSION_SURPLUS_TIME");
	}
	void SetDropItem(){
		// May be null; the display step below then closes every slot.
		List<ItemData> itemData = ExtMissionData.DropItem(missionData);

		if(missionDropObjectList == null){
			missionDropObjectList = new List<ItemObject>();
		}

		// Slots past the end of the item list are closed, so three items fill slots 0 to 2 and
		// close slots 3 and 4; items past the fifth are not shown.
		Action showDropObject = () =>{
			for(int i = 0; i < missionDropObjectList.Count; i++){
				if(itemData == null || i >= itemData.Count){
					missionDropObjectList[i].Close();
					continue;
				}

				missionDropObjectList[i].SetItem(itemData[i], 0);
				missionDropObjectGrid.Reposition();
			}
		};

		// Tops the list up to five slots; the prefab is loaded through ViewManager's coroutine,
		// and the slots are filled only after it arrives.
		int addCount = 5 - missionDropObjectList.Count;
		if(addCount > 0){
			ViewManager.Inst.StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset(typeof(ItemObject).Name, (GameObject missionStageItemObjectPrefab) =>{
				for(int i = 0; i < addCount; i++){
					GameObject dropSlot = CreateUtils.CreateByPrefab(missionStageItemObjectPrefab, missionDropObjectGrid.transform, true);
					missionDropObjectList.Add(dropSlot.GetComponent<ItemObject>());
				}
				showDropObject();
			}));
		}else{
			showDropObject();
		}
	}

	/// <summary>
	/// 設置關卡挑戰成績
	/// </summary>
	void SetStageRank(){
		// Each index updates both the small star row and the information panel's stars, so the two
		// arrays and the rank list are indexed together.
		for (int i = 0; i < missionStars.Length; i++){
			// When stars are hidden for this mission, both star rows are hidden as well.
			if (ExtMissionData.IsShowStar(missionData)) {
                if (ExtMissionListData.IsType_ActivityLimitedPartner(missionData.belong)) {
                    missionStars[i].gameObject.SetActive(true);
                    missionStars[i].spriteName = ExtMissionData.MissionRank(missionData)[i] ? IMG_LOVE_ACTIVE : IMG_LOVE_NORMAL; //_上下顯示
				
                    informationStarsArray[i].gameObject.SetActive(true);
                    informationStarsArray[i].spriteName = ExtMissionData.MissionRank(missionData)[i] ? IMG_LOVE_ACTIVE : IMG_LOVE_NORMAL;
                }
                else {
                    missionStars[i].gameObject.SetActive(true);
                    missionStars[i].spriteName = ExtMissionData.MissionRank(missionData)[i] ? IMG_STAR_ACTIVE : IMG_STAR_NORMAL; //_上下顯示

                    informationStarsArray[i].gameObject.SetActive(true);
                    informationStarsArray[i].spriteName = ExtMissionData.MissionRank(missionData)[i] ? IMG_STAR_ACTIVE : IMG_STAR_NORMAL;
                }
			} else {
				missionStars[i].gameObject.SetActive (false);

				informationStarsArray [i].gameObject.SetActive (false);
			}
		}
	}

	/// <summary>
	/// Public entry used to refresh only the raid block, without a full Show.
	/// </summary>
	public void ResetRaidShowStatus(){
		SetRaidShowStatus ();
	}

	void SetRaidShowStatus(){
		bool isShow = ExtMissionListData.IsOpenRaid (missionData.belong);
		raidUI.SetActive (isShow);
		if (!isShow) {
			return;
		}

		Pack ticket = TeldatiaModuleManager.dataModule.bagService.FindByItemId (Constants.ItemId.RAID_TICKET);
		raidTicketCountText.text = ticket.amount.ToString ();
		// The ticket count turns red at zero.
		raidTicketCountText.color = ticket.amount > 0 ? raidTicketTextColor : Color.red;

		int canCount = CanMultipleRaidCount ();
		// The multi-raid button appears only when at least two raids in a row are possible.
		bool isOpenMultiple = canCount > 1;
		raidMultipleButton.SetActive (isOpenMultiple);
		raidMultipleText.text = TeldatiaModuleManager.dataModule.GetGameText("RAID_MULTIPLE_BUTTON_TEXT", canCount);
	}

	/// <summary>
	/// 取得此關卡能夠連續掃最多次的次數
	/// </summary>
	int CanMultipleRaidCount(){
		int raidCount = 0;

		Pack needs = TeldatiaModuleManager.dataModule.bagService.FindByItemId(missionData.battle.costItem.id);
		// Example: 25 of the cost item at 6 per run gives floor(4.17) = 4 runs.
		int needCount = Mathf.FloorToInt(needs.amount / (float)missionData.battle.costItemAmount);
		if (needCount <= 0) {
			return 0;
		}

		Pack ticket = TeldatiaModuleManager.dataModule.bagService.FindByItemId(Constants.ItemId.RAID_TICKET);
		if (ticket.amount <= 0) {
			return 0;
		}

		int limitCount = 10;
		if(ExtMissionListData.IsType_ExploreHard(missionData.belong)){
			// Hard missions limit by tries left: a cap of 3 with 1 done leaves 2, and with 3
			// tickets and 4 affordable runs the result is 2.
			limitCount = ExtMissionListData.IsType_DailyExploreHard(missionData.belong) ? TeldatiaModuleManager.dataModule.playerService.vipData.maxDailyLimitMissionTimes - ExtMissionListData.MissionCompleteTimes(missionData.belong) : (int)ParameterData.Find(ParameterEnum.HARD_MISSION_EXPLORE_TIMES) - ExtMissionListData.MissionCompleteTimes(missionData.belong);
		}
		if (limitCount <= 0) {
			return 0;
		}

		raidCount = Mathf.Min(needCount, ticket.amount, limitCount);
		return Mathf.Min (raidCount, 10);
	}

	void ShowStarsInformation(){
		// Assumes the label array has at least three entries, one per star condition.
		informationStarsText [0].text = missionData.battle.firstStarCondition.description;
		informationStarsText [1].text = missionData.battle.secondStarCondition.description;
		informationStarsText [2].text = missionData.battle.thirdStarCondition.description;
	}
	#endregion

	/// <summary>
	/// Skips every frame until Show has set missionData.
	/// </summary>
	void Update() {
		if(missionData == null) {
			return;
		}

		UpdateDailyCoolDown();
		UpdateDailyTime();
	}
	/// <summary>
	/// 更新每日任務冷卻時間
	/// </summary>
	void UpdateDailyCoolDown() {
		// Works only for daily missions in cooldown, as set up by SetDailyStatus.
		if(!ExtMissionListData.IsType_Daily (missionData.belong)) {
			return;
		} else if(!isCoolDown) {
			return;	
		}

		// The remaining time is written as zero-padded hours, minutes and seconds, for example
		// 01:05:09.
		TimeSpan tp = ExtMissionData.MissionNextBattleTime(missionData).Subtract(TeldatiaModuleManager.timeModule.Now);
		if(tp.Ticks > 0) {
			timeText.text = string.Format("{0}:{1}:{2}", tp.Hours.ToString ().PadLeft (2, '0'), tp.Minutes.ToString ().PadLeft (2, '0'), tp.Seconds.ToString ().PadLeft (2, '0'));
		} else {
			// When the time runs out the countdown is hidden and OnNextButtonClick no longer
			// treats the mission as cooling.
			isCoolDown = false;
			timeStatus.SetActive(false);
		}
	}
	/// <summary>
	/// 更新每日限時倒數時間
	/// </summary>
	void UpdateDailyTime() {
		// Re-checked every frame so that the opening state and countdown follow the clock while
		// the window stays open.
		if(!ExtMissionListData.IsType_DailyTime (missionData.belong)) {
			return;
		}
		if(ExtMissionListData.IsMissionComplete(missionData.belong)) {
			return;
		}

		// Missing opening hours shows the not-open tip and leaves isOpenHour unchanged.
		if(ExtMissionData.MissionOpeningHours(missionData) == null) {
			TeldatiaDebug.LogWarning("MissionStage.UpdateDailyTime()：找不到每日任務資料，MissionListData.id = " + missionData.belong.id);
			notOpenTipText.gameObject.SetActive(true);
		} else {
			IsInDailyTime(delegate (TimeSpan? timeSpan){
				// A value from IsInDailyTime means the mission is open now: the countdown is shown
				// and the not-open tip hidden, and a null value does the reverse.
				isOpenHour = timeSpan.HasValue;
				timeStatus.SetActive(isOpenHour);
				notOpenTipText.gameObject.SetActive(!isOpenHour);

				if(timeSpan.HasValue) {
					timeText.text = string.Format("{0}:{1}:{2}", timeSpan.Value.Hours.ToString().PadLeft (2, '0'), timeSpan.Value.Minutes.ToString().PadLeft (2, '0'), timeSpan.Value.Seconds.ToString().PadLeft (2, '0'));
				}
			});
		}
	}

	/// <summary>
	/// 每日任務是否開放中，回傳每日任務關閉剩餘時間
	/// </summary>
	void IsInDailyTime(Action<TimeSpan?> res) {
		IntervalData[] intervals = ExtMissionData.MissionOpeningHours (missionData);
		// Expects a non-null array; UpdateDailyTime checks for null before calling this.
		foreach (IntervalData each in intervals) {
			DateTime startTime = Convert.ToDateTime (each.startTime);
			DateTime endTime = Convert.ToDateTime (each.endTime);

			// Example: 12:00:00 is 43200 seconds and 14:00:00 is 50400, so 13:30:00 (48600) is
			// inside.
			long startTimeSecond = (long)startTime.Hour * 3600 + (long)startTime.Minute * 60 + startTime.Second;
			long endTimeSecond = (long)endTime.Hour * 3600 + (long)endTime.Minute * 60 + endTime.Second;

			long nowSecond = (long)TeldatiaModuleManager.timeModule.Now.Hour * 3600 + (long)TeldatiaModuleManager.timeModule.Now.Minute * 60 + TeldatiaModuleManager.timeModule.Now.Second;

			// The start is included and the end is not, so an interval only matches when its start
			// time of day is earlier than its end.
			if(nowSecond >= startTimeSecond && nowSecond < endTimeSecond) {
				// Duration makes the span positive, for example 30 minutes left for the 14:00 end
				// at 13:30.
				res(endTime.Subtract(TeldatiaModuleManager.timeModule.Now).Duration());
				return;
			}
		}

		// Null means no interval contains the current time, which the caller treats as closed.
		res(null);
	}

	/// <summary>
	/// 确认是否有需要攻打的资格(每日限定任务，和以往已扫荡过的)
	/// </summary>
	public void OnNextButtonClick(){
		bool isCompleted = ExtMissionListData.IsMissionComplete(missionData.belong);

		// Deferred so the bag is only checked in the branches that need it.
		Func<bool> checkCostAmount = () =>{
			return CheckCostAmount(missionData.battle.costItem.id, missionData.battle.costItemAmount);
		};

        // Grid-node missions open the battle-adjust view in the AngelEyeBossBattle mode and skip
        // SaveBattleDetail.
        if (ExtNodeData.IsNodeType_Grid(missionData.belong.belong)) {
            //检查
            if (!checkCostAmount()) {
                return;
            }

            //开始打关
            string viewName = "BattleAdjustSystem";
            List<System.Object> parameters = new List<object>();
            parameters.Add(BattleAdjustSystem.OpenBattleAdjustSystemType.AngelEyeBossBattle);
            parameters.Add(missionData);

            ViewManager.LoadViewNonAutoCloseLoadingAni(viewName, null, parameters, null);
            return;
        } else if(ExtMissionListData.IsType_ExploreHard (missionData.belong)) {
			bool limit = true;
			int resetMaxCount = ExtMissionListData.IsType_DailyExploreHard(missionData.belong) ? TeldatiaModuleManager.dataModule.playerService.vipData.maxDailyLimitMissionTimes : (int)ParameterData.Find(ParameterEnum.HARD_MISSION_EXPLORE_TIMES);
			
			// With all tries used, a list that has hit its reset cap goes to the store prompt, and
			// any other is offered a paid reset.
			if (limit && ExtMissionListData.MissionCompleteTimes(missionData.belong) >= resetMaxCount) {
				if(ExtMissionListData.IsResetMax(missionData.belong)) {
					PopupResetCountMaxWindow();
				}else {
						PopupResetCountWindow();
				}
				
				return;

			}
			else {
				if (!checkCostAmount()){
						return;
				}
			}
		}
		else if(ExtMissionListData.IsType_Daily (missionData.belong)) {
			// For daily missions the order is: complete, then cooldown, then the VIP challenge
			// path.
			if (isCompleted) {
				PopupMissionCompleteWindow();
				return;
			}

			int cdClearTicketCount = TeldatiaModuleManager.dataModule.bagService.FindByItemId(Constants.ItemId.CD_CLEAR_TICKET).amount;
			// In cooldown a held CD-clear ticket offers to shorten the wait; with none only the
			// cooling message appears.
			if (isCoolDown) {
				if (cdClearTicketCount > 0) {
					PopupCdClearWindow(cdClearTicketCount);
				} else {
					PopupCoolingWindow();
				}

				return;
			} else {
				int ownerVip = TeldatiaModuleManager.dataModule.playerService.vipLevel;
				// Missions with a VIP requirement never start directly from here; each case
				// returns after a popup, and a challenge ticket is tried before paying.
				if (missionData.requireVIP > 0) {
					int ownerChallengeTicketCount = TeldatiaModuleManager.dataModule.bagService.FindByItemId(Constants.ItemId.CHALLENGE_TICKET).amount;
					// Fixed at one ticket, as the warning below notes.
					int cChallengeTicketCount = 1;

					TeldatiaDebug.LogWarning("MissionStage.OnNextButtonClick()：尚未設定挑戰卷所需數量，暫定1！");// 目前不知道需要多少張挑戰卷
					if (ownerChallengeTicketCount >= cChallengeTicketCount) {
						PopupUseChallengeTicketWindow(cChallengeTicketCount);
					} else if (ownerVip >= missionData.requireVIP) {
						PopupPayForChallengeWindow();
					} else {
						PopupChallengeCountMaxWindow();
					}

					return;
				}
			}
		}
		else if(ExtMissionListData.IsType_DailyTime (missionData.belong)) {
			if(isCompleted) {
				PopupMissionCompleteWindow();
				return;
			} else {
				// Daily-time missions can start only while isOpenHour, kept by UpdateDailyTime, is
				// true.
				if(isOpenHour) {
					if (!checkCostAmount()){
						return;
					}
				} else {
					PopupNotOpenWindow();
					return;
				}
			}
		}
		else {
			if (!checkCostAmount()){
				return;
			}
		}

		// Daily missions without a VIP requirement reach here without a cost check.
		ChangeViewToBattleAdjustSystem(BattleType.None);
	}
	void ChangeViewToBattleAdjustSystem(BattleType _battleType){
		// The battle type is saved first so the battle view started next can use it: None for a
		// normal start, Challenge or ECoin from the popups.
		TeldatiaModuleManager.dataModule.missionService.SaveBattleDetail (_battleType, false);

		string viewName = "BattleAdjustSystem";
		List<System.Object> parameters = new List<object>();
		parameters.Add(BattleAdjustSystem.OpenBattleAdjustSystemType.mission);
		parameters.Add(missionData);
		
		ViewManager.LoadViewNonAutoCloseLoadingAni(viewName, null, parameters, null);
	}

	/// <summary>
	/// 按下單次掃蕩按鈕
	/// </summary>
	public void OnClick_Raid_Once(){
		// Single raids need no VIP or level requirement; CheckRaidCondition shows its own message
		// when it fails.
		if (!CheckRaidCondition (1)) {
			return;
		}
		Action raidFunc = delegate(){
			StartCoroutine (Raid (1));
		};
		// The raid is passed as a callback to the full-equipment check and only starts after it.
		TeldatiaModuleManager.dataModule.equipService.IsShowEquipFullBeforeTheBattle(raidFunc);
	}
	/// <summary>
	/// 按下連續掃蕩按鈕
	/// </summary>
	public void OnClick_Raid_Multiple(){
		// The count is computed once and used for both the check and the raid.
		int canMultipleRaidCount = CanMultipleRaidCount ();
		if (!CheckRaidCondition(canMultipleRaidCount)) {
			return;
		}
		Action raidFunc = delegate(){
			StartCoroutine (Raid (canMultipleRaidCount));
		};
		TeldatiaModuleManager.dataModule.equipService.IsShowEquipFullBeforeTheBattle(raidFunc);
	}

	/// <summary>
	/// Builds the raid request, wraps it in a daily or activity packet according to the current
	/// view, and applies the server result locally.
	/// </summary>
	IEnumerator Raid(int raidCount){
		RaidPacket _raidPacket = new RaidPacket ();
		_raidPacket.missionId = missionData.id;
		_raidPacket.count = raidCount;

		System.Object packet = null;
		// Daily and activity views need the matching settings entry; if it is missing the raid
		// stops before anything is sent.
		switch (ViewManager.Inst.CurrentView.name) {
		case "MissionDailyView":
			DailyData dailyData = TeldatiaModuleManager.dataModule.missionService.GetDailyDataByMissionListId (missionData.belong.id);
			if (dailyData == null) {
				TeldatiaDebug.LogWarning("MissionStage.Raid()：Settings找不到符合的每日任務！missionData.id「" + missionData.id + "」");
				yield break;
			}

			DailyRaidPacket dailyRaidPacket = new DailyRaidPacket ();
			dailyRaidPacket.dailyDataId = dailyData.id;
			dailyRaidPacket.raidPacket = _raidPacket;

			packet = dailyRaidPacket;
			break;
		case "MissionActivityView":
			ActivityData activityData = TeldatiaModuleManager.dataModule.missionService.GetActivityDataByNodeId (missionData.belong.belong.id);
			if (activityData == null) {
				TeldatiaDebug.LogWarning("MissionStage.Raid()：Settings找不到符合的活動任務！missionData.id「" + missionData.id + "」");
				yield break;
			}

			ActivityRaidPacket activityRaidPacket = new ActivityRaidPacket ();
			activityRaidPacket.activityDataId = activityData.id;
			activityRaidPacket.raidPacket = _raidPacket;

			packet = activityRaidPacket;
			break;
		default:
			packet = _raidPacket;
			break;
		}

		Action<RaidPacketRes> raidPacketResponse = (RaidPacketRes raidPacketRes) => {
			// A negative error code shows the server error and changes nothing locally.
			if(raidPacketRes.errorCode < 0) {
				MessageWindow.OpenServerError(raidPacketRes.errorCode);
				
				return;
			}
			tempRaidPacketRes = raidPacketRes;

			List<string> rewardTitles = new List<string>();
			// One title per reward entry, numbered from 1.
			for(int i = 1; i <= raidPacketRes.rewards.Count; i++) {
				rewardTitles.Add(TeldatiaModuleManager.dataModule.GetGameText("MISSION_RAID_REWARD_TITLE", i));
			}

			// Tickets and cost items are deducted from the local bag by the same amounts
			// CheckRaidCondition checked, for example 3 runs at 6 each removes 3 tickets and 18
			// items.
			TeldatiaModuleManager.dataModule.bagService.RemoveItemByItemId (Constants.ItemId.RAID_TICKET, raidCount);
			if(missionData.battle.costItem.id != Constants.ItemId.ACTION_POINT) {
				//体力的新增移动到rewards里面了，不需要在这里计算。
				TeldatiaModuleManager.dataModule.bagService.RemoveItemByItemId (missionData.battle.costItem.id, missionData.battle.costItemAmount * raidCount);
			}
			TeldatiaModuleManager.dataModule.bagService.AddPackages(raidPacketRes.rewards);

			// Experience is added only when the reward window is closed, after OnRankUp has been
			// registered so a level-up during AddExp reaches it.
			ExploreWindow.OpenByResources (rewardTitles, raidPacketRes.rewards, raidPacketRes.exp, ()=>{
				TeldatiaModuleManager.eventModule.RegisterHandler(TeldatiaEventType.PlayerLevelUp, OnRankUp, 1);
				TeldatiaModuleManager.dataModule.playerService.AddExp (raidPacketRes.exp);
			});

			// 更新關卡進度資料（顯示用）與stage資料
			ViewManager.Inst.StartCoroutine (TeldatiaModuleManager.dataModule.missionService.UpdateProgress (missionData.belong, false, ()=>{
				Show (missionData, bossHp);
			}, true));
		};
		View.SendPacketToServer<RaidPacketRes> (packet, raidPacketResponse, PacketType.RaidPacketRes, true);
	}

	/// <summary>
	/// Expects the old level at index 0 and the new one at index 1; the travel-store tip opens
	/// after any level-up effect, or right away when the level has not changed.
	/// </summary>
	void OnRankUp(object[] _param){
		if (_param != null){
			int oldSublv = Convert.ToInt32(_param[0]);
			int newSublv = Convert.ToInt32(_param[1]);
			if(oldSublv == newSublv) {
				OpenTravelStoreTipWindow ();
				return;
			}
			StartCoroutine(LevelUpEffectLauncher.LaunchRoutine(oldSublv, newSublv, OpenTravelStoreTipWindow));
		} else {
			TeldatiaDebug.Log("等級null");
			OpenTravelStoreTipWindow ();
		}
	}

	void OpenTravelStoreTipWindow(){
		// Nothing opens until a raid has succeeded and stored its response.
		if (tempRaidPacketRes == null) {
			return;
		}

		TeldatiaModuleManager.dataModule.missionService.OpenTravelStoreTipWindow (tempRaidPacketRes.businessStoreId, tempRaidPacketRes.businessCheck);
	}

	/// <summary>
	/// Returns true when the bag holds at least costAmount of the item; otherwise shows a message
	/// chosen by the item kind and returns false.
	/// </summary>
	bool CheckCostAmount(long costItemId, int costAmount){
        int itemAmount = TeldatiaModuleManager.dataModule.bagService.FindByItemId(costItemId).amount;

		if(itemAmount < costAmount) {
			if(costItemId == Constants.ItemId.ACTION_POINT){
				// After the not-enough-stamina window the raid block is refreshed, since the
				// stamina amount may have changed.
				MessageWindow.OpenNotEnoughPower(SetRaidShowStatus);
			}else if(costItemId == Constants.ItemId.RAID_TICKET){
				FloatingMessage.OpenByResources (TeldatiaModuleManager.dataModule.GetGameText("MISSION_RAID_TICKET_NOT_ENOUGH_MESSAGE"));
			}else{
				MessageWindow.OpenByResources(MessageWindowTypeEnum.Confirm,
					null, TeldatiaModuleManager.dataModule.GetGameText("MISSION_STAGE_COST_NOT_ENOUGH_TEXT", missionData.battle.costItem.name),
					null, string.Empty,
					null, false, string.Empty, " ");
			}
			return false;
		}

		return true;
	}

	bool CheckRaidCondition(int raidCount){
		// Raids of one need no VIP or level; larger raids read both requirements from parameters.
		int needVip = raidCount <= 1 ? 0 : (int)ParameterData.Find(ParameterEnum.RAIDS_TEN_TIMES_REQUIREMENT_VIP);
		bool vipEnough = TeldatiaModuleManager.dataModule.playerService.vipLevel >= needVip;

		int needLv = raidCount <= 1 ? 0 : (int)ParameterData.Find(ParameterEnum.RAIDS_TEN_TIMES_REQUIREMENT_LV);
		bool lvEnough = TeldatiaModuleManager.dataModule.playerService.Level >= needLv;

		// Fails only when both are short, so either enough VIP or enough level allows a multiple
		// raid.
		if (!vipEnough && !lvEnough) {
			FloatingMessage.OpenByResources (TeldatiaModuleManager.dataModule.GetGameText("MISSION_RAID_LEVEL_NOT_ENOUGH_MESSAGE", needVip, needLv));
			return false;
		}

		// Raids need a three-star rank on this mission.
		int needStarCount = 3;
		if (ExtMissionData.MissionRankCount (missionData) < needStarCount) {
			FloatingMessage.OpenByResources (TeldatiaModuleManager.dataModule.GetGameText("MISSION_RAID_STAR_NOT_ENOUGH_MESSAGE"));
			return false;
		}

		bool raidTicketEnough = CheckCostAmount (Constants.ItemId.RAID_TICKET, raidCount);
		if (!raidTicketEnough) {
			return false;
		}
		// The cost is multiplied by the count, for example 6 per run times 4 runs needs 24.
		bool costItemEnough = CheckCostAmount (missionData.battle.costItem.id, missionData.battle.costItemAmount * raidCount);
		if (!costItemEnough) {
			return false;
		}

		if (ExtMissionListData.IsType_ExploreHard (missionData.belong)) {
			int limitCount = ExtMissionListData.IsType_DailyExploreHard(missionData.belong) ? TeldatiaModuleManager.dataModule.playerService.vipData.maxDailyLimitMissionTimes : (int)ParameterData.Find(ParameterEnum.HARD_MISSION_EXPLORE_TIMES);
			int limitMoreCount = limitCount - ExtMissionListData.MissionCompleteTimes (missionData.belong);
			// Hard missions also need tries left, with the same reset popups that
			// OnNextButtonClick uses.
			if (limitMoreCount <= 0) {
				if (ExtMissionListData.IsResetMax (missionData.belong)) {
					PopupResetCountMaxWindow ();
				} else {
					PopupResetCountWindow ();
				}
				return false;
			}
		}

		return true;
	}
	public void PopupResetCountMaxWindow() {
		// The confirm button opens the store view by the IAP_STORE system name.
		Action clickFunc = delegate {
			TeldatiaModuleManager.dataModule.systemIdService.ChangeViewBySystemEnumName (SystemIdEnum.IAP_STORE.ToString ());
		};
		NewMessageWindow.TwoButton (null, TeldatiaModuleManager.dataModule.GetGameText ("MESSAGE_TEACH_UPGRADE_MISSION_RESET_COUNT_LIMIT"), false, clickFunc, null, string.Empty, string.Empty, false);
	}
	public void PopupResetCountWindow() {
		MissionListData missionListData = missionData.belong;
		int resetCost = ExtMissionListData.GetResetCost(missionListData);

		// On success the local mission list takes the server copy, the reset cost is removed from
		// the bag, and Show redraws the counters.
		Action<ResetProgressPacketRes> resetProgressPacketResponse = (ResetProgressPacketRes resetProgressPacketRes) => {
			if(resetProgressPacketRes.errorCode < 0) {
				MessageWindow.OpenServerError(resetProgressPacketRes.errorCode);
				
				return;
			}
			MissionList oriMissionList = ExtMissionListData.MissionList(missionListData);
			oriMissionList.Replace(resetProgressPacketRes.missionList);

			TeldatiaModuleManager.dataModule.bagService.RemoveItemByItemId(Constants.ItemId.SHOP_COIN, resetCost);

			Show (missionData, bossHp);
		};

		Action sendResetProgressPacket = () => {
			ResetProgressPacket resetProgressPacket = new ResetProgressPacket();
			resetProgressPacket.missionListId = missionListData.id;
			View.SendPacketToServer<ResetProgressPacketRes>(resetProgressPacket, resetProgressPacketResponse);
		};

		Action dialogF_Yes = () => {
			// Without enough ECoin the buy window opens with the needed amount instead of sending
			// the reset.
			if(TeldatiaModuleManager.dataModule.playerService.ECoin < resetCost) {
				BuyDiamondWindow.OpenByResources(resetCost);
			} else {
				sendResetProgressPacket.Invoke();
			}
		};

		// The dialog shows the reset cost with the ECoin item icon; confirming runs the ECoin
		// check above.
		CostWindow.OpenConsumeWinByResources(TeldatiaModuleManager.dataModule.GetGameText("CHALLENGES_COUNT_INSUFFICIENT"), string.Format(TeldatiaModuleManager.dataModule.GetGameText("COUNT_INSUFFICIENT_MESSAGE"), resetCost), ConsumeIconType.DifficultMission, TeldatiaModuleManager.dataModule.bagService.itemEcoin.detail, resetCost, dialogF_Yes);
	}

	public void PopupUseChallengeTicketWindow(int require) {
		NewMessageWindow.TwoButton (TeldatiaModuleManager.dataModule.GetGameText ("SYSTEM_LOCKED_TITLE"), string.Format (TeldatiaModuleManager.dataModule.GetGameText ("MESSAGE_USE_CHALLENGE_TICKET"), require), true, delegate {
			// Confirming starts the battle in Challenge mode; the battle-adjust view handles the
			// ticket from there.
			ChangeViewToBattleAdjustSystem(BattleType.Challenge);
		}, null, TeldatiaModuleManager.dataModule.GetGameText ("MESSAGE_BUTTON_TO_USE"), string.Empty, false);
	}

	void PopupChallengeCountMaxWindow() {
		NewMessageWindow.TwoButton (TeldatiaModuleManager.dataModule.GetGameText ("SYSTEM_LOCKED_TITLE"), TeldatiaModuleManager.dataModule.GetGameText ("MESSAGE_TEACH_UPGRADE_MISSION_PLAY_COUNT_LIMIT"), true, ()=>{
			// Shown when there is neither a ticket nor enough VIP; the confirm button opens the
			// store.
			TeldatiaModuleManager.guiModule.ChangeViewToIapStore();
		}, null, TeldatiaModuleManager.dataModule.GetGameText ("MESSAGE_BUTTON_TO_PREPAID"), string.Empty, false);
	}

	void PopupMissionCompleteWindow() {
		MessageFloatingWindow.OpenByResources(TeldatiaModuleManager.dataModule.GetGameText("MESSAGE_DAILY_MISSION_COMPLETE"));
	}
		
	void PopupCoolingWindow() {
		MessageFloatingWindow.OpenByResources(TeldatiaModuleManager.dataModule.GetGameText("MESSAGE_MISSION_COOLING"));
	}
		
	void PopupNotOpenWindow() {
		MessageFloatingWindow.OpenByResources(TeldatiaModuleManager.dataModule.GetGameText("MESSAGE_MISSION_NOT_OPEN"));
	}

	void PopupPayForChallengeWindow() {
		// Confirming compares the player's shop coin amount to the mission's ECoin price: short
		// sends to the coin guide, otherwise the battle starts in ECoin mode.
		int costECoin = ExtMissionData.GetRequireECoin(missionData);
		Pack eCoin = TeldatiaModuleManager.dataModule.bagService.FindByItemId(Constants.ItemId.SHOP_COIN);
		MessageWindow.OpenByResources(MessageWindowTypeEnum.Confirm_Cancel, null,
			string.Format(TeldatiaModuleManager.dataModule.GetGameText("MESSAGE_BUY_MISSION_PLAY_COUNT"), costECoin),
			() => {
				if(eCoin.amount < costECoin) {
					GuideWindow.OpenShopCoinGuideWindow();
				} else {
					ChangeViewToBattleAdjustSystem(BattleType.ECoin);
				}
			},
			TeldatiaModuleManager.dataModule.GetGameText("MESSAGE_BUTTON_TO_CHALLENGE"), null, false, string.Empty, " ");
	}

	void PopupCdClearWindow(int cdClearTicketCount) {
		MissionListData missionListData = missionData.belong;

		// A successful response stores the new next battle time and removes one ticket from the
		// bag.
		Action<UseCdClearPacketRes> useCdClearPacketResponse = (UseCdClearPacketRes useCdClearPacketRes) => {
			if(useCdClearPacketRes.errorCode < 0) {
				MessageWindow.OpenServerError(useCdClearPacketRes.errorCode);
				
				return;
			}
			MissionList oriMissionList = ExtMissionListData.MissionList(missionData.belong);
			oriMissionList.nextBattleTime = useCdClearPacketRes.nextBattleTime;

			TeldatiaModuleManager.dataModule.bagService.RemoveItemByItemId(Constants.ItemId.CD_CLEAR_TICKET, 1);

			// If the new time has already passed the countdown window closes; UpdateDailyCoolDown
			// then clears isCoolDown on the next frame.
			if(ExtMissionData.MissionNextBattleTime(missionData).Subtract(TeldatiaModuleManager.timeModule.Now).Ticks < 0) {
				CountDownMessageWindow.Close();
			} else {
				Pack cdClearTicket = TeldatiaModuleManager.dataModule.bagService.FindByItemId(Constants.ItemId.CD_CLEAR_TICKET);
				cdClearTicketCount = cdClearTicket.amount;

				string message;
				// With no tickets left the count is shown in red and the confirm button is
				// disabled, so no further request can be sent.
				if(cdClearTicketCount == 0) {
					message = "[FF0000]{0}[-]";
				} else {
					message = "{0}";
				}

				CountDownMessageWindow.ResetMessage(string.Format(TeldatiaModuleManager.dataModule.GetGameText("MESSAGE_USE_CD_CLEAR_TICKET"), string.Format(message, cdClearTicketCount)));
				CountDownMessageWindow.ResetTimeSurplus(ExtMissionData.MissionNextBattleTime(missionData));
				if(cdClearTicket.amount <= 0) {
					CountDownMessageWindow.DisableConfirmButton();
				}
			}
		};

		Action dialogF_yes = () => {
			UseCdClearPacket useCdClearPacket = new UseCdClearPacket();
			useCdClearPacket.missionListId = missionListData.id;
			// Each request uses one ticket, matching the single ticket removed in the response.
			useCdClearPacket.clearTimeType = 1;
			View.SendPacketToServer<UseCdClearPacketRes>(useCdClearPacket, useCdClearPacketResponse);
		};

		// The countdown window opens with the tickets held and the current next battle time;
		// confirming sends the clear request.
		CountDownMessageWindow.OpenByResources(string.Format(TeldatiaModuleManager.dataModule.GetGameText("MESSAGE_USE_CD_CLEAR_TICKET"), cdClearTicketCount), ExtMissionData.MissionNextBattleTime(missionData), dialogF_yes, TeldatiaModuleManager.dataModule.GetGameText("MESSAGE_BUTTON_TO_REDUCE_TIME"));
	}

	/// <summary>
	/// 切換情報畫面與關卡得星現面
	/// </summary>
	public void ChangeInformation(){
		informationType = !informationType;

		informationMain.SetActive (informationType);
		informationStars.SetActive (!informationType);
	}
}

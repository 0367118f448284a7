/*
 * Shows the partner catalogue as a grid, splits every listed partner into summonable, owned and
 * not-yet-summonable groups, and lets the player sort owned partners, open one's details or summon
 * a new one. OpenPartnerList activates the object, builds an off-screen model camera and runs
 * CreatePartners. That coroutine loads and filters partner data, builds one shared icon texture,
 * resizes the pool of item UIs, fills the three ID lists, sorts them and binds them to the UIs.
 * Selecting an unowned partner sends a summon request; a successful reply updates bag and partner
 * data locally and plays the reveal coroutine, and dismissing the reveal opens the detail view.
 * ClosePartnerList tears down the camera and model and clears the ID lists, which CreatePartners
 * only appends to, so each reopen relies on a prior close.
 */
using UnityEngine;
using Packet;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using static PartnerService;

/// <summary>
/// UI의 Popup과 Window는 각각의 OSP로 관리함.
/// </summary>
public class PartnerListUIControl : MonoBehaviour {
    ///<summary> 테스트용 </summary>
	[SerializeField] private GameObject tempSinglePartner;

	/// <summary>
	/// The job filter is applied last in SortPartnerList, so it becomes the most significant key of
	/// the owned list.
	/// </summary>
	private PartnerListSortType secondarySortType; //2순위 속성. 직업속성...
	/// <summary>
	/// The element filter is applied between the primary and secondary sorts, so it ranks below the
	/// job key but above the primary key.
	/// </summary>
	private PartnerListSortType thirdSortType;
	/// <summary> 서버에서 정보를 받아오는 역할. </summary>
	[SerializeField] private PartnerSystem partnerSystem;
	/// <summary> List를 가지고 있는 ScrollView </summary>
	[SerializeField] private UIScrollView partnerList;
	/// <summary> List의 Pivot이 되며, Scrolling해줌. </summary>
	[SerializeField] private UIGrid partnerListGrid;
	/// <summary> UI를 닫고 Scene을 나감. </summary>
	[SerializeField] private UIButton backButton;
    /// <summary> UI를 닫고 Scene을 나감. </summary>
    [SerializeField] private UIButton homeButton;

	/// <summary> 아이템, 파트너 같은 컨텐츠들을 한 장으로 묶어주는 무언가. 텍스쳐 최적화에 필수. </summary>
	private DynamicBatchingTexture dbTexture;

	/// <summary> 정렬 관련해서 팝업을 띄움. </summary>
	[SerializeField] private UIButton openSelectSortConditionWindowButton;
	[SerializeField] SelectPartnerListSortConditionWindow selectSortConditionWindow;

    /// <summary> 비밀스러운 카메라 </summary>
    private Camera summonPartnerModelCamera;
	/// <summary> 리스트에 없는 파트너를 뽑을 경우 Popup 으로 효과. </summary>
	[SerializeField] private GameObject summonPartnerObject;
	/// <summary> 리스트에 없는 파트너를 뽑을 경우 나오는 메시지. </summary>
	[SerializeField] private UILabel summonMessage;
	/// <summary> 화면 전체를 덮고 있는 컨트롤러 (Long Tap용) </summary>
	[SerializeField] private UIButton summonPartnerEffectButton;
	/// <summary> 임시로 생성한 파트너. 지우거나 다른 파트너가 나오면 지워짐. </summary>
	private GameObject summonPartnerModel;
	/// <summary> 크리때만 나오는 날개 (파워 넘침! 상징) </summary>
	private GameObject summonPartnerWingModel;

	/// <summary> 소유중인 파트너들의 전체 성급 </summary>
	[SerializeField] private UILabel currentPartnerStarRankSum;
	/// <summary> 성급 칭호를 볼 수 있는 창을 띄움. </summary>
	[SerializeField] private UIButton openStarCollectionInfoWindowButton;
	/// <summary> 새로운 칭호를 획득했다는 마크. </summary>
	[SerializeField] private GameObject achieveNewStarCollectionHint;
	/// <summary> 성급 칭호 창. </summary>
	[SerializeField] private StarCollectionInfoWindow starCollectionInfoWindow;

	/// <summary> Local에 저장되어 Refresh X </summary>
	private List<PartnerData> partnerDatas = new List<PartnerData>();
	/// <summary>
	/// Unowned partners whose slice items in the bag meet the summon requirement; these are shown
	/// first in the grid.
	/// </summary>
	private List<long> canSummonPartnerIDs = new List<long>();
	/// <summary>
	/// Owned partner IDs, shown between the two unowned groups; this is the only list
	/// SortPartnerList reorders by the chosen keys.
	/// </summary>
	private List<long> myPartnerIDs = new List<long>();
    /// <summary>
    /// Unowned partners with fewer slices than required; these are shown last.
    /// </summary>
    private List<long> canNotSummonPartnerIDs = new List<long>();
	/// <summary>
	/// Pooled item controls created from tempSinglePartner and resized in CreatePartners to match
	/// partnerDatas.Count.
	/// </summary>
	private List<NewSinglePartnerUIControl> partnerUIs = new List<NewSinglePartnerUIControl>();
	private PartnerListSortType primarySortType = PartnerListSortType.BattlePower;
	/// <summary>
	/// ID of the partner in the current summon request, or -1 when there is none; it is read by the
	/// reply handler, the reveal coroutine and the dismiss handler.
	/// </summary>
	private long thisTimeSummonedPartnerID = -1;

	/// <summary>
	/// Wires the button handlers and restores the three sort choices that SortPartnerList saves,
	/// falling back to the given defaults when nothing was saved.
	/// </summary>
	private void Start() {
		EventDelegate.Set(backButton.onClick, OnBackButtonClickedToDo);
        EventDelegate.Set(homeButton.onClick, OnBackButtonClickedToDo);
		EventDelegate.Set(openSelectSortConditionWindowButton.onClick, OnOpenSelectSortConditionWindowButtonClickedToDo);
		EventDelegate.Set(summonPartnerEffectButton.onClick, OnSummonPartnerEffectButtonClickedToDo);
		EventDelegate.Set(openStarCollectionInfoWindowButton.onClick, OpenStarCollectionInfoWindowButtonClickedToDo);

		primarySortType = (PartnerListSortType)TeldatiaModuleManager.playerPrefsModule.GetInt("PrimaryPartnerSystemSortType", 4, true);
		secondarySortType = (PartnerListSortType)TeldatiaModuleManager.playerPrefsModule.GetInt("SecondaryPartnerSystemSortType", 0, true);
		thirdSortType = (PartnerListSortType)TeldatiaModuleManager.playerPrefsModule.GetInt("ThirdPartnerSystemSortType", 0, true);
	}

	public void OpenPartnerList() {
		gameObject.SetActive(true);
        // The camera is created on open and destroyed in ClosePartnerList. It sits far from the
        // origin with an orthographic 0–50 range, so summon models parented to it at local z 10
        // fall inside its view.
        if (summonPartnerModelCamera == null) {
            GameObject newModelLoaderObject = new GameObject("SummonPartnerModelCamera");
            newModelLoaderObject.transform.localPosition = new Vector3(-10000, 10000, 0);

            summonPartnerModelCamera = newModelLoaderObject.AddComponent<Camera>();
            summonPartnerModelCamera.clearFlags = CameraClearFlags.SolidColor;
            summonPartnerModelCamera.nearClipPlane = 0;
            summonPartnerModelCamera.farClipPlane = 50;
            summonPartnerModelCamera.orthographic = true;
            summonPartnerModelCamera.orthographicSize = 2;
            summonPartnerModelCamera.depth = 1;
        }

		// CreatePartners runs as a coroutine, so the list may still be filling while the star
		// labels below are set.
		StartCoroutine(CreatePartners());
		IPartnerService partnerService_ = TeldatiaModuleManager.dataModule.partnerService;
		currentPartnerStarRankSum.text = partnerService_.GetPartnerStarRankSum().ToString();
		achieveNewStarCollectionHint.SetActive(partnerService_.IsAchieveNextStarCollection());
	}

    public void ClosePartnerList() {
        if (summonPartnerModelCamera != null) {
            GameObject.DestroyImmediate(summonPartnerModelCamera.gameObject);
            summonPartnerModelCamera = null;
        }

        if (summonPartnerModel != null) {
            GameObject.DestroyImmediate(summonPartnerModel.gameObject);
			summonPartnerModel = null;
        }

        canSummonPartnerIDs.Clear();
        myPartnerIDs.Clear();
        canNotSummonPartnerIDs.Clear();

		gameObject.SetActive(false);
    }

	/// <summary>
	/// Refresh 및 불러오기.
	/// </summary>
	private IEnumerator CreatePartners() {
		//=== Partner Data Load ===//
		if (partnerDatas == null || partnerDatas.Count <= 0) {
			// Loaded once and kept across opens. Entries are dropped if they are null or locked,
			// lack a group reference, have charId -1, or carry the one excluded id.
			partnerDatas = TeldatiaModuleManager.dataModule.LoadSourceData<PartnerData>().Where(x =>
				   (x != null)
				   && (LockedPartnerIDManager.LockedPartnerIDs.Contains(x.id) == false)
				   && (x.partnerBaseGroup != null) //파트너 그룹 레퍼런스가 있는지
				   && (x.charId != -1)
				   && (x.id != 2101000000)).ToList();
		}

		//=== Icon Dynamic Batching Texture Load ===//
		if (dbTexture == null) {
			// Collects unique icon names so the batching texture holds each icon once, even when
			// several partners share it.
			List<string> partnerIconNames_ = new List<string>();
			for (int idx_ = 0; idx_ < partnerDatas.Count; idx_++) {
				if (partnerIconNames_.Contains(partnerDatas[idx_].icon) == false) { //중복 X
					partnerIconNames_.Add(partnerDatas[idx_].icon);
				}
			}

			// Waits for the texture to finish building before any UI is bound, because SetPartner
			// receives dbTexture.
			yield return StartCoroutine(TeldatiaModuleManager.guiModule.CreateDynamicBatchingTexture(partnerIconNames_.ToArray(),
				(tex) => { dbTexture = tex; })
			);
		}

		//=== Partner UI Generate ===//
		int deltaCount = partnerDatas.Count - partnerUIs.Count;
		// Grows or shrinks the pool to exactly partnerDatas.Count. For example, 40 datas and 35
		// UIs creates 5 new UIs, while 30 datas and 35 UIs destroys 5 from the front.
		if (deltaCount > 0) {
			for (int idx_ = 0; idx_ < deltaCount; idx_++) {
				GameObject obj_ = Instantiate(tempSinglePartner);
				obj_.transform.parent = partnerListGrid.transform;
				obj_.transform.localScale = Vector3.one;
				NewSinglePartnerUIControl singleUI_ = obj_.GetComponent<NewSinglePartnerUIControl>();
				partnerUIs.Add(singleUI_);
			}
		} else {
			deltaCount = Mathf.Abs(deltaCount);
			for (int idx_ = 0; idx_ < deltaCount; idx_++) {
				DestroyImmediate(partnerUIs[0].gameObject);
				partnerUIs.Remove(partnerUIs[0]);
			}
		}
		// Lays the grid out again after children were added or destroyed.
		partnerListGrid.Reposition();

		/// <summary>
		/// [교훈] Linq, for문 동시에 사용할 시 List의 RemoveAt, Add 기능 등으로 Enumaration Null 참조 예외 발생 가능성 높음.
		///			join, while, break, continue가 가장 실수가 적고 Enumeration 초기화 함정에서 탈출하기 쉬움.
		/// </summary>
		IPartnerService partnerService_ = TeldatiaModuleManager.dataModule.partnerService;
		// Each partner lands in exactly one of the three lists, so their combined length equals
		// partnerDatas.Count and therefore the pool size.
		for (int idx_ = 0; idx_ < partnerDatas.Count; idx_++) {
			PartnerData partnerData_ = partnerDatas[idx_];
			if (partnerService_.GetMyPartnerByID(partnerData_.id) != null) { //나의 파트너인 경우
				myPartnerIDs.Add(partnerData_.id);
			} else {
				int summonReq_ = TeldatiaModuleManager.dataModule.partnerService.GetPartnerSummonSliceAmount(partnerData_.id);
				Packet.Pack partnerSliceItem_ = TeldatiaModuleManager.dataModule.bagService.FindByItemId(partnerData_.sliceItem.id);
				// A partner is summonable when its bag amount reaches the requirement. For
				// example, 30 slices against a requirement of 30 goes to canSummonPartnerIDs,
				// while 29 goes to canNotSummonPartnerIDs.
				if (partnerSliceItem_.amount < summonReq_) {
					canNotSummonPartnerIDs.Add(partnerData_.id);
				} else {
					canSummonPartnerIDs.Add(partnerData_.id);
				}
			}
		}

		// OrderByDescending is stable, so sorting by id first and then by initialRank puts the
		// highest rank first, with ties kept in ascending id order.
		canSummonPartnerIDs = canSummonPartnerIDs.OrderBy(x => x).ToList();
		canSummonPartnerIDs = canSummonPartnerIDs.OrderByDescending(x => partnerService_.GetPartnerDataByID(x).initialRank).ToList();

		// Besides sorting, this call saves the sort choices to prefs and refreshes
		// switchPartnerReferenceList.
		SortPartnerList(primarySortType, secondarySortType, thirdSortType);
		SetPartnerUIData();
	}

	/// <summary>
	/// Stores and saves the three keys, then reorders only myPartnerIDs. Each LINQ sort is stable
	/// and replaces the list, so the last sort applied dominates. The final order is by job match,
	/// then element match, then the primary key, then ascending id. Keys equal to None are skipped.
	/// </summary>
	public void SortPartnerList(PartnerListSortType primarySortType_, PartnerListSortType secondarySortType_, PartnerListSortType thirdSordType_) {
		primarySortType = primarySortType_;
		secondarySortType = secondarySortType_;
		thirdSortType = thirdSordType_;
		
		TeldatiaModuleManager.playerPrefsModule.SetInt("PrimaryPartnerSystemSortType", (int)primarySortType, true);
		TeldatiaModuleManager.playerPrefsModule.SetInt("SecondaryPartnerSystemSortType", (int)secondarySortType, true);
		TeldatiaModuleManager.playerPrefsModule.SetInt("ThirdPartnerSystemSortType", (int)thirdSortType, true);

		//=== Refer Data ===//
		IPartnerService partnerService_ = TeldatiaModuleManager.dataModule.partnerService;
		// Ascending id is the base order that every later stable sort falls back on for ties.
		myPartnerIDs = myPartnerIDs.OrderBy(x => x).ToList();
		
		//=== 1순위 월드 ===//
		if (primarySortType != PartnerListSortType.None) {	
            // Every primary key sorts descending, so a higher level, star rank, battle power or
            // getTime value comes first. Only owned ids enter this list, so GetMyPartnerByID is
            // looked up for owned partners only.
            switch (primarySortType) {
                case PartnerListSortType.PartnerLv:
					myPartnerIDs = myPartnerIDs.OrderByDescending(x => partnerService_.GetMyPartnerByID(x).lv).ToList();
                    break;
                case PartnerListSortType.StarRank:
					myPartnerIDs = myPartnerIDs.OrderByDescending(x => partnerService_.GetMyPartnerByID(x).starRank).ToList();
                    break;
                case PartnerListSortType.BattlePower:
					myPartnerIDs = myPartnerIDs.OrderByDescending(x => partnerService_.GetMyPartnerTotalAbility(partnerService_.GetMyPartnerByID(x)).battlePower).ToList();
                    break;
                case PartnerListSortType.GetTime:
					myPartnerIDs = myPartnerIDs.OrderByDescending(x => partnerService_.GetMyPartnerByID(x).getTime).ToList();
                    break;
            }
		}

		//=== 3순위 속성 ===//
		if (thirdSortType != PartnerListSortType.None) {
			// Sorting by a bool in descending order puts partners of the chosen element before all
			// others, without reordering within either group.
			switch (thirdSortType) {
                case PartnerListSortType.Earth:
                    myPartnerIDs = myPartnerIDs.OrderByDescending(x => partnerService_.GetPartnerDataByID(x).elementType.id == (int)ElementEnum.Type.Earth).ToList();
                    break;
                case PartnerListSortType.Water:
                    myPartnerIDs = myPartnerIDs.OrderByDescending(x => partnerService_.GetPartnerDataByID(x).elementType.id == (int)ElementEnum.Type.Water).ToList();
                    break;
                case PartnerListSortType.Fire:
                    myPartnerIDs = myPartnerIDs.OrderByDescending(x => partnerService_.GetPartnerDataByID(x).elementType.id == (int)ElementEnum.Type.Fire).ToList();
                    break;
                case PartnerListSortType.Wind:
                    myPartnerIDs = myPartnerIDs.OrderByDescending(x => partnerService_.GetPartnerDataByID(x).elementType.id == (int)ElementEnum.Type.Wind).ToList();
                    break;
            }
		}

		//=== 2순위 속성 ===//
		if (secondarySortType != PartnerListSortType.None) {
            // Applied last, so job match becomes the outermost grouping; job ids 1, 2 and 3 pair
            // with the three job sort types.
            switch (secondarySortType) {
                case PartnerListSortType.Worrior:
                    myPartnerIDs = myPartnerIDs.OrderByDescending(x => partnerService_.GetPartnerDataByID(x).jobType.id == 1).ToList();
                    break;
                case PartnerListSortType.Shooting:
                    myPartnerIDs = myPartnerIDs.OrderByDescending(x => partnerService_.GetPartnerDataByID(x).jobType.id == 2).ToList();
                    break;
                case PartnerListSortType.Magic:
                    myPartnerIDs = myPartnerIDs.OrderByDescending(x => partnerService_.GetPartnerDataByID(x).jobType.id == 3).ToList();
                    break;
            }
        }

		//=== 같이 이동하기 위한 리스트 ===//
        TeldatiaModuleManager.dataModule.partnerService.switchPartnerReferenceList = new List<long>();
        TeldatiaModuleManager.dataModule.partnerService.switchPartnerReferenceList.AddRange(myPartnerIDs);
    }

	/// <summary>
	/// Binds UIs in display order: summonable, then owned, then not summonable. Entry i of the
	/// combined list goes to partnerUIs[i], which relies on the pool matching the combined count.
	/// </summary>
	private void SetPartnerUIData() {
		List<long> partnerIDs_ = new List<long>();
		partnerIDs_.AddRange(canSummonPartnerIDs);
		partnerIDs_.AddRange(myPartnerIDs);
		partnerIDs_.AddRange(canNotSummonPartnerIDs);

		for (int idx_ = 0; idx_ < partnerIDs_.Count; idx_++) {
			partnerUIs[idx_].SetPartner(partnerIDs_[idx_], dbTexture, this);
		}
	}

	/// <summary>
	/// An owned partner opens the detail view and closes the list; an unowned one goes straight to
	/// a summon request.
	/// </summary>
	public void OpenPartnerSelected(long partnerID_) {
		Packet.Partner partner_ = TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerByID(partnerID_);
		if (partner_ == null) { //내 파트너가 아님 -> 뽑기
			SendSummonPartnerPacket(partnerID_);
		} else { //상세
			partnerSystem.OpenPartnerInformationUI(partnerID_);
			ClosePartnerList();
		}
	}

	private void OnBackButtonClickedToDo() {
		IPartnerService partnerService_ = TeldatiaModuleManager.dataModule.partnerService;
		// All owned partners are queued once per new collection, and the flag keeps later exits
		// from queuing them again while it stays set.
		if (partnerService_.IsAchieveNextStarCollection() && partnerService_.IsSyncStarCollectionAbility == false) { //새로운 칭호를 획득했다면
			partnerService_.IsSyncStarCollectionAbility = true;
			foreach (Partner partner_ in partnerService_.partners) {
				partnerService_.AddNeedSyncPartnerID(partner_.id);
			}
		}
		// The sync packet is sent on every exit, whether or not anything was queued above.
		partnerService_.SendPartnerSyncPacket();
		AbilityUpgradeAnimationController.Inst.Destory();
		ViewManager.ChangeViewToPrevView();
	}

	//==== 파트너 소환 ====//
	private void SendSummonPartnerPacket(long partnerId_) {
        // Leaving is blocked until the reveal is dismissed. On success
        // OnSummonPartnerEffectButtonClickedToDo turns these back on. On any nonzero error code
        // the response handler re-enables them.
        backButton.isEnabled = false;
        homeButton.isEnabled = false;
		thisTimeSummonedPartnerID = partnerId_;
		// The reply arrives in OnReceiveSummonPartnerPackerToDo, which reads the
		// thisTimeSummonedPartnerID set just above.
		View.SendPacketToServer<SummonPartnerPacketRes>(new SummonPartnerPacket { partnerId = partnerId_ },
			OnReceiveSummonPartnerPackerToDo,
			true
		);
	}

	private void OnReceiveSummonPartnerPackerToDo(SummonPartnerPacketRes packetRes_) {
		switch (packetRes_.errorCode) {
			// On success the spent slices are deducted locally, using the same requirement that
			// grouped the partner. For example, 50 slices with a requirement of 30 leaves 20. The
			// new partner and crystal are then stored.
			case 0:
				TutorialManager.OnSummonCompleted(packetRes_.partner.id);
				TeldatiaModuleManager.audioMoule.PlaySE("se_partner_getin");
				//=== 소환을 위해 소진한 Slice 연산 ===//
				PartnerData partnerData_ = TeldatiaModuleManager.dataModule.partnerService.GetPartnerDataByID(thisTimeSummonedPartnerID);
				Packet.Pack partnerSlicePack_ = TeldatiaModuleManager.dataModule.bagService.FindByItemId(partnerData_.sliceItem.id);
				int summonReq_ = TeldatiaModuleManager.dataModule.partnerService.GetPartnerSummonSliceAmount(partnerData_.id);
				TeldatiaModuleManager.dataModule.bagService.DecreaseItemAmount(partnerSlicePack_.id, summonReq_);
				//=== 소환 및 저장 ===//
				Partner summonedPartner_ = packetRes_.partner;
				TeldatiaModuleManager.dataModule.partnerService.AddNewPartner(summonedPartner_);
				TeldatiaModuleManager.dataModule.bagService.AddItem(packetRes_.partnerCrystal, true);
				//파트너 리스트 갱신, ID 저장
				if (myPartnerIDs.Contains(summonedPartner_.id) == false) {
					myPartnerIDs.Add(summonedPartner_.id);
					SortPartnerList(primarySortType, secondarySortType, thirdSortType);
				}
				// Started by name because Unity can only stop a coroutine by name if it was
				// started by name.
				StartCoroutine("WaitOpenButton");
				break;
			// These two codes show an error window; any other nonzero code only unlocks the
			// buttons.
			case -100502:
			case -100501:
				NewMessageWindow.ErrorCode(TeldatiaModuleManager.dataModule.GetGameText("ERROR_WINDOW_TITLE"), packetRes_.errorCode);
				backButton.isEnabled = true;
				homeButton.isEnabled = true;
				break;
			default:
				backButton.isEnabled = true;
				homeButton.isEnabled = true;
				break;
		}
	}

	/// <summary>
	/// Plays the reveal. It loads the model and effects on first use and shows the burst, then
	/// drops the model into view. After about two seconds (one frame, 0.5 s, then 0.5 s and 1 s) it
	/// shows the top light and allows a tap to dismiss.
	/// </summary>
	private IEnumerator WaitOpenButton() {
		summonPartnerObject.SetActive(true);
		summonPartnerEffectButton.enabled = false; //코르틴으로 인한 필연적인 버튼블록이라 fadeBox로 부족.
		GameObject summonFlashEffectObject_ = null;
		GameObject explosionEffectObject_ = null;
		GameObject topLightEffectObject_ = null;
        GameObject featherEffectObject_ = null;

		Partner partner_ = TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerByID(thisTimeSummonedPartnerID);
		summonMessage.text = TeldatiaModuleManager.dataModule.GetGameText("PARTNER_SUMMON_MESSAGE", partner_.detail.name);
		//=== 첫 소환인 경우 ===//
		if (summonPartnerModel == null) {
			// The model is parented to the off-screen camera and starts above view at y 5; it
			// moves to y -1.4 once the start animation has begun.
			yield return StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset(partner_.detail.model, (prefab) => {
				if (prefab == null) { return; }
				summonPartnerModel = CreateUtils.CreateByPrefab(prefab, summonPartnerModelCamera.transform);
				summonPartnerModel.transform.localPosition = new Vector3(0, 5.0f, 10);
				summonPartnerModel.transform.localEulerAngles = new Vector3(0, 180, 0);
			}));

			// The show effect is parented to the model, so it follows the model's position.
			yield return StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset("SummonShowEffect", (effectPrefab) => {
				if (effectPrefab == null) { return; }
				effectPrefab = CreateUtils.CreateByPrefab(effectPrefab, summonPartnerModel.transform);
				effectPrefab.transform.localPosition = new Vector3(0, 0, 0);
			}));

			yield return StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset("ShowTime_Soul", (prefab) => {
				explosionEffectObject_ = CreateUtils.CreateByPrefab(prefab, summonPartnerModelCamera.transform);
				explosionEffectObject_.transform.localPosition = new Vector3(0, -2.2f, 10);
				explosionEffectObject_.SetActive(false);
			}));

			yield return StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset("ShowTime_Golden", (prefab) => {
				topLightEffectObject_ = CreateUtils.CreateByPrefab(prefab, summonPartnerModel.transform);
				topLightEffectObject_.SetActive(false);
			}));
        }
        explosionEffectObject_.SetActive(true);

        summonPartnerModel.GetComponent<Animator>().Play("Kacha_Start");
        yield return 0; //애니메이터가 재생될때까지 잠깐 대기함.
		summonPartnerModel.transform.localPosition = new Vector3(0, -1.4f, 10);
		yield return new WaitForSeconds(0.5f);
		explosionEffectObject_.SetActive(false);

        //=== 크리스탈 경우 NEW모델의 날개를 추가함 ===//
        if (summonPartnerWingModel != null) {
			yield return new WaitForSeconds(1.3f);
            summonPartnerWingModel.SetActive(true); //bool을 사용해도 됨.
        }

        yield return new WaitForSeconds(0.5f);
		yield return new WaitForSeconds(1f);
		topLightEffectObject_.SetActive(true);
		// Re-enabling the full-screen button is the only way forward, since back and home stay
		// disabled until it is tapped.
		summonPartnerEffectButton.enabled = true;
	}

	/// <summary>
	/// 파트너 소환 효과가 진행중에만 Window를 Close할 수 있음.
	/// coroutine 초기화 0 대신 StopCoroutine(함수명)으로 작성 바람.
	/// </summary>
	private void OnSummonPartnerEffectButtonClickedToDo() {
		summonPartnerObject.SetActive(false);
		summonPartnerModel.transform.localPosition = new Vector3(0, 5.0f, 10);
		if (summonPartnerModel != null) {
			DestroyImmediate(summonPartnerModel);
		}
        StopCoroutine("WaitOpenButton");
        backButton.isEnabled = true;
        homeButton.isEnabled = true;

        // The id is passed on before it is reset to -1.
        partnerSystem.OpenPartnerInformationUI(thisTimeSummonedPartnerID);
		thisTimeSummonedPartnerID = -1;
		ClosePartnerList();
	}

	private void OpenStarCollectionInfoWindowButtonClickedToDo() {
		achieveNewStarCollectionHint.SetActive(false); //MY_PARTNER_SCENE 서버통신 이전에 안내 Off
		starCollectionInfoWindow.OpenStarCollectionInfoWindow();
	}

	/// <summary>
	/// The sort window returns the chosen keys through OnClose; sorting and then rebinding applies
	/// them to the grid right away.
	/// </summary>
	private void OnOpenSelectSortConditionWindowButtonClickedToDo() {
		System.Action<PartnerListSortType, PartnerListSortType, PartnerListSortType> OnClose = new System.Action<PartnerListSortType, PartnerListSortType, PartnerListSortType>((primarySortType_, secondarySortType_, thirdSortType_) => {
			SortPartnerList(primarySortType_, secondarySortType_, thirdSortType_);
			SetPartnerUIData();
		});
		selectSortConditionWindow.OpenByScene(primarySortType, secondarySortType, thirdSortType, OnClose);
	}
}

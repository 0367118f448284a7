/*
 * Runs the kacha screen: loads machine data from the server, pre-builds partner models and CG
 * objects into pools, and sends draw requests. Initialize asks for the kacha version and fetches
 * full data only when the cached version differs or details were never fetched. It then builds the
 * first partner, the first job's equipment CGs and the church. OnStart lays out one KachaObject
 * per machine, shows the menu and builds the remaining resources a frame later. Other code takes
 * pooled objects with the Get methods and returns them with the Recycle methods, keyed by partner
 * id, holy item id or job type. The static Inst is set during Initialize and cleared on destroy.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Packet;
using Newtonsoft.Json;

public class KachaSystem : View
{
	/// <summary>
	/// Selects what ChangePage shows: Menu turns on kachaMenu only, and Kacha turns on the
	/// kachaAnim object only.
	/// </summary>
	public enum KachaSystemPage
	{
		Menu = 0,
		Kacha = 1
	}

	private const string CHURCH_ASSET = "map_church";

	[SerializeField]
	private Transform modelParent;

	/// <summary>
	/// Pools of hidden, pre-built models. Partner models use the partner id as key. Each holy
	/// treasure item uses its item id for the treasure alone and the negated id for a partner
	/// wearing it.
	/// </summary>
	private Dictionary<long, Stack<GameObject>> modelDict;

	/// <summary>
	/// Pools of hidden CG objects per partner id, filled by CreateCGs and drained by GetCG.
	/// </summary>
	private Dictionary<long, Stack<GameObject>> cgDict;

	/// <summary>
	/// Pools of hidden equipment CG transforms per job id (the equipment item's lockType). CGs of
	/// several partners of one job share a stack.
	/// </summary>
	private Dictionary<int, Stack<Transform>> equipCgDict;

	private KachaChurch church;

	/// <summary>
	/// Partners that the machines display, resolved from their ids. Ids without partner data are
	/// logged and dropped. The first entry is built during Initialize and the rest in
	/// DelayLoadResource.
	/// </summary>
	private List<PartnerData> showPartnerDatas;

	/// <summary>
	/// Maps a job id to the partners whose CGs represent that job's equipment. When several
	/// machines list the same job, each adds its own picks to the same list.
	/// </summary>
	private Dictionary<int, List<PartnerData>> showEquipmentPartners;

	/// <summary>
	/// Parallel to showHolyAssetIds: the partner at index i wears the holy treasure at index i in
	/// CreateHolyTreasureModels.
	/// </summary>
	private List<PartnerData> showHolyPartner = new List<PartnerData>();

	private List<ItemData> showHolyAssetIds = new List<ItemData>();

	[SerializeField]
	private GameObject kachaMenu;

	[SerializeField]
	private KachaCameraManager kachaCameraManager;

	[SerializeField]
	private ShowItemCount topCoinObject;

	[SerializeField]
	private TeldatiaWrapContent kachaWrapContent;

	[SerializeField]
	private KachaAnim kachaAnim;

	[SerializeField]
	private GameObject activityKachaScrollButton;

	[SerializeField]
	private GameObject normalKachaScrollButton;

	[SerializeField]
	private GameObject normalActivityKachaScrollButton;

	[SerializeField]
	private GameObject friendlyKachaScrollButton;

	[SerializeField]
	private GameObject equipKachaScrollButton;

	public KachaDetailWindow KachaDetailWindow;

	[SerializeField]
	private KachaCourseWindow kachaCourseWindow;

	/// <summary>
	/// Machine details in service order. Scroll indices, the category buttons and UpdateTopCoinShow
	/// all index this list.
	/// </summary>
	private List<Packet.KachaDetail> kachaList;

	[Tooltip("轉蛋列表排列元件")]
	public UIGrid kachaGrid;

	[Tooltip("換頁控制元件")]
	public MovePageController kachaListController;

	[Tooltip("活動用物件，顯示開關用")]
	public GameObject rankTop;

	[Tooltip("活動排名")]
	public UILabel rankLabel;

	[Tooltip("活動積分")]
	public UILabel rankPointLabel;

	[Tooltip("活動榜單轉跳按鈕")]
	public UIButton GotoChartsbtn;

	private List<KachaObject> kachaObjectList = new List<KachaObject>();

	[Tooltip("是否初始10抽必中角色")]
	public bool IsDefaultTenPartner;

	public static KachaSystem Inst { get; private set; }

	public static KachaCameraManager KachaCameraManager
	{
		get
		{
			// Yields null when no KachaSystem instance is currently registered.
			return (!(Inst != null)) ? null : Inst.kachaCameraManager;
		}
	}

	public KachaAnim GetKachaAnim()
	{
		return kachaAnim;
	}

	/// <summary>
	/// Steps run in order: base setup, hide menu and animation, version check, optional full data
	/// fetch, then LoadResources, which needs kachaList to be set.
	/// </summary>
	public override IEnumerator Initialize(object param)
	{
		yield return StartCoroutine(base.Initialize(param));
		Inst = this;
		kachaMenu.SetActive(value: false);
		kachaAnim.gameObject.SetActive(value: false);
		kachaCameraManager.gameObject.SetActive(value: true);
		KachaDetailWindow.OnClose();
		// Polled once per frame below. Each server callback clears it to resume the coroutine.
		bool isSendToServer = true;
		KachaVerCheckPacketRes kachaVerCheckPacketRes = null;
		Action<KachaVerCheckPacketRes> kachaVerCheckResponceEvent = delegate(KachaVerCheckPacketRes _kachaVerCheckPacketRes)
		{
			kachaVerCheckPacketRes = _kachaVerCheckPacketRes;
			isSendToServer = false;
			dataModule.kachaService.SaveVersionPacketRes(kachaVerCheckPacketRes);
			UpdateAllKachaFreeTime(kachaVerCheckPacketRes);
		};
		SendPacketToServer(new KachaVerCheckPacket(), kachaVerCheckResponceEvent);
		while (isSendToServer)
		{
			yield return null;
		}
		// The full data request is sent only when the saved version differs from the server's or
		// IsGetDetail is still false. Otherwise the cached service data is used as is.
		if (!dataModule.kachaService.GetKachaVersion().Equals(kachaVerCheckPacketRes.version) || !dataModule.kachaService.IsGetDetail)
		{
			dataModule.kachaService.IsGetDetail = true;
			isSendToServer = true;
			Action<KachaGetDataPacketRes> kachaGetDataResponceEvent = delegate(KachaGetDataPacketRes kachaGetDataPacketRes)
			{
				// The service is cleared, then filled with the full data, and then the version
				// response is merged on top. The home page hint is set from the fresh data last.
				dataModule.kachaService.ClearData();
				dataModule.kachaService.MergeKachaGetDataPacketRes(kachaGetDataPacketRes);
				dataModule.kachaService.MergeKachaVerCheckPacketRes(kachaVerCheckPacketRes);
				dataModule.homepageService.SetupHints(SystemIdEnum.KACHA, dataModule.kachaService.HasFreeKacha());
				isSendToServer = false;
			};
			SendPacketToServer(new KachaGetDataPacket(), kachaGetDataResponceEvent);
		}
		// When no full fetch was sent, the flag is already false and this loop ends at once.
		while (isSendToServer)
		{
			yield return null;
		}
		kachaList = dataModule.kachaService.GetKachaList();
		yield return StartCoroutine(LoadResources());
	}

	/// <summary>
	/// The list is laid out and the menu shown before the deferred resources build. Each
	/// KachaObject then runs UpdateModel so it can take models that only reached the pools in that
	/// second pass.
	/// </summary>
	protected override IEnumerator OnStart(object param)
	{
		yield return StartCoroutine(ShowKachaList());
		ChangePage(KachaSystemPage.Menu);
		yield return StartCoroutine(DelayLoadResource());
		foreach (KachaObject kachaObject in kachaObjectList)
		{
			kachaObject.UpdateModel();
		}
	}

	protected override void OverrideOnDestroy()
	{
		base.OverrideOnDestroy();
		View.RemovePacketHandler<KachaPacketRes>();
		View.RemovePacketHandler<KachaVerCheckPacketRes>();
		View.RemovePacketHandler<KachaGetDataPacketRes>();
		Inst = null;
	}

	private IEnumerator ShowKachaList()
	{
		// The callback builds objects from the end of kachaList backwards and then hands them to
		// the page controller in reverse again. For kachaList [A,B,C] it creates C_000, B_001,
		// A_002 and adds A, B, C to the controller.
		yield return StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset(typeof(KachaObject).Name, (GameObject prefab) =>
		{
			kachaObjectList.Clear();
			for (int i = 0; i < kachaList.Count; i++)
			{
				KachaObject kachaObject = CreateUtils.CreateByPrefab<KachaObject>(prefab, kachaGrid.transform);
				kachaObject.Init(kachaList[kachaList.Count - i - 1]);
				// Zero padding keeps the suffixes in creation order when compared as text, so
				// "_002" sorts before "_010".
				kachaObject.gameObject.name += string.Format("_{0}", i.ToString().PadLeft(3, '0'));
				kachaObjectList.Add(kachaObject);
			}
			for (int j = kachaObjectList.Count - 1; j >= 0; j--)
			{
				kachaListController.AddGameObject(kachaObjectList[j].gameObject);
			}
			kachaGrid.Reposition();
			// Moves to the first machine of kachaList and sets the top currency display for it.
			ScrollToIndex(0);
		}));
		UpdateButtonActivityImg();
		yield return null;
	}

	/// <summary>
	/// Shows each category's scroll button only when some machine of that category exists. The
	/// first matching machine in kachaList decides whether the button's activity flag is lit.
	/// </summary>
	public void UpdateButtonActivityImg()
	{
		Packet.KachaDetail activityKacha = kachaList.FirstOrDefault((Packet.KachaDetail x) => Constants.KachaPlayerPrefs.IsActivityKacha(x.kachaType));
		bool hasActivityKacha = activityKacha != null;
		activityKachaScrollButton.SetActive(hasActivityKacha);
		if (hasActivityKacha)
		{
			ShowActivityFlagInButton(activityKachaScrollButton, activityKacha);
		}
		Packet.KachaDetail normalKacha = kachaList.FirstOrDefault((Packet.KachaDetail x) => Constants.KachaPlayerPrefs.IsShopCoinKacha(x.kachaType));
		if (normalKacha != null)
		{
			// Until tutorial progress passes the threshold, the plain normal button is always
			// used. After it, a ShopCoinFalse machine switches to the activity variant button.
			if (TeldatiaModuleManager.dataModule.tutorialService.progress > TutorialManager.Inst.dontShowActivityNormalKacha)
			{
				bool isActivityNormalKacha = normalKacha.kachaType == (int)Constants.KachaPlayerPrefs.KachaType.ShopCoinFalse;
				normalKachaScrollButton.SetActive(!isActivityNormalKacha);
				normalActivityKachaScrollButton.SetActive(isActivityNormalKacha);
				if (isActivityNormalKacha)
				{
					ShowActivityFlagInButton(normalActivityKachaScrollButton, normalKacha);
				}
				else
				{
					ShowActivityFlagInButton(normalKachaScrollButton, normalKacha);
				}
			}
			else
			{
				normalKachaScrollButton.SetActive(value: true);
				normalActivityKachaScrollButton.SetActive(value: false);
				ShowActivityFlagInButton(normalKachaScrollButton, normalKacha);
			}
		}
		else
		{
			normalKachaScrollButton.SetActive(value: false);
			normalActivityKachaScrollButton.SetActive(value: false);
		}
		Packet.KachaDetail equipKacha = kachaList.FirstOrDefault((Packet.KachaDetail x) => Constants.KachaPlayerPrefs.IsEquipKacha(x.kachaType));
		bool hasEquipKacha = equipKacha != null;
		equipKachaScrollButton.SetActive(hasEquipKacha);
		if (hasEquipKacha)
		{
			ShowActivityFlagInButton(equipKachaScrollButton, equipKacha);
		}
		Packet.KachaDetail friendKacha = kachaList.FirstOrDefault((Packet.KachaDetail x) => Constants.KachaPlayerPrefs.IsFriendKacha(x.kachaType));
		bool hasFriendKacha = friendKacha != null;
		friendlyKachaScrollButton.SetActive(hasFriendKacha);
		if (hasFriendKacha)
		{
			ShowActivityFlagInButton(friendlyKachaScrollButton, friendKacha);
		}
	}

	/// <summary>
	/// Gathers every resource the machines may display, then builds only the first partner, the
	/// first job entry and the church. The rest is left to DelayLoadResource. Holy treasure items
	/// are only collected here and built in the deferred pass.
	/// </summary>
	private IEnumerator LoadResources()
	{
		List<long> showPartnerIds = new List<long>();
		foreach (Packet.KachaDetail kachaDetail in kachaList)
		{
			showPartnerIds.AddRange(kachaDetail.ShowPartnerIds());
		}
		showPartnerDatas = new List<PartnerData>();
		foreach (long id in showPartnerIds)
		{
			PartnerData partnerData = TeldatiaModuleManager.dataModule.partnerService.GetPartnerDataByID(id);
			if (partnerData == null)
			{
				TeldatiaDebug.LogWarning("KachaSystem.LoadResources()：角色「" + id + "」為null！");
			}
			else
			{
				showPartnerDatas.Add(partnerData);
			}
		}
		showEquipmentPartners = new Dictionary<int, List<PartnerData>>();
		foreach (Packet.KachaDetail kachaDetail in kachaList)
		{
			// Friend machines add no equipment CGs or holy treasures.
			if (Constants.KachaPlayerPrefs.IsFriendKacha(kachaDetail.kachaType))
			{
				continue;
			}
			List<ItemData> showEquipmentItemDatas = kachaDetail.ShowEquipmentItemDatas();
			// Tracks jobs already handled within this machine only. The same job in another
			// machine gets a fresh random pick that is appended to the existing list.
			List<int> handled = new List<int>();
			foreach (ItemData item in showEquipmentItemDatas)
			{
				if (item.type == (int)Constants.ItemType.EQUIPMENT)
				{
					if (handled.Contains(item.lockType))
					{
						continue;
					}
					List<PartnerData> jobPartners = (from x in TeldatiaModuleManager.dataModule.LoadSourceData<PartnerData>()
						where x.jobType != null && x.jobType.id == item.lockType
						select x).ToList();
					if (jobPartners == null || jobPartners.Count <= 0)
					{
						continue;
					}
					List<PartnerData> pickedPartners = new List<PartnerData>();
					// This draws random partners of the job until three distinct ones with a CG
					// asset (cgAssetId not "-1") are found, or as many as the job has.
					int need = Math.Min(3, jobPartners.Where((PartnerData x) => x.cgAssetId != "-1").Distinct().Count());
					while (pickedPartners.Count < need)
					{
						PartnerData candidate = jobPartners[UnityEngine.Random.Range(0, jobPartners.Count)];
						if (candidate.cgAssetId != "-1" && !pickedPartners.Contains(candidate))
						{
							pickedPartners.Add(candidate);
						}
					}
					handled.Add(item.lockType);
					if (showEquipmentPartners.ContainsKey(item.lockType))
					{
						showEquipmentPartners[item.lockType].AddRange(pickedPartners);
					}
					else
					{
						showEquipmentPartners.Add(item.lockType, pickedPartners);
					}
				}
				else if (item.type == (int)Constants.ItemType.HOLY_TREASURE)
				{
					showHolyAssetIds.Add(item);
					// The holy treasure is paired with a random displayed partner or, when there
					// are none, with a random owned partner's detail.
					if (showPartnerDatas.Count > 0)
					{
						showHolyPartner.Add(showPartnerDatas[UnityEngine.Random.Range(0, showPartnerDatas.Count)]);
					}
					else
					{
						Packet.Partner[] partners = TeldatiaModuleManager.dataModule.partnerService.partners;
						showHolyPartner.Add(partners[UnityEngine.Random.Range(0, partners.Length)].detail);
					}
				}
			}
		}
		// Take(1) takes the first dictionary entry in enumeration order. The holy list is empty,
		// so the first pass builds no holy models. isChurch adds the church.
		yield return StartCoroutine(LoadResourceRange(showPartnerDatas.Take(1).ToList(), showEquipmentPartners.Take(1).ToDictionary((KeyValuePair<int, List<PartnerData>> x) => x.Key, (KeyValuePair<int, List<PartnerData>> x) => x.Value), new List<ItemData>(), isChurch: true));
	}

	/// <summary>
	/// One AssetWork serves the whole pass. All prefabs are queued and awaited first, then
	/// instantiated into the pools. The church is built last and only when isChurch is set.
	/// </summary>
	private IEnumerator LoadResourceRange(List<PartnerData> showPartnerDatas, Dictionary<int, List<PartnerData>> showEquipmentPartners, List<ItemData> showHoly, bool isChurch)
	{
		AssetWork work = TeldatiaModuleManager.assetModule.CreateWork();
		yield return StartCoroutine(LoadPrefab(work, showPartnerDatas, showEquipmentPartners, showHoly, isChurch));
		yield return StartCoroutine(CreateModels(work, showPartnerDatas));
		yield return StartCoroutine(CreateCGs(work, showPartnerDatas));
		yield return StartCoroutine(CreateEquipmentCGs(work, showEquipmentPartners));
		// Holy partners come from the showHolyPartner field by index, matching the position of
		// each item in showHoly.
		yield return StartCoroutine(CreateHolyTreasureModels(work, showHoly, showHolyPartner));
		if (isChurch)
		{
			yield return StartCoroutine(CreateChurch(work));
		}
	}

	/// <summary>
	/// After one frame, this builds what the first pass skipped: every partner and job entry but
	/// the first, plus all holy treasures. The church is not built again.
	/// </summary>
	private IEnumerator DelayLoadResource()
	{
		yield return null;
		yield return StartCoroutine(LoadResourceRange(showPartnerDatas.Skip(1).ToList(), showEquipmentPartners.Skip(1).ToDictionary((KeyValuePair<int, List<PartnerData>> x) => x.Key, (KeyValuePair<int, List<PartnerData>> x) => x.Value), showHolyAssetIds, isChurch: false));
	}

	/// <summary>
	/// Queues the model, CG and base treasure asset of each partner, the model of each holy
	/// partner, the CGs of the equipment partners and each holy treasure's asset. Duplicates are
	/// removed within each group only.
	/// </summary>
	private IEnumerator LoadPrefab(AssetWork assetWork, List<PartnerData> showPartnerDatas, Dictionary<int, List<PartnerData>> showEquipmentPartners, List<ItemData> showHolyTreasures, bool isChurch)
	{
		List<string> assetIds = showPartnerDatas.Select((PartnerData x) => x.model).Distinct().ToList();
		assetIds.AddRange(showPartnerDatas.Select((PartnerData x) => x.cgAssetId).Distinct().ToList());
		assetIds.AddRange(showPartnerDatas.Select((PartnerData x) => x.paraclete.baseTreasure).Distinct().ToList());
		assetIds.AddRange(showHolyPartner.Select((PartnerData x) => x.model).Distinct().ToList());
		foreach (List<PartnerData> value in showEquipmentPartners.Values)
		{
			assetIds.AddRange(value.Select((PartnerData x) => x.cgAssetId).Distinct().ToList());
		}
		IHolyTreasureService holyTreasureService = TeldatiaModuleManager.dataModule.holyTreasureService;
		foreach (ItemData item in showHolyTreasures)
		{
			HallowsData holyTreasureData = holyTreasureService.GetHolyTreasureData(item.value);
			assetIds.Add(holyTreasureData.assetId);
		}
		foreach (string assetId in assetIds)
		{
			assetWork.Add(assetId);
		}
		if (isChurch)
		{
			assetWork.Add("map_church");
		}
		// Waits until all queued assets can be loaded from the work.
		yield return TeldatiaThread.inst.StartCoroutine(assetWork.Wait());
	}

	/// <summary>
	/// Builds one idle model per partner, with the base treasure under its TreasureRoot when both
	/// exist, and pushes it to that partner's stack. Partners whose model prefab is missing are
	/// skipped without a log.
	/// </summary>
	private IEnumerator CreateModels(AssetWork assetWork, List<PartnerData> showPartners)
	{
		foreach (PartnerData showPartner in showPartners)
		{
			GameObject modelPrefab = assetWork.Load<GameObject>(showPartner.model);
			if (!(modelPrefab == null))
			{
				GameObject model = CreateUtils.CreateByPrefab(modelPrefab, modelParent);
				Animator animator = model.GetComponent<Animator>();
				animator.Play("Idle");
				TreasureRoot treasureRoot = model.GetComponentInChildren<TreasureRoot>();
				if (treasureRoot != null)
				{
					GameObject treasurePrefab = assetWork.Load<GameObject>(showPartner.paraclete.baseTreasure);
					if (treasurePrefab == null)
					{
						TeldatiaDebug.LogWarning("Treasure Prefab not found in assetWork");
					}
					else
					{
						CreateUtils.CreateByPrefab(treasurePrefab, treasureRoot.transform);
					}
				}
				// Each model stays active for two frames before it is hidden and pooled, so
				// pooling N models takes at least 2N frames.
				yield return null;
				yield return null;
				model.SetActive(value: false);
				if (modelDict == null)
				{
					modelDict = new Dictionary<long, Stack<GameObject>>();
				}
				if (modelDict.ContainsKey(showPartner.id))
				{
					modelDict[showPartner.id].Push(model);
					continue;
				}
				Stack<GameObject> stack = new Stack<GameObject>();
				stack.Push(model);
				modelDict.Add(showPartner.id, stack);
			}
		}
	}

	/// <summary>
	/// Works like CreateModels for CG prefabs but builds everything within a single frame. Missing
	/// CG prefabs are skipped.
	/// </summary>
	private IEnumerator CreateCGs(AssetWork assetWork, List<PartnerData> showPartners)
	{
		foreach (PartnerData showPartner in showPartners)
		{
			GameObject cgPrefab = assetWork.Load<GameObject>(showPartner.cgAssetId);
			if (cgPrefab == null)
			{
				continue;
			}
			GameObject cg = CreateUtils.CreateByPrefab(cgPrefab, modelParent);
			cg.SetActive(value: false);
			if (cgDict == null)
			{
				cgDict = new Dictionary<long, Stack<GameObject>>();
			}
			if (cgDict.ContainsKey(showPartner.id))
			{
				cgDict[showPartner.id].Push(cg);
				continue;
			}
			Stack<GameObject> stack = new Stack<GameObject>();
			stack.Push(cg);
			cgDict.Add(showPartner.id, stack);
		}
		yield break;
	}

	/// <summary>
	/// CGs are pooled by job key, not by partner, so GetEquipmentCG draws from every partner picked
	/// for that job.
	/// </summary>
	private IEnumerator CreateEquipmentCGs(AssetWork assetWork, Dictionary<int, List<PartnerData>> showEquipmentPartners)
	{
		foreach (KeyValuePair<int, List<PartnerData>> showEquipmentPartner in showEquipmentPartners)
		{
			foreach (PartnerData item in showEquipmentPartner.Value)
			{
				GameObject cgPrefab = assetWork.Load<GameObject>(item.cgAssetId);
				if (cgPrefab == null)
				{
					continue;
				}
				GameObject cg = CreateUtils.CreateByPrefab(cgPrefab, modelParent);
				cg.SetActive(value: false);
				if (equipCgDict == null)
				{
					equipCgDict = new Dictionary<int, Stack<Transform>>();
				}
				if (equipCgDict.ContainsKey(showEquipmentPartner.Key))
				{
					equipCgDict[showEquipmentPartner.Key].Push(cg.transform);
					continue;
				}
				Stack<Transform> stack = new Stack<Transform>();
				stack.Push(cg.transform);
				equipCgDict.Add(showEquipmentPartner.Key, stack);
			}
		}
		yield break;
	}

	/// <summary>
	/// If the church prefab is missing, church stays null and ChangePage skips the idle animation.
	/// The instance copies the prefab's local position and rotation under kachaAnim.church.
	/// </summary>
	private IEnumerator CreateChurch(AssetWork assetWork)
	{
		GameObject churchPrefab = assetWork.Load<GameObject>("map_church");
		if (churchPrefab == null)
		{
			yield break;
		}
		church = CreateUtils.CreateByPrefab<KachaChurch>(churchPrefab, kachaAnim.church);
		church.transform.localPosition = churchPrefab.transform.localPosition;
		church.transform.rotation = churchPrefab.transform.rotation;
		church.gameObject.SetActive(value: true);
	}

	/// <summary>
	/// For each holy item i, builds partner i with its base treasure, clones that assembly, and
	/// attaches the holy treasure under the clone's WingRoot. The temporary original is then
	/// destroyed. After two frames the clones are pooled under the negated item id, and standalone
	/// treasure models are pooled under the item id. For example, item 42 yields a wearing partner
	/// at -42 and the treasure alone at 42.
	/// </summary>
	private IEnumerator CreateHolyTreasureModels(AssetWork assetWork, List<ItemData> holyItemDatas, List<PartnerData> showPartner)
	{
		List<HallowsData> holyTreasure = new List<HallowsData>();
		for (int j = 0; j < holyItemDatas.Count; j++)
		{
			holyTreasure.Add(TeldatiaModuleManager.dataModule.holyTreasureService.GetHolyTreasureData(holyItemDatas[j].value));
		}
		List<GameObject> createList = new List<GameObject>();
		for (int i = 0; i < holyTreasure.Count; i++)
		{
			GameObject modelPrefab = assetWork.Load<GameObject>(showPartner[i].model);
			if (modelPrefab == null)
			{
				TeldatiaDebug.LogWarning("Partner Model load error " + showPartner[i].model);
				// Leaves the whole coroutine, so no item of this call reaches the pools.
				yield break;
			}
			GameObject model = CreateUtils.CreateByPrefab(modelPrefab, modelParent);
			TreasureRoot treasureRoot = model.GetComponentInChildren<TreasureRoot>();
			if (treasureRoot == null)
			{
				TeldatiaDebug.LogWarning("TreasureRoot not found " + showPartner[i].model);
			}
			else
			{
				GameObject treasurePrefab = assetWork.Load<GameObject>(showPartner[i].paraclete.baseTreasure);
				if (treasurePrefab == null)
				{
					TeldatiaDebug.LogWarning("Treasure Prefab not found " + showPartner[i].paraclete.baseTreasure);
				}
				else
				{
					CreateUtils.CreateByPrefab(treasurePrefab, treasureRoot.transform);
					TeldatiaDebug.LogWarning("Create Weapon Success");
				}
			}
			// The clone is taken after the base treasure was attached, so it carries that treasure
			// too.
			GameObject partnerModel = CreateUtils.CreateByPrefab(model, modelParent);
			GameObject holyTreasureModel = assetWork.Load<GameObject>(holyTreasure[i].assetId);
			GameObject wingRoot_ = partnerModel.FindInChildrenTrue("WingRoot");
			GameObject wingModel = CreateUtils.CreateByPrefab(holyTreasureModel, wingRoot_.transform);
			createList.Add(partnerModel);
			partnerModel.GetComponent<Animator>().Play("Idle");
			UnityEngine.Object.Destroy(model);
		}
		yield return null;
		yield return null;
		for (int i = 0; i < holyTreasure.Count; i++)
		{
			createList[i].SetActive(value: false);
			if (modelDict == null)
			{
				modelDict = new Dictionary<long, Stack<GameObject>>();
			}
			if (modelDict.ContainsKey(holyItemDatas[i].id * -1))
			{
				modelDict[holyItemDatas[i].id * -1].Push(createList[i]);
				continue;
			}
			Stack<GameObject> stack = new Stack<GameObject>();
			stack.Push(createList[i]);
			modelDict.Add(holyItemDatas[i].id * -1, stack);
		}
		for (int i = 0; i < holyTreasure.Count; i++)
		{
			GameObject holyTreasureModel = assetWork.Load<GameObject>(holyTreasure[i].assetId);
			GameObject HolyTreasureOnly = CreateUtils.CreateByPrefab(holyTreasureModel, modelParent);
			HolyTreasureOnly.SetActive(value: false);
			if (modelDict.ContainsKey(holyItemDatas[i].id))
			{
				modelDict[holyItemDatas[i].id].Push(HolyTreasureOnly);
				continue;
			}
			Stack<GameObject> stack = new Stack<GameObject>();
			stack.Push(HolyTreasureOnly);
			modelDict.Add(holyItemDatas[i].id, stack);
		}
	}

	/// <summary>
	/// True only when the partner's stack exists and holds at least one model.
	/// </summary>
	public bool PeekModel(long partnerId)
	{
		if (modelDict == null)
		{
			return false;
		}
		if (!modelDict.ContainsKey(partnerId))
		{
			return false;
		}
		if (modelDict[partnerId] == null || modelDict[partnerId].Count <= 0)
		{
			return false;
		}
		return true;
	}

	public bool PeekCG(long partnerId)
	{
		if (cgDict == null)
		{
			return false;
		}
		if (!cgDict.ContainsKey(partnerId))
		{
			return false;
		}
		if (cgDict[partnerId] == null || cgDict[partnerId].Count <= 0)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// The popped model belongs to the caller until it is handed back through RecycleModel. The
	/// result is null when the pool is empty.
	/// </summary>
	public GameObject GetModel(long partnerId)
	{
		if (!PeekModel(partnerId))
		{
			return null;
		}
		return modelDict[partnerId].Pop();
	}

	public GameObject GetCG(long partnerId)
	{
		if (!PeekCG(partnerId))
		{
			return null;
		}
		return cgDict[partnerId].Pop();
	}

	/// <summary>
	/// Shuffles the job's pool, takes up to three CGs whose object names differ, and puts the rest
	/// back in a new stack. For the shuffled order a,b,a,c,d it picks a, b and c. It returns the
	/// second a because it repeats a name, and d because three are already taken. The result is
	/// null when the job has no pooled CGs.
	/// </summary>
	public List<Transform> GetEquipmentCG(int jobType)
	{
		if (equipCgDict == null)
		{
			return null;
		}
		if (!equipCgDict.ContainsKey(jobType))
		{
			return null;
		}
		if (equipCgDict[jobType] == null || equipCgDict[jobType].Count <= 0)
		{
			return null;
		}
		List<Transform> cgs = equipCgDict[jobType].ToList();
		List<Transform> shuffledCgs = new List<Transform>();
		System.Random random = new System.Random();
		foreach (Transform cg in cgs)
		{
			// Inserting each item at a random position from 0 to Count produces a random order.
			shuffledCgs.Insert(random.Next(shuffledCgs.Count + 1), cg);
		}
		List<Transform> pickedCgs = new List<Transform>();
		equipCgDict[jobType] = new Stack<Transform>();
		foreach (Transform cg in shuffledCgs)
		{
			if (pickedCgs.Count >= 3)
			{
				equipCgDict[jobType].Push(cg);
			}
			else if (pickedCgs.FirstOrDefault((Transform x) => x.name == cg.name) != null)
			{
				equipCgDict[jobType].Push(cg);
			}
			else
			{
				pickedCgs.Add(cg);
			}
		}
		return pickedCgs;
	}

	/// <summary>
	/// Hides the model and moves it under modelParent at the origin. It is pushed back only when
	/// the partner id already has a pool entry; otherwise it is hidden but not pooled.
	/// </summary>
	public void RecycleModel(long partnerId, GameObject model)
	{
		model.SetActive(value: false);
		CreateUtils.SetParent(model.transform, modelParent, Vector3.zero);
		if (modelDict == null)
		{
			return;
		}
		if (!modelDict.ContainsKey(partnerId))
		{
			return;
		}
		if (modelDict[partnerId] == null)
		{
			modelDict[partnerId] = new Stack<GameObject>();
			{
				modelDict[partnerId].Push(model);
				return;
			}
		}
		modelDict[partnerId].Push(model);
	}

	/// <summary>
	/// Same return path as RecycleModel, for CG objects in cgDict.
	/// </summary>
	public void RecycleCG(long partnerId, GameObject cg)
	{
		cg.SetActive(value: false);
		CreateUtils.SetParent(cg.transform, modelParent, Vector3.zero);
		if (cgDict == null)
		{
			return;
		}
		if (!cgDict.ContainsKey(partnerId))
		{
			return;
		}
		if (cgDict[partnerId] == null)
		{
			cgDict[partnerId] = new Stack<GameObject>();
			{
				cgDict[partnerId].Push(cg);
				return;
			}
		}
		cgDict[partnerId].Push(cg);
	}

	/// <summary>
	/// Each transform is hidden, moved under modelParent and pushed to the job's stack. If the pool
	/// or job key is missing, the break leaves the later transforms in the list unchanged.
	/// </summary>
	public void RecycleEquipmentCG(int jobType, List<Transform> cgs)
	{
		foreach (Transform cg in cgs)
		{
			cg.gameObject.SetActive(value: false);
			CreateUtils.SetParent(cg, modelParent, Vector3.zero);
			if (equipCgDict == null)
			{
				break;
			}
			if (!equipCgDict.ContainsKey(jobType))
			{
				break;
			}
			if (equipCgDict[jobType] == null)
			{
				equipCgDict[jobType] = new Stack<Transform>();
				{
					equipCgDict[jobType].Push(cg);
					continue;
				}
			}
			equipCgDict[jobType].Push(cg);
		}
	}

	public KachaChurch GetChurch()
	{
		return church;
	}

	private void ShowActivityFlagInButton(GameObject button, Packet.KachaDetail kachaDetail)
	{
		// Only a direct child named "Activity" is looked up. Buttons without one are left
		// unchanged.
		Transform activityFlag = button.transform.FindChild("Activity");
		if (activityFlag != null)
		{
			IKachaService kachaService = TeldatiaModuleManager.dataModule.kachaService;
			activityFlag.gameObject.SetActive(kachaService.IsShowActivity(kachaDetail));
		}
	}

	private void HideActivityFlagInButton(GameObject button)
	{
		Transform activityFlag = button.transform.FindChild("Activity");
		if (activityFlag != null)
		{
			activityFlag.gameObject.SetActive(value: false);
		}
	}

	/// <summary>
	/// Switches between the menu and the draw animation. The menu replays its music and the church
	/// idle animation, and the Kacha page plays the draw from the given response.
	/// </summary>
	public void ChangePage(KachaSystemPage kachaSystemPage, KachaPacketRes kachaPacketRes = null)
	{
		kachaMenu.SetActive(kachaSystemPage.Equals(KachaSystemPage.Menu));
		kachaAnim.gameObject.SetActive(kachaSystemPage.Equals(KachaSystemPage.Kacha));
		switch (kachaSystemPage)
		{
		case KachaSystemPage.Menu:
			TeldatiaModuleManager.audioMoule.PlayBGM("bgm_kacha_01", playOneShot: true);
			// The bool conversion uses Unity's object check, so a church that was never created or
			// was destroyed is skipped.
			if ((bool)GetChurch())
			{
				GetChurch().PlayChurchAnim_Idle();
			}
			break;
		case KachaSystemPage.Kacha:
			kachaAnim.PlayKacha(kachaPacketRes);
			break;
		default:
			throw new NotSupportedException("未知的類型:" + kachaSystemPage);
		}
	}

	/// <summary>
	/// Sends a draw request for one machine. The response handler updates cached data, the bag and
	/// the free draw time, then calls endFunc and shows the draw animation.
	/// </summary>
	public void StartKacha(Packet.KachaDetail _kachaDetail, int type, long costItemId, int costAmount, Action endFunc, Action<int> errorFunc)
	{
		IKachaService kachaService = dataModule.kachaService;
		dataModule.kachaService.KachaUsedMachine = _kachaDetail;
		Action<KachaPacketRes> serverResponse = delegate(KachaPacketRes kachaPacketRes)
		{
			// A negative errorCode is treated as failure: the error message is shown, the loading
			// overlay is closed and errorFunc gets the code.
			if (kachaPacketRes.errorCode < 0)
			{
				if (type == 4)
				{
					_kachaDetail.nextFreeDrawTime = kachaPacketRes.nextFreeDrawTime;
					SaveNewFreeTime(_kachaDetail);
					dataModule.kachaService.UpdateKachaFreeTimer();
				}
				NewMessageWindow.ErrorCode(string.Empty, kachaPacketRes.errorCode);
				LoadingAnimation.Close();
				if (errorFunc != null)
				{
					errorFunc(kachaPacketRes.errorCode);
				}
			}
			else
			{
				// During a double activity of the New type, the last result matching the activity
				// is moved to the end of the list. In DOUBLE_ACTIVE_BOTH, results [P1,E1,P2,E2]
				// become [P1,E1,E2,P2], and the equipment rule applies only when no partner-like
				// result exists. Partner-like results include items marked as partner before.
				if (kachaPacketRes.kachaResultList.Count > 1 && kachaService.IsDoubleActiveTime(_kachaDetail.kachaType))
				{
					Packet.KachaDoubleActivity doubleActivityNow = kachaService.GetDoubleActivityNow(_kachaDetail.kachaType);
					Packet.KachaResult kachaResult = null;
					if (doubleActivityNow.isDeafult == (int)Constants.KachaPlayerPrefs.ActivityType.New)
					{
						switch (doubleActivityNow.trulyType)
						{
						case Constants.KachaPlayerPrefs.DOUBLE_ACTIVE_PARTNER:
							kachaResult = kachaPacketRes.kachaResultList.LastOrDefault((Packet.KachaResult x) => x.partner != null || (x.itemAmount != null && x.isPartnerBefore == Constants.KachaPlayerPrefs.IS_PARTNER_BEFORE));
							break;
						case Constants.KachaPlayerPrefs.DOUBLE_ACTIVE_EQUIP:
							kachaResult = kachaPacketRes.kachaResultList.LastOrDefault((Packet.KachaResult x) => x.itemAmount != null && x.itemAmount.item.type == (int)Constants.ItemType.EQUIPMENT);
							break;
						case Constants.KachaPlayerPrefs.DOUBLE_ACTIVE_BOTH:
							kachaResult = kachaPacketRes.kachaResultList.LastOrDefault((Packet.KachaResult x) => x.partner != null || (x.itemAmount != null && x.isPartnerBefore == Constants.KachaPlayerPrefs.IS_PARTNER_BEFORE));
							if (kachaResult == null)
							{
								kachaResult = kachaPacketRes.kachaResultList.LastOrDefault((Packet.KachaResult x) => x.itemAmount != null && x.itemAmount.item.type == (int)Constants.ItemType.EQUIPMENT);
							}
							break;
						}
					}
					if (kachaResult != null)
					{
						kachaPacketRes.kachaResultList.Remove(kachaResult);
						kachaPacketRes.kachaResultList.Add(kachaResult);
					}
				}
				// Merging after the reorder means the service stores results in the same order the
				// animation receives.
				dataModule.kachaService.MergeKachaPacketRes(kachaPacketRes, _kachaDetail.kachaType);
				// When the response lists used item packs, they are applied to the bag. Otherwise
				// the cost is deducted locally, unless costItemId is -1.
				if (kachaPacketRes.usedItem != null && kachaPacketRes.usedItem.packs != null && kachaPacketRes.usedItem.packs.Count > 0)
				{
					TeldatiaModuleManager.dataModule.bagService.AddAcquisition(kachaPacketRes.usedItem);
				}
				else if (costItemId != -1)
				{
					dataModule.bagService.RemoveItemByItemId(costItemId, costAmount);
				}
				// When type is 4, the response's next free draw time is written to the machine and
				// the cache, and the service timer is refreshed.
				if (type == 4)
				{
					_kachaDetail.nextFreeDrawTime = kachaPacketRes.nextFreeDrawTime;
					SaveNewFreeTime(_kachaDetail);
					dataModule.kachaService.UpdateKachaFreeTimer();
				}
				if (type == 4)
				{
					_kachaDetail.nextFreeDrawTime = kachaPacketRes.nextFreeDrawTime;
					SaveNewFreeTime(_kachaDetail);
					dataModule.kachaService.UpdateKachaFreeTimer();
				}
				// When type is 2, every machine object refreshes its buttons.
				if (type == 2)
				{
					for (int i = 0; i < kachaObjectList.Count; i++)
					{
						kachaObjectList[i].RedreshKachaButton();
					}
				}
				// endFunc runs before the page switch starts the draw animation.
				if (endFunc != null)
				{
					endFunc();
				}
				ChangePage(KachaSystemPage.Kacha, kachaPacketRes);
			}
		};
		KachaPacket kachaPacket = new KachaPacket();
		kachaPacket.kachaId = _kachaDetail.id;
		kachaPacket.type = type;
		// Activity ids are sent only while an activity is running, and -1 is sent otherwise.
		if (kachaService.IsDoubleActiveTime(_kachaDetail.kachaType))
		{
			Packet.KachaDoubleActivity doubleActivityNow = kachaService.GetDoubleActivityNow(_kachaDetail.kachaType);
			kachaPacket.doubleActivityId = doubleActivityNow.activityId;
		}
		else
		{
			kachaPacket.doubleActivityId = -1;
		}
		if (kachaService.IsSaleActiveTime(_kachaDetail.kachaType))
		{
			Packet.KachaSaleActivity saleActive = kachaService.GetSaleActive(_kachaDetail.kachaType);
			kachaPacket.saleActivityId = saleActive.activityId;
		}
		else
		{
			kachaPacket.saleActivityId = -1;
		}
		// The overlay is closed in this method only on the error path.
		LoadingAnimation.Open(LoadingAnimationType.NoMask);
		SendPacketToServer(kachaPacket, serverResponse);
	}

	public void OnTopupClick()
	{
		TeldatiaModuleManager.guiModule.ChangeViewToIapStore();
	}

	public void OnClick_ActivityKachaScrollButton()
	{
		// IndexOf takes a predicate here and yields -1 when no machine matches, which
		// ScrollToIndex ignores.
		int index = kachaList.IndexOf((Packet.KachaDetail x) => Constants.KachaPlayerPrefs.IsActivityKacha(x.kachaType));
		ScrollToIndex(index);
	}

	public void OnClick_NormalKachaScrollButton()
	{
		int index = kachaList.IndexOf((Packet.KachaDetail x) => Constants.KachaPlayerPrefs.IsShopCoinKacha(x.kachaType));
		ScrollToIndex(index);
	}

	public void OnClick_FriendlyKachaScrollButton()
	{
		int index = kachaList.IndexOf((Packet.KachaDetail x) => Constants.KachaPlayerPrefs.IsFriendKacha(x.kachaType));
		ScrollToIndex(index);
	}

	public void OnClick_EquipKachaScrollButton()
	{
		int index = kachaList.IndexOf((Packet.KachaDetail x) => Constants.KachaPlayerPrefs.IsEquipKacha(x.kachaType));
		ScrollToIndex(index);
	}

	/// <summary>
	/// Indices outside kachaList leave both the page and the top currency unchanged.
	/// </summary>
	private void ScrollToIndex(int index)
	{
		if (index >= 0 && index < kachaList.Count)
		{
			kachaListController.MoveToIndex(index);
			UpdateTopCoinShow(index);
		}
	}

	/// <summary>
	/// Activity machines show their own cost item at the top, and all others show money.
	/// </summary>
	private void UpdateTopCoinShow(int index)
	{
		Packet.KachaDetail kachaDetail = kachaList[index];
		bool isActivityKacha = kachaDetail != null && Constants.KachaPlayerPrefs.IsActivityKacha(kachaDetail.kachaType);
		if (isActivityKacha)
		{
			topCoinObject.itemId = kachaDetail.costItemId;
			topCoinObject.ChangeItemType(ShowItemCount.ItemType.NormalItem);
		}
		else
		{
			topCoinObject.itemId = -1L;
			topCoinObject.ChangeItemType(ShowItemCount.ItemType.Money);
		}
	}

	public void OnClick_KachaCourseButton()
	{
		kachaCourseWindow.OpenByScene();
	}

	/// <summary>
	/// Reads the cached machine data JSON saved under "KachaDetail", copies the new free time into
	/// the matching machine and merges the result into the service.
	/// </summary>
	private void SaveNewFreeTime(Packet.KachaDetail kachaDetail_)
	{
		string data = TeldatiaModuleManager.playerPrefsModule.GetString("KachaDetail", null, true);
		KachaGetDataPacketRes kachaGetDataPacketRes = data == null ? null : JsonConvert.DeserializeObject<KachaGetDataPacketRes>(data);
		Packet.KachaDetail kachaDetail = kachaGetDataPacketRes.kachaDetail.FirstOrDefault((Packet.KachaDetail x) => x.id == kachaDetail_.id);
		if (kachaDetail != null)
		{
			kachaDetail.nextFreeDrawTime = kachaDetail_.nextFreeDrawTime;
		}
		dataModule.kachaService.MergeKachaGetDataPacketRes(kachaGetDataPacketRes);
	}

	/// <summary>
	/// Requests the version data again, stores it, and asks each machine object to refresh its rank
	/// display.
	/// </summary>
	public void UpdateRankAfterKacha()
	{
		Action<KachaVerCheckPacketRes> serverResponse = delegate(KachaVerCheckPacketRes _kachaVerCheckPacketRes)
		{
			dataModule.kachaService.SaveVersionPacketRes(_kachaVerCheckPacketRes);
			foreach (KachaObject kachaObject in kachaObjectList)
			{
				kachaObject.UpdateRankData();
			}
		};
		SendPacketToServer(new KachaVerCheckPacket(), serverResponse);
	}

	public int GetFriendTenCount(int singleCost)
	{
		// For example, 250 friend points at a single cost of 30 gives 8. With 400 points the
		// division gives 13, which is capped at 10.
		return Math.Min(10, dataModule.bagService.itemFriendPoint.amount / singleCost);
	}

	/// <summary>
	/// Pairs KachaId[i] with nextFreeDrawTime[i] and updates matching cached machines. With three
	/// ids and two times, only the first two ids are updated. Nothing changes when no cache exists.
	/// </summary>
	private void UpdateAllKachaFreeTime(KachaVerCheckPacketRes resPacket)
	{
		string data = TeldatiaModuleManager.playerPrefsModule.GetString("KachaDetail", null, true);
		KachaGetDataPacketRes kachaGetDataPacketRes = data == null ? null : JsonConvert.DeserializeObject<KachaGetDataPacketRes>(data);
		if (kachaGetDataPacketRes == null || kachaGetDataPacketRes.kachaDetail == null)
		{
			return;
		}
		int count = resPacket.KachaId.Count;
		for (int i = 0; i < count && i < resPacket.nextFreeDrawTime.Count; i++)
		{
			Packet.KachaDetail kachaDetail = kachaGetDataPacketRes.kachaDetail.FirstOrDefault((Packet.KachaDetail x) => x.id == resPacket.KachaId[i]);
			if (kachaDetail != null)
			{
				kachaDetail.nextFreeDrawTime = resPacket.nextFreeDrawTime[i];
			}
		}
		dataModule.kachaService.MergeKachaGetDataPacketRes(kachaGetDataPacketRes);
	}
}

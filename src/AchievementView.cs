/*
 * Shows achievement and VIP reward lists inside a loaded prefab. OpenAchievementSystem or
 * OpenVIPSystem stores the type and starts Initialize, which waits for refreshed state when it is
 * flagged, toggles the basic and VIP panels, builds an icon atlas and then asks AchievementManager
 * for the list. The reply arrives through OnAskAchievementPacketRes or the UpdateShowVIPList
 * callback, which fill the wrapped scroll list, close the loading overlay, play the list animation
 * and refresh the tab hints. AchievementSystemWindow and AchievementVipWindow host this view as
 * standalone windows and differ only in which open call their ShowView makes.
 */
using Packet;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AchievementView : MonoBehaviour
{
	/// <summary>
	/// Set by the first Initialize to run and cleared in OnDestroy together with
	/// AchievementManager.Instance. A view that initializes while this is still set does not
	/// replace it.
	/// </summary>
	public static AchievementView Instance
	{
		get;
		private set;
	}

	/// <summary>
	/// 3類型Type，0：每日，1：終身，2：指揮官
	/// </summary>
	private int achievementType = 0;

    //  貼圖快取區
    private DynamicBatchingTexture AchievementDBT;

	/// <summary>列表上層 </summary>
	[Tooltip("列表上層")]
	public GameObject achievemntListTop;
	/// <summary>列表的ScrollView </summary>
	[Tooltip("列表的ScrollView")]
	public TeldatiaWrapContent achievementListScrollView;
	/// <summary>List的物件名稱 </summary>
	[Tooltip("List的物件名稱")]
	public GameObject achievementPrefab;
	/// <summary>挑戰的物件名稱 </summary>
	[Tooltip("挑戰的物件名稱")]
	public GameObject challengePrefab;
	/// <summary>挑戰的list</summary>
	[Tooltip("挑戰的list")]
	public GameObject listMoney;
	/// <summary>普通的list</summary>
	[Tooltip("普通的list")]
	public GameObject listGeneral;
	/// <summary>阻擋點擊的物件 </summary>
	[Tooltip("阻擋點擊的物件")]
	public GameObject enableInputCollider;
	/// <summary>三按鈕的hint </summary>
	[Tooltip("三按鈕的hint")]
	public GameObject[] buttonHint;
	//每一顆的對應資料
	public ActivityData LastActivityData;

    [SerializeField]
	private UIButton everyDayButton;
    [SerializeField]
    private UIButton lifelongButton;
    [SerializeField]
    private UIButton HeadsButten;

    /// <summary>一般成就面板群組 </summary>
    [Tooltip("一般成就面板群組")]
    public GameObject basicPanelnObject;
    /// <summary>vip面板群組 </summary>
    [Tooltip("vip面板群組")]
    public GameObject vipPanelObject;

    [Tooltip("無活動提示物件")]
    [SerializeField]
    private GameObject nullActivityTip;

    public GameObject ScrollViewBg;

    /// <summary>
    /// Added as a component on the first Initialize and reused afterwards. It sends the list
    /// requests and holds AchievementList and achievementCount.
    /// </summary>
    private AchievementManager achievementManager;

	/// <summary>
	/// 3類型Type，0：每日，1：終身，2：指揮官
	/// </summary>
	public int AchievementType {
		get{
			return achievementType;
		}
	}

    private void OnDestroy()
    {
        Instance = null;
        AchievementManager.Instance = null;
    }

    //每行個數
    private int listAmount = 6;

	/// <summary>
	/// Runs Initialize on the ViewManager's coroutine runner rather than on this object. The
	/// parameter list has the shape ActivityMixEntrance.Initialize reads: the entrance enum first,
	/// the tab type second.
	/// </summary>
	public void OpenAchievementSystem(int achievementType_)
	{
		gameObject.SetActive(true);
		achievementType = achievementType_;
		ViewManager.Inst.StartCoroutine(Initialize());
		ViewManager.ChangeCurrentParameter(new List<object>{ActivityMixEntrance.ActivityMixEntranceEnum.achievementView,achievementType});
	}
	/// <summary>
	/// The VIP path records 0 as the second parameter because it has no tab.
	/// </summary>
	public void OpenVIPSystem()
	{
		gameObject.SetActive(true);
		achievementType = AchievementList.AchievementTypeEnum.VIP;
		ViewManager.Inst.StartCoroutine(Initialize());
		ViewManager.ChangeCurrentParameter(new List<object>{ActivityMixEntrance.ActivityMixEntranceEnum.vipView,0});
	}

	public void CloseSystem()
	{
		achievementListScrollView.gameObject.SetActive(false);
		gameObject.SetActive(false);
	}

	private IEnumerator Initialize()
	{
		if (Instance == null)
		{
			Instance = this;
		}

		if (achievementManager == null)
		{
			achievementManager = gameObject.AddComponent<AchievementManager>();
		}

        // Holds a fresh empty instance until CreateAtlas hands back the built texture through its
        // callback.
        AchievementDBT = new DynamicBatchingTexture();

        #region 資料取得
        // When either update flag is set, state is requested again and the coroutine yields once
        // per frame until IsAchievementStateInit is true. This way ShowButtonHint reads the
        // refreshed AchievementState.
        if (TeldatiaModuleManager.dataModule.achievementService.AchievementUpdateType || TeldatiaModuleManager.dataModule.achievementService.VipRewardUpdateType)
		{
			TeldatiaModuleManager.dataModule.achievementService.AchievementStateInit();

            while (!TeldatiaModuleManager.dataModule.achievementService.IsAchievementStateInit)
            {
                TeldatiaDebug.Log("接收中...");
                yield return null;
            }

            TeldatiaDebug.Log("已收到...");
        }
		
		if (TeldatiaModuleManager.dataModule.achievementService.AchievementState != null)
		{
			ShowButtonHint();
		}
		#endregion

		achievementPrefab.GetComponent<AchievementList>().mainView = this;

		// VIP shows only vipPanelObject; every other type shows only basicPanelnObject. A null
		// panel is skipped.
		bool _isVipType = achievementType == AchievementList.AchievementTypeEnum.VIP;

		if (basicPanelnObject != null)
		{
			basicPanelnObject.SetActive(!_isVipType);
		}

		if (vipPanelObject != null)
		{
			vipPanelObject.SetActive(_isVipType);
		}

        // The atlas is finished before any list request is sent, so SetIcon has the loaded texture
        // when the reply fills the rows.
        yield return ViewManager.Inst.StartCoroutine(CreateAtlas());

        // Non-VIP requests carry only the type. The VIP request passes UpdateShowVIPList as its
        // reply callback.
        if (achievementType != AchievementList.AchievementTypeEnum.VIP)
        {
            achievementManager.SendAskAchievementListPacket(achievementType);
        }
        else
        {
            achievementManager.SendAskVIPListPacket(UpdateShowVIPList);
        }

		yield return null;
	}

	/// <summary>
	/// Each tab handler returns early when its type is already active, so pressing the current tab
	/// sends nothing. Otherwise it opens the loading overlay, which the reply handler closes,
	/// switches type, and writes the new type into index 1 of the current parameter.
	/// </summary>
	public void SendAskEveryDayPacket()
	{
        if (achievementType == AchievementList.AchievementTypeEnum.EVERY_DAY)
            return;

		LoadingAnimation.Open(LoadingAnimationType.NoMask);
		achievementType = AchievementList.AchievementTypeEnum.EVERY_DAY;
		achievementManager.SendAskAchievementListPacket(AchievementType);
        ViewManager.ChangeCurrentParameterInIndex<object>(1, achievementType);
    }
	public void SendAskLifelongPacket()
	{
		if (achievementType == AchievementList.AchievementTypeEnum.LIFELONG)
            return;

		LoadingAnimation.Open(LoadingAnimationType.NoMask);
		achievementType = AchievementList.AchievementTypeEnum.LIFELONG;
		achievementManager.SendAskAchievementListPacket(AchievementType);
        ViewManager.ChangeCurrentParameterInIndex<object>(1, achievementType);
    }

	public void SendAskHeadsPacket()
	{
		if (achievementType == AchievementList.AchievementTypeEnum.HEADS)
            return;

		LoadingAnimation.Open(LoadingAnimationType.NoMask);
		achievementType = AchievementList.AchievementTypeEnum.HEADS;
		achievementManager.SendAskAchievementListPacket(AchievementType);
        ViewManager.ChangeCurrentParameterInIndex<object>(1, achievementType);
    }
	/// <summary>
	/// Passing forcibly as true resends the VIP request even while VIP is already the active type.
	/// </summary>
	public void SendAskVIPPacket(bool forcibly=false)
	{
        if (!forcibly && achievementType == AchievementList.AchievementTypeEnum.VIP)
        {
            return;
        }

        LoadingAnimation.Open(LoadingAnimationType.NoMask);
        achievementType = AchievementList.AchievementTypeEnum.VIP;
		achievementManager.SendAskVIPListPacket(UpdateShowVIPList);
        ViewManager.ChangeCurrentParameterInIndex<object>(1, achievementType);
    }

	/// <summary>
	/// Builds one list with VIP rows first (Type 0) and month-card rows after them (Type 1). For
	/// example, 3 VIP and 2 month-card entries give five rows: indexes 0–2 are Type 0 and 3–4 are
	/// Type 1. The placeholder appears only when both lists are empty.
	/// </summary>
	private void UpdateShowVIPList(List<AchievementData> VIPDataList, List<AchievementData> monthCardList)
	{
		//  空資料時走提示保留窗
		if (VIPDataList.Count == 0 && monthCardList.Count == 0)
		{
			// Closes any loading overlay opened by the request before showing the placeholder.
			LoadingAnimation.Close();
			ShowEnptyList(true);
			return;
		}

		ShowEnptyList(false);

		if (!achievementListScrollView.gameObject.activeSelf)
		{
			achievementListScrollView.gameObject.SetActive(true);
		}

		setButton();

		List<VIPAchievementData> prefabList = new List<VIPAchievementData>();

		foreach (AchievementData data in VIPDataList)
		{
			prefabList.Add(new VIPAchievementData {AchievementData = data, Type = 0});
		}

		foreach (AchievementData data in monthCardList)
		{
			prefabList.Add(new VIPAchievementData {AchievementData = data, Type = 1});
		}

		// listAmount (6) is passed to the wrap content as the per-row count.
		achievementListScrollView.SetScrollList<VIPAchievementData>(achievementPrefab, prefabList, listAmount);

		LoadingAnimation.Close();
		StartCoroutine(InitializePlayAnimation(false));
		
		if (TeldatiaModuleManager.dataModule.achievementService.AchievementState != null)
		{
			ShowButtonHint();
		}
	}

	public void OnAskAchievementPacketRes()
	{
		UpdateShowList();
	}
	/// <summary>
	/// A null list and an empty list both show the no-activity placeholder instead of the scroll
	/// list.
	/// </summary>
	private void UpdateShowList()
	{
		if (achievementManager.AchievementList == null || achievementManager.AchievementList.Count <= 0)
		{
			//  空資料時走提示保留窗
			LoadingAnimation.Close();
			ShowEnptyList(true);

			return;
		}

		ShowEnptyList(false);

		if (!achievementListScrollView.gameObject.activeSelf)
		{
			achievementListScrollView.gameObject.SetActive(true);
		}
		setButton();

		achievementListScrollView.SetScrollList<AchievementData>(achievementPrefab, achievementManager.AchievementList, listAmount);
		LoadingAnimation.Close();
		// The intro animation plays only on the daily tab while achievementCount is at most 2.
		// Each full run adds one, so starting from 0 on the same manager it plays three times
		// (counts 0, 1 and 2) and then switches to the start states.
		if (achievementManager.achievementCount <= 2 && achievementType == AchievementList.AchievementTypeEnum.EVERY_DAY)
		{
			StartCoroutine(InitializePlayAnimation(true));
		}
		else
		{
			StartCoroutine(InitializePlayAnimation(false));
		}
		
		if (TeldatiaModuleManager.dataModule.achievementService.AchievementState != null)
		{
			ShowButtonHint();
		}
	}
	/// <summary>
	/// Disables the button that matches the current type. While VIP is active all three stay
	/// enabled.
	/// </summary>
	private void setButton()
	{
		everyDayButton.isEnabled = !(AchievementType == AchievementList.AchievementTypeEnum.EVERY_DAY);
		lifelongButton.isEnabled = !(AchievementType == AchievementList.AchievementTypeEnum.LIFELONG);
		HeadsButten.isEnabled = !(AchievementType == AchievementList.AchievementTypeEnum.HEADS);
	}

	/// <summary>
	/// The first-run branch blocks input with the collider, shows challengePrefab and plays the
	/// full animations. It waits 2.3 seconds, bumps the count and then unblocks. The other branch
	/// leaves input free, hides challengePrefab and plays the start states.
	/// </summary>
	private IEnumerator InitializePlayAnimation(bool isFirst)
	{
		if (isFirst)
		{
			enableInputCollider.SetActive(true);
			challengePrefab.SetActive(true);
			listGeneral.GetComponent<Animator>().Play("list_General");
			listMoney.GetComponent<Animator>().Play("list_Money");
			yield return new WaitForSeconds(2.3f);
			achievementManager.achievementCount++;
			enableInputCollider.SetActive(false);
		}
		else
		{
			enableInputCollider.SetActive(false);
			challengePrefab.SetActive(false);
			listGeneral.GetComponent<Animator>().Play("list_General_Start");
			listMoney.GetComponent<Animator>().Play("list_Money_Start");
		}
		yield return null;
	}

	#region 按鈕hint
	/// <summary>
	/// Index 0 is daily and also lights when IsNamed is set; index 1 is lifelong and index 2 is
	/// commander. buttonHint needs at least three entries, and every caller checks AchievementState
	/// for null first.
	/// </summary>
	private void ShowButtonHint()
	{
		buttonHint[0].SetActive(TeldatiaModuleManager.dataModule.achievementService.AchievementState.everydayState > 0 || TeldatiaModuleManager.dataModule.achievementService.IsNamed);
		buttonHint[1].SetActive((TeldatiaModuleManager.dataModule.achievementService.AchievementState.lifelongState > 0));
		buttonHint[2].SetActive((TeldatiaModuleManager.dataModule.achievementService.AchievementState.commanderState > 0));
	}
	#endregion

    #region  import icon
    /// <summary>
    /// Gathers one sprite name per daily and lifelong entry's bonus and one per non-null bonus slot
    /// (up to five) in the VIP and month-card rows, plus the fallback "ImgIcon_000". For example,
    /// 10 daily, 20 lifelong and two VIP rows with three bonuses each request 10+20+6+1 = 37 names,
    /// with no deduplication.
    /// </summary>
    private IEnumerator CreateAtlas()
    {
        AchievementEveryDayData[] everyDayData = TeldatiaModuleManager.dataModule.LoadSourceData<AchievementEveryDayData>();
        AchievementLifelongData[] lifelongData = TeldatiaModuleManager.dataModule.LoadSourceData<AchievementLifelongData>();
        VipDailyRewardData[] vipData = TeldatiaModuleManager.dataModule.LoadSourceData<VipDailyRewardData>();
        MonthlyCardDailyRewardData[] monthCardData = TeldatiaModuleManager.dataModule.LoadSourceData<MonthlyCardDailyRewardData>();
        List<ItemData> vipRewardData = new List<ItemData>();

        foreach (VipDailyRewardData  _v in vipData)
        {
            if (_v.bonus_1 != null)
                vipRewardData.Add(_v.bonus_1);

            if (_v.bonus_2 != null)
                vipRewardData.Add(_v.bonus_2);

            if (_v.bonus_3 != null)
                vipRewardData.Add(_v.bonus_3);

            if (_v.bonus_4 != null)
                vipRewardData.Add(_v.bonus_4);

            if (_v.bonus_5 != null)
                vipRewardData.Add(_v.bonus_5);
        }

        foreach (MonthlyCardDailyRewardData _m in monthCardData)
        {
            if (_m.bonus_1 != null)
                vipRewardData.Add(_m.bonus_1);

            if (_m.bonus_2 != null)
                vipRewardData.Add(_m.bonus_2);

            if (_m.bonus_3 != null)
                vipRewardData.Add(_m.bonus_3);

            if (_m.bonus_4 != null)
                vipRewardData.Add(_m.bonus_4);

            if (_m.bonus_5 != null)
                vipRewardData.Add(_m.bonus_5);
        }

        //  壓縮檔所有成就項目貼圖名稱
        List<string> achievementItemNames = new List<string>();

        foreach (AchievementEveryDayData _i in everyDayData)
        {
            achievementItemNames.Add(_i.bonus.spriteName);
        }

        foreach (AchievementLifelongData _j in lifelongData)
        {
            achievementItemNames.Add(_j.bonus.spriteName);
        }

        foreach (ItemData _item in vipRewardData)
        {
            achievementItemNames.Add(_item.spriteName);
        }

        achievementItemNames.Add("ImgIcon_000");

        while (achievementItemNames.Count != everyDayData.Length + lifelongData.Length + vipRewardData.Count + 1)
        {
            yield return null;
        }

        //  取得所需所有項目入獎的 texture
        yield return StartCoroutine(TeldatiaModuleManager.guiModule.CreateDynamicBatchingTexture(achievementItemNames.ToArray(), delegate (DynamicBatchingTexture tex)
        {
            // The texture built by the GUI module replaces AchievementDBT, and CreateAtlas ends
            // only after that coroutine finishes.
            AchievementDBT = tex;
        }));
    }

    /// <summary>
    /// 顯示成就列表icon貼圖，找不到的時候會放一個預設的icon
    /// </summary>
    /// <param name="textureName"></param>
    /// <param name="textueObj"></param>
    public void SetIcon(string textureName, UITexture textueObj)
    {
        // The fallback name works because CreateAtlas always adds "ImgIcon_000" to the requested
        // names.
        if (AchievementDBT.spriteTextureDictionary.ContainsKey(textureName))
        {
            TeldatiaModuleManager.guiModule.SetDynamicBatchingTexture(AchievementDBT, textureName, textueObj);
        }
        else //  找不到貼圖時，應補上一朵空白橘花
        {
            TeldatiaModuleManager.guiModule.SetDynamicBatchingTexture(AchievementDBT, "ImgIcon_000", textueObj);
        }
    }
    #endregion
    #region 空資料過渡動畫
    /// <summary>
    /// An empty list hides the top bar, both panels and the background. The "Notactivity" asset is
    /// loaded and parented under nullActivityTip only while the tip has no children; later calls
    /// just show it. A non-empty list restores the panel that fits the current type and hides the
    /// tip.
    /// </summary>
    public void ShowEnptyList(bool empty)
    {
        if (empty)
        {
            TeldatiaDebug.Log("目前沒有活動喔!!");

			achievemntListTop.SetActive(false);
            vipPanelObject.SetActive(false);
            basicPanelnObject.SetActive(false);
            ScrollViewBg.SetActive(false);

            if (nullActivityTip.transform.childCount == 0)
            {
                nullActivityTip.SetActive(true);

                ViewManager.Inst.StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset("Notactivity", delegate (GameObject obj_)
                {
                    GameObject objCreate = UnityEngine.Object.Instantiate(obj_);
                    objCreate.transform.parent = nullActivityTip.transform;
                    objCreate.transform.localScale = Vector3.one;
                    nullActivityTip.SetActive(true);
                }));
            }
            else
            {
                nullActivityTip.SetActive(true);
            }
        }
        else
        {
            if (achievementType == AchievementList.AchievementTypeEnum.VIP)
            {
                achievemntListTop.SetActive(true);
                vipPanelObject.SetActive(true);
                basicPanelnObject.SetActive(false);
                ScrollViewBg.SetActive(true);
            }
            else
            {
                achievemntListTop.SetActive(true);
                vipPanelObject.SetActive(false);
                basicPanelnObject.SetActive(true);
				ScrollViewBg.SetActive(true);
            }

            nullActivityTip.SetActive(false);
        }
    }
    #endregion
}
/// <summary>
/// One row of the VIP list. Type is 0 for a VIP daily reward and 1 for a month-card reward, as
/// UpdateShowVIPList sets it.
/// </summary>
public class VIPAchievementData
{
    public AchievementData AchievementData;
    public int Type;
}

/// <summary>
/// Achievement vip window.
/// </summary>
public class AchievementVipWindow : FrontView
{
    private static bool isCreating = false;
    private static AchievementVipWindow inst;

    private AchievementView achievementSystem = null;

    /// <summary>
    /// Opens from resources.
    /// </summary>
    public static void OpenByResources()
    {
        if (isCreating)
            return;

        isCreating = true;

        if (inst == null || inst.achievementSystem == null)
        {
            FrontView.GetFrontView<AchievementVipWindow>((AchievementVipWindow achievementWindow) =>
                {
                    inst = achievementWindow;
                    inst.achievementSystem = null;
                    inst.CreateAchievementSystem();
                });
        }
        else
        {
            inst.CreateAchievementSystem();
        }
    }

    private void CreateAchievementSystem()
    {
        if (achievementSystem == null)
        {
            ViewManager.Inst.StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset("AchievementSystem", delegate (UnityEngine.GameObject obj_)
                {
                    UnityEngine.GameObject objCreate = UnityEngine.Object.Instantiate(obj_);
                    objCreate.transform.parent = frontView.transform;
                    objCreate.transform.localScale = UnityEngine.Vector3.one;
                    inst.achievementSystem = objCreate.GetComponent<AchievementView>();

                    ShowView();

                    isCreating = false;
                }));
        }
        else
        {
            ShowView();
            isCreating = false;
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        inst = null;
        achievementSystem = null;
    }

    public override void OnClose()
    {
        ViewManager.RemoveOpenWindow();
        CheckAchievementHint();
        base.OnClose();

        NGUITools.DestroyImmediate(achievementSystem.gameObject);
        achievementSystem = null;
    }

    private void ShowView()
    {
        ViewManager.SetupOpenWindow(SystemIdEnum.ACHIEVEMENT, null);

        if (!gameObject.activeInHierarchy)
        {
            gameObject.SetActive(true);
        }

        OpenWithoutFixPos();

        ResetChildDepth();

        // Opens the VIP list rather than an achievement tab.
        achievementSystem.OpenVIPSystem();
    }

    private void CheckAchievementHint()
    {
        // Unlike AchievementSystemWindow, this window does not refresh the homepage hint.
        if (TeldatiaModuleManager.dataModule.achievementService.AchievementUpdateType || TeldatiaModuleManager.dataModule.achievementService.VipRewardUpdateType)
        {
            TeldatiaModuleManager.dataModule.achievementService.AchievementStateInit();
        }
    }
}

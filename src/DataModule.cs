/*
 * Loads every settings table at startup and hands out its rows. The Initialize coroutine reads the
 * sheets and turns each data line into an object with DataFactory. It stores each sheet in the
 * cache as an array typed by the class named like the sheet, links the relative rows, and then
 * builds and initializes all services, which read tables through LoadSourceData. Parsing runs in
 * chunks of 1800 lines counted across sheets and yields a frame after each chunk so the progress
 * can be shown. Login, reorganize, logout and destroy events go on to every service in mServices.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public class DataModule : TeldatiaModule, IDataModule
{
    public string md5;

    public bool isRefresh=false;

    public class SettingTable
    {
        public Dictionary<string, string[]> sheets = new Dictionary<string, string[]>();
        public List<string> relativeText;
    }

    public float progress=0;

    /// <summary>
    /// Progress shares of the three loading stages: reading settings, parsing lines and linking
    /// relative data; they add up to 1.0.
    /// </summary>
    private float[] loadingPercent = new float[] { 0.09f, 0.67f, 0.24f };

    // ==================== 換行線 ====================
    public ICache Cache
    {
        get { return cache; }
    }
    /// <summary>
    /// Holds each parsed sheet under its sheet name, which is also the class name LoadSourceData
    /// looks up.
    /// </summary>
    private ICache cache = new ObjectCache();

    public IPlayerService playerService { get; private set; }
    public IMissionService missionService { get; private set; }
    public IPartnerService partnerService { get; private set; }
    public IBagService bagService { get; private set; }

	public IDailyRewardService dailyRewardServive{ get; private set; }

	public ITeamService teamService{ get; private set; }

	public IFriendService friendService{ get; private set; }

	public IBattleService battleService{ get; private set; }

	public IKachaService kachaService{ get; private set; }

	public IHomepageService homepageService{ get; private set; }

	public IStoryService storyService{ get; private set; }

	public IChartsService chartsService{ get; private set; }

	public IMailService mailService{ get; private set; }

	public IArenaService arenaService{ get; private set; }

	public IAlbumService albumService{ get; private set; }

	public ILoginService loginService{ get; private set; }

	public IBuyItemService buyItemService{ get; private set; }

	public ITrialTowerService trialService{ get; private set; }

	public IStoreService storeService{ get; private set; }

	public IEquipService equipService{ get; private set; }

	public IInfiniteBattleService infiniteService{ get; private set; }

	public ITutorialService tutorialService{ get; private set; }

	public IAngelEyeService angelEyeService{ get; private set; }

	public IMineService mineService{ get; private set; }

	public IAchievementService achievementService{ get; private set; }

	public ISystemIdService systemIdService{ get; private set; }

	public ILeagueService leagueService{ get; private set; }

	public IActivityService activityService{ get; private set; }

	public IPackageSystemService packageSystemService{ get; private set; }

	public IBeginnerMissionService beginnerMissionService{ get; private set; }

	public ITreasureService treasureService{ get; private set; }

	public IHolyTreasureService holyTreasureService{ get; private set; }

	public IVipService vipService{ get; private set; }

	public ITalentService talentService{ get; private set; }

	public ILeagueBattlePartnerService leagueBattlePartnerService{ get; private set; }

	public ISmeltService smeltService{ get; private set; }

	public ICobattleService cobattleService{ get; private set; }

    public bool IsDone
    {
        get { return isDone; }
    }

    private bool isDone = false;

    // ==================== 換行線 ====================
    public override IEnumerator Initialize()
    {
        TeldatiaLocalization.Reload();
        
        this.progress = 0 ;
        this.isDone = false;

        DataLoadingPane.DisplayLoadingProgress();

        SettingTable table = new SettingTable();

        // Lets one frame pass after the loading pane is shown and before the settings are loaded.
        yield return null;

        TeldatiaSettingsBundle.LoadSettings(table);

        progress += loadingPercent[0];

        //所有的 excel 資料表
        Dictionary<string, string[]> fileGroup = table.sheets;

        // The first line of each sheet is not data, so it is left out of the count;
        // progressPerLine spreads the 0.67 parsing share over the data lines, e.g. 0.67 / 6700
        // lines = 0.0001 per line.
        float totalLines = fileGroup.Values.Sum(x => x.Length - 1);
        float progressPerLine = loadingPercent[1] / totalLines;

        int waitForLines = 1800;
        // cachedLines is the budget left in the current chunk and carries over from one sheet to
        // the next.
        int cachedLines = waitForLines;


        // The keys are copied to an array because the loop removes each sheet from fileGroup, and
        // removing from a dictionary while enumerating its keys would throw.
        string[] fileListName = fileGroup.Keys.ToArray();

        // x:SourceClassName
        foreach (string fileName in fileListName)
        {
            //當前表的所有資料列
            string[] linesOfFile = fileGroup[fileName];

            //實際建立的List<SourceClass>
            //ArrayList解析出來的所有SourceData物件
            ArrayList targetList = new ArrayList();

            //這個表有資料列，剛開始只有明細與空行與註解
            IEnumerable<string> detailOfLines = linesOfFile.Skip(1);

            // The count starts at the full line count, header included, while detailOfLines holds
            // one line fewer, so the last Take of a sheet may return one line less than count.
            int linesNumberOfFile = linesOfFile.Length;
            while (linesNumberOfFile > 0)
            {
                //一次最多只能讀 超出時代表要退出
                int count = Mathf.Min(linesNumberOfFile, cachedLines);
                // Example with a budget of 1800: a 1000-line sheet uses 1000 and leaves 800. A
                // following 1500-line sheet takes 800, which empties the budget and yields a
                // frame, then takes its last 700 from a fresh budget, leaving 1100.
                cachedLines -= count;
                linesNumberOfFile -= count;
                //y:Parse Source List Of File Name
                //解析出當前的 excel 算此下有多少SourceClass 類型的資料放到新的 SourceData 中的 list 中
                targetList.AddRange(detailOfLines.Take(count).Select(x => DataFactory.Create(fileName, x.Trim())).ToArray());

                // y: drop parsee elements
                //剛讀出來的表去掉 Name 留下明細
                detailOfLines = detailOfLines.Skip(count);
                if (cachedLines == 0)
                {
                    cachedLines = waitForLines;
                    // Progress grows only per full chunk; lines in a final partial chunk add none,
                    // and progress is set to 1.0 at the end.
                    progress += (progressPerLine * waitForLines);
                    yield return null;
                }
            }
            //y:exchange fileName  to Type ; source List to realy class List

            //反射SourceClass真正的資料型態
            //等於找到現在剛解析出來的SourceData中的List<SourceClass>中的SourceClass
            Type dataType = Type.GetType(fileName);

            object[] arry = targetList.ToArray();

            // The sheet name must resolve to a type through Type.GetType; the array gets that
            // element type so LoadSourceData's cast to T[] succeeds, which a plain object[] would
            // not allow.
            Array records = Array.CreateInstance(dataType, arry.Length);

            //列出所有的SourceClass
            //建立SourceClass
            for (int i = 0;i < arry.Length; i++)
            {
                // SetValue throws if a parsed object is not of the sheet's type.
                records.SetValue(arry[i], i);
            }
            //建立一張這表的總索(對應Key)
            cache.Put(fileName, records);
            //去掉已經建立好表的 SourceClass
           fileGroup.Remove(fileName);
            // The stored sheet has just been removed from table.sheets, and one frame passes
            // before the next sheet.
            yield return null;
        }

        //只剩相對資料列的表沒有解析
        yield return StartCoroutine(DataRelative.LinkSoureData(table.relativeText, cache, loadingPercent[2]));
        // This runs only after the linking coroutine has finished, because the yield waits on it,
        // so services are built once every table is linked.
        OptimizationForms();
        InitService();
        progress = 1.0f;
        yield return null;
        // isDone is set one frame after progress reaches 1.0.
        this.isDone = true;
    }

    //表優化
    private void OptimizationForms()
    {

    }

    // ==================== 換行線 ====================
    public T[] LoadSourceData<T>() where T : class, new()
    {
        //傳入一張 表(SourceClass)

        //取得 SourceClass 名稱
        string name = typeof(T).Name;

        //若有包含這最表
        if (cache.ContainsKey(name))
        {
            //取得該表的總索(鍵值)並回傳
            return (T[])cache.Get(name);
        }
        else
        {
            // A missing table is logged and gives null; the lookup key is typeof(T).Name, so the
            // table class's short name must match its sheet name.
            UnityEngine.Debug.LogError("SourceData not found :" + name);
            return null;
        }
    }

    // ==================== 換行線 ====================
    private List<ServiceBase> mServices;

    // ==================== 換行線 ====================
    //查表返回文字
    public string GetGameText(string key, params object[] args)
    {
        string value = TeldatiaLocalization.Get(key);
        // Without arguments the localized text is returned as is, so braces in it are not read as
        // placeholders; with arguments string.Format fills {0}, {1} and so on, e.g. "{0}/{1}" with
        // 3 and 10 gives "3/10".
        if (args == null || args.Count() <= 0)
        {
            return value;
        }
        else
        {
            return string.Format(value, args);
        }
        
    }

    // ==================== 換行線 ====================
    public ParacleteData GetParacleteDataByID(Int64 iParacleteID_)
    {
        ParacleteData[] paraclete = LoadSourceData<ParacleteData>();

        // Linear search over the whole table; the first row with the id wins, and no match is
        // logged and gives null.
        for (int i = 0; i < paraclete.Length; i++)
        {
            if (paraclete[i].id == iParacleteID_)
            {
                return paraclete[i];
            }
        }

        Debug.LogError("未取得聖靈體資料 : " + iParacleteID_);
        return null;
    }

    // ==================== 換行線 ====================
    //Service初始化
    private void InitService()
    {
        // Every service is created anew, so calling this again replaces every service and the
        // properties that point to them.
        mServices = new List<ServiceBase>();//取得所有Service 

        playerService = new PlayerService();
        mServices.Add(playerService as ServiceBase); //add 玩家Service

        missionService = new MissionService();
        mServices.Add(missionService as ServiceBase);//add 關卡Service

        partnerService = new PartnerService();
        mServices.Add(partnerService as ServiceBase);//add 同伴Service

        bagService = new BagService();
        mServices.Add(bagService as ServiceBase);//add 背包Service

		dailyRewardServive = new DailyRewardService();
		mServices.Add(dailyRewardServive as ServiceBase);     //add每日獎勵Service

		teamService = new TeamService();
		mServices.Add(teamService as ServiceBase);     //add隊伍Service

		friendService = new FriendService();
		mServices.Add(friendService as ServiceBase);     //add好友Service 

		battleService = new BattleService();
		mServices.Add(battleService as ServiceBase);     //add戰鬥Service 

		kachaService = new KachaService();
		mServices.Add(kachaService as ServiceBase);      //add轉蛋Service 

		homepageService = new HomepageService();
		mServices.Add(homepageService as ServiceBase);   //add首頁Service 

		storyService = new StoryService();
		mServices.Add(storyService as ServiceBase);     //故事Service

		chartsService = new ChartsService();
		mServices.Add(chartsService as ServiceBase);    //排行榜Service 

		mailService = new MailService();
		mServices.Add(mailService as ServiceBase);    //郵件Service

		arenaService = new ArenaService();
		mServices.Add(arenaService as ServiceBase);    //競技場Service 

		albumService = new AlbumService();
		mServices.Add(albumService as ServiceBase);    //圖鑑

		loginService = new LoginService();
		mServices.Add(loginService as ServiceBase);

		buyItemService = new BuyItemService();
		mServices.Add(buyItemService as ServiceBase);

		trialService = new TrialTowerService();
		mServices.Add(trialService as ServiceBase);     //試煉之塔 

		storeService = new StoreService();
		mServices.Add(storeService as ServiceBase);     //商店Service 

		equipService = new EquipService();
		mServices.Add(equipService as ServiceBase);		//裝備

		infiniteService = new InfiniteBattleService();
		mServices.Add(infiniteService as ServiceBase);       //永恆神及 戰鬥 Service 

		tutorialService = new TutorialService();
		mServices.Add(tutorialService as ServiceBase);   //教學Service

		angelEyeService = new AngelEyeService();
		mServices.Add(angelEyeService as ServiceBase);

		mineService = new MineService();
		mServices.Add(mineService as ServiceBase);

		achievementService = new AchievementService();
		mServices.Add(achievementService as ServiceBase);

		systemIdService = new SystemIdService();
		mServices.Add(systemIdService as ServiceBase);

		leagueService = new LeagueService();
		mServices.Add(leagueService as ServiceBase);     //聯盟

		activityService = new ActivityService();
		mServices.Add(activityService as ServiceBase);

		packageSystemService = new PackageSystemService();
		mServices.Add(packageSystemService as ServiceBase);

		beginnerMissionService = new BeginnerMissionService();
		mServices.Add(beginnerMissionService as ServiceBase);

		treasureService = new TreasureService();
		mServices.Add(treasureService as ServiceBase);     //寶箱

		holyTreasureService = new HolyTreasureService();
		mServices.Add(holyTreasureService as ServiceBase);     //聖寶箱

		vipService = new VipService();
		mServices.Add(vipService as ServiceBase);

		talentService = new TalentService();
		mServices.Add(talentService as ServiceBase);

		leagueBattlePartnerService = new LeagueBattlePartnerService();
		mServices.Add(leagueBattlePartnerService as ServiceBase);

		smeltService = new SmeltService();
		mServices.Add(smeltService as ServiceBase);

		cobattleService = new CobattleService();
		mServices.Add(cobattleService as CobattleService);

        // services initial
		//遍歷Service 進行初始化
        foreach (ServiceBase s in mServices)
        {
            // dataModule is set just before Initialize, so each service can read tables during its
            // own Initialize; services are initialized in the order they were added.
            s.dataModule = this;
			s.Initialize();
        }
    }

    // ==================== 換行線 ====================
    private void OnDestroy()
    {
        // mServices is null until InitService has run, as when the object is destroyed before
        // loading finishes.
        if (mServices == null)
            return;

        foreach (ServiceBase s in mServices)
        {
            s.OnDestroy();
        }
    }

    // ==================== 換行線 ====================
    public void OnLoginToServer()
    {
        foreach (ServiceBase s in mServices)
        {
            // Each service gets the event in the order it was added in InitService.
            s.OnLoginSelectServer();
        }
    }

    // ==================== 換行線 ====================
    public void OnReorganizeFinished()
    {
        foreach (ServiceBase s in mServices)
        {
            s.OnReorganizeFinished();
        }
    }

    // ==================== 換行線 ====================
    public void OnLogoutToServerPage()
    {
        // Counters are cleared and AP recovery stopped before the services are rebuilt, so every
        // service starts over with fresh state.
        TeldatiaModuleManager.counterModule.CleanCountersList();

        TeldatiaModuleManager.apRecoverModule.StopAddAp();

        InitService();
    }

	/************************分割線以下為測試載入方式舊碼，不得刪除。************************/

	protected void LoadSettings2(SettingTable table)
	{
		foreach (string settingName in SettingTables.Names)
		{
			TextAsset textAsset = (TextAsset)Resources.Load("settings/zhtw/" + settingName, typeof(TextAsset));
			table.sheets.Add(settingName, TeldatiaTextParser.SplitLines(textAsset.text));
		}
		TextAsset relativeAsset = (TextAsset)Resources.Load("settings/zhtw/DataRelative", typeof(TextAsset));
		table.relativeText = DataRelative.ReadLine(relativeAsset.text);
	}

	/// <summary>
	/// Synchronous form of Initialize: the same parsing without yields or progress updates,
	/// relative rows linked through LinkSoureData2, and either all services or, when initservice is
	/// false, only the partner and talent services.
	/// </summary>
	public void Initialize2(bool initservice = true)
	{

		SettingTable table = new SettingTable();
		this.LoadSettings2(table);

		Dictionary<string, string[]> sheets = table.sheets;
		float totalLines = sheets.Values.Sum((string[] x) => x.Length - 1);
		int waitForLines = 500;
		int cachedLines = waitForLines;
		// Iterating table.sheets.Keys directly works here because this loop never removes sheets.
		foreach (string fileName in table.sheets.Keys)
		{
			string[] linesOfFile = sheets[fileName];
			ArrayList targetList = new ArrayList();
			IEnumerable<string> detailOfLines = linesOfFile.Skip(1);
			int linesNumberOfFile = linesOfFile.Length;
			while (linesNumberOfFile > 0)
			{
				int count = Mathf.Min(linesNumberOfFile, cachedLines);
				cachedLines -= count;
				linesNumberOfFile -= count;
				targetList.AddRange(detailOfLines.Take(count).Select((string x) => DataFactory.Create(fileName, x.Trim())).ToArray<object>());
				detailOfLines = detailOfLines.Skip(count);
				if (cachedLines == 0)
				{
					// Here the budget only splits parsing into chunks; no frame is yielded.
					cachedLines = waitForLines;
				}
			}
			Type dataType = Type.GetType(fileName);
			object[] items = targetList.ToArray();
			Array records = Array.CreateInstance(dataType, items.Length);
			for (int i = 0; i < items.Length; i++)
			{
				records.SetValue(items[i], i);
			}
			this.cache.Put(fileName, records);
		}
		DataRelative.LinkSoureData2(table.relativeText, this.cache, this.loadingPercent[2]);

		if (initservice)
		{
			this.InitService();
		}
		else
		{
			// Only the partner and talent services are built here; the other service properties
			// keep their earlier values, which are null if InitService never ran.
			this.mServices = new List<ServiceBase>();
			this.partnerService = new PartnerService();
			this.mServices.Add(this.partnerService as ServiceBase);
			this.talentService = new TalentService();
			this.mServices.Add(this.talentService as ServiceBase);
			foreach (ServiceBase service in this.mServices)
			{
				service.dataModule = this;
				service.Initialize();
			}
		}
	}
}

/*
 * Drives the home screen. It loads the home scene and its music, opens and closes the top-right
 * menu, sends each home button or 3D-building tap to another view, toggles exclamation hints and
 * feature panels, and runs the bonus-monster reward. OnStart pairs the view with a HomepageManager
 * on the same GameObject. Most click handlers pass through OnClickCheck, which asks that manager
 * whether a click is allowed and then tells it a click happened. ShowWindowsRoutine_1 shows the
 * startup pop-ups one at a time, each waiting for the previous one to close, and the chain ends by
 * setting manager.SetCanClicked to true.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using Packet;
using Assets.Scripts.Battle.Model;
using System;
using System.Collections.Generic;

/// <summary>
/// The inspector fields fall into groups. The *Panel objects are shown or hidden by
/// UpdateSystemCloseState according to each system's open state. The Hint* objects are toggled by
/// UpdateHintState. The three gift icons under presentGrid are switched by GetVersionFinished.
/// </summary>
public class HomepageView : View
{
    [Tooltip("3D場景使用的鏡頭")]
    public Camera threeDCamera;
    [Tooltip("3D背景置放位置")]
    public GameObject ScenePosition;
    [Tooltip("縮放選單上層，控制顯示用")]
    public GameObject MenuTop;
    /// <summary>
    /// These are spawn points for the bonus monster. ShowBonusMonster indexes them with the int
    /// form of UnityEngine.Random.Range(0, Length), which excludes the upper bound, so with 3
    /// entries the index is 0, 1 or 2.
    /// </summary>
    public GameObject[] RewardBonusPositions;

    public string[] BonusAnimStates;

    /// <summary>
    /// This is true while the top-right menu is open. ShowMenu and HideMenu return at once when it
    /// already matches the requested state, so each animation plays only on a real change.
    /// </summary>
    bool bMenuActive;
    /// <summary>
    /// This is the HomepageManager found or added in OnStart. Click permission (CanClick,
    /// SetCanClicked), daily-reward checks and hint refreshes all go through it, so it must be set
    /// before any click handler runs.
    /// </summary>
    protected HomepageManager manager;
    IHomepageService homepageService;

    GameObject BonusMonster;

    [Tooltip("首頁廣告圖片網址列表")]
    protected List<string[]> BannerUrlList = new List<string[]>();

    [Tooltip("雪花物件")]
    public GameObject SnowObject;
    [Tooltip("顯示雪花物件的時間")]
    public int ShowSnowTime = 11;

    [Tooltip("旅行商人")]
    public TravelStoreEntrance BusinessMan;

    [Tooltip("領地戰入口")]
    public HomepageLeagueBattleEntrance leagueBattleEntrance;

    [Tooltip("任務標籤")]
    public GameObject MissionPanel;
    [Tooltip("協力戰標籤")]
    public GameObject CobattlePanel;
    [Tooltip("競技場標籤")]
    public GameObject PvpPanel;
    [Tooltip("旅行商人標籤")]
    public GameObject BusinessManPanel;
    [Tooltip("排行榜標籤")]
    public GameObject ChartsPanel;
    [Tooltip("轉蛋標籤")]
    public GameObject KachaPanel;
    [Tooltip("綜合商店標籤")]
    public GameObject StorePanel;
    [Tooltip("試煉之塔標籤")]
    public GameObject TrialTowerPanel;
    [Tooltip("無限之戰標籤")]
    public GameObject InfiniteBattlePanel;
    [Tooltip("排行榜標籤")]
    public GameObject PlatformPanel;
    [Tooltip("騎士團聯盟標籤")]
    public GameObject GuildPanel;
    [Tooltip("領地戰標籤")]
    public GameObject leagueBattlePanel;
    [Tooltip("活動Banner標籤")]
    public GameObject BannerPanel;

    [Tooltip("角色系統驚嘆號")]
    public GameObject HintPartnerSystem;
    [Tooltip("裝備系統驚嘆號")]
    public GameObject HintEquipSystem;
    [Tooltip("裝備庫系統驚嘆號")]
    public GameObject HintEquipWarehouseSystem;
    [Tooltip("寶物系統驚嘆號")]
    public GameObject HintTreasureSystem;
    [Tooltip("冶煉系統驚嘆號")]
    public GameObject HintSmeltSystem;
    [Tooltip("任務驚嘆號")]
    public GameObject HintMissionSystem;
    [Tooltip("冒險驚嘆號2")]
    public GameObject HintMissionSystem2;
    [Tooltip("信箱驚嘆號")]
    public GameObject HintMailSystem;
    [Tooltip("每日登入驚嘆號")]
    public GameObject HintDailySighSystem;
    [Tooltip("協力戰驚嘆號")]
    public GameObject HintCobattleSystem;
    [Tooltip("好友驚嘆號")]
    public GameObject HintFriendSystem;
    [Tooltip("背包驚嘆號")]
    public GameObject HintBagSystem;
    [Tooltip("轉蛋驚嘆號")]
    public GameObject HintKachaSystem;
    [Tooltip("成就驚嘆號")]
    public GameObject HintAchievementSystem;
    [Tooltip("勳章驚嘆號")]
    public GameObject HintVipReward;
    [Tooltip("旅行商人驚嘆號")]
    public GameObject HintBusinessMan;
    [Tooltip("競技場驚嘆號")]
    public GameObject HintPVPSystem;
    [Tooltip("活動驚嘆號")]
    public GameObject HintActivitySystem;
    [Tooltip("收藏冊驚嘆號")]
    public GameObject HintAlbumSystem;
    [Tooltip("公告驚嘆號")]
    public GameObject HintNews;
    [Tooltip("騎士團聯盟驚嘆號")]
    public GameObject HintGuildSystem;
    [Tooltip("玩家頭像驚嘆號")]
    public GameObject HintPlayerIcon;
    [Tooltip("試煉之塔驚嘆號")]
    public GameObject HintTrialTower;
    [Tooltip("商店驚嘆號")]
    public GameObject HintStore;
    [Tooltip("無限之戰驚嘆號")]
    public GameObject HintInfiniteBattle;
    [Tooltip("活動榜單驚嘆號")]
    public GameObject HintChartsActivity;
    [Tooltip("首頁左上角玩家資訊")]
    public HomepagePlayerInfo HomepagePlayerInfoPane;

    [HideInInspector]
    public GameObject BannerPosition;
    [Tooltip("2D用的Banner物件")]
    public BannerTwoD Banner2DObject;

    [Tooltip("顯示或關閉Banner按鈕")]
    public UIButton BannerShowButton;

    /// <summary>
    /// PlaySoundOn3dBuilding caches the click sound here on first use and reuses it for every
    /// UIPlaySound it adds afterwards.
    /// </summary>
    AudioClip clickSE;

    // iapStore
    IIapSdkModule iapModule;

    [Tooltip("容納禮包圖示的UIGrid")]
    public UIGrid presentGrid;
    [Tooltip("首儲禮包圖示")]
    public GameObject firstTimeTopUpBox;
    [Tooltip("活動禮包圖示")]
    public GameObject actionBox;
    [Tooltip("常駐儲值按鈕")]
    public GameObject iapBox;

    [Tooltip("二選一禮包按鈕")]
    public GameObject PresentGameObject;

    [Tooltip("頒獎台123名玩家物件")]
    public GameObject[] PlatformGameObject;
    [Tooltip("頒獎台123名玩家名稱")]
    public UILabel[] PlatformLabel;
    [Tooltip("頒獎台排行榜物件")]
    public GameObject PlatformRankingGameObject;

    [Tooltip("VIP階級暱稱")]
    public UILabel VipNickName;

    GameObject CtrlBeginnerMissionGameObject;

    [Tooltip("系統整合介面需要檢查的系統")]
    public SystemIdEnum[] SystemTipCheckIds;
    [Tooltip("系統整合介面有項目時特效")]
    public GameObject SystemTipEffect;
    [Tooltip("系統整合動態")]
    public Animator SystemTipAnim;
    /// <summary>
    /// These are the Animator states played on SystemTipAnim: the first when any checked system has
    /// an active tip, the second when none does.
    /// </summary>
    string moveAnimName = "AnimaSystemTip";
    string emptyAnimName = "EmptyState";
    [Tooltip("左半部按鈕對位")]
    public UIGrid leftButtonGrid;

    GameObject PackageSystemHomeViewObject;

    /// <summary>
    /// The base initialization runs as a coroutine started on ViewManager.Inst, so that routine
    /// belongs to ViewManager's MonoBehaviour rather than to this view's.
    /// </summary>
    public override IEnumerator Initialize(object param)
    {
        yield return ViewManager.Inst.StartCoroutine(base.Initialize(param));
    }

    protected override IEnumerator OnStart(object param)
    {
        // The service reference must be set before ShowHomepageScene runs below, because
        // SetStoreHint and ResetHomePageHint use it.
        homepageService = TeldatiaModuleManager.dataModule.homepageService;
        // The manager is found or added, and then given a back-reference to this view, before
        // manager.OnStart is started at the end of this method.
        manager = gameObject.GetComponent<HomepageManager>();

        if (manager == null)
            manager = gameObject.AddComponent<HomepageManager>();

        manager.homepageView = this;

        // The saved menu state is restored without the click animation. bMenuActive is first set
        // to the opposite value because ShowMenu and HideMenu return early when the flag already
        // matches. For example, a saved true sets the flag to false, so ShowMenu(true) plays
        // AnimaArrowOpen and then sets the flag to true.
        bool bMenu = TeldatiaModuleManager.playerPrefsModule.GetBool("HOME_MENU_KEY", false);
        if (bMenu)
        {
            bMenuActive = false;
            ShowMenu(true);
        }
        else
        {
            bMenuActive = true;
            HideMenu(true);
        }

        // The scene routine is started, not awaited. After one frame manager.OnStart begins, so
        // the manager can start while the home scene is still loading.
        StartCoroutine(ShowHomepageScene());

        yield return null;

        StartCoroutine(manager.OnStart());
    }

    public void getFirstInToHomeView()
    {
        PresentGameObject.SetActive(true);
    }

    /// <summary>
    /// On teardown, null is passed to the package service's first-in event setter, and the package
    /// home object is destroyed along with the view.
    /// </summary>
    void OnDestroy()
    {
        TeldatiaModuleManager.dataModule.packageSystemService.setFirstInToHomeViewEvent(null);
        Destroy(PackageSystemHomeViewObject);
    }

    public void ShowHomepage()
    {
        StartCoroutine(ShowHomepageScene());
    }

    /// <summary>
    /// Music starts in parallel while the scene load is awaited. Only after the scene has loaded
    /// does the routine log in the social account, apply open and closed states to the panels,
    /// refresh the invited count, rebuild the hints and update the store, IAP and VIP widgets. It
    /// then waits one fixed update, so a caller that yields on it resumes after that physics step.
    /// </summary>
    public IEnumerator ShowHomepageScene()
    {
        StartCoroutine(TeldatiaModuleManager.audioMoule.PlayBGMRoutine("bgm_home", playOneShot: false));

        yield return StartCoroutine(TeldatiaModuleManager.assetModule.LoadScene(ParameterStringData.Find("HOMEPAGE_SCENE_NAME")));

        SocialModule.LoginSocialAccount();

        DataModule dataModule = TeldatiaModuleManager.dataModule;

        UpdateSystemCloseState();

        dataModule.homepageService.UpdateInvitedCount();

        ResetHomePageHint();

        UpdateHomeUI();

        yield return new WaitForFixedUpdate();
    }

    /// <summary>
    /// When no IAP module exists, nothing changes and the gift icons keep their current states.
    /// Otherwise the module is cached for GetVersionFinished and OnClick_IapStoreButton, the
    /// big-banner flag is cleared, and a version request is sent whose callback chooses which gift
    /// icon shows.
    /// </summary>
    public void OnCheckShowIAPBtn()
    {
        if (TeldatiaModuleManager.iapSdkModule != null)
        {
            iapModule = TeldatiaModuleManager.iapSdkModule;

            iapModule.IsOpenBigBanner = false;
            iapModule.GetVersion(GetVersionFinished);
        }
    }

    void SetStoreHint()
    {
        homepageService.SetupHints(SystemIdEnum.STORE, (TeldatiaModuleManager.dataModule.storeService.CheckStoreHint()));
    }

    public void SetVipNickName()
    {
        GUIModule.SetupText(VipNickName, TeldatiaModuleManager.dataModule.playerService.vipData.className.ToString());
    }

    public void UpdateHomeUI()
    {
        // The store hint needs StoreList. When the list is still null, the store data is fetched
        // first and the hint is set in the completion callback; otherwise the hint is set at once.
        // The IAP and VIP refreshes below do not wait for that fetch.
        if (TeldatiaModuleManager.dataModule.storeService.StoreList == null)
        {
            StartCoroutine(TeldatiaModuleManager.dataModule.storeService.UpdateStoreData(() =>
            {
                SetStoreHint();
            }));
        }
        else
        {
            SetStoreHint();
        }

        OnCheckShowIAPBtn();
        SetVipNickName();
    }

    /// <summary>
    /// errorCode is not read; the icons follow only the module's flags. Nothing changes unless all
    /// three boxes are assigned. When IsFirstTimeTopUpState is false, only the first top-up box
    /// shows. When it is true, that box hides, and the action box shows if IsFirstActionTime or
    /// IsActionState is true, otherwise the regular IAP box shows. For example, true, false and
    /// false leaves only iapBox visible.
    /// </summary>
    void GetVersionFinished(int errorCode)
    {
        if (firstTimeTopUpBox != null && actionBox != null && iapBox != null)
        {
            if (iapModule.IsFirstTimeTopUpState)
            {
                firstTimeTopUpBox.SetActive(false);

                if (iapModule.IsFirstActionTime || iapModule.IsActionState)
                {
                    actionBox.SetActive(true);
                    iapBox.SetActive(false);
                }
                else
                {
                    actionBox.SetActive(false);
                    iapBox.SetActive(true);
                }
            }
            else
            {
                firstTimeTopUpBox.SetActive(true);
                actionBox.SetActive(false);
                iapBox.SetActive(false);
            }

            // The grid is laid out again after its children change visibility.
            if(presentGrid != null)
            {
                presentGrid.Reposition();
            }
        }
    }

    /// <summary>
    /// This is the common click gate. It returns false when the manager refuses clicks, and the
    /// caller then returns without acting. Otherwise it closes the menu (unless bHideMenu is false)
    /// and reports the click to the manager before the caller opens its view.
    /// </summary>
    bool OnClickCheck(bool bHideMenu = true)
    {
        if (!manager.CanClick()) return false;

        DoSomethingAfterClick(bHideMenu);

        return true;
    }

    void DoSomethingAfterClick(bool bHideMenu = true)
    {
        if (bHideMenu) 
            HideMenu(bQuick: false);

        manager.OnClicked();
    }

    //畫面右上角功能選單
    #region Menu
    public void OnShowMenuClick()
    {
        // The preference is saved first, so the next OnStart reopens the menu in the same state.
        TeldatiaModuleManager.playerPrefsModule.SetBool("HOME_MENU_KEY", true);
        ShowMenu(bQuick: false);
    }

    /// <summary>
    /// bQuick chooses the opening state: AnimaArrowOpen for the instant restore in OnStart,
    /// AnimaArrow for a user click. Without MenuTop no animation plays, but bMenuActive is still
    /// set.
    /// </summary>
    public void ShowMenu(bool bQuick = false)
    {
        if (bMenuActive) return;

        if (MenuTop != null)
        {
            if(bQuick)
                MenuTop.GetComponent<Animator>().Play("AnimaArrowOpen");
            else
                MenuTop.GetComponent<Animator>().Play("AnimaArrow");
        }

        bMenuActive = true;
    }

    public void OnHideMenuClick()
    {
        TeldatiaModuleManager.playerPrefsModule.SetBool("HOME_MENU_KEY", false);
        HideMenu(bQuick: false);
    }

    /// <summary>
    /// This mirrors ShowMenu: AnimaArrowClose is the instant close used by OnStart, AnimaArrow2 the
    /// animated one, and the flag is cleared even without MenuTop.
    /// </summary>
    public void HideMenu(bool bQuick = false)
    {
        if (!bMenuActive) return;

        if (MenuTop != null)
        {
            if(bQuick)
                MenuTop.GetComponent<Animator>().Play("AnimaArrowClose");
            else
                MenuTop.GetComponent<Animator>().Play("AnimaArrow2");
        }

        bMenuActive = false;
    }

    /// <summary>
    /// This does not go through OnClickCheck, so a background tap closes the menu even while the
    /// manager refuses clicks, and it does not report a click to the manager.
    /// </summary>
    public void OnBackgroundClick()
    {
        HideMenu(bQuick: false);
    }
    #endregion

    //首頁隨機禮包
    #region BonusBox
    IEnumerator ShowBonusMonster()
    {
        // The routine waits one frame, then continues only if the service says a reward should
        // appear, waiting one more second before spawning.
        yield return null;

        if (homepageService.ShouldShowReward())
        {
            yield return new WaitForSeconds(1.0f);

            if (RewardBonusPositions != null)
            {
                // One spawn point is picked at random for the BonusMonster_005 instance.
                var ranIndex = UnityEngine.Random.Range(0, RewardBonusPositions.Length);
                StartCoroutine(TeldatiaModuleManager.guiModule.CreateGameObject("BonusMonster_005", RewardBonusPositions[ranIndex].transform, (GameObject obj) =>
                {
                    BonusMonster = obj;
                    // Every collider in the spawned model gets its own FingerTapEvent routed to
                    // OnBonusClick, so a tap on any body part starts the reward.
                    var colliders = BonusMonster.GetComponentsInChildren<Collider>();
                    foreach (var partCollider in colliders) 
                    {
                        var tap = partCollider.gameObject.AddComponent<FingerTapEvent>();
                        tap.onClick = OnBonusClick;
                    }
                }));
            }
        }
    }
    #endregion

    //左上角角色與金銀圖塊
    #region Title
    public void OnMenuClick()
    {
        // bHideMenu is false because this handler toggles the menu itself. If OnClickCheck closed
        // an open menu first, bMenuActive would already be false and the toggle below would reopen
        // it.
        if (!OnClickCheck(bHideMenu: false))
            return;

        if (bMenuActive)
            HideMenu(bQuick: false);
        else
            ShowMenu(bQuick: false);
    }
    #endregion

    //首頁上方
    #region Buttons
    public void OnMailClick()
    {
        if (!OnClickCheck())
            return;

        MailWindow.OpenByResources();
    }

    public void OnDailyRewardClick()
    {
        if (!OnClickCheck())
            return;

        DailyRewardWindow.OpenByResources();
    }
    #endregion

    //首頁左側
    #region Left Button
    public void OnNormalMissionClick(GameObject clickObj = null)
    {
        // The tap sound plays before the click gate, so a 3D tap is heard even when the click is
        // refused. The mission view switch is handed to IsShowEquipFullBeforeTheBattle as a
        // callback instead of being called directly.
        PlaySoundOn3dBuilding(clickObj);

        if (!OnClickCheck())
            return;

        System.Action btn = () =>
        {
            TeldatiaModuleManager.guiModule.ChangeViewToMissionSystem();
        };

        TeldatiaModuleManager.dataModule.equipService.IsShowEquipFullBeforeTheBattle(btn);
    }

    public void OnDailyMissionClick()
    {
        if (!OnClickCheck())
            return;

        TeldatiaModuleManager.guiModule.ChangeViewToDailyMission();
    }

    public void OnActivityClick()
    {
        if (!OnClickCheck())
            return;

        TeldatiaModuleManager.guiModule.ChangeViewToActivitySystem();
    }

    public void OnDailyActivityClick()
    {
        if (!OnClickCheck())
            return;

        TeldatiaModuleManager.guiModule.ChangeViewToAchievementSystem();
    }

    public void OnVipActivityClick()
    {
        if (!OnClickCheck())
            return;

        TeldatiaModuleManager.guiModule.ChangeViewToActivityVipSystem();
    }
    #endregion

    //首頁右側
    #region Right Button
    public void OnPartnerSystemClick()
    {
        if (!OnClickCheck())
            return;

        TeldatiaModuleManager.guiModule.ChangeViewToPartnerSystem();
    }

    public void OnBagSystemClick()
    {
        if(!OnClickCheck())
            return;

        BagWindow.OpenByResources();
    }

    public void OnFriendSystemClick()
    {
        if (!OnClickCheck())
            return;

        TeldatiaModuleManager.guiModule.ChangeViewToFriendSystem();
    }

    public void OnTeamUpClick()
    {
        if(!OnClickCheck())
            return;

        TeldatiaModuleManager.guiModule.ChangeViewToTeamUpSystem();
    }

    public void OnCobattleClick(GameObject clickObj = null)
    {
        PlaySoundOn3dBuilding(clickObj);

        if (!OnClickCheck())
            return;

        TeldatiaModuleManager.guiModule.ChangeViewToCobattleUIView();
    }

    public void OnKachaClick(GameObject clickObj = null)
    {
        PlaySoundOn3dBuilding(clickObj);

        if (!OnClickCheck())
            return;

        TeldatiaModuleManager.guiModule.ChangeViewToKachaSystem();
    }

    public void OnMessageClick()
    {
        if (!OnClickCheck())
            return;
    }

    public void OnAchievementClick()
    {
        if (!OnClickCheck())
            return;

        TeldatiaModuleManager.guiModule.ChangeViewToAchievementSystem();
    }

    public void OnCollectClick()
    {
        if(!OnClickCheck())
            return;

        TeldatiaModuleManager.guiModule.ChangeViewToAlbum();
    }

    public void OnMascotClick()
    {
        if (!OnClickCheck())
            return;
    }

    public void OnGuildClick(GameObject clickObj = null)
    {
        PlaySoundOn3dBuilding(clickObj);

        if (!OnClickCheck())
            return;

        TeldatiaModuleManager.guiModule.ChangeViewToLeagueSystem();
    }

    public void OnLeagueBattleClick()
    {
        // The league level gate runs before OnClickCheck. A level below the parameter therefore
        // shows a message without closing the menu or reporting a click. For example, with the
        // parameter at 3 and LeagueLevel 2, only the message appears.
        long needLvl = ParameterData.Find(ParameterEnum.LEAGUE_FUNTION_OPEN_TERRITORYWAR);
        if (dataModule.leagueService.LeagueLevel < needLvl)
        {
            NewMessageWindow.Basic(dataModule.GetGameText("LEAGUE_BATTLE_TITLE"), dataModule.GetGameText("LEAGUE_BATTLE_NEED_LEVEL"));
            return;
        }

        if (!OnClickCheck())
            return;

        // The league battle view opens only on errorCode 0. Any other code is logged and the home
        // view stays.
        System.Action<int> callBack = (int errorCode) =>
        {
            if (errorCode == 0)
            {
                TeldatiaModuleManager.guiModule.ChangeViewToLeagueBattleSystem();
            }
            else
            {
                TeldatiaDebug.Log("切換伺服器失敗 : " + errorCode);
            }
        };

        // When the cross-server territory war is reported closed, the battle server login is
        // skipped and the callback runs directly with 0, which opens the view on the current
        // connection.
        if (TeldatiaModuleManager.dataModule.systemIdService.IsServerClosed(SystemIdEnum.LEAGUE_TERRITORY_WAR_CROSS))
            callBack(0);
        else
            TeldatiaModuleManager.networkModule.LoginToBattlerServer(callBack);
    }

    public void OnArenaClick(GameObject clickObj = null)
    {
        PlaySoundOn3dBuilding(clickObj);

        if (!OnClickCheck())
            return;

        TeldatiaModuleManager.guiModule.ChangeViewToArenaSystem();
    }

    public void OnTravelClick(GameObject clickObj = null)
    {
        // Unlike most 3D handlers, the sound plays only after the gate and only when the travel
        // store is open. A closed store still passes OnClickCheck, so the menu closes and the
        // click is reported, but no view opens.
        if (!OnClickCheck())
            return;

        bool bOpen = TeldatiaModuleManager.dataModule.storeService.IsTravelStoreOpen();
        if (bOpen)
        {
            PlaySoundOn3dBuilding(clickObj);

            TeldatiaModuleManager.guiModule.ChangeViewToStorePane(Packet.Store.StoreType.Travel);
        }
    }

    public void OnSmeltSystemClick()
    {
        if (!OnClickCheck())
            return;

        TeldatiaModuleManager.guiModule.ChangeViewToSmeltSystem();
    }

    #region BonusBox

    /// <summary>
    /// manager.SetCanClicked is read as a gate and then set to false, so a second tap while a
    /// reward is pending is ignored. Both handshake flags are reset before the request is sent,
    /// because the reply path and ShowBonusAction each set one of them.
    /// </summary>
    public void OnBonusClick(GameObject bonusMonster)
    {
        if (!manager.SetCanClicked)
            return;

        PlaySoundOn3dBuilding(bonusMonster);

        manager.SetCanClicked = false;
        IsBonusRewardActionFinished = false;
        IsBonusPacketResponced = false;

        homepageService.GetRewardItem(OnBonusCallback);

        StartCoroutine(ShowBonusAction(bonusMonster));
    }

    void OnBonusCallback(GetMonsterTreasurePacketRes resPacket)
    {
        // On success the item goes to ShowBonusMessage, which waits for the hit animation to end.
        // Error -221102 gets its own game text, and any other non-zero code uses the generic
        // error-code window. On any error the block below closes the loading spinner and
        // re-enables clicks itself, because ShowBonusMessage, which normally does that, is not
        // started.
        switch (resPacket.errorCode)
        {
            case 0:
                StartCoroutine(ShowBonusMessage(resPacket.rewardItem));
                break;
            case -221102:
                NewMessageWindow.Basic(dataModule.GetGameText("ERROR_MESSAGE_TITLE"), dataModule.GetGameText("BONUS_REWARD_ERROR_MESSAGE"));
                break;
            default:
                NewMessageWindow.ErrorCode(dataModule.GetGameText("ERROR_MESSAGE_TITLE"), resPacket.errorCode);
                break;
        }

        if (resPacket.errorCode != 0)
        {
            IsBonusPacketResponced = true;
            LoadingAnimation.Close();
            manager.SetCanClicked = true;
        }
    }

    /// <summary>
    /// These flags are the handshake between the hit animation and the server reply. Whichever side
    /// finishes later does the waiting. If the reply is late, ShowBonusAction opens a loading
    /// spinner; if the animation is late, ShowBonusMessage polls once per frame until it ends.
    /// </summary>
    bool IsBonusRewardActionFinished;
    bool IsBonusPacketResponced;

    /// <summary>
    /// A null monster skips straight to marking the action finished, so the reward can appear at
    /// once. Otherwise the routine waits a fixed update and, when the model has a
    /// UIPartnerModelActor, stops it and plays Beaten for one second. It then destroys the monster.
    /// </summary>
    public IEnumerator ShowBonusAction(GameObject bonusMonster)
    {
        if (bonusMonster != null)
        {
            yield return new WaitForFixedUpdate();

            var actor = bonusMonster.GetComponent<UIPartnerModelActor>();

            if (actor != null)
            {
                actor.SetStopMove(true, 0.5f);
                actor.PlayAnimation(AnimStateName.Beaten);
                yield return new WaitForSeconds(1.0f);
            }

            NGUITools.Destroy(bonusMonster);

            // The spinner opens only if no reply has arrived yet; the reply path closes it later.
            if (!IsBonusPacketResponced)
                LoadingAnimation.Open(LoadingAnimationType.NoMask);
        }

        IsBonusRewardActionFinished = true;
    }

    /// <summary>
    /// The reply is marked as received before waiting, so a ShowBonusAction still running will not
    /// open the spinner. After the animation finishes, the finished flag is cleared, the spinner
    /// closed and the reward window opened. Clicks are re-enabled last.
    /// </summary>
    public IEnumerator ShowBonusMessage(Acquisition bonusItem)
    {
        IsBonusPacketResponced = true;

        while (!IsBonusRewardActionFinished)
        {
            yield return null;
        }

        IsBonusRewardActionFinished = false;

        LoadingAnimation.Close();
        RewardWindow.OpenByResources(bonusItem);
        manager.SetCanClicked = true;
    }

    #endregion

    public void OnAccountInfoClick()
    {
        if (!OnClickCheck())
            return;

        TeldatiaModuleManager.guiModule.ChangeViewToAccountInfo();
    }

    public void OnChartsSystemClick(GameObject clickObj = null)
    {
        PlaySoundOn3dBuilding(clickObj);

        if (!OnClickCheck())
            return;

        TeldatiaModuleManager.guiModule.ChangeViewToChartsSystem();
    }

    public void OnTrialTowerClick(GameObject clickObj = null)
    {
        PlaySoundOn3dBuilding(clickObj);

        if (!OnClickCheck())
            return;

        TeldatiaModuleManager.guiModule.ChangeViewToTrialTower(TrialTowerService.ChangeViewType.home);
    }

    /// <summary>
    /// 前往裝備之頁面。
    /// </summary>
    public void OnEquipClick(GameObject clickObj = null)
    {
        PlaySoundOn3dBuilding(clickObj);

        if (!OnClickCheck())
            return;

        TeldatiaModuleManager.guiModule.ChangeViewToHomepageEquipSystem();
    }

    /// <summary>
    /// 前往裝備庫之頁面。
    /// </summary>
    public void OnEquipWarehouseClick(GameObject clickObj = null)
    {
        PlaySoundOn3dBuilding(clickObj);

        if (!OnClickCheck())
            return;

        TeldatiaModuleManager.guiModule.ChangeViewToEquipWarehouseSystemWithParam(EquipWarehouseSystem.EquipWarehouseTagEnum.systemSelect, -1);
    }

    /// <summary>
    /// 前往寶物庫之頁面。
    /// </summary>
    public void OnTreasureClick(GameObject clickObj = null)
    {
        PlaySoundOn3dBuilding(clickObj);

        if (!OnClickCheck())
            return;

        TeldatiaModuleManager.guiModule.ChangeViewToHomepageTreasureSystem();
    }

    public void OnParacleteClick(GameObject clickObj = null)
    {
        PlaySoundOn3dBuilding(clickObj);

        if (!OnClickCheck())
            return;
    }

    public void OnPetClick(GameObject clickObj = null)
    {
        PlaySoundOn3dBuilding(clickObj);

        if (!OnClickCheck())
            return;
    }

    public void OnStoreClick(GameObject clickObj = null)
    {
        PlaySoundOn3dBuilding(clickObj);

        if (!OnClickCheck())
            return;

        TeldatiaModuleManager.guiModule.ChangeViewToStore(null);
    }

    public void OnBagItemClick(GameObject clickObj = null)
    {
        PlaySoundOn3dBuilding(clickObj);

        if (!OnClickCheck())
            return;
    }

    public void OnBagGemClick(GameObject clickObj = null)
    {
        PlaySoundOn3dBuilding(clickObj);

        if (!OnClickCheck())
            return;
    }

    public void OnBagPartnerSliceClick(GameObject clickObj = null)
    {
        PlaySoundOn3dBuilding(clickObj);

        if (!OnClickCheck())
            return;
    }

    public void OnBagMaterialClick(GameObject clickObj = null)
    {
        PlaySoundOn3dBuilding(clickObj);

        if (!OnClickCheck())
            return;
    }

    public void OnInfiniteBattleClick(GameObject clickObj = null)
    {
        PlaySoundOn3dBuilding(clickObj);

        if (!OnClickCheck())
            return;

        TeldatiaModuleManager.guiModule.ChangeViewToInfiniteView();
    }

    public void OnPlatformClick(GameObject clickObj = null)
    {
        PlaySoundOn3dBuilding(clickObj);

        if (!OnClickCheck())
            return;
    }
    #endregion

    //首頁下方
    #region Bottom Button
    public void OnSystemTipComboClick()
    {
        if (!OnClickCheck())
            return;

        SystemTipWindow.OpenByResources();
    }
    #endregion

    //系統提示檢查
    #region SystemTip Api
    public void CheckAndShowSnow()
    {
        if (SnowObject == null)
            return;

        // Only the hour is compared, so the snow stays on from ShowSnowTime until midnight and
        // stays off from midnight until then. A value of 0 keeps it on all day, and 24 or more
        // keeps it off, since Hour never exceeds 23.
        if (TeldatiaModuleManager.timeModule.Now.Hour >= ShowSnowTime)
            SnowObject.SetActive(true);
        else
            SnowObject.SetActive(false);
    }

    /// <summary>
    /// The anchor is stored even when null, but a banner is built only for a non-null anchor. Each
    /// call with an anchor adds another banner instance under it.
    /// </summary>
    public void SetupBannerPosition(GameObject pos)
    {
        BannerPosition = pos;
        if (BannerPosition != null)
        {
            StartCoroutine(CreateBannerPrefab());
        }
    }

    /// <summary>
    /// The HomepageBanner asset is requested through an asset work and awaited. A failed load logs
    /// an error and ends the routine without creating anything.
    /// </summary>
    IEnumerator CreateBannerPrefab()
    {
        AssetWork work = TeldatiaModuleManager.assetModule.CreateWork();
        work.Add("HomepageBanner");
        yield return StartCoroutine(work.Wait());

        GameObject prefab = work.Load<GameObject>("HomepageBanner");

        if (prefab == null)
        {
            TeldatiaDebug.LogError("活動公告載入錯誤 HomepageBanner");
            yield break;
        }

        var newBanner = Instantiate<GameObject>(prefab);
        // Assigning transform.parent keeps the world position. The prefab's local position, scale
        // and rotation are therefore copied afterwards to place the banner relative to the anchor.
        // NGUITools.SetLayer then moves the whole hierarchy to the Default layer.
        newBanner.transform.parent = BannerPosition.transform;
        newBanner.transform.localPosition = prefab.transform.localPosition;
        newBanner.transform.localScale = prefab.transform.localScale;
        newBanner.transform.localRotation = prefab.transform.localRotation;
        NGUITools.SetLayer(newBanner, LayerMask.NameToLayer("Default"));
    }

    /// <summary>
    /// The ranking board template is cloned under pos, turned 180 degrees about Y and activated,
    /// and the first UILabel found in the clone is returned for the caller to fill. With no
    /// template assigned, it returns null. Only the root's layer is set here, not its children's.
    /// </summary>
    public UILabel SetupPlatformRankingPosition(GameObject pos)
    {
        if (PlatformRankingGameObject == null) return null;

        var newPlatformPost = Instantiate<GameObject>(PlatformRankingGameObject);
        newPlatformPost.transform.parent = pos.transform;
        newPlatformPost.transform.localPosition = Vector3.zero;
        newPlatformPost.transform.localRotation = Quaternion.Euler(new Vector3(0, 180 ,0));
        newPlatformPost.layer = LayerMask.NameToLayer("Default");
        newPlatformPost.SetActive(true);

        var uiLabelRanking = newPlatformPost.GetComponentInChildren<UILabel>();
        
        return uiLabelRanking;
    }

    /// <summary>
    /// 統一管理開啟各種系統時檢查是否要顯示驚嘆號介面
    /// </summary>
    /// <param name="systemIdEnum"></param>
    /// <param name="bShow"></param>
    public void UpdateHintState(SystemIdEnum systemIdEnum, bool bShow)
    {
        // Each system id maps to one hint object, except MISSION, which drives both mission hints.
        // Ids with no hint object here are only logged. Every call, matched or not, ends by
        // recomputing the combo tip icon.
        switch (systemIdEnum)
        {
            case SystemIdEnum.ACTIVITY: //活動
                SetupActive(HintActivitySystem, bShow);
                break;
            case SystemIdEnum.ACHIEVEMENT: //每日任務
                SetupActive(HintAchievementSystem, bShow);
                break;
            case SystemIdEnum.VIP_REWARD://勳章
                SetupActive(HintVipReward, bShow);
                break;
            case SystemIdEnum.BAG: //背包
                SetupActive(HintBagSystem, bShow);
                break;
            case SystemIdEnum.BUSINESSMAN: //商人
                SetupActive(HintBusinessMan, bShow);
                break;
            case SystemIdEnum.CHARACTER: //角色
                SetupActive(HintPartnerSystem, bShow);
                break;
            case SystemIdEnum.EQUIPMENT: //熔爐
                SetupActive(HintEquipSystem, bShow);
                break;
            case SystemIdEnum.EQUIP_WAREHOUSE_SYSTEM: //裝備庫
                SetupActive(HintEquipWarehouseSystem, bShow);
                break;
            case SystemIdEnum.SMELT_SYSTEM: //鍛造
                SetupActive(HintSmeltSystem, bShow);
                break;
            case SystemIdEnum.TREASURE: //寶物庫
                SetupActive(HintTreasureSystem, bShow);
                break;
            case SystemIdEnum.COBATTLE: //協力戰
                SetupActive(HintCobattleSystem, bShow);
                break;
            case SystemIdEnum.ALBUM: //收藏冊
                SetupActive(HintAlbumSystem, bShow);
                break;
            case SystemIdEnum.DAILY_SIGN: //每日登入
                SetupActive(HintDailySighSystem, bShow);
                break;
            case SystemIdEnum.FRIEND: //好友
                SetupActive(HintFriendSystem, bShow);
                break;
            case SystemIdEnum.KACHA: //轉蛋
                SetupActive(HintKachaSystem, bShow);
                break;
            case SystemIdEnum.MAIL: //信件
                SetupActive(HintMailSystem, bShow);
                break;
            case SystemIdEnum.MISSION: //任務系統
                SetupActive(HintMissionSystem, bShow);
                SetupActive(HintMissionSystem2, bShow);
                break;
            case SystemIdEnum.NEWS:
                SetupActive(HintNews, bShow);
                break;
            case SystemIdEnum.PVP:
                SetupActive(HintPVPSystem, bShow);
                break;
            case SystemIdEnum.INVITE_CODE:
                SetupActive(HintPlayerIcon, bShow);
                break;
            case SystemIdEnum.TRIAL_TOWER:
                SetupActive(HintTrialTower, bShow);
                break;
            case SystemIdEnum.INFINITE_BATTLE:
                SetupActive(HintInfiniteBattle, bShow);
                break;
            case SystemIdEnum.CHARTS_ACTIVITY:
                SetupActive(HintChartsActivity, bShow);
                break;
            case SystemIdEnum.LEAGUE:
                SetupActive(HintGuildSystem, bShow);
                break;
            case SystemIdEnum.STORE:
                SetupActive(HintStore, bShow);
                break;
            default:
                TeldatiaDebug.Log("變更驚嘆號 " + systemIdEnum.ToString() + "," + bShow.ToString());
                break;
        }

        UpdateSystemTipComboIcon();
    }

    public void UpdateSystemTipComboIcon()
    {
        // Without the effect object or the service, the icon is left as it is. Otherwise the first
        // checked id whose tip window is active turns the effect on and plays the moving state. If
        // none is active, or the list is empty, the effect turns off and the empty state plays.
        if (SystemTipEffect == null || homepageService == null)
            return;

        foreach (SystemIdEnum systemIdEnum in SystemTipCheckIds)
        {
            if (SystemTipWindow.IsActive(systemIdEnum))
            {
                SystemTipEffect.SetActive(true);
                SystemTipAnim.Play(moveAnimName);
                return;
            }
        }

        SystemTipEffect.SetActive(false);
        SystemTipAnim.Play(emptyAnimName);
    }
    #endregion

    #region Component Habdle
    //3d按鍵3d點擊時音效
    void PlaySoundOn3dBuilding(GameObject clickObj)
    {
        // Sound plays only for objects carrying a FingerTapEvent, so a null object or one without
        // that component plays nothing. The first tap adds a UIPlaySound and loads se_ui_01 into
        // clickSE if it is not cached yet. Later taps reuse that component.
        if (clickObj == null)
            return;

        var fingerTap = clickObj.GetComponent<FingerTapEvent>();
        if (fingerTap != null)
        {
            var uiSound = clickObj.GetComponent<UIPlaySound>();
            if (uiSound != null)
            {
                uiSound.Play();
            }
            else
            {
                uiSound = clickObj.AddComponent<UIPlaySound>();
                if (clickSE == null)
                {
                    clickSE = TeldatiaModuleManager.audioMoule.se_ui_01;
                    uiSound.audioClip = clickSE;
                    uiSound.Play();
                }
                else
                {
                    uiSound.audioClip = clickSE;
                    uiSound.Play();
                }
            }
        }
    }

    void SetupActive(GameObject obj, bool bShow)
    {
        // Unassigned inspector fields are skipped rather than toggled.
        if (obj != null)
            obj.SetActive(bShow);
    }
    #endregion

    #region 系統開關
    void UpdateSystemCloseState()
    {
        // This list is paired by index with systemPanels, so the order and count must match. LEAGUE maps
        // to GuildPanel, and NEWS maps to BannerPanel.
        var systemIds = new List<SystemIdEnum>
        {
            SystemIdEnum.MISSION,
            SystemIdEnum.COBATTLE,
            SystemIdEnum.PVP,
            SystemIdEnum.KACHA,
            SystemIdEnum.TRIAL_TOWER,
            SystemIdEnum.LEAGUE,
            SystemIdEnum.INFINITE_BATTLE,
            SystemIdEnum.STORE,
            SystemIdEnum.CHARTS_ACTIVITY,
            SystemIdEnum.NEWS,
        };

        var systemPanels = new List<GameObject>
        {
            MissionPanel,
            CobattlePanel,
            PvpPanel,
            KachaPanel,
            TrialTowerPanel,
            GuildPanel,
            InfiniteBattlePanel,
            StorePanel,
            ChartsPanel,
            BannerPanel
        };

        // Each open state maps to panel visibility: None, TutorialYet and Ready show the panel,
        // ServerClose and NotReady hide it, and any other value shows it.
        Action<SystemIdEnum, GameObject> callBack = (systemIdEnum, systemPanel) =>
        {
            SystemIdService.SystemOpenState openState = dataModule.systemIdService.GetSystemOpenState(systemIdEnum);
            switch (openState)
            {
                case SystemIdService.SystemOpenState.None:
                case SystemIdService.SystemOpenState.TutorialYet:
                case SystemIdService.SystemOpenState.Ready:
                    systemPanel.SetActive(true);
                    break;
                case SystemIdService.SystemOpenState.ServerClose:
                case SystemIdService.SystemOpenState.NotReady:
                    systemPanel.SetActive(false);
                    break;
                default:
                    systemPanel.SetActive(true);
                    break;
            }
        };

        for (int i = 0; i < systemIds.Count; i++)
        {
            // A null panel in systemPanels throws here, because SetActive is called without a null
            // check.
            callBack(systemIds[i], systemPanels[i]);
        }
    }
    #endregion

    #region Banner
    /// <summary>
    /// The state follows homepageService.IsBannerShowNow, and nothing happens without the banner or
    /// its Animator. Playing from normalized time 0 on layer 0 restarts the slide even when that
    /// state is already playing.
    /// </summary>
    public void ShowBanner()
    {
        if (Banner2DObject == null)
            return;

        Animator animator = Banner2DObject.GetComponent<Animator>();
        if (animator == null)
            return;

        if (homepageService.IsBannerShowNow)
        {
            animator.Play("AnimaBanner", 0, 0f);
        }
        else
        {
            animator.Play("AnimaBanner2", 0, 0f);
        }
    }

    /// <summary>
    /// The flag lives on the service rather than the view, so the choice carries over to every
    /// later ShowBanner call.
    /// </summary>
    public void OnBannerShowHideClick()
    {
        if (Banner2DObject == null)
            return;

        if (!OnClickCheck())
            return;

        homepageService.IsBannerShowNow = !homepageService.IsBannerShowNow;
        ShowBanner();
    }
    #endregion

    /// <summary>
    /// Tutorials are re-enabled, then the rename tutorial and the system-open tutorial are
    /// launched. Only the second one receives action.
    /// </summary>
    public void ShowTutorial(Action action = null)
    {
        TutorialManager.IsDisable = false;

        ChangeNameTutorialWindow.Launch();
        TutorialSystemOpenHomepage.Launch(action);
    }

    //社群按鈕
    #region SocialButton
    public void OnClick_ChatButton()
    {
        TeldatiaModuleManager.chatroomModule.Show(gameObject);
    }
    #endregion

    #region iapStore
    /// <summary>
    /// This uses the module cached by OnCheckShowIAPBtn. The big-banner flag is set to true only
    /// when IsFirstTimeTopUpState is false; otherwise it is left as it is.
    /// </summary>
    public void OnClick_IapStoreButton()
    {
        if (!iapModule.IsFirstTimeTopUpState)
            iapModule.IsOpenBigBanner = true;

        TeldatiaModuleManager.guiModule.ChangeViewToIapStore();
    }
    #endregion

    //開場因素依序判斷是否要秀出下列view, ex:教學, 公告, 禮包 ....
    //並等待上一個show完成時才會呼叫下一個
    public IEnumerator ShowWindowsRoutine_1()
    {
        DataModule dataModule = TeldatiaModuleManager.dataModule;
        IGUIModule guiModule = TeldatiaModuleManager.guiModule;
        IPackageSystemService PackageSystemService = dataModule.packageSystemService;

        // A tutorial counts as running when any TutorialStep in the scene reports IsTrigger, a
        // system-open tutorial is pending, or the rename tutorial is flagged. In that case only
        // the tutorial launches and every pop-up below is skipped. Either way the routine ends by
        // starting ShowWindowsRoutine_2.
        bool IsTrigger = FindObjectsOfType<TutorialStep>().Where(x => x.IsTrigger()).Count() > 0;
        bool IsAnyTutorialSystem = TutorialSystemOpenHomepage.HasTutorialSystemOpen();
        bool IsShowingNameTutorial = TeldatiaModuleManager.dataModule.tutorialService.isChangeNameTutorial;

        bool IsTutorialing = IsTrigger || IsAnyTutorialSystem || IsShowingNameTutorial;

        if (IsTutorialing)
        {
            ShowTutorial();
        }
        else
        {
            // The bulletin shows only on the first home visit, and the flag is cleared at once.
            // The routine then polls each frame until the placard's close callback sets
            // isBulletinShowing to false. With NEWS closed, it moves on immediately.
            if (homepageService.IsFirstTimeHomepage)
            {
                bool isBulletinShowing = true;
                homepageService.IsFirstTimeHomepage = false;
                if(homepageService.IsSystemOpen(SystemIdEnum.NEWS))
                {
                    placard.OpenByResources(homepageService.BulletinUrl, () => { isBulletinShowing = false; });
                }
                else
                {
                    isBulletinShowing = false;
                }
                while (isBulletinShowing) yield return null;                
            }

            //Lv5 ~~ 每日登入
            if (dataModule.playerService.Level >= 5 && manager.CheckDailyReward())
            {
                // The daily reward needs level 5 or more and the manager's check. Like each pop-up
                // below, it blocks by polling IsShowing once per frame until the window closes.
                DailyRewardWindow.OpenByResources();

                while (DailyRewardWindow.IsShowing)
                    yield return null;
            }

            //包裹－週禮包系統
            if (homepageService.IsFirstTimeHomepage || PackageSystemService.CheckWeeklyPackageFirstShow()
                 && dataModule.playerService.Level >= 4
                 && dataModule.tutorialService.progress >= 300)
            {
                // The condition above reads as IsFirstTimeHomepage || (weekly first show && level
                // >= 4 && progress >= 300), since && binds tighter than ||. The level and progress
                // limits therefore apply only to the second part. After opening, the service
                // records that the weekly package was shown.
                WeeklyPackageFrontView.OpenByResources();
                PackageSystemService.SetWeeklyPackageIsFirstShow();

                while (WeeklyPackageFrontView.IsShowing)
                    yield return null;
            }

            //包裹－新手登入禮包帶上等級開啟系統
            if (dataModule.packageSystemService.getUserIsFirstLogin() && dataModule.playerService.Level >= 4)
            {
                // The starter present is offered on a first login at level 4 or above, in the
                // SmallMoneyGodPackage_Type layout.
                PresentView.OpenByResources(PackageSystemEnum.ePackageSystemType.SmallMoneyGodPackage_Type);

                while (PresentView.IsShowing)
                    yield return null;
            }

            //每日任務彈跳視窗
            var _status = dataModule.beginnerMissionService.CheckButtenStatus();
            // Any status other than the enum's default creates the activity banner, waits for it
            // to be created, and puts it first in the left grid. Only activeAndOpen also opens its
            // info panel, then waits twice: first until the panel becomes active, then until it
            // closes again.
            if(_status != default(activityBannerStatus))
            {
                BeginnerMissionHomeView _BeginnerMissionHomeView = null;
                yield return StartCoroutine(guiModule.CreateGameObject("activityBanner", leftButtonGrid.transform, (GameObject obj) => {
                    CtrlBeginnerMissionGameObject = obj;
                    _BeginnerMissionHomeView = obj.GetComponent<BeginnerMissionHomeView>();
                    _BeginnerMissionHomeView.setPossition();
                    obj.transform.SetAsFirstSibling();
                    leftButtonGrid.Reposition();
                }));
                if (_status == activityBannerStatus.activeAndOpen) {
                    _BeginnerMissionHomeView.setBeginnerMissionStatic();
                    while (!_BeginnerMissionHomeView.BannerInformationGameObject.activeSelf) yield return null;
                    while (_BeginnerMissionHomeView.BannerInformationGameObject.activeSelf) yield return null;
                }
                
            }

            //包裹－消費回饋
            if (dataModule.playerService.Level >= 5 && PackageSystemService.CheckConsumptionReturnOpenInHomePage())
            {
                // The consumption return view needs level 5 or more. The service is told it was
                // opened, so its home-page check can change for later visits.
                ConsumptionReturnFrontView.OpenByResources();
                PackageSystemService.SetConsumptionReturnIsOpen();

                while (ConsumptionReturnFrontView.IsShowing)
                    yield return null;
            }

            //包裹－等級限時禮包
            if (PackageSystemService.getLevelUpdateGoodsPackageList().Count != 0 && PackageSystemService.LevelUpdatePackageReciprocalTime == 0L)
            {
                // The level package pops up only when the service lists packages and the countdown
                // value is exactly 0L.
                PresentView.OpenByResources(PackageSystemEnum.ePackageSystemType.LevelUpdatePackage_Type);

                while (PresentView.IsShowing)
                    yield return null;
            }

            //包裹－成長禮包
            if (PackageSystemService.GrowUpPackageCanActivition())
            {
                GrowingUpFrontView.OpenByResources(true);

                while (GrowingUpFrontView.IsShowing)
                    yield return null;
            }

            // The banner refresh callback is registered only on the non-tutorial path, after every
            // pop-up has closed.
            dataModule.homepageService.RegisterRefreshBannerCallback(manager.RefreshBanner);
        }

        // ShowWindowsRoutine_2 is handed to TeldatiaThread.Start instead of being yielded on, and
        // this routine ends here.
        TeldatiaThread.Start(ShowWindowsRoutine_2());
    }


    //8.重置首頁產生中的驚嘆號
    public void ResetHomePageHint()
    {
        //大家要注意 ! ! ! ! ! ! !
        //要記得針對所有系統做開啟/關閉的判斷
        homepageService.SetupHints(SystemIdEnum.MAIL, dataModule.mailService.CheckHint(TeldatiaModuleManager.timeModule.ConvertToServerTime(TeldatiaModuleManager.timeModule.Now)), false);
        // Each line asks one service whether its system has something new and passes the result to
        // homepageService.SetupHints, always with false as the third argument. The manager is told
        // once, at the end, through OnHintChanged.
        homepageService.SetupHints(SystemIdEnum.CHARACTER, dataModule.partnerService.IsShowHomeapgeHint(), false);
        homepageService.SetupHints(SystemIdEnum.EQUIP_WAREHOUSE_SYSTEM, EquipWarehouseSystem.IsShowHomepageRemindObject(), false);
        homepageService.SetupHints(SystemIdEnum.TREASURE, dataModule.treasureService.IsShowHomepageHint() || dataModule.holyTreasureService.IsShowHomepageHint(), false);
        homepageService.SetupHints(SystemIdEnum.SMELT_SYSTEM, SmeltSystemEntrance.IsShowHomepageRemindObject(), false);
        var friendService = dataModule.friendService;
        homepageService.SetupHints(SystemIdEnum.FRIEND, friendService.newHint || friendService.InviteMeFriends.Count > 0 || friendService.GiftFriendIDXs.Count > 0 || friendService.CheckFacebookAllTypeHint(), false);
        // newHint feeds the friend hint and is then cleared, so it lights the hint for one rebuild
        // only unless the service sets it again. Invites, gifts and the Facebook check are re-read
        // on every rebuild.
        friendService.newHint = false;
        homepageService.SetupHints(SystemIdEnum.ACTIVITY, dataModule.activityService.ActivityHint, false);
        // A pending achievement update forces the hint on without running the full state check.
        // The VIP reward block below follows the same pattern.
        if (dataModule.achievementService.AchievementUpdateType)
        {
            homepageService.SetupHints(SystemIdEnum.ACHIEVEMENT, true, false);
        }
        else
        {
            homepageService.SetupHints(SystemIdEnum.ACHIEVEMENT, dataModule.achievementService.CheckHomepageAchievementState(), false);
        }

        if (dataModule.achievementService.VipRewardUpdateType)
        {
            homepageService.SetupHints(SystemIdEnum.VIP_REWARD, true, false);
        }
        else
        {
            homepageService.SetupHints(SystemIdEnum.VIP_REWARD, dataModule.achievementService.CheckHomepageVipHint(), false);
        }
        
        homepageService.SetupHints(SystemIdEnum.INFINITE_BATTLE, dataModule.infiniteService.CheckInfiniteBattleHint(), false);
        homepageService.SetupHints(SystemIdEnum.CHARTS_ACTIVITY, dataModule.chartsService.CheckChartsHint(), false);
        homepageService.SetupHints(SystemIdEnum.MISSION, dataModule.missionService.CheckActivityMissionHint() || dataModule.angelEyeService.CheckAngelEyeHint(), false);
        homepageService.SetupHints(SystemIdEnum.BAG, dataModule.bagService.SetBagSystemHint(), false);
        // The league hint is handled by the league service itself instead of being passed through
        // SetupHints.
        dataModule.leagueService.CheckHomepageRedHint();
        manager.OnHintChanged();
    }

    //ShowWindowsRoutine_x做完會自動呼叫下一個
    public IEnumerator ShowWindowsRoutine_2()
    {
        // The recorded window is opened, and then the startup chain ends by re-enabling clicks
        // through ShowWindowsRoutine_End.
        ViewManager.OpenRecordWindow();
        ShowWindowsRoutine_End();
        yield break;
    }
    //如果寫成協程記得要改呼叫方式，不然流程會出問題
    public void ShowWindowsRoutine_End()
    {
        // This is the same flag that OnBonusClick reads and clears, so bonus taps are also
        // accepted only after this runs.
        manager.SetCanClicked = true;
    }
}

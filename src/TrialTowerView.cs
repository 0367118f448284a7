/*
 * Runs the tower screen: OnStart uses the view parameter to choose between fetching tower info
 * from the service and redrawing from data already held, then registers a search-finished callback
 * that OnDestroy clears. UpdateTrialTowerInfo redraws floor labels, opponent details, enemy slots
 * and the reward panel, and ends in UpdateSearchState, which picks one service state in a fixed
 * order and rewires the fight button for it. ShowTrialTowerInfo loads the 3D tower on first use,
 * and its anchor points place the enemy name and blood labels. The button handlers share the
 * canClick flag, which CanClickCheck throttles to one accepted click per 0.5 s and the reward
 * animations hold false. Server requests report back through errorCode callbacks, where 0 means
 * success and any other value opens an error window.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

public class TrialTowerView : View
{
    /// <summary>
    /// UpdateTrialTowerInfo sets FloorMessageTop and FloorMessageLastTop opposite each other: the
    /// second is shown only when the service reports the top floor.
    /// </summary>
    [TooltipAttribute("一般用樓層文字上層")]
    public GameObject FloorMessageTop;

    [TooltipAttribute("樓層文字")]
    public UILabel FloorMessage;

    [TooltipAttribute("最後關卡樓層文字上層")]
    public GameObject FloorMessageLastTop;

    [TooltipAttribute("樓層")]
    public UILabel FloorNumber;

    /// <summary>
    /// FloorMessage2 and FloorNumber2 always receive the same text as FloorMessage and FloorNumber.
    /// </summary>
    [TooltipAttribute("樓層文字")]
    public UILabel FloorMessage2;

    [TooltipAttribute("樓層2")]
    public UILabel FloorNumber2;

    [TooltipAttribute("對手暱稱")]
    public UILabel EnemyNickname;

    [TooltipAttribute("對手頭像")]
    public UITexture EnemyIconTex;

    [TooltipAttribute("對手VIP")]
    public UILabel EnemyVip;

    [TooltipAttribute("對手等級")]
    public UILabel EnemyRank;

    [TooltipAttribute("重置次數")]
    public UILabel ResetNumber;

    [TooltipAttribute("重置次數2")]
    public UILabel ResetNumber2;

    [TooltipAttribute("探索次數")]
    public UILabel SearchNumber;

    [TooltipAttribute("返回按鈕")]
    public UIButton BackButton;

    [TooltipAttribute("說明按鈕")]
    public UIButton TuturialButton;

    [TooltipAttribute("回首頁按鈕")]
    public UIButton HomeButton;

    [TooltipAttribute("商店按鈕")]
    public UIButton StoreButton;

    /// <summary>
    /// Exactly one of StartSerachButton and StartSerachButtonNoUse is active after each update.
    /// UpdateVipButton or the matching UpdateSearchState branch sets the pair.
    /// </summary>
    [TooltipAttribute("開始探索按鈕")]
    public UIButton StartSerachButton;

    [TooltipAttribute("開始探索按鈕不能按")]
    public GameObject StartSerachButtonNoUse;

    [TooltipAttribute("重置按鈕")]
    public UIButton ResetButton;

    [TooltipAttribute("不可重置按鈕")]
    public GameObject ResetButtonNoUse;

    [TooltipAttribute("重置按鈕2")]
    public UIButton ResetButton2;

    [TooltipAttribute("不可重置按鈕2")]
    public GameObject ResetButton2NoUse;

    /// <summary>
    /// UpdateSearchState clears and refills FightButton.onClick in most of its branches, so a
    /// handler set in the inspector does not survive a refresh.
    /// </summary>
    [TooltipAttribute("挑戰按鈕")]
    public UIButton FightButton;

    [TooltipAttribute("挑戰按鈕不能按")]
    public GameObject FightButtonNoUse;

    [TooltipAttribute("挑戰按鈕文字")]
    public UILabel FightText;

    [TooltipAttribute("挑戰按鈕文字不能按")]
    public UILabel FightTextNoUse;

    [TooltipAttribute("探索剩餘時間顯示")]
    public UILabel SearchTimer;

    /// <summary>
    /// Slot i matches defenders[i] and index i of the 3D anchor arrays, so those arrays need at
    /// least as many entries as this one.
    /// </summary>
    [TooltipAttribute("對手出戰角色資訊")]
    public TrialTowerCharacterInfo[] EnemyPosition;
    [TooltipAttribute("目前進度圖示")]
    public TrialTowerShowFloorState TowerProgress;

    [TooltipAttribute("一般畫面")]
    public GameObject DefaultHomePage;
    [TooltipAttribute("可領取畫面")]
    public GameObject RewardOpenBox;
    [TooltipAttribute("領取按鈕")]
    public UIButton RewardButton;
    [TooltipAttribute("可領取按鈕特效")]
    public GameObject CanRewardEffect;
    [TooltipAttribute("可領取點擊特效")]
    public GameObject RewardClickEffect;
    /// <summary>
    /// SetupButton wires this button to OnGetSearchRewardClick, the same handler RewardButton uses.
    /// </summary>
    [TooltipAttribute("可領取點擊提示")]
    public UIButton RewardClickEffectButton;
    [TooltipAttribute("可領取文字圖")]
    public UISprite RewardTextSprite;

    /// <summary>
    /// Set at the start of OnStart and cleared in OnDestroy, so it is null before the view starts
    /// and after it is destroyed.
    /// </summary>
    public static TrialTowerView Inst { get; private set; }
    private ITrialTowerService trialService;

    /// <summary>
    /// Created on first use by ShowTrialTowerInfo. A successful reset destroys it and nulls it, so
    /// the next refresh builds a new one.
    /// </summary>
    [HideInInspector]
    public TrialTower3DManager trialTower3D;

    /// <summary>
    /// A null start parameter becomes the enum's default value.
    /// </summary>
    private TrialTowerService.ChangeViewType changeViewType;

    private TrialTowerService.FloorEnemyInfo upFloorInfo;
    [TooltipAttribute("教學說明視窗")]
    public GameObject TutorialWindow;
    /// <summary>
    /// GoNextFloorAction sets this after moving the camera up. UpdateTrialTowerInfo then uses the
    /// upper-floor anchors even when the service does not report the top floor.
    /// </summary>
    public bool IsInTop = false;
    /// <summary>
    /// Runs from the component's context menu. Each button is optional, and null ones are skipped.
    /// </summary>
    [ContextMenu("自動設定按鈕事件")]
    public void SetupButton()
    {
        if (BackButton != null)
            EventDelegate.Add(BackButton.onClick, OnBack);
        if (TuturialButton != null)
            EventDelegate.Add(TuturialButton.onClick, OnTutorialClick);
        if (HomeButton != null)
            EventDelegate.Add(HomeButton.onClick, OnHomeClick);
        if (StoreButton != null)
            EventDelegate.Add(StoreButton.onClick, OnStoreClick);
        if (StartSerachButton != null)
            EventDelegate.Add(StartSerachButton.onClick, OnStartSearchClick);
        if (ResetButton != null)
            EventDelegate.Add(ResetButton.onClick, OnResetClick);
        if (ResetButton2 != null)
            EventDelegate.Add(ResetButton2.onClick, OnResetClick);
        if (RewardButton != null)
            EventDelegate.Add(RewardButton.onClick, OnGetSearchRewardClick);
        if (RewardClickEffect != null)
            EventDelegate.Add(RewardClickEffectButton.onClick, OnGetSearchRewardClick);
    }


    protected override IEnumerator OnStart(object param)
    {
        Inst = this;
        trialService = TeldatiaModuleManager.dataModule.trialService;

        // This full-screen loading animation closes at the end of ShowTrialTowerInfo, once the
        // partner models exist.
        LoadingAnimation.Open(LoadingAnimationType.FullScreen);

        changeViewType = param == null ? default(TrialTowerService.ChangeViewType) : (TrialTowerService.ChangeViewType)param;
        switch (changeViewType)
        {
            case TrialTowerService.ChangeViewType.home:
                trialService.GetTrialTowerInfo(UpdateTrialTowerInfo);
                break;
            case TrialTowerService.ChangeViewType.startBattle:
                // Coming from battle setup shows a notice, then fetches tower info the same way
                // the home case does.
                MessageWindow.OpenByResources(MessageWindowTypeEnum.X, dataModule.GetGameText("SYSTEM_LOCKED_TITLE"), dataModule.GetGameText("TRIALTOWER_BATTLE_SETTING"), null, string.Empty, null, false, string.Empty, " ");
                trialService.GetTrialTowerInfo(UpdateTrialTowerInfo);
                break;
            case TrialTowerService.ChangeViewType.endBattle:
                // After a battle the view redraws at once from data the service already holds,
                // with no fetch.
                UpdateTrialTowerInfo();
                break;
        }

        // Registered after the switch. OnDestroy unregisters it so the service stops calling into
        // a destroyed view.
        trialService.SetSearchFinishedCallback(UpdateSearchState);
        // Nothing here waits. The remaining loading work runs in the ShowTrialTowerInfo coroutine.
        yield break;
    }

    public void OnDestroy()
    {
        Inst = null;
        trialService.SetSearchFinishedCallback(null);
    }

    public override void OnBack()
    {
        if (CanClickCheck())
            View.PrevChildView();
        else
            return;
    }
    /// <summary>
    /// Shared click gate for every handler that calls CanClickCheck. The reward and floor-up
    /// coroutines also set it directly.
    /// </summary>
    bool canClick = true;

    /// <summary>
    /// This overload is passed to the service as a callback, and it always rebuilds or updates the
    /// 3D tower as well.
    /// </summary>
    public void UpdateTrialTowerInfo()
    {
        UpdateTrialTowerInfo(true);
    }

    public void UpdateTrialTowerInfo(bool and3D)
    {
        // Callers pass false when the 3D scene was already updated, as after a floor-up or a
        // search reward.
        if (and3D)
            StartCoroutine(ShowTrialTowerInfo());
        // On the top floor the number labels are blanked and the final-floor text is shown in
        // place of the number.
        if (TeldatiaModuleManager.dataModule.trialService.IsTopFloorNow())
        {
            FloorNumber.SetupText(string.Empty);
            FloorNumber2.SetupText(string.Empty);
            FloorMessage.SetupText(dataModule.GetGameText("TRIALTOWER_FINAL_FLOOR"));
            FloorMessage2.SetupText(dataModule.GetGameText("TRIALTOWER_FINAL_FLOOR"));
            FloorMessageTop.SetActive(false);
            FloorMessageLastTop.SetActive(true);
        }
        else
        {
            FloorNumber.SetupText(trialService.FloorNow.ToString());
            FloorNumber2.SetupText(trialService.FloorNow.ToString());
            FloorMessage.SetupText(dataModule.GetGameText("TRIALTOWER_EMPTY_NUMBER"));
            FloorMessage2.SetupText(dataModule.GetGameText("TRIALTOWER_EMPTY_NUMBER"));
            FloorMessageTop.SetActive(true);
            FloorMessageLastTop.SetActive(false);
        }
        TrialTowerService.FloorEnemyInfo levelInfo = trialService.FloorInfo;
        EnemyNickname.SetupText(levelInfo.nickName);
        VipData vipData = dataModule.LoadSourceData<VipData>().FirstOrDefault(x => x.vipLevel == levelInfo.vipLevel);
        EnemyVip.SetupText(vipData.vipName);
        EnemyRank.SetupText(levelInfo.rank.ToString());
        EnemyIconTex.SetTexture(levelInfo.iconSprite);
        // The shared format text takes count and max, e.g. ResetCount 1 and ResetMaxCount 3.
        ResetNumber.SetupText(dataModule.GetGameText("COMMON_VALUE_DIVIDE_VALUE", trialService.ResetCount, trialService.ResetMaxCount));
        ResetNumber2.SetupText(dataModule.GetGameText("COMMON_VALUE_DIVIDE_VALUE", trialService.ResetCount, trialService.ResetMaxCount));
        // Once the tower is cleared or a search is active, every enemy slot is hidden and the
        // fight button is replaced by its disabled copy.
        if (trialService.IsAllClear() || trialService.IsSearchState())
        {
            foreach (TrialTowerCharacterInfo info in EnemyPosition)
                info.gameObject.SetActive(false);
            FightButton.gameObject.SetActive(false);
            FightButtonNoUse.SetActive(true);
        }
        else
        {
            // Slots past the defenders length are cleared and hidden. With 3 defenders and 5
            // slots, slots 3 and 4 get SetData(null).
            for (int i = 0; i < EnemyPosition.Length; i++)
            {
                if (levelInfo.defenders.Length > i)
                {
                    EnemyPosition[i].SetData(levelInfo.defenders[i]);
                    EnemyPosition[i].gameObject.SetActive(true);
                    if (trialTower3D != null)
                    {
                        // The same anchor choice as SetupNameAndLvPosition: upper-floor anchors on
                        // the top floor or after the camera has moved up.
                        if (trialService.IsTopFloorNow() || this.IsInTop)
                        {
                            EnemyPosition[i].SetupNameAndBloodPosition(UICamera.mainCamera, trialTower3D.ThreeDCamers, trialTower3D.EnemyPositionUpFloor_up[i], trialTower3D.EnemyPositionUpFloor_down[i]);
                        }
                        else
                        {
                            EnemyPosition[i].SetupNameAndBloodPosition(UICamera.mainCamera, trialTower3D.ThreeDCamers, trialTower3D.EnemyPosition_up[i], trialTower3D.EnemyPosition_down[i]);

                        }
                    }
                }
                else
                {
                    EnemyPosition[i].SetData(null);
                    EnemyPosition[i].gameObject.SetActive(false);
                }
            }
            FightButton.gameObject.SetActive(true);
            FightButtonNoUse.SetActive(false);
        }
        if (TowerProgress != null)
            TowerProgress.UpdateFloorInfo();
        // The reward panel has three states. A pending reward hides the default page and shows the
        // box with the touch sprite. All clear shows the box with the complete sprite over the
        // default page. Otherwise the box is hidden.
        if (trialService.IsCanGetReward())
        {
            DefaultHomePage.SetActive(false);
            RewardOpenBox.SetActive(true);
            CanRewardEffect.SetActive(true);
            RewardTextSprite.spriteName = "ImgTouchBonus";
            RewardTextSprite.MakePixelPerfect();
            RewardClickEffectButton.gameObject.SetActive(true);
        }
        else if (trialService.IsAllClear())
        {
            DefaultHomePage.SetActive(true);
            RewardOpenBox.SetActive(true);
            RewardTextSprite.spriteName = "ImgComplete";
            RewardTextSprite.MakePixelPerfect();
            CanRewardEffect.SetActive(false);
            RewardClickEffectButton.gameObject.SetActive(false);
        }
        else
        {
            DefaultHomePage.SetActive(true);
            RewardOpenBox.SetActive(false);
            CanRewardEffect.SetActive(false);
        }
        // Called last because its branches override the fight button visibility set above.
        UpdateSearchState();
    }

    private void UpdateResetButton()
    {
        bool canReset = trialService.IsCanReset();
        ResetButton.gameObject.SetActive(canReset);
        ResetButton2.gameObject.SetActive(canReset);
        ResetButtonNoUse.SetActive(!canReset);
        ResetButton2NoUse.SetActive(!canReset);
    }
    /// <summary>
    /// Toggles the start-search button pair from IsCanStartSearch.
    /// </summary>
    private void UpdateVipButton()
    {
        bool canStartSearch = trialService.IsCanStartSearch();
        StartSerachButton.gameObject.SetActive(canStartSearch);
        StartSerachButtonNoUse.SetActive(!canStartSearch);
    }
    /// <summary>
    /// Checks the service states in order and takes the first that matches, so order decides
    /// overlapping cases. Each branch sets the fight button, timer, effects and start-search pair.
    /// The reset buttons and search count are refreshed after every branch.
    /// </summary>
    void UpdateSearchState()
    {
        // While a search can be clicked, the fight button is hidden but its handler is still
        // switched to OnSearchClick. Start search stays available if searches remain or VIP can
        // add more.
        if (trialService.IsCanSearchClick())
        {
            FightButton.gameObject.SetActive(false);
            FightButtonNoUse.SetActive(true);
            FightButton.onClick.Clear();
            FightText.SetupText(dataModule.GetGameText("TRIALTOWER_SEARCH"));
            EventDelegate.Add(FightButton.onClick, OnSearchClick);
            if (SearchTimer.gameObject.activeInHierarchy)
                SearchTimer.gameObject.SetActive(false);
            CanRewardEffect.SetActive(false);
            RewardClickEffect.SetActive(false);
            bool searchCon = trialService.SearchCount > 0 || this.trialService.IsVipAddCount();
            StartSerachButton.gameObject.SetActive(searchCon);
            StartSerachButtonNoUse.SetActive(!searchCon);
        }
        else if (trialService.IsSearchButAcountEmpty())
        {
            FightButton.gameObject.SetActive(false);
            FightButtonNoUse.SetActive(true);
            EventDelegate.Add(FightButton.onClick, OnSearchClick);
            if (SearchTimer.gameObject.activeInHierarchy)
                SearchTimer.gameObject.SetActive(false);
            CanRewardEffect.SetActive(false);
            RewardClickEffect.SetActive(false);
            StartSerachButton.gameObject.SetActive(false);
            StartSerachButtonNoUse.SetActive(true);
        }
        else if (trialService.IsSearching())
        {
            FightButton.gameObject.SetActive(true);
            FightButtonNoUse.SetActive(false);
            EventDelegate.Remove(FightButton.onClick, OnFightClick);
            FightText.SetupText(dataModule.GetGameText("TRIALTOWER_SEARCHING"));
            if (!SearchTimer.gameObject.activeInHierarchy)
                SearchTimer.gameObject.SetActive(true);
            StartCoroutine(KeepUpdateSearchTime());
            CanRewardEffect.SetActive(false);
            RewardClickEffect.SetActive(false);
            StartSerachButton.gameObject.SetActive(false);
            StartSerachButtonNoUse.SetActive(true);
        }
        else if (trialService.IsSearchFinished())
        {
            StopCoroutine(KeepUpdateSearchTime());
            FightText.SetupText(dataModule.GetGameText("TRIALTOWER_GET_REWARD"));
            if (SearchTimer.gameObject.activeInHierarchy)
                SearchTimer.gameObject.SetActive(false);
            FightButton.onClick.Clear();
            EventDelegate.Add(FightButton.onClick, OnGetSearchRewardClick);
            FightButton.gameObject.SetActive(true);
            FightButtonNoUse.SetActive(false);
            CanRewardEffect.SetActive(false);
            RewardClickEffect.SetActive(false);
            StartSerachButton.gameObject.SetActive(false);
            StartSerachButtonNoUse.SetActive(true);
        }
        else if (trialService.IsGetSearchRewardFinished())
        {
            FightTextNoUse.SetupText(dataModule.GetGameText("TRIALTOWER_BATTLE_FINISHED"));
            FightButton.onClick.Clear();
            FightButton.gameObject.SetActive(false);
            FightButtonNoUse.SetActive(true);
            if (SearchTimer.gameObject.activeInHierarchy)
                SearchTimer.gameObject.SetActive(false);
            CanRewardEffect.SetActive(false);
            RewardClickEffect.SetActive(false);
            bool searchCon = trialService.SearchCount > 0 || this.trialService.IsVipAddCount();
            StartSerachButton.gameObject.SetActive(searchCon);
            StartSerachButtonNoUse.SetActive(!searchCon);
        }
        else if (trialService.IsAllClear())
        {
            FightTextNoUse.SetupText(dataModule.GetGameText("TRIALTOWER_BATTLE_FINISHED"));//攻略完成
            FightButton.onClick.Clear();
            FightButton.gameObject.SetActive(false);
            FightButtonNoUse.SetActive(true);
            CanRewardEffect.SetActive(false);
            RewardClickEffect.SetActive(true);
            UpdateVipButton();
        }
        else if (trialService.IsCanGetReward())
        {
            FightText.SetupText(dataModule.GetGameText("TRIALTOWER_GET_REWARD"));
            FightButton.onClick.Clear();
            EventDelegate.Add(FightButton.onClick, OnGetSearchRewardClick);
            FightButton.gameObject.SetActive(true);
            FightButtonNoUse.SetActive(false);
            if (SearchTimer.gameObject.activeInHierarchy)
                SearchTimer.gameObject.SetActive(false);
            CanRewardEffect.SetActive(true);
            UpdateVipButton();
        }
        else
        {
            FightText.SetupText(dataModule.GetGameText("TRIALTOWER_FIGHT"));
            FightButton.onClick.Clear();
            EventDelegate.Add(FightButton.onClick, OnFightClick);
            FightButton.gameObject.SetActive(true);
            FightButtonNoUse.SetActive(false);
            if (SearchTimer.gameObject.activeInHierarchy)
                SearchTimer.gameObject.SetActive(false);
            CanRewardEffect.SetActive(false);
            RewardClickEffect.SetActive(false);
            UpdateVipButton();
        }
        UpdateResetButton();
        SearchNumber.SetupText(dataModule.GetGameText("COMMON_VALUE_DIVIDE_VALUE", trialService.SearchCount, trialService.SearchMaxCount));
    }

    /// <summary>
    /// Minutes use TotalMinutes, so times over an hour keep counting up. Seconds are not padded: 65
    /// s gives (int)1.08 = 1 and Seconds 5, which displays "1:5".
    /// </summary>
    void UpdateSearchTimer()
    {
        var timer = trialService.GetSearchTime();
        SearchTimer.SetupText(string.Format("{0}:{1}", (int)timer.TotalMinutes, timer.Seconds));
    }

    IEnumerator ShowTrialTowerInfo()
    {
        if (trialTower3D == null)
        {
            // Waits for the asset work to finish before loading the prefab from it.
            AssetWork work = TeldatiaModuleManager.assetModule.CreateWork();
            work.Add("TrialTowerMap3D");
            yield return StartCoroutine(work.Wait());
            //read source
            var prefab = work.Load<GameObject>("TrialTowerMap3D");
            var obj3d = Instantiate(prefab);
            // Removes the "(Clone)" suffix that Unity adds to instantiated objects.
            obj3d.name = obj3d.name.Replace("(Clone)", string.Empty);
            // Parenting to the view means the 3D scene is destroyed along with the view.
            obj3d.transform.parent = this.transform;
            trialTower3D = obj3d.GetComponent<TrialTower3DManager>();
            // The floors must exist before UpdateFloorInfo and before labels are placed on their
            // anchors.
            yield return StartCoroutine(trialTower3D.CreateFloor());
            trialTower3D.UpdateFloorInfo();
            SetupNameAndLvPosition();
        }
        else
        {
            trialTower3D.UpdateFloorInfo();
            SetupNameAndLvPosition();
        }
        TeldatiaModuleManager.audioMoule.PlayBGM("bgm_scene_05", false);
        // Loading closes only after the partner models exist. This also closes the loading opened
        // by a successful reset.
        yield return StartCoroutine(trialTower3D.WaitForPartnerModelCreated());
        LoadingAnimation.Close();
    }
    /// <summary>
    /// Accepts at most one click per 0.5 s. The first call claims the flag and starts DelayClick to
    /// release it, and later calls return false until then.
    /// </summary>
    public bool CanClickCheck()
    {
        if (canClick)
        {
            canClick = false;
            StartCoroutine(DelayClick());
            return true;
        }
        else
            return false;
    }

    IEnumerator DelayClick()
    {
        yield return new WaitForSeconds(0.5f);
        canClick = true;
    }


    public void OnHomeClick()
    {
        if (CanClickCheck())
            TeldatiaModuleManager.guiModule.ChangeViewToHomepage();
        else
            return;
    }

    public void OnStoreClick()
    {
        if (CanClickCheck())
            TeldatiaModuleManager.guiModule.ChangeViewToStorePane(Packet.Store.StoreType.TrialTower);
        else
            return;
    }



    /// <summary>
    /// Searching is refused at floor 1 or below. With no searches left it shows a VIP message if
    /// VIP can add more, and otherwise does nothing.
    /// </summary>
    public void OnStartSearchClick()
    {
        if (CanClickCheck())
        {
            if (trialService.FloorNow <= 1)
            {
                FloatingMessage.OpenByResources(dataModule.GetGameText("TRIALTOWER_SEARCH_FIRST_LEVEL"));
                return;
            }
            if (trialService.SearchCount <= 0)
            {
                if (trialService.IsVipAddCount())
                {
                    FloatingMessage.OpenByResources(dataModule.GetGameText("TRIALTOWER_SEARCH_VIP_ADD"));
                    return;
                }
                else
                    return;
            }
            // The floor passed to the message is FloorNow when all clear and FloorNow - 1
            // otherwise, e.g. 3 when standing on floor 4.
            NewMessageWindow.TwoButton(dataModule.GetGameText("TRIALTOWER_SEARCH_MSG_TITLE"),
                dataModule.GetGameText("TRIALTOWER_SEARCH_MSG", (trialService.IsAllClear() ? trialService.FloorNow : (trialService.FloorNow - 1))),
                false, OnStartSearchYesClick, null, dataModule.GetGameText("TRIALTOWER_SEARCH_START"), dataModule.GetGameText("TRIALTOWER_SEARCH_BACK"));
        }
    }

    /// <summary>
    /// The service enters the search state before the request is sent, so UpdateSearchState already
    /// shows the search branch.
    /// </summary>
    void OnStartSearchYesClick()
    {
        LoadingAnimation.Open(LoadingAnimationType.NoMask);
        trialService.SetSearchState();
        UpdateSearchState();
        StartSearch();
    }

    IEnumerator DelayShowSearch()
    {
        yield return new WaitForSeconds(0.5f);
        LoadingAnimation.Close();
    }

    /// <summary>
    /// Checks the state again on click because the button may be stale.
    /// </summary>
    public void OnSearchClick()
    {
        if (CanClickCheck())
        {
            if (!trialService.IsCanSearchClick())
                return;
            StartSearch();
        }
        else
            return;
    }

    /// <summary>
    /// The request callback closes loading. Success redraws the search state, and failure shows the
    /// error code.
    /// </summary>
    void StartSearch()
    {
        LoadingAnimation.Open(LoadingAnimationType.NoMask);
        trialService.SetSearchCallback((int errorCode) =>
        {
            LoadingAnimation.Close();
            if (errorCode == 0)
            {
                UpdateSearchState();
            }
            else
                NewMessageWindow.ErrorCode(dataModule.GetGameText("ERROR_MESSAGE_TITLE"), errorCode);
        }
        );
    }

    /// <summary>
    /// A successful reset destroys the 3D tower. UpdateTrialTowerInfo then rebuilds it, and
    /// ShowTrialTowerInfo closes the loading animation.
    /// </summary>
    public void OnResetClick()
    {
        if (CanClickCheck())
        {
            if (!trialService.IsCanReset())
                return;
            LoadingAnimation.Open(LoadingAnimationType.NoMask);
            trialService.SetReset((int errorCode) =>
            {
                if (errorCode == 0)
                {
                    if (trialTower3D != null)
                    {
                        Destroy(trialTower3D.gameObject);
                        trialTower3D = null;
                    }
                    UpdateTrialTowerInfo();
                }
                else
                    NewMessageWindow.ErrorCode(dataModule.GetGameText("ERROR_MESSAGE_TITLE"), errorCode);
            }
            );
        }
        else
            return;
    }
    /// <summary>
    /// Goes to battle setup only if the service still allows a fight.
    /// </summary>
    public void OnFightClick()
    {
        if (CanClickCheck())
        {
            if (!trialService.IsCanFightClick())
                return;
            TeldatiaModuleManager.guiModule.ChangeViewTrialTowerToBattleAdjust();
        }
        else
            return;
    }

    /// <summary>
    /// A search reward is checked before a battle reward, so it wins if both are available.
    /// </summary>
    public void OnGetSearchRewardClick()
    {
        if (!CanClickCheck())
            return;
        LoadingAnimation.Open(LoadingAnimationType.NoMask);
        if (trialService.IsSearchFinished())
        {
            trialService.GetSearchReward((int errorCode) =>
            {
                LoadingAnimation.Close();
                if (errorCode == 0)
                {
                    // The window receives the VIP reward multiplier. Confirming it calls
                    // OnGetSearchRewardFinished, which redraws without touching the 3D tower.
                    ExploreDoubleWindow.OpenByResources(trialService.SearchRewardTitles, trialService.SearchRewardPackages, TeldatiaModuleManager.dataModule.playerService.vipData.trialTowerRewardPlusTime, _confirmEndFunc: OnGetSearchRewardFinished);
                }
                else
                    NewMessageWindow.ErrorCode(dataModule.GetGameText("ERROR_MESSAGE_TITLE"), errorCode);
            }
            );
        }
        else if (trialService.IsCanGetReward())
        {
            // Hides the click prompt before the battle-reward request is sent.
            RewardClickEffect.SetActive(false);
            trialService.GetBattleReward((int errorCode) =>
            {
                LoadingAnimation.Close();
                if (errorCode == 0)
                {
                    StartCoroutine(ShowGetRewardAction());
                }
                else
                    NewMessageWindow.ErrorCode(dataModule.GetGameText("ERROR_MESSAGE_TITLE"), errorCode);
            }
            );
        }
    }

    public void OnTutorialClick()
    {
        if (!CanClickCheck())
            return;
        if (TutorialWindow != null)
            TutorialWindow.SetActive(true);
    }

    public void OnTutorialCloseClick()
    {
        if (TutorialWindow != null)
            TutorialWindow.SetActive(false);
    }

    /// <summary>
    /// Holds canClick false during the cup animation. It picks the top-floor or normal cup, opens
    /// the package window after 1 s, and on the top floor plays the finish turn 0.5 s later.
    /// </summary>
    IEnumerator ShowGetRewardAction()
    {
        canClick = false;
        bool isTop = trialService.IsTopFloorNow();
        if (isTop)
        {
            trialTower3D.PlayCupUpGetReward();
        }
        else
        {
            trialTower3D.PlayCupGetReward();
        }
        yield return new WaitForSeconds(1);
        PackageWindow.OpenDoubleByResources(trialService.RewardPackage, TeldatiaModuleManager.dataModule.playerService.vipData.trialTowerRewardPlusTime, _confirmEndFunc: OnGetRewardFinished);
        yield return new WaitForSeconds(0.5f);
        if (isTop)
        {
            trialTower3D.PlayCupUpFinishTurn();
        }
    }


    /// <summary>
    /// FloorNow is read before the packet is sent, so the branch tests the floor the reward was
    /// claimed on. Floor 10 redraws in place, and any other floor plays the floor-up animation.
    /// </summary>
    public void OnGetRewardFinished()
    {
        LoadingAnimation.Open(LoadingAnimationType.NoMask);
        int nowFloor = trialService.FloorNow;
        trialService.SendGetRewardEndPacket((int errorCode) =>
        {
            if (errorCode == 0)
            {
                if (nowFloor == 10)
                {
                    UpdateTrialTowerInfo();
                    LoadingAnimation.Close();
                }
                else
                    StartCoroutine(GoNextFloorAction());
            }
            else
            {
                LoadingAnimation.Close();
                NewMessageWindow.ErrorCode(dataModule.GetGameText("ERROR_MESSAGE_TITLE"), errorCode);
            }
            canClick = true;
        });

    }

    /// <summary>
    /// Sequence: raise the cup, wait 0.5 s, hide the box, move the camera up and re-anchor labels
    /// to the upper floor, play the sound, wait 2 s, then update floor info and redraw without
    /// reloading 3D.
    /// </summary>
    IEnumerator GoNextFloorAction()
    {
        canClick = false;
        LoadingAnimation.Close();
        trialTower3D.CreateCupUp(true);
        yield return new WaitForSeconds(0.5f);
        RewardOpenBox.SetActive(false);

        trialTower3D.CameraMoveToTop();
        this.IsInTop = true;
        SetupNameAndLvPosition(true);

        TeldatiaModuleManager.audioMoule.PlaySE("se_battle_final");

        yield return new WaitForSeconds(2);

        trialTower3D.UpdateFloorUpInfo();
        DefaultHomePage.SetActive(true);
        UpdateTrialTowerInfo(false);
        canClick = true;
    }

    public void OnGetSearchRewardFinished()
    {
        UpdateTrialTowerInfo(false);
    }

    /// <summary>
    /// Ticks once per second while searching, and stops if the search ends or the view becomes
    /// inactive.
    /// </summary>
    IEnumerator KeepUpdateSearchTime()
    {
        while (trialService.IsSearching())
        {
            if (gameObject.activeInHierarchy)
            {
                UpdateSearchTimer();
                yield return new WaitForSeconds(1);
            }
            else
                yield break;
        }
    }

    /// <summary>
    /// Shows the reward click prompt. Most UpdateSearchState branches hide it again.
    /// </summary>
    public void ShowCanRewardEffect()
    {
        RewardClickEffect.SetActive(true);
    }

    /// <summary>
    /// Opens the info window for the current opponent by playerId.
    /// </summary>
    public void OnLeaderIconClick()
    {
        if (!CanClickCheck())
            return;
        FriendInfoWindow.OpenByResources(trialService.FloorInfo.playerId);
    }
    /// <summary>
    /// 設定名字與血條位置
    /// </summary>
    void SetupNameAndLvPosition(bool isMoveToUP = false)
    {
        // Does nothing without the 3D tower. isMoveToUP forces the upper-floor anchors before the
        // service reports the top floor.
        for (int i = 0; i < EnemyPosition.Length; i++)
        {
            if (trialTower3D != null)
            {
                if (trialService.IsTopFloorNow() || isMoveToUP)
                {
                    EnemyPosition[i].SetupNameAndBloodPosition(UICamera.mainCamera, trialTower3D.ThreeDCamers, trialTower3D.EnemyPositionUpFloor_up[i], trialTower3D.EnemyPositionUpFloor_down[i]);
                }
                else
                {
                    EnemyPosition[i].SetupNameAndBloodPosition(UICamera.mainCamera, trialTower3D.ThreeDCamers, trialTower3D.EnemyPosition_up[i], trialTower3D.EnemyPosition_down[i]);

                }

            }
        }
    }

}

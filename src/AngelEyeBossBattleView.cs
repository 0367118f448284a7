/*
 * Runs the angel-eye boss battle on top of the shared battle view. Initialize stores the battle
 * info, then awaits BattleInitializer, which creates the stage manager and loads the stage,
 * camera, team and monsters in that order. After loading, it wires the pause buttons, assigns hero
 * AI, overrides the boss HP from the angel-eye service and hooks the back key to the pause path.
 * It then starts the stage manager's battle coroutine without waiting on it. The stage manager
 * object is owned here and destroyed with this view, which also clears the static instance and
 * restores the time scale to 1.
 */
using System.Collections;
using System.Linq;
using Assets.Scripts.Battle.Model;
using Assets.Scripts.Battle.Controller.ActorPackage;
using Assets.Scripts.Battle.Controller;

public class AngelEyeBossBattleView : BattleView {
    /// <summary>
    /// Created in BattleInitializer on its own root GameObject and null until then, which is why
    /// CanAutoPauseGame and OnDestroy check it.
    /// </summary>
    private AngelEyeBossBattleStageManager stageManager;

    /// <summary>
    /// Claims the shared instance only when the slot is empty, so an existing instance is never
    /// replaced.
    /// </summary>
    public void ReInstance() {
        if (instance == null) {
            instance = this;
        }
    }

    /// <summary>
    /// Resetting timeScale to 1 keeps a slowed or stopped time scale from outliving the battle.
    /// DestroyImmediate removes the stage manager at once, since its GameObject is not a child of
    /// this view.
    /// </summary>
    void OnDestroy() {
        instance = null;
        UnityEngine.Time.timeScale = 1f;
        if (stageManager != null) {
            DestroyImmediate(stageManager.gameObject);
        }
    }

    public override IEnumerator Initialize(object param) {
        // The cast throws if param is not a CommonBattleInfo, and its param field must likewise
        // hold MissionData.
        CommonBattleInfo battleInfo = (CommonBattleInfo)param;
        this.GetBattleModel().SetData(battleInfo);
        MissionData missionData       = (MissionData)battleInfo.param;
        TeldatiaModuleManager.dataModule.battleService.mMissionData = missionData;
        // Model data must be set first, because the battle data passed here is read back from the
        // model's mission data.
        yield return this.StartCoroutine(this.BattleInitializer(battleInfo.team, this.GetBattleModel().missionData.battle));

        this.SetClickedButton();
        this.SetHeroAI();

        // The boss is looked up only after BattleInitializer has created the monsters. If no boss
        // exists, the HP override is skipped.
        Assets.Scripts.Battle.Controller.ActorPackage.Boss stageBoss      = ActorManager.instance.GetBoss();
        if (stageBoss != null) {
            stageBoss.GetModel().SetHp(TeldatiaModuleManager.dataModule.angelEyeService.GetBossHP(), true);
        }
        this.AddBackComponents();
        // Started but not awaited, so Initialize completes while the battle keeps running.
        this.StartCoroutine(this.stageManager.BattleStart());
    }

    private IEnumerator BattleInitializer(Packet.Partner[] team, BattleData battleData) {
        UnityEngine.GameObject stageGb = new UnityEngine.GameObject("StageManager");
        this.stageManager              = stageGb.AddComponent<AngelEyeBossBattleStageManager>();
        // Each step is awaited in turn, so the camera exists before the team and monsters are
        // created.
        yield return this.StartCoroutine(this.stageManager.BattleLoading(battleData));
        yield return this.StartCoroutine(this.CreateCameraRoutine());
        yield return this.StartCoroutine(ActorManager.instance.CreateTeamRoutine(team));
        ActorManager    actorManager = ActorManager.instance;
        RoundData[]     roundGroup   = Assets.Scripts.Battle.Model.BattleModel.instance.GetRoundDataArray();
        IBattleService  battleService = TeldatiaModuleManager.dataModule.battleService;
        long[] rewards = new long[0];
        yield return this.StartCoroutine(actorManager.CreateMonsters(roundGroup, rewards));
    }

    private IEnumerator CreateCameraRoutine() {
        yield return this.StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset("CameraManager", delegate (UnityEngine.GameObject cameraPrefab) {
            // The instance takes the prefab's own position and rotation, and the prefab transform
            // is zeroed only afterwards. HurtTextManager is then given the main camera of the
            // camera manager.
            CreateUtils.CreateByPrefab(cameraPrefab, SceneRoot.go.transform, cameraPrefab.transform.position, cameraPrefab.transform.eulerAngles, true);
            cameraPrefab.transform.position = UnityEngine.Vector3.zero;
            HurtTextManager.Instance.Init(CameraManager.instance.mainCamera);
        }));
        CameraManager.instance.GetComponent<UnityEngine.Animator>().Play("Game");
        GestureManager GestureManager = CameraManager.instance.GetComponent<GestureManager>();
        // Gesture notifications are forwarded only when a BattleController instance exists.
        if (BattleController.instance != null) {
            GestureManager.addNotify(BattleController.instance.OnNotification);
        }
    }

    private void SetClickedButton() {
        // The pause button and the pause window's back button share one handler. Its PauseGame
        // callback shows or hides the window according to the paused flag it receives.
        EventDelegate.Set(this.pauseUI.pauseButton.GetComponent<UIButton>().onClick, this.OnClickPauseButton);
        EventDelegate.Set(this.pauseUI.pauseWindowBackBtn.onClick, this.OnClickPauseButton);
        EventDelegate.Set(this.pauseUI.pauseWindowQuitBtn.onClick, this.OnClickQuitGame);
    }

    private void OnClickPauseButton() {
        this.PauseGame(delegate (bool paused) {
            this.pauseUI.pauseWindow.SetActive(paused);
        });
    }

    private void OnClickQuitGame() {
        // Global time is resumed before the lose packet is sent and the view changes, so the next
        // view does not start paused.
        TeldatiaModuleManager.timeModule.ResumeGlobalTime();
        StageManager.instance.SendLosePacket();
        TeldatiaModuleManager.guiModule.ChangeViewToMissionSystem(null);
    }

    public override void SetClickedUIActived(bool active) {
        this.pauseUI.SetShow(active);
        this.actorUI.SetShow(active);
        // Only timeAlarm is null-checked, because it alone may be absent.
        if (this.stageUI.timeAlarm != null) {
            this.stageUI.timeAlarm.gameObject.SetActive(active);
        }
        this.skillUI.SetShow(active);
        this.modeUI.SetShow(active);
    }

    private void SetHeroAI() {
        // Only the first four slots of prepHeros are read, and empty slots are skipped.
        for (int heroIndex = 0; heroIndex < 4; heroIndex++) {
            Assets.Scripts.Battle.Controller.ActorPackage.Hero hero = ActorManager.instance.prepHeros[heroIndex];
            if (hero == null) {
                continue;
            }
            // Type 1 yields aiDataAtk and type 2 yields aiDataPlyer; both are handed to the hero
            // together with the current control type.
            AIData[] aiDataAtk   = this.GetAiData(hero.GetParacleteData(), 1, hero.IsFriend());
            AIData[] aiDataPlyer = this.GetAiData(hero.GetParacleteData(), 2, hero.IsFriend());
            hero.InitAiData(aiDataAtk, aiDataPlyer, Assets.Scripts.Battle.Model.OutSideData.ControlType);
        }
    }

    private AIData[] GetAiData(ParacleteData paracleteData, int type, bool isFriend = false) {
        // The whole AIData table is loaded on every call and then filtered by group, so a group id
        // with no rows gives an empty array.
        AIData[] allAiData = TeldatiaModuleManager.dataModule.LoadSourceData<AIData>();
        int aiId           = this.GetAiId(paracleteData, type, isFriend);
        return allAiData.Where(x => x.aiGroup == aiId).ToArray();
    }

    /// <summary>
    /// A friend hero takes the friend group whatever the type. For example, a Magician that is not
    /// a friend gets 104 with type 1 and 102 with type 2. Any other paracleteType keeps the default
    /// 101.
    /// </summary>
    private int GetAiId(ParacleteData paracleteData, int type, bool isFriend = false) {
        int aiId = 101;
        if (paracleteData.paracleteType == Constants.ParacleteType.Soldier) {
            if (isFriend) {
                aiId = 105;
            } else if (type == 1) {
                aiId = 103;
            } else if (type == 2) {
                aiId = 101;
            }
        } else if (paracleteData.paracleteType == Constants.ParacleteType.Magician || paracleteData.paracleteType == Constants.ParacleteType.Archer) {
            if (isFriend) {
                aiId = 106;
            } else if (type == 1) {
                aiId = 104;
            } else if (type == 2) {
                aiId = 102;
            }
        }
        return aiId;
    }

    /// <summary>
    /// Back-key entry point that pauses through the same handler as the pause button, but only when
    /// CanAutoPauseGame allows it.
    /// </summary>
    private void PauseGameFromPause() {
        if (!this.CanAutoPauseGame()) {
            return;
        }
        OnClickPauseButton();
    }

    /// <summary>
    /// Returns false when global time is already paused, when the stage manager has not been
    /// created yet, or when the stage manager disallows auto pause.
    /// </summary>
    private bool CanAutoPauseGame() {
        if (TeldatiaModuleManager.timeModule.IsGlobalPaused) {
            return  false;
        }

        if (this.stageManager == null) {
            return false;
        }

        if (!this.stageManager.canAutoPause) {
            return false;
        }

        return true;
    }
    private void AddBackComponents() {
        BackButtonCheck currentBackButtonCheck = null;
        // An existing BackButtonCheck or BackScreenEvent is reused rather than duplicated, and
        // either way the pause event is set to PauseGameFromPause. None of this runs when there is
        // no pause button.
        if (this.pauseUI.pauseButton != null) {
            currentBackButtonCheck = this.pauseUI.pauseButton.GetComponent<BackButtonCheck>();
            if (currentBackButtonCheck == null)
                currentBackButtonCheck = this.pauseUI.pauseButton.AddComponent<BackButtonCheck>();

            BackScreenEvent backScreenEvent = this.gameObject.GetComponent<BackScreenEvent>();
            if (backScreenEvent == null) {
                backScreenEvent = this.gameObject.AddComponent<BackScreenEvent>();
                backScreenEvent.SetupPauseEvent(new EventDelegate.Callback(PauseGameFromPause));
            } else {
                backScreenEvent.SetupPauseEvent(new EventDelegate.Callback(PauseGameFromPause));
            }
        }

        // This step sits outside the null check, so pauseWindow and its parent must exist. The
        // window is moved under a new panel with depth 2100, which NGUI draws above panels of
        // lower depth.
        UIPanel pauseAddPanel = NGUITools.AddChild<UIPanel>(this.pauseUI.pauseWindow.transform.parent.gameObject);
        pauseAddPanel.depth = 2100;
        this.pauseUI.pauseWindow.transform.parent = pauseAddPanel.transform;
    }
}

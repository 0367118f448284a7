/*
 * A StageManager for the advanced tutorial battle. Awake attaches a BattleAdvancedProcess, links
 * it back to this manager, and registers this manager with the controller. BattleLoading builds
 * the stage model, loads the map scene of the first round group, then creates the camera rig, the
 * BGM and the battle managers. StartBattleAdvanced awaits the intro and then starts the tutorial
 * routine. The rest provides wave spawning, gating of input and monsters, and routing of the
 * end-of-battle view, all of which BattleAdvancedProcess calls.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Battle.Controller.Manager;
using Assets.Scripts.Battle.Controller;
using Assets.Scripts.Battle.Controller.ActorPackage;
using Assets.Scripts.Battle.View.Effect.FlyPackage;
using Assets.Scripts.Battle.View.Effect;
using Assets.Scripts.Battle.Event;
using Assets.Scripts.Battle.Model;

public class BattleAdvancedStageManager : StageManager
{
    public BattleAdvancedProcess AdvancedEvent;
    /// <summary>
    /// Tracks whether input is currently enabled, because EnableInput sets it to the same value.
    /// </summary>
    public bool canAutoPause;

    public IEnumerator BattleLoading()
    {

        this.stageModel = new Assets.Scripts.Battle.Model.StageModel(BattleModel.instance.GetBattleData());
        yield return StartCoroutine(CreateMapRoutine());
        yield return StartCoroutine(AfterMapCreatedRoutine());
    }

    private IEnumerator CreateMapRoutine()
    {
        var battleData = BattleModel.instance.GetBattleData();
        // The first round group entry must be numeric, or int.Parse throws a FormatException. The
        // round is found by matching that id.
        int roundId = int.Parse(battleData.roundGroup[0]);
        var roundData = TeldatiaModuleManager.dataModule.LoadSourceData<RoundData>().FirstOrDefault(x => x.id == roundId);

        // Records the scene name before the scene load starts.
        TeldatiaModuleManager.dataModule.battleService.SceneName = roundData.mapAssetId;
        yield return StartCoroutine(TeldatiaModuleManager.assetModule.LoadScene(roundData.mapAssetId));
        yield return StartCoroutine(ChangeScene(roundData));
    }

    private IEnumerator AfterMapCreatedRoutine()
    {
        string bgm = BattleModel.instance.GetBattleData().battleBGM;
        // A battleBGM of "-1" means the scene's own BGM is used instead.
        if (bgm == "-1")
            bgm = SceneRoot.Inst.sceneBGM;

        AssetWork work = TeldatiaModuleManager.assetModule.CreateWork();
        work.Add(BattleModel.BundleName.CameraManager.ToString());
        work.Add(bgm);
        yield return StartCoroutine(work.Wait());

        // Runs only after the work has finished loading, because CreateCameraRoutine loads the
        // camera prefab from it.
        CreateCameraRoutine(work);

        CreateGameObject<FlyItemManager>();
        CreateGameObject<BuffManager>();
        CreateGameObject<EffectManager>();
        CreateGameObject<BattleAdvancedActorManager>();
        CreateGameObject<LootManager>();
        CreateGameObject<MusicManager>();
    }

    private void CreateCameraRoutine(AssetWork work)
    {
        GameObject newCameraRef = work.Load<GameObject>(BattleModel.BundleName.CameraManager.ToString());
        // Creates the camera rig under the scene root at the prefab's own position and rotation.
        // HurtTextManager then binds to the rig's main camera.
        GameObject cameraRig = CreateUtils.CreateByPrefab(newCameraRef, SceneRoot.go.transform, newCameraRef.transform.position, newCameraRef.transform.eulerAngles, true);

        HurtTextManager.Instance.Init(CameraManager.instance.mainCamera);
        CameraManager.instance.GetComponent<Animator>().Play("Game");
        var gesture = CameraManager.instance.GetComponent<GestureManager>();
        // DestroyImmediate removes the stock gesture manager at once, before BTGestureManager is
        // added to the same object.
        DestroyImmediate(gesture);
        var btGesture = CameraManager.instance.gameObject.AddComponent<BTGestureManager>();

        // Gesture notifications are forwarded only when a battle controller exists.
        if (BattleController.instance != null)
            btGesture.addNotify(BattleController.instance.OnNotification);
    }


    public override void Awake()
    {
        // base.Awake runs first. The cast below requires the controller to be a
        // BattleAdvancedController.
        base.Awake();

        AdvancedEvent = gameObject.AddComponent<BattleAdvancedProcess>();
        AdvancedEvent.stageManager = this;
        ((BattleAdvancedController)BattleController.instance).SetStageManager(this);
    }

    public IEnumerator StartBattleAdvanced()
    {
        MusicManager.instance.PlayBattleBgm();

        // The intro is awaited, but BattleRoutine is started without waiting, so this coroutine
        // ends as the tutorial begins.
        yield return StartCoroutine(AdvancedEvent.BattleStart());
        StartCoroutine(AdvancedEvent.BattleRoutine());
    }
    
    public void PlayHeroStart()
    {
        var f_begin = SceneRoot.Inst.GetHeroStartBegin();
        var hero = ActorManager.instance.GetUseHero();
        // Sends the hero an ActorStart event that carries the first start-begin point.
        hero.OnNotification(this, NormalEventArgs.GetInstance(NormalEventArgs.Action.ActorStart, f_begin[0]));
    }

    public IEnumerator CreatRoundMonster(RoundData roundData)
    {
        DoorControl(roundData.closerDoor, StageManager.CloseDoor);
        BornMonsters(roundData);
        // Spawned monsters are paused right away. BattleRoutine unfreezes them with
        // NonStopMonster(true) once the taught action is done.
        NonStopMonster(false);
        yield return null;
    }

    public IEnumerator ReportRoutine(bool isGameOver)
    {
        // Returns at once if isEndGame is already set. Otherwise EndGame runs and input is turned
        // off for the report.
        if (isEndGame)
            yield break;
        EndGame();
        EnableInput(false);

        if (isGameOver)
        {
            BattleView.instance.stageUI.SetActiveGameover(true);
            PauseAllMonsters();
            yield return new WaitForSeconds(1.5f);
        }
        else
        {
            yield return base.StartCoroutine(ShowVictoryAction());
            // Only the victory path reports the finished tutorial stage to the tutorial service.
            TeldatiaModuleManager.dataModule.tutorialService.CheckAndSendBattleTutorial(EnumBattleTutorialStage.TutorialBattleFinish);
        }

        BattleTutorialFinish();
        EnableInput(true);
    }
    
    /// <summary>
    /// Chooses the next view in priority order: account view, then the second story tutorial, then
    /// a homepage launch (which logs into the social account first), and otherwise the mission
    /// system.
    /// </summary>
    public void BattleTutorialFinish()
    {
        var tutorial = TeldatiaModuleManager.dataModule.tutorialService;
        if (tutorial.IsBattleFromAccountView)
        {
            TeldatiaModuleManager.guiModule.ChangeViewToAccountInfo();
        }
        else if (tutorial.isSecondStoryTutorial)
        {
            StartCoroutine(this.toSecondStoryAdvanced());
        }
        else if (tutorial.isHomepageLaunch)
        {
            SocialModule.LoginSocialAccount();
            TeldatiaModuleManager.guiModule.ChangeViewToHomepage();
        }
        else
        {
            TeldatiaModuleManager.guiModule.ChangeViewToMissionSystem();
        }
    }
    
    private IEnumerator toSecondStoryAdvanced()
    {
        // Waits until both the achievement state and the system-open state are ready before
        // opening the second mission's story view.
        while (!TeldatiaModuleManager.dataModule.achievementService.IsAchievementStateInit)
            yield return null;

        while (!TeldatiaModuleManager.dataModule.homepageService.IsGetSystemOpenStateSuccess)
            yield return null;

        var missionData = TeldatiaModuleManager.dataModule.tutorialService.FindSecondMissionData();
        TeldatiaModuleManager.guiModule.ChangeViewToStory(missionData, true);
    }

    /// <summary>
    /// 設定UI和角色撥杆
    /// </summary>
    /// <param name="enable"></param>
    public void EnableInput(bool enable, bool falseAutoIdle = true)
    {
        // Turns the finger gesture module, the controller's activation flag and canAutoPause on or
        // off together.
        TeldatiaModuleManager.fingerGesturesModule.gameObject.SetActive(enable);
        ((BattleAdvancedController)BattleController.instance).isActivation = enable;
        canAutoPause = enable;
    }

    /// <summary>
    /// 小怪不會丟死亡到最下一層
    /// </summary>
    /// <param name="enable"></param>
    public void NonStopMonster(bool enable)
    {
        // Only enemies that are alive and active are touched. Enabling pauses and then resumes
        // each one, while disabling only pauses it.
        var enemyList = ActorManager.instance.GetEnemyList();
        foreach (var m in enemyList)
        {
            if (!m.IsDie() && m.gameObject.activeSelf)
            {
                if (enable)
                {
                    m.Pause();
                    m.Resume();
                }
                else
                {
                    m.Pause();
                }
            }
        }
    }

}

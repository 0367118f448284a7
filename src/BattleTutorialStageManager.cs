/*
 * Sets up and runs the tutorial battle stage on top of StageManager. Awake attaches a
 * BattleTutorialProcess and registers with the tutorial controller. BattleLoading loads the first
 * round's map and the battle managers, and StartBattleTutorial runs the process's intro before
 * starting its main routine. The other public methods are helpers the process calls at each step:
 * spawning and pausing round monsters, filling hero SP, switching input, and reporting the result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Battle;
using Assets.Scripts.Battle.Controller;
using Assets.Scripts.Battle.Controller.ActorPackage;
using Assets.Scripts.Battle.Controller.Ai;
using Assets.Scripts.Battle.Controller.Manager;
using Assets.Scripts.Battle.Model;
using Assets.Scripts.Battle.View.ActorPackage;
using Assets.Scripts.Battle.View.Effect;
using Assets.Scripts.Battle.View.Effect.FlyPackage;
using Assets.Scripts.Battle.Event;
using UnityEngine;

public class BattleTutorialStageManager : StageManager
{
    public BattleTutorialProcess tutorialEvent;
    public bool canAutoPause;
    public IEnumerator BattleLoading()
    {
        stageModel = new StageModel(BattleModel.instance.GetBattleData());
        yield return StartCoroutine(CreateMapRoutine());
        yield return StartCoroutine(AfterMapCreatedRoutine());
    }

    private IEnumerator CreateMapRoutine()
    {
        BattleData battleData = BattleModel.instance.GetBattleData();
        // roundGroup holds ids as strings. Entry 0 must parse as an int, since int.Parse throws
        // otherwise, and it must match a RoundData id, since FirstOrDefault gives null when
        // nothing matches.
        int roundId = int.Parse(battleData.roundGroup[0]); //讀第一關的地圖
        RoundData roundData = TeldatiaModuleManager.dataModule.LoadSourceData<RoundData>().FirstOrDefault(x => x.id == roundId);
        TeldatiaModuleManager.dataModule.battleService.SceneName = roundData.mapAssetId;
        yield return StartCoroutine(TeldatiaModuleManager.assetModule.LoadScene(roundData.mapAssetId));
        yield return StartCoroutine(ChangeScene(roundData));
    }

    private IEnumerator AfterMapCreatedRoutine()
    {
        string bgm = BattleModel.instance.GetBattleData().battleBGM;
        // "-1" means the loaded scene's own BGM is used. The chosen name is loaded in the same
        // asset work as the CameraManager prefab.
        if (bgm == "-1")
        {
            bgm = SceneRoot.Inst.sceneBGM;
        }
        AssetWork work = TeldatiaModuleManager.assetModule.CreateWork();
        work.Add("CameraManager");
        work.Add(bgm);
        yield return StartCoroutine(work.Wait());
        CreateCameraRoutine(work);
        CreateGameObject<FlyItemManager>();
        CreateGameObject<BuffManager>();        //角色眩暈等表演相關
        CreateGameObject<EffectManager>();
        CreateGameObject<BattleTutorialActorManager>();
        CreateGameObject<LootManager>();
        CreateGameObject<MusicManager>();
    }

    private void CreateCameraRoutine(AssetWork work)
    {
        GameObject CameraManager_GameObj = work.Load<GameObject>("CameraManager");
        GameObject CameraManagerObj = CreateUtils.CreateByPrefab(CameraManager_GameObj, SceneRoot.go.transform, CameraManager_GameObj.transform.position, CameraManager_GameObj.transform.eulerAngles);
        HurtTextManager.Instance.Init(CameraManager.instance.mainCamera);
        CameraManager.instance.GetComponent<Animator>().Play("Game");

        //GUI Manager
        GestureManager originalFingerGesturesManager = CameraManager.instance.GetComponent<GestureManager>();
        UnityEngine.Object.DestroyImmediate(originalFingerGesturesManager);
        BTGestureManager newFingerGesturesManager = CameraManager.instance.gameObject.AddComponent<BTGestureManager>();
        if (BattleController.instance != null)
        {
            newFingerGesturesManager.addNotify(BattleController.instance.OnNotification);
        }
    }

    public override void Awake()
    {
        base.Awake();
        // The process component lives on the same GameObject and gets this manager as stageManager
        // before any of its routines run. The cast requires BattleController.instance to be a
        // BattleTutorialController.
        tutorialEvent = gameObject.AddComponent<BattleTutorialProcess>();
        tutorialEvent.stageManager = this;
        ((BattleTutorialController)BattleController.instance).SetStageManager(this);
    }

    public IEnumerator StartBattleTutorial()
    {
        MusicManager.instance.PlayBattleBgm();

        // The intro is awaited, but BattleRoutine is started without waiting, so this routine ends
        // as soon as the main tutorial begins.
        yield return StartCoroutine(tutorialEvent.BattleStart());
        StartCoroutine(tutorialEvent.BattleRoutine());
    }

    public int GetTutorialTeacherActGroup()
    {
        CommonBattleType type = TeldatiaModuleManager.dataModule.tutorialService.BattleTutorialType;
        switch(type)
        {
            case CommonBattleType.BattleTutorial:
                return 1000;
        }

        return -1;
    }

    public void PlayHeroStart()
    {
        List<Transform> f_begin = SceneRoot.Inst.GetHeroStartBegin();
        Hero thisHero = ActorManager.instance.GetUseHero();
        thisHero.OnNotification(this, NormalEventArgs.GetInstance(NormalEventArgs.Action.ActorStart, f_begin[0]));
    }

    public IEnumerator CreatRoundMonster(RoundData roundData)
    {
        // New monsters are paused by NonStopMonster(false) right after spawning, and BattleRoutine
        // releases them later.
        DoorControl(roundData.closerDoor, StageManager.CloseDoor);
        BornMonsters(roundData);        //依照此關卡設定召喚小怪與終點目標
        NonStopMonster(false);
        yield return null;
    }

    private void ChangeSceneSetCharactorPosition(RoundData roundData, IList<Transform> end, IList<Transform> charactorList)
    {
        ActorManager.instance.GetUseHero().transform.parent = SceneRoot.go.transform;

        // Pairs positions by index and stops at the shorter list; for example, 3 characters and 2
        // end points move only the first two.
        for (int i = 0; i < charactorList.Count && i < end.Count; i++)   //角色位置設定
        {
            charactorList[i].position = end[i].position;
            charactorList[i].rotation = end[i].rotation;
            Actor charactor = charactorList[i].GetComponent<Actor>();
            if (charactor != null)
            {
                
            }
        }
    }

    /// <summary>
    /// t is advanced after the yield, so the first frame sits exactly at from, and the loop ends on
    /// the first sample past seconds. For example, seconds 1 with 0.3 s frames applies f = 0, 0.3,
    /// 0.6 and 0.9, then stops.
    /// </summary>
    public IEnumerator MoveRoutine(Transform current, Vector3 from, Vector3 to, float seconds)
    {
        float t = 0;
        while (t <= seconds)
        {
            float f = t / seconds;
            current.position = Vector3.Lerp(from, to, f);
            yield return null;
            t += Time.deltaTime;
        }
    }

    /// <summary>
    /// Returns at once when isEndGame is already set; otherwise it calls EndGame before anything
    /// else. Defeat shows the game-over UI and freezes monsters for 1.5 s, while victory plays the
    /// victory action and sends the tutorial result. Both paths then leave the tutorial and
    /// re-enable input.
    /// </summary>
    public IEnumerator ReportRoutine(bool isGameOver)
    {
        if (isEndGame)
        {
            yield break;
        }
        Hero thisHero = ActorManager.instance.GetUseHero();
        EndGame();                                            //結束遊戲
        EnableInput(false);
        if (isGameOver)
        {
            BattleView.instance.stageUI.SetActiveGameover(true);                //顯示戰鬥失敗介面
            PauseAllMonsters();                                                         //有怪殺到主角停止所有怪行為
            yield return new WaitForSeconds(1.5f);
        }
        else
        {
            yield return StartCoroutine(ShowVictoryAction());
            TeldatiaModuleManager.dataModule.tutorialService.CheckAndSendBattleTutorial(0);
        }
        TeldatiaModuleManager.dataModule.tutorialService.QuitBattleTutorialFromReport();
        BattleTutorialFinish();
        EnableInput(true);

    }

    public void NonStopMonster(bool enable)
    {
        foreach (Actor monster in ActorManager.instance.GetEnemyList())
        {
            if (monster.IsDie() == false && monster.gameObject.activeSelf)
            {
                Debug.Log(monster.gameObject.name + "->" + enable);
                // true resumes each living, active monster after a pause, and false leaves them
                // paused.
                if (enable)
                {
                    monster.Pause();
                    monster.Resume();   //停止產生的小怪持續攻擊
                }
                else
                {
                    monster.Pause();
                }
            }
        }
    }

    /// <summary>
    /// Returns to the account info view when the battle was started from there; otherwise it marks
    /// the battle tutorial complete.
    /// </summary>
    public void BattleTutorialFinish()
    {
        if (TeldatiaModuleManager.dataModule.tutorialService.IsBattleFromAccountView)
        {
            TeldatiaModuleManager.guiModule.ChangeViewToAccountInfo();
        }
        else
        {
            TeldatiaModuleManager.dataModule.tutorialService.CompleteBattleTutorial();
        }

    }

    public void AllHeroSPtoMax()
    {
        foreach (Hero hero in ActorManager.instance.prepHeros)
        {
            if (hero != null)
            {
                // Sets each non-null prepared hero's SP to its max.
                hero.model.SetSp(hero.model.attributes.sp.max);
            }
        }
    }

    public void EnableInput(bool enable)
    {
        // The gesture module, controller activation and canAutoPause are always switched together.
        TeldatiaModuleManager.fingerGesturesModule.gameObject.SetActive(enable);
        ((BattleTutorialController)BattleController.instance).isActivation = enable;
        canAutoPause = enable;
    }
}

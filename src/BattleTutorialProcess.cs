/*
 * Runs the scripted tutorial battle as an ordered walk through tutorialStage values. BattleStart
 * plays the intro camera and the teacher dialog. BattleRoutine then sets each step itself and
 * polls every frame until Now reaches the matching Finish value; of the Finish values it waits on,
 * only BossBornFinish is assigned in this class. WaitForPassingRound decides when a round is over,
 * and it switches to the boss death show once the boss's state machine reaches the dead state id.
 * Camera effect objects, the cutoff component and the tween camera are kept in fields so the
 * death-show steps can reuse or stop them.
 */
using Assets.Scripts;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using Assets.Scripts.Battle;
using Assets.Scripts.Battle.View.ActorPackage;
using Assets.Scripts.Battle.Controller.ActorPackage;
using System;
using Assets.Scripts.Battle.Model;
using Assets.Scripts.Battle.Controller.Manager;

public class BattleTutorialProcess : BaseComponet
{
    /// <summary>
    /// Tutorial steps in play order. Most steps have a Page value while the instruction page shows,
    /// a plain value while the player performs the step, and a Finish value that releases the
    /// matching wait in BattleRoutine.
    /// </summary>
    public enum tutorialStage
    {
        None,
        MovePage,
        MovePageFinish,
        Move,
        MoveFinish,
        RollPage,
        RollPageFinish,
        Roll,
        RollFinish,
        AttackPage,
        AttackPageFinish,
        Attack,
        AttackFinish,
        BossBornFinish,
        UltPage,
        UltPageFinish,
        Ult,
        UltFinish,
        BossPage,
        BossPageFinish,
        Boss,
        TutorialFinished,
    }

    [SerializeField]
    private tutorialStage _tutorialStageNow;

    [HideInInspector]
    public BattleTutorialStageManager stageManager;

    [HideInInspector]
    public bool isWaitForTriggerNextEvent = true;

    [HideInInspector]
    public bool isWaitForTriggerBossEvent = true;

    private bool ShowBackground = true;

    /// <summary>
    /// The setter also reports the step to the tutorial service. BattleRoutine writes
    /// _tutorialStageNow directly for its own steps, so only values assigned through Now, such as
    /// TutorialFinished, are reported.
    /// </summary>
    [HideInInspector]public tutorialStage Now 
    { 
        get
        {
            return _tutorialStageNow;
        }
        set
        {
            _tutorialStageNow = value;
            TeldatiaModuleManager.dataModule.tutorialService.SetBattleTutorialFromStep(_tutorialStageNow);
        }
    }
    /// <summary>
    /// Death-show camera state: DeadShowState sets Camera_Top and cameraCam, and CreatTweenCamera
    /// creates tweenCamera once and reuses it afterwards.
    /// </summary>
    private GameObject Camera_Top;
    private Camera cameraCam;
    private GameObject tweenCamera;
    private RaycastCutOff rayCutOff;
    private int defaultHeroLayer;
    void Start()
    {

    }

    /// <summary>
    /// The explicit cast throws InvalidCastException if BattleView.instance is not a
    /// BattleTutorialView.
    /// </summary>
    private BattleTutorialView battleTutorialView
    {
        get
        {
            return (BattleTutorialView)BattleView.instance;
        }
    }

    /// <summary>
    /// Intro sequence: shows the map name for 2 s and triggers the hero's start action. It then
    /// runs the loaded start camera on the hero for CharStartCameraTime and shows the battle-start
    /// UI. Clicks and input are enabled only after the teacher dialog finishes.
    /// </summary>
    public IEnumerator BattleStart()
    {
        Hero thisHero = ActorManager.instance.GetUseHero();

        //Create Charactor Start Camera
        AssetWork assetWork = TeldatiaModuleManager.assetModule.CreateWork();
        assetWork.list.Add("CharStartCamera");
        yield return StartCoroutine(assetWork.Wait());
        CameraManager.instance.GetComponent<Animator>().Play("MapName");
        BattleView.instance.ShowNodeName();

        yield return new WaitForSeconds(2.0f);

        stageManager.PlayHeroStart();

        yield return new WaitForFixedUpdate();
        GameObject charCamPrefab = assetWork.Load<GameObject>("CharStartCamera");

        GameObject charCam = CreateUtils.CreateByPrefab(charCamPrefab, thisHero.transform);

        CameraManager.instance.EnableMoving(thisHero);

        // The main camera stays off while the start camera parented to the hero plays, and it is
        // turned back on before that camera is destroyed.
        CameraManager.instance.EnableMainCamera(false);

        List<Transform> f_begin = SceneRoot.Inst.GetHeroStartBegin();
        thisHero.transform.position = f_begin[0].transform.position;              //英雄再摄像机放大效果时位置调整
        yield return new WaitForSeconds(BattleParam.Inst.CharStartCameraTime);

        CameraManager.instance.EnableMainCamera(true);
        Destroy(charCam);

        BattleView.instance.stageUI.ShowBattleStart();

        yield return new WaitForSeconds(2.0f);

        // GetTutorialTeacherActGroup gives 1000 for the BattleTutorial type and -1 otherwise.
        // Input is enabled only after this dialog routine has finished.
        yield return StartCoroutine(TutorialTeacher.OpenByResourcesRoutine(stageManager.GetTutorialTeacherActGroup()));
        BattleView.instance.SetClickedUIActived(true);
        stageManager.EnableInput(true);
    }

    public IEnumerator BattleRoutine()
    {
        Hero thisHero = ActorManager.instance.GetUseHero();
        RoundData[] roundGroup = BattleModel.instance.GetRoundDataArray();
        stageManager.DoorControl(roundGroup[0].closerDoor, StageManager.CloseDoor);
        thisHero.Resume();

        //Move and Roll
        _tutorialStageNow = tutorialStage.MovePage;
        battleTutorialView.ShowTeaching();
        // Polls once per frame. This class never assigns MovePageFinish, MoveFinish,
        // RollPageFinish, RollFinish, UltPageFinish or UltFinish, so these loops end only when
        // another caller sets Now.
        while (Now != tutorialStage.MovePageFinish)
        {
            yield return new WaitForEndOfFrame();
        }

        _tutorialStageNow = tutorialStage.Move;
        while (Now != tutorialStage.MoveFinish)
        {
            yield return new WaitForEndOfFrame();
        }
        yield return null;

        _tutorialStageNow = tutorialStage.RollPage;
        battleTutorialView.ShowTeaching();
        while (Now != tutorialStage.RollPageFinish)
        {
            yield return new WaitForEndOfFrame();
        }

        _tutorialStageNow = tutorialStage.Roll;
        while (Now != tutorialStage.RollFinish)
        {
            yield return new WaitForEndOfFrame();
        }

        //BornMonster
        yield return StartCoroutine(stageManager.CreatRoundMonster(roundGroup[0]));

        //Attack
        _tutorialStageNow = tutorialStage.AttackPage;
        battleTutorialView.ShowTeaching();
        stageManager.NonStopMonster(true);
        yield return StartCoroutine(WaitForPassingRound(roundGroup[0]));

        _tutorialStageNow = tutorialStage.AttackFinish;
        while (ActorManager.instance.IsUltUsing()) //兩招大絕之間空一點時間
        {
            yield return null;
        }
        thisHero.RemoveAttackTarget();

        //BossBorn
        yield return StartCoroutine(BossShowState());
        thisHero.aiControll.isRun = false;
        thisHero.Resume();
        while (Now != tutorialStage.BossBornFinish)
        {
            yield return new WaitForEndOfFrame();
        }

        _tutorialStageNow = tutorialStage.UltPage;
        battleTutorialView.ShowTeaching();
        stageManager.AllHeroSPtoMax();
        while (Now != tutorialStage.UltPageFinish)
        {
            yield return new WaitForEndOfFrame();
        }
        _tutorialStageNow = tutorialStage.Ult;
        while (Now != tutorialStage.UltFinish)
        {
            yield return new WaitForEndOfFrame();
        }
        stageManager.NonStopMonster(true);
        _tutorialStageNow = tutorialStage.Boss;
        
        // Round 1 ends when its trigger condition is met, or after the boss death show has run
        // inside WaitForPassingRound.
        yield return StartCoroutine(WaitForPassingRound(roundGroup[1]));

        // Set through Now so that the final step is reported. The report routine is then started
        // without waiting for it.
        Now = tutorialStage.TutorialFinished;
        StartCoroutine(stageManager.ReportRoutine(false));
        yield break;
    }

    /// <summary>
    /// Waits until roundData's round is passed, as chosen by triggerEvent. amount is the enemy
    /// count the stage must drop to. A value of -1 means no count check, which applies to the timed
    /// trigger and to any unlisted triggerEvent, so those cases return without polling.
    /// </summary>
    public IEnumerator WaitForPassingRound(RoundData roundData)
    {
        int amount = -1;
        switch (roundData.triggerEvent)       //召怪時間設定
        {
            case 0:                         //0:倒數時間設定
                float seconds = UnityEngine.Random.Range(
                roundData.delayTime[0],
                roundData.delayTime[1]
                );
                yield return new WaitForSeconds(seconds);
                break;
            case 1:                         //1:死多少怪物的設定
                amount = 0;
                break;
            case 2:
                // For example, repeat 10 gives 5. RoundToInt rounds halves to even, so repeat 5
                // gives 2.
                amount = Mathf.RoundToInt(roundData.repeat * 0.5f);  //2:剩餘50%怪物數的設定
                break;
            case 3:
                // For example, repeat 9 gives 2.97, which rounds to 3.
                amount = Mathf.RoundToInt(roundData.repeat * 0.33f);   //3:剩餘33%怪物數的設定
                break;
            case 4:
                amount = 1;   //4:剩餘1隻怪時設定
                break;
        }

        // Count() is evaluated again on every pass, and polling stops once the count is at or
        // below amount.
        IEnumerable<Actor> enemyCount = ActorManager.instance.GetInStageEnemyList();
        int deadState = 20;
        while (amount > -1 && enemyCount.Count() > amount)
        {
            Boss boss = ActorManager.instance.GetBoss();
            // If the boss is active and its current state id equals deadState, the hero is paused
            // and the death show runs. The wait then ends there, whatever the enemy count.
            if (boss != null && boss.gameObject.activeSelf && boss.fsm.currentState.stateID == deadState)
            {
                ActorManager.instance.GetUseHero().Pause();
                yield return StartCoroutine(EnterBossDeadState());
                yield break;
            }
            yield return null;
            yield return null;
        }
    }

    private IEnumerator AutoKillAllMonster()
    {
        yield return new WaitForSeconds(2.5f);
        Debug.Log("自動殺怪機啟動");
        ActorManager.instance.KillAllMonsterForFinished();
    }

    /// <summary>
    /// Freezes the battle for the boss entrance, then loads the boss's born camera asset. LoadAsset
    /// is started without being awaited, and its callback starts BossEnterShow, so this routine
    /// finishes after one frame while the entrance is still loading or playing.
    /// </summary>
    private IEnumerator BossShowState()
    {
        Boss boss = ActorManager.instance.GetBoss();
        boss.gameObject.SetActive(true);
        stageManager.EnableInput(false);
        BattleView.instance.SetClickedUIActived(false);
        ActorManager.instance.GetUseHero().Pause();
        stageManager.PauseAllMonsters();
        ShowHero(false);
        TeldatiaModuleManager.audioMoule.StopBGM();

        #region Create Camera Effect
        string CameraAssetId = boss.GetMonsterData().bornCameraAssetId;
        StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset(CameraAssetId, (GameObject cameraEffectPrefab) =>
        {
            StartCoroutine(BossEnterShow(cameraEffectPrefab, boss));
        }));
        #endregion

        yield return null;
    }

    /// <summary>
    /// Plays the boss entrance through the effect camera, then moves that camera back to the main
    /// camera's pose. Afterwards it restores input, the UI and the hero, and sets BossBornFinish.
    /// </summary>
    private IEnumerator BossEnterShow(GameObject cameraEffectPrefab, Boss boss)
    {
        GameObject CameraEffectObj = CreateUtils.CreateByPrefab(cameraEffectPrefab, boss.transform);

        Camera cam = CameraEffectObj.GetComponentInChildren<Camera>();

        RaycastCutOff cutOffComponent = cam.gameObject.GetComponent<RaycastCutOff>();
        if (cutOffComponent == null)
        {
            cutOffComponent = cam.gameObject.AddComponent<RaycastCutOff>();
        }
        cutOffComponent.hitTarget = boss.gameObject;
        cutOffComponent.StartCut();

        int defaultLayer = -1;
        // When ShowBackground is false, the effect camera renders only the CameraEffectOnly layer
        // and the boss is moved onto it. defaultLayer keeps the boss's original layer for the
        // restore further down.
        if (!ShowBackground)
        {
            // 改變Main camera的剔除層
            int effectLayer = LayerMask.NameToLayer("CameraEffectOnly");
            cam.cullingMask = 1 << effectLayer;

            // 改變boss layer
            defaultLayer = boss.gameObject.layer;
            boss.gameObject.SetLayerRecursively(effectLayer);
        }
        CameraManager.instance.EnableMainCamera(false);
        Vector3 pos = SceneRoot.Inst.GetBornPoint(stageManager.stageModel.GetCurrentRoundData());
        boss.transform.position = pos;
        boss.GetActorMove().FaceToTarget(ActorManager.instance.GetUseHero());
        boss.GetActorView().AnimatorPlay(AnimStateName.Born.ToString());

        yield return new WaitForSeconds(4.0f);
        // BossEnter2DEffect returns how long its effect runs, and the wait adds 0.2 s to that.
        float delayTime = BattleView.instance.bossUI.BossEnter2DEffect(true, boss.GetModel().monsterData.name);

        yield return new WaitForSeconds(delayTime + .2f);

        BattleView.instance.bossUI.BossEnter2DEffect(false);

        string bossBgm = BattleModel.instance.GetBattleData().bossBGM;
        if (bossBgm == "-1")
        {
            TeldatiaModuleManager.audioMoule.PlayBGM("bgm_battle_03");
        }
        else
        {
            TeldatiaModuleManager.audioMoule.PlayBGM(bossBgm);
        }

        // 切換回本來的camera
        if (CameraEffectObj != null)
        {
            // The effect camera takes the main camera's settings but keeps its own pose, field of
            // view and mask. Its animator is then disabled before the 1.5 s move towards the main
            // camera's position.
            CopyCameraSettingToOtherCamera(cam.gameObject, CameraManager.instance.mainCamera);
            Animator anim = CameraEffectObj.transform.GetComponentInChildren<Animator>();
            anim.enabled = false;
            yield return StartCoroutine(CameraManager.instance.MoveTargetToMainCameraPos(cam.gameObject.transform, 1.5f));
            if (cutOffComponent != null)
            {
                cutOffComponent.StopCut();
                NGUITools.Destroy(cutOffComponent);
            }
            CameraManager.instance.EnableMainCamera(true);
            DestroyImmediate(CameraEffectObj);

            if (!ShowBackground)
            {
                // 還原boss layer                
                boss.gameObject.SetLayerRecursively(defaultLayer);
            }
        }
        // Setting the field directly releases the BossBornFinish wait in BattleRoutine.
        _tutorialStageNow = tutorialStage.BossBornFinish;
        BattleView.instance.SetClickedUIActived(true);
        BattleView.instance.bossUI.ShowBossInfoBar(true, ActorManager.instance.GetBoss());
        StartCoroutine(HpBarAddFull(ActorManager.instance.GetBoss()));
        ShowHero(true);
        stageManager.EnableInput(true);
        yield return null;
    }

    /// <summary>
    /// Camera.CopyFrom also copies the other camera's transform, so defaultCamera's position,
    /// rotation, field of view and culling mask are saved first and written back afterwards.
    /// copyCamera is the source, and defaultCamera is the camera that changes.
    /// </summary>
    private void CopyCameraSettingToOtherCamera(GameObject defaultCamera, Camera copyCamera)
    {
        Vector3       pos = defaultCamera.transform.position;
        Quaternion  quat = defaultCamera.transform.rotation;
        float         fov = defaultCamera.GetComponent<Camera>().fieldOfView;
        int             mask = defaultCamera.GetComponent<Camera>().cullingMask;
        defaultCamera.GetComponent<Camera>().CopyFrom(copyCamera);
        defaultCamera.transform.position = pos;
        defaultCamera.transform.rotation = quat;
        defaultCamera.GetComponent<Camera>().fieldOfView = fov;
        defaultCamera.GetComponent<Camera>().cullingMask = mask;
    }

    /// <summary>
    /// Fills the boss HP bar from 0 to the boss's current HP percent. t grows by one frame's
    /// deltaTime per step while each step waits about 0.03 s, so at 60 fps the fill takes about 30
    /// steps. Mathf.Lerp clamps f, so the last step ends at the current percent.
    /// </summary>
    private IEnumerator HpBarAddFull(Boss thisBoss)
    {
        float seconds = .5f;
        float t = 0;
        do
        {
            t += Time.deltaTime;
            float f = t / seconds;
            float _ratio = Mathf.Lerp(0f, thisBoss.model.GetPercentHP(), f);
            BattleView.instance.bossUI.UpdateBossHp(_ratio);
            yield return new WaitForSeconds(0.03f);
        } while (t <= seconds);
    }

    private IEnumerator EnterBossDeadState()
    {

        BattleView.instance.SetClickedUIActived(false);
        BattleView.instance.bossUI.ShowBossInfoBar(false);
        stageManager.EnableInput(false);
        TeldatiaModuleManager.audioMoule.StopBGM();                 //戰鬥BGM停止
        stageManager.PauseAllMonsters();
        // Ultimate use is captured here, before DeadShowState starts, and it decides which camera
        // approach that routine plays.
        bool isUlt = ActorManager.instance.IsUltUsing();
        yield return StartCoroutine(DeadShowState(isUlt));

    }

    /// <summary>
    /// Death show: loads the dead camera, then approaches the boss either from the ultimate's
    /// temporary camera (when isUlt is true) or by centring the main camera. It then plays the dead
    /// camera animation and the boss death in slow motion, drops loot, and finally deactivates the
    /// boss.
    /// </summary>
    private IEnumerator DeadShowState(bool isUlt)
    {
        Boss boss = ActorManager.instance.GetBoss();
        if (ActorManager.instance.IsUltUsing())
        {
            SceneRoot.Inst.TurnOffTerrainMat();
        }

        AssetWork assetWork = TeldatiaModuleManager.assetModule.CreateWork();
        assetWork.list.Add("MonsterDeadCamera01");
        yield return StartCoroutine(assetWork.Wait());
        GameObject cameraEffectPrefab = (GameObject)TeldatiaModuleManager.assetModule["MonsterDeadCamera01"];

        // 死亡相机特效
        if (cameraEffectPrefab != null)
        {
            // Placed at the boss's local position under the boss's parent and registered as
            // StageManager's Dead_Camera. It stays inactive until the approach move has finished.
            Camera_Top = GameObject.Instantiate(cameraEffectPrefab);
            Camera_Top.transform.parent = boss.transform.parent;
            Camera_Top.transform.localPosition = boss.transform.localPosition;
            StageManager.instance.Dead_Camera = Camera_Top;
            cameraCam = Camera_Top.GetComponentInChildren<Camera>();
            Camera_Top.SetActive(false);
        }

        if (isUlt)  //大招多一個相機表演
        {
            Camera ultCam = BattleView.instance.ultUI.GetTempCamera();
            yield return StartCoroutine(CreatTweenCamera(ultCam, cameraCam, BattleParam.Inst.bossTweenMoveTime));
        }
        else
        {
            yield return StartCoroutine(CameraManager.instance.MoveTargetToCenter(boss.transform));
        }
        // tweenCamera exists only after CreatTweenCamera has run with a non-null source camera.
        if (tweenCamera != null)
        {
            tweenCamera.SetActive(false);
        }
        Camera_Top.SetActive(true);
        Camera_Top.GetComponent<Animator>().Play("MonsterDead_01");
        CameraManager.instance.EnableMainCamera(false);
        if (cameraCam != null)
        {
            HurtTextManager.Instance.Change3DCamera(cameraCam);
            rayCutOff = cameraCam.gameObject.GetComponent<RaycastCutOff>();
            if (rayCutOff == null)
            {
                rayCutOff = cameraCam.gameObject.AddComponent<RaycastCutOff>();
            }
            rayCutOff.hitTarget = boss.gameObject;
            rayCutOff.StartCut();
        }

        TeldatiaModuleManager.audioMoule.PlaySE("se_MonsterEffect_009");            //爆炸聲
        boss.GetActorView().AnimatorPlay(AnimStateName.Dead);
        // WaitForSeconds uses scaled time, so the 1.17 s and 0.5 s waits last longer in real time
        // while timeScale is reduced. For example, a scale of 0.5 makes the first wait last 2.34
        // s.
        Time.timeScale = BattleParam.Inst.bossDeadShowTimeScale;
        yield return new WaitForSeconds(1.17f);
        BossView monsterView = boss.GetActorView() as BossView;
        monsterView.DropLoot(boss.GetModel());
        yield return new WaitForSeconds(0.5f);
        Time.timeScale = 1;
        yield return new WaitForSeconds(BattleParam.Inst.bossDropsTime);

        if (rayCutOff != null)
        {
            rayCutOff.StopCut();
        }
        boss.gameObject.SetActive(false);
    }

    /// <summary>
    /// Creates or reuses tweenCamera, parented under the boss's parent, copies fromCam's settings
    /// onto it and moves it to toCam over moveTime. With no fromCam it does nothing.
    /// </summary>
    private IEnumerator CreatTweenCamera(Camera fromCam, Camera toCam, float moveTime)
    {
        if(fromCam == null)
        {
            yield break;
        }
        Camera _camera = null;
        if (tweenCamera == null)
        {
            tweenCamera = new GameObject("tweenCamera");
            _camera = tweenCamera.AddComponent<Camera>();
            tweenCamera.transform.parent = ActorManager.instance.GetBoss().transform.parent;
        }
        else
        {
            _camera = tweenCamera.GetComponent<Camera>();
        }

        _camera.transform.position = fromCam.transform.position;
        _camera.transform.rotation = fromCam.transform.rotation;
        _camera.CopyFrom(fromCam);
        yield return StartCoroutine(CameraMoveRoutine(_camera, toCam, moveTime));
    }

    /// <summary>
    /// The start and target pose and field of view are captured once at the start, so later
    /// movement of the target camera is not followed. The do-while runs at least one step, and the
    /// clamping Lerp lands exactly on the target once t reaches seconds.
    /// </summary>
    private IEnumerator CameraMoveRoutine(Camera current, Camera to, float seconds)
    {
        Vector3 from = current.transform.position;
        Quaternion fromQ = current.transform.rotation;

        Vector3 toP = to.transform.position;
        Quaternion toQ = to.transform.rotation;

        float fromField = current.fieldOfView;
        float toField = to.fieldOfView;

        float t = 0;
        do
        {
			t += Time.deltaTime;
			float f = t / seconds;
			current.transform.position = Vector3.Lerp(from, toP, f);
			current.transform.rotation = Quaternion.Lerp(fromQ, toQ, f);
			current.fieldOfView = Mathf.Lerp(fromField, toField, f);
			yield return null;
        } while (t < seconds);
    }

    private void ShowHero(bool bShow)
    {
        Hero thisHero = ActorManager.instance.GetUseHero();
        thisHero.gameObject.SetActive(bShow);
    }

   
}

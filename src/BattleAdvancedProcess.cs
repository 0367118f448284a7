/*
 * Runs a scripted advanced battle tutorial as a chain of coroutines. BattleStart plays the opening
 * camera and map-name intro. BattleRoutine then runs three taught waves and a boss fight, moving
 * through the tutorial stages in order. It sets some stages itself and, at others, waits until the
 * stage is written from outside through Now. Each wave ends in WaitForPassingRound, which watches
 * the enemy count and switches to the boss death cinematic once the boss is dead. The boss entry
 * and death cinematics swap the main camera for effect cameras, freeze input and actors, and
 * restore them afterwards; stageManager must be assigned before any routine starts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Battle.Controller.Manager;
using Assets.Scripts.Battle.Controller;
using Assets.Scripts.Battle.Controller.ActorPackage;
using Assets.Scripts.Battle.Model;
using Assets.Scripts.Battle.View.ActorPackage;
using Assets.Scripts.Battle.Event;

public class BattleAdvancedProcess : Assets.Scripts.Battle.BaseComponet
{

    /// <summary>
    /// Tutorial stages in the order BattleRoutine passes through them. BattleRoutine sets the
    /// SoulFinish, BattleFinish, Boss_Show and TutorialFinished values itself, and BossEnterShow
    /// sets Boss_ShowFinish. The ShowWava and Boss_BattleStar values are never set in this class,
    /// so the routine only moves past those waits once they are written through Now.
    /// </summary>
    public enum battleAdvancedStage
    {
        DoNothing,
        None,
        Step1_ShowWava,
        Step1_SoulFinish,
        Step1_BattleFinish,
        Step2_ChangeHero,
        Step2_ShowWava,
        Step2_SoulFinish,
        Step2_BattleFinish,
        Step3_ChangeHero,
        Step3_ShowWava,
        Step3_SoulFinish,
        Step3_BattleFinish,
        Boss_Show,
        Boss_ShowFinish,
        Boss_BattleStar,
        Boss_BattleFinish,
        TutorialFinished,
    }

    [UnityEngine.HideInInspector]
    public BattleAdvancedStageManager stageManager;
    /// <summary>
    /// Instance of the boss death camera prefab. It is also handed to StageManager.Dead_Camera, so
    /// it outlives DeadShowState.
    /// </summary>
    private GameObject Camera_Top;
    private Camera cameraCam;
    private RaycastCutOff rayCutOff;
    /// <summary>
    /// Camera used for the ultimate-to-death transition. It is created on first use and reused on
    /// later calls.
    /// </summary>
    private GameObject tweenCamera;
    private int defaultHeroLayer;

    [UnityEngine.SerializeField]
    private battleAdvancedStage _tutorialStageNow = battleAdvancedStage.None;
    [UnityEngine.HideInInspector]
    public bool isWaitForTriggerNextEvent = true;
    [UnityEngine.HideInInspector]
    public bool isWaitForTriggerBossEvent = true;

    /// <summary>
    /// When false, the boss entry camera draws only the CameraEffectOnly layer, and the boss is
    /// moved onto that layer for the length of the show.
    /// </summary>
    private bool ShowBackground = true;

    void Start()
    {
    }

    [UnityEngine.HideInInspector]
    public battleAdvancedStage Now
    {
        get { return this._tutorialStageNow; }
        set { this._tutorialStageNow = value; }
    }

    private BattleAdvancedView battleTutorialView
    {
        // The cast assumes the active BattleView is a BattleAdvancedView; any other view type
        // throws InvalidCastException here.
        get { return (BattleAdvancedView)(BattleView.instance); }
    }

    public IEnumerator BattleStart()
    {
        var thisHero = ActorManager.instance.GetUseHero();

        // The intro camera bundle must finish loading before assetWork.Load can return its prefab
        // further down.
        var assetWork = TeldatiaModuleManager.assetModule.CreateWork();
        assetWork.list.Add(BattleModel.BundleName.CharStartCamera.ToString());
        yield return StartCoroutine(assetWork.Wait());

        CameraManager.instance.GetComponent<Animator>().Play("MapName");
        BattleView.instance.ShowNodeName();
        yield return new WaitForSeconds(2);

        // Sends the hero its start notification after the two-second map-name display.
        stageManager.PlayHeroStart();
        yield return new WaitForFixedUpdate();

        GameObject charCamPrefab = assetWork.Load<GameObject>(BattleModel.BundleName.CharStartCamera.ToString());
        // The intro camera is parented to the hero, and the main camera stays off while it plays.
        var charCam = CreateUtils.CreateByPrefab(charCamPrefab, thisHero.transform, true);

        CameraManager.instance.EnableMoving(thisHero);
        CameraManager.instance.EnableMainCamera(false);

        var f_begin = SceneRoot.Inst.GetHeroStartBegin();
        // Places the hero on the first start-begin point. The intro camera moves with the hero
        // because it is a child of it.
        thisHero.transform.position = f_begin[0].transform.position;
        yield return new WaitForSeconds(BattleParam.Inst.CharStartCameraTime);

        CameraManager.instance.EnableMainCamera(true);
        Destroy(charCam);
        BattleView.instance.stageUI.ShowBattleStart();

        yield return new WaitForSeconds(2);
        // UI clicks stay blocked until two seconds after the battle-start banner.
        BattleView.instance.SetClickedUIActived(true);
    }

    public IEnumerator BattleRoutine()
    {
       
        var thisHero = ActorManager.instance.GetUseHero();
        RoundData roundData = BattleModel.instance.GetRoundDataArray()[0];
        // Turns the AI off and resumes the hero, so the player drives the first taught action.
        thisHero.aiControll.isRun = false;
        thisHero.Resume();
       
        stageManager.DoorControl(roundData.closerDoor, StageManager.CloseDoor);
        battleTutorialView.ShowTeaching(0);//到大招技能教學
        while (this._tutorialStageNow != battleAdvancedStage.Step1_ShowWava)
            yield return new WaitForEndOfFrame();
        stageManager.EnableInput(true);

        yield return StartCoroutine(stageManager.CreatRoundMonster(roundData));
        // Polls every frame until the hero's fever rate reaches one half. For example, 0.49 keeps
        // waiting and 0.5 moves on.
        while (ActorManager.instance.GetUseHero().GetModel().GetFeverRate() < 0.5f)
            yield return null;
        this._tutorialStageNow = battleAdvancedStage.Step1_SoulFinish;//選擇期間還能有的動作
        // Waits for the hero to return to idle before the AI takes over, so the AI does not cut
        // into the player's action.
        while (!ActorManager.instance.GetUseHero().IsIdle())
            yield return null;

        thisHero.aiControll.isRun = true;
        // Unfreezes the monsters that CreatRoundMonster paused when it spawned them.
        stageManager.NonStopMonster(true);
        yield return StartCoroutine(WaitForPassingRound(roundData));

        this._tutorialStageNow = battleAdvancedStage.Step1_BattleFinish;
        stageManager.EnableInput(false);
        thisHero.aiControll.isRun = false;//教學結束 AI停老
        battleTutorialView.ShowTeaching(1);//到自由技能教學
        while (this._tutorialStageNow != battleAdvancedStage.Step2_ShowWava)
            yield return new WaitForEndOfFrame();
        // The used hero is read again after each externally driven wait, rather than reusing the
        // earlier reference.
        thisHero = ActorManager.instance.GetUseHero();
        thisHero.aiControll.isRun = false;
        // Fills fever before the wave, so the player can use the taught skill at once.
        thisHero.GetModel().MaxFever();

        roundData = roundData.next;
        yield return StartCoroutine(stageManager.CreatRoundMonster(roundData));
        stageManager.EnableInput(true);
        while (!ActorManager.instance.GetUseHero().IsFever())
            yield return null;
        this._tutorialStageNow = battleAdvancedStage.Step2_SoulFinish;
        while (!ActorManager.instance.GetUseHero().IsIdle())
            yield return null;
		
        thisHero.aiControll.isRun = true;
        stageManager.NonStopMonster(true);
        yield return StartCoroutine(WaitForPassingRound(roundData));

        this._tutorialStageNow = battleAdvancedStage.Step2_BattleFinish;
        stageManager.EnableInput(false);
        thisHero.aiControll.isRun = false;//教學結束 AI停老
        battleTutorialView.ShowTeaching(2);//能量閱讀小教學
        while (this._tutorialStageNow != battleAdvancedStage.Step3_ShowWava)
            yield return new WaitForEndOfFrame();
        thisHero = ActorManager.instance.GetUseHero();
        thisHero.aiControll.isRun = false;

        roundData = roundData.next;
        yield return StartCoroutine(stageManager.CreatRoundMonster(roundData));
        // Unlike step 2, fever is filled here after the monsters spawn, and the monsters are
        // unfrozen before SoulFinish is set.
        thisHero.GetModel().MaxFever();
        stageManager.EnableInput(true);
        while (!ActorManager.instance.GetUseHero().IsFever())
            yield return null;
        stageManager.NonStopMonster(true);
        this._tutorialStageNow = battleAdvancedStage.Step3_SoulFinish;
        while (!ActorManager.instance.GetUseHero().IsIdle())
            yield return null;
        
        thisHero.aiControll.isRun = true;
        yield return StartCoroutine(WaitForPassingRound(roundData));
        this._tutorialStageNow = battleAdvancedStage.Step3_BattleFinish;
        stageManager.EnableInput(false);
        thisHero.aiControll.isRun = false;//教學結束 AI停老
        this._tutorialStageNow = battleAdvancedStage.Boss_Show;
        thisHero = ActorManager.instance.GetUseHero();

        // Moves to the boss round before the show. WaitForPassingRound below uses this round's
        // trigger.
        roundData = roundData.next;
        // BossShowState returns after one frame while the camera asset is still loading. The loop
        // below is what actually waits until BossEnterShow sets Boss_ShowFinish.
        yield return StartCoroutine(BossShowState());
        while (this._tutorialStageNow != battleAdvancedStage.Boss_ShowFinish)
            yield return new WaitForEndOfFrame();
        battleTutorialView.ShowTeaching(3);//BOSS特色教學
        while (this._tutorialStageNow != battleAdvancedStage.Boss_BattleStar)
            yield return new WaitForEndOfFrame();
        thisHero.Resume();
        thisHero.aiControll.isRun = true;
        stageManager.NonStopMonster(true);
        stageManager.EnableInput(true);

        yield return StartCoroutine(WaitForPassingRound(roundData));
        this._tutorialStageNow = battleAdvancedStage.TutorialFinished;
        // The victory report is started but not awaited, and BattleRoutine ends on the next frame.
        StartCoroutine(stageManager.ReportRoutine(false));
        yield return null;
    }

    /// <summary>
    /// 等到小怪清光或是boss死亡
    /// </summary>
    /// <param name="roundData"></param>
    /// <returns></returns>
    public IEnumerator WaitForPassingRound(RoundData roundData)
    {
        // -1 means the method does not wait on the enemy count. This holds for TimeWait and for
        // any trigger not listed below.
        int amount = -1;

        switch (roundData.triggerEvent)
        {
            case RoundData.TriggerEvent.TimeWait:
                // Float Random.Range includes both bounds, so the delay falls anywhere from
                // delayTime[0] to delayTime[1].
                float seconds = Random.Range(roundData.delayTime[0], roundData.delayTime[1]);
                yield return new WaitForSeconds(seconds);
                break;
            case RoundData.TriggerEvent.AllClear:
                amount = 0;
                break;
            case RoundData.TriggerEvent.HalfClear:
                // Mathf.RoundToInt rounds halves to even. A repeat of 10 gives 5, but a repeat of
                // 5 gives 2.5, which rounds to 2.
                amount = Mathf.RoundToInt(roundData.repeat * 0.5f);
                break;
            case RoundData.TriggerEvent.ThirdClear:
                // A repeat of 10 gives 3.3, which rounds to 3, so the wait ends once 3 or fewer
                // enemies remain.
                amount = Mathf.RoundToInt(roundData.repeat * 0.33f);
                break;
            case RoundData.TriggerEvent.BossDead:
                // A threshold of 1 keeps looping while more than one enemy remains. The boss death
                // check inside the loop is what normally ends a boss round.
                amount = 1;
                break;
        }

        var enemyCount = ActorManager.instance.GetInStageEnemyList();
        int deadState = (int)Actor.State.Dead;
        // Loops until the enemy count drops to the threshold or below.
        while (amount > -1 && enemyCount.Count() > amount)
        {
            Boss thisBoss = ActorManager.instance.GetBoss();

            // A boss counts as dead only if it is active and its state machine is in the Dead
            // state. The hero is paused before the death cinematic runs, and the loop then ends.
            if (thisBoss != null && thisBoss.gameObject.activeSelf && thisBoss.fsm.currentState.stateID == deadState)
            {
                ActorManager.instance.GetUseHero().Pause();
                yield return StartCoroutine(EnterBossDeadState());
                break;
            }
            // The two yields mean the check runs every other frame.
            yield return null;
            yield return null;
        }
    }

    IEnumerator BossShowState()
    {
        Boss boss = ActorManager.instance.GetBoss();
        // Activates the boss before freezing input, the UI, the hero and every monster, and hiding
        // the hero for the show.
        boss.gameObject.SetActive(true);

        stageManager.EnableInput(false);
        BattleView.instance.SetClickedUIActived(false);
        ActorManager.instance.GetUseHero().Pause();
        stageManager.PauseAllMonsters();
        ShowHero(false);

        TeldatiaModuleManager.audioMoule.StopBGM();

        string CameraAssetId = boss.GetMonsterData().bornCameraAssetId;
        // The asset loads asynchronously. BossEnterShow starts from the callback, after this
        // coroutine has already finished.
        StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset<GameObject>(CameraAssetId, (cameraEffectPrefab) =>
        {
            StartCoroutine(BossEnterShow(cameraEffectPrefab, boss));
        }));
        yield return null;
    }

    IEnumerator BossEnterShow(GameObject cameraEffectPrefab, Boss boss)
    {
        var CameraEffectObj = CreateUtils.CreateByPrefab(cameraEffectPrefab, boss.transform, true);
        var cam = CameraEffectObj.GetComponentInChildren<Camera>();
        // Reuses a RaycastCutOff the prefab may already have; otherwise one is added. Its target
        // is the boss.
        RaycastCutOff cutOffComponent = cam.gameObject.GetComponent<RaycastCutOff>();
        if (cutOffComponent == null)
            cutOffComponent = cam.gameObject.AddComponent<RaycastCutOff>();

        cutOffComponent.hitTarget = boss.gameObject;
        cutOffComponent.StartCut();

        int defaultLayer = -1;
        if (!ShowBackground)
        {
            int effectLayer = LayerMask.NameToLayer(BattleModel.LayerName.CameraEffectOnly.ToString());
            // The culling mask becomes a single layer bit. For example, layer 8 gives 1 << 8 =
            // 256.
            cam.cullingMask = (1 << effectLayer);

            // Saves the boss's layer so it can be restored after the show. It stays -1 when
            // ShowBackground is true, and is then never used.
            defaultLayer = boss.gameObject.layer;//記住預設layer
            boss.gameObject.SetLayerRecursively(effectLayer);
        }//關閉draw call
        CameraManager.instance.EnableMainCamera(false);
        // Places the boss at the born point of the current round, facing the hero, and plays its
        // Born animation.
        Vector3 pos = SceneRoot.Inst.GetBornPoint(stageManager.stageModel.GetCurrentRoundData());
        boss.transform.position = pos;
        boss.GetActorMove().FaceToTarget(ActorManager.instance.GetUseHero());
        boss.GetActorView().AnimatorPlay(AnimStateName.Born.ToString());

        yield return new WaitForSeconds(4);
        // The 2D name effect returns its own length. The coroutine waits that long plus 0.2 s
        // before hiding the effect.
        float delayTime = BattleView.instance.bossUI.BossEnter2DEffect(true, boss.GetModel().monsterData.name);
        yield return new WaitForSeconds(delayTime+0.2f);
        BattleView.instance.bossUI.BossEnter2DEffect(false);

        string bossBgm = BattleModel.instance.GetBattleData().bossBGM;
        // A bossBGM of "-1" selects the default bgm_battle_03 track.
        if (bossBgm == "-1")
        {
            TeldatiaModuleManager.audioMoule.PlayBGM(BattleModel.MusicName.bgm_battle_03.ToString(), false);
        }
        else
        {
            TeldatiaModuleManager.audioMoule.PlayBGM(bossBgm, false);
        }

        if (CameraEffectObj != null)
        {
            // Gives the effect camera the main camera's settings while keeping its own pose, field
            // of view and culling mask.
            CopyCameraSettingToOtherCamera(cam.gameObject, CameraManager.instance.mainCamera);//出boss的攝影機跑回MainCamera的位置
            Animator anim = CameraEffectObj.transform.GetComponentInChildren<Animator>();
            // Disables the animator so it cannot overwrite the camera transform during the 1.5 s
            // move to the main camera's position.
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
                boss.gameObject.SetLayerRecursively(defaultLayer);//恢復預設layer
            }
        }
        // This is the stage BattleRoutine is waiting on. Setting it also shows the boss bar,
        // starts filling it, and brings the hero back.
        _tutorialStageNow = battleAdvancedStage.Boss_ShowFinish;
        BattleView.instance.SetClickedUIActived(true);
        BattleView.instance.bossUI.ShowBossInfoBar(true, ActorManager.instance.GetBoss());
        StartCoroutine(HpBarAddFull(ActorManager.instance.GetBoss()));
        ShowHero(true);
    }

    /// <summary>
    /// Copies copyCamera's settings into defaultCamera, not the other way round. Camera.CopyFrom
    /// also copies the transform, so position, rotation, field of view and culling mask are saved
    /// beforehand and written back afterwards.
    /// </summary>
    void CopyCameraSettingToOtherCamera(GameObject defaultCamera, Camera copyCamera)
    {
        Vector3 campPos = defaultCamera.transform.position;
        Quaternion campRot = defaultCamera.transform.rotation;
        float campField = defaultCamera.GetComponent<Camera>().fieldOfView;
        int campCullingMask = defaultCamera.GetComponent<Camera>().cullingMask;

        defaultCamera.GetComponent<Camera>().CopyFrom(copyCamera);
        defaultCamera.transform.position = campPos;
        defaultCamera.transform.rotation = campRot;
        defaultCamera.GetComponent<Camera>().fieldOfView = campField;
        defaultCamera.GetComponent<Camera>().cullingMask = campCullingMask;
    }

    /// <summary>
    /// 讓boss的血條很平滑的從無到滿
    /// </summary>
    /// <param name="thisBoss"></param>
    /// <returns></returns>
    IEnumerator HpBarAddFull(Boss thisBoss)
    {
        // t only grows by the last frame's deltaTime on each pass, while each pass waits 0.03 s.
        // The real duration therefore depends on the frame rate.
        float seconds = 0.5f;
        float t = 0;
        do
        {
            t += Time.deltaTime;

            float f = t / seconds;
            // For example, at 80% HP and f = 0.5 the bar shows 0.4. On the last pass f is above 1,
            // and Mathf.Lerp clamps it, so the bar ends exactly at the boss's HP percent.
            float _ratio = Mathf.Lerp(0, thisBoss.model.GetPercentHP(), f);
            BattleView.instance.bossUI.UpdateBossHp(_ratio);
            yield return new WaitForSeconds(0.03f);
        } while (t <= seconds);
    }

    /// <summary>
    /// boss死了
    /// </summary>
    /// <returns></returns>
    IEnumerator EnterBossDeadState()
    {
        BattleView.instance.SetClickedUIActived(false);
        BattleView.instance.bossUI.ShowBossInfoBar(false);
        stageManager.EnableInput(false);
        TeldatiaModuleManager.audioMoule.StopBGM();
        stageManager.PauseAllMonsters();

        // The ultimate-use flag is read before the cinematic starts, and it decides which camera
        // transition DeadShowState plays.
        bool isUlt = ActorManager.instance.IsUltUsing();
        yield return StartCoroutine(DeadShowState(isUlt));
        yield break;
    }

    IEnumerator DeadShowState(bool isUlt)
    {
        Boss boss = ActorManager.instance.GetBoss();
        if (ActorManager.instance.IsUltUsing())
            SceneRoot.Inst.TurnOffTerrainMat();

        var assetWork = TeldatiaModuleManager.assetModule.CreateWork();
        assetWork.list.Add(BattleModel.BundleName.MonsterDeadCamera01.ToString());
        yield return StartCoroutine(assetWork.Wait());
        GameObject cameraEffectPrefab = (GameObject)TeldatiaModuleManager.assetModule[BattleModel.BundleName.MonsterDeadCamera01.ToString()];
        if (cameraEffectPrefab != null)
        {
            // The death camera is placed at the boss's local position under the boss's parent. It
            // stays inactive until the transition to it has finished.
            Camera_Top = GameObject.Instantiate(cameraEffectPrefab);
            Camera_Top.transform.parent = boss.transform.parent;
            Camera_Top.transform.localPosition = boss.transform.localPosition;

            StageManager.instance.Dead_Camera = Camera_Top;
            cameraCam = Camera_Top.GetComponentInChildren<Camera>();
            Camera_Top.SetActive(false);
        }

        //隨龍拍 , 拍boss拍回來
        if (isUlt)
        {
            Camera ultCam = BattleView.instance.ultUI.GetTempCamera();
            // With an ultimate, a tween camera moves from the ultimate UI's temporary camera to
            // the death camera over bossTweenMoveTime. Without one, the main camera moves to
            // center on the boss.
            yield return StartCoroutine(this.CreatTweenCamera(ultCam, cameraCam, BattleParam.Inst.bossTweenMoveTime));
        }
        else
            yield return StartCoroutine(CameraManager.instance.MoveTargetToCenter(boss.transform));

        if (tweenCamera != null)
            tweenCamera.SetActive(false);

        Camera_Top.SetActive(true);
        Camera_Top.GetComponent<Animator>().Play("MonsterDead_01");
        CameraManager.instance.EnableMainCamera(false);

        if (cameraCam != null)
        {
            // Damage text is redrawn through the death camera while it is active.
            HurtTextManager.Instance.Change3DCamera(cameraCam);
            rayCutOff = cameraCam.gameObject.GetComponent<RaycastCutOff>();
            if (rayCutOff == null)
                rayCutOff = cameraCam.gameObject.AddComponent<RaycastCutOff>();
            rayCutOff.hitTarget = boss.gameObject;           
            rayCutOff.StartCut();
        }
        TeldatiaModuleManager.audioMoule.PlaySE("se_MonsterEffect_009");
        boss.GetActorView().AnimatorPlay(AnimStateName.Dead);
        // WaitForSeconds runs on scaled time. With a bossDeadShowTimeScale of 0.5, the 1.17 s wait
        // lasts 2.34 real seconds before the loot drops.
        Time.timeScale = BattleParam.Inst.bossDeadShowTimeScale;
        yield return new WaitForSeconds(1.17f);
        var monsterView = boss.GetActorView() as BossView;
        monsterView.DropLoot(boss.GetModel());

        yield return new WaitForSeconds(0.5f);
        // Normal speed returns before the bossDropsTime wait. After that wait the boss is
        // deactivated.
        Time.timeScale = 1;
        yield return new WaitForSeconds(BattleParam.Inst.bossDropsTime);

        if (rayCutOff != null)
            rayCutOff.StopCut();
        boss.gameObject.SetActive(false);
    }

    IEnumerator CreatTweenCamera(Camera fromCam, Camera toCam, float moveTime)
    {
        // If there is no source camera, the coroutine returns at once with no tween.
        if (fromCam == null)
            yield break;

        Camera _camera = null;
        if (tweenCamera == null)
        {
            tweenCamera = new GameObject("tweenCamera");
            _camera = tweenCamera.AddComponent<Camera>();
            tweenCamera.transform.parent = ActorManager.instance.GetBoss().transform.parent;
        }
        else
            _camera = tweenCamera.GetComponent<Camera>();

        // The position and rotation are set explicitly, and CopyFrom then matches the rest of the
        // source camera's settings.
        tweenCamera.transform.position = fromCam.transform.position;
        tweenCamera.transform.rotation = fromCam.transform.rotation;
        _camera.CopyFrom(fromCam);

        yield return StartCoroutine(this.CameraMoveRoutine(_camera, toCam, moveTime));
    }

    IEnumerator CameraMoveRoutine(Camera current, Camera to, float seconds)
    {
        // The target pose and field of view are read once at the start. Any later movement of the
        // target camera is ignored.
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
            // f passes 1 on the final frame, and the Lerp calls clamp it. For example, with a 1 s
            // move and 0.4 s frames, f goes 0.4, 0.8, then 1.2, which clamps to an exact landing.
            float f = t / seconds;
            current.transform.position = Vector3.Lerp(from, toP, f);
            current.transform.rotation = Quaternion.Lerp(fromQ, toQ, f);
            current.fieldOfView = Mathf.Lerp(fromField, toField, f);
            yield return null;
        } while (t < seconds);
    }

    void ShowHero(bool bShow)
    {
        var hero = ActorManager.instance.GetUseHero();
        hero.gameObject.SetActive(bShow);
    }
}

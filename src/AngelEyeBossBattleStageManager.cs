/*
 * Runs the boss battle stage as a chain of Unity coroutines. Loading builds the stage model,
 * changes scene for the first round group entry, preloads the BGM and then creates the manager
 * objects. BattleStart plays the hero intro camera, arms a 180 second alarm and launches the round
 * loop. The round loop spawns monsters, waits on each round's trigger, and plays the boss entrance
 * and death cutscenes. Input, hero pause or resume and monster pause are switched together around
 * each cutscene, and ReportRoutine ends the game, sends the boss's remaining HP and changes view.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using Assets.Scripts.Battle;
using Assets.Scripts.Battle.View;
using Assets.Scripts.Battle.View.Effect;
using Assets.Scripts.Battle.View.ActorPackage;
using Assets.Scripts.Battle.Model;
using Assets.Scripts.Battle.Event;
using Assets.Scripts.Battle.View.Effect.FlyPackage;
using Assets.Scripts.Battle.Controller;
using Assets.Scripts.Battle.Controller.Manager;
using Assets.Scripts.Battle.Controller.ActorPackage;

public class AngelEyeBossBattleStageManager : StageManager
{
    /// <summary>
    /// Assigned only in BattleStart, so every routine that uses it depends on BattleStart having
    /// run first.
    /// </summary>
    AngelEyeBossBattleView battleView = null;
    /// <summary>
    /// Kept equal to the last value passed to EnableInput.
    /// </summary>
    public bool canAutoPause = false;

    /// <summary>
    /// Camera_Top, cameraCam and rayCutOff are set by DeadShowState when the boss death camera
    /// prefab loads, and they keep their values after the cutscene ends.
    /// </summary>
    GameObject Camera_Top;
    Camera cameraCam;
    RaycastCutOff rayCutOff;
    /// <summary>
    /// Created on the first ult-driven boss death and reused on later calls to CreatTweenCamera.
    /// </summary>
    GameObject tweenCamera;
    int defaultHeroLayer;

    /// <summary>
    /// 是否顯示出現時背景
    /// </summary>
    private bool ShowBackground = true;

    /// <summary>
    /// 戰鬥地圖載入
    /// </summary>
    /// <param name="battleData"></param>
    /// <returns></returns>
    public override IEnumerator BattleLoading(BattleData battleData)
    {
        // Built before the map is created; BossEnterShow later reads the current round's data from
        // it to place the boss.
        stageModel = new StageModel(battleData);

        yield return StartCoroutine(CreateMapRoutine(battleData));

        yield return StartCoroutine(AfterMapCreatedRoutine());
    }

    IEnumerator CreateMapRoutine(BattleData battleData)
    {
        // Only entry 0 of roundGroup picks the scene; int.Parse throws if that entry is not
        // numeric, and FirstOrDefault yields null when no RoundData id matches.
        int roundId = int.Parse(battleData.roundGroup[0]);
        RoundData roundData = TeldatiaModuleManager.dataModule.LoadSourceData<RoundData>().FirstOrDefault(x => x.id == roundId);
        yield return StartCoroutine(ChangeScene(roundData));
    }

    /// <summary>
    /// 地圖場景生成完畢後的後續作業
    /// </summary>
    /// <returns></returns>
    IEnumerator AfterMapCreatedRoutine()
    {
        string bgm = BattleModel.instance.GetBattleData().battleBGM;
        // "-1" means the battle has no BGM of its own and uses the scene's BGM instead.
        if (bgm == "-1") bgm = (SceneRoot.Inst).sceneBGM;

        var work = TeldatiaModuleManager.assetModule.CreateWork();
        work.Add(bgm);

        // The BGM asset is loaded before any manager object exists.
        yield return StartCoroutine(work.Wait());

        this.CreateGameObject<FlyItemManager>();

        this.CreateGameObject<BuffManager>();

        this.CreateGameObject<EffectManager>();

        // CheckGameOverStatus casts ActorManager.instance to this type, so that cast depends on
        // this manager being the one created here.
        this.CreateGameObject<AngelEyeBossActorManager>();

        this.CreateGameObject<LootManager>();

        this.CreateGameObject<MusicManager>();
    }

    /// <summary>
    /// 戰鬥開始前的準備
    /// </summary>
    /// <returns></returns>
    public IEnumerator BattleStart()
    {
        // The explicit cast throws if the current BattleView is not an AngelEyeBossBattleView.
        battleView = (AngelEyeBossBattleView)BattleView.instance;
        // Input stays off through the intro; BattleRoutine turns it back on for each round group
        // entry.
        EnableInput(false);
        yield return StartCoroutine(ShowHeroState());
        // Not awaited: the round loop runs on its own, and BattleStart finishes one frame later.
        StartCoroutine(BattleRoutine());
        yield return null;
    }

    private IEnumerator ShowHeroState()
    {
        battleView.SetClickedUIActived(false);
        var assetWork = TeldatiaModuleManager.assetModule.CreateWork();

        // Only queued here; the prefab is taken with assetWork.Load once the hero has been
        // notified.
        assetWork.list.Add("CharStartCamera");

        yield return StartCoroutine(assetWork.Wait());

        var n = CameraManager.instance.GetComponent<Animator>();
        n.Play("MapName");
        BattleView.instance.ShowNodeName();

        // Keeps the map-name animation and node name on screen for 2 seconds.
        yield return new WaitForSeconds(2.0f);

        // Index 0 places the hero, and index 1 is read only when a friend exists, so the list
        // needs two entries in that case.
        List<Transform> f_begin = SceneRoot.Inst.GetHeroStartBegin();

        Hero thisHero = ActorManager.instance.GetUseHero();
        Hero friendHero = ActorManager.instance.GetFriend();
        thisHero.OnNotification(this, NormalEventArgs.GetInstance(NormalEventArgs.Action.ActorStart));
        if (friendHero != null)
        {
            friendHero.OnNotification(this, NormalEventArgs.GetInstance(NormalEventArgs.Action.ActorStart));
        }
        // Lets one physics step pass after ActorStart before the intro camera is attached and the
        // heroes are moved.
        yield return new WaitForFixedUpdate();

        GameObject charCamPrefab = assetWork.Load<GameObject>("CharStartCamera");
        // The intro camera is parented to the hero and replaces the main camera for
        // CharStartCameraTime seconds, then it is destroyed.
        GameObject charCam = CreateUtils.CreateByPrefab(charCamPrefab, thisHero.transform, true);

        CameraManager.instance.EnableMoving(thisHero);

        CameraManager.instance.EnableMainCamera(false);
        thisHero.transform.position = f_begin[0].transform.position;
        if (friendHero != null)
        {
            friendHero.transform.position = f_begin[1].transform.position;
        }

        yield return new WaitForSeconds(BattleParam.Inst.CharStartCameraTime);

        CameraManager.instance.EnableMainCamera(true);
        Destroy(charCam);

        BattleView.instance.stageUI.ShowBattleStart();
        yield return new WaitForSeconds(2.0f);

        // When the 180 second alarm runs out, TimeUp is set before ReportRoutine starts, so the
        // report takes its time-up branch.
        BattleView.instance.stageUI.InitAlarm(180f, delegate ()
        {
            TimeUp = true;
            StartCoroutine(ReportRoutine(true));
            return;
        });
        yield break;
    }


    /// <summary>
    /// 戰鬥的主要流程
    /// </summary>
    /// <returns></returns>
    IEnumerator BattleRoutine()
    {
        // The outer loop walks the round group array; the inner loop follows each entry's next
        // chain.
        RoundData[] roundGroup = BattleModel.instance.GetRoundDataArray();
        IBattleService battleService = TeldatiaModuleManager.dataModule.battleService;
        RoundData oldRound = null;

        for (int r = 0; r < roundGroup.Length; r++)
        {
            RoundData roundData = roundGroup[r];
            DoorControl(roundData.closerDoor, CloseDoor);

            ActorManager.instance.GetUseHero().Resume();
            Hero friend = ActorManager.instance.GetFriend();
            if (friend != null)
            {
                friend.Resume();
            }
            battleView.SetClickedUIActived(true);
            EnableInput(true);

            // Leaves when ReportRoutine has ended the game or when the current round has no next.
            while (isEndGame == false)
            {

                // Boss is a Unity component, so the reference converts to bool through Unity's
                // object check; a missing or destroyed boss gives false.
                bool hasBoss = ActorManager.instance.GetBoss();
                if (hasBoss)
                {
                    // The entrance cutscene waits until no ultimate is in use, so the two camera
                    // takeovers cannot overlap.
                    while (ActorManager.instance.IsUltUsing())
                    {
                        yield return null;
                    }
                    // BossShowState returns before its entrance show finishes, so monsters are
                    // spawned while the cutscene is still playing.
                    yield return StartCoroutine(BossShowState());
                }

                //生怪物
                BornMonsters(roundData);

                yield return StartCoroutine(WaitForPassingRound(roundData));

                // The loop stops once the round with no next has been fought.
                if (roundData.next == null) break;

                roundData = roundData.next;
                oldRound = roundData;

            }

            //清空場景上掉落的戰利品
            yield return StartCoroutine(WaitClearLoot());

            // The victory report is started after the last round group entry only.
            if (r == roundGroup.Length - 1)
                StartCoroutine(ReportRoutine(false));
        }
    }


    /// <summary>
    /// 等待，直到轉往下一個階段
    /// 判斷地圖上剩餘的敵人數量
    /// </summary>
    /// <param name="roundData">Round data.</param>
    IEnumerator WaitForPassingRound(RoundData roundData)
    {

        // A value of -1 skips the enemy-count wait: case 0 waits only on time, and an unlisted
        // triggerEvent does not wait at all.
        int amount = -1;
        switch (roundData.triggerEvent)
        {
            case 0://時間
                // Needs two entries in delayTime; for example, [3, 5] gives a random wait between
                // 3 and 5 seconds.
                float seconds = UnityEngine.Random.Range(roundData.delayTime[0], roundData.delayTime[1]);
                yield return new WaitForSeconds(seconds);
                break;
            case 1:
                amount = 0;
                break;
            case 2:
                // Mathf.RoundToInt rounds halves to even: repeat 10 gives 5 remaining enemies, and
                // repeat 5 gives 2.5, which rounds to 2.
                amount = Mathf.RoundToInt(roundData.repeat * 0.5f);
                break;
            case 3:
                // For example, repeat 10 gives 3.3, which rounds to 3, so the round passes when 3
                // or fewer enemies remain.
                amount = Mathf.RoundToInt(roundData.repeat * 0.33f);
                break;
            case 4:
                amount = 1;
                break;
        }


        var enemyCount = ActorManager.instance.GetInStageEnemyList();
        int deadState = (int)Assets.Scripts.Battle.Controller.ActorPackage.FSM.StateID.DeadState;

        // Polls once per frame until the stage holds no more than amount enemies; amount 0 waits
        // for every enemy to die.
        while (amount > -1 && enemyCount.Count() > amount)
        {
            //檢查補怪是否正逢死掉(宣告免死)
            Boss boss = ActorManager.instance.GetBoss();
            // If the active boss reaches its dead state while the round is waiting, the heroes are
            // made invincible and paused, the death show plays, and the wait ends without checking
            // the enemy count again.
            if (boss != null && boss.gameObject.activeSelf == true && boss.fsm.currentState.stateID == deadState)
            {
                //免死+暫停移動
                ActorManager.instance.GetUseHero().GetModel().SetInvincible(true);
                ActorManager.instance.GetUseHero().Pause();

                Hero friend = ActorManager.instance.GetFriend();
                if (friend != null)
                {
                    friend.GetModel().SetInvincible(true);
                    friend.Pause();
                }

                yield return StartCoroutine(EnterBossDeadState());

                yield break;
            }

            yield return null;
        }
    }


    /// <summary>
    /// 試著等待場景上的掉落物被撿起
    /// </summary>
    /// <returns></returns>
    IEnumerator WaitClearLoot(int count = 1)
    {
        Hero thisHero = ActorManager.instance.GetUseHero();

        // count is 1 unless a caller passes more, so the default is a single pull-and-wait pass.
        for (int i = 0; i < count; ++i)
        {
            if (LootManager.instance.Empty == false)
            {
                // Sends all loot toward the hero, then polls every 0.1 seconds, at most 20 times,
                // which is about 2 seconds, until the loot manager is empty.
                LootManager.instance.GetAllLootToTarget(thisHero);

                int waitSecond = 0;
                while (LootManager.instance.Empty == false && waitSecond < 20)
                {
                    yield return new WaitForSeconds(0.1f);

                    // 修正寶箱和戰利品重疊無法吃的問題。

                    if (thisHero.GetComponent<Rigidbody>().IsSleeping())
                    {
                        // The Rigidbody is woken while loot remains, so loot resting against a
                        // sleeping hero can still be collected.
                        thisHero.GetComponent<Rigidbody>().WakeUp();
                    }

                    waitSecond++;
                }
            }
            // Each pass ends with a 0.5 second pause, whether or not there was any loot.
            yield return new WaitForSeconds(0.5f);
        }
    }

    private IEnumerator BossShowState()
    {
        //創造補件
        var boss = ActorManager.instance.GetBoss();
        // The boss is activated but stays invincible until BossEnterShow finishes, so it cannot be
        // hurt during the entrance.
        boss.gameObject.SetActive(true);
        boss.GetModel().SetInvincible(true);

        // Waits one frame end after activation before input, heroes and monsters are frozen.
        yield return new WaitForEndOfFrame();

        EnableInput(false);
        battleView.SetClickedUIActived(false);

        //暫時關閉控制角請
        ActorManager.instance.GetUseHero().Pause();
        Hero friend = ActorManager.instance.GetFriend();
        if (friend != null)
        {
            friend.Pause();
        }

        PauseAllMonsters();
        ShowHero(false);

        TeldatiaModuleManager.audioMoule.StopBGM();

        var CameraAssetId = boss.GetMonsterData().bornCameraAssetId;
        // BossEnterShow is started from the load callback and is not awaited, so this routine
        // returns one frame later while the show goes on.
        StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset(CameraAssetId,
        delegate (GameObject Obj)
        {
            StartCoroutine(BossEnterShow(Obj, boss));
        }));

        yield return null;
    }

    IEnumerator BossEnterShow(GameObject cameraEffectPrefab, Boss boss)
    {

        // The camera effect is parented to the boss, and the RaycastCutOff on its camera is aimed
        // at the boss.
        GameObject CameraEffectObj = CreateUtils.CreateByPrefab(cameraEffectPrefab, boss.transform, true);

        Camera cam = CameraEffectObj.GetComponentInChildren<Camera>();
        RaycastCutOff cutOffComponent = cam.gameObject.GetComponent<RaycastCutOff>();
        if (cutOffComponent == null)
        {
            cutOffComponent = cam.gameObject.AddComponent<RaycastCutOff>();
        }
        cutOffComponent.hitTarget = boss.gameObject;
        cutOffComponent.StartCut();

        int defaultLayer = -1;

        // With ShowBackground false, the effect camera would draw only the CameraEffectOnly layer,
        // and the boss would sit on that layer until its old layer is restored below.
        if (ShowBackground == false)
        {
            int effectLayer = LayerMask.NameToLayer("CameraEffectOnly");
            cam.cullingMask = 1 << effectLayer;
            defaultLayer = boss.gameObject.layer;
            boss.gameObject.SetLayerRecursively(effectLayer);
        }

        CameraManager.instance.EnableMainCamera(false);

        //移到出現區域
        Vector3 pos = SceneRoot.Inst.GetBornPoint(stageModel.GetCurrentRoundData());
        // The boss spawns at the born point for the stage model's current round and faces the
        // player's hero.
        boss.transform.position = pos;

        //朝向角色
        boss.GetActorMove().FaceToTarget(ActorManager.instance.GetUseHero());
        boss.GetActorView().AnimatorPlay(AnimStateName.Born.ToString());
        // The first 4 seconds belong to the Born animation; the 2D effect then returns its own
        // length, and 0.2 seconds are added to it.
        yield return new WaitForSeconds(4.0f);

        float delayTime = BattleView.instance.bossUI.BossEnter2DEffect(true, (boss.model as MonsterModel).monsterData.name);

        yield return new WaitForSeconds(delayTime + 0.2f);

        BattleView.instance.bossUI.BossEnter2DEffect(false);

        //換BGM
        var bossBgm = BattleModel.instance.GetBattleData().bossBGM;
        // "-1" selects the default boss track; any other value names the track to play.
        if (bossBgm == "-1")
        {
            TeldatiaModuleManager.audioMoule.PlayBGM("bgm_battle_03");
        }
        else
        {
            TeldatiaModuleManager.audioMoule.PlayBGM(bossBgm);
        }

        if (CameraEffectObj != null)
        {
            // The effect camera takes the main camera's settings but keeps its own pose, FOV and
            // mask, and its animator is switched off so the move to the main camera's position
            // over 1.5 seconds is not overridden.
            CopyCameraSettingToOtherCamera(cam.gameObject, CameraManager.instance.mainCamera);

            var anim = CameraEffectObj.transform.GetComponentInChildren<Animator>();
            anim.enabled = false;
            yield return StartCoroutine(CameraManager.instance.MoveTargetToMainCameraPos(cam.gameObject.transform, 1.5f));
            if (cutOffComponent != null)
            {
                cutOffComponent.StopCut();
                NGUITools.Destroy(cutOffComponent);
            }

            CameraManager.instance.EnableMainCamera(true);

            // DestroyImmediate removes the effect camera in this frame, right after the main
            // camera is enabled again.
            DestroyImmediate(CameraEffectObj);

            if (ShowBackground == false)
            {
                boss.gameObject.SetLayerRecursively(defaultLayer);
            }
        }


        battleView.SetClickedUIActived(true);

        //補件介面
        battleView.bossUI.ShowBossInfoBar(true, ActorManager.instance.GetBoss());

        // Not awaited; the HP bar fills while control returns to the player.
        StartCoroutine(HpBarAddFull(ActorManager.instance.GetBoss()));

        //恢復角色移動
        ShowHero(true);

        ResumeAllMonsters();

        ActorManager.instance.GetUseHero().Resume();
        Hero friend = ActorManager.instance.GetFriend();
        if (friend != null)
        {
            friend.Resume();
        }

        // 讓Boss可以真正受傷
        boss.GetModel().SetInvincible(false);

        EnableInput(true);
        yield return null;
    }

    /// <summary>
    /// 直接將main camera的設定複製到另一個 camera
    /// </summary>
    /// <param name="defaultCamera"></param>
    /// <param name="copyCamera"></param>
    void CopyCameraSettingToOtherCamera(GameObject defaultCamera, Camera copyCamera)
    {
        // Copies copyCamera's settings into defaultCamera, then restores defaultCamera's own
        // position, rotation, field of view and culling mask, so only the other settings change.
        var mp = defaultCamera.transform.position;
        var mr = defaultCamera.transform.rotation;
        var mfv = defaultCamera.GetComponent<Camera>().fieldOfView;
        var mcm = defaultCamera.GetComponent<Camera>().cullingMask;

        defaultCamera.GetComponent<Camera>().CopyFrom(copyCamera);

        //延續CopyCameraSettingToOtherCamera原本的設定
        defaultCamera.transform.position = mp;
        defaultCamera.transform.rotation = mr;
        defaultCamera.GetComponent<Camera>().fieldOfView = mfv;
        defaultCamera.GetComponent<Camera>().cullingMask = mcm;
    }

    /// <summary>
    /// Fills the boss HP bar from 0 up to the boss's current HP ratio over about 0.5 seconds. For
    /// example, at t = 0.25 and a ratio of 0.8, the bar shows 0.4. Mathf.Lerp clamps f, so the last
    /// step never passes the ratio.
    /// </summary>
    IEnumerator HpBarAddFull(Boss thisBoss)
    {
        float seconds = 0.5f; //第一段秒數
        float t = 0;
        do
        {
            t += Time.deltaTime;
            float f = t / seconds;
            float _ratio = Mathf.Lerp(0, thisBoss.model.GetPercentHP(), f);

            BattleView.instance.bossUI.UpdateBossHp(_ratio);

            yield return new WaitForSeconds(0.03f);

        } while (t <= seconds);

        yield break;
    }

    private IEnumerator EnterBossDeadState()
    {
        battleView.SetClickedUIActived(false);
        battleView.bossUI.ShowBossInfoBar(false);

        EnableInput(false);
        TeldatiaModuleManager.audioMoule.StopBGM();

        PauseAllMonsters();

        // The ult state is read once here and handed to DeadShowState to pick which camera path to
        // use.
        var isUlt = ActorManager.instance.IsUltUsing();
        yield return StartCoroutine(DeadShowState(isUlt));
    }

    private IEnumerator DeadShowState(bool isUlt)
    {
        Boss boss = ActorManager.instance.GetBoss();

        // IsUltUsing is checked again here, separately from isUlt, to decide whether the terrain
        // material is switched off.
        if (ActorManager.instance.IsUltUsing())
        {
            SceneRoot.Inst.TurnOffTerrainMat();
        }

        var assetWork = TeldatiaModuleManager.assetModule.CreateWork();
        (assetWork.list).Add("MonsterDeadCamera01");


        yield return StartCoroutine(assetWork.Wait());

        GameObject cameraEffectPrefab = (GameObject)TeldatiaModuleManager.assetModule["MonsterDeadCamera01"];

        if (cameraEffectPrefab != null)
        {
            // The death camera shares the boss's parent and local position, is registered as
            // StageManager.instance.Dead_Camera, and stays hidden until the move toward the boss
            // ends.
            Camera_Top = Instantiate(cameraEffectPrefab);
            Camera_Top.transform.parent = boss.transform.parent;
            Camera_Top.transform.localPosition = boss.transform.localPosition;
            StageManager.instance.Dead_Camera = Camera_Top;
            cameraCam = Camera_Top.GetComponentInChildren<Camera>();

            Camera_Top.SetActive(false);
        }


        // During an ult, a tween camera moves from the ult UI's temporary camera to the death
        // camera over bossTweenMoveTime; otherwise the main camera centers on the boss.
        if (isUlt)
        {
            var ultCam = BattleView.instance.ultUI.GetTempCamera();
            yield return StartCoroutine(CreatTweenCamera(ultCam, cameraCam, BattleParam.Inst.bossTweenMoveTime));
        }
        else
        {
            yield return StartCoroutine(CameraManager.instance.MoveTargetToCenter(boss.transform));
        }

        if (tweenCamera != null)
            tweenCamera.SetActive(false);

        Camera_Top.SetActive(true);
        Camera_Top.GetComponent<Animator>().Play("MonsterDead_01");
        CameraManager.instance.EnableMainCamera(false);

        if (cameraCam != null)
        {
            // Hurt text is rendered through the death camera while the cutscene plays.
            HurtTextManager.Instance.Change3DCamera(cameraCam);
            rayCutOff = cameraCam.gameObject.GetComponent<RaycastCutOff>();
            if (rayCutOff == null)
            {
                rayCutOff = cameraCam.gameObject.AddComponent<RaycastCutOff>();
            }
            rayCutOff.hitTarget = boss.gameObject;
            rayCutOff.StartCut();
        }

        TeldatiaModuleManager.audioMoule.PlaySE("se_MonsterEffect_009");

        boss.GetActorView().AnimatorPlay(AnimStateName.Dead);
        // WaitForSeconds runs on scaled time, so with a time scale of 0.5 the 1.17 second wait
        // lasts about 2.34 real seconds.
        Time.timeScale = BattleParam.Inst.bossDeadShowTimeScale;

        yield return new WaitForSeconds(1.17f);

        var monsterView = boss.GetActorView() as BossView;
        monsterView.DropLoot(boss.model as MonsterModel);

        yield return new WaitForSeconds(0.5f);

        // Normal speed returns after the loot has dropped, before the bossDropsTime wait.
        Time.timeScale = 1.0f;

        yield return new WaitForSeconds(BattleParam.Inst.bossDropsTime);

        if (rayCutOff != null)
        {
            rayCutOff.StopCut();
        }

        // The boss is hidden only after the drops wait ends.
        boss.gameObject.SetActive(false);
    }

    private IEnumerator CreatTweenCamera(Camera fromCam, Camera toCam, float moveTime)
    {
        // With no ult camera, no tween runs and tweenCamera stays unchanged.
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
        {
            _camera = tweenCamera.GetComponent<Camera>();
        }

        _camera.transform.position = fromCam.transform.position;
        _camera.transform.rotation = fromCam.transform.rotation;

        // The tween camera starts with the ult camera's settings, so the move begins from exactly
        // what was on screen.
        _camera.CopyFrom(fromCam);

        yield return StartCoroutine(CameraMoveRoutine(_camera, toCam, moveTime));
    }

    /// <summary>
    /// Moves position, rotation and FOV from current toward the target camera over the given
    /// seconds. The target values are read once at the start, so later changes to the target are
    /// not followed. Lerp clamps f above 1, so the last frame lands exactly on the target.
    /// </summary>
    IEnumerator CameraMoveRoutine(Camera current, Camera to, float seconds)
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

    /// <summary>
    /// 全滅之後的流程
    /// </summary>
    /// <returns></returns>
    public IEnumerator ReportRoutine(bool isGameOver)
    {

        // Only a call made before the end state is set goes on, so a time-up, a wipe-out or a
        // victory cannot report twice.
        if (isEndGame)
            yield break;
        else
            EndGame();

        EnableInput(false);

        if (isGameOver)
        {
            PauseAllMonsters();
            // A time-up takes priority: the explosion shows for 1 second, then the game over
            // screen shows for 1.5 seconds.
            if (TimeUp)
            {//優先判定時間到的關卡結束
                BattleView.instance.stageUI.SetActiveTimeUp(true);   //時間到爆炸
                yield return new WaitForSeconds(1.0f);   //爆炸後進入失敗畫面
                BattleView.instance.stageUI.SetActiveTimeUp(false);
                BattleView.instance.stageUI.SetActiveGameover(true);
                yield return new WaitForSeconds(1.5f);   //爆炸後進入失敗畫面
            }
            else
            {
                BattleView.instance.stageUI.SetActiveGameover(true);
                yield return new WaitForSeconds(1.5f);   //爆炸後進入失敗畫面
            }
        }
        else
        {
            yield return StartCoroutine(ShowVictoryAction());
        }

        //回傳連線 傳送給Server

        Boss boss = ActorManager.instance.GetBoss();

        // The boss's remaining HP is cast to long and sent. The callback turns input back on and
        // returns to the AngelEye view on game over, or opens the result view with the response on
        // victory.
        yield return StartCoroutine(TeldatiaModuleManager.dataModule.angelEyeService.BossBattleFinish((long)boss.model.attributes.hp.value, delegate (Packet.AngelEyeBossBattleResultPacketRes res)
        {
            EnableInput(true);

            if (isGameOver)
            {
                TeldatiaModuleManager.guiModule.ChangeViewToAngelEye();//成功OK
            }
            else
            {
                TeldatiaModuleManager.audioMoule.StopSE();
                TeldatiaModuleManager.guiModule.ChangeViewToAngelEyeBossBattleResult(res);
            }
        }
        ));
    }


    public void CheckGameOverStatus(Hero DieHero)
    {
        int allInactive = 0;

        // The count starts at index 1, so entry 0 is never checked, and null entries are skipped;
        // a single living hero among the rest is enough to stop the report.
        for (int i = 1; i < ((AngelEyeBossActorManager)ActorManager.instance).prepHeros.Length; ++i)
        {
            if (((AngelEyeBossActorManager)ActorManager.instance).prepHeros[i] != null && !((AngelEyeBossActorManager)ActorManager.instance).prepHeros[i].IsDie())
            {
                allInactive++;
            }
        }

        // So ... if all heroes die, allInactive now holds a value of 0.
        if (allInactive == 0)
        {
            StartCoroutine(ReportRoutine(true)); //接受全滅結算
        }
    }

    public void EnableInput(bool enable)
    {
        // The gesture module object, the controller's activation flag and canAutoPause always
        // change together.
        TeldatiaModuleManager.fingerGesturesModule.gameObject.SetActive(enable);

        ((AngelEyeBossBattleController)BattleController.instance).isActivation = enable;
        this.canAutoPause = enable;
    }

    private void ShowHero(bool bShow)
    {
        Hero thisHero = ActorManager.instance.GetUseHero();
        // Hides or shows the hero and, if present, the friend; BossShowState hides them and
        // BossEnterShow shows them again.
        thisHero.gameObject.SetActive(bShow);

        Hero friend = ActorManager.instance.GetFriend();
        if (friend != null)
        {
            friend.gameObject.SetActive(bShow);
        }
    }
}

/*
 * Runs a battle stage: it loads the map for the battle's first round, creates the per-battle
 * managers, spawns monster waves, and drives the victory, result and exit flows. BattleLoading
 * must run first. It builds the StageModel, swaps in the round's scene and preloads the music, and
 * only then creates the child managers that other code reaches through their static instances. The
 * object survives scene loads, and destroying it clears the singleton and removes the child
 * managers with it.
 */
using System;
using System.Collections;
using System.Linq;
using Assets.Scripts.Battle;
using Assets.Scripts.Battle.Controller;
using Assets.Scripts.Battle.Controller.ActorPackage;
using Assets.Scripts.Battle.Controller.Manager;
using Assets.Scripts.Battle.Model;
using Assets.Scripts.Battle.View;
using Assets.Scripts.Battle.View.ActorPackage;
using Assets.Scripts.Battle.View.Effect.FlyPackage;
using UnityEngine;
using Assets.Scripts.Battle.View.Gesture;
using Assets.Scripts.Battle.View.Effect;
using Packet;

public class StageManager : MonoBehaviour
{
    public static StageManager instance;

    /// <summary>
    /// Door animation state names, of the kind passed as animStateName to DoorControl.
    /// </summary>
    public static string OpenDoor = "DoorOpen";
    public static string CloseDoor = "DoorClose";
    public bool IsBossDeadShow { get; set; }

    protected DataModule dataModule;

    public bool TimeUp = false;

    public bool initializerFinish { get; protected set; }
    public bool isEndGame { get; protected set; }

    public StageModel stageModel;

    /// <summary>
    /// Elite monsters spawned by BornMonsters; GetEliteHpRate sums over this list.
    /// </summary>
    public ArrayList elites;

    public GameObject Dead_Camera
    {
        get;
        set;
    }

    public RectBornPosition[] bornPositionArray;

    public virtual void Awake()
    {
        instance = this;
        elites = new ArrayList();
        dataModule = TeldatiaModuleManager.dataModule;

        // Kept across scene loads, because ChangeScene loads a new scene while this object's
        // coroutines are still running.
        DontDestroyOnLoad(this.gameObject);
    }

    public void Destory()
    {
        DestroyImmediate(this.gameObject);
    }

    public void OnDestroy()
    {
        instance = null;
    }

    public IEnumerator ChangeScene(RoundData roundData)
    {
        // The previous map root is destroyed before the new one loads, so only one scene root
        // exists at a time.
        if (SceneRoot.Inst != null && SceneRoot.go != null)
        {
            DestroyImmediate(SceneRoot.go);
        }

        TeldatiaModuleManager.dataModule.battleService.SceneName = roundData.mapAssetId;
        yield return StartCoroutine(TeldatiaModuleManager.assetModule.LoadScene(roundData.mapAssetId));

        // Doors are taken from the freshly loaded scene root before the scene's directional light
        // child is removed.
        stageModel.initDoor(SceneRoot.go.transform);
        var gb = SceneRoot.go.transform.Find("Directional Light").gameObject;
        DestroyImmediate(gb);
    }

    public IEnumerator CreateMapRoutine(BattleData battleData)
    {
        // Only the first entry of roundGroup chooses the map. It is parsed as an integer round id
        // and matched against the round table.
        int roundId = int.Parse(battleData.roundGroup[0]);
        RoundData roundData = TeldatiaModuleManager.dataModule.LoadSourceData<RoundData>().FirstOrDefault(x => x.id == roundId);
        yield return StartCoroutine(ChangeScene(roundData));
    }

    public virtual IEnumerator BattleLoading(BattleData battleData)
    {
        stageModel = new StageModel(battleData);
        // The map must exist before AfterMapCreatedRoutine runs, because the managers it creates
        // read the scene root.
        yield return StartCoroutine(CreateMapRoutine(battleData));
        yield return StartCoroutine(AfterMapCreatedRoutine());

    }

    private IEnumerator AfterMapCreatedRoutine()
    {
        var bgm = BattleModel.instance.GetBattleData().battleBGM;
        // "-1" means the battle has no track of its own, so the scene's BGM is used, matching
        // MusicManager's lookup.
        if (bgm == "-1")
        {
            bgm = SceneRoot.Inst.sceneBGM;
        }
        var work = TeldatiaModuleManager.assetModule.CreateWork();
        work.Add(bgm);
        // The music asset is loaded before MusicManager is created, because that component's Awake
        // reads the clip synchronously from the asset module.
        yield return StartCoroutine(work.Wait());

        // LootManager needs the loaded map's scene root, and ActorManager must exist before
        // BattleInitializer uses it after this routine.
        CreateGameObject<FlyItemManager>();
        CreateGameObject<BuffManager>();
        CreateGameObject<EffectManager>();
        CreateGameObject<ActorManager>();
        CreateGameObject<LootManager>();
        CreateGameObject<MusicManager>();
    }

    public void CreateGameObject<T>() where T : BaseComponet
    {
        var gb = new GameObject(typeof(T).Name);
        var cl = gb.AddComponent<T>();
        // Parenting under this object keeps the managers alive across scene loads and destroys
        // them along with it.
        cl.transform.parent = this.transform;
    }

    public void DoorControl(int[] list, string animStateName)
    {
        stageModel.DoorControl(list, animStateName);
    }

    /// <summary>
    /// Ratio of summed current HP to summed max HP over all elites. For example, elites at 30/100
    /// and 50/100 give 80/200 = 0.4. With no elites, the float division is 0/0, which gives NaN.
    /// </summary>
    public float GetEliteHpRate()
    {
        float val = 0;
        float maxval = 0;
        foreach (Monster monster in elites)
        {
            val += monster.GetHP();
            maxval += monster.GetMaxHP();
        }

        return val / maxval;
    }

    public bool BornMonsters(RoundData roundData)
    {
        if (bornPositionArray == null)
        {
            // Born positions are looked up once and then cached.
            bornPositionArray = GetComponentsInChildren<RectBornPosition>();
        }

        var actorManager = ActorManager.instance;
        // Spawns roundData.repeat monsters. If the actor pool has no free monster, it returns
        // false at once and leaves any monsters already spawned in place.
        for (var i = 0; i < roundData.repeat; i++)
        {
            var monster = actorManager.GetCanUse(roundData);

            if (monster == null)
            {
                return false;
            }

            // Each monster is initialized, recorded if it is an elite, placed at a born point
            // taken from the scene root, and then resumed.
            monster.Initialize();

            if (monster is Elite)
            {
                elites.Add(monster);
            }

            var monsterView = monster.GetMonsterView();

            monsterView.BornMonster(monster, SceneRoot.Inst.GetBornPoint(roundData));
            monster.Resume();

        }

        return true;
    }

    public virtual void PauseAllMonsters()
    {
        // Dead enemies are skipped, so only living ones are paused.
        var enemys = ActorManager.instance.GetEnemyList(1);

        foreach (Actor actor in enemys)
        {
            if (!actor.IsDie())
            {
                actor.Pause();
            }
        }
    }

    public virtual void ResumeAllMonsters()
    {
        var enemys = ActorManager.instance.GetEnemyList(1);

        // As with pausing, only living enemies are resumed.
        foreach (Actor actor in enemys)
        {
            if (!actor.IsDie())
            {
                actor.Resume();
            }
        }
    }

    public int GetEliteCount()
    {
        var enemys = ActorManager.instance.GetEnemyList(1);
        // Counts elite-class monsters that are already dead, ignoring null entries and actors that
        // are not monsters.
        return enemys.Count(x => x != null && x is Monster && x.IsDie() && ((Monster)x).GetMonsterData().monsterClass == Constants.MonsterClass.EliteMonster);
    }

    public void GotoBattleResult(bool isGameOver)
    {
        TeldatiaModuleManager.guiModule.ChangeViewToBattleResult(isGameOver);
    }

    public virtual void SendResultPacket()
    {
        var battleService = TeldatiaModuleManager.dataModule.battleService;
        var networkModule = TeldatiaModuleManager.networkModule;

        var resultPacket = new BattleResultPacket
        {
            battleId = battleService.battleId,
            rank = battleService.mBattleRank,
            result = battleService.mBattleResultType
        };

        // The response handler is registered before sending. A result type of 1 also completes the
        // tutorial mission.
        networkModule.AddPacketHandler<BattleResultPacketRes>((resPacket) =>
        {
            battleService.mBattleResultPacketRes = resPacket;
            if (battleService.mBattleResultType == 1)
            {
                TutorialManager.OnMissionCompleted(battleService.mMissionData);
            }
        });

        networkModule.SendPacket(resultPacket, true);
    }


    public void OnLoseMessageConfirm(bool confirm)
    {
        // Either answer resets the result type to 0, sends the result, hides the battle view,
        // destroys this stage and breaks off the mission.
        if (confirm)
        {
            TeldatiaModuleManager.dataModule.battleService.mBattleResultType = 0;
            SendResultPacket();

            BattleView.instance.gameObject.SetActive(false);
            // Destroying the stage immediately runs OnDestroy, which clears the singleton and
            // removes the child managers.
            DestroyImmediate(StageManager.instance.gameObject);
            TeldatiaModuleManager.dataModule.missionService.BattleBreak();
        }
        else
        {
            TeldatiaModuleManager.dataModule.battleService.mBattleResultType = 0;
            SendResultPacket();

            BattleView.instance.gameObject.SetActive(false);
            DestroyImmediate(StageManager.instance.gameObject);
            TeldatiaModuleManager.dataModule.missionService.BattleBreak();
        }
    }

    public void SendLosePacket()
    {
        var networkModule = TeldatiaModuleManager.networkModule;
        var exitPacket = new BattleExitPacket();
        networkModule.SendPacket(exitPacket, false);
    }

    public IEnumerator ShowVictoryAction()
    {
        // The victory sequence waits until no ultimate is in use.
        while (ActorManager.instance.IsUltUsing())
        {
            yield return null;
        }

        BattleView.instance.SetClickedUIActived(false);
        BattleView.instance.bossUI.gameObject.SetActive(false);

        EffectManager.Instance.ShowMovePoint(false);

        BattleView.instance.SetSightFollowTarget(false, null);

        var thisHero = ActorManager.instance.GetUseHero();
        if (thisHero != null)
        {
            // Every prepared hero other than the one in use is hidden.
            foreach (var item in ActorManager.instance.prepHeros)
            {
                if (item != null && item != thisHero)
                {
                    item.gameObject.SetActive(false);
                }
            }

            TeldatiaModuleManager.audioMoule.PlayBGM("bgm_battle_win", true);

            var cameraAssetId = thisHero.GetModel().GetPartner().detail.cameraAssetId;

            {
                AssetWork assetWork = TeldatiaModuleManager.assetModule.CreateWork();
                // The camera asset is only loaded when one is configured.
                if (cameraAssetId != "-1")
                {
                    assetWork.list.Add(cameraAssetId);
                    yield return StartCoroutine(assetWork.Wait());
                }

                // The hero is moved to the scene's victory point and stopped before any camera is
                // attached.
                thisHero.gameObject.transform.position = SceneRoot.Inst.victoryPoint.position;
                thisHero.GetActorMove().StopMove();

                GameObject vicCamera = null;
                RaycastCutOff cutOff = null;
                // Without a configured and loaded camera asset, the main camera stays on.
                var assetCamera = cameraAssetId != "-1" ? (GameObject)(TeldatiaModuleManager.assetModule[cameraAssetId]) : null;
                if (assetCamera != null)
                {
                    // The victory camera becomes a child of the hero at zero offset, and it
                    // replaces the main camera and any death camera.
                    vicCamera = NGUITools.AddChild(thisHero.gameObject, assetCamera);
                    vicCamera.transform.localPosition = Vector3.zero;
                    vicCamera.transform.localRotation = Quaternion.identity;

                    BattleView.instance.stageUI.SetActiveVictory(false);
                    CameraManager.instance.EnableMainCamera(false);
                    if (Dead_Camera != null)
                    {
                        Dead_Camera.SetActive(false);
                        GameObject.Destroy(Dead_Camera);
                        Dead_Camera = null;
                    }

                    var cam = vicCamera.GetComponentInChildren<Camera>();

                    if (cam != null)
                    {
                        // Adds a RaycastCutOff if the camera lacks one, and aims it at the hero's
                        // parent object.
                        cutOff = cam.gameObject.GetComponent<RaycastCutOff>();
                        if (cutOff == null)
                        {
                            cutOff = cam.gameObject.AddComponent<RaycastCutOff>();
                        }
                        cutOff.hitTarget = thisHero.transform.parent.gameObject;
                        cutOff.StartCut();
                    }
                }

                var friend = ActorManager.instance.GetFriend();
                if (friend != null)
                {
                    friend.gameObject.SetActive(false);
                }

                ShowHeroWin(thisHero);
                // Waits the configured victory time, then shows the victory UI and waits for the
                // delay that call returns.
                yield return new WaitForSeconds(BattleParam.Inst.WaitVictoryTime);
                float delay = BattleView.instance.stageUI.SetActiveVictory(true);
                yield return new WaitForSeconds(delay);
            }
        }
    }

    private void ShowHeroWin(Hero hero)
    {
        // A dead hero plays no victory animation.
        if (hero.IsDie()) return;

        var chaNumber = hero.GetNameNumber();
        // The asset name comes from the hero's name number, so number 3 gives
        // CharVictoryController_3.
        var controllerName = string.Format("CharVictoryController_{0}", chaNumber);

        // The controller loads asynchronously; the Victory state plays only once it arrives.
        var coroutine = StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset<RuntimeAnimatorController>(controllerName,
            (gb) =>
            {
                hero.GetActorView().GetAnimator().runtimeAnimatorController = gb;
                hero.GetActorView().AnimatorPlay(AnimStateName.Victory);
            }));
    }

    public void EndGame()
    {
        // Marks the stage ended, stops the camera shake and removes the joystick.
        isEndGame = true;
        CameraManager.instance.StopShakingTheCamera();
        JoysticView.DestoryJoy();
    }
}

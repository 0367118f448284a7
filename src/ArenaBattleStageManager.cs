/*
 * Runs one arena battle from loading to result. BattleLoading loads the map and assets and creates
 * the manager objects, including an ArenaBattleActorManager. It then builds both teams and caches
 * the arena service, actor manager and view. ReadyRoutine, started by the view afterwards, plays
 * music, places heroes on End points, shows the VS effect and time alarm, and activates every
 * hero. It then polls each frame until one side has no living hero. Reporting waits for ultimates,
 * resets time scale, pauses heroes, clears buffs and sends the win or loss to the arena service,
 * whose callback shows the result screen.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;

using Packet;
using Assets.Scripts.Battle.Controller.ActorPackage;
using Assets.Scripts.Battle.Model;
using Assets.Scripts.Battle.Event;

public class ArenaBattleStageManager : StageManager
{
    IArenaService arenaService;
    ArenaBattleActorManager actorManager;
    ArenaBattleView arenaBattleView;
    /// <summary>
    /// Time-scale choices; BattleSpeedUp writes any given value straight into Time.timeScale.
    /// </summary>
    public float[] Speed = new float[3] { 1f, 1.5f, 2f };
    /// <summary>
    /// Set to true when Battle starts and back to false once reporting has waited out ultimates.
    /// </summary>
    public bool canAutoPause = false;

    public IEnumerator BattleLoading()
    {
        yield return StartCoroutine(CreateMapRoutine());
        yield return StartCoroutine(AfterMapCreatedRoutine());
        // CreateTeamRoutine runs on ActorManager.instance, which must be the
        // ArenaBattleActorManager created in AfterMapCreatedRoutine, or the "as" cast in
        // StageManagerBattleLoading yields null.
        yield return StartCoroutine(ActorManager.instance.CreateTeamRoutine());
        // References are cached only after the teams exist, since later steps read Attackers and
        // Defenders through actorManager.
        StageManagerBattleLoading();
        //flooreffects do the damage in loading, need to disable the fog when arena
        FloorEvent floorEvent = SceneRoot.go.GetComponentInChildren<FloorEvent>();
        UnityEngine.Object.Destroy(floorEvent);
    }

    IEnumerator CreateMapRoutine()
    {
        BattleData battleData = BattleModel.instance.GetBattleData();
        int roundId = int.Parse(battleData.roundGroup[0]);
        RoundData roundData = TeldatiaModuleManager.dataModule.LoadSourceData<RoundData>().FirstOrDefault(x => x.id == roundId);
        TeldatiaModuleManager.dataModule.battleService.SceneName = roundData.mapAssetId;
        yield return StartCoroutine(TeldatiaModuleManager.assetModule.LoadScene(roundData.mapAssetId));
    }

    IEnumerator AfterMapCreatedRoutine()
    {
        string bgm = BattleModel.instance.GetBattleData().battleBGM;
        // "-1" selects the loaded scene's own BGM.
        if (bgm == "-1") bgm = SceneRoot.Inst.sceneBGM;

        AssetWork work = TeldatiaModuleManager.assetModule.CreateWork();
        work.Add("CameraManager");
        work.Add(bgm);
        // The camera prefab must be loaded before CreateCameraRoutine reads it from this work.
        yield return StartCoroutine(work.Wait());

        CreateCameraRoutine(work);

        CreateGameObject<Assets.Scripts.Battle.View.Effect.FlyPackage.FlyItemManager>();
        CreateGameObject<BuffManager>();
        CreateGameObject<Assets.Scripts.Battle.View.Effect.EffectManager>();
        CreateGameObject<ArenaBattleActorManager>();
        CreateGameObject<LootManager>();
        CreateGameObject<Assets.Scripts.Battle.Controller.Manager.MusicManager>();
    }

    void CreateCameraRoutine(AssetWork work)
    {
        GameObject cameraParentPrefab = work.Load<GameObject>("CameraManager");
        CreateUtils.CreateByPrefab(cameraParentPrefab, SceneRoot.go.transform,
            cameraParentPrefab.transform.position, cameraParentPrefab.transform.eulerAngles, true);
        // This resets the loaded prefab, not the instance placed under the scene root.
        cameraParentPrefab.transform.position = Vector3.zero;

        //重要:身為一個useless code註解掉有崩潰的風險
        HurtTextManager.Instance.Init(CameraManager.instance.mainCamera);

        //camera start animatin
        var cameraAnimator = CameraManager.instance.GetComponent<Animator>();
        cameraAnimator.Play("Game");
    }

    public override void Awake()
    {
        base.Awake();
        // Cached here as well as in StageManagerBattleLoading.
        arenaService = dataModule.arenaService;

    }
    private void StageManagerBattleLoading()
    {
        arenaService = dataModule.arenaService;
        actorManager = ActorManager.instance as ArenaBattleActorManager;
        arenaBattleView = (ArenaBattleView)BattleView.instance;
    }

    public IEnumerator ReadyRoutine()
    {
        initializerFinish = true;

        // （播放歌曲）
        Assets.Scripts.Battle.Controller.Manager.MusicManager.instance.PlayBattleBgm();

        // Heroes are placed while still paused and hidden; activationHeros later shows and resumes
        // them.
        SetupHeroPosition();
        yield return StartCoroutine(ShowVSObject());

        // Battle is started without waiting, and it activates the heroes at once. The loop then
        // checks both sides every frame.
        StartCoroutine(Battle());
        while (!AttackersAllKilled() && !DefendersAllKilled())
        {
            yield return null;
        }

        // If both sides die in the same frame, AttackersAllKilled is true and a player loss is
        // reported.
        yield return StartCoroutine(ReportRoutine(AttackersAllKilled()));
    }

    IEnumerator ShowVSObject()
    {
        // Timing: one second before the VS effect, then 1.5 more seconds before the time alarm
        // appears and is initialised.
        yield return new WaitForSeconds(1.0f);
        if (arenaBattleView.arenaResultView.VSEffect != null)
            arenaBattleView.arenaResultView.VSEffect.SetActive(true);
        yield return new WaitForSeconds(1.5f);
        arenaBattleView.ShowTimeAlarm(true);
        arenaBattleView.arenaResultView.TimeAlarmInitAlarm();
    }

    IEnumerator Battle()
    {
        canAutoPause = true;
        CameraManager.instance.EnableMoving(actorManager.GetUseHero());
        activationHeros();
        yield break;
    }

    IEnumerator ReportRoutine(bool isPlayerLose)
    {
        // ReportRoutine can be started both by ReadyRoutine and by GameOver; an already set
        // isEndGame ends it here, before EndGame or any waiting.
        if (isEndGame) yield break;
        EndGame();

        // <等待所有 Hero 使用完大招>
        do yield return null;
        while (ActorManager.instance.IsUltUsing());

        // These steps run only after no ultimate is in use, checked once per frame.
        canAutoPause = false;
        // Time scale returns to 1 so the result screen runs at normal speed.
        BattleSpeedUp(1);
        PauseAllHeroAI();

        ((ArenaBattleActorManager)ActorManager.instance).RemoveAllHeroBuff();

        //TimeAlarm after gameover
        arenaBattleView.ShowTimeAlarm(false);
        // 1 records a player loss and 0 a win; SendResultPacket's callback reads this value.
        arenaService.mBattleResultType = isPlayerLose ? 1 : 0;
        SendResultPacket();
    }

    void SetupHeroPosition()
    {
        // Only area-1 End points are used, ordered by index. The first three go to attackers and
        // the next three to defenders.
        var allPoints = SceneRoot.go.GetComponentsInChildren<CrossAreaPoint>().Where(x => x.area == 1);
        var f_begin = allPoints.Where(x => x.type == CrossAreaPoint.Type.End).OrderBy(x => x.index).Select(x => x.transform).ToList();

        TakeOutHeros(f_begin);
    }

    /// <summary>
    /// Both loops read exactly three slots, so each team array needs at least three entries and
    /// f_begin at least six transforms.
    /// </summary>
    void TakeOutHeros(List<Transform> f_begin)
    {
        Hero[] heros = actorManager.Attackers;
        for (int i = 0; i < 3; ++i)
        {
            if (heros[i] == null) continue;
            actorManager.TakeOut(heros[i], f_begin[i], false);
        }

        heros = actorManager.Defenders;
        for (int i = 0; i < 3; ++i)
        {
            if (heros[i] == null) continue;
            actorManager.TakeOut(heros[i], f_begin[i + 3], false);
        }
    }

    /// <summary>
    /// Attackers and defenders are shown and resumed together, so neither side starts first.
    /// </summary>
    private void activationHeros()
    {
        List<Hero> heros = new List<Hero>();
        heros.AddRange(actorManager.Attackers);
        heros.AddRange(actorManager.Defenders);

        foreach (var hero in heros)
        {
            if (hero == null) continue;
            hero.gameObject.SetActive(true);
            hero.Resume();
        }
    }

    public override void SendResultPacket()
    {
        // Victory or defeat is shown only in the callback, after the arena service handles the
        // result.
        arenaService.SetupPlayerWinLose(arenaService.mBattleResultType, (_resPacket) =>
        {
            if (arenaService.mBattleResultType == 0)
            {
                arenaBattleView.ShowActiveVictory();
            }
            else
            {
                arenaBattleView.ShowActiveGameover();
            }
        });
    }

    /// <summary>
    /// Reports a player loss whatever the state of either team.
    /// </summary>
    public void GameOver()
    {
        StartCoroutine(ReportRoutine(true));
    }

    void PauseAllHeroAI()
    {
        // Dead actors are left as they are; only living ones are paused.
        foreach (var actor in actorManager.all.Values)
        {
            if (actor == null) continue;
            if (actor.IsDie()) continue;
            actor.Pause();
        }
    }

    /// <summary>
    /// Null slots count as dead, so an all-null team counts as killed. When no attacker lives,
    /// every living defender is made invincible, so the finished outcome cannot change while the
    /// report waits.
    /// </summary>
    bool AttackersAllKilled()
    {
        int count = 0;
        for (int i = 0; i < actorManager.Attackers.Length; i++)
        {
            if (actorManager.Attackers[i] != null && !actorManager.Attackers[i].IsDie())
            {
                count += 1;
            }
        }
        if (count == 0)
        {
            for (int k = 0; k < actorManager.Defenders.Length; k++)
            {
                if (actorManager.Defenders[k] != null && !actorManager.Defenders[k].IsDie())
                {
                    actorManager.Defenders[k].GetModel().SetInvincible(true);
                }
            }
        }
        return (count == 0 ? true : false);
    }

    /// <summary>
    /// Mirror of AttackersAllKilled: when no defender lives, the surviving attackers become
    /// invincible.
    /// </summary>
    bool DefendersAllKilled()
    {
        int count = 0;
        for (int i = 0; i < actorManager.Defenders.Length; i++)
        {
            if (actorManager.Defenders[i] != null && !actorManager.Defenders[i].IsDie())
            {
                count += 1;
            }
        }
        if (count == 0)
        {
            for (int k = 0; k < actorManager.Attackers.Length; k++)
            {
                if (actorManager.Attackers[k] != null && !actorManager.Attackers[k].IsDie())
                {
                    actorManager.Attackers[k].GetModel().SetInvincible(true);
                }
            }
        }
        return (count == 0 ? true : false);
    }

    /// <summary>
    /// Changes the global Time.timeScale; OnDestroy in ArenaBattleView sets it back to 1.
    /// </summary>
    public void BattleSpeedUp(float speed = 1)
    {
        Time.timeScale = speed;
    }
}

/*
 * Runs one trial-tower duel: it loads the round's map and managers, places both teams, plays a VS
 * intro, then lets only the player's chosen hero and the first living defender fight while the
 * rest leave. BattleLoading must finish before ReadyRoutine, which starts BattleStart;
 * SetupHeroPosition sets thisDefendersAI, which the intro and the loot drop read afterwards. The
 * battle can end by a side losing its heroes (CheckGameOverStatus), by QuitGame, or by the alarm
 * calling TimeUpGameOver. Each of these funnels into ReportRoutine, which records HP/SP changes
 * for both teams and sends the result to the trial service.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Battle;
using Assets.Scripts.Battle.Controller;
using Assets.Scripts.Battle.Controller.ActorPackage;
using Assets.Scripts.Battle.Controller.Manager;
using Assets.Scripts.Battle.Event;
using Assets.Scripts.Battle.Model;
using Assets.Scripts.Battle.View;
using Assets.Scripts.Battle.View.Effect;
using Assets.Scripts.Battle.View.Effect.FlyPackage;
using Packet;
using UnityEngine;

public class TrialTowerStageManager : StageManager
{
    private TrialTowerActorManager actorManager;
    private TrialTowerBattleView towerBattleView;
    /// <summary>
    /// The defender that fights the player. SetupHeroPosition sets it to the first non-null
    /// defender with HP above zero, and it stays null if there is none.
    /// </summary>
    public Hero thisDefendersAI;
    /// <summary>
    /// True from ReadyRoutine until the intro ends; while set, CheckGameOverStatus ignores deaths.
    /// </summary>
    public bool isVsShow = false;
    public bool canAutoPause = false;
    private bool isQuitGame = false;

    /// <summary>
    /// Steps run in sequence because each needs the previous one: the scene must exist before the
    /// managers, the team needs the actor manager, and the casts that cache the managers only work
    /// once the concrete tower managers exist.
    /// </summary>
    public IEnumerator BattleLoading()
    {
        yield return StartCoroutine(CreateMapRoutine());
        yield return StartCoroutine(AfterMapCreatedRoutine());
        yield return StartCoroutine(ActorManager.instance.CreateTeamRoutine());

        StageManagerBattleLoading();

        SetHeroAIAuto();
    }


    private IEnumerator CreateMapRoutine()
    {
        // Only the first roundGroup entry is used, parsed as an int id, to find the round and its
        // map asset. The service scene name is set before the load starts.
        var battleData = BattleModel.instance.GetBattleData();
        var roundId = int.Parse(battleData.roundGroup[0]);
        var roundData = TeldatiaModuleManager.dataModule.LoadSourceData<RoundData>().FirstOrDefault(x => x.id == roundId);

        TeldatiaModuleManager.dataModule.battleService.SceneName = roundData.mapAssetId;
        yield return StartCoroutine(TeldatiaModuleManager.assetModule.LoadScene(roundData.mapAssetId));
    }



    private IEnumerator AfterMapCreatedRoutine()
    {
        var bgm = BattleModel.instance.GetBattleData().battleBGM;
        // A battle BGM of "-1" means the current scene's own BGM is used instead.
        if (bgm == "-1")
        {
            bgm = SceneRoot.Inst.sceneBGM;
        }

        var work = TeldatiaModuleManager.assetModule.CreateWork();

        work.Add("CameraManager");
        work.Add(bgm);


        // Both assets must finish loading before the camera prefab can be read from the work and
        // before MusicManager is created.
        yield return StartCoroutine(work.Wait());

        CreateCameraRoutine(work);


        //創建管理者
        this.CreateGameObject<FlyItemManager>();

        this.CreateGameObject<BuffManager>(); //為了綠夏光夢覺醒技能須在Create Actor之前建立
        this.CreateGameObject<EffectManager>();

        this.CreateGameObject<TrialTowerActorManager>();
        this.CreateGameObject<LootManager>(); //為了吸收buff須在Create Actor之後建立
        this.CreateGameObject<MusicManager>();
    }

    private void CreateCameraRoutine(AssetWork work)
    {
        // The instance is spawned at the prefab's own position and rotation, and only after that
        // is the loaded prefab's position reset to zero.
        var cameraManagerPrefab = work.Load<GameObject>("CameraManager");
        CreateUtils.CreateByPrefab(cameraManagerPrefab, SceneRoot.go.transform, cameraManagerPrefab.transform.position, cameraManagerPrefab.transform.eulerAngles);
        cameraManagerPrefab.transform.position = Vector3.zero;

        // These calls depend on CameraManager.instance, so they must follow the instantiation
        // above. Gesture notifications go to the battle controller only when one exists.
        HurtTextManager.Instance.Init(CameraManager.instance.mainCamera);
        CameraManager.instance.GetComponent<Animator>().Play("Game");
        var gestureManager = CameraManager.instance.GetComponent<GestureManager>();
        if (BattleController.instance != null)
        {
            gestureManager.addNotify(BattleController.instance.OnNotification);
        }
    }

    private void StageManagerBattleLoading()
    {
        // The casts assume the tower-specific managers created in AfterMapCreatedRoutine; other
        // types would throw here.
        actorManager = ((TrialTowerActorManager)ActorManager.instance);
        towerBattleView = ((TrialTowerBattleView)BattleView.instance);
    }

    private void SetHeroAIAuto()
    {
        ActorManager.instance.SetAiType(OutSideData.ControlType);
    }

    public IEnumerator ReadyRoutine()
    {
        // Input stays off for the whole intro; BattleStart turns it back on at its end.
        initializerFinish = true;
        isVsShow = true;
        EnableInput(false);

        MusicManager.instance.PlayBattleBgm();

        foreach (var atkHero in actorManager.Attackers)
        {
            if (atkHero != null)
            {
                atkHero.Pause();
            }

            //如果將暫停放在迴圈外，會導致每個英雄在reset階段的狀態為pause，導致頭上無法出現VS動畫
        }
        foreach (var defHero in actorManager.Defenders)
        {
            if (defHero != null)
            {
                defHero.Pause();
            }

            //如果將暫停放在迴圈外，會導致每個英雄在reset階段的狀態為pause，導致頭上無法出現VS動畫
        }
        // HP/SP from the trial service is applied while every hero is paused, and a frame passes
        // before the enemy icons are built.
        SetHeroInitHpSp();
        yield return new WaitForEndOfFrame();
        actorManager.InitEnemyHeroIcon();
        towerBattleView.SetClickedUIActived(true);
        yield return StartCoroutine(BattleStart());
    }

    private IEnumerator BattleStart()
    {
        // Must run first: it places all heroes and sets thisDefendersAI, which the Remove call
        // below and the final Resume rely on.
        SetupHeroPosition();
        var runHero = new List<Hero>();
        runHero.AddRange(actorManager.Attackers);

        runHero.AddRange(actorManager.Defenders);

        // The intro crowd is every attacker and defender except the player's hero and the chosen
        // defender. Those two never run off.
        var thisHero = ActorManager.instance.GetUseHero();
        runHero.Remove(thisHero);
        runHero.Remove(thisDefendersAI);

        
        towerBattleView.trialTowerBattleViewTop.timeStatus.SetActive(true);
        yield return new WaitForSeconds(1f);
        if (towerBattleView.trialTowerBattleViewTop.vSEffect != null)
        {
            towerBattleView.trialTowerBattleViewTop.vSEffect.SetActive(true);
        }

        foreach (var hero in runHero)
        {
            if (hero == null || hero.GetHP() <= 0)
                continue;

            hero.Resume();
            // Each extra hero runs toward a point 20 units behind where it faces, so it leaves the
            // arena during the VS effect.
            var point = hero.transform.position + hero.transform.forward * -20f;

            hero.PerformTransition((int)AnimateSystem.TransitionIndex.Run, new object[]
            {
                null,
                point
            });
        }

        yield return new WaitForSeconds(.5f);
        // After half a second each extra hero stops: enemies are paused, the others are sent Idle.
        // All are then hidden and parked by TakeBack. Null slots are skipped, and dead heroes are
        // also parked here.
        foreach (var hero in runHero)
        {
            if (hero == null)
                continue;

            if (hero.group == (int)SkillConstant.SkillCamp.ENEMY)
            {
                hero.Pause();
            }
            else
            {
                hero.OnNotification(this, NormalEventArgs.GetInstance(NormalEventArgs.Action.Idle));

            }

            hero.gameObject.SetActive(false);

            TakeBack(hero);
        }

        // The timer only starts after the intro; the two fighters resume last, after input is back
        // on.
        yield return new WaitForSeconds(.67f);

        towerBattleView.trialTowerBattleViewTop.vSEffect.GetComponent<Animator>().enabled = false;
        towerBattleView.ShowTimeAlarm(true);

        StartInitAlarm();

        CameraManager.instance.EnableMoving(thisHero);

        isVsShow = false;
        EnableInput(true);
        thisDefendersAI.Resume();
        thisHero.Resume();
    }

    private IEnumerator ReportRoutine(bool isPlayerLose)
    {
        Debug.Log("ReportRoutine=>"+ isPlayerLose);
        // Only the first caller gets through. EndGame runs before any yield, so calls made later
        // in the same frame return here.
        if (isEndGame)
        {
            yield break;
        }

        EndGame();
        
        var isLose = isPlayerLose;

        // Heroes are made invincible, then the routine waits frame by frame until no ultimate is
        // in use, so the result is not taken mid-skill.
        actorManager.SetAllHeroInvincible();
        do
        {
            yield return null;
        }
        while (ActorManager.instance.IsUltUsing());
        
        yield return StartCoroutine(TrialTowerDropLoot(isLose));

        towerBattleView.SetClickedUIActived(false);
        ((TrialTowerActorManager) ActorManager.instance).RemoveAllHeroBuff();
        // Quitting records code 3 and shows no win or lose panel. A time-up has isLose false here,
        // so it shows the victory panel and records code 2; any other end records code 1.
        if (isQuitGame)
        {
            RecordBothHpSp(3);
        }
        else
        {
            if (isLose)
            {
                towerBattleView.ShowActiveLose();
            }
            else
            {
                towerBattleView.ShowActiveVictory();
            }


            if (TimeUp)
            {
                RecordBothHpSp(2);
            }
            else
            {
                RecordBothHpSp(1);
            }
        }
        yield return new WaitForSeconds(1f);

        // The packet flag is the inverse of isLose, so a time-up is sent as true.
        TeldatiaModuleManager.dataModule.trialService.SendBattleEndPacket(!isLose);
    }

    public void SetupHeroPosition()
    {
        // Spawn points are the End-type CrossAreaPoints in area 1, in index order. Attackers take
        // points 0 upward and defenders take points 3 upward.
        var beginLoc =
            SceneRoot.go.GetComponentsInChildren<CrossAreaPoint>().Where(x => x.area == 1);
        var begins = beginLoc.Where(x=>x.type == CrossAreaPoint.Type.End).OrderBy(x=>x.index).
            Select(x => x.transform).ToList();

        TakeOutHeros(begins);
    }

    protected void TakeOutHeros(List<Transform> f_begin)
    {
        var actors = actorManager.Attackers;
        for (int i = 0; i < actors.Length; i++)
        {
            if (actors[i] == null)
                continue;
            // Only attacker slot 0 calls TakeOut without the false argument; every other attacker
            // and defender passes false.
            if (i == 0)
            {
                actorManager.TakeOut(actors[i], f_begin[i]);
            }
            else
                actorManager.TakeOut(actors[i], f_begin[i], false);
        }
        actors = actorManager.Defenders;
        for (int i = 0; i < actors.Length; i++)
        {
            if (actors[i] == null)
                continue;

            // Defender i uses point i+3, so there must be at least three more points than defender
            // slots.
            actorManager.TakeOut(actors[i], f_begin[i+3], false);
        }
        thisDefendersAI = actors.FirstOrDefault(x => x != null && x.GetHP() > 0);
    }

    protected void TakeBack(Hero hero)
    {
        var takeParent = ActorManager.instance.selfRoot.transform;

        // A parked hero is spread 50 units per index along local z, with rotation reset.
        hero.transform.localPosition = new Vector3(0, 0, hero.index * 50);
        hero.transform.eulerAngles = Vector3.zero;
        hero.gameObject.SetActive(false);
    }

    protected void StartInitAlarm()
    {
        var atackerList = actorManager.Attackers.ToList();
        atackerList.RemoveAll(x => x == null);
        // The time limit depends on how many attacker slots are filled: one gets 600, two get 300,
        // three get 180. Any other count starts no alarm, so TimeUpGameOver can't fire.
        switch (atackerList.Count)
        {
            case 1:
                towerBattleView.InitAlarm(600, TimeUpGameOver);
                break;
            case 2:
                towerBattleView.InitAlarm(300, TimeUpGameOver);
                break;
            case 3:
                towerBattleView.InitAlarm(180, TimeUpGameOver);
                break;
        }
    }

    private void SetHeroInitHpSp()
    {
        var heroes = actorManager.Attackers;
        // Each hero is matched to its stored entry by partner id. A hero with no entry is logged
        // and keeps its created HP/SP.
        var hpSx = dataModule.trialService.AttackTeamHpList;

        for (int i = 0; i < heroes.Length; i++)
        {
            if (heroes[i] == null)
                continue;
            var hero = heroes[i];
            var hpData = hpSx.FirstOrDefault(x => x.partnerId == hero.GetPartner().id);

            if (hpData == null)
            {
                TeldatiaDebug.LogError(string.Format("角色沒血量資訊:" + hero.GetPartner().id));
                continue;
            }
            // Attackers go through SetHp/SetSp, while defenders below have their attribute values
            // written directly.
            hero.model.SetHp(hpData.HP, true);
            hero.model.SetSp(hpData.SP);
        }

        var defHeroes = actorManager.Defenders;
        var defHpList = dataModule.trialService.DefendTeamHpList;
        for (int i = 0; i < defHeroes.Length; i++)
        {
            if (defHeroes[i] == null)
                continue;

            var hero = defHeroes[i];
            var hpData = defHpList.FirstOrDefault(x => x.partnerId == hero.GetPartner().id);

            if (hpData == null)
            {
                TeldatiaDebug.LogError(string.Format("角色沒血量資訊:" + hero.GetPartner().id));
                continue;
            }
            hero.model.attributes.hp.value = hpData.HP;
            hero.model.attributes.sp.value = hpData.SP;
        }
    }
    /// <summary>
    /// Builds one entry per slot as a change relative to the stored start values. Example: start HP
    /// 1000 and current HP 640 give HP -360 under code 1; under code 2 the same hero gives -1000,
    /// its full stored value; code 3 gives zero. Empty slots add a default PartnerHP so the array
    /// keeps the slot order. Values are cast to int, which drops fractions.
    /// </summary>
    private void RecordBothHpSp(int index)
    {
        var atk = new List<PartnerHP>();
        //紀錄戰鬥完的血量
        var hpSx = dataModule.trialService.AttackTeamHpList;
        var heroes = actorManager.Attackers;
        
        for (int i = 0; i < heroes.Length; i++)
        {
            if (heroes[i] == null)
            {
                atk.Add(new PartnerHP());
                continue;
            }
            var id = heroes[i].GetPartner().id;
            var hpData = hpSx.FirstOrDefault(x => x.partnerId == id);

            float hp = 0, sp = 0;
            switch (index)
            {
                //1是正常結束，2是時間到，3是放棄
                case 1:
                    hp = heroes[i].model.attributes.hp.value - hpData.HP;
                    sp = heroes[i].model.attributes.sp.value - hpData.SP;
                    break;
                case 2:
                    hp = 0 - hpData.HP;
                    sp = 0 - hpData.SP;
                    break;
                case 3:
                    hp = 0;
                    sp = 0;
                    break;
            }
            
            atk.Add(new PartnerHP()
            {
                partnerId = id,
                HP = (int)hp,
                SP = (int)sp
            });
        }
        dataModule.trialService.SetupBattleEndAttackHp(atk.ToArray());

        var def = new List<PartnerHP>();
        var defSx = dataModule.trialService.DefendTeamHpList;
        var defHeroes = actorManager.Defenders;

        for (int i = 0; i < defHeroes.Length; i++)
        {
            if (defHeroes[i] == null)
            {
                def.Add(new PartnerHP());
                continue;
            }
            var id = defHeroes[i].GetPartner().id;
            var defData = defSx.FirstOrDefault(x => x.partnerId == id);

            float hp = 0, sp = 0;
            switch (index)
            {
                //1是正常結束，2是時間到，3是放棄
                case 1:
                    hp = defHeroes[i].model.attributes.hp.value - defData.HP;
                    sp = defHeroes[i].model.attributes.sp.value - defData.SP;
                    break;
                case 2:
                    hp = 0 - defData.HP;
                    sp = 0 - defData.SP;
                    break;
                case 3:
                    hp = 0;
                    sp = 0;
                    break;
            }
            def.Add(new PartnerHP()
            {
                partnerId = id,
                HP = (int)hp,
                SP = (int)sp
            });
        }
        dataModule.trialService.SetupBattleEndDefendHp(def.ToArray());
    }

    public void QuitGame()
    {
        if (isEndGame)
        {
            return;
        }
        // Quitting is reported as a player loss. The flag also skips the loot drop and makes
        // ReportRoutine record zero changes.
        isQuitGame = true;
        StartCoroutine(ReportRoutine(true));
    }

    public void TimeUpGameOver()
    {
        if (isEndGame)
        {
            return;
        }
        // TimeUp makes ReportRoutine skip loot and record code 2.
        TimeUp = true;
        StartCoroutine(ReportRoutine(false));
    }

    private IEnumerator TrialTowerDropLoot(bool isPlayerLose)
    {
        // Loot only drops on a normal win, at the chosen defender's position, and the report waits
        // 2.5 seconds for it.
        if (isQuitGame || TimeUp || isPlayerLose)
        {
            yield break;
        }

        LootManager.instance.TrialTowerAdd(thisDefendersAI.transform.position);

        yield return new WaitForSeconds(2.5f);
    }

    private void EnableInput(bool enable)
    {
        // One switch drives three things: the gesture module object, the controller's activation
        // flag, and canAutoPause.
        TeldatiaModuleManager.fingerGesturesModule.gameObject.SetActive(enable);

        ((TrialTowerController)BattleController.instance).isActivation = enable;

        canAutoPause = enable;
    }

    /// <summary>
    /// After a hero dies, living heroes are counted on its side in slots from index 1 upward,
    /// skipping null slots. If the count is zero, that side loses: a player death reports a loss
    /// and an enemy death reports a win. Example: player slots [A, B, null] with B dead give a
    /// count of 0, so a loss is reported.
    /// </summary>
    public void CheckGameOverStatus(Hero DieHero)
    {
        if (isVsShow)
            return;

        int l_Score = 0;

        if (DieHero.group == (int) SkillConstant.SkillCamp.PLAYER)
        {

            for (int i = 1; i < actorManager.Attackers.Length; i++)
            {
                if (actorManager.Attackers[i] == null)
                    continue;
                if (!actorManager.Attackers[i].IsDie())
                    l_Score++;
            }

            if (l_Score == 0)
            {
                StartCoroutine(ReportRoutine(true));
            }
        }
        else if (DieHero.group == (int) SkillConstant.SkillCamp.ENEMY)
        {
            for (int i = 1; i < actorManager.Defenders.Length; i++)
            {
                if (actorManager.Defenders[i] == null)
                    continue;
                if (!actorManager.Defenders[i].IsDie())
                    l_Score++;
            }

            if (l_Score == 0)
            {
                StartCoroutine(ReportRoutine(false));
            }
        }
    }
}

/*
 * Creates and tracks every battle actor (player heroes and monsters) in one dictionary keyed by
 * ids from a counter that starts at 10000. Heroes are built one at a time by CreateTeamRoutine
 * through CreateHeroRoutine, kept hidden in the four-slot prepHeros array, and the first becomes
 * the active hero. TakeOut later moves a hero into the scene and shows it. Monsters are built per
 * round through CreateMonsters, GetRoundMonster and LoadMonster, also hidden, and MonsterItem then
 * spreads item ids over them. Awake must run before any creation because it sets the singleton and
 * the two parent roots, and once KillAllMonsterForEnd runs, GetCanUse returns null from then on.
 */
using Assets.Scripts.Battle;
using Assets.Scripts.Battle.Controller.ActorPackage;
using Assets.Scripts.Battle.Event;
using Assets.Scripts.Battle.Model;
using Assets.Scripts.Battle.View;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using UnityEngine;

public class ActorManager : BaseComponet {
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null before this component wakes and after
    /// it is destroyed.
    /// </summary>
    public static ActorManager instance;

    public const int ACTOR_ID = 10000;
    /// <summary>
    /// Heroes and monsters draw from this one counter, so ids never collide as long as every key in
    /// all comes from NextID.
    /// </summary>
    protected int nextID = ACTOR_ID;
    /// <summary>
    /// Post-increment returns the current value first: the first call gives 10000, the second
    /// 10001.
    /// </summary>
    public int NextID() {
        return nextID++;
    }

    /// <summary>
    /// The hero the player controls; written by SetUseHero and TakeOut, read by GetUseHero.
    /// </summary>
    Hero useHero;

    /// <summary>
    /// Holds every created actor by id. Nothing in this class removes entries, so dead and hidden
    /// actors stay, and the queries below filter by IsDie or activeSelf where that matters.
    /// </summary>
    public Dictionary<int, Actor> all = new Dictionary<int, Actor>();


    public Transform enemyRoot;
    public Transform selfRoot;

    /// <summary>
    /// Slots 0 to 2 are the player's own heroes and slot 3 is the helper (friend) hero, as
    /// CreateTeamRoutine fills them; SetAiType and GetNextCanHero look only at the first three.
    /// </summary>
    public Hero[] prepHeros;
    
    void Awake() {
        instance = this;
        prepHeros = new Hero[4];
        all = new Dictionary<int, Actor>();
        // Reuses existing child roots found by name, and creates a missing one parented here with
        // unit scale.
        enemyRoot = transform.Find("EnemyRoot");
        selfRoot = transform.Find("SelfRoot");
        if (enemyRoot == null) {
            GameObject go = new GameObject("EnemyRoot");
            enemyRoot = go.transform;
            enemyRoot.transform.parent = transform;
            enemyRoot.transform.localScale = Vector3.one;
        }
        if (selfRoot == null) {
            GameObject go = new GameObject("SelfRoot");
            selfRoot = go.transform;
            selfRoot.transform.parent = transform;
            selfRoot.transform.localScale = Vector3.one;
        }
    }
    
    void Update() {
        // Change cooldowns tick every frame for every filled slot, including heroes that are still
        // hidden.
        foreach (var hero in prepHeros) {
            if (hero != null)
                hero.GetModel().UpdateChangeCD();
        }
    }
    public void OnDestroy() {
        instance = null;
    }

    public IEnumerable<Hero> GetSelfTeam() {
        return all.Values.Where(x => (x is Hero) && x.group == 1).Cast<Hero>();
    }

    /// <summary>
    /// 取得隊友
    /// </summary>
    /// <param name="group"></param>
    /// <returns></returns>
    public IEnumerable<Actor> GetSelfList(int group) {
        return all.Values.Where(x => x.group == group);
    }

    /// <summary>
    /// 取得敵人
    /// </summary>
    /// <param name="group"></param>
    /// <returns></returns>
    public IEnumerable<Actor> GetEnemyList(int group = 1) {
        // Includes dead and hidden actors; use GetInStageEnemyList for the ones currently shown.
        return all.Values.Where(x => x.group != group);
    }

    public IEnumerable<Actor> GetInStageEnemyList(int group = 1) {
        // Only actors whose GameObject is active count as in the stage; TakeOut and monster
        // spawning make them active.
        return all.Values.Where(x => x.gameObject.activeSelf && x.group != group);
    }

    public IEnumerable<Actor> GetInStageSelfList(int group) {
        return all.Values.Where(x => x.gameObject.activeSelf && x.group == group);
    }

    /// <summary>
    /// Creates the team in order, waiting for each hero before the next. A null entry leaves its
    /// slot empty, but slot 0 must be filled because SetUseHero reads the hero's model.
    /// </summary>
    public virtual IEnumerator CreateTeamRoutine(Packet.Partner[] team = null) {
        var dataModule = TeldatiaModuleManager.dataModule;
        var sw = new Stopwatch();
        for (int i = 0; i < team.Length; i++) {
            if (team[i] == null)
                continue;
            var id = NextID();
            // Slot 3 is the helper hero: it gets the helper's equipment, treasures, star sum and
            // research from battleService and is created with isFriend true.
            if (i == 3) {
                Packet.Partner[] friendH = { team[3] };
                yield return StartCoroutine(CreateHeroRoutine(true, team[i], id, dataModule.battleService.BattleHelperEquipments, dataModule.battleService.BattleHelperTreasures, dataModule.battleService.BattleHelperHolyTreasures, dataModule.battleService.BattleHelperStarSum, dataModule.battleService.BattleHelperLeagueResearchList, true, _x => {
                    // The callback runs at the end of CreateHeroRoutine, before this loop resumes,
                    // so i still names the current slot.
                    prepHeros[i] = _x;
                }));
            }
            else {
                yield return StartCoroutine(CreateHeroRoutine(true, team[i], id, null, null,null, 0, null, false, _x => {
                    prepHeros[i] = _x;
                }));
            }
            // Heroes start hidden and are shown only when TakeOut places them.
            prepHeros[i].gameObject.SetActive(false);
            prepHeros[i].group = GroupType.Player;
        }
        SetUseHero(prepHeros[0]);
        // Sent once, after every hero exists and the active hero is set.
        notify(MvEventArgs.GetInstance(new object[] { MvEventArgs.Action.InitTeam }));
    }

    public bool IsUltUsing() {
        var hero = GetUseHero();
        // The active hero must be set.
        return hero.fsm.currentState.stateID == (int)Assets.Scripts.Battle.Controller.ActorPackage.FSM.StateID.UltState;
    }
		
    /// <summary>
    /// 設定夥伴智能等級
    /// </summary>
    /// <param name="type"></param>
    public void SetAiType(int type) {
        // Skips slot 3, so the helper hero keeps its own AI mode.
        for (int i = 0; i < 3; i++) { //拿前三名
            if (prepHeros[i] == null)
                continue;

            prepHeros[i].SetAiMode(type);
        }
    }

    /// <summary>
    /// 取得下一個可用角色
    /// </summary>
    /// <returns></returns>
    public virtual Hero GetNextCanHero(Hero DieHero) {
        // Checks only slots 1 and 2 and returns the first one that is not dead, or null. Slot 0
        // and the helper in slot 3 are never returned.
        for (int i = 1; i < 3; i++) { //從第二個角色開始
            if (prepHeros[i] != null)
                if (!prepHeros[i].IsDie())
                    return prepHeros[i];
        }
        return null;
    }

    /// <summary>
    /// Both heroes must be in prepHeros. For example, with [A,B,C,F], ChangeHero(A,C) gives
    /// [C,B,A,F] and then refreshes the icons.
    /// </summary>
    public virtual void ChangeHero(Hero hero1, Hero hero2) {
        //找到hero在變陣前是第幾個
        int index1 = Array.FindIndex(prepHeros, x => x == hero1);
        int index2 = Array.FindIndex(prepHeros, x => x == hero2);
        //更改排序
        prepHeros[index1] = hero2;
        prepHeros[index2] = hero1;
        //通知畫面改變
        UpdateHeroIcon();
    }

    public void UpdateHeroIcon() {
        BattleView.instance.actorUI.UpdateHeroIcon(prepHeros);
    }

    /// <summary>
    /// Loads the lock effect once and places a clone under each non-null hero's effect root,
    /// copying the prefab's local position, rotation and scale.
    /// </summary>
    protected IEnumerator CreatOurHeroLock(Hero[] heros) {
        var assetWork = TeldatiaModuleManager.assetModule.CreateWork();
		assetWork.Add("Effect_Lock_001");
		yield return StartCoroutine(assetWork.Wait());
        var lockObj = assetWork.Load<GameObject>("Effect_Lock_001");
		foreach (var hero in heros) {
			if (hero == null) continue;
            var lockEffect = Instantiate(lockObj);
			lockEffect.transform.parent = hero.GetActorView().GetEffectRoot().transform;
			lockEffect.transform.localPosition = lockObj.transform.localPosition;
			lockEffect.transform.localRotation = lockObj.transform.localRotation;
			lockEffect.transform.localScale = lockObj.transform.localScale;
		}
	}

    /// <summary>
    /// The hero must not be null; the skill buttons are rebuilt from its skill data.
    /// </summary>
    public void SetUseHero(Hero hero) {
        useHero = hero;
        BattleView.instance.skillUI.UpdateSkillButton(hero, hero.model.skillDatas);
    }

    public virtual Hero GetUseHero() {
        return useHero;
    }

    /// <summary>
    /// Returns the first filled slot whose hero reports IsFriend, or null.
    /// </summary>
    public Hero GetFriend() {
        foreach (var hero in prepHeros) {
            if (hero == null) continue;
            if (hero.IsFriend()) {
                return hero;
            }
        }
        return null;
    }

    /// <summary>
    /// Resolves treasure and wing assets, loads them with the body model in one batch, then builds
    /// the hero, computes its stats, attaches the treasure and wings, and registers it in all under
    /// id before calling back.
    /// </summary>
    public virtual IEnumerator CreateHeroRoutine(bool our, Packet.Partner partner, int id, List<Packet.Equipment> equipments, List<Packet.Treasure> treasures, List<Packet.HolyTreasure> holyTreasures, int _starSum, List<Packet.LeagueResearch> leagueResearchList, bool isFriend, Action<Hero> callback) {
        var assetWork = TeldatiaModuleManager.assetModule.CreateWork();

		var partnerData = partner.detail;
		var paracleteData = partner.detail.paraclete;
        string treasureAsset;
        string holyTreasureAsset;
        if (isFriend) {
            // A friend is looked up with our set to false, so its treasures come from the passed
            // lists and not from the local player's inventory.
            treasureAsset = GetHeroTreasureAsset(false, partner, treasures);
            holyTreasureAsset = GetHeroHolyTreasureAsset(false, partner, holyTreasures);
        }
        else {
            treasureAsset = GetHeroTreasureAsset(our, partner, treasures);
            holyTreasureAsset = GetHeroHolyTreasureAsset(our, partner, holyTreasures);
        }

		// A job and paraclete mismatch is only logged; creation goes on with the data as given.
		if (partnerData.jobType.id != paracleteData.paracleteType) {
			UnityEngine.Debug.LogError(string.Format("角色比對資料錯誤:角色({0},{1}),職業({2},{3}),聖靈體系別({4},{5})"
                                                     , partnerData.id, partnerData.name, partnerData.jobType.id, partnerData.jobType.name, paracleteData.paracleteType, paracleteData.name));
		}

		var sw = new Stopwatch();
		sw.Start();

        //角色模型
        assetWork.list.Add(partnerData.battleModel);
		//寶物
		assetWork.list.Add(treasureAsset);
        // An empty string means the hero has no holy treasure, so nothing extra is loaded for it.
        if (holyTreasureAsset != string.Empty)
            assetWork.list.Add(holyTreasureAsset);
        
        yield return StartCoroutine(assetWork.Wait());
        GameObject heroGameObject = CreateActor3DModel(assetWork, partnerData.battleModel);
        var hero = heroGameObject.GetComponent<Hero>();
        hero.GetModel().SetPartner(partner);

        //拿到生成好的屬性
        PartnerTotalAbility ability = new PartnerTotalAbility();
        PartnerTotalSkillAndBuff skillAndBuff = new PartnerTotalSkillAndBuff();
        PartnerTotalBonusValue bonusValue = new PartnerTotalBonusValue();

		if (our)
			heroGameObject.transform.parent = selfRoot.transform;
		else {
			heroGameObject.transform.parent = enemyRoot.transform;
		}

        // Passing any of these lists selects the rival calculation (used for the helper slot);
        // with none, the local player's own partner data is used.
        if (equipments != null || treasures != null || holyTreasures != null) {
            ability = TeldatiaModuleManager.dataModule.partnerService.GetRivalPartnerTotalAbility(partner, equipments, treasures, holyTreasures, _starSum, leagueResearchList);
            skillAndBuff = TeldatiaModuleManager.dataModule.partnerService.GetRivalPartnerTotalSkillAndBuff(partner, equipments, treasures, holyTreasures);
            bonusValue = TeldatiaModuleManager.dataModule.partnerService.GetRivalPartnerTotalBonusValue(partner, leagueResearchList);
		}
        else {
            ability = TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerTotalAbility(partner);
            skillAndBuff = TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerTotalSkillAndBuff(partner);
            bonusValue = TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerTotalBonusValue(partner);
        }


        hero.GetModel().InitProperties(ability, skillAndBuff, bonusValue, isFriend);

		CreateTreasure(assetWork, treasureAsset, heroGameObject);
        CreateHolyTreasure(assetWork, holyTreasureAsset, heroGameObject);

        hero.model.SetID(id);
        hero.Initialize();

        // Dictionary.Add throws if the id is already present.
        all.Add(id, hero);


        if (callback != null) callback(hero);
	}

    /// <summary>
    /// Resets local position and rotation and copies the prefab's scale; callers set the parent
    /// afterwards.
    /// </summary>
    public GameObject CreateActor3DModel(AssetWork assetWork, string model) {
        var go = assetWork.Load<GameObject>(model);
        var heroGameObject = UnityEngine.Object.Instantiate(go);
        heroGameObject.transform.localPosition = Vector3.zero;
        heroGameObject.transform.localEulerAngles = Vector3.zero;
        heroGameObject.transform.localScale = go.transform.localScale;
        return heroGameObject;
    }

    /// <summary>
    /// The hero model must contain a TreasureRoot component. A treasure asset is always attached,
    /// since GetHeroTreasureAsset falls back to the base treasure.
    /// </summary>
    public void CreateTreasure(AssetWork assetWork, string treasureAsset, GameObject heroGameObject) {
        var go = assetWork.Load<GameObject>(treasureAsset);
        var root = heroGameObject.GetComponentInChildren<TreasureRoot>().transform;
        CreateUtils.CreateByPrefab(go, root, true);
    }

    /// <summary>
    /// Wings go under a child named WingRoot; a model without one only logs and gets no wings.
    /// </summary>
    public void CreateHolyTreasure(AssetWork assetWork, string holyTreasureAsset, GameObject heroGameObject) {
        if (holyTreasureAsset != string.Empty) {
            var go = assetWork.Load<GameObject>(holyTreasureAsset);
            var root = heroGameObject.FindInChildrenTrue("WingRoot");
            if (root == null) {
                TeldatiaDebug.Log("角色:" + heroGameObject.name + ",沒有WingRoot");
            }
            else
                CreateUtils.CreateByPrefab(go, root.transform, true);
        }
    }

    public void KillAllMonsterForFinished() {
        // Kills every active actor outside group 1, whatever group the active hero has.
        foreach (var enemy in GetEnemyList(1)) {
            if (enemy.gameObject.activeSelf)
                enemy.Kill();
        }
    }

    /// <summary>
    /// Once set, this flag is never cleared in this class, so monster spawning through GetCanUse
    /// stops for good.
    /// </summary>
    bool isover = false;
    public void KillAllMonsterForEnd() {
        // Enemies here are relative to the active hero's group and must be active in the stage.
        foreach (var enemy in GetInStageEnemyList(GetUseHero().group)) {
            enemy.Kill();
        }
        isover = true;
    }
    public Monster GetCanUse(RoundData roundData) {
        if (isover)
            return null;

        // Picks the first hidden, not-dead monster whose data id matches any group in this round;
        // this is the next monster ready to be shown.
        return this.all.Values.FirstOrDefault(x => (!x.gameObject.activeSelf && x is Monster && !((Monster)x).IsDie() && roundData.monsterGroup.Any(r => r.monster.id == ((Monster)x).GetModel().monsterData.id))) as Monster;
    }

    public List<MonsterGroupData> GetRoundMonster(RoundData roundData) {
        var monsterList = new List<MonsterGroupData>();
        // Walks the round chain through next. Each round adds repeat random picks from its groups:
        // with repeat 2 and 3 groups, then a next round with repeat 1, three entries are returned.
        while (roundData != null) {
            for (int i = 0; i < roundData.repeat; i++) {
                var groups = roundData.monsterGroup;
                // The integer Random.Range excludes its upper bound, so the index stays between 0
                // and Length minus 1.
                var mgd = groups[UnityEngine.Random.Range(0, groups.Length)];
                monsterList.Add(mgd);
            }
            roundData = roundData.next;
        }
        return monsterList;
    }

    //回傳該怪物的數量
    public int GetMonsterCount(long monsterId) {
        // Counts every monster with this data id, including dead and hidden ones.
        return all.Values.Count(x => x is Monster && ((Monster)x).GetModel().monsterData.id == monsterId);
    }

    public IEnumerator NewCreateMonster(List<Assets.Scripts.Battle.Model.RoundMonsterData> roundMonsters) {
        foreach (var roundMonster in roundMonsters) {
            // Runs each round monster's creation in turn, under enemyRoot.
            yield return StartCoroutine(roundMonster.CreateMonster(this, enemyRoot.transform));
        }
    }

    public IEnumerator CreateMonsters(RoundData[] rounds, long[] itemIdList) {
        RoundData roundData = null;
        for (int i = 0; i < rounds.Length; i++) {
            roundData = rounds[i];
            var monsterList = GetRoundMonster(roundData);
            foreach (var monsterGroup in monsterList) {
                // Each round's whole next chain is expanded, and each monster loads before the
                // next one starts.
                yield return StartCoroutine(LoadMonster(monsterGroup.monster, enemyRoot.transform, monsterGroup.lootAmount));
            }
        }
        // Items are handed out only after every monster exists.
        MonsterItem(itemIdList);
    }
    
    public IEnumerator LoadMonster(MonsterData monsterData, Transform parent, int lootMaxAmount) {
        // Once the model loads, the clone gets a new id, is initialized, hidden, and added to all.
        yield return StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset(monsterData.battleModel, x => {
            var monsterClone = CreateUtils.CreateByPrefab(x, parent, false);
            monsterClone.transform.localPosition = Vector3.zero;

            var monster = monsterClone.GetComponent<Monster>();
            monster.GetModel().InitProperties(NextID(), monsterData, monster, lootMaxAmount, -1);
            monster.Initialize();
            monsterClone.SetActive(false);
            all.Add(monster.model.id, monster);
        }));
    }

    public Boss GetBoss() {
        // The dictionary has no set order, so with more than one boss any of them may be returned.
        return all.Values.FirstOrDefault(x => x is Boss) as Boss;
    }
    public bool IsBossInRound(RoundData roundData) {
        var boss = GetBoss();
        if (boss != null) {
            foreach (var monsterGroup in roundData.monsterGroup) {
                if (monsterGroup.monster.id == boss.GetMonsterData().id) return true;
            }
        }
        return false;
    }

    public IEnumerable<Actor> GetEliteList() {
        return all.Values.Where(x => x.gameObject.activeSelf && x is Elite);
    }

    void MonsterItem(long[] itemIdList) {
        //會掉物品的都要找出來
        var itemList = this.all.Values.Where(x => x is Monster).ToList();

        foreach (var item in itemIdList) {
            if (item == Constants.ItemId.NULLITEM) continue;

            //會掉落物品的，活著的怪物
            Monster[] monsters = itemList.Where(x => ((MonsterModel)x.model).lootsMaxAmount > ((MonsterModel)x.model).loots.Count)
                .Select(y => (Monster)y).ToArray();
            // When no monster has room, the loop ends and the remaining items are dropped. For
            // example, two monsters with a max of 1 each and three items: two are placed and the
            // third finds no monster.
            if (monsters.Length == 0) break;

            int id = UnityEngine.Random.Range(0, monsters.Length);
            ((MonsterModel)monsters[id].model).loots.Add(item);

        }
    }

    /// <summary>
    /// Starts from the paraclete's base treasure. Our heroes look up the equipped treasure in the
    /// local inventory, and others look in the passed list.
    /// </summary>
    public string GetHeroTreasureAsset(bool our, Packet.Partner partner, List<Packet.Treasure> enemyTreasures) {

        var partnerData = partner.detail;
        var paracleteData = partnerData.paraclete;

        //寶物
        string treasureAsset = paracleteData.baseTreasure;

        TreasureData treasureData = null;
        if (our) {


            var myTreasure = TeldatiaModuleManager.dataModule.treasureService.GetMyTreasure(partner.treasureSid);
            if (myTreasure != null) {
                treasureData = TeldatiaModuleManager.dataModule.treasureService.GetTreasureData(myTreasure.treasureId);
            }
        }
        else if (enemyTreasures != null && enemyTreasures.Count() > 0) {
            var myTreasure = enemyTreasures.FirstOrDefault(x => x.id == partner.treasureSid);
            if (myTreasure != null) {
                treasureData = TeldatiaModuleManager.dataModule.treasureService.GetTreasureData(myTreasure.treasureId);
            }
        }
        //要角色id=寶物專屬id 寶物才有用
        if (treasureData != null && partnerData.id == treasureData.exclusivePartner.id) {
            treasureAsset = treasureData.assetId;
        }

        return treasureAsset;
    }
    //翅膀
    public string GetHeroHolyTreasureAsset(bool our, Packet.Partner partner, List<Packet.HolyTreasure> enemyHolyTreasure) {
        //翅膀
        string holyTreasureAsset = string.Empty;
        // Unlike treasures, there is no base fallback or exclusivity check: an empty string comes
        // back when no holy treasure is found.
        HallowsData theholyTreasureData = null;
        if (our) {
            var myTreasure = TeldatiaModuleManager.dataModule.holyTreasureService.GetMyHolyTreasureByID(partner.holyTreasureSid);
            if (myTreasure != null) {
                theholyTreasureData = TeldatiaModuleManager.dataModule.holyTreasureService.GetHolyTreasureData(myTreasure.holyTreasureId);
            }
        }
        else if (enemyHolyTreasure != null && enemyHolyTreasure.Count() > 0) {
            var myTreasure = enemyHolyTreasure.FirstOrDefault(x => x.id == partner.holyTreasureSid);
            if (myTreasure != null) {
                theholyTreasureData = TeldatiaModuleManager.dataModule.holyTreasureService.GetHolyTreasureData(myTreasure.holyTreasureId);
            }
        }
        if (theholyTreasureData != null) {
            holyTreasureAsset = theholyTreasureData.assetId;
        }

        return holyTreasureAsset;
    }

    /// <summary>
    /// The transform parameter hides the component's own transform: the hero takes its world
    /// position and rotation and is reparented under SceneRoot. With isThisHero true, this also
    /// does what SetUseHero does.
    /// </summary>
    public void TakeOut(Hero hero, Transform transform, bool isThisHero = true) {
        if (isThisHero) {
            useHero = hero;
            BattleView.instance.skillUI.UpdateSkillButton(hero, hero.model.skillDatas);
        }

        hero.transform.parent = SceneRoot.go.transform;
        hero.transform.position = transform.position;
        hero.transform.rotation = transform.rotation;
        // Activating the hero is what makes it count in the in-stage queries.
        hero.gameObject.SetActive(true);
    }
}

/*
 * Spawns, pools and collects item pickups dropped in battle. DropLoot and TrialTowerAdd turn item
 * data into loot objects through CreateObject, which reuses a recyclable pooled object of the same
 * model or else creates a new one. Each spawned loot is tracked in the scene list. Touched loot is
 * queued, and Update applies its buff and marks it recyclable, one per frame.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using Assets.Scripts.Battle.Controller;
using Assets.Scripts.Battle.Controller.ActorPackage;
using Assets.Scripts.Battle.Model;
using UnityEngine;
using Packet;
using Assets.Scripts.Battle.View;

public class LootManager : BaseView
{
    public static LootManager instance;

    public GameObject lootRoot { get; private set; }

    public int treasureAmount;

    /// <summary>
    /// Loot currently out in the scene. Entries leave it when triggered, and Empty prunes destroyed
    /// objects from it.
    /// </summary>
    List<Loot> scenesLoots;
    /// <summary>
    /// Loot touched by an actor, waiting for Update to apply its effect.
    /// </summary>
    Queue<Loot> waitsTriggerQueue;
    /// <summary>
    /// Every loot ever instantiated; an entry is reused once its canRecycle flag is set.
    /// </summary>
    List<Loot> lootPool;

    void Awake()
    {
        instance = this;
        waitsTriggerQueue = new Queue<Loot>();
        scenesLoots = new List<Loot>();
        lootPool = new List<Loot>();
        lootRoot = new GameObject("LootRoot");
        // Parented to the loaded scene root, so the map must be loaded before this component
        // wakes; StageManager creates it only after the map load.
        lootRoot.transform.parent = SceneRoot.go.transform;
        lootRoot.transform.localPosition = Vector3.zero;
    }

    public void OnDestroy()
    {
        instance = null;
    }

    public GameObject DropLoot(MonsterModel monsterModel, Vector3 pos)
    {
        var dataModule = TeldatiaModuleManager.dataModule;
        // Item amounts come from the battle data. A null result becomes an empty array, so the
        // loop is skipped.
        var items = GetRandomItems(monsterModel.monsterData) ?? new ItemAmount[0];

        foreach (var item in items)
        {
            // One object per unit: an entry with amount 3 spawns three pickups, and amount 0
            // spawns none.
            for (var i = 1; i <= item.amount; i++)
                CreateObject(pos, item.item);
        }

        // Each extra loot id on the monster spawns exactly one object.
        foreach (var lootId in monsterModel.loots)
        {
            var itemData = dataModule.bagService.GetItemDataById(lootId);
            CreateObject(pos, itemData);
        }
        return null;
    }

    private void CreateObject(Vector3 pos, ItemData data, Action afterCreateObject = null)
    {
        //從池裡面撿出來用
         var img = lootPool.FirstOrDefault(x =>
         {
             if (x.canRecycle && x.parentObject.name == data.lootModel)
                 return true;
             return false;
                    //連名稱也要一樣,之前的material可能會帶到現在的
                });

        // A pooled object is set up at once, so the callback runs before CreateObject returns;
        // otherwise the callback runs later, when the asynchronous creation finishes.
        if (img != null)
        {
            AfterCreateLootObject(img.parentObject, pos, data);
            if (afterCreateObject != null)
                afterCreateObject();
        }
        else
        {
            StartCoroutine(CreateEffect(ControlType.GameObject, data.lootModel, 1,
                (_object, _count) =>
                    {
                        AfterCreateLootObject(_object, pos, data, true);
                        if (afterCreateObject != null)
                            afterCreateObject();
                    }));
        }
    }

    private void AfterCreateLootObject(GameObject lootObject, Vector3 pos, ItemData data, bool isNew = false)
    {
        lootObject.SetActive(true);

        var loot = lootObject.GetComponentInChildren<Loot>();

        if (loot == null)
        {
            Debug.LogError(lootObject.name + "未掛上loot.cs腳本");
            return;
        }

        // Only newly created loot joins the pool, so a reused object is not added twice.
        if (isNew)
            lootPool.Add(loot);

        // Random yaw from 0 to 359 degrees, because the integer Random.Range excludes its upper
        // bound.
        lootObject.transform.rotation = Quaternion.Euler(new Vector3(0, UnityEngine.Random.Range(0, 360), 0));
        loot.parentObject = lootObject;
        scenesLoots.Add(loot);
        float flyHeight = UnityEngine.Random.Range(0.05f, 0.35f);
        loot.Initialization(pos, data, flyHeight);
    }

    public void AfterLootTouchOff(Loot loot)
    {
        // Touches are not handled here but deferred to Update.
        waitsTriggerQueue.Enqueue(loot);
    }

    void TriggerAndRecoverLoot(Loot loot)
    {
        // The buff goes to the loot's target actor, with the loot's item data.
        loot.target.model.triggerBuffs.LootTriggerBuff(loot.itemData);
        scenesLoots.Remove(loot);
        loot.canRecycle = true;
    }

    protected ItemAmount[] GetRandomItems(MonsterData monsterData)
    {
        if (BattleModel.instance == null) return null;

        var battleData = BattleModel.instance.GetBattleData();
        return battleData.GetBattleItems();
    }

    void Update()
    {
        // Only one queued loot is processed per frame, so three touches in one frame take three
        // frames to resolve.
        if (waitsTriggerQueue.Count > 0)
        {
            Loot loot = waitsTriggerQueue.Dequeue();
            TriggerAndRecoverLoot(loot);
        }
    }

    public void GetAllLootToTarget(Actor target)
    {
        foreach (var loot in scenesLoots)
        {
            if (loot == null) continue;

            loot.RapidRecovery();
        }
    }

    public bool Empty
    {
        get
        {
            if (scenesLoots == null) return true;
            // Destroyed Unity objects compare equal to null and are dropped here before counting.
            scenesLoots.RemoveAll(x => x == null);
            if (scenesLoots.Count <= 0) return true;
            return false;
        }
    }

    public void TrialTowerAdd(Vector3 pos)
    {
        var bagService = TeldatiaModuleManager.dataModule.bagService;
        // Two recovery items, whose ids are read from parameter data.
        var parameter = new ItemData[]
        {
            bagService.GetItemDataById(ParameterData.Find(ParameterEnum.TRIAL_HP_RECOVER_ITEMID)),
            bagService.GetItemDataById(ParameterData.Find(ParameterEnum.TRIAL_SP_RECOVER_ITEMID)),
        };
        foreach (var item in parameter)
        {
            // After each item spawns, every loot in the scene is sent to the hero in use, so these
            // pickups are collected at once.
            Action afterCreateObject = () =>
                {
                    var hero = ActorManager.instance.GetUseHero();
                    GetAllLootToTarget(hero);
                };
            CreateObject(pos, item, afterCreateObject);
        }
    }
}

/*
 * Sets up a battle as one coroutine. It creates the stage manager and waits for it to load the map
 * and managers, then builds the given team, then creates the round monsters with the reward item
 * ids from the battle response.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Battle.Controller;
using Assets.Scripts.Battle.Controller.ActorPackage;
using Assets.Scripts.Battle.Controller.Manager;
using Assets.Scripts.Battle.Model;
using Packet;
using UnityEngine;

public class BattleInitializer : MonoBehaviour
{
    protected IAssetModule assetModule;
    protected DataModule dataModule;

    private void Awake()
    {
        dataModule = TeldatiaModuleManager.dataModule;
    }

    public IEnumerator Initialize(Partner[] team, BattleData battleData)
    {
        var stageGb = new GameObject("StageManager");
        var stageManager = stageGb.AddComponent<StageManager>();

        yield return StartCoroutine(stageManager.BattleLoading(battleData));
        // ActorManager.instance exists only after BattleLoading has created it, so this step must
        // follow the stage load.
        yield return StartCoroutine(ActorManager.instance.CreateTeamRoutine(team));

        var actorManager = ActorManager.instance;
        var battleService = TeldatiaModuleManager.dataModule.battleService;
        var rewards = new long[] { };

        // Without a battle response, the monsters get an empty reward list.
        if (battleService.mBattlePacketRes != null)
            rewards = battleService.mBattlePacketRes.reward.Select(x => x.itemId).ToArray();

        yield return StartCoroutine(actorManager.CreateMonsters(BattleModel.instance.GetRoundDataArray(), rewards));
    }
}

/*
 * Builds a Trial Tower battle scene as a series of coroutines, run in a fixed order by Initialize.
 * First the map scene is loaded for the first round of the current battle data. Next the camera
 * and background music are loaded, and the fly-item, buff and effect managers are created under
 * SceneRoot. Then the player's team is created, and finally a TrialTowerStageManager is added and
 * its loading routine is awaited. Each step relies on the previous one, because SceneRoot.go and
 * the camera must exist before later objects are attached to them.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using Assets.Scripts.Battle.Model;

public class TrialTowerBattleInitializer : BattleInitializer
{
    void Awake()
    {
        dataModule = TeldatiaModuleManager.dataModule;
    }

    public IEnumerator Initialize(Packet.Partner[] team)
    {
        // The map must be loaded first: the later steps parent objects to SceneRoot.go and look up
        // points inside the loaded scene.
        yield return StartCoroutine(CreateMapRoutine());
        yield return StartCoroutine(AfterMapCreatedRoutine());
        yield return StartCoroutine(ActorManager.instance.CreateTeamRoutine(team));

        // The stage manager is added only after the team exists, so BattleLoading runs against a
        // fully built scene.
        TrialTowerStageManager stageManager = SceneRoot.go.AddComponent<TrialTowerStageManager>();
        yield return StartCoroutine(stageManager.BattleLoading());
    }

    private IEnumerator AfterMapCreatedRoutine()
    {
        var bgm = BattleModel.instance.GetBattleData().battleBGM;
        // A battle BGM of "-1" means the battle has no BGM of its own, so the scene's default BGM
        // is used instead.
        if (bgm == "-1")
        {
            bgm = SceneRoot.Inst.sceneBGM;
        }

        AssetWork work = TeldatiaModuleManager.assetModule.CreateWork();
        work.Add("CameraManager");
        work.Add(bgm);

        // Both assets are requested in one work and awaited together, so the camera setup below
        // can load them synchronously.
        yield return StartCoroutine(work.Wait());

        CreateCameraRoutine(work);

        GameObject flyItem = new GameObject("FlyItemManager");
        flyItem.AddComponent<Assets.Scripts.Battle.View.Effect.FlyPackage.FlyItemManager>();
        flyItem.transform.parent = SceneRoot.go.transform;

        GameObject buff = new GameObject("BuffManager");
        buff.AddComponent<BuffManager>();
        buff.transform.parent = SceneRoot.go.transform;

        GameObject effect = new GameObject("EffectManager");
        effect.AddComponent<Assets.Scripts.Battle.View.Effect.EffectManager>();
        effect.transform.parent = SceneRoot.go.transform;
    }

    private void CreateCameraRoutine(AssetWork work)
    {
        // Instantiates the camera prefab under SceneRoot at the prefab's own position and
        // rotation, then starts its animator in the "Game" state.
        GameObject cameraManager = work.Load<GameObject>("CameraManager");
        CreateUtils.CreateByPrefab(cameraManager, SceneRoot.go.transform, cameraManager.transform.position, cameraManager.transform.eulerAngles, true);
        cameraManager.transform.position = Vector3.zero;

        // HurtTextManager needs the main camera of the CameraManager created just above, so this
        // call must follow CreateByPrefab.
        HurtTextManager.Instance.Init(CameraManager.instance.mainCamera);

        var location = SceneRoot.go.transform.GetComponentsInChildren<CrossAreaPoint>().Where(x => x.type == CrossAreaPoint.Type.End).OrderBy(x => x.index).First();
        CameraManager.instance.GetComponent<Animator>().Play("Game");
    }

    private IEnumerator CreateMapRoutine()
    {
        var battleData = BattleModel.instance.GetBattleData();
        // Only the first entry of roundGroup is used, and int.Parse throws if that entry is not
        // numeric.
        var roundId    = int.Parse(battleData.roundGroup[0]);
        var roundData  = TeldatiaModuleManager.dataModule.LoadSourceData<RoundData>().FirstOrDefault(x => x.id == roundId);
        // The scene name is recorded in the battle service before the scene is loaded.
        TeldatiaModuleManager.dataModule.battleService.SceneName = roundData.mapAssetId;

        yield return StartCoroutine(TeldatiaModuleManager.assetModule.LoadScene(roundData.mapAssetId));
    }

    private void CreateActorManager()
    {
        GameObject battleManager = new GameObject("ActorManager");
        battleManager.AddComponent<TrialTowerActorManager>();
        battleManager.transform.parent = SceneRoot.go.transform;
    }
}

/*
 * Prepares an arena battle scene in a fixed order. It loads the map named by the first round of
 * the battle data, loads the camera prefab and music, then creates the camera and the fly-item,
 * buff and effect managers under the scene root. After that it builds the teams, adds an
 * ArenaBattleStageManager to the scene root and waits for that manager's BattleLoading. Finally it
 * removes the scene's FloorEvent.
 */
using Assets.Scripts.Battle.Controller.ActorPackage;
using Assets.Scripts.Battle.Controller.Manager;
using Assets.Scripts.Battle.Event;
using Assets.Scripts.Battle.Model;
using Assets.Scripts.Battle.View.Effect.FlyPackage;
using Packet;
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

using System.Collections.Generic;
using Assets.Scripts.Battle.View.Effect;

public class ArenaBattleInitializer : BattleInitializer
{
    public IEnumerator Initialize(Packet.Partner[] team)
    {
        // The map must finish loading first, because the later steps parent objects under
        // SceneRoot.go.
        yield return StartCoroutine(CreateMapRoutine());
        yield return StartCoroutine(AfterMapCreatedRoutine());
        yield return StartCoroutine(ActorManager.instance.CreateTeamRoutine(team));
        // The stage manager is added only after CreateTeamRoutine has finished.
        ArenaBattleStageManager stageManager = SceneRoot.go.AddComponent<ArenaBattleStageManager>();
        yield return StartCoroutine(stageManager.BattleLoading());

        //flooreffects do the damage in loading, need to disable the fog when arena
        FloorEvent floorEvent = SceneRoot.go.GetComponentInChildren<FloorEvent>();
        UnityEngine.Object.Destroy(floorEvent);
    }

    private IEnumerator CreateMapRoutine()
    {
        BattleData battleData = BattleModel.instance.GetBattleData();
        // Only the first round id is used. If no RoundData has that id, roundData is null and
        // reading mapAssetId throws.
        int roundId = int.Parse(battleData.roundGroup[0]);
        RoundData roundData = TeldatiaModuleManager.dataModule.LoadSourceData<RoundData>().FirstOrDefault(x => x.id == roundId);
        // The chosen map asset id is stored as the battle service's scene name before the scene is
        // loaded.
        TeldatiaModuleManager.dataModule.battleService.SceneName = roundData.mapAssetId;
        yield return StartCoroutine(TeldatiaModuleManager.assetModule.LoadScene(roundData.mapAssetId));
    }

    private IEnumerator AfterMapCreatedRoutine()
    {
        string bgm = BattleModel.instance.GetBattleData().battleBGM;
        // A battle BGM of "-1" means the loaded scene's own BGM is used.
        if (bgm == "-1")
        {
            bgm = SceneRoot.Inst.sceneBGM;
        }

        AssetWork work = TeldatiaModuleManager.assetModule.CreateWork();
        work.Add("CameraManager");
        work.Add(bgm);
        // Both assets must be loaded before CreateCameraRoutine, because it pulls the camera
        // prefab out of this same work.
        yield return StartCoroutine(work.Wait());

        CreateCameraRoutine(work);

        GameObject flyItem = new GameObject("FlyItemManager");
        flyItem.AddComponent<FlyItemManager>();
        flyItem.transform.parent = SceneRoot.go.transform;

        GameObject buff = new GameObject("BuffManager");
        buff.AddComponent<BuffManager>();
        buff.transform.parent = SceneRoot.go.transform;

        GameObject effect = new GameObject("EffectManager");
        effect.AddComponent<EffectManager>();
        effect.transform.parent = SceneRoot.go.transform;
    }

    private void CreateCameraRoutine(AssetWork work)
    {
        var cameraParentPrefab = work.Load<GameObject>("CameraManager");
        // The copy is placed under the scene root with the prefab's own position and rotation.
        CreateUtils.CreateByPrefab(cameraParentPrefab, SceneRoot.go.transform,
            cameraParentPrefab.transform.position, cameraParentPrefab.transform.eulerAngles, true);
        // This resets the loaded prefab object, not the created copy.
        cameraParentPrefab.transform.position = Vector3.zero;

        //重要:身為一個useless code註解掉有崩潰的風險
        HurtTextManager.Instance.Init(CameraManager.instance.mainCamera);

        //camera start animatin
        CrossAreaPoint finalPoint = SceneRoot.go.transform.GetComponentsInChildren<CrossAreaPoint>().Where(x => x.type == CrossAreaPoint.Type.End).OrderBy(x => x.index).First();
        // Plays the camera's "Game" animator state.
        var cameraAnimator = CameraManager.instance.GetComponent<Animator>();
        cameraAnimator.Play("Game");
        GestureManager g = CameraManager.instance.GetComponent<GestureManager>();
        // Removes the GestureManager component from the camera object.
        Destroy(g);
    }
}

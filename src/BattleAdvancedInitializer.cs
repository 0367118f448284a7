/*
 * Prepares the scene for an advanced battle. CreateMapRoutine loads the map scene named by the
 * battle's first round. AfterMapCreatedRoutine loads the camera prefab and the music and places
 * the camera rig, then creates the fly-item, buff and effect managers under the scene root.
 */
using System.Collections;
using System.Linq;

using UnityEngine;

using Assets.Scripts.Battle.Model;
using Assets.Scripts.Battle.View.Effect.FlyPackage;
using Assets.Scripts.Battle.View.Effect;


public class BattleAdvancedInitializer : BattleInitializer
{
   
    /// <summary>
    /// 建立地圖完成後
    /// </summary>
    /// <returns></returns>
    private IEnumerator AfterMapCreatedRoutine()
    {
        string bgm = BattleModel.instance.GetBattleData().battleBGM;

        // A battle BGM of "-1" means the scene's own music is used instead.
        if (bgm == "-1")
        {
            bgm = SceneRoot.Inst.sceneBGM;
        }
       
        AssetWork work = TeldatiaModuleManager.assetModule.CreateWork();
        work.Add("CameraManager");    
        work.Add(bgm);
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

    /// <summary>
    /// 建立地圖
    /// </summary>
    /// <returns></returns>
    private IEnumerator CreateMapRoutine()
    {

        BattleData battleData = BattleModel.instance.GetBattleData();

        // Only the first entry of roundGroup picks the map; int.Parse throws if it is not a
        // number.
        int roundId = int.Parse(battleData.roundGroup[0]);

        // load round data
        RoundData roundData = TeldatiaModuleManager.dataModule.
            LoadSourceData<RoundData>().FirstOrDefault(x => x.id == roundId);

        TeldatiaModuleManager.dataModule.battleService.SceneName = roundData.mapAssetId;
        yield return StartCoroutine(TeldatiaModuleManager.assetModule.LoadScene(roundData.mapAssetId));
    }

    /// <summary>
    /// 創建camera
    /// </summary>
    private void CreateCameraRoutine(AssetWork work) 
    {
        GameObject cameraMan = work.Load<GameObject>("CameraManager");
        GameObject cameraRig = CreateUtils.CreateByPrefab(cameraMan, SceneRoot.go.transform,
        cameraMan.transform.position, cameraMan.transform.eulerAngles, true);

        // Reads CameraManager.instance, so it comes after the rig has been created.
        HurtTextManager.Instance.Init(CameraManager.instance.mainCamera);

        // move center to Camera end point
        CrossAreaPoint point = SceneRoot.go.transform.
                   GetComponentsInChildren<CrossAreaPoint>().
                   Where(x => x.type == CrossAreaPoint.Type.End).
                   OrderBy(x => x.index).
                   First();

        // Shifts the rig back by its center's offset so the center sits on the point; for example,
        // point (10,0,5) with center local (0,0,2) gives a rig at (10,0,3), for an unrotated,
        // unscaled rig.
        cameraRig.transform.position = point.transform.position - cameraRig.GetComponent<CameraManager>().
                          center.transform.localPosition;
    }
}

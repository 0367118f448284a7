/*
 * Battle view for league PVE fights. Initialize unpacks a CommonBattleInfo, whose param must be a
 * MissionData, hides the clickable UI and adds a LeaguePVEBattleInitializer. It runs that
 * initializer with the league team and the mission's battle, then stores the mission on the battle
 * service and hides the pause button. Finally it loads the camera manager and starts the battle
 * state machine.
 */
using System.Collections;
using UnityEngine;

public class LeaguePVEBattleView : BattleView {
    public LeaguePVEBattleViewTop leaguePVEBattleViewTop;
    public void ReInstance () {
		// Registers this view as the shared BattleView instance only when none is set, so an
		// existing instance is kept.
		if (BattleView.instance == null){
			BattleView.instance = this;
		}
	}

	override public IEnumerator Initialize(object param)
	{
		CommonBattleInfo commonBattleInfo = (CommonBattleInfo)param;
		MissionData missionData = (MissionData)commonBattleInfo.param;
		SetClickedUIActived(false);

		LeaguePVEBattleInitializer initializer = gameObject.AddComponent<LeaguePVEBattleInitializer>();

        GetBattleModel().SetData(commonBattleInfo);
        // The mission is stored and the camera created only after initialization finishes.
        yield return StartCoroutine(initializer.Initialize(Assets.Scripts.LeagueBattle.Model.LeagueBattleModel.myTeam, missionData.battle));
		TeldatiaModuleManager.dataModule.battleService.mMissionData = missionData;
		TeldatiaDebug.Log("The BattleId : " + missionData.battle.id + ", MissionId " + missionData.id);
		pauseUI.pauseButton.SetActive(false);
		yield return StartCoroutine(CreateCameraRoutine());

		//初始化戰鬥狀態機
		Assets.Scripts.Battle.Controller.BattleController.instance.initFSM();
	}
	
	IEnumerator CreateCameraRoutine()
	 {
	 	yield return StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset("CameraManager", (GameObject cameraManagerPrefab) => {
			// The camera manager is parented to the stage manager at the prefab's own position and
			// rotation, and the hurt text manager is then bound to its main camera.
			GameObject cameraManagerObj = CreateUtils.CreateByPrefab(cameraManagerPrefab, StageManager.instance.transform, cameraManagerPrefab.transform.position, cameraManagerPrefab.transform.eulerAngles);
			HurtTextManager.Instance.Init(CameraManager.instance.mainCamera);
		}));
	 }
}

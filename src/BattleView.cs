/*
 * Top-level battle view holding a static instance and references to every battle UI panel.
 * Initialize loads battle data into the BattleModel on the same object, hides the clickable UI,
 * runs a BattleInitializer with the team and battle, loads the CameraManager prefab, and only then
 * starts the controller's FSM. PauseGame toggles the global time module. OnDestroy clears the
 * instance, restores the time scale and destroys the stage.
 */
using UnityEngine;
using System.Collections;
using Assets.Scripts.Battle.Model;
using Assets.Scripts.Battle.View.BattleUI;
using Assets.Scripts.Battle.Controller;
using System.Collections.Generic;
using System;
using Assets.Scripts.Battle.Event;
using Assets.Scripts.Battle.Controller.ActorPackage;

public class BattleView : View
{
    public static BattleView instance;
    /// <summary>
    /// 包含 StageUI
    /// </summary>
    public GameObject panel;//??父物件
    public BossUIView bossUI;//顯示BossUI
    public PauseUIView pauseUI;
    public SkillUIView skillUI;
    public HitUIView hitUI;
    public StageUIView stageUI;
    public ActorUIView actorUI;//顯示所有英雄的info
    public UltUIView ultUI;
    public ModeUIView modeUI;//右上的偏好按鈕
    private void Awake()
    {
        instance = this;
    }
    /// <summary>
    /// The time scale is reset to 1 because the pause UI may have left it at 0 when this view is
    /// torn down.
    /// </summary>
    private void OnDestroy()
    {
        instance = null;
        Time.timeScale = 1;
        if (StageManager.instance != null)
        {
            DestroyImmediate(StageManager.instance.gameObject);
        }
    }
    /// <summary>
    /// param must be a CommonBattleInfo, or the cast throws. Each step awaits the previous
    /// coroutine, so the FSM never starts before the camera manager exists.
    /// </summary>
    public override IEnumerator Initialize(object param)
    {
        CommonBattleInfo commonBattleInfo = (CommonBattleInfo)param;
        //1. Get mission/energy/record
        GetBattleModel().SetData(commonBattleInfo);

        SetClickedUIActived(false);

        //initializer
        BattleInitializer initializer = gameObject.AddComponent<BattleInitializer>();
        yield return StartCoroutine(initializer.Initialize(commonBattleInfo.team, GetBattleModel().missionData.battle));

        yield return StartCoroutine(CreateCameraRoutine());


        //5.初始化FSM
        BattleController.instance.initFSM();

    }

    /// <summary>
    /// The loaded prefab is placed under the stage manager at the prefab's own position and angles.
    /// HurtTextManager then reads CameraManager.instance, which the new object's Awake has just
    /// set.
    /// </summary>
    IEnumerator CreateCameraRoutine()
    {
        yield return StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset("CameraManager", (cameraPrefab) =>
        {

            //CameraManager
            GameObject goCameraManager = CreateUtils.CreateByPrefab(cameraPrefab, StageManager.instance.transform, cameraPrefab.transform.position, cameraPrefab.transform.eulerAngles, true);

            HurtTextManager.Instance.Init(CameraManager.instance.mainCamera);
        }));
    }

    /// <summary>
    /// get BattleModel
    /// </summary>
    public BattleModel GetBattleModel()
    {
        return GetComponent<BattleModel>();
    }

    /// <summary>
    /// When time is paused, this resumes it and removes any PauseManager. Otherwise it pauses time,
    /// adds a PauseManager and stops camera shake. The callback receives the new paused state, for
    /// example true right after pausing.
    /// </summary>
    public void PauseGame(System.Action<bool> callback)
    {
        ITimeModule timeObj = TeldatiaModuleManager.timeModule;

        if (timeObj.IsGlobalPaused)
        {
            timeObj.ResumeGlobalTime();
            PauseManager pauseManager = gameObject.GetComponent<PauseManager>();
            if (pauseManager)
            {
                UnityEngine.Object.Destroy(pauseManager);
            }
        }
        else
        {
            timeObj.PauseGlobalTime();
            gameObject.AddComponent<PauseManager>();
            CameraManager.instance.StopShakingTheCamera();
        }
        callback(timeObj.IsGlobalPaused);
    }
    /// <summary>
    /// The time alarm is optional and toggled only when assigned; the other panels must all be set.
    /// </summary>
    public virtual void SetClickedUIActived(bool active)
    {
        pauseUI.SetShow(active);
        actorUI.SetShow(active);
        if (stageUI.timeAlarm != null)
        {
            stageUI.timeAlarm.gameObject.SetActive(active);
        }
        skillUI.SetShow(active);
        modeUI.SetShow(active);
    }

    public void ShowNodeName()
    {
        BattleModel battleModel = GetComponent<BattleModel>();
        stageUI.ShowNodeName(battleModel.missionData);
    }

    public void SetSightFollowTarget(bool show, Transform target=null)
    {
        actorUI.SetSightFollowTarget(show, target);
    }
}

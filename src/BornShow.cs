/*
 * Runs a boss's entrance. It pauses the monsters and the friend hero, loads the camera prefab
 * named in the monster data, and plays the birth animation at the given position. It then shows
 * the cinematic camera with cut-off while the main camera is disabled. After a fixed wait and a 2D
 * banner, it starts the boss music, blends the cinematic camera onto the main camera's view, and
 * restores the main camera. Last, it shows the boss bar, fills the HP, and resumes the monsters,
 * the boss and the friend.
 */
using UnityEngine;
using System.Collections;
using UnityStandardAssets.ImageEffects;
using Assets.Scripts.Battle.Model;

public class BornShow : MonoBehaviour
{
    private Assets.Scripts.Battle.Controller.ActorPackage.Boss _boss;
    /// <summary>
    /// Overwritten from the monster data at the start of BossEnterShow. The value "-1" means the
    /// entrance has no camera.
    /// </summary>
    [Tooltip("登場用的鏡頭ID")]protected string CameraAssetId = "BossBornRoot_Camera";
    protected Vector3 bornPosition = Vector3.zero;
    /// <summary>
    /// Holds the boss's own layer while it is moved onto the effect-only layer; it stays -1 until
    /// then.
    /// </summary>
    protected int defaultLayer = -1;
    protected const float hpAddTime = 0.5f;//BOSS HP增加的時間   

    protected GameObject CameraEffectObj;
    private RaycastCutOff cutOffComponent;
    int defaultHeroLayer;

    private float BossBornShowTime = 4f;
    private float MoveCameraToPlayerTime = 1.5f;
    /// <summary>
    /// When false, the effect camera renders only the CameraEffectOnly layer and the boss is moved
    /// onto it, hiding the background.
    /// </summary>
    private bool ShowBackground = true;
    private float MoveTopToHide = 1000f;


    private Assets.Scripts.Battle.Controller.ActorPackage.Boss Boss
    {
        get
        {
            if (_boss == null)
            {
                _boss = GetComponent<Assets.Scripts.Battle.Controller.ActorPackage.Boss>();
            }
            return _boss;
        }
    }

    /// <summary>
    /// BOSS的登場
    /// </summary>
    /// <param name="bossLocalPos">BOSS登場的位置</param>
    /// <returns></returns>
    public virtual IEnumerator BossEnterShow(Vector3 bossLocalPos)
    {
        Assets.Scripts.Battle.Controller.ActorPackage.Hero thisHero = ActorManager.instance.GetUseHero();
        Assets.Scripts.Battle.Controller.ActorPackage.Hero friendHero = ActorManager.instance.GetFriend();
        CameraAssetId = GetComponent<Assets.Scripts.Battle.Controller.ActorPackage.Monster>().GetMonsterData().bornCameraAssetId;
        IAudioModule audioModule = TeldatiaModuleManager.audioMoule;


        // Everything else stops before loading so nothing acts during the show.
        audioModule.StopBGM();
        StageManager.instance.PauseAllMonsters();
        friendHero.Pause();

        AssetWork assetWork = TeldatiaModuleManager.assetModule.CreateWork();
        if (CameraAssetId != "-1")	//有鏡頭
        {
            assetWork.list.Add(CameraAssetId);
        }
        // Waits for the load so the asset module can return the prefab in BossEnterSetupCamera.
        yield return StartCoroutine(assetWork.Wait());

        BattleView.instance.SetClickedUIActived(false);

        PlayBornAction();

        // Lets the birth animation start a frame before the boss is moved into place.
        yield return null;


        transform.localPosition = bossLocalPos;

        if (CameraAssetId != "-1")
        {
            yield return StartCoroutine(BossEnterSetupCamera());
        }


        // The loading screen closes only after the cinematic camera is ready, so the first visible
        // frame already shows it.
        LoadingAnimation.Close();


        yield return new WaitForSeconds(BossBornShowTime);


        yield return StartCoroutine(Enter2DEffect());

        PlayBattleBossBgm();

        yield return new WaitForFixedUpdate();

        // Only runs when a camera object was created. With "-1" or a missing prefab, the main
        // camera stayed on and there is nothing to blend back.
        if (CameraEffectObj != null)
        {
            // Copies the main camera's settings into the effect camera but keeps its current pose,
            // FOV and mask, so the move below starts from the cinematic shot.
            CopyCameraSettingToOtherCamera(CameraEffectObj.GetComponentInChildren<Camera>().gameObject, CameraManager.instance.mainCamera);
            yield return new WaitForFixedUpdate();

            yield return StartCoroutine(MoveCameraToPlayer());
            if (cutOffComponent != null)
            {
                cutOffComponent.StopCut();
                NGUITools.Destroy(cutOffComponent);
            }
            // Must come after the move so the main camera reappears where the effect camera ended.
            EnterCameraEffectFinished();
        }


        BattleView.instance.SetClickedUIActived(true);
        BattleView.instance.bossUI.ShowBossInfoBar(true, Boss);

        yield return StartCoroutine(HpBarAddFull());

        yield return new WaitForFixedUpdate();

        // Monsters and the friend resume only after the HP bar has finished filling.
        StageManager.instance.ResumeAllMonsters();
        PlayBattleAction();
        friendHero.Resume();
    }



    protected IEnumerator BossEnterSetupCamera()
    {
        // Without the prefab the coroutine ends, leaving CameraEffectObj null and the main camera
        // on.
        GameObject cameraEffectPrefab = (GameObject)TeldatiaModuleManager.assetModule[CameraAssetId];
        if (cameraEffectPrefab == null)
            yield break;

		CameraEffectObj = CreateUtils.CreateByPrefab(cameraEffectPrefab, transform, true);

        Camera cam = CameraEffectObj.GetComponentInChildren<Camera>();
        // Reuses an existing RaycastCutOff on the effect camera or adds one, then aims it at the
        // boss.
        cutOffComponent = cam.gameObject.GetComponent<RaycastCutOff>();
        if (cutOffComponent == null)
        {
            cutOffComponent = cam.gameObject.AddComponent<RaycastCutOff>();
        }
        cutOffComponent.hitTarget = gameObject;
        cutOffComponent.StartCut();


        if (!ShowBackground)
        {
            Camera _camera = CameraEffectObj.GetComponentInChildren<Camera>();
            int effectLayer = LayerMask.NameToLayer("CameraEffectOnly");
            // A mask with only this layer's bit set, so the camera draws nothing else.
            _camera.cullingMask = 1 << effectLayer;

            defaultLayer = gameObject.layer;

            gameObject.SetLayerRecursively(effectLayer);
        }

        // Turns the main camera off so the effect camera alone is visible.
        CameraManager.instance.EnableMainCamera(false);

    }





    protected void EnterCameraEffectFinished()
    {
        CameraManager.instance.EnableMainCamera(true);
        // Destroys the effect camera right away so it cannot render alongside the re-enabled main
        // camera.
        DestroyImmediate(CameraEffectObj);
        CameraEffectObj = null;
        if (!ShowBackground)
        {
            gameObject.SetLayerRecursively(defaultLayer);
        }
    }


    IEnumerator Enter2DEffect()
    {
        float delayTime = BattleView.instance.bossUI.BossEnter2DEffect(true);
        // Waits for the delay the boss UI reports, plus a 0.2 s margin, before hiding the banner.
        yield return new WaitForSeconds(delayTime + 0.2f);
        BattleView.instance.bossUI.BossEnter2DEffect(false);
    }

    IEnumerator MoveCameraToPlayer()
    {
        Animator anim = CameraEffectObj.transform.GetComponentInChildren<Animator>();
        // Disables the cinematic animator so it no longer drives the camera while CameraManager
        // moves it.
        anim.enabled = false;

		yield return StartCoroutine(CameraManager.instance.MoveTargetToMainCameraPos(CameraEffectObj.transform.GetComponentInChildren<Camera>().gameObject.transform, MoveCameraToPlayerTime));
    }




    /// <summary>
    /// Boss血條增加
    /// </summary>
    /// <returns></returns>
    IEnumerator HpBarAddFull()
    {
        float seconds = 0.5f;
        float t = 0;
        do
        {
            t += Time.deltaTime;
            float f = t / seconds;
            // Mathf.Lerp clamps f, so the bar stops at the boss's HP share even when t passes 0.5.
            // For example, at f = 0.5 with 80 % HP it shows 0.4.
            float _ratio = Mathf.Lerp(0, Boss.model.GetPercentHP(), f);
            BattleView.instance.bossUI.UpdateBossHp(_ratio);

            yield return new WaitForSeconds(0.03f);
        } while (t <= seconds);
    }

    /// <summary>
    /// 播放出生動作
    /// </summary>
    public void PlayBornAction()
    {
        Boss.GetActorView().AnimatorPlay(AnimStateName.Born.ToString());

    }

    /// <summary>
    /// 戰鬥開始動作
    /// </summary>
    public void PlayBattleAction()
    {
        Boss.Resume();
    }

    public void CopyCameraSettingToOtherCamera(GameObject defaultCamera, Camera copyCamera)
    {
        Vector3 defPos = defaultCamera.transform.position;
        Quaternion defQua = defaultCamera.transform.rotation;
        float defFOV = defaultCamera.GetComponent<Camera>().fieldOfView;
        int cullingMask = defaultCamera.GetComponent<Camera>().cullingMask;
        // CopyFrom replaces every camera setting, so position, rotation, FOV and culling mask are
        // saved first and put back afterwards.
        defaultCamera.GetComponent<Camera>().CopyFrom(copyCamera);
        defaultCamera.transform.position = defPos;
        defaultCamera.transform.rotation = defQua;
        defaultCamera.GetComponent<Camera>().fieldOfView = defFOV;

        defaultCamera.GetComponent<Camera>().cullingMask = cullingMask;//因為CopyFrom會把cullingMask給改掉
    }

    private void PlayBattleBossBgm()
    {
        string bgm = Assets.Scripts.Battle.Model.BattleModel.instance.GetBattleData().bossBGM;
		// The value "-1" in the battle data selects the default boss track.
		if (bgm == "-1")
			TeldatiaModuleManager.audioMoule.PlayBGM("bgm_battle_03",false);
        else
            TeldatiaModuleManager.audioMoule.PlayBGM(bgm,false);
    }
}

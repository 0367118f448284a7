/*
 * Plays a boss's death on top of the elite death show. It stops the music and flags StageManager
 * as in a boss death for the whole sequence. It picks the ultimate-based show when an ultimate
 * with index 0 is active and the attack-based show otherwise. The attack version centres the
 * camera on the boss, loads and switches to a death camera, plays the death action, and slows
 * time. After the drop delay, all loot goes to the player's hero, and the flag clears 0.3 s later.
 */
using UnityEngine;
using System.Collections;

public class BossDeadShow : EliteDeadShow
{

    private GameObject Camera_Top;
    private Camera cameraCam;
    private RaycastCutOff rayCutOff;
    private float oriTimeScale = 1f;

    public override IEnumerator StartDeadShow()
    {
        TeldatiaModuleManager.audioMoule.StopBGM();
        DeadStartSet();
        // Stays true until the final wait below, covering the camera, loot and delay steps.
        StageManager.instance.IsBossDeadShow = true;




        if (ActorManager.instance.IsUltUsing())
        {
            Camera ultCam = BattleView.instance.ultUI.GetTempCamera();
            // Only an active ultimate with index 0 gets the ultimate version; every other case
            // uses the attack version.
            if (BattleView.instance.ultUI.ultIndex == 0)
            {
                yield return StartCoroutine(UltToDeadShow());
            }
            else {
                yield return StartCoroutine(AttackToDeadShow());
            }        
        }
        else
        {
            yield return StartCoroutine(AttackToDeadShow());
        }
        yield return new WaitForSeconds(BattleParam.Inst.bossDropsTime);   //於這秒掉落
        
        // Loot is sent to the hero only after the drop delay.
        LootManager.instance.GetAllLootToTarget(ActorManager.instance.GetUseHero());      
        
        yield return new WaitForSeconds(0.3f);
        StageManager.instance.IsBossDeadShow = false;
    }


    private IEnumerator AddAsset(string cameraAsset)
    {
        AssetWork assetWork = TeldatiaModuleManager.assetModule.CreateWork();
        assetWork.list.Add(cameraAsset);
        yield return StartCoroutine(assetWork.Wait());
        GameObject cameraEffectPrefab = (GameObject)TeldatiaModuleManager.assetModule[cameraAsset];
        if (cameraEffectPrefab != null)
        {
            // The death camera is placed as a sibling of the boss at the boss's local position,
            // registered as StageManager's death camera, and kept hidden until ShowDeadCamera.
            Camera_Top = GameObject.Instantiate(cameraEffectPrefab);
            Camera_Top.transform.parent = gameObject.transform.parent;
            Camera_Top.transform.localPosition = gameObject.transform.localPosition;
            StageManager.instance.Dead_Camera = Camera_Top;
            cameraCam = Camera_Top.GetComponentInChildren<Camera>();
            Camera_Top.SetActive(false);
        }
    }

    protected override IEnumerator AttackToDeadShow()
    {
        yield return StartCoroutine(CameraManager.instance.MoveTargetToCenter(transform));

        yield return StartCoroutine(AddAsset("MonsterDeadCamera01"));

        ShowDeadCamera("MonsterDead_01");
        
        PlayDeadAction();

        // WaitForSeconds uses scaled time, so the following 1.67 s last longer in real time. At a
        // scale of 0.5 they take 3.34 s.
        Time.timeScale = BattleParam.Inst.bossDeadShowTimeScale;
       
        yield return new WaitForSeconds(1.17f);

        yield return new WaitForSeconds(0.5f);

        OnSetTimeScaleOne();
    }

    private void ShowDeadCamera(string cameraAnim)
    {
        // Hides the tween camera so only the death camera is visible.
        if (tweenCamera != null)
        {
            tweenCamera.SetActive(false);
        }
        Camera_Top.SetActive(true);
        Camera_Top.GetComponent<Animator>().Play(cameraAnim);
        CameraManager.instance.EnableMainCamera(false);
        if (cameraCam != null)
        {
            // Switches the damage text to the death camera so the numbers appear in its view, then
            // cuts away objects blocking the boss.
            HurtTextManager.Instance.Change3DCamera(cameraCam);
            rayCutOff = cameraCam.gameObject.GetComponent<RaycastCutOff>();
            if (rayCutOff == null)
            {
                rayCutOff = cameraCam.gameObject.AddComponent<RaycastCutOff>();
            }
            rayCutOff.hitTarget = gameObject;
            rayCutOff.StartCut();
        }
    }
}

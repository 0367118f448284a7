using System.Collections;
using Assets.Scripts.Battle.Controller.ActorPackage;
using Assets.Scripts.Battle.Model;
using UnityEngine;

/// <summary>
/// Death show of an elite monster, on the monster's object: the battle stops, the camera comes to
/// the monster (from the ultimate's camera when one is running) and the death plays in slow
/// motion. BossDeadShow builds the boss's show on it.
/// </summary>
public class EliteDeadShow : MonoBehaviour
{
    /// <summary>
    /// Camera blending from the ultimate's camera to the main one; hidden when the show's own
    /// camera takes over.
    /// </summary>
    protected GameObject tweenCamera;

    public virtual IEnumerator StartDeadShow()
    {
        DeadStartSet();
        if (ActorManager.instance.IsUltUsing())
        {
            yield return StartCoroutine(UltToDeadShow());
        }
        else
        {
            yield return StartCoroutine(AttackToDeadShow());
        }
    }

    /// <summary>
    /// Stops the hero, clears the other monsters and locks the battle buttons.
    /// </summary>
    protected void DeadStartSet()
    {
        Hero hero = ActorManager.instance.GetUseHero();
        if (hero != null)
        {
            hero.Pause();
        }
        ActorManager.instance.KillAllMonsterForEnd();
        BattleView.instance.SetClickedUIActived(false);
    }

    /// <summary>
    /// Blends from the ultimate's camera back to the main camera, then plays the death.
    /// </summary>
    protected virtual IEnumerator UltToDeadShow()
    {
        Camera ultCam = BattleView.instance.ultUI.GetTempCamera();
        Camera mainCam = CameraManager.instance.mainCamera;
        if (ultCam != null && mainCam != null)
        {
            if (tweenCamera == null)
            {
                tweenCamera = new GameObject("tweenCamera");
                tweenCamera.AddComponent<Camera>();
                tweenCamera.transform.parent = transform.parent;
            }
            tweenCamera.SetActive(true);
            Camera current = tweenCamera.GetComponent<Camera>();
            current.CopyFrom(ultCam);
            Vector3 from = ultCam.transform.position;
            Quaternion fromQ = ultCam.transform.rotation;
            float t = 0;
            do
            {
                t += Time.deltaTime;
                float f = t / BattleParam.Inst.bossTweenMoveTime;
                current.transform.position = Vector3.Lerp(from, mainCam.transform.position, f);
                current.transform.rotation = Quaternion.Lerp(fromQ, mainCam.transform.rotation, f);
                yield return null;
            } while (t < BattleParam.Inst.bossTweenMoveTime);
            tweenCamera.SetActive(false);
        }
        yield return StartCoroutine(PlayDeadShow());
    }

    /// <summary>
    /// Brings the monster to the centre of the main camera, then plays the death.
    /// </summary>
    protected virtual IEnumerator AttackToDeadShow()
    {
        yield return StartCoroutine(CameraManager.instance.MoveTargetToCenter(transform));
        yield return StartCoroutine(PlayDeadShow());
    }

    private IEnumerator PlayDeadShow()
    {
        PlayDeadAction();
        Time.timeScale = BattleParam.Inst.bossDeadShowTimeScale;
        yield return new WaitForSeconds(1.17f);
        OnSetTimeScaleOne();
    }

    /// <summary>
    /// The death sound and animation of the monster this show is on.
    /// </summary>
    protected void PlayDeadAction()
    {
        TeldatiaModuleManager.audioMoule.PlaySE("se_MonsterEffect_009");
        Actor actor = GetComponent<Actor>();
        if (actor != null)
        {
            actor.GetActorView().AnimatorPlay(AnimStateName.Dead);
        }
    }

    protected void OnSetTimeScaleOne()
    {
        Time.timeScale = 1;
    }
}

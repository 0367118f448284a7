/*
 * Trigger zone that stops a partner model walking into it, plays up to two named animations with a
 * pause after each, then sets the model running again. The entering collider's parent must carry
 * UIPartnerModelActor; other colliders are ignored. Enum names are turned into strings and hashed,
 * so they must match state names on the Animator's base layer.
 */
using Assets.Scripts.Battle.Model;
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class PlayAnimationHere : MonoBehaviour
{
    public enum HeroAnimState
    {
        None = 0,
        Idle,
        Idle_NoWeapon,
        Victory,
        Down,
        Stay,
        Up,
        Change,
        Beaten,
        Start,
        Run,
        Roll,
        Att01,
        Att02,
        Att03,
        Dead,
        Drag,
        SpecialSkill_01,
        SpecialSkill_02,
        SpecialSkill_03,
        Kacha_Start,
    }

    [Tooltip("播放的動作")]
    public HeroAnimState actionFirstState;
    [Tooltip("第二段動作")]
    public HeroAnimState actionSecondState;
    [Tooltip("待在這的時間")]
    public float StopTime = 1f;
    [Tooltip("第二段時間")]
    public float StopTimeTwo = 1f;

    public void OnTriggerEnter(Collider other)
    {
        var headpageActorRoot = other.gameObject.transform;
        var headpageActor = headpageActorRoot.parent.GetComponent<UIPartnerModelActor>();
        if (headpageActor == null)
            return;

        // These flags are restored to moving and not acting at the end of KeepMoveing.
        headpageActor.isMoveing = false;
        headpageActor.isAction = true;
        var old = headpageActor.CurrentState();

        StartCoroutine(KeepMoveing(headpageActor, actionFirstState, old));
    }

    IEnumerator KeepMoveing(UIPartnerModelActor actor, HeroAnimState newState, int oldState)
    {
        if (actor == null)
            yield break;

        var ani = actor.GetComponent<Animator>();
        // A state missing from layer 0 is skipped along with its wait time.
        if (ani.HasState(0, Animator.StringToHash(newState.ToString())))
        {
            actor.PlayAnimation(newState.ToString());
            yield return new WaitForSeconds(StopTime);
        }

        // Setting the second state to None skips this step entirely.
        if (actionSecondState != HeroAnimState.None)
        {
            if (ani.HasState(0, Animator.StringToHash(actionSecondState.ToString())))
            {
                actor.PlayAnimation(actionSecondState.ToString());
                yield return new WaitForSeconds(StopTimeTwo);
            }
        }

        // Waits for the next fixed update before switching back to Run.
        yield return new WaitForFixedUpdate();
        actor.PlayAnimation(AnimStateName.Run);
        actor.isAction = false;
        actor.isMoveing = true;
    }

}

using System;
using System.Collections;
using UnityEngine;
using Assets.Scripts.Battle.Model;

/// <summary>
/// Drives a partner (or monster) model shown outside battle, e.g. on the homepage: plays its
/// animations, walks it to a target or along a path, and pauses it for a moment when it is tapped
/// or hit. isMoveing and isAction let other components hold it still while they play an action.
/// </summary>
public class UIPartnerModelActor : MonoBehaviour
{
    [Tooltip("移動速度")]
    public float moveSpeed = 1.5f;
    [Tooltip("到達判定距離")]
    public float arriveDistance = 0.05f;

    /// <summary>
    /// Whether the model walks toward its target.
    /// </summary>
    public bool isMoveing = true;

    /// <summary>
    /// Whether an action (attack, reaction) is playing; set by the components that play it.
    /// </summary>
    public bool isAction;

    private Animator animator;
    private Vector3? moveTarget;
    private string moveAnimName = AnimStateName.Run.ToString();
    private GameObject[] movePaths;
    private int pathIndex;
    private Action onPathFinished;
    private int currentStateHash;

    private Animator ModelAnimator
    {
        get
        {
            if (animator == null)
            {
                animator = GetComponentInChildren<Animator>();
            }
            return animator;
        }
    }

    public void PlayAnimation(AnimStateName state)
    {
        PlayAnimation(state.ToString());
    }

    public void PlayAnimation(string stateName)
    {
        if (string.IsNullOrEmpty(stateName) || ModelAnimator == null)
        {
            return;
        }
        currentStateHash = Animator.StringToHash(stateName);
        ModelAnimator.Play(stateName);
    }

    public void PlayIdleAction()
    {
        PlayAnimation(AnimStateName.Idle);
    }

    /// <summary>
    /// Plays the first attack, then goes back to running (or idling) when it has played.
    /// </summary>
    public void PlayAttack1Action()
    {
        PlayAnimation(AnimStateName.Att01);
        StopCoroutine("BackToMoveRoutine");
        StartCoroutine("BackToMoveRoutine", 1f);
    }

    /// <summary>
    /// Hash of the animation state last played.
    /// </summary>
    public int CurrentState()
    {
        return currentStateHash;
    }

    /// <summary>
    /// Walks to the position playing the animation.
    /// </summary>
    public void SetMoveTarget(Vector3 position, string animName)
    {
        movePaths = null;
        onPathFinished = null;
        moveTarget = position;
        moveAnimName = animName;
        isMoveing = true;
        PlayAnimation(animName);
    }

    /// <summary>
    /// Walks through the path points in order, then calls onFinish.
    /// </summary>
    public void SetMovePaths(GameObject[] paths, string animName, Action onFinish)
    {
        movePaths = paths;
        pathIndex = 0;
        onPathFinished = onFinish;
        moveAnimName = animName;
        isMoveing = true;
        moveTarget = NextPathPoint();
        PlayAnimation(animName);
    }

    /// <summary>
    /// Stops (or resumes) walking; a stop lasts the given seconds, then walking resumes.
    /// </summary>
    public void SetStopMove(bool stop, float duration)
    {
        isMoveing = !stop;
        StopCoroutine("BackToMoveRoutine");
        StartCoroutine("BackToMoveRoutine", duration);
    }

    private IEnumerator BackToMoveRoutine(float duration)
    {
        yield return new WaitForSeconds(duration);
        isAction = false;
        isMoveing = true;
        PlayAnimation(moveTarget.HasValue ? moveAnimName : AnimStateName.Idle.ToString());
    }

    void Update()
    {
        if (!isMoveing || isAction || !moveTarget.HasValue)
        {
            return;
        }

        Vector3 target = moveTarget.Value;
        Vector3 position = transform.position;
        Vector3 delta = target - position;
        if (delta.magnitude <= arriveDistance)
        {
            transform.position = target;
            OnArrive();
            return;
        }

        Vector3 step = delta.normalized * moveSpeed * Time.deltaTime;
        if (step.magnitude > delta.magnitude)
        {
            step = delta;
        }
        transform.position = position + step;
        Vector3 flat = new Vector3(delta.x, 0f, delta.z);
        if (flat.sqrMagnitude > 0.0001f)
        {
            transform.rotation = Quaternion.LookRotation(flat);
        }
    }

    private void OnArrive()
    {
        if (movePaths != null)
        {
            pathIndex++;
            Vector3? next = NextPathPoint();
            if (next.HasValue)
            {
                moveTarget = next;
                return;
            }
            movePaths = null;
            moveTarget = null;
            Action finished = onPathFinished;
            onPathFinished = null;
            PlayIdleAction();
            if (finished != null)
            {
                finished();
            }
            return;
        }

        moveTarget = null;
        PlayIdleAction();
    }

    private Vector3? NextPathPoint()
    {
        while (movePaths != null && pathIndex < movePaths.Length)
        {
            if (movePaths[pathIndex] != null)
            {
                return movePaths[pathIndex].transform.position;
            }
            pathIndex++;
        }
        return null;
    }
}

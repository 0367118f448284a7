/*
 * Restarts the Animator's current layer-0 state at a random normalized time between 0 and 1, so
 * separate instances do not move in step.
 */
using UnityEngine;

public class Ran : MonoBehaviour
{
    void Start()
    {
        Animator ani = GetComponent<Animator>();
        AnimatorStateInfo state = ani.GetCurrentAnimatorStateInfo(0);
        int stateId = state.fullPathHash;

        ani.Play(stateId, 0, UnityEngine.Random.Range(0f, 1f));
    }
}

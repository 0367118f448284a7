/*
 * Plays a named animator state on request and does nothing when no animator is assigned.
 */
using UnityEngine;

public class SpecialSkillEventHandler : MonoBehaviour
{
    [SerializeField]
    private Animator animator;

    public void OnPlay(string stateName) {
        if (animator != null) {
            animator.Play(stateName);
        }
    }
}

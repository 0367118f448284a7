/*
 * Plays a named state either on a given Animator or on the one set in the inspector, and does
 * nothing when that Animator is missing.
 */
using UnityEngine;

public class PlayChildAnimator : MonoBehaviour {


    public Animator animatorController;
    public string playStateName;

    public void PlayChildAnimatorState(Animator childAnim, string stateName)
    {
        // An empty state name is ignored as well.
        if (childAnim == null || stateName == string.Empty)
            return;
        childAnim.Play(stateName);
    }

    public void PlayState(string stateName)
    {
        if (animatorController == null)
            return;
        animatorController.Play(stateName);
    }



}

/*
 * Plays a named animator state on the leading hero at index 0 or the supporting hero at index 1,
 * so heros needs two entries.
 */
using UnityEngine;

public class ComboSkillEventHandler : MonoBehaviour {
    [Tooltip("角色")]
    public Animator[] heros;

    public void OnLeadingPlay(string stateName) {
        heros[0].Play(stateName);
    }

    public void OnSupportingPlay(string stateName) {
        heros[1].Play(stateName);
    }
}

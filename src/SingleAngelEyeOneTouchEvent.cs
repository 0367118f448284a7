/*
 * One row in the one-touch summary. SetText sets the label and plays an effect once. The
 * animator's object stays active for the length of the first clip of its controller, then is
 * hidden.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class SingleAngelEyeOneTouchEvent : MonoBehaviour
{
    [SerializeField]
    private UILabel label;

    [SerializeField]
    private Animator animator;

    public void SetText(string text) {
        label.text = text;

        StartCoroutine(PlayEffect());
    }

    IEnumerator PlayEffect() {
        animator.gameObject.SetActive(true);

        animator.Play(0);
        yield return new WaitForSeconds(animator.runtimeAnimatorController.animationClips[0].length);

        animator.gameObject.SetActive(false);
    }
}

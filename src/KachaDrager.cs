/*
 * Lets the player drag an object upward. While dragged, it raises its parent to the pointer's
 * world height. Once the parent's local y exceeds TARGET_Y, it calls the callback given to Init
 * once and deactivates itself.
 */
using System;
using UnityEngine;

public class KachaDrager : MonoBehaviour {
    private const float TARGET_Y = 200f;

    private Animator anim;

    private Action endFunc;

    public void Init(Action _endFunc) {
        gameObject.SetActive(true);
        if (anim == null) {
            anim = GetComponent<Animator>();
        }
        anim.enabled = true;
        // Re-enabling the animator and resetting the parent's local position lets the drag start
        // again from the origin after an earlier run.
        transform.parent.localPosition = Vector3.zero;
        endFunc = _endFunc;
    }

    private void OnDrag() {
        Vector3 pos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,
                                                                 Input.mousePosition.y, 0));
        Vector3 pos2 = transform.parent.position;

        // Only upward moves are followed, and the animator is turned off at that point so it no
        // longer drives the transform.
        if (pos.y > pos2.y) {
            anim.enabled = false;
            pos2.y = pos.y;

            transform.parent.position = pos2;
        }

        if (transform.parent.localPosition.y > TARGET_Y && endFunc != null) {
            endFunc();
            // Cleared so the callback fires only once, even if further drag events arrive.
            endFunc = null;
            gameObject.SetActive(false);
        }
    }
}

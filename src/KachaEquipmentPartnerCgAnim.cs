/*
 * Cycles up to three CG transforms through three slots defined by position and scale. Slot 0 is
 * the front slot: full white and highest depth. The other two slots are gray and drawn behind.
 * ShowCgs parents the CGs, places them in their first slots and starts Rotate. Each cycle waits
 * WAIT_TIME, tweens every CG to its next slot over ROTATE_TIME, swaps depths halfway through, then
 * starts itself again. StopRotate stops the coroutine stored last.
 */
using Holoville.HOTween;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class KachaEquipmentPartnerCgAnim : MonoBehaviour {
    private const float ROTATE_TIME = 1f;
    private const float WAIT_TIME = 1f;
    private const int WIDGET_TOP_DEPTH = 30;

    [SerializeField]
    private Vector3[] position;
    [SerializeField]
    private Vector3[] scale;

    private List<Transform> cgs;
    private List<UIWidget[]> cgWidgets;
    /// <summary>
    /// The i-th CG sits in slot nextIndexs[i].
    /// </summary>
    private int[] nextIndexs;
    private Coroutine rotateCoroutine;

    public void ShowCgs(List<Transform> _cgs) {
        if (_cgs == null || _cgs.Count <= 0) {
            return;
        }

        cgs = _cgs;
        Init();
        StopRotate();
        rotateCoroutine = StartCoroutine("Rotate");
    }

    private void Init() {
        // 雙方原始位置
        nextIndexs = new int[] { 0, 1, 2 };

        // Expects at most three CGs, since nextIndexs has three entries; position and scale need
        // at least three entries too.
        for (int i = 0; i < cgs.Count; i++) {
            CreateUtils.SetParent(cgs[i], transform, position[nextIndexs[i]]);
            cgs[i].localScale = scale[nextIndexs[i]];
            cgs[i].gameObject.SetActive(true);
        }

        #region Widget, Depth, Color
        cgWidgets = new List<UIWidget[]>();

        for (int i = 0; i < cgs.Count; i++) {
            cgWidgets.Add(cgs[i].GetComponentsInChildren<UIWidget>());
        }

        for (int i = 0; i < cgs.Count; i++) {
            cgs[i].localPosition = position[nextIndexs[i]];
            cgs[i].localScale = scale[nextIndexs[i]];
            for (int j = 0; j < cgWidgets[i].Length; j++) {
                if (nextIndexs[i] == 0) {
                    cgWidgets[i][j].color = Color.white;
                } else {
                    cgWidgets[i][j].color = Color.gray;
                }
                // Slot 0 gets depth 30, slot 1 gets 29 and slot 2 gets 28, so the front CG draws
                // on top.
                cgWidgets[i][j].depth = WIDGET_TOP_DEPTH - nextIndexs[i];
            }
        }
        #endregion
    }

    private IEnumerator Rotate() {
        yield return new WaitForSeconds(WAIT_TIME);
        #region change index
        // Example: [0, 1, 2] becomes [1, 2, 0], so the first CG leaves the front for slot 1 and
        // the third CG moves to the front.
        for (int i = 0; i < nextIndexs.Length; i++) {
            nextIndexs[i]++;
            nextIndexs[i] = nextIndexs[i] % nextIndexs.Length;
        }
        #endregion
        #region move
        for (int i = 0; i < cgs.Count; i++) {
            HOTween.To(cgs[i], ROTATE_TIME, new TweenParms().Prop("localPosition", position[nextIndexs[i]])
                .Ease(EaseType.EaseOutQuad));

            HOTween.To(cgs[i], ROTATE_TIME, new TweenParms().Prop("localScale", scale[nextIndexs[i]])
                .Ease(EaseType.EaseOutQuad));

            for (int j = 0; j < cgWidgets[i].Length; j++) {
                if (nextIndexs[i] == 0) {
                    HOTween.To(cgWidgets[i][j], ROTATE_TIME, new TweenParms().Prop("color", Color.white)
                        .Ease(EaseType.EaseOutQuad));
                } else {
                    HOTween.To(cgWidgets[i][j], ROTATE_TIME, new TweenParms().Prop("color", Color.gray)
                        .Ease(EaseType.EaseOutQuad));
                }
            }
        }
        #endregion

        #region change depth
        // Depths change at 0.5 s, halfway through the tweens, so the draw order flips while the
        // CGs pass each other.
        float setDepthTime = ROTATE_TIME / 2f;

        yield return new WaitForSeconds(setDepthTime);

        for (int i = 0; i < cgs.Count; i++) {
            for (int j = 0; j < cgWidgets[i].Length; j++) {
                cgWidgets[i][j].depth = WIDGET_TOP_DEPTH - nextIndexs[i];
            }
        }

        yield return new WaitForSeconds(ROTATE_TIME - setDepthTime);
        #endregion

        // Each cycle starts a fresh coroutine and stores it, so StopRotate always stops the one
        // that is currently running.
        rotateCoroutine = StartCoroutine(Rotate());
    }

    public void StopRotate() {
        if (rotateCoroutine != null) {
            StopCoroutine(rotateCoroutine);
        }
    }
}

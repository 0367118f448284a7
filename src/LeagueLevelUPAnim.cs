/*
 * Plays a short league level-up animation and then runs a follow-up action. A single instance is
 * kept in a static field: OpenByResources reuses it or loads a new one through FrontView, and
 * OpenByScene starts a timer that runs the action after 1.3 s and destroys the object 0.5 s later,
 * which clears the static field.
 */
using System;
using System.Collections;
using UnityEngine;

public class LeagueLevelUPAnim : FrontView
{
    private static LeagueLevelUPAnim inst;

    private Action showNextAction;

    private Coroutine waitCoroutine;

    private void Awake()
    {
        LeagueLevelUPAnim.inst = this;
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        LeagueLevelUPAnim.inst = null;
    }

    public static void OpenByResources(GameObject parent, Action nextAction)
    {
        if (LeagueLevelUPAnim.inst == null)
        {
            FrontView.GetFrontView<LeagueLevelUPAnim>(delegate (LeagueLevelUPAnim messageWin)
            {
                messageWin.OpenByScene(parent, nextAction);
            });
        }
        else
        {
            LeagueLevelUPAnim.inst.OpenByScene(parent, nextAction);
        }
    }

    protected void OpenByScene(GameObject parent, Action nextAction)
    {
        // The previous timer is stopped, and its action, if it has not run yet, is run right away
        // so that no queued action is lost.
        if (this.waitCoroutine != null)
        {
            base.StopCoroutine(this.waitCoroutine);
        }
        Action pendingAction = this.showNextAction;
        this.showNextAction = nextAction;
        if (pendingAction != null)
        {
            pendingAction();
        }
        base.Open(parent.transform, new Vector3?(Vector3.zero));
        this.waitCoroutine = base.StartCoroutine(this.WaitNextActionAndClose());
    }

    private IEnumerator WaitNextActionAndClose()
    {
        // The action runs 1.3 s after opening and the object is destroyed 0.5 s after that, about
        // 1.8 s in all.
        yield return new WaitForSeconds(1.3f);
        if (this.showNextAction != null)
        {
            this.showNextAction();
            this.showNextAction = null;
        }
        yield return new WaitForSeconds(0.5f);
        UnityEngine.Object.Destroy(base.gameObject);
        yield break;
    }
}

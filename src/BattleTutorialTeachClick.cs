/*
 * Handles taps on a tutorial page in one of three modes. Next and Close pages keep their
 * BoxCollider off for one second after Start, so taps that come too early are ignored. Next swaps
 * to NextPage; Close hides the page and reports tutorialStageClose through
 * BattleTutorialTeach.ClosePage. WaitFinish pages report tutorialStageClose right away in Start,
 * then hide themselves once the current stage equals tutorialStageWaitFinish. onStartEvent runs at
 * the end of Start.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleTutorialTeachClick : MonoBehaviour
{
    public enum type {Next,Close,WaitFinish}
    public type PageType = type.Close;
    public BattleTutorialProcess.tutorialStage teachPage;
    public GameObject ThisPage;
    public GameObject NextPage;
    public BattleTutorialProcess.tutorialStage tutorialStageClose;
    public BattleTutorialProcess.tutorialStage tutorialStageWaitFinish;
    BattleTutorialStageManager stageManager;
    /// <summary>
    /// Seconds left before the collider is enabled; it is counted down only while positive, so the
    /// collider is enabled once.
    /// </summary>
    float delay = 1;
    public List<EventDelegate> onStartEvent = new List<EventDelegate>();
    void Start()
    {
        stageManager = (BattleTutorialStageManager)StageManager.instance;
        if (PageType == type.Next || PageType == type.Close)
        {
            GetComponent<BoxCollider>().enabled = false;
        }
        else
        {
            // A WaitFinish page sets the stage and hides the mask at once, without waiting for a
            // tap.
            BattleTutorialTeach.Instance.ClosePage(tutorialStageClose);
        }
        EventDelegate.Execute(onStartEvent);
    }

    void Update()
    {
        if (PageType == type.Next || PageType == type.Close)
        {
            if (delay > 0)
            {
                delay -= Time.deltaTime;
                if (delay <= 0)
                {
                    GetComponent<BoxCollider>().enabled = true;
                }
            }
        }
        else if (stageManager.tutorialEvent.Now == tutorialStageWaitFinish)
        {
            ThisPage.SetActive(false);
        }
    }

    void OnClick()
    {
        if (PageType == type.Next)
        {
            NextPage.SetActive(true);
            ThisPage.SetActive(false);
        }
        else if (PageType == type.Close)
        {
            ThisPage.SetActive(false);
            BattleTutorialTeach.Instance.ClosePage(tutorialStageClose);
        }
    }
}

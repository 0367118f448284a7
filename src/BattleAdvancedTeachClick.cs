/*
 * Steps a tutorial page through its dialogue boxes on clicks. Start runs the configured start
 * events, shows only the first dialogue and disables the BoxCollider. Update re-enables the
 * collider 0.3 seconds later, so each click has to wait out that delay. Clicks move to the next
 * dialogue until the last one, then open NextPage and record Step as the stage's current step.
 * With no NextPage, the page stays up with its collider off until the stage manager reaches Step,
 * and then Update hides it.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Battle.Controller;
using Assets.Scripts.Battle.Controller.ActorPackage;

public class BattleAdvancedTeachClick : MonoBehaviour
{
    [Tooltip("當前頁面")]
    public GameObject ThisPage;

    [Tooltip("對話群組 可不填:下一頁模式 或 等待狀態模式")]
    public GameObject[] DialogueGrop;

    [Tooltip("下一頁 可不填:執行完對話群組 進入等帶狀態")]
    public GameObject NextPage;
    [Tooltip("NextPage==null 做為等等待步驟用,!= null 做為結束時更新為此步驟")]
    public BattleAdvancedProcess.battleAdvancedStage Step;
    /// <summary>
    /// Index of the dialogue currently shown; only OnClick advances it.
    /// </summary>
    private int pageIndex = 0;

    private BattleAdvancedStageManager stageManager;

    [Tooltip("開始時所需要執行的東西")]
    public List<EventDelegate> onStartEvent = new List<EventDelegate>();

    /// <summary>
    /// Seconds left before the collider is enabled again; reset to 0.3 on each dialogue advance.
    /// </summary>
    private float delay = 0.3f;
    private void Start()
    {
        // The cast requires StageManager.instance to be a BattleAdvancedStageManager.
        stageManager = (BattleAdvancedStageManager) StageManager.instance;
        this.GetComponent<BoxCollider>().enabled = false;

        EventDelegate.Execute(onStartEvent);
        if (DialogueGrop.Length!= 0)
        {
           
            DialogueGrop[0].SetActive(true);
            for (var i = 1; i < DialogueGrop.Length; i++)
            {
                DialogueGrop[i].SetActive(false);
            }
        }
        
    }

    private void Update()
    {
        // Example with three dialogues and no NextPage: at pageIndex 0 and 1 the countdown branch
        // runs. At 2, 2 + 1 is not below 3, so the waiting branch runs instead.
        if ((DialogueGrop.Length!=0 && pageIndex + 1 < DialogueGrop.Length) || NextPage!= null)
        {
            if (delay > 0)
            {
                delay -= Time.deltaTime;

                if (delay <= 0)
                {
                    this.GetComponent<BoxCollider>().enabled = true;
                }
            }
        }
        else if (stageManager.AdvancedEvent.Now == this.Step)
        {
            ThisPage.SetActive(false);
        }

    }

    private void OnClick()
    {
        if (DialogueGrop.Length != 0 &&  pageIndex + 1 < DialogueGrop.Length)//如果有Group且目前不是最後一個 則開啟下一個對話框
        {
            // The collider is disabled until the 0.3 second countdown in Update runs out again.
            this.GetComponent<BoxCollider>().enabled = false;

            delay = 0.3f;
            DialogueGrop[pageIndex].SetActive(false);
            DialogueGrop[pageIndex + 1].SetActive(true);

            pageIndex = pageIndex + 1;
        }
        else if(NextPage != null)//否則如果有Page 則開啟下一個Page
        {
            NextPage.SetActive(true);
            this.ThisPage.SetActive(false);
            // None leaves the stage's current step unchanged when moving to NextPage.
            if (Step != BattleAdvancedProcess.battleAdvancedStage.None)
            {
                stageManager.AdvancedEvent.Now = Step;
                
            }
        }
        else//都沒有 依然擋住
        {
            this.GetComponent<BoxCollider>().enabled = false;
        }
    }
}

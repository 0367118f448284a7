/*
 * Drives in-battle tutorial tips. ShowTutorialTipActive shows or hides a tip from the list and
 * gives it a callback; picking tip 0 hides the mode UI, and while Index is 0 the soul effect UIs
 * follow the soul bar's top every frame. DragTutorial and ChangeHeroTutorial start coroutines that
 * close the round's door, spawn and pause its monsters and resume the hero. Each coroutine waits
 * for its condition and then for the stage enemy count to reach zero before moving the tip to its
 * next page. ChangeHeroProcess sets the hero's AI run flag by control type and starts the change
 * on the second icon.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

public class TutorialTipManager : MonoBehaviour
{
    [Tooltip("教學提示列表")]
    public TutorialTipObject[] TutorialTipList;
    public GameObject[] SoulEffectUIs;
    private int Index = -1;

    public void ShowTutorialTipActive(int tipIndex , bool show , System.Action action = null)
    {
        // -1 means no tip; the method returns without changing Index.
        if (tipIndex == -1)
        {
            return;
        }

        if (TutorialTipList[tipIndex] == null)
        {
            return;
        }
        // Index is set even when the tip is hidden, so picking tip 0 keeps the soul effect
        // tracking on.
        Index = tipIndex;
        if(Index==0) BattleView.instance.modeUI.gameObject.SetActive(false);

        TutorialTipList[tipIndex].gameObject.SetActive(show);
        // The callback is replaced on every call, including with null.
        TutorialTipList[tipIndex].action = action;
    }

    void Update() {
        if (BattleView.instance != null && Index == 0)
        {
            SetSoulEffectUI();
   
        }
    
    }

    void SetSoulEffectUI() {
        foreach (var ui in SoulEffectUIs) {
            ui.transform.position = BattleView.instance.skillUI.soulTop.gameObject.transform.position;
        }
    }

    public void SetFeverMax() {
        ActorManager.instance.GetUseHero().GetModel().MaxFever();
    }

    public void DragTutorial(GameObject UIObject,TutorialTipObject tipObject)
    {
        StartCoroutine(DragTutorialProcess(UIObject, () =>
        {
            tipObject.NextPage();
            // The mode UI hidden when tip 0 was picked is shown again once the drag lesson ends.
            BattleView.instance.modeUI.gameObject.SetActive(true);
        }));
    }

    IEnumerator DragTutorialProcess(GameObject UIObject, System.Action endAction)
    {
        var stageManager = StageManager.instance;
        var stageModel = stageManager.stageModel;

        //取得battleservice
        var battleService = TeldatiaModuleManager.dataModule.battleService;

        RoundData roundData = stageModel.GetCurrentRoundData();

        stageManager.DoorControl(roundData.closerDoor, StageManager.CloseDoor);

        stageManager.BornMonsters(roundData);
        // All monsters are paused and only the hero is resumed.
        stageManager.PauseAllMonsters();
        ActorManager.instance.GetUseHero().Resume();

        // Checked once per frame until the hero is in fever; then the given UI object is hidden.
        while (!ActorManager.instance.GetUseHero().IsFever())
        {
            yield return null;
        }

        UIObject.SetActive(false);
        var enemyCount = ActorManager.instance.GetInStageEnemyList(1);

        // Polled once per frame until Count() reaches zero, after which the end action runs.
        while (enemyCount.Count() > 0)
        {
            yield return null;
        }

        if (endAction != null)
        {
            endAction();
        }

    }

    public void OnClickChangeModeBtn() {
        BattleView.instance.modeUI.OnClickChangeMode();
    }

    public void ChangeHeroTutorial(TutorialTipObject tipObject) {
        StartCoroutine(ChangeHeroTutorialProcess(tipObject, () =>
        {
            tipObject.NextPage();
        }));
    }

    public IEnumerator ChangeHeroTutorialProcess(TutorialTipObject tipObject, System.Action endAction) 
    {
        var stageManager = StageManager.instance;
        var stageModel = stageManager.stageModel;

        //取得battleservice
        var battleService = TeldatiaModuleManager.dataModule.battleService;

        RoundData roundData = stageModel.GetCurrentRoundData();

        stageManager.DoorControl(roundData.closerDoor, StageManager.CloseDoor);

        var friendHero = ActorManager.instance.GetFriend();
        if (friendHero != null)
        {
            // The friend hero, if present, stays paused for the lesson and is resumed only after
            // the enemies are cleared.
            friendHero.Pause();
        }

        stageManager.BornMonsters(roundData);
        stageManager.PauseAllMonsters();

        var thisHero = ActorManager.instance.GetUseHero();
        // The hero's AI isRun flag is cleared before the hero is resumed.
        thisHero.aiControll.isRun = false;
        thisHero.Resume();

        // Waits until the tip shows its last page: with 3 pages the loop ends at page index 2.
        while (tipObject.tipObjectPageInt < tipObject.tipPage.Length - 1)
        {
            yield return null;
        }
        var enemyCount = ActorManager.instance.GetInStageEnemyList(1);

        while (enemyCount.Count() > 0)
        {
            yield return null;
        }

        if (friendHero != null)
        {
            friendHero.Resume();
        }

        if (endAction != null)
        {
            endAction();
        }
    }

    public void ChangeHeroProcess() {
        var thisHero = ActorManager.instance.GetUseHero();
        // isRun is true for every control type except Joystick.
        if (Assets.Scripts.Battle.Model.OutSideData.ControlType != (int)Assets.Scripts.Battle.Model.OutSideData.ControllerType.Joystick)
        {
            thisHero.aiControll.isRun = true;
        }
        else
        {
            thisHero.aiControll.isRun = false;
        }

        // Uses the second hero icon; the change runs only if that slot is not null.
        var changeObject = BattleView.instance.actorUI.icons[1];
        if (changeObject != null)
        {
            changeObject.TutorialChangeHero();
        }
    }
}

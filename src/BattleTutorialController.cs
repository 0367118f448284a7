/*
 * Screens battle input events for the first tutorial, passes the ones it allows to the base
 * controller, and then moves the tutorial stage on when the event is the one the current lesson
 * teaches. SetStageManager supplies the process whose Now stage is read and written here.
 * ReInstance takes the shared instance only if none is set, and turns input off until isActivation
 * is set.
 */
using System;

using Assets.Scripts.Battle.Controller;
using Assets.Scripts.Battle.Event;

/// <summary>
/// Battle controller of the first battle tutorial. Input passes only while the tutorial lets the
/// player act (isActivation); hero switching, the ultimate and the control toggle wait for the
/// ultimate lesson. Doing what a lesson teaches (move, roll, ultimate) finishes that lesson.
/// </summary>
public class BattleTutorialController : BattleController
{
    private BattleTutorialStageManager stageManager;

    public bool isActivation;

    public void ReInstance()
    {
        if (instance == null)
            instance = this;

        isActivation = false;
    }

    public void SetStageManager(BattleTutorialStageManager _stageManager)
    {
        this.stageManager = _stageManager;
    }

    public override void OnNotification(object sender, EventArgs e)
    {
        if (StageManager.instance != null && StageManager.instance.isEndGame)
        {
            return;
        }
        if (!isActivation)
        {
            return;
        }

        string action = e.ToString();
        BattleTutorialProcess process = stageManager != null ? stageManager.tutorialEvent : null;
        // With no stage manager or no process, now is None and every stage check below is skipped.
        BattleTutorialProcess.tutorialStage now = process != null ? process.Now : BattleTutorialProcess.tutorialStage.None;

        // Actions match only when e.ToString() equals the enum member's name.
        bool isLateAction = action == NormalEventArgs.Action.ChangeHero.ToString()
            || action == NormalEventArgs.Action.Ult.ToString()
            || action == NormalEventArgs.Action.ChangeControlType.ToString();
        // This relies on the enum's order: every stage declared before Ult blocks these three
        // actions. During Move, for example, an Ult tap is dropped and never reaches the base
        // controller.
        if (isLateAction && process != null && now < BattleTutorialProcess.tutorialStage.Ult)
        {
            return;
        }

        base.OnNotification(sender, e);

        if (process == null)
        {
            return;
        }
        // now was read before the base call, so the stage the event arrived in decides the step.
        if (now == BattleTutorialProcess.tutorialStage.Move
            && (action == NormalEventArgs.Action.JoystickMove.ToString() || action == NormalEventArgs.Action.FingerDown.ToString()))
        {
            process.Now = BattleTutorialProcess.tutorialStage.MoveFinish;
        }
        else if (now == BattleTutorialProcess.tutorialStage.Roll
            && (action == NormalEventArgs2.Action.RollButtonDown.ToString() || action == NormalEventArgs.Action.DoubleDown.ToString()))
        {
            process.Now = BattleTutorialProcess.tutorialStage.RollFinish;
        }
        else if (now == BattleTutorialProcess.tutorialStage.Ult && action == NormalEventArgs.Action.Ult.ToString())
        {
            process.Now = BattleTutorialProcess.tutorialStage.UltFinish;
        }
    }
}

/*
 * Runs the Trial Tower battle UI in place of the generic battle view, with fields copied over from
 * that view by TrialTowerBattleViewTop. Initialize stores the battle info in the model, creates a
 * TrialTowerStageManager and awaits its loading, then wires the pause buttons. It also swaps the
 * soul bar for a trial-tower fever component, adds a second fever component for defenders, and
 * sets up hardware-back handling. The stage manager is shared by the quit, auto-pause and cleanup
 * paths, and OnDestroy clears the static instance and restores the time scale. Most UI pieces live
 * on the linked TrialTowerBattleViewTop, which must be assigned before Initialize runs.
 */
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

using Assets.Scripts.Battle;
using Assets.Scripts.Battle.View;
using Assets.Scripts.Battle.Model;
using Assets.Scripts.Battle.Controller;
using Assets.Scripts.Battle.Event;
using Assets.Scripts.Battle.View.Effect;
using Assets.Scripts.Battle.Controller.ActorPackage;

public class TrialTowerBattleView : BattleView
{
    [HideInInspector]
    public TrialTowerBattleViewTop trialTowerBattleViewTop;
    [HideInInspector]
    public List<GameObject> BottomHpSpList = new List<GameObject>();
    public BattleFeverTime defendersFever;

    private TrialTowerStageManager stageManager;

    /// <summary>
    /// Claims the static instance only when no view holds it, so an existing instance is not
    /// overwritten.
    /// </summary>
    public void ReInstance()
    {
        if (instance == null)
            instance = this;
    }

    public override IEnumerator Initialize(object param)
    {
        //for every tower
        CommonBattleInfo comebatInfo = (CommonBattleInfo)param;
        MissionData missionData = (MissionData)comebatInfo.param;
        // The model data must be set before the stage manager loads, since loading reads the
        // battle model.
        GetBattleModel().SetData(comebatInfo);
        yield return StartCoroutine(BattleInitializer());
        SetClickedButton();
        //for TrialTower
        CreateFever();
        AddBackComponents();
        // ReadyRoutine is started but not awaited, so Initialize finishes before the ready
        // sequence does.
        StartCoroutine(stageManager.ReadyRoutine());
    }

    public IEnumerator BattleInitializer()
    {
        // The stage manager gets its own GameObject; OnDestroy destroys that object along with
        // this view.
        stageManager = new GameObject("StageManager").AddComponent<TrialTowerStageManager>();
        yield return StartCoroutine(stageManager.BattleLoading());
    }

    void OnDestroy()
    {
        instance = null;
        // Restores normal time, so that a battle destroyed while slowed or paused does not leave
        // the game frozen.
        Time.timeScale = 1;
        if (stageManager != null)
        {
            DestroyImmediate(stageManager.gameObject, true);
        }
    }

    /// <summary>
    /// Shows or hides the battle controls together; the old pause button and old timer are always
    /// hidden, whatever the value of active.
    /// </summary>
    public override void SetClickedUIActived(bool active)
    {
        // Skips unassigned UI pieces, so a missing reference only leaves that piece unchanged.
        System.Action<GameObject, bool> CanActivedAction = (GameObject obj, bool _out) =>
        {
            if (obj != null) { obj.SetActive(_out); }
        };

        // 大招
        CanActivedAction(skillUI.ultSkillBtnTop, active);

        //換模式按鈕
        CanActivedAction(stageUI.changeModeBtnTop, active);

        //敵我英雄資訊
        CanActivedAction(trialTowerBattleViewTop.revalIconTop, active);

        //暫停按鈕
        CanActivedAction(pauseUI.pauseButton, false);
        // The Trial Tower pause button follows active, replacing the base pause button hidden just
        // above.
        CanActivedAction(trialTowerBattleViewTop.pauseButton.gameObject, active);

        //舊倒數計時盒子
        CanActivedAction(stageUI.timeAlarm.gameObject, false);

        //新倒數計時盒子
        CanActivedAction(trialTowerBattleViewTop.timeStatus, active);

        //魂分量
        CanActivedAction(skillUI.soulTop, active);

        //下方兩個英雄
        foreach (var item in BottomHpSpList)
        {
            // Entries added to BottomHpSpList are toggled in the same way as the fixed controls.
            CanActivedAction(item, active);
        }

        //頭像列
        CanActivedAction(actorUI.gameObject, active);

        //攻守方式(Touch,Joystrick)
        modeUI.SetShow(active);

    }

    public void SetClickedButton()
    {
        EventDelegate.Add(trialTowerBattleViewTop.pauseButton.onClick, OnClickPauseButton);//暫停按鈕
        EventDelegate.Add(trialTowerBattleViewTop.pauseWindowQuitBtn.onClick, OnClickQuitGame);//暫停頁面中放棄
        // The pause window's back button shares the pause handler, so both buttons go through
        // PauseGame's callback to set the window's visibility.
        EventDelegate.Add(trialTowerBattleViewTop.pauseWindowBackBtn.onClick, OnClickPauseButton);//暫停頁面的back
    }

    public void ShowTimeAlarm(bool ishow)
    {
        trialTowerBattleViewTop.trialTowerTimeAlarm.gameObject.SetActive(ishow);
    }

    public void InitAlarm(float _time, System.Action _timeOverAction)
    {
        trialTowerBattleViewTop.trialTowerTimeAlarm.InitAlarm(_time, _timeOverAction);
    }

    /// <summary>
    /// 更新下方英雄
    /// </summary>
    public void UpdateEnemyHeroIcon(Hero[] heros)
    {
        HeroIcon[] icons = trialTowerBattleViewTop.revalIcons;
        // Loops over heros and indexes icons by the same position, so revalIcons needs at least as
        // many entries as heros. A null hero hides its icon, while a null icon slot is skipped.
        for (int i = 0; i < heros.Length; i++)
        {
            var icon = icons[i];
            if (icon == null) continue;
            if (heros[i] == null)
                icon.gameObject.SetActive(false);
            else
            {
                icon.UpdateHeroIcon(heros[i]);
                icon.gameObject.SetActive(true);
            }
        }
    }

    public void OnClickQuitGame()
    {
        // Global time is resumed before the stage manager quits, so the quit sequence does not run
        // while time is paused.
        TeldatiaModuleManager.timeModule.ResumeGlobalTime();
        trialTowerBattleViewTop.pauseWindow.SetActive(false);
        stageManager.QuitGame();
    }

    public void OnClickPauseButton()
    {
        PauseGame((b) =>
        {
            // PauseGame supplies the flag that decides whether the pause window is shown.
            trialTowerBattleViewTop.pauseWindow.SetActive(b);
        });
    }

    public void CreateFever()
    {
        BattleFeverTime battleFeverTime = skillUI.soulBar.GetComponent<BattleFeverTime>();
        // Replaces the soul bar's BattleFeverTime with a TrialTowerBattleFeverTime: public fields
        // are copied to the new component, the old one is destroyed, and skillUI.soulBar is
        // pointed at the new one.
        TrialTowerBattleFeverTime trialFever = skillUI.soulBar.gameObject.AddComponent<TrialTowerBattleFeverTime>();
        FieldInfo[] fields = battleFeverTime.GetType().GetFields();
        GUIModule.CopyField(battleFeverTime, trialFever);
        Destroy(battleFeverTime);
        skillUI.soulBar = trialFever;

        // The defending side's fever component sits on this view's own GameObject and has no
        // copied fields.
        defendersFever = gameObject.AddComponent<TrialTowerBattleFeverTime>();
    }

    public BattleFeverTime GetBattleFeverTime(Hero hero)
    {
        // Heroes in group 1 use the on-screen soul bar; heroes in every other group share
        // defendersFever.
        if(hero.group == 1)
        {
            return skillUI.soulBar;
        }
        else
        {
            return defendersFever;
        }
    }

    public void DisplayHitText(int value)
    {
        // The value is ignored; the hit counter is simply hidden.
        hitUI.SetActiveHit(false);
    }

    public void ShowActiveVictory()
    {
        if (trialTowerBattleViewTop.trialTowerVictory != null)
        {
            trialTowerBattleViewTop.trialTowerVictory.SetActive(true);
        }
    }

    public void ShowActiveLose()
    {
        if (trialTowerBattleViewTop.trialTowerLose != null)
        {
            trialTowerBattleViewTop.trialTowerLose.SetActive(true);
        }
    }


    /// <summary>
    /// Registered as the back-screen pause event, so the back key only opens the pause window when
    /// CanAutoPauseGame allows it.
    /// </summary>
    void PauseGameFromPause()
    {
        if (CanAutoPauseGame())
        {
            OnClickPauseButton();
        }
    }

    bool CanAutoPauseGame()
    {
        // Returns false if time is already paused, if there is no stage manager yet, or if the
        // stage manager has disabled auto-pause.
        if (TeldatiaModuleManager.timeModule.IsGlobalPaused)
        {
            return false;
        }

        if (stageManager == null)
        {
            return false;
        }


        if (!stageManager.canAutoPause)
        {
            return false;
        }

        return true;
    }

    private void AddBackComponents()
    {
        BackButtonCheck check = null;

        // Makes sure the pause button has a BackButtonCheck and that this view has a
        // BackScreenEvent wired to PauseGameFromPause. An existing BackScreenEvent is reused
        // rather than duplicated.
        if (trialTowerBattleViewTop.pauseButton != null)
        {
            check = trialTowerBattleViewTop.pauseButton.GetComponent<BackButtonCheck>();
            if (check == null)
            {
                check = trialTowerBattleViewTop.pauseButton.gameObject.AddComponent<BackButtonCheck>();
            }

            var screenEvent = gameObject.GetComponent<BackScreenEvent>();
            if (screenEvent == null)
            {
                screenEvent = gameObject.gameObject.AddComponent<BackScreenEvent>();
                screenEvent.SetupPauseEvent(PauseGameFromPause);
            }
            else
            {
                screenEvent.SetupPauseEvent(PauseGameFromPause);
            }
        }

        if (trialTowerBattleViewTop.pauseWindow != null)
        {
            // The pause window's back button is found by its child name "BtnBack"; if it is
            // absent, no check is added to it.
            var backButton = trialTowerBattleViewTop.pauseWindow.transform.FindChild("BtnBack");
            if (backButton != null)
            {
                check = backButton.gameObject.GetComponent<BackButtonCheck>();
                if (check == null)
                {
                    check = backButton.gameObject.AddComponent<BackButtonCheck>();
                }
            }

            // Moves the pause window under a new UIPanel with depth 2100, placed under the
            // window's old parent. NGUI draws higher-depth panels on top, so the window renders
            // above lower panels.
            var uiPanel = NGUITools.AddChild<UIPanel>(trialTowerBattleViewTop.pauseWindow.transform.parent.gameObject);
            uiPanel.depth = 2100;
            trialTowerBattleViewTop.pauseWindow.transform.parent = uiPanel.transform;
        }
    }
}

/*
 * Wires the battle pause UI, which has a plain pause window and a star-condition pause window.
 * Start hooks the pause, back and quit buttons to handlers, then waits for mission data to fill
 * the star texts and, in normal battles, add Android back-key support. OnClickPauseButton flips a
 * shared isPause flag that drives Time.timeScale and shows whichever window matches the mission's
 * star mode. OnClickQuitGame resets that flag and the time scale before tearing down the stage and
 * reporting the break to the mission service.
 */
using Assets.Scripts.Battle.Controller;
using Assets.Scripts.Battle.Event;
using Assets.Scripts.Battle.Model;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Battle.View.BattleUI
{
    public class PauseUIView : BaseComponet
    {
        public GameObject pauseButton;

        public GameObject pauseWindow;

        public UIButton pauseWindowQuitBtn;

        public UIButton pauseWindowBackBtn;

        public GameObject starPauseWindow;

        public UIButton starPauseWindowQuitBtn;

        public UIButton starPauseWindowBackBtn;

        public UILabel[] starPauseWindowTexts;

        public GameObject[] starPauseWindowStars;

        public GameObject panel;

        /// <summary>
        /// Pause state shared by the toggle and quit handlers; it tracks whether this component set
        /// timeScale to 0.
        /// </summary>
        private bool isPause;

        /// <summary>
        /// Runs as a coroutine because mission data may not be in the model yet; it polls once per
        /// frame until it appears, adds the back-button hookup and fills the star window once, then
        /// stops.
        /// </summary>
        IEnumerator Start()
        {
            // Both back buttons reuse the toggle handler, so they resume and hide a window the
            // same way the pause button opened it.
            EventDelegate.Add(pauseButton.GetComponent<UIButton>().onClick, OnClickPauseButton);
            EventDelegate.Add(pauseWindowQuitBtn.onClick, OnClickQuitGame);
            EventDelegate.Add(pauseWindowBackBtn.onClick, OnClickPauseButton);

            EventDelegate.Add(starPauseWindowQuitBtn.onClick, OnClickQuitGame);
            EventDelegate.Add(starPauseWindowBackBtn.onClick, OnClickPauseButton);

            // Registers the battle controller as a listener of this component's notifications.
            addNotify(BattleController.instance.OnNotification);
            while (true)
            {
                if (BattleModel.instance.missionData != null)
                {
                    // The battle type is set with the mission data, and the hookup reads it too.
                    if (BattleModel.instance.battleType == CommonBattleType.Battle)
                    {
                        AddBackComponents();
                    }
                    SetStarPauseWindowInfo(BattleModel.instance.missionData);
                    yield break;
                }
                yield return null;
            }
        }

        public void SetShow(bool show)
        {
            panel.SetActive(show);
        }

        /// <summary>
        /// Does nothing unless the mission shows stars. The three conditions are taken in a fixed
        /// order, but the loop runs over starPauseWindowTexts by its own length, so there should be
        /// no more than three labels. A null condition logs an error and leaves that label's text
        /// unchanged.
        /// </summary>
        public void SetStarPauseWindowInfo(MissionData missionData)
        {
            if (missionData.IsShowStar())
            {
                var battle = missionData.battle;
                ThreeStarRuleData[] ThreeStars = new ThreeStarRuleData[] { battle.firstStarCondition, battle.secondStarCondition, battle.thirdStarCondition };
                for (int i = 0; i < starPauseWindowTexts.Length; i++)
                {
                    if (ThreeStars[i] == null)
                    {
                        Debug.LogError(string.Format("請檢查:戰鬥({0}),三星條件第({1})個條件是Null", battle.id, i));
                    }
                    else
                    {
                        starPauseWindowTexts[i].text = ThreeStars[i].description;
                    }
                }

                // Each star object is shown when the matching entry of the mission's rank result
                // is true.
                for (int i = 0; i < starPauseWindowStars.Length; i++)
                {
                    starPauseWindowStars[i].SetActive(missionData.MissionRank()[i]);
                }
            }
        }

        public void OnClickPauseButton()
        {
            //不能暫停多人戰鬥
            if (BattleModel.instance.battleType == CommonBattleType.Cobattle)
            {
                return;
            }
            // Toggles instead of setting, so one handler serves both pause and resume: the first
            // press sets timeScale to 0 and the next press sets it back to 1.
            isPause = !isPause;
            if (isPause)
            {
                Time.timeScale = 0f;
            }
            else
            {
                Time.timeScale = 1f;
            }

            //星星戰鬥打開暫停視窗和我們所需求的界面不一樣
            if (BattleModel.instance.missionData.IsShowStar())
            {
                starPauseWindow.SetActive(isPause);
            }
            else
            {
                pauseWindow.SetActive(isPause);
            }
        }

        /// <summary>
        /// Clears the pause state and time scale first, since a window may be open with timeScale
        /// at 0. It then sends the lose packet, hides the battle view, destroys the stage and calls
        /// BattleBreak, in that order.
        /// </summary>
        public void OnClickQuitGame()
        {
            isPause = false;
            Time.timeScale = 1f;
            StageManager.instance.SendLosePacket();
            BattleView.instance.gameObject.SetActive(false);
            StageManager.instance.Destory();
            TeldatiaModuleManager.dataModule.missionService.BattleBreak();
        }
        #region Android返回鍵相關
        /// <summary>
        /// 供在安卓後退鍵按下時進行相應處理
        /// </summary>
        public void PauseGameFromPause()
        {
            // While the global time module is paused the back key is ignored, so this local pause
            // does not stack on the global one.
            if (TeldatiaModuleManager.timeModule!=null&&TeldatiaModuleManager.timeModule.IsGlobalPaused)
            {
                return;
            }
            OnClickPauseButton();
        }
        /// <summary>
        /// 添加安卓後退鍵功能，依賴於BackButtonCheck.cs檢查是否有相應組件，不存在則添加
        /// </summary>
        protected void AddBackComponents()
        {
            // The back-key hookup is added only when a pause button exists. A BackScreenEvent on
            // this object is created if missing, and in both cases its pause event is set to
            // PauseGameFromPause.
            BackButtonCheck bbCheck = null;
            if(pauseButton!=null)
            {
                bbCheck = pauseButton.GetComponent<BackButtonCheck>();
                if (bbCheck == null)
                {
                    bbCheck = pauseButton.AddComponent<BackButtonCheck>();
                }
                BackScreenEvent backEvent = this.gameObject.GetComponent<BackScreenEvent>();
                if (backEvent == null)
                {
                    backEvent = this.gameObject.AddComponent<BackScreenEvent>();
                    backEvent.SetupPauseEvent(PauseGameFromPause);
                }
                else
                {
                    backEvent.SetupPauseEvent(PauseGameFromPause);
                }
            }
           
            // Only the window matching the star mode is moved. It goes under a new child UIPanel
            // of its former parent with depth 2100, so it draws in its own panel at that depth.
            if(BattleModel.instance.missionData.IsShowStar())
            {
                UIPanel pausePanel=NGUITools.AddChild<UIPanel>(starPauseWindow.transform.parent.gameObject);
                pausePanel.depth = 2100;
                starPauseWindow.transform.parent = pausePanel.transform;
            }
            else
            {
                UIPanel pausePanel=NGUITools.AddChild<UIPanel>(pauseWindow.transform.parent.gameObject);
                pausePanel.depth = 2100;
                pauseWindow.transform.parent = pausePanel.transform;
            }
        }
        #endregion


    }
}

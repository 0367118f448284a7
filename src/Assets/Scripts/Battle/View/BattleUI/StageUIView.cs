/*
 * Holds the battle's stage-level overlays: victory, game over, time up, node name, battle start
 * and final round banners, the lose window, the attack-mode buttons and a time alarm. Each method
 * toggles one of these, and several also play a fixed sound effect. Start registers the battle
 * controller as a listener. Null checks guard the optional banners, while the others, such as
 * victoryEffect and the mode buttons, must be assigned.
 */
using Assets.Scripts.Battle.Controller;
using Assets.Scripts.Battle.Event;
using Assets.Scripts.Battle.Model;
using UnityEngine;

namespace Assets.Scripts.Battle.View.BattleUI
{
    public class StageUIView:BaseComponet
    {
        public GameObject victoryEffect;
        public GameObject gameover;
        public GameObject timeUp;

        public UILabel NodeName;
        public UILabel NodeNameTitle;
        public GameObject NodeNametop;
        public GameObject Final_Round;
        public GameObject BattleStart;
        public GameObject LoseWindow;
        public GameObject changeModeBtnTop;
        public UIButton autoAttackMode;
        public UIButton halfAttackMode;
        public Alarm timeAlarm;
        public GameObject panel;

        /// <summary>
        /// Fixed duration in seconds returned by SetActiveVictory, both when showing and when
        /// hiding.
        /// </summary>
        private float victoryTime=2f;

        private void Start()
        {
            addNotify(BattleController.instance.OnNotification);
        }

        public void SetShow(bool show)
        {
            panel.SetActive(show);
        }

        /// <summary>
        /// The fail sound plays only when turning the banner on, so hiding is silent.
        /// </summary>
        public void SetActiveGameover(bool active)
        {
            if (active)
            {
                //播放戰鬥失敗音樂
                TeldatiaModuleManager.audioMoule.PlaySE("se_battle_fail");
            }
            gameover.SetActive(active);
        }
        /// <summary>
        /// 返回勝利特效持續的時間
        /// </summary>
        public float SetActiveVictory(bool active)
        {
            victoryEffect.SetActive(active);
            return victoryTime;
        }

        public void SetActiveTimeUp(bool active)
        {
            timeUp.SetActive(active);
        }

        public void ShowLoseMessage(System.Action<bool> messageCallback)
        {
            if (LoseWindow != null)
            {
                LoseWindow.SetActive(true);
            }
        }


        /// <summary>
        /// The title sound plays before any label is touched, even when none of the optional labels
        /// is assigned.
        /// </summary>
        public void ShowNodeName(MissionData missionData)
        {
            TeldatiaModuleManager.audioMoule.PlaySE("se_battle_title");
            if (NodeName != null)
            {
                NodeName.text = missionData.name;
            }

            if (NodeNameTitle != null)
            {
                NodeNameTitle.text = missionData.title;
            }

            if (NodeNametop != null)
            {
                NodeNametop.SetActive(true);
            }
        }

        public void ShowBattleStart()
        {
            TeldatiaModuleManager.audioMoule.PlaySE("se_battle_start");
            if (BattleStart != null)
            {
                BattleStart.SetActive(true);
            }
        }

        /// <summary>
        /// Here the sound follows the banner, unlike ShowNodeName and ShowBattleStart, where it
        /// comes first.
        /// </summary>
        public void ShowFinalRound()
        {
            if (Final_Round != null)
            {
                Final_Round.SetActive(true);
            }

            TeldatiaModuleManager.audioMoule.PlaySE("se_battle_final");
        }

        /// <summary>
        /// Exactly one of the two mode buttons is visible: true shows the auto button and false
        /// shows the half button.
        /// </summary>
        public void ShowChangeModeBtn(bool autoAttackMove)
        {
            if (autoAttackMove)
            {
                autoAttackMode.gameObject.SetActive(true);
                halfAttackMode.gameObject.SetActive(false);
            }
            else
            {
                autoAttackMode.gameObject.SetActive(false);
                halfAttackMode.gameObject.SetActive(true);
            }
        }


        public void KillAllMonster()
        {
            ActorManager.instance.KillAllMonsterForFinished();
        }

        /// <summary>
        /// Forwards to the alarm with 0 and null as its second and third arguments; _timeOverAction
        /// passes through as the fourth.
        /// </summary>
        public void InitAlarm(float _time, System.Action _timeOverAction)
        {
            timeAlarm.InitAlarm(_time, 0, null, _timeOverAction);
        }
    }
}

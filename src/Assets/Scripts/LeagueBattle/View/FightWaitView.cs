/*
 * Waiting screen before the battle: GameTime notifications update a countdown to openOverTime.
 * Show switches the panel, always hides the teach panel and plays the start sound when showing;
 * ShowTeach turns the teach panel back on afterwards. The countdown text comes from game-text
 * format strings.
 */
using UnityEngine;
using Assets.Scripts.LeagueBattle.Model;
using Assets.Scripts.LeagueBattle.Event;

namespace Assets.Scripts.LeagueBattle.View
{
    public class FightWaitView : BaseComponet
    {
        public UILabel labelOpenOver;
        public UIPanel panel;
        public GameObject gbTeach;

        void Start()
        {
            BaseApp.GetModel().addNotify(this.OnNotification);
        }

        public override void Show(bool show)
        {
            gbTeach.SetActive(false);
            if (show)
            {
                MusicManager.PlaySE_Start();
            }
            panel.gameObject.SetActive(show);
        }

        public void ShowTeach()
        {
            gbTeach.SetActive(true);
        }

        public override void OnNotification(object sender, System.EventArgs e)
        {
            string action = e.ToString();
            if (action == MVEventArgs.Action.GameTime.ToString())
            {
                GameTimeModel gameTimeModel = (e as MVEventArgs).model[1] as GameTimeModel;
                if (gameTimeModel.openOverTime != null)
                {
                    System.TimeSpan t = gameTimeModel.openOverTime.GetDuration();
                    // 23 hours left uses the hour format with hours, minutes and seconds; 1 day 2
                    // hours uses the day format with four values.
                    if (t.Days < 1)
                    {
                        string hourFormat = TeldatiaModuleManager.dataModule.GetGameText("LEAGUE_BATTLE_COUNTDOWN_HOUR");
                        labelOpenOver.text = string.Format(hourFormat, t.Hours, t.Minutes, t.Seconds);
                    }
                    else
                    {
                        string dayFormat = TeldatiaModuleManager.dataModule.GetGameText("LEAGUE_BATTLE_COUNTDOWN_DAY");
                        labelOpenOver.text = string.Format(dayFormat, t.Days, t.Hours, t.Minutes, t.Seconds);
                    }
                }
            }
        }
    }
}

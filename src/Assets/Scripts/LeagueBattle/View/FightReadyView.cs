/*
 * Runs the pre-battle screen: the countdown to the join deadline, the league's win, lose and tie
 * record, the league money, and the join and ranking buttons. The model's OpenState and GameTime
 * notifications drive two of the UpdateView overloads. A JoinAlert notification from
 * ReadyWaitJoinState toggles a teaching object. Joining takes two steps. The join button raises
 * JoinAlert and swaps the panel for the confirm alert, whose OK raises Join and whose Cancel swaps
 * back without notifying. Show hides both ranking buttons on every opening, and only the
 * ranking-response UpdateView turns one of them back on.
 */
using Assets.Scripts.LeagueBattle.Model;
using Packet;
using System;
using Assets.Scripts.LeagueBattle.Event;
using static Assets.Scripts.LeagueBattle.BaseApp;
using Assets.Scripts.LeagueBattle.Controller.FSM;
using UnityEngine;

namespace Assets.Scripts.LeagueBattle.View
{
    /// <summary>
    /// 戰鬥準備介面
    /// </summary>
    public class FightReadyView : BaseComponet
    {
        /// <summary>
        /// 戰鬥倒數時間
        /// </summary>
        public UILabel labelTime;
        /// <summary>
        /// 勝場次數
        /// </summary>
        public UILabel labelWin;
        /// <summary>
        /// 敗場次數
        /// </summary>
        public UILabel labelLose;
        /// <summary>
        /// 平場次數
        /// </summary>
        public UILabel labelTie;
        /// <summary>
        /// 參加按鈕
        /// </summary>
        public UIButton buttonJoin;
        /// <summary>
        /// 查看排行榜按鈕
        /// </summary>
        public UIButton buttonLookRank;
        /// <summary>
        /// 查看排行榜灰色按鈕
        /// </summary>
        public UIButton buttonLookRankDark;
        /// <summary>
        /// 新手教學按鈕
        /// </summary>
        public GameObject[] gbTeach;

        /// <summary>
        /// 參戰確認對話
        /// </summary>
        public GameObject alertJoin;
        /// <summary>
        /// 參戰訊息
        /// </summary>
        public UILabel labelMessage;
        /// <summary>
        /// 参战心数
        /// </summary>
        public UILabel labelLeagueMoney;
        /// <summary>
        /// 參戰確認按鈕
        /// </summary>
        public UIButton buttonOk;
        /// <summary>
        /// 參戰取消按鈕
        /// </summary>
        public UIButton buttonCancel;

        /// <summary>
        /// 總介面
        /// </summary>
        public UIPanel panel;

        void Start()
        {
            buttonJoin.onClick.Add(new EventDelegate(ButtonJoin_OnClick));
            buttonLookRank.onClick.Add(new EventDelegate(ButtonLookRank_OnClick));
            buttonOk.onClick.Add(new EventDelegate(ButtonOk_OnClick));
            buttonCancel.onClick.Add(new EventDelegate(ButtonCancel_OnClick));
            addNotify(GetControl().OnNotification);
            GetModel().addNotify(OnNotification);

            // labelMessage is set only once, here. Later responses write the league money to
            // labelLeagueMoney instead.
            labelMessage.text = OutSideData.GetLeagueMoney() + string.Empty;
        }


        public override void Show(bool show)
        {
            panel.gameObject.SetActive(show);
            // Hiding also closes the confirm alert, so it is not still open when the screen is
            // shown again.
            if(show != true)
            {
                alertJoin.gameObject.SetActive(false);
            }
            else
            {
                MusicManager.PlaySE_Start();

                buttonLookRank.gameObject.SetActive(false); //先關了排行榜按鈕
                buttonLookRankDark.gameObject.SetActive(false);
            }
        }

        public void ShowAlertView(bool teach)
        {
            // Toggles only the third teaching entry, so gbTeach needs at least three elements.
            gbTeach[2].SetActive(teach);
        }

        /// <summary>
        /// 更新畫面
        /// </summary>
        /// <param name="res"></param>
        public void UpdateView(LeagueBattleGetRankingPacketRes res)
        {
            // Error code 0 shows the active ranking button and any other code shows the grey one.
            // Neither is hidden here, so two calls with different codes leave both visible until
            // Show hides them.
            if (res.errorCode == 0)
            {
                buttonLookRank.gameObject.SetActive(true);
            }
            else
            {
                buttonLookRankDark.gameObject.SetActive(true);
            }
            // Teaching entries 0 and 1 are only ever switched on here, never off.
            if (LeagueBattleModel.IsTeach())
            {
                gbTeach[0].SetActive(true);
                gbTeach[1].SetActive(true);
            }
        }
        /// <summary>
        /// 更新畫面
        /// </summary>
        /// <param name="ts"></param>
        public void UpdateView(TimeSpan ts)
        {
            // Under one full day, the hour format gets hours, minutes and seconds, for example
            // 23:59:59 remaining. Otherwise the day format also gets the days, so 1 day 2 h 3 m 4
            // s passes 1, 2, 3, 4. The placeholder layout comes from the game text entries.
            if (ts.Days < 1)
            {
                string hourFormat = TeldatiaModuleManager.dataModule.GetGameText("LEAGUE_BATTLE_COUNTDOWN_HOUR");
                labelTime.text = string.Format(hourFormat, ts.Hours, ts.Minutes, ts.Seconds);
            }
            else
            {
                string dayFormat = TeldatiaModuleManager.dataModule.GetGameText("LEAGUE_BATTLE_COUNTDOWN_DAY");
                labelTime.text = string.Format(dayFormat, ts.Days, ts.Hours, ts.Minutes, ts.Seconds);
            }

        }

        /// <summary>
        /// 更新畫面
        /// </summary>
        /// <param name="res"></param>
        public void UpdateView(LeagueBattleGetBattleOpenStatePacketRes res)
        {
            labelWin.text = res.leagueData.leagueWin + string.Empty;
            labelLose.text = res.leagueData.leagueLose + string.Empty;
            labelTie.text = res.leagueData.leagueTie + string.Empty;
            labelLeagueMoney.text = res.leagueMoney + string.Empty;

            // Vice presidents may join as well as the leader, so their membership class is checked
            // next to leagueData.isLeader.
            bool isVP = TeldatiaModuleManager.dataModule.leagueService.SelfClass == Packet.LeagueMemberInfo.LeagueMemberClass.VICE_PRESIDENT;

            //參戰按鈕
            if (res.isJoin == false && (res.leagueData.isLeader || isVP))
            {
                buttonJoin.gameObject.SetActive(true);
            }
            else
            { //被参战过了
                buttonJoin.gameObject.SetActive(false);
            }
        }
        /// <summary>
        /// 參戰按鈕事件
        /// </summary>
        public void ButtonJoin_OnClick()
        {
            // Notifies first, then hides the main panel and shows the alert. The actual Join is
            // raised only by the alert's OK button.
            notify(OnClickEventArgs.GetInstance(OnClickEventArgs.Action.JoinAlert));
            panel.gameObject.SetActive(false);
            alertJoin.SetActive(true);
        }
        /// <summary>
        /// 查看排行榜按鈕事件
        /// </summary>
        public void ButtonLookRank_OnClick()
        {
            notify(OnClickEventArgs.GetInstance(OnClickEventArgs.Action.LookRank));
        }

        /// <summary>
        /// 參戰確認按鈕事件
        /// </summary>
        public void ButtonOk_OnClick()
        {
            // Does not close the alert itself. Show(false) closes it.
            notify(OnClickEventArgs.GetInstance(OnClickEventArgs.Action.Join));
        }
        /// <summary>
        /// 參戰取消按鈕事件
        /// </summary>
        public void ButtonCancel_OnClick()
        {
            // Reverses the join button's swap without raising any notification.
            panel.gameObject.SetActive(true);
            alertJoin.SetActive(false);
        }

        /// <summary>
        /// 事件接收callback
        /// </summary>
        public override void OnNotification(object sender, EventArgs e)
        {
            if (sender is LeagueBattleModel)
            {
                string action = e.ToString();
                if (action == MVEventArgs.Action.OpenState.ToString())
                {
                    var res = (e as MVEventArgs).model[1] as LeagueBattleGetBattleOpenStatePacketRes;
                    UpdateView(res);
                }
                else if (action == MVEventArgs.Action.GameTime.ToString())
                {
                    var model = (e as MVEventArgs).model[1] as GameTimeModel;
                    // The remaining time is recomputed only when a GameTime notification arrives,
                    // so the countdown refreshes at the model's pace.
                    UpdateView(model.joinOverTime.GetDuration());
                }
            }
            else if (sender is ReadyWaitJoinState)
            {
                string action = e.ToString();
                if (action == MVEventArgs.Action.JoinAlert.ToString())
                {
                    // model[1] is unboxed to bool and decides whether the third teaching entry is
                    // shown.
                    var showTeach = (bool)(e as MVEventArgs).model[1];
                    ShowAlertView(showTeach);
                }
            }
        }
    }
}

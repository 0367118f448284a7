/*
 * Fight-over screen that picks one of three result panels from the ranking response: index 0 for
 * win, 1 for lose, 2 for tie. A RankData notification carries a LeagueBattleGetRankingPacketRes in
 * model[1]. It is handled only while the current state is FightOverState. A null response is shown
 * as a tie with the rank button hidden.
 */
using Packet;
using System;
using Assets.Scripts.LeagueBattle.Controller.FSM;
using Assets.Scripts.LeagueBattle.Event;
using Assets.Scripts.LeagueBattle.Model;

namespace Assets.Scripts.LeagueBattle.View
{
    public class FightOverView : BaseComponet
    {
        public FightOverItemView[] view;
        public UnityEngine.GameObject panel;

        public FightOverView()
        {
        }

        private void Start()
        {
            this.addNotify(BaseApp.GetControl().OnNotification);
            BaseApp.GetModel().addNotify(this.OnNotification);
        }

        /// <summary>
        /// All rank buttons are hidden first, so at most one is shown. A result other than WIN,
        /// LOSE or TIE leaves them all hidden.
        /// </summary>
        public void SetRankShow(bool show, LeagueBattleGetRankingPacketRes.FinalResult result = LeagueBattleGetRankingPacketRes.FinalResult.TIE)
        {
            for (int i = 0; i < view.Length; i++)
            {
                view[i].SetRankShow(false);
            }
            if (result == LeagueBattleGetRankingPacketRes.FinalResult.WIN)
            {
                view[0].SetRankShow(show);
            }
            else if (result == LeagueBattleGetRankingPacketRes.FinalResult.LOSE)
            {
                view[1].SetRankShow(show);
            }
            else if (result == LeagueBattleGetRankingPacketRes.FinalResult.TIE)
            {
                view[2].SetRankShow(show);
            }
        }
        /// <summary>
        /// Toggles only the root panel and leaves the result panels as they were.
        /// </summary>
        public override void Show(bool show)
        {
            panel.SetActive(show);
        }

        public void Show(bool show, LeagueBattleGetRankingPacketRes.FinalResult result = LeagueBattleGetRankingPacketRes.FinalResult.TIE)
        {
            panel.SetActive(show);
            // Every result panel is deactivated before the matching one is set. With show false
            // all panels end up hidden, and a sound is still played for the given result.
            for (int i = 0; i < view.Length; i++)
            {
                view[i].gameObject.SetActive(false);
            }
            if (result == LeagueBattleGetRankingPacketRes.FinalResult.WIN)
            {
                MusicManager.PlaySE_Win();
                view[0].gameObject.SetActive(show);
            }
            else if (result == LeagueBattleGetRankingPacketRes.FinalResult.LOSE)
            {
                MusicManager.PlaySE_Fail();
                view[1].gameObject.SetActive(show);
            }
            else if (result == LeagueBattleGetRankingPacketRes.FinalResult.TIE)
            {
                MusicManager.PlaySE_Draw();
                view[2].gameObject.SetActive(show);
            }
        }

        public override void OnNotification(System.Object sender, System.EventArgs e)
        {
            var notifyName = e.ToString();
            if (notifyName == MVEventArgs.Action.RankData.ToString())
            {
                var data = (LeagueBattleGetRankingPacketRes)((MVEventArgs)e).model[1];
                // 結果とって来れなかった時の処理（退出直後に地雷チームから攻撃とかされればこれになる）
                if (BaseApp.GetCurrentStateID() != StateID.FightOverState)
                {
                    // ステート変更さられてたら
                    return;
                }
                // 取らえて来れてるかどうか
                if (data != null)
                {
                    // Only these two codes show the rank button. Any other code still shows the
                    // result panel, with the rank button hidden.
                    if (data.errorCode == 0 || data.errorCode == -421302) //job_end or already_job_end
                    {
                        SetRankShow(true, data.finalResult);
                    }
                    else
                    {
                        SetRankShow(false, data.finalResult);
                    }
                    // The rank button state set above is kept, because Show toggles only whole
                    // item objects.
                    Show(true, data.finalResult);
                }
                else
                {
                    // 取れなかった場合引き分けとする
                    SetRankShow(false, LeagueBattleGetRankingPacketRes.FinalResult.TIE);
                    Show(true, LeagueBattleGetRankingPacketRes.FinalResult.TIE);
                }
            }
        }
    }
}

/*
 * Shows one player's ranking row and turns a click on its gift button into a Gift notification
 * that carries the row's leader partner id. UpdateView stores that id, fills the labels and loads
 * the icon only while the row is active in the hierarchy. The gift button is shown only when the
 * data's isGetLuckyGift flag is set.
 */
using UnityEngine;
using System;
using Packet;
using Assets.Scripts.LeagueBattle.Event;
using static Assets.Scripts.LeagueBattle.BaseApp;
using Assets.Scripts.LeagueBattle.Model;

namespace Assets.Scripts.LeagueBattle.View
{
    /// <summary>
    /// 幫派個人資訊物件
    /// </summary>
    public class FightRankPlayerView : BaseComponet
    {
        /// <summary>
        /// 隊長partnerID
        /// </summary>
        public long leaderId;

        public UITexture texture;
        public UILabel labelNumber;
        public UILabel labelName;
        public UILabel labelLeagueName;
        public UILabel labelRank;
        public UILabel labelScore;
        public UILabel labelWinCount;
        public UIButton gbGift;

        /// <summary>
        /// Subscribes the controller's handler before the button is wired, so a Gift notification
        /// raised by a click has a receiver.
        /// </summary>
        void Start()
        {
            addNotify(GetControl().OnNotification);
            gbGift.onClick.Add(new EventDelegate(ButtonGift_OnClick));
        }

        public void UpdateView(LeagueBattleRankData res)
        {
            leaderId = res.leaderPartnerId;
            labelNumber.text = res.rank + string.Empty;
            labelName.text = res.playerName;
            labelLeagueName.text = res.leagueName;
            labelRank.text = "Rank." + res.playerLv;
            labelScore.text = res.score + string.Empty;
            labelWinCount.text = res.breakTeamNumber + string.Empty;

            if (gameObject.activeInHierarchy)
            {
                LeagueBattleView.LoadIcon(this, res.leaderPartnerId, texture);
            }

            gbGift.gameObject.SetActive(res.isGetLuckyGift);
        }

        public void ButtonGift_OnClick()
        {
            // leaderId is whatever the last UpdateView stored, or 0 before any update.
            notify(OnClickEventArgs.GetInstance(OnClickEventArgs.Action.Gift, leaderId));
        }
    }
}

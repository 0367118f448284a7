/*
 * Displays the final league ranking. When the model raises RankData, UpdateView writes the date,
 * both league summaries and one row per ranked player into a grid. Each row comes from the
 * own-league or enemy prefab. Rows are pooled in playerResultList, reused on later updates and
 * destroyed when the view is disabled. The close button only raises a Close notification.
 */
using Packet;
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.LeagueBattle.Event;
using static Assets.Scripts.LeagueBattle.BaseApp;
using Assets.Scripts.LeagueBattle.Model;
using Object = UnityEngine.Object;
using UnityEngine;

namespace Assets.Scripts.LeagueBattle.View
{
    /// <summary>
    /// 總排行榜介面
    /// </summary>
    public class FightRankView : BaseComponet
    {
        /// <summary>
        /// 自己幫派資訊
        /// </summary>
        public FightRankLeagueView myResult;
        /// <summary>
        /// PK方幫派資訊
        /// </summary>
        public FightRankLeagueView pkResult;
        /// <summary>
        /// 玩家資訊集合
        /// </summary>
        public List<FightRankPlayerView> playerResultList;
        /// <summary>
        /// 日期
        /// </summary>
        public UILabel labelTitle;
        /// <summary>
        /// 層級Table
        /// </summary>
        public UIGrid gridView;
        /// <summary>
        /// 層級按鈕
        /// </summary>
        public UIButton buttonClose;
        /// <summary>
        /// 自己資訊
        /// </summary>
        public GameObject gbPlayer;
        /// <summary>
        /// 敵方資訊
        /// </summary>
        public GameObject gbEnemy;

        /// <summary>
        /// 總介面
        /// </summary>
        public UIPanel panel;

        /// <summary>
        /// 计算结果展示页
        /// </summary>
        public GameObject objectResultComputingHint;

        /// <summary>
        /// The list is created here so that OnDisable and UpdateView can use it before any row
        /// exists.
        /// </summary>
        public FightRankView()
        {
            playerResultList = new List<FightRankPlayerView>();
        }

        void Start()
        {
            AddNotifyControl(this);
            GetModel().addNotify(OnNotification);
            buttonClose.onClick.Add(new EventDelegate(ButtonClose_OnClick));
        }

        public override void Show(bool show )
        {
            panel.gameObject.SetActive(show);
        }

        /// <summary>
        /// Destroys the grid children whenever the view is disabled and empties playerResultList,
        /// so the next UpdateView creates new rows.
        /// </summary>
        void OnDisable()
        {
            var objs = gridView.GetChildList();
            foreach (var o in objs)
            {
                Object.DestroyImmediate(o.gameObject);
            }
            playerResultList.Clear();
        }

        /// <summary>
        /// 更新畫面資訊
        /// </summary>
        /// <param name="res"></param>
        public void UpdateView(LeagueBattleGetRankingPacketRes res)
        {
            // A null response leaves the whole view as it was.
            if (res == null) return;

            // fightingDate is converted to local time and shown as a four-digit year, month and
            // day.
            labelTitle.text = GameTimeModel.ConvertToLocalTime(res.fightingDate).ToString("yyyy-MM-dd");
            // Sets the victory markers for each outcome. A final result outside these three cases
            // leaves both league rows untouched.
            if (res.finalResult == LeagueBattleGetRankingPacketRes.FinalResult.WIN)
            {
                myResult.UpdateView(res.myLeagueData, true);
                pkResult.UpdateView(res.pkLeagueData, false);
            }
            else if (res.finalResult == LeagueBattleGetRankingPacketRes.FinalResult.LOSE)
            {
                myResult.UpdateView(res.myLeagueData, false);
                pkResult.UpdateView(res.pkLeagueData, true);
            }
            else if (res.finalResult == LeagueBattleGetRankingPacketRes.FinalResult.TIE)
            {
                myResult.UpdateView(res.myLeagueData, false);
                pkResult.UpdateView(res.pkLeagueData, false);
            }

            // For error code -421302 the hint is shown and the method returns before touching
            // player rows, so rows from an earlier update stay as they were.
            if (res.errorCode == -421302)
            {
                objectResultComputingHint.SetActive(true);
                return;
            }
            else
            {
                objectResultComputingHint.SetActive(false);
            }

            // Sorted by rank, lowest first, so row i shows the i-th entry whatever the packet
            // order.
            var sortList = res.playerResultList.OrderBy(x => x.rank).ToList();

            // Creates only the rows missing from the pool, for example three new rows when five
            // are pooled and eight entries arrive. The prefab is chosen by comparing the entry's
            // league name with the own league's name. Pooled rows keep the prefab they were first
            // created with.
            for (int i = playerResultList.Count; i < sortList.Count; i++)
            {
                //判斷是否為自己的聯盟
                if (sortList[i].leagueName == res.myLeagueData.leagueName)
                {
                    var rowObject = CreateUtils.CreateByPrefab(gbPlayer, gridView.transform, UnityEngine.Vector3.zero);
                    playerResultList.Add(rowObject.GetComponent<FightRankPlayerView>());
                    continue;
                }

                {
                    var rowObject = CreateUtils.CreateByPrefab(gbEnemy, gridView.transform, UnityEngine.Vector3.zero);
                    playerResultList.Add(rowObject.GetComponent<FightRankPlayerView>());
                }
            }

            // Rows beyond the entry count are hidden, not destroyed, for example eight pooled rows
            // with five entries hides the last three. Reposition runs after the visibility
            // changes.
            for (int i = 0; i < playerResultList.Count; i++)
            {
                if (i < sortList.Count)
                {
                    playerResultList[i].gameObject.SetActive(true);
                    playerResultList[i].UpdateView(sortList[i]);
                }
                else
                {
                    playerResultList[i].gameObject.SetActive(false);
                }
            }
            gridView.Reposition();
        }
        /// <summary>
        /// 關閉按鈕事件
        /// </summary>
        private void ButtonClose_OnClick()
        {
            notify(OnClickEventArgs.GetInstance(OnClickEventArgs.Action.Close));
        }

        /// <summary>
        /// 事件接收callback
        /// </summary>
        public override void OnNotification(object sender, EventArgs e)
        {
            // Handles only model notifications whose text matches RankData. model[1] is cast
            // directly, so a payload of another type throws InvalidCastException.
            if (sender is LeagueBattleModel)
            {
                string action = e.ToString();
                if (action == MVEventArgs.Action.RankData.ToString())
                {
                    var res = (LeagueBattleGetRankingPacketRes)(e as MVEventArgs).model[1];
                    UpdateView(res);
                }
            }
        }

    }
}

/*
 * Shows one grid's team list: a title from the grid state, joined and total teams, the attack
 * cost, an optional power bonus percent, and a pool of FightTeamViewItem rows made from a
 * template. The four-argument UpdateView builds the pool and decides whether the rows, the occupy
 * button or the fighting label appear. The two-argument UpdateView shows the cool time in JY state
 * and refreshes the rows once when it arrives. The close and occupy buttons only raise
 * notifications.
 */
using Packet;
using Script.LeagueBattle.Model;
using System;
using System.Collections.Generic;
using Assets.Scripts.LeagueBattle.Event;
using static Assets.Scripts.LeagueBattle.BaseApp;
using Assets.Scripts.LeagueBattle.Model;
using Object = UnityEngine.Object;
using UnityEngine;

namespace Assets.Scripts.LeagueBattle.View
{
    /// <summary>
    /// 進戰隊伍物件
    /// </summary>
    public class FightTeamView : BaseComponet
    {
        private const int MaxTeamCount = 10;

        /// <summary>
        /// 標題顯示
        /// </summary>
        public UILabel labelTitle1;
        /// <summary>
        /// 參加隊伍標籤
        /// </summary>
        public UILabel labelTeamCount;
        /// <summary>
        /// 隊伍Grid
        /// </summary>
        public UIGrid gridView;
        /// <summary>
        /// 關閉按鈕
        /// </summary>
        public UIButton buttonClose;
        /// <summary>
        /// 佔領按鈕
        /// </summary>
        public UIButton buttonOccupied;
        /// <summary>
        /// 戰隊模板
        /// </summary>
        public GameObject gbTeamView;
        /// <summary>
        /// 佔領數標籤
        /// </summary>
        public UILabel labelOccupied;
        /// <summary>
        /// 格子顯示戰力加成
        /// </summary>
        public GameObject objectPowerPlusPercent;
        /// <summary>
        /// 格子顯示戰力加成
        /// </summary>
        public UILabel labelPowerPlusPercent;
        /// <summary>
        /// 隊伍集合
        /// </summary>
        private List<FightTeamViewItem> listTeamView;
        /// <summary>
        /// 冷卻時間
        /// </summary>
        public UILabel labelCoolTime;

        public UILabel labelFighting;
       
        public FightTeamView()
        {
            listTeamView = new List<FightTeamViewItem>();
        }

        void Start()
        {
            addNotify(GetControl().OnNotification);
            GetModel().addNotify(OnNotification);
            buttonClose.onClick.Add(new EventDelegate(ButtonClose_OnClick));
            buttonOccupied.onClick.Add(new EventDelegate(ButtonOccupied_OnClick));
        }

        /// <summary>
        /// 更新畫面
        /// </summary>
        /// <param name="res"></param>
        public void UpdateView(LeagueBattleGetGridStatePacketRes res, GridItemModel item)
        {
            // In JY state the label shows the remaining cool time. In every other state it is
            // hidden.
            if (res.gridData.state == (int)InitPlayerData.STATE.JY)
            {
                labelCoolTime.gameObject.SetActive(true);
                labelCoolTime.text = item.coolTime.GetDurationTime().ToString("mm:ss");
                // When the cool time has arrived, the item's stop flag is set, so the rows refresh
                // only once until something clears it. The loop indexes listTeamView up to
                // teamNumbers, so the four-argument overload must already have created those rows.
                if (item.coolTime.IsArriver() && item.coolTime.stop == false)
                {
                    item.coolTime.stop = true;
                    for (int i = 0; i < res.gridData.teamNumbers; i++)
                    {
                        listTeamView[i].UpdateView(res, i, item);
                    }
                    return;
                }
            }
            else
            {
                labelCoolTime.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// 更新畫面
        /// </summary>
        /// <param name="res"></param>
        public void UpdateView(LeagueBattleGetGridStatePacketRes res, int teamCount, string coolTime, GridItemModel gModel)
        {
            // show starts true and is turned off by PQ with no joined team and attack allowed, or
            // by WAIT_OTHER_REMOVE.
            bool show = true;
            bool atk = gModel.IsCanAtk();
            bool def = gModel.IsCanDef();

            // The occupy button and fighting label are reset to hidden on every call, so only the
            // current state's branch turns them on.
            buttonOccupied.gameObject.SetActive(false);
            labelOccupied.text = gModel.GetAtkCost() + string.Empty;

            labelFighting.gameObject.SetActive(false);

            // objectPowerPlusPercent is optional. When it is set, it is shown only for a positive
            // percent, while the label still gets text, for example 0 gives a hidden "0%".
            if (objectPowerPlusPercent != null)
            {
                int percent = res.gridData.powerPlusPercent;
                objectPowerPlusPercent.SetActive(percent > 0);
                labelPowerPlusPercent.text = percent + "%";
            }

            if (res.gridData.state == (int)InitPlayerData.STATE.PQ)
            {
                // With no joined team and attack allowed, the occupy button replaces the row list.
                if (teamCount == 0 && atk == true)
                {
                    buttonOccupied.gameObject.SetActive(true);
                    show = false;
                }
            }
            else if (res.gridData.state == (int)InitPlayerData.STATE.WAIT_OTHER_REMOVE)
            {
                // This state hides the rows and shows the fighting label.
                show = false;
                labelFighting.gameObject.SetActive(true);
            }

            //陣營名稱
            labelTitle1.text = GameTextManager.GetGridStateMessage(res.gridData);
            //參加隊伍
            labelTeamCount.text = teamCount + "/" + res.gridData.teamNumbers;

            // Creates only missing rows and the pool never shrinks, for example three existing
            // rows and teamNumbers 5 adds two.
            for (int i = listTeamView.Count; i < res.gridData.teamNumbers; i++)
            {
                var teamItemObject = CreateUtils.CreateByPrefab(gbTeamView, gridView.transform, UnityEngine.Vector3.zero);
                listTeamView.Add(teamItemObject.GetComponent<FightTeamViewItem>());
            }

            // Every row is hidden first, then only the first teamNumbers are shown again when show
            // is true, so extra pooled rows stay hidden.
            foreach (var v in listTeamView)
            {
                v.gameObject.SetActive(false);
            }
            if (show)
            {
                for (int i = 0; i < res.gridData.teamNumbers; i++)
                {
                    if (i < res.teamData.Count)
                    {
                        // Each row gets the whole response and its index i, including indices at
                        // or past teamData.Count.
                        listTeamView[i].UpdateView(res, i, gModel);
                    }
                    else
                    {
                        listTeamView[i].UpdateView(res, i, gModel);
                    }
                    listTeamView[i].gameObject.SetActive(true);
                }
                gridView.Reposition();
            }
            // The cool-time text is written even when the label is hidden.
            labelCoolTime.text = coolTime;
        }

        /// <summary>
        /// 事件接收callback
        /// </summary>
        public override void OnNotification(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// 關閉按鈕事件
        /// </summary>
        public void ButtonClose_OnClick()
        {
            notify(OnClickEventArgs.GetInstance(OnClickEventArgs.Action.Close));
        }
        /// <summary>
        /// 佔領事件
        /// </summary>
        public void ButtonOccupied_OnClick()
        {
            notify(OnClickEventArgs.GetInstance(OnClickEventArgs.Action.Occupied));
        }
    }
}

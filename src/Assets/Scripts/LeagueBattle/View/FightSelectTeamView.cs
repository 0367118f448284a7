/*
 * Holds three FightTeamView panels for the selected grid (own, enemy and no-command) and shows at
 * most one of them. A SelectGridData notification reads the grid response, an optional team count
 * and the selected item's cool time from the model. It then updates all three panels and activates
 * one according to grid state and attack permission. CoolTime notifications only refresh the three
 * panels' cool-time display from the model's current grid data.
 */
using Packet;
using Script.LeagueBattle.Model;
using System;
using Assets.Scripts.LeagueBattle.Event;
using static Assets.Scripts.LeagueBattle.BaseApp;
using Assets.Scripts.LeagueBattle.Model;

namespace Assets.Scripts.LeagueBattle.View
{
    /// <summary>
    /// 選擇隊伍介面
    /// </summary>
    public class FightSelectTeamView : BaseComponet
    {
        /// <summary>
        /// 自己隊伍介面
        /// </summary>
        public FightTeamView my;
        /// <summary>
        /// 敵方隊伍介面
        /// </summary>
        public FightTeamView enemy;
        /// <summary>
        /// 遊戲介面
        /// </summary>
        public FightTeamView noCommand;

        /// <summary>
        /// 総介面
        /// </summary>
        public UIPanel panel;

        void Start()
        {
            addNotify(GetControl().OnNotification);
            GetModel().addNotify(OnNotification);
        }

        /// <summary>
        /// 顯示隱藏
        /// </summary>
        public override void Show(bool show)
        {
            panel.gameObject.SetActive(show);
        }



        /// <summary>
        /// 更新畫面
        /// </summary>
        /// <param name="res"></param>
        public void UpdateView(LeagueBattleGetGridStatePacketRes res, GridItemModel item)
        {
            my.UpdateView(res, item);
            enemy.UpdateView(res, item);
            noCommand.UpdateView(res, item);
        }
        /// <summary>
        /// 更新畫面
        /// </summary>
        /// <param name="res"></param>
        public void UpdateView(LeagueBattleGetGridStatePacketRes res, int teamCount, string coolTime, GridItemModel gModel)
        {
            // Attack permission is read from the selected item before the panels are updated.
            bool atk = gModel.IsCanAtk();

            my.UpdateView(res, teamCount, coolTime, gModel);
            enemy.UpdateView(res, teamCount, coolTime, gModel);
            noCommand.UpdateView(res, teamCount, coolTime, gModel);

            // All three panels are hidden first. JY shows the own panel and RESIDENT shows none.
            // Any other state shows the enemy panel when attack is allowed and the no-command
            // panel otherwise.
            my.gameObject.SetActive(false);
            enemy.gameObject.SetActive(false);
            noCommand.gameObject.SetActive(false);

            if (res.gridData.state == (int)InitPlayerData.STATE.JY)
            {
                my.gameObject.SetActive(true);
            }
            else if (res.gridData.state == (int)InitPlayerData.STATE.RESIDENT)
            {
                return;
            }
            else if (atk == true)
            {
                enemy.gameObject.SetActive(true);
            }
            else
            {
                noCommand.gameObject.SetActive(true);
            }

        }


        public override void OnNotification(object sender, EventArgs e)
        {
            if (sender.GetType() == typeof(LeagueBattleModel))
            {
                string action = e.ToString();
                if (action == MVEventArgs.Action.SelectGridData.ToString())
                {
                    var res = (e as MVEventArgs).model[1] as LeagueBattleGetGridStatePacketRes;

                    int teamCount = 0;

                    // The team count is read only when model[2] is present.
                    if ((e as MVEventArgs).model.Length > 2)
                    {
                        // When model[2] is absent, the count stays 0. In PQ state with attack
                        // allowed, FightTeamView then shows the occupy button instead of the team
                        // rows.
                        teamCount = (int)(e as MVEventArgs).model[2];
                    }


                    var model = (sender as LeagueBattleModel);
                    GridItemModel gModel = model.GetSelectItemModel();
                    string coolTime = gModel.coolTime.GetDurationTime().ToString("mm:ss");
                    UpdateView(res, teamCount, coolTime, gModel);
                }
                else if (action == MVEventArgs.Action.CoolTime.ToString())
                {
                    var model = sender as LeagueBattleModel;
                    GridItemModel gModel = model.GetSelectItemModel();
                    // Uses the overload without a team count, so the active panel stays as the
                    // last SelectGridData left it.
                    UpdateView(model.GetSelectGridData(), gModel);
                }
            }
        }



    }



}

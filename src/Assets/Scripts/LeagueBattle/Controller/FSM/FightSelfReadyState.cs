/*
 * Shows the team panel for the player's own selected grid. Entering reads the selected grid data
 * and item from the model, then fills the view with the team count and the cool-down as mm:ss.
 * Team items can open team editing or give the grid up. Giving up sends a give-up attack request
 * with the selected team's partners; on success the model applies UseWp and those partners are
 * removed from fightPartner. The panel's Close returns to the previous state. A score broadcast
 * from the model re-reads the grid state and drops back to the normal map when the grid is waiting
 * for removal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Assets.Scripts.LeagueBattle.Controller.FSM;
using Assets.Scripts.LeagueBattle.Event;
using Assets.Scripts.LeagueBattle.Model;
using Assets.Scripts.LeagueBattle.View;
using Packet;
using Script.LeagueBattle.Model;
using Script.LeagueBattle.View.GridMap;

namespace Assets.Scripts.LeagueBattle.Controller.FSM
{
    /// <summary>
    /// 自已的格子戰準備
    /// </summary>
    public class FightSelfReadyState : FSMState
    {
        private Transition toFightEditTeam;
        private Transition toFightEnemy;
        private Transition toFightNormal;

        private FightSelectTeamView readyView;

        /// <summary>
        /// 自已的格子戰準備
        /// </summary>
        public FightSelfReadyState(LeagueBattleControl lbc, StateID state)
            : base(lbc, state)
        {
            toFightEditTeam = new Transition(StateID.FightEditTeamState);
            toFightEnemy = new Transition(StateID.FightEnemyReadyState);
            toFightNormal = new Transition(StateID.FightNormalState);

            // This runs inside initFSM's loop, while states are still being added one at a time in
            // StateID order.
            preState = lbc.fsm.GetState(StateID.FightNormalState);

            readyView = lbc.transform.Find("2D/FightSelectTeamUI").GetComponent<FightSelectTeamView>();
        }

        public override void OnEnter(FSMState preState, object message)
        {
            LeagueBattleGetGridStatePacketRes data = lbc.GetModel().GetSelectGridData();
            GridItemModel gim = lbc.GetModel().GetSelectItemModel();

            DateTime time = gim.coolTime.GetDurationTime();
            // Only the minute and second fields are formatted. A 95-second cool-down shows as
            // 01:35, and any whole hours are dropped.
            string cdTimestamp = time.ToString("mm:ss");

            readyView.Show(true);
            readyView.UpdateView(data, lbc.GetModel().GetTeamCount(data), cdTimestamp, gim);
        }

        public override void OnExit()
        {
            readyView.Show(false);
        }

        public override void Update()
        {

        }

        public override void OnNotification(object sender, EventArgs e)
        {
            if (sender is FightTeamViewItem)
            {
                if (e.ToString() == OnClickEventArgs.Action.Def.ToString())
                {
                    //進入編輯隊伍
                    lbc.fsm.PerformTransition(toFightEditTeam);
                }
                else if (e.ToString() == OnClickEventArgs.Action.GiveUp.ToString())
                {
                    // Stored in the model before sending, because the success Response reads
                    // SelectTeamId again to find which partners to remove from fightPartner.
                    lbc.GetModel().SelectTeamId = Convert.ToInt64(((OnClickEventArgs)e).message[1]);

                    //放格子戰
                    LeagueBattleSetGridAtkPacket packetSend = new LeagueBattleSetGridAtkPacket();
                    packetSend.teamId = lbc.GetModel().SelectTeamId;
                    packetSend.gridIndex = lbc.GetModel().GetSelectItemModel().gridIndex;
                    long[] partnerId = lbc.GetModel().GetTeamPartnerIds(lbc.GetModel().SelectTeamId).ToArray();
                    packetSend.action = (int)LeagueAtkAction.GridGiveUp;
                    if (partnerId != null)
                    {
                        packetSend.partnerId.AddRange(partnerId);
                    }
                    BaseApp.SendPackOnece<LeagueBattleSetGridAtkPacketRes>(packetSend, Response, true);
                }
            }
            else if (sender is FightTeamView)
            {
                if (e.ToString() == OnClickEventArgs.Action.Close.ToString())
                {
                    //回上個节點
                    lbc.fsm.ReturnPreState();
                }
            }
            else if (sender is LeagueBattleModel)
            {
                if (e.ToString() == Event.MVEventArgs.Action.ScoreBC.ToString())
                {
                    // A score broadcast is turned into a grid-state reply built from model data
                    // for the selected grid. It is fed through Respose, so it takes the same path
                    // as a server reply.
                    LeagueBattleGetGridStatePacketRes packetRes = lbc.GetModel().CreateLeagueBattleGetGridStatePacketRes(lbc.GetModel().GetSelectGridData().gridData.gridIndex);
                    Respose(packetRes);
                }
            }
        }

        private void Response(LeagueBattleSetGridAtkPacketRes res)
        {
            if (res.errorCode != 0)
            {
                // Only -420109 triggers a reload of the init data. Other error codes return with
                // no feedback and leave fightPartner unchanged.
                if (res.errorCode == -420109)
                {
                    //進入點不對
                    lbc.GetModel().ReGetInitPacket();
                }
                return;
            }
            // On success, every partner of the given-up team is removed from the model's
            // fightPartner before the confirmation message shows.
            lbc.GetModel().UseWp(res);
            List<long> ids = lbc.GetModel().GetTeamPartnerIds(lbc.GetModel().SelectTeamId);
            foreach (long id in ids)
            {
                lbc.GetModel().fightPartner.Remove(id);
            }

            FloatingMessage.OpenByResources(GameTextManager.GetGiveUpSuccess());
        }

        private void Respose(LeagueBattleGetGridStatePacketRes res)
        {
            if (res.errorCode != 0)
            {
                return;
            }
            // When the grid has moved to WAIT_OTHER_REMOVE, the panel is left for the normal map.
            // The new grid data is still stored after the transition.
            if (res.gridData.state == (int)InitPlayerData.STATE.WAIT_OTHER_REMOVE)
            {
                lbc.fsm.PerformTransition(toFightNormal);
                FloatingMessage.OpenByResources(GameTextManager.GetFighting());
            }
            lbc.GetModel().SetSelectGridData(res);
        }
    }
}

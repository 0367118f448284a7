/*
 * Shows the ranking screen. Entering asks the server for ranking data, and the view appears only
 * when the reply comes back. A normal reply just fills the model. Reply code -421302 also starts a
 * repeating ranking request in the model, which OnExit stops before hiding the view. Any other
 * error, and a Close click, return to the previous state.
 */
using System;
using UnityEngine;
using Assets.Scripts.LeagueBattle.Event;
using Assets.Scripts.LeagueBattle.View;
using Packet;

namespace Assets.Scripts.LeagueBattle.Controller.FSM
{
    /// <summary>
    /// 衝榜
    /// </summary>
    public class FightRankState : FSMState
    {
        private FightRankView view;

        public FightRankState(LeagueBattleControl lbc, StateID state)
            : base(lbc, state)
        {
            view = lbc.transform.Find("2D/FightRankUI").GetComponent<FightRankView>();
        }

        public override void OnEnter(FSMState preState, object message)
        {
            LeagueBattleGetRankingPacket packetSend = new LeagueBattleGetRankingPacket();
            BaseApp.SendPackOnece<LeagueBattleGetRankingPacketRes>(packetSend, Response,true);
        }

        public override void OnExit()
        {
            lbc.GetModel().StopRepeatRequestRankingData();
            view.Show(false);
        }

        public override void Update()
        {
            
        }

        public void Response(LeagueBattleGetRankingPacketRes res)
        {
            if (res.errorCode != 0)
            {
                if (res.errorCode == -421302)
                {
                    //開放時間內才可搶榜
                    view.Show(true);
                    lbc.GetModel().SetRankData(res);
                    lbc.GetModel().StartRepeatRequestRankingData();
                }
                else
                {
                    lbc.fsm.ReturnPreState();
                }

                return;
            }
            view.Show(true);
            lbc.GetModel().SetRankData(res);
        }

        public override void OnNotification(object sender, EventArgs e)
        {
            // The sender is not checked here, so any notification whose action string is Close or
            // Gift is handled.
            if (e.ToString() == OnClickEventArgs.Action.Close.ToString())
            {
                lbc.fsm.ReturnPreState();
            }
            else if (e.ToString() == OnClickEventArgs.Action.Gift.ToString())
            {
                // The second element of the click message carries the rank used to build the gift
                // text. It must be a boxed int for this unboxing cast to succeed.
                int gearTicketRank = (int)((OnClickEventArgs)e).message[1];
                lbc.GetModel().GetGiftString(gearTicketRank);
                MessageWindow.OpenByResources(MessageWindowTypeEnum.Confirm, "禮物清單", "顯示禮物", null, string.Empty, null, false, string.Empty, " ", -1, true, FrontView.Priority.Depth500);
            }
        }
    }
}

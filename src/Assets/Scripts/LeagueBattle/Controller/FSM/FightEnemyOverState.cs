/*
 * Resolves an attack on another team's grid. On entry it sends an ATK request with the selected
 * grid, the chosen team and the edited partners. An error reply returns to the normal state. A
 * successful reply fills the model and FightPvpView with power figures and the outcome, plays the
 * PVP display and spends points through UseWp. It then starts a coroutine on the controller that
 * waits for the display to finish before returning to normal. Leaving the state hides the PVP
 * display.
 */
using Assets.Scripts.LeagueBattle.Event;
using Assets.Scripts.LeagueBattle.Model;
using Assets.Scripts.LeagueBattle.View;
using Assets.Scripts.LeagueBattle.View.GridMap;
using Packet;
using System;
using System.Collections;
using Util;

namespace Assets.Scripts.LeagueBattle.Controller.FSM
{
    public class FightEnemyOverState : FSMState
    {

        private Transition toFightNormal;

        private FightPvpView fightPvpView;

        public FightEnemyOverState(LeagueBattleControl lbc, StateID state) : base(lbc, state)
        {
            // Records the normal state as this state's previous state, whichever state actually
            // leads here.
            this.preState = lbc.fsm.GetState(StateID.FightNormalState);
            toFightNormal = new Transition(StateID.FightNormalState);
            fightPvpView = lbc.transform.Find("2D/PVPUI").gameObject.GetComponent<FightPvpView>();
        }

        public override void OnEnter(FSMState preState, object message = null)
        {
            LeagueBattleSetGridAtkPacket packet = new LeagueBattleSetGridAtkPacket();
            packet.gridIndex = LeagueBattleModel.selectGridIndex;
            packet.teamId = lbc.GetModel().SelectTeamId;
            packet.partnerId.AddRange(lbc.GetModel().editTeam);
            packet.action = (int) LeagueBattleSetGridAtkPacket.Action.ATK;
            BaseApp.SendPackOnece<LeagueBattleSetGridAtkPacketRes>(packet, FightEnemyResult);
            // Reset as soon as the request is sent, not in the reply; FightNormalState routes here
            // when this value is 2.
            LeagueBattleModel.fightState = 0;
        }

        public override void OnExit()
        {
            fightPvpView.ShowPvp(false, false);
        }

        public override void Update()
        {
        }

        public override void OnNotification(object sender, EventArgs e)
        {
        }

        private void FightEnemyResult(LeagueBattleSetGridAtkPacketRes res)
        {
            // Any error ends the attack without touching the view. The code -420109 also calls
            // ReGetInitPacket before the return to normal.
            if (res.errorCode != 0)
            {
                if (res.errorCode == -420109)
                {
                    lbc.GetModel().ReGetInitPacket();
                }
                lbc.fsm.PerformTransition(toFightNormal);
                return;
            }
            lbc.GetModel().isShowBonusPower = res.isBonus;
            lbc.GetModel().serverMyTeamResultPower = res.myResult;
            lbc.GetModel().serverPkTeamResultPower = res.pkResult;
            // Own power comes from the edited team; the opponent's total comes from the selected
            // team data.
            fightPvpView.SetPower(lbc.GetModel().GetEditTeamPower(), lbc.GetModel().GetSelectTeamData().totalPower);
            fightPvpView.SetKillBonusPower(res.isBonus, res.myResult, res.pkResult);
            fightPvpView.SetTeamMember(lbc.GetModel().editTeam, lbc.GetModel().GetSelectTeamData().partnerIds);
            fightPvpView.ShowPvp(true, res.result);
            lbc.GetModel().UseWp(res);
            if (res.result)
            {
                LeagueBattleGetGridStatePacket packet = new LeagueBattleGetGridStatePacket();
                packet.gridIndex = LeagueBattleModel.selectGridIndex;
            }

            // The return to normal is left to the coroutine, so this state stays current while the
            // PVP display runs.
            lbc.StartCoroutine(WaitAniOver(res));
        }

        private IEnumerator WaitAniOver(LeagueBattleSetGridAtkPacketRes res)
        {
            // Polls once per frame until the view reports the PVP display is over, then performs
            // the transition to normal.
            while (!fightPvpView.IsPvpOver())
            {
                yield return null;
            }
            lbc.fsm.PerformTransition(toFightNormal);
        }
    }
}

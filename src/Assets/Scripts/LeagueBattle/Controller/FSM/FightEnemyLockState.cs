/*
 * State shown while a PVP attack resolves. Entering from the team edit state sends a GridResult
 * request for the selected grid with the loading animation, then fills the versus view under
 * 2D/PVPUI with each side's lead partner art and the player names. A successful reply moves to the
 * enemy-over state. On failure the model re-requests its init packet when the code is -420109, and
 * in every failure case the machine returns to the normal state.
 */
using System;
using Assets.Scripts.LeagueBattle.Event;
using Assets.Scripts.LeagueBattle.Model;
using Packet;
using Assets.Scripts.LeagueBattle.View;
using Assets.Scripts.LeagueBattle;

namespace Assets.Scripts.LeagueBattle.Controller.FSM
{
    public class FightEnemyLockState :FSMState
    {
        private Transition toFightNormal;
        private Transition toEnemyOver;

        private Partner[] myTeam;

        private FightPvpView fightPvpView;
        public FightEnemyLockState(LeagueBattleControl lbc, StateID state)
            : base(lbc, state)
        {
            toFightNormal = new Transition(StateID.FightNormalState);
            toEnemyOver = new Transition(StateID.FightEnemyOverState);
            fightPvpView = lbc.transform.Find("2D/PVPUI").gameObject.GetComponent<FightPvpView>();
        }

        public override void OnEnter(FSMState preState, object message)
        {
            // Entering from any other state does nothing, so the request goes out only once per
            // team confirmation.
            if (preState.ID == StateID.FightEditTeamState)
            {
                BaseApp.SendPackOnece<Packet.LeagueBattleSetGridAtkPacketRes>
                    (new LeagueBattleSetGridAtkPacket() { action = (int)LeagueAtkAction.GridResult, gridIndex = LeagueBattleModel.selectGridIndex },
                    new Action<LeagueBattleSetGridAtkPacketRes>(Respose), true);
                // Runs right after the send, so the art loads while the request is in flight. It
                // reads editTeam[0] and the selected enemy team's first partner id, so both lists
                // must be non-empty.
                SetPKViewData();
                
            }
        }

        private void SetPKViewData()
        {
            var myData = OutSideData.GetPartnerDataById(lbc.GetModel().editTeam[0]);
            var enemyTeam = lbc.GetModel().GetSelectTeamData();
            var enemyData = OutSideData.GetPartnerDataById(enemyTeam.partnerIds[0]);
            // The CG loading coroutine runs on the control's MonoBehaviour, because this state is
            // not one.
            lbc.StartCoroutine( fightPvpView.LoadVSCG(myData.cgAssetId, enemyData.cgAssetId));
            fightPvpView.SetName(OutSideData.GetPlayerName(), enemyTeam.playerName);
        }

        private void Respose(LeagueBattleSetGridAtkPacketRes res)
        {
            if (res.errorCode != 0)
            {
                if (res.errorCode == -420109)
                    lbc.GetModel().ReGetInitPacket();
                lbc.fsm.PerformTransition(toFightNormal);
            }
            else
                lbc.fsm.PerformTransition(toEnemyOver);
        }

        private void FightEnemyResult(LeagueBattleSetGridAtkPacketRes res)
        {
            if(res.errorCode != 0)
            {
                if (res.errorCode == -420109)
                    lbc.GetModel().ReGetInitPacket();
                lbc.fsm.PerformTransition(toFightNormal);
            }
            else
                lbc.fsm.PerformTransition(toEnemyOver);
        }

        public override void Update()
        {
          
        }
    }
}

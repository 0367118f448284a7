/*
 * Decides where the league battle UI starts. On entry it asks the server for the battle's open
 * state, stores it in the model, then branches on the phase and on whether the player has joined.
 * Join and Pair lead to pairing, sign-up or the no-join screen. Fight clears static data and then
 * picks the tutorial, the grid map or the no-join screen. Over first needs grid init data, taken
 * from the model cache or requested, and Response then moves on to FightOverState. Several other
 * states transition back here to re-run this check.
 */
using Packet;

namespace Assets.Scripts.LeagueBattle.Controller.FSM
{
    /// <summary>
    /// 初始化
    /// </summary>
    public class InitState : FSMState
    {
        private Transition toWaitJoinState;
        private Transition toReadyPairingState;
        private Transition toFightNormalState;
        private Transition toFightOverState;
        private Transition toFightNoJoinState;

        public InitState(LeagueBattleControl lbc, StateID state)
            : base(lbc, state)
        {
            toWaitJoinState = new Transition(StateID.ReadyWaitJoinState);
            toReadyPairingState = new Transition(StateID.ReadyPairingState);
            toFightNormalState = new Transition(StateID.FightNormalState);
            toFightOverState = new Transition(StateID.FightOverState);
            toFightNoJoinState = new Transition(StateID.FightNoJoinState);
        }

        public override void OnEnter(FSMState preState, object message)
        {
            {
                LeagueBattleGetBattleOpenStatePacket packetSend = new LeagueBattleGetBattleOpenStatePacket();
                // If res.state is none of the four phases checked below, no transition happens and
                // the FSM stays in InitState.
                BaseApp.SendPackOnece<LeagueBattleGetBattleOpenStatePacketRes>(packetSend, (res) =>
                {
                    // Stored before branching, because Response later reads the phase back through
                    // GetOpenState.
                    this.lbc.GetModel().SetOpenState(res);
                    //是否開放
                    if (res.state == LeagueBattleGetBattleOpenStatePacketRes.LeagueTimeState.Join)
                    {
                        //是否參加
                        if (res.isJoin)
                        {
                            //進入等待配對
                            lbc.fsm.PerformTransition(toReadyPairingState);
                        }
                        else
                        {
                            //進入報名頁
                            lbc.fsm.PerformTransition(toWaitJoinState);
                        }
                    }
                    else if (res.state == LeagueBattleGetBattleOpenStatePacketRes.LeagueTimeState.Pair)
                    {
                        //開放時間過了, (因由於報名階段是拿server時間)
                        //是否參加
                        if (res.isJoin)
                        {
                            //進入等待配對
                            lbc.fsm.PerformTransition(toReadyPairingState);
                        }
                        else
                        {
                            //進入戰結算未參加者
                            lbc.fsm.PerformTransition(toFightNoJoinState);
                        }
                    }
                    else if (res.state == LeagueBattleGetBattleOpenStatePacketRes.LeagueTimeState.Fight)
                    {
                        // Runs for joined and not-joined players alike, before the branch below.
                        lbc.GetModel().ClearStaticData();
                        //進入格子戰
                        if (res.isJoin)
                        {
                            if (Model.LeagueBattleModel.IsTeach())
                            {
                                //第一次來,檢查教學有沒有看完
                                lbc.fsm.PerformTransition(new Transition(StateID.TeachState));
                            }
                            else
                            {
                                lbc.fsm.PerformTransition(this.toFightNormalState);
                            }
                        }
                        else
                        {
                            lbc.fsm.PerformTransition(this.toFightNoJoinState);
                        }
                    }
                    else if (res.state == LeagueBattleGetBattleOpenStatePacketRes.LeagueTimeState.Over)
                    {
                        // A grid init reply already held by the model is reused, so entering again
                        // after the battle is over does not resend the request. Both paths end in
                        // Response.
                        if (lbc.GetModel().GetLeagueBattleGridInitPacketRes() == null)
                        {
                            LeagueBattleGridInitPacket packetSend2 = new LeagueBattleGridInitPacket();
                            BaseApp.SendPackOnece<LeagueBattleGridInitPacketRes>(packetSend2, Response, true);
                        }
                        else
                        {
                            LeagueBattleGridInitPacketRes packetRes = lbc.GetModel().GetLeagueBattleGridInitPacketRes();
                            Response(packetRes);
                        }
                    }
                }, true);
            }
        }

        public override void Update()
        {
            
        }

        /// <summary>
        /// 取得格子資訊
        /// </summary>
        public void Response(LeagueBattleGridInitPacketRes packetRes)
        {
            // Code 0 stores the grid data, derives the fight state from it and calls SyncWp. Code
            // -421503 skips that but still moves on when the phase is Over. Any other code leaves
            // the FSM in InitState.
            if (packetRes.errorCode == 0)
            {
                lbc.GetModel().SetGridInitData(packetRes);
                LeagueBattleGetFightStatePacketRes data = lbc.GetModel().CreateFightStateRes();
                lbc.GetModel().SetFightState(data);
                lbc.GetModel().SyncWp();
                // This reads the open state saved by the OnEnter callback, so Response must not
                // run before that callback has stored it.
                if (lbc.GetModel().GetOpenState().state == LeagueBattleGetBattleOpenStatePacketRes.LeagueTimeState.Over)
                {
                    lbc.fsm.PerformTransition(toFightOverState);
                }
            }
            else if (packetRes.errorCode == -421503)
            {
                if (lbc.GetModel().GetOpenState().state == LeagueBattleGetBattleOpenStatePacketRes.LeagueTimeState.Over)
                {
                    lbc.fsm.PerformTransition(toFightOverState);
                }
            }
        }
    }
}

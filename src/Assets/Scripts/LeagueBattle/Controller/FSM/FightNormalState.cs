/*
 * Runs the main map state of the league battle and hands off to the other fight states. On the
 * first entry after the init state it loads partner data, then reuses the cached grid init reply
 * or requests one. It stores that reply and resumes an unfinished monster or enemy fight based on
 * the model's fight state. While current it polls the game-over time and turns grid clicks into a
 * grid-state reply, built from model data, that picks the next state. It also lets a leader start
 * dragging a flag, moves the camera on finger drags and handles the fight UI buttons.
 */
using System;
using Assets.Scripts.LeagueBattle.Event;
using Assets.Scripts.LeagueBattle.Model;
using Assets.Scripts.LeagueBattle.View;
using Assets.Scripts.LeagueBattle.View.GridMap;
using Packet;
using Util;
using UnityEngine;

namespace Assets.Scripts.LeagueBattle.Controller.FSM
{

    public class FightNormalState : FSMState
    {

        /// <summary>
        /// One transition per target state, each built once and reused for every PerformTransition.
        /// </summary>
        private Transition toFightEnemyReady;

        private Transition toFightMonsterReady;

        private Transition toFightSelfReady;

        private Transition toFightNoBody;

        private Transition toFightMoveFlag;

        private Transition toFightAction;

        private Transition toFightOverAnimation;

        private Transition toFightInfo;

        private Transition toFightEnemyOver;

        private Transition toFightMonsterOver;

        private Transition toBuyWp;

        private LeagueBattleSetGridAtkPacketRes setGridAtkPacketRes;

        private FightUIView fightUiView;

        private FightBuyWpView buyWpView;

        private ScreenView screenView;

        public FightNormalState(LeagueBattleControl lbc, StateID state) : base(lbc, state)
        {
            toFightEnemyReady = new Transition(StateID.FightEnemyReadyState);
            toFightMonsterReady = new Transition(StateID.FightMonsterReadyState);
            toFightSelfReady = new Transition(StateID.FightSelfReadyState);
            toFightNoBody = new Transition(StateID.FightNoBodyState);
            toFightMoveFlag = new Transition(StateID.FightMoveFlagState);
            toFightAction = new Transition(StateID.FightActionState);
            toFightOverAnimation = new Transition(StateID.FightOverAnimationState);
            toFightInfo = new Transition(StateID.FightInfoState);
            toFightMonsterOver = new Transition(StateID.FightMonsterOverState);
            toFightEnemyOver = new Transition(StateID.FightEnemyOverState);
            toBuyWp = new Transition(StateID.FightBuyPointState);
            fightUiView = lbc.transform.Find("2D/FightUI").gameObject.GetComponent<FightUIView>();
            buyWpView = lbc.transform.Find("2D/BuyWPUI").gameObject.GetComponent<FightBuyWpView>();
            screenView = lbc.transform.Find("2D/ScreenUI").GetComponent<ScreenView>();
        }

        public override void OnEnter(FSMState preState, object message)
        {
            // Background music and the screen view are started on every entry, including returns
            // from other states.
            lbc.musicManager.PlayBack();
            screenView.Open();
            // Only the first entry after InitState loads data; later entries just refresh the team
            // tip through SetMyTeamTip.
            if (preState.ID == StateID.InitState)
            {
                // Runs after partner data for the game's open time is loaded. The model's cached
                // init reply is reused when present; otherwise a LeagueBattleGridInitPacket is
                // sent. Both paths end in Response.
                Action action = delegate
                {
                   if (lbc.GetModel().GetLeagueBattleGridInitPacketRes() == null)
                    {
                        LeagueBattleGridInitPacket packet = new LeagueBattleGridInitPacket();
                        BaseApp.SendPackOnece<LeagueBattleGridInitPacketRes>(packet, Response);
                    }
                    else
                    {
                        LeagueBattleGridInitPacketRes res = lbc.GetModel().GetLeagueBattleGridInitPacketRes();
                        Response(res);
                    }
                };
                long time = lbc.GetModel().gameTime.openTime.Ticks;
                TeldatiaModuleManager.dataModule.leagueBattlePartnerService.GetLeagueBattlePartnersData(time, action);
            }
            else
            {
                lbc.GetModel().SetMyTeamTip();
            }
            // The event and team buttons are enabled on every entry, even before the init data
            // arrives.
            lbc.GetFightUIView().SetEventAndTeamButton(true);
        }



        public override void Update()
        {
            // Checked on every update, so reaching the game-over time while in this state starts
            // the end animation.
            if (lbc.GetModel().gameTime.gameOverTime.IsArriver())
            {
                lbc.fsm.PerformTransition(toFightOverAnimation);
            }
        }

        public override void OnNotification(object sender, EventArgs e)
        {
            if (sender is GridItemView)
            {
                // Exact type match: subclasses of OnClickEventArgs are not treated as clicks.
                if (e.GetType() == typeof(OnClickEventArgs))
                {
                    int gridIndex = ((GridItemView)sender).gridIndex;
                    // Later states send this static selectGridIndex in their requests, and
                    // Response checks the grid data against it.
                    LeagueBattleModel.selectGridIndex = gridIndex;
                    LeagueBattleGetGridStatePacketRes res = lbc.GetModel()
                            .CreateLeagueBattleGetGridStatePacketRes(gridIndex);
                    Response(res);
                }
            }else if (sender is FlagView)
            {
                if (e != null && e is OnCollisionEventArgs)
                {
                    string action = e.ToString();
                    if (action == OnCollisionEventArgs.Action.SelectFlag.ToString())
                    {
                        lbc.GetModel().selectFlagIndex = (int) ((OnCollisionEventArgs) e).message[1];
                        // The flag index is stored for every player, but only the leader moves on
                        // to dragging it.
                        if (lbc.GetModel().IsLeader())
                        {
                            lbc.fsm.PerformTransition(toFightMoveFlag);
                        }
                    }
                }
            }
            else if (sender is LeagueBattleCamera)
            {
                var cam = (LeagueBattleCamera)sender;
                // Exact type match, as for grid clicks.
                if (e.GetType() == typeof(OnFingerMoveEvent))
                {
                    cam.MoveCamera(((OnFingerMoveEvent)e).moveEvent);
                }
            }
            else if (sender is FightUIView)
            {
                string action = e.ToString();
                if (action == OnClickEventArgs.Action.FightAction.ToString())
                {
                    lbc.fsm.PerformTransition(toFightAction);
                }
                else if (action == OnClickEventArgs.Action.PlayerPos.ToString())
                {
                    lbc.GetModel().SwitchMyTeamTip();
                }
                else if (action == OnClickEventArgs.Action.ShowBuyWpView.ToString())
                {
                    lbc.fsm.PerformTransition(toBuyWp);
                }
            }
           
        }

        public void Response(LeagueBattleGridInitPacketRes packetRes)
        {
            // An error reply leaves the model untouched and the state unchanged.
            if (packetRes.errorCode != 0)
            {
                return;
            }
            lbc.GetModel().SetGridInitData(packetRes);
            // The fight state is built from the model's own data, not requested, and then stored.
            // Its static fightState picks the route: 1 resumes the monster result, 2 resumes the
            // enemy attack, and any other value stays here. SyncWp runs on every route except the
            // monster one, whose reply spends points itself.
            LeagueBattleGetFightStatePacketRes res = lbc.GetModel().CreateFightStateRes();
            lbc.GetModel().SetFightState(res);
            if (LeagueBattleModel.fightState == 1)
            {
                lbc.fsm.PerformTransition(toFightMonsterOver);
            }
            else if (LeagueBattleModel.fightState == 2)
            {
                lbc.fsm.PerformTransition(toFightEnemyOver);
                lbc.GetModel().SyncWp();
            }
            else
            {
                lbc.GetModel().SyncWp();
            }
           
        }

        public void Response(LeagueBattleGetGridStatePacketRes res)
        {
            if (res == null || res.gridData == null)
            {
                return;
            }
            // A reply for a grid other than the selected one is logged as an error and dropped
            // without being stored.
            if (LeagueBattleModel.selectGridIndex != res.gridData.gridIndex)
            {
                Debug.LogError("res.gridData.state = " + res.gridData.state + " gridIndex =" + res.gridData.gridIndex);
                return;
            }
            lbc.GetModel().SetSelectGridData(res);
            // The grid state picks the next state: RESIDENT goes to the monster preview, PQ to the
            // enemy team panel, JY to the self panel and FREE to the empty state.
            // WAIT_OTHER_REMOVE only shows the fighting message and stays here. Any other value
            // does nothing beyond storing the data.
            if (res.gridData.state == (int)InitPlayerData.STATE.RESIDENT)
            {
                lbc.fsm.PerformTransition(toFightMonsterReady);
            }
            else if (res.gridData.state == (int)InitPlayerData.STATE.PQ)
            {
                lbc.fsm.PerformTransition(toFightEnemyReady);
            }
            else if (res.gridData.state == (int)InitPlayerData.STATE.JY)
            {
                lbc.fsm.PerformTransition(toFightSelfReady);
            }
            else if (res.gridData.state == (int)InitPlayerData.STATE.FREE)
            {
                lbc.fsm.PerformTransition(toFightNoBody);
            }
            else if (res.gridData.state == (int)InitPlayerData.STATE.WAIT_OTHER_REMOVE)
            {
                FloatingMessage.OpenByResources(GameTextManager.GetFighting());
            }
        }
    }
}

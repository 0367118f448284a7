/*
 * Lets the player drag a flag onto a grid and sends the new position. Drag events move the flag
 * view picked by the model's selectFlagIndex. A release reported as NormalEventArgs builds a
 * LeagueBattleSetFlagPacket with the flag index and a target grid, or -1 for a cancel or failed
 * drop, and sends it. Response then applies the same values to the model on success and returns to
 * the normal state. An "up" event returns to normal without sending.
 */
using System;
using Assets.Scripts.LeagueBattle.Event;
using Assets.Scripts.LeagueBattle.View;
using Packet;
using UnityEngine;

namespace Assets.Scripts.LeagueBattle.Controller.FSM
{
    public class FightMoveFlagState : FSMState
    {
        private Transition toFightNormal;

        private FlagView[] viewFlags;

        /// <summary>
        /// Shared by OnNotification and Response: the reply applies whatever packet was built last,
        /// so a newer event overwrites the values a pending reply will use.
        /// </summary>
        private LeagueBattleSetFlagPacket send;

        public FightMoveFlagState(LeagueBattleControl lbc, StateID state) : base(lbc, state)
        {
            viewFlags = lbc.GetFightUIView().flagView;
            toFightNormal = new Transition(StateID.FightNormalState);
        }


        public override void Update()
        {
        }

        public override void OnEnter(FSMState preState, object message)
        {
        }

        public override void OnExit()
        {
        }

        public override void OnNotification(object sender, EventArgs e)
        {
            if (sender is FlagView)
            {
                FlagView flagView = (FlagView)sender;
                if (e != null && e is OnFingerMoveEvent)
                {
                    FingerMotionEvent fingerEvent = ((OnFingerMoveEvent)e).moveEvent;
                    // The flag view is chosen by the model's selected index, not by the sender.
                    viewFlags[lbc.GetModel().selectFlagIndex].UpdateView(fingerEvent);
                }
                else if (e != null && e is NormalEventArgs)
                {
                    string action = e.ToString();
                    send = new LeagueBattleSetFlagPacket();
                    if (action == NormalEventArgs.Action.Cancel.ToString())
                    {
                        // A cancel that carries a flag index in model[1] sends gridIndex -1 for
                        // that flag; a cancel without one only returns to normal.
                        if (((NormalEventArgs)e).model.Length >= 2)
                        {
                            send.gridIndex = -1;
                            send.flagIndex = (int)((NormalEventArgs)e).model[1];
                            BaseApp.SendPackOnece<LeagueBattleSetFlagPacketRes>(send, Response, false);
                            return;
                        }
                        else
                        {
                            lbc.fsm.PerformTransition(toFightNormal);
                            return;
                        }
                    }
                    
                    send.flagIndex = (int)((NormalEventArgs)e).model[1];
                    // Events for any flag other than the selected one are ignored, and the state
                    // stays the same.
                    if (send.flagIndex != lbc.GetModel().selectFlagIndex)
                    {
                        return;
                    }
                    if (action == NormalEventArgs.Action.OK.ToString())
                    {
                        send.gridIndex = (int)((NormalEventArgs)e).model[2];
                        
                        int position = lbc.GetModel().GetFlagPosition(send.flagIndex);
                        // Dropping the flag on the grid it already holds applies the position
                        // locally through SetFlag. It then returns without sending a request or
                        // leaving this state.
                        if (position == send.gridIndex)
                        {
                            LeagueBattleFlagBcPacket packet = new LeagueBattleFlagBcPacket();
                            packet.flagIndex = send.flagIndex;
                            packet.gridIndex = send.gridIndex;
                            lbc.GetModel().SetFlag(packet);
                            return;
                        }
                        else
                        {
                            GameObject target = (GameObject) ((NormalEventArgs) e).model[3];
                        }
                    }else if (action == NormalEventArgs.Action.Fail.ToString())
                    {
                        // A failed drop sends gridIndex -1 for the flag.
                        send.gridIndex = -1;
                    }
                    BaseApp.SendPackOnece<LeagueBattleSetFlagPacketRes>(send, Response, false);
                }
                else if (e  != null && e.ToString() == "up")
                {
                    lbc.fsm.PerformTransition(toFightNormal);
                }
            }
        }

        public void Response(LeagueBattleSetFlagPacketRes res)
        {
            // Only a zero error code updates the model; the state returns to normal either way.
            if (res.errorCode == 0)
            {
                LeagueBattleFlagBcPacket packet = new LeagueBattleFlagBcPacket();
                packet.flagIndex = send.flagIndex;
                packet.gridIndex = send.gridIndex;
                lbc.GetModel().SetFlag(packet);
            }
            lbc.fsm.PerformTransition(toFightNormal);
        }
    }
}

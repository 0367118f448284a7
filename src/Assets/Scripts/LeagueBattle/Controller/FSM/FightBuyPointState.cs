/*
 * State for buying WP. On entry it fills the view under 2D/BuyWPUI with the WP model's buy item
 * list and model, then shows it. A BuyWp command sends a BuyWpPacket with the loading animation
 * through BaseApp.SendPackOnece, and a Close command moves to the normal fight state. A successful
 * response updates the model's WP data, applies the purchase to the WP model and shows a success
 * message.
 */
using System;
using Assets.Scripts.LeagueBattle.View;
using Assets.Scripts.LeagueBattle.Event;
using Packet;
using Assets.Scripts.LeagueBattle.Model;
using Assets.Scripts.LeagueBattle;

namespace Assets.Scripts.LeagueBattle.Controller.FSM
{
    public class FightBuyPointState : FSMState
    {
        private Transition toFightNormal;
        private FightBuyWpView view;
        public FightBuyPointState(LeagueBattleControl lbc, StateID state)
            : base(lbc, state)
        {
            toFightNormal = new Transition(StateID.FightNormalState);
            view = lbc.transform.Find("2D/BuyWPUI").GetComponent<FightBuyWpView>();
        }

        public override void OnEnter(FSMState preState, object message = null)
        {
            view.UpdateView(lbc.GetModel().GetWpModel().GetBuyItemList());
            view.SetWpModel(lbc.GetModel().GetWpModel());
            view.Show(true);
        }

        public override void OnExit()
        {
            view.Show(false);
        }

        public override void Update() { }

        public override void OnNotification(object sender, EventArgs e)
        {
            // There is no sender check here, so any notifying component with a matching command
            // triggers a purchase or a close.
            string cmd = e.ToString();
            if (cmd == OnClickEventArgs.Action.BuyWp.ToString())
            {
                Packet.BuyWpPacket packetSend = new Packet.BuyWpPacket();
                BaseApp.SendPackOnece<Packet.BuyWpPacketRes>(packetSend, new Action<BuyWpPacketRes>(Response), true);
            }
            else if (cmd == OnClickEventArgs.Action.Close.ToString())
                lbc.fsm.PerformTransition(toFightNormal);
        }

        public void Response(BuyWpPacketRes res)
        {
            // An error response changes nothing here. BaseApp.ErrorCodeHandler has already shown
            // any message for it.
            if(res.errorCode == 0)
            {
                lbc.GetModel().UpdateWpData(res);
                lbc.GetModel().GetWpModel().BuyRecover(res); 
                FloatingMessage.OpenByResources(GameTextManager.GetBuySuccess());
            }
        }
    }
}

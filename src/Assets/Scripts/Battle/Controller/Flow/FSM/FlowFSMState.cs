/*
 * Base class for battle flow states. It keeps a typed reference to the BattleController, which the
 * states use to run coroutines and reach the FSM. It also has a helper that passes input events to
 * the player's hero.
 */
using Assets.Scripts.Battle.Controller.ActorPackage;
using Assets.Scripts.Battle.Controller.FSM;
using Assets.Scripts.Battle.Event;
using Assets.Scripts.Battle.Model;
using Assets.Scripts.Battle.View.Effect;
using System;
using UnityEngine;
namespace Assets.Scripts.Battle.Controller.Flow.FSM
{
    public class FlowFSMState : FSMState<BattleController>
    {
        public BattleController controller;
        public FlowFSMState(BattleController controller, int state) : base(controller, state)
        {
            // The base constructor ignores the controller, so it is stored here.
            this.controller = controller;
            this.stateID = state;
        }

        public void NotificationHero(object sender, EventArgs e)
        {
            string action = e.ToString();
            //PC上使用點選地面可以移動，但打架時會換位置
            if (action == NormalEventArgs.Action.FingerDown.ToString())
            {
                // For FingerDown events, slot 1 of the event model is treated as the world-space
                // tap position and gets a move marker.
                Vector3 clickPos = (Vector3)((NormalEventArgs)e).model[1];
                EffectManager.Instance.PlayMovePointAt(clickPos);
            }

            Hero hero = ActorManager.instance.GetUseHero();
            // Every event, not only finger-down, is passed to the player's hero.
            hero.OnNotification(sender, e);
        }

    }
}

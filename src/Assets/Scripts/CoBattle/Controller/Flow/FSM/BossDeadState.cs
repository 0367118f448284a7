/*
 * Plays the boss's death show when the flow enters this state and waits for it to finish. It then
 * moves to the over state with a false message, the same flag AnyState uses for an outcome other
 * than a hero wipe.
 */
using UnityEngine;
using UnityEngine.Serialization;
using System.Collections;
using Assets.Scripts.Battle;
using Assets.Scripts.Battle.Controller;
using Assets.Scripts.Battle.Controller.ActorPackage;
using Assets.Scripts.Battle.Controller.FSM;
using Assets.Scripts.Battle.Event;
using Assets.Scripts.Battle.Model;
using Assets.Scripts.CoBattle.Controller.Net;
using Assets.Scripts.CoBattle.Model;
using Assets.Scripts.CoBattle.View;
using Packet;

namespace Assets.Scripts.CoBattle.Controller.Flow.FSM
{
    public class BossDeadState : FlowFSMState<CoBattleController>
    {
        private Transition toOverState;
        private GameObject Camera_Top;
        private Camera cameraCam;
        private RaycastCutOff rayCutOff;
        protected GameObject tweenCamera;
        private Boss boss;
        
        public BossDeadState(CoBattleController lbc, int state)
            : base(lbc, state)
        {
            toOverState = new Transition((int)StateID.OverState);
        }

        public override void OnEnter(FSMState<CoBattleController> preState, object message = null)
        {
            var stageManager = StageManager.instance;
            var stageModel = stageManager.stageModel;
            // The boss is looked up on entry, since DeadShow needs it.
            boss = ActorManager.instance.GetBoss();

            controller.StartCoroutine(DeadShow());
        }

        private IEnumerator DeadShow()
        {
            yield return controller.StartCoroutine(boss.DeadShow(false));
            toOverState.SetMessage(false);
            controller.fsm.PerformTransition(toOverState);
        }
    }
}

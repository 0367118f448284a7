/*
 * Plays the boss death sequence and then ends the battle. On entry it fetches the boss and runs a
 * coroutine on the controller. That coroutine waits for the boss's own DeadShow coroutine and then
 * moves to Battle_Over with a false message, the same flag AnyState uses for a win.
 */
using System.Collections;

using Assets.Scripts.Battle.Controller.ActorPackage;
using Assets.Scripts.Battle.Controller.FSM;

using UnityEngine;
namespace Assets.Scripts.Battle.Controller.Flow.FSM
{
    public class BossDeadState : FlowFSMState
    {
        Transition toOverState;

        GameObject Camera_Top;
        Camera cameraCam;

        RaycastCutOff rayCutOff;
        protected GameObject tweenCamera;
        Boss boss;

        public BossDeadState(BattleController lbc, int state) : base(lbc, state)
        {
            toOverState = new Transition((int)StateId.Battle_Over);
        }

        public override void OnEnter(FSMState<BattleController> preState, object message = null)
        {
            StageManager sm = StageManager.instance;
            Model.StageModel sModel = sm.stageModel;
            boss = ActorManager.instance.GetBoss();
            controller.StartCoroutine(DeadShow());
        }

        private IEnumerator DeadShow()
        {
            // Waits for the whole death show before moving on, so Battle_Over starts only after
            // the animation ends.
            yield return controller.StartCoroutine(boss.DeadShow(false));
            toOverState.SetMessage(false);
            controller.fsm.PerformTransition(toOverState);
        }

    }
}

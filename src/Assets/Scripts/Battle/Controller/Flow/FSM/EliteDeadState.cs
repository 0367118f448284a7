/*
 * Ends the battle after the elites' HP runs out. On entry it starts a two-second wait and kills
 * every remaining monster. After the wait it moves to Battle_Over with a false message.
 */
using System.Collections;



using Assets.Scripts.Battle.Controller.FSM;

using UnityEngine;
namespace Assets.Scripts.Battle.Controller.Flow.FSM
{
    public class EliteDeadState : FlowFSMState
    {
        Transition toOverState;

        public EliteDeadState(BattleController lbc, int state) : base(lbc, state)
        {
            toOverState = new Transition((int)StateId.Battle_Over);
        }

        public override void OnEnter(FSMState<BattleController> preState, object message = null)
        {
            // The coroutine pauses at its first yield, so the monsters are killed right away and
            // the two seconds count from this point.
            controller.StartCoroutine(WaitToOver());
            ActorManager.instance.KillAllMonsterForEnd();
        }

        private IEnumerator WaitToOver()
        {
            yield return new WaitForSeconds(2f);
            toOverState.SetMessage(false);
            controller.fsm.PerformTransition(toOverState);
        }
    }
}

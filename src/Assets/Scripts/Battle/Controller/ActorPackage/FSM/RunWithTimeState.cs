/*
 * A timed variant of running. The target comes from index 0 of the message array, falling back to
 * the actor's current position when that slot is null, and index 1 gives a time limit in seconds.
 * Update leaves to idle on arrival or once the limit passes. Notifications are handled as in
 * RunState.
 */
using System;
using UnityEngine;
using Assets.Scripts.Battle.View.Effect;
using Assets.Scripts.Battle.Event;

namespace Assets.Scripts.Battle.Controller.ActorPackage.FSM
{
    public class RunWithTimeState : RunState
    {
        private float time;
        private float tempTime;

        public RunWithTimeState(Actor lbc, int state)
            : base(lbc, state)
        {
        }

        public override void OnEnter(Assets.Scripts.Battle.Controller.FSM.FSMState<Actor> preState, object message = null)
        {
            object[] param = message as object[];
            UnityEngine.Vector3 point = actor.transform.position;
            if (param[0] != null)
            {
                point = (UnityEngine.Vector3)param[0];
            }
            // Convert.ToSingle accepts any boxed numeric value here; for example, an int 2 becomes
            // 2f.
            time = Convert.ToSingle(param[1]);
            tempTime = 0;
            actorMove.SetRunSpeed(actor.GetRunSpeed());
            actorMove.SetMoveTarget(point, null, null);
            actorView.AnimatorPlay("Run");
        }

        public override bool CanChange(int id, object message)
        {
            return actor.IsControll();
        }

        public override void Update()
        {
            if (actorMove.IsMoveArriver())
            {
                EffectManager.Instance.ShowMovePoint(false);
                ToIdle();
            }
            tempTime += UnityEngine.Time.deltaTime;
            // With a time of 2, the state ends on the first frame where the accumulated delta time
            // exceeds 2 seconds.
            if (tempTime > this.time)
            {
                ToIdle();
            }
        }
    }
}

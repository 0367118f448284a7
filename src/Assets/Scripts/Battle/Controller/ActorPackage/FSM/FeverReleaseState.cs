/*
 * Waits for the hero's throw view to finish releasing, forwarding every notification to it, and
 * goes idle once IsReleaseEnd reports true; throwView is fetched again on each entry.
 */
using Assets.Scripts.Battle.Controller.FSM;
using Assets.Scripts.Battle.View;
using Assets.Scripts.Battle.Model;
using Assets.Scripts.Battle.View.Effect;
using Assets.Scripts.Battle.Event;
using Assets.Scripts.Battle.View.ActorPackage.Throw;

namespace Assets.Scripts.Battle.Controller.ActorPackage.FSM
{
    public class FeverReleaseState : ActorFSMState
    {
        Hero hero;
        ThrowView throwView;
        public FeverReleaseState(Actor lbc, int state) : base(lbc, state)
        {
            hero = this.actor as Hero;
        }

        public override void OnEnter(FSMState<Actor> preState, object message = null)
        {
            throwView = hero.GetThrowView();
        }

        public override void OnExit()
        {

        }

        public override void Update()
        {
            if (throwView.IsReleaseEnd())
            {
                ToIdle();
            }
        }

        public override void OnNotification(object sender, System.EventArgs e)
        {
            throwView.OnNotification(sender, e);
        }
    }
}

/*
 * Shows a guard-broken actor. Entry plays the break effect and the BreakDef animation and shows a
 * break marker under the head buff root. Update returns to idle once the shield is full, and exit
 * plays the recovery effect and hides the marker. Notifications are ignored, so hurt events do not
 * leave this state.
 */
using Assets.Scripts.Battle.Controller.FSM;
using Assets.Scripts.Battle.View;
using Assets.Scripts.Battle.View.Effect;
using Assets.Scripts.Battle.View.ActorPackage;
using UnityEngine;

namespace Assets.Scripts.Battle.Controller.ActorPackage.FSM
{
    public class BreakDefState : ActorFSMState
    {
        GameObject gbBreak;
        public BreakDefState(Actor lbc, int state) : base(lbc, state)
        {

        }

        public override void OnEnter(FSMState<Actor> preState, object message = null)
        {
            EffectManager.Instance.PlayBreakEffect(actorView.GetBuffRootHead(), actor.model.GetBuffSize());
            actorView.AnimatorPlay(AnimatorName.BreakDef);

            // The marker is created on first entry and reused, only toggled active, on later
            // entries.
            if (gbBreak== null)
            {
                gbBreak = CreateUtils.CreateByPrefab(EffectManager.Instance.breakBuff, actorView.GetBuffRootHead());
            }
            gbBreak.SetActive(true);
        }

        public override void OnExit()
        {
            EffectManager.Instance.PlayBreakRecoverEffect(actorView.GetBuffRootHead(), actor.model.GetBuffSize());
            // OnExit relies on gbBreak having been created by an earlier OnEnter.
            gbBreak.SetActive(false);
        }

        public override void Update()
        {
            if (actor.IsShieldFull())
            {
                ToIdle();
            }
        }

        public override void OnNotification(object sender, System.EventArgs e)
        {

        }
    }
}

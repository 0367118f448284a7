/*
 * Brings a hero into the scene for its entry. OnEnter activates the hero's object and places it at
 * a far-off point. For the hero in use it also turns the collider off and plays the Start
 * animation. Idle or Resume notifications send it to idle, and OnExit turns the collider back on.
 */
using Assets.Scripts.Battle.Event;
using Assets.Scripts.Battle.Controller.FSM;
using Assets.Scripts.Battle.Model;
using UnityEngine;

namespace Assets.Scripts.Battle.Controller.ActorPackage.FSM
{
	/// <summary>
	/// 显示状态
	/// </summary>
	public class ShowStartState : ActorFSMState
	{
		private Transition toIdle;
		private Hero hero;

		public ShowStartState(Actor lbc, int state)
			: base(lbc, state)
		{
			this.toIdle = new Transition(IdleState);
			// The actor is expected to be a Hero, because OnEnter dereferences this field.
			hero = this.actor as Hero;
		}

		public override void OnEnter(Assets.Scripts.Battle.Controller.FSM.FSMState<Actor> preState, object message = null)
		{
			hero.gameObject.SetActive(true);
			hero.gameObject.transform.position = new UnityEngine.Vector3(-10000, -10000, -10000);
			if (hero.IsUseHero())
			{
				this.actorView.GetColider().enabled = false;
				this.actorView.AnimatorPlay(AnimStateName.Start);
			}
		}

		public override void OnExit()
		{
			this.actorView.GetColider().enabled = true;
		}

		public override void Update()
		{
		}

		public override void OnNotification(object sender, System.EventArgs e)
		{
			string action = e.ToString();
			if (action == Assets.Scripts.Battle.Event.NormalEventArgs.Action.Idle.ToString())
			{
				this.actor.PerformTransition(this.toIdle);
			}
			else if (action == Assets.Scripts.Battle.Event.NormalEventArgs.Action.Resume.ToString())
			{
				this.actor.PerformTransition(this.toIdle);
			}
		}
	}
}

/*
 * On death, HP is set to 0, all buffs are removed and the object moves to the "Dead" layer, then
 * the flow branches by actor type. A monster adds rank points in infinite battles, stops moving,
 * plays its death coroutine and, for a Boss or Elite, reports the last weapon type as the final
 * hit. A hero loses SP and its target. In co-battle it plays the dead animation and may show the
 * revive button. Otherwise the friend hero only shows death, and any other hero hands over to the
 * next usable hero and reports the player death.
 */
using System;
using Assets.Scripts.Battle.View;
using Assets.Scripts.Battle.Controller.FSM;
using Assets.Scripts.Battle.Model;
using Assets.Scripts.Battle.Event;
using UnityEngine;
using Assets.Scripts.Battle.View.ActorPackage;

namespace Assets.Scripts.Battle.Controller.ActorPackage.FSM
{
    public class DeadState : ActorFSMState
    {
        int deadlayer;
        public DeadState(Actor lbc, int state) : base(lbc, state) {
            deadlayer= LayerMask.NameToLayer("Dead");
        }

        public override void OnEnter(FSMState<Actor> preState, object message = null)
        {
            actor.model.SetHp (0, true);
            actor.model.RemoveAllBuff();
            actor.gameObject.layer = deadlayer;
            if(actor is Monster)
            {
                MonsterDie();
            }
            else if(actor is Hero)
            {
                HeroDie();
            }

        }

        void MonsterDie()
        {
            if(BattleModel.instance.battleType== CommonBattleType.InfiniteBattle)
            {
                (StageManager.instance as InfiniteBattleStageManager).AddRankPoint(actor);
            }
            MonsterView mv = actor.GetActorView() as MonsterView;
            MonsterModel mm = actor.model as MonsterModel;
            Monster m = actor as Monster;
            actor.GetActorMove().StopMove();
			actor.StartCoroutine(mv.ShowDead(mm));
            // The null checks cover only the module and service; the final-hit report is sent only
            // for a Boss or Elite.
            if (TeldatiaModuleManager.dataModule != null && TeldatiaModuleManager.dataModule.battleService != null && (m is Boss || m is Elite))
            {
                TeldatiaModuleManager.dataModule.battleService.SetFinalHit(m.doHurt.lastWeaponType);
            }
        }

		public void HeroDie()
		{
            Hero h = actor as Hero;

            h.GetModel().SetSp(0);
				h.RemoveAttackTarget();

            if (BattleModel.instance.battleType == CommonBattleType.Cobattle)
            {
                CoBattleDie();
                return;
            }
            
            Hero friend = ActorManager.instance.GetFriend();
            Hero[] otherHeros = ActorManager.instance.prepHeros;
				// The friend hero only plays its death view: no swap and no PlayerDead report.
				if (actor == friend)
				{
					((HeroView)friend.GetActorView()).ShowDie();
				}
				else
				{
						// The next hero is told to ChangeIn with the dead hero as model before
						// ActorManager switches heroes. If none is usable, no swap happens, but
						// the death view and PlayerDead still run.
						Hero nextHero = ActorManager.instance.GetNextCanHero(h);
						if(nextHero != null)
						{
							nextHero.OnNotification(this, NormalEventArgs.GetInstance(NormalEventArgs.Action.ChangeIn, h));
							ActorManager.instance.ChangeHero(nextHero, h);
						}
                    ((HeroView)actor.GetActorView()).ShowDie();
                    TeldatiaModuleManager.dataModule.battleService.PlayerDead();
				}

		}

        void CoBattleDie()
        {
            Hero h = actor as Hero;
            h.GetActorView().AnimatorPlay(AnimStateName.Dead);
            ActorManager.instance.UpdateHeroIcon();
            // Only when the dead hero is the one in use does the revive button appear and the mode
            // buttons hide.
            if (ActorManager.instance.GetUseHero()==h)
            {
                CoBattleView.instance.aliveView.SetAliveButton(true);
                BattleView.instance.modeUI.SetButtonShow(false);
            }
        }
    }

}

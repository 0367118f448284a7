/*
 * Checks each frame for the conditions that end a cooperative stage and moves the flow into
 * boss-death or over states. In order of priority these are: all heroes dead, boss dead, elite
 * health reaching zero, or a cleared final round with no boss or elites. The message set on the
 * over transition is true only when the heroes are wiped out.
 */
using UnityEngine;

using Assets.Scripts.Battle.Controller;
using Assets.Scripts.Battle.Controller.FSM;
using Assets.Scripts.CoBattle.Controller;
using Assets.Scripts.Battle.Controller.ActorPackage;

using Battle = Assets.Scripts.Battle;
using BattleModel = Assets.Scripts.Battle.Model.BattleModel;
using Assets.Scripts.Battle.Event;

namespace Assets.Scripts.CoBattle.Controller.Flow.FSM
{
    public class AnyState : FlowFSMState<CoBattleController>
    {
		private Transition toOver;
        private Transition toBossDead;
        private Monster boss;

        public AnyState(CoBattleController lbc, int state)
            : base(lbc, state)
        {
			toOver = new Transition((int)StateID.OverState);
            toBossDead = new Transition((int)StateID.BossDeadState);
            // The boss is read once, when the state machine is built in initFSM, so a boss that
            // ActorManager only returns later is not seen by this check.
            boss = ActorManager.instance.GetBoss();
        }

		/// <summary>
		/// 游戏结束判定，一关结束
		/// </summary>
		/// <returns></returns>
		private bool IsGameOver()
		{
			//1.英雄全部死亡
			int heroAliveCount = 0;
			// Only the first three hero slots are counted; the stage is lost when none of them
			// holds a living hero.
			for (int i = 0; i < 3; i++)
			{
				Hero hero = ActorManager.instance.prepHeros[i];
				if (hero != null && !hero.IsDie())
				{
					heroAliveCount++;
				}
			}

			if (heroAliveCount == 0 && (controller.fsm.currentState.stateID != (int)StateID.OverState))
				return true;

			return false;
		}

        public override void Update()
        {
            // Skipped while already in the boss-death or over state, so a transition is not
            // started again each frame.
            if (controller.fsm.currentState.stateID != (int)StateID.BossDeadState
                && controller.fsm.currentState.stateID != (int)StateID.OverState)
            {
                if (IsGameOver())
                {
                    toOver.SetMessage(true);
					controller.fsm.PerformTransition(toOver);
				}
                else if (boss != null && boss.IsDie())
                {
                    controller.fsm.PerformTransition(toBossDead);
                }
                else if (StageManager.instance != null && StageManager.instance.elites.Count != 0)
                {
                    // While elites exist, their combined health rate also drives the boss bar, and
                    // the stage ends when it reaches exactly 0.
                    float hpRate = StageManager.instance.GetEliteHpRate();
                    BattleView.instance.bossUI.UpdateBossHp(hpRate);
                    if (hpRate == 0)
                    {
                        toOver.SetMessage(false);
                        controller.fsm.PerformTransition(toOver);
                    }

                }
                else if (StageManager.instance != null && StageManager.instance.stageModel.isFinalRound() && boss == null && StageManager.instance.elites.Count == 0)
                {
                    toOver.SetMessage(false);
                    controller.fsm.PerformTransition(toOver);
                }
            }
        }
    }
}

/*
 * Watches the battle every frame as the FSM's AnyState and forces end-of-battle transitions. While
 * the flow is not already in Boss_Dead, Elite_Dead or Battle_Over, it checks the outcomes in
 * priority order: all heroes dead, boss dead, elites' shared HP at zero, or final round cleared
 * with no boss or elites. Each non-loss outcome first makes the player's hero invincible.
 * Battle_Over gets a message flag, true for a loss and false otherwise.
 */
using Assets.Scripts.Battle.Controller.ActorPackage;
using Assets.Scripts.Battle.Controller.FSM;

using UnityEngine;
using Assets.Scripts.Battle.Model;
using Assets.Scripts.Battle.View.BattleUI;
using Assets.Scripts.Battle.Event;
namespace Assets.Scripts.Battle.Controller.Flow.FSM
{
    public class AnyState : FlowFSMState
    {
        Transition toOver;

        Transition toBossDead;

        Transition toEliteDead;

        /// <summary>
        /// Looked up once in the constructor and never refreshed here. If there is no boss at that
        /// moment, the boss branch is never taken.
        /// </summary>
        Monster boss;

        public AnyState(BattleController lbc, int state) : base(lbc, state)
        {
            toOver = new Transition((int)StateId.Battle_Over);
            toBossDead = new Transition((int)StateId.Boss_Dead);
            toEliteDead = new Transition((int)StateId.Elite_Dead);
            boss = ActorManager.instance.GetBoss();
        }

        /// <summary>
        /// 判断游戏是否结束
        /// </summary>
        /// <returns></returns>
        private bool IsGameOver()
        {
            int aliveCount = 0;
            // If ActorManager.instance is null, aliveCount stays 0 and the battle counts as lost.
            if (ActorManager.instance != null)
            {
                // Checks exactly the first three slots of prepHeros. Empty slots count as dead.
                for (int i = 0; i < 3; i++)
                {
                    Hero h = ActorManager.instance.prepHeros[i];
                    if (h != null && !h.IsDie())
                    {
                        ++aliveCount;
                    }
                }
            }

            return aliveCount == 0;
        }

        /// <summary>
        /// 直接設置主角無敵狀態
        /// </summary>
        /// <returns></returns>
        private void SetPass()
        {
            ActorManager.instance.GetUseHero().GetModel().SetInvincible(true);
        }


        public override void Update()
        {
            // Skipping the terminal states stops this from firing the same outcome again on every
            // frame after it has been triggered.
            if (controller.fsm.currentState.stateID != (int)StateId.Boss_Dead &&
                controller.fsm.currentState.stateID != (int)StateId.Elite_Dead &&
                controller.fsm.currentState.stateID != (int)StateId.Battle_Over
                )
            {
                if (IsGameOver())
                {
                    // true marks the loss outcome for Battle_Over. The win paths below send false.
                    toOver.SetMessage(true);
                    controller.fsm.PerformTransition(toOver);
                }
                else if (boss != null && boss.IsDie())
                {
                    SetPass();
                    controller.fsm.PerformTransition(toBossDead);
                }
                else if (StageManager.instance != null && StageManager.instance.elites.Count != 0)
                {
                    // While any elites exist, the boss HP bar shows their combined HP rate. For
                    // example, a rate of 0.25 draws a quarter-full bar, and a rate of 0 or less
                    // ends the stage.
                    float eliteRate = StageManager.instance.GetEliteHpRate();
                    BattleView.instance.bossUI.UpdateBossHp(eliteRate);
                    if (eliteRate <= 0)
                    {
                        SetPass();
                        controller.fsm.PerformTransition(toEliteDead);
                    }
                }
                else if (StageManager.instance != null && StageManager.instance.stageModel.isFinalRound() && boss == null && StageManager.instance.elites.Count == 0)
                {
                    // Final round with no boss and no elites left counts as cleared.
                    SetPass();
                    toOver.SetMessage(false);
                    controller.fsm.PerformTransition(toOver);
                }
            }

        }
    }
}

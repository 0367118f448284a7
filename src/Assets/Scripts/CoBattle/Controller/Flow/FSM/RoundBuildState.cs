/*
 * Spawns the current round's monsters and watches for the round to end. OnEnter spawns them and
 * shows the boss bar for elites or a boss round. A boss round entered from any state but
 * RS_BOSS_DEAD skips straight to the next round. Update then advances through NextRound once the
 * model reports the round passed, or goes to round-over once the game has ended.
 */
using Assets.Scripts.Battle.Controller.ActorPackage;
using Assets.Scripts.Battle.Controller.FSM;
using System.Collections;
using System.Collections.Generic;
namespace Assets.Scripts.CoBattle.Controller.Flow.FSM
{
    public class RoundBuildState : FlowFSMState<CoBattleController>
    {
        private StageManager stageManager;

        private Battle.Model.StageModel stageModel;

        private RoundData roundData;

        private Transition toRoundOver;

        private Transition toRoundNext;

        private IEnumerable<Actor> enemyList;

        private int amount;

        public RoundBuildState(CoBattleController lbc, int state)
            : base(lbc, state)
        {
            toRoundOver = new Transition(Transition.TransType.TT_ROUND_OVER);
            toRoundNext = new Transition(Transition.TransType.TT_ROUND_NEXT);
        }

        public override void OnEnter(FSMState<CoBattleController> preState, object message = null)
        {
            stageManager = StageManager.instance;
            stageModel = stageManager.stageModel;
            stageManager.BornMonsters(stageModel.GetCurrentRoundData());
            if (stageManager.elites.Count != 0) // 英雄怪
            {
                BattleView.instance.bossUI.ShowBossInfoBar(true, null);
            }
            else if (ActorManager.instance.IsBossInRound(StageManager.instance.stageModel.GetCurrentRoundData()))   // Boss关卡
            {
                // A boss round reached from RS_BOSS_DEAD falls through to InitPassRound like a
                // normal round. From any other state it returns early without calling
                // InitPassRound.
                if (preState.stateID != (int)StageState.RS_BOSS_DEAD)
                {
                    BattleView.instance.bossUI.ShowBossInfoBar(true, null);
                    NextRound(false);
                    return;
                }
            }
            stageModel.InitPassRound();
        }

        /// <summary>
        /// With no next round data it goes to round-over without advancing the model. Otherwise it
        /// advances, and transitions to round-next only when boss is false, which every shown
        /// caller passes.
        /// </summary>
        private void NextRound(bool boss)
        {
            if (stageModel.GetCurrentRoundData().next == null)
            {
                controller.fsm.PerformTransition(toRoundOver);
            }
            else
            {
                stageModel.nextRound();
                if (!boss)
                {
                    controller.fsm.PerformTransition(toRoundNext);
                }
            }
        }

        public override void Update()
        {
            // Checked each frame before the pass test, so an ended game takes precedence over a
            // passed round.
            if (stageManager.isEndGame)
            {
                controller.fsm.PerformTransition(toRoundOver);
            }
            else if (stageModel.IsPassRound())
            {
                NextRound(false);
            }
        }

        public override void OnNotification(System.Object sender, System.EventArgs e)
        {
            NotificationHero(sender, e);
        }
    }
}

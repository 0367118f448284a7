/*
 * Runs one wave of a stage. Entry spawns the current round's monsters. It then shows the boss bar
 * when elites exist, or hands over to BossShow when the round holds a boss and the flow did not
 * just come from BossShow; otherwise it resets the pass check. Update polls every frame: an ended
 * game goes to RoundOver, and a passed round moves on to the next round, or to RoundOver after the
 * last wave. Hero notifications are passed through.
 */
using System;
using UnityEngine;
using Assets.Scripts.Battle.Controller;
using Assets.Scripts.Battle.Controller.FSM;
using Assets.Scripts.Battle.Model;

namespace Assets.Scripts.Battle.Controller.Flow.FSM
{
    public class RoundBuildState : FlowFSMState
    {
        StageManager stageManager;
        StageModel stageModel;

        Transition toRoundOver;
        Transition toRoundNext;
        Transition toBossShow;

        public RoundBuildState(BattleController lbc, int state)
            : base(lbc, state)
        {
            toRoundOver = new Transition((int)BattleFSM.RoundOver);
            toRoundNext = new Transition((int)BattleFSM.RoundNext);
            toBossShow = new Transition((int)BattleFSM.BossShow);
        }

        public override void OnEnter(FSMState<BattleController> preState, object message = null)
        {
            stageManager = StageManager.instance;
            stageModel = stageManager.stageModel;

            stageManager.BornMonsters(stageModel.GetCurrentRoundData());

            // BOSS出場
            if (stageManager.elites.Count != 0)
            {
                BattleView.instance.bossUI.ShowBossInfoBar(true, null);
            }
            else if (ActorManager.instance.IsBossInRound(StageManager.instance.stageModel.GetCurrentRoundData()) && preState.stateID != (int)BattleFSM.BossShow)
            {
                // The transition runs first. NextRound(true) then only advances the stage model
                // when a further round exists and performs no transition of its own; returning
                // skips InitPassRound.
                controller.fsm.PerformTransition(toBossShow);
                NextRound(true);
                return;
            }

            // Reached on every path except the boss hand-off.
            stageModel.InitPassRound();
        }

        public override void Update()
        {
            // The ended-game check comes first, so it wins over a passed round in the same frame.
            if (stageManager.isEndGame)
            {
                controller.fsm.PerformTransition(toRoundOver);
            }
            else if (stageModel.IsPassRound())
            {
                NextRound(false);
            }
        }

        /// <summary>
        /// With boss true the caller has already transitioned, so only the round data may move; on
        /// the last wave nothing changes at all. With false, the last wave leads to RoundOver, and
        /// any other wave advances the round and then goes to RoundNext.
        /// </summary>
        void NextRound(bool boss)
        {
            // 當前波次是否為該關卡最後一波
            if (stageModel.GetCurrentRoundData().next == null)
            {
                if (!boss)
                {
                    controller.fsm.PerformTransition(toRoundOver);
                }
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

        public override void OnNotification(object sender, EventArgs e)
        {
            NotificationHero(sender, e);
        }
    }
}

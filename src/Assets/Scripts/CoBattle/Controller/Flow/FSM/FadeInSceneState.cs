/*
 * Fades the boss UI back in after a scene change and picks the next step. With a boss present, the
 * flow goes to BossShowState and the heroes stay paused until that show ends. Otherwise the local
 * hero and any friend resume and the flow goes to round start.
 */
using UnityEngine;

using Assets.Scripts.Battle.Controller;
using Assets.Scripts.Battle.Controller.FSM;
using Assets.Scripts.CoBattle.Controller;
using Assets.Scripts.Battle.Controller.ActorPackage;
using Assets.Scripts.Battle.View.BattleUI;
using Battle = Assets.Scripts.Battle;
using BattleModel = Assets.Scripts.Battle.Model.BattleModel;

namespace Assets.Scripts.CoBattle.Controller.Flow.FSM
{
    public class FadeInSceneState : FlowFSMState<CoBattleController>
    {
        private Transition toRoundStart;
        private Transition toBossShow;
        
        private BossUIView bossUIView;

        public FadeInSceneState(CoBattleController lbc, int state)
            : base(lbc, state)
        {
            toRoundStart = new Transition((int)StateID.RoundStartState);
            toBossShow = new Transition((int)StateID.BossShowState);
            bossUIView = BattleView.instance.bossUI;
        }

        public override void OnEnter(FSMState<CoBattleController> preState, object message = null)
        {
            bossUIView.FadeIn();

            Boss boss = ActorManager.instance.GetBoss();
            if (boss != null)
            {
                // The heroes are not resumed on this path; BossShowState resumes them when its
                // show ends.
                controller.fsm.PerformTransition(toBossShow);
            }
            else
            {
                Hero hero = ActorManager.instance.GetUseHero();
                Hero friend = ActorManager.instance.GetFriend();
                // The local hero is assumed to exist; only the friend is checked for null.
                hero.Resume();
                if (friend != null)
                    friend.Resume();
                controller.fsm.PerformTransition(toRoundStart);
            }
        }
        public override void Update()
        {

        }
        /// <summary>
        /// Input events are ignored while this state is active.
        /// </summary>
        public override void OnNotification(object sender, System.EventArgs e)
        {
            string eventName = e.ToString();
        }
    }
}

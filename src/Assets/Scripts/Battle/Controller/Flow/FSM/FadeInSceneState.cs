/*
 * Brings the scene back after a scene change. It fades the boss UI in, re-enables clickable UI,
 * sends the player's hero a fever notification and resumes both heroes. Within the same OnEnter
 * call it then moves straight on to Round_Start.
 */
using System;
using Assets.Scripts.Battle.Controller.ActorPackage;
using Assets.Scripts.Battle.Controller.FSM;
using Assets.Scripts.Battle.View.BattleUI;

namespace Assets.Scripts.Battle.Controller.Flow.FSM
{
    /**
    * 淡入场景状态
    * */
    public class FadeInSceneState : FlowFSMState
    {
        Transition toRoundStart;
        Transition toBossShow;
        BossUIView bossUIView;

        public FadeInSceneState(BattleController lbc, int state) : base(lbc, state)
        {
            toRoundStart = new Transition((int)StateId.Round_Start);
            toBossShow = new Transition((int)StateId.Boss_Show);
            bossUIView = BattleView.instance.bossUI;
        }

        public override void OnEnter(FSMState<BattleController> preState, object message = null)
        {
            bossUIView.FadeIn();
            Hero userHero = ActorManager.instance.GetUseHero();
            Hero friendHero = ActorManager.instance.GetFriend();

            BattleView.instance.SetClickedUIActived(true);
            userHero.GetModel().NotifyFever();
            // Undoes the pause from ChangeSceneState. The player's hero is assumed to exist, while
            // the friend hero may be missing.
            userHero.Resume();

            if (friendHero != null)
            {
                friendHero.Resume();
            }

            // A nested transition, so Round_Start is entered before this OnEnter returns.
            controller.fsm.PerformTransition(toRoundStart);
        }

        public override void OnNotification(object sender, EventArgs e)
        {
            string action = e.ToString();
        }
    }
}

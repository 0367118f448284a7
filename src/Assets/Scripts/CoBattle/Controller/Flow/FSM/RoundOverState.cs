/*
 * Marks the end of a round. On entry it opens the round's doors and, if the scene has a crossing
 * trigger at the model's index, points the hero toward it with a 3D arrow. Neither OnEnter nor
 * Update performs a transition, so the flow stays here until another caller moves the FSM, while
 * player input keeps reaching the hero.
 */
using Assets.Scripts.Battle.Controller.ActorPackage;
using Assets.Scripts.Battle.Controller.FSM;
using Assets.Scripts.Battle.Event;
using Assets.Scripts.Battle.Model;
using UnityEngine;
namespace Assets.Scripts.CoBattle.Controller.Flow.FSM
{
    public class RoundOverState : FlowFSMState<CoBattleController>
    {
        private StageManager stageManager;

        private Battle.Model.StageModel stageModel;

        private IBattleService battleService;

        private Transition toRoundStart;

        private RoundData roundData;

        private bool bossDeadShow;

        public RoundOverState(CoBattleController lbc, int state)
            : base(lbc, state)
        {
            toRoundStart = new Transition(Transition.TransType.TT_ROUND_START);
        }

        public override void OnEnter(FSMState<CoBattleController> preState, object message = null)
        {
            stageManager = StageManager.instance;
            stageModel = stageManager.stageModel;
            battleService = TeldatiaModuleManager.dataModule.battleService;
            Hero hero = ActorManager.instance.GetUseHero();

            roundData = stageModel.GetCurrentRoundData();
            // A null trigger only skips the arrow; the doors still open.
            BattleCrossTrigger battleCrossTrigger = SceneRoot.Inst.GetCrossTriggers(stageModel.crossTriggerIndex);
            if (battleCrossTrigger != null)
            {
                BattleMoveArrow3D.Show(hero.transform, battleCrossTrigger.transform.position);
            }

            // 开关门
            stageManager.DoorControl(roundData.openDoor, StageManager.OpenDoor);
        }

        public override void Update()
        {
        }

        public override void OnNotification(System.Object sender, System.EventArgs e)
        {
            NotificationHero(sender, e);
        }
    }
}

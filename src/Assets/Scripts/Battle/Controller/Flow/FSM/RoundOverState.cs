/*
 * Handles the pause between round groups. On entry it shows a 3D arrow from the player's hero to
 * the stage's current cross trigger, if there is one, and opens the round's doors. While the hero
 * is idle in auto mode, Update keeps sending it a finger-down at the arrow's target so it walks
 * there. When the hero's own object enters a cross trigger, the arrow is hidden, the stage
 * advances to the next round group and the flow goes to RoundStart. Notifications from any other
 * sender go to the hero handling.
 */
using System;
using UnityEngine;
using Assets.Scripts.Battle.Controller;
using Assets.Scripts.Battle.Controller.FSM;
using Assets.Scripts.Battle.Model;
using Assets.Scripts.Battle.Event;

namespace Assets.Scripts.Battle.Controller.Flow.FSM
{
    public class RoundOverState : FlowFSMState
    {
        StageManager stageManager;
        StageModel stageModel;
        IBattleService battleService;

        Transition toBossDead;
        Transition toRoundStart;

        RoundData roundData;

        public RoundOverState(BattleController lbc, int state)
            : base(lbc, state)
        {
            toBossDead = new Transition((int)BattleFSM.BossDead);
            toRoundStart = new Transition((int)BattleFSM.RoundStart);

        }

        public override void OnEnter(FSMState<BattleController> preState, object message = null)
        {
            stageManager = StageManager.instance;
            stageModel = stageManager.stageModel;
            battleService = TeldatiaModuleManager.dataModule.battleService;

            var humanHero = ActorManager.instance.GetUseHero();

            roundData = stageModel.GetCurrentRoundData();
            // The trigger is looked up by the stage model's crossTriggerIndex; with none, no arrow
            // is shown and only the doors open.
            BattleCrossTrigger crossTrigger = SceneRoot.Inst.GetCrossTriggers(stageModel.crossTriggerIndex);
            if (crossTrigger != null)
            {
                BattleMoveArrow3D.Show(humanHero.transform, crossTrigger.gameObject.transform.position);
            }

            stageManager.DoorControl(roundData.openDoor, StageManager.OpenDoor);
        }

        public override void Update()
        {
            var humanHero = ActorManager.instance.GetUseHero();
            // Manual control never gets the automatic walk, and a null target sends nothing.
            if (humanHero.IsIdle() && humanHero.IsAuto())
            {
                Vector3? target = BattleMoveArrow3D.GetTarget();
                if (target != null)
                {
                    humanHero.OnNotification(this, NormalEventArgs.GetInstance(NormalEventArgs.Action.FingerDown, target.Value));
                }
            }

        }

        public override void OnNotification(object sender, EventArgs e)
        {
            string msg = e.ToString();
            if (sender is BattleCrossTrigger)
            {
                BattleCrossTrigger trigger = sender as BattleCrossTrigger;
                // Events are matched by comparing e.ToString() with the action's name.
                if (msg == NormalEventArgs.Action.CrossTrigger.ToString())
                {
                    // model[1] holds the object that touched the trigger. Only the player's hero
                    // counts, so a friend or monster crossing does nothing.
                    GameObject go = ((NormalEventArgs)e).model[1] as GameObject;
                    if (go == ActorManager.instance.GetUseHero().gameObject)
                    {
                        BattleMoveArrow3D.Hide();
                        stageModel.nextRoundGroup();
                        controller.fsm.PerformTransition(toRoundStart);
                    }
                }
            }
            else
            {
                NotificationHero(sender, e);
            }
        }
    }
}

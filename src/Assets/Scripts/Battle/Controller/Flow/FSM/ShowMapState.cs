/*
 * Introduces the map. Entry plays the battle music, runs the camera's MapName animation and shows
 * the mission's node name, then after 2 seconds disables the camera Animator and moves to
 * ShowHero.
 */
using System;
using System.Collections;
using UnityEngine;
using Assets.Scripts.Battle.Controller;
using Assets.Scripts.Battle.Controller.Manager;
using Assets.Scripts.Battle.Controller.FSM;
using Assets.Scripts.Battle.Controller.ActorPackage;
using Assets.Scripts.Battle.Model;
using Assets.Scripts.Battle.View.BattleUI;

namespace Assets.Scripts.Battle.Controller.Flow.FSM
{
    public class ShowMapState : FlowFSMState
    {
        Transition toShowHero;
        StageUIView stageUI;
        MissionData missionData;

        Hero hero;

        public ShowMapState(BattleController lbc, int state)
            : base(lbc, state)
        {
            toShowHero = new Transition((int)BattleFSM.ShowHero);
            stageUI = BattleView.instance.stageUI;
            // Read once at construction, so if BattleModel later gets a different missionData
            // object, this state keeps the old one.
            missionData = BattleModel.instance.missionData;
        }

        public override void OnEnter(FSMState<BattleController> preState, object message = null)
        {
            hero = ActorManager.instance.GetUseHero();

            MusicManager.instance.PlayBattleBgm();

            CameraManager.instance.GetComponent<Animator>().Play("MapName");
            stageUI.ShowNodeName(missionData);

            controller.StartCoroutine(WaitTimeToEnd(2f));
        }

        IEnumerator WaitTimeToEnd(float time)
        {
            yield return new WaitForSeconds(time);
            // With the Animator disabled, the map animation no longer drives the camera once the
            // flow continues.
            CameraManager.instance.GetComponent<Animator>().enabled = false;
            controller.fsm.PerformTransition(toShowHero);
        }

        public override void Update()
        {

        }

        public override void OnNotification(object sender, EventArgs e)
        {

        }
    }
}

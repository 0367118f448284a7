/*
 * Plays the hero entrance. Entry sends ActorStart to the player's hero and any friend and starts
 * loading the CharStartCamera prefab. Update waits for the prefab to arrive, then, once per entry,
 * moves the heroes to the scene's start markers, creates the camera under the player's hero, turns
 * off the main camera and starts a timer. When the timer ends, the main camera comes back, the
 * camera object is destroyed and the flow moves to ShowStart.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Battle.Controller;
using Assets.Scripts.Battle.Controller.FSM;
using Assets.Scripts.Battle.Controller.ActorPackage;
using Assets.Scripts.Battle.Event;
using Assets.Scripts.Battle.Controller.Manager;
using UnityEngine;

namespace Assets.Scripts.Battle.Controller.Flow.FSM
{
    public class ShowHeroState : FlowFSMState
    {
        Transition toShowStart;
        GameObject charCam;
        /// <summary>
        /// Makes the setup in Update run once per entry; OnEnter clears it.
        /// </summary>
        bool isStart;

        public ShowHeroState(BattleController lbc, int state)
            : base(lbc, state)
        {
            toShowStart = new Transition((int)BattleFSM.ShowStart);
        }

        public override void OnEnter(FSMState<BattleController> preState, object message = null)
        {
            Hero hero = ActorManager.instance.GetUseHero();
            isStart = false;
            ShowHeroStart();
            // The callback stores the loaded prefab in charCam. Update later replaces it with the
            // created instance, so the field holds the prefab first and then the instance that
            // WaitTimeToEnd destroys.
            controller.StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset<GameObject>("CharStartCamera", delegate(GameObject gb) {
                charCam = gb;
            }));
        }

        IEnumerator WaitTimeToEnd(float time)
        {
            yield return new WaitForSeconds(time);
            CameraManager.instance.EnableMainCamera(true);
            UnityEngine.Object.Destroy(charCam);
            controller.fsm.PerformTransition(toShowStart);
        }

        public void ShowHeroStart()
        {
            Hero humanHero = ActorManager.instance.GetUseHero();
            Hero friendHero = ActorManager.instance.GetFriend();
            humanHero.OnNotification(this, NormalEventArgs.GetInstance(NormalEventArgs.Action.ActorStart));
            if (friendHero != null)
            {
                friendHero.OnNotification(this, NormalEventArgs.GetInstance(NormalEventArgs.Action.ActorStart));
            }
        }

        public override void Update()
        {
            if (charCam != null && !isStart)
            {
                isStart = true;
                // Index 0 is the player's spot and index 1 the friend's, so a friend needs at
                // least two markers.
                List <Transform > charCams = SceneRoot.Inst.GetHeroStartBegin();
                Hero humanHero = ActorManager.instance.GetUseHero();
                Hero friendHero = ActorManager.instance.GetFriend();

                humanHero.transform.position = charCams[0].transform.position;
                if (friendHero != null)
                {
                    friendHero.transform.position = charCams[1].transform.position;
                }

                charCam = CreateUtils.CreateByPrefab(charCam, humanHero.transform, true);
                CameraManager.instance.EnableMoving(humanHero);
                CameraManager.instance.EnableMainCamera(false);
                // The camera runs for BattleParam's CharStartCameraTime before the flow continues.
                controller.StartCoroutine(WaitTimeToEnd(BattleParam.Inst.CharStartCameraTime));
            }
  
        }

        public override void OnNotification(object sender, EventArgs e)
        {

        }
    }
}

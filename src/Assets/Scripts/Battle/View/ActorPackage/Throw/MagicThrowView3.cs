/*
 * Drives a charge-type throw that fires fly items through the ball's ShootItemRandomRange at throw
 * start and settles them when the throw ends. ThrowStart records the ball scale and hands
 * flyItemList to Fire. Throwing widens the camera field of view as the ball moves away. ThrowEnd
 * restores and hides the ball and eases the camera back. It then either finishes the fly items in
 * flyItemList against an on-stage enemy or returns them to the FlyItemManager pool.
 */
using Assets.Scripts.Battle.Model;
using Assets.Scripts.Battle.Controller.ActorPackage;
using Assets.Scripts.Battle.View.Effect;
using Assets.Scripts.Battle.View.Effect.FlyPackage;
using System.Linq;
using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts.Battle.Event;
using Assets.Scripts.Battle.View;

namespace Assets.Scripts.Battle.View.ActorPackage.Throw
{
    //牧師
    public class MagicThrowView3 : ThrowView
    {
        private Vector3 oldSize;
        /// <summary>
        /// Passed to Fire in ThrowStart and cleared at the end of ThrowEnd, so each throw begins
        /// with an empty list.
        /// </summary>
        protected List<FlyItem> flyItemList;

        private void Awake()
        {
            feverType = FeverType.ChargeFever;

            flyItemList = new List<FlyItem>();
        }

        public override void ThrowStart(Vector3 point, bool isZoom)
        {
            base.ThrowStart(point, isZoom);
            // Captured after base.ThrowStart, so it reads the ball transform that PlayThrow has
            // just returned.
            oldSize = ballTarget.localScale;
            
            ballTarget.gameObject.GetComponent<ShootItemRandomRange>()
                .Fire(hero, hero.currentAttValue, hero.GetAttackTargetGameObject(), actorView.GetEffectRoot().transform.position,null,flyItemList);
        }

        public override void Throwing()
        {
            base.Throwing();
            ThrownBallZooming();
        }

        public override void ThrowEnd()
        {
            base.ThrowEnd();

            hero.GetModel().SubBaseFeverCost();
            
            // oldSize holds the ball scale captured at throw start.
            ballTarget.localScale = oldSize;
            ballTarget.gameObject.SetActive(false);

            // Eases the field of view back to the original over one second; the routine does
            // nothing for a hero the player is not using.
            StartCoroutine(CameraFieldOfViewRoutine(CameraManager.instance.FovOriginal, 1f));
            
            var targets = ActorManager.instance.GetInStageEnemyList(hero.group);
            var targetsCount = targets.Count();
            // With no enemy on stage the items have nowhere to land, so they go back to the pool
            // instead of being finished with Over.
            if (targetsCount > 0)
            {
                var index = 0;
                foreach (var fly in flyItemList)
                {
                    fly.Over(targets.ElementAt(index).gameObject);
                }   
            }
            else
            {
                foreach (var fly in flyItemList)
                {
                    FlyItemManager.Instance.Recycle(fly.gameObject);
                }              
            }

            flyItemList.Clear();
        }

        /// <summary>
        /// Hides the base method of the same name, and Throwing here calls this copy.
        /// </summary>
        private new void ThrownBallZooming()
        {
            // As in the base, only the player's hero drives the camera, whose restore skips AI heroes.
            if (ActorManager.instance.GetUseHero () != hero) {
                return;
            }

            //distance to ball
            var distToBall = GetDistanceToBall();
            // Uses the same distance-to-zoom mapping as ThrowView.ThrownBallZooming.
            mainCamera.fieldOfView = Mathf.Lerp(CameraManager.instance.FovOriginal,
                CameraManager.instance.FovZoomOut, distToBall / (atkRang / 2));
        }
    }
}

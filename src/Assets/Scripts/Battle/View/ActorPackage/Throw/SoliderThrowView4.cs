/*
 * Runs a charge-type throw with two charge levels. While the throw is held, a charge effect is
 * shown under the hero's effect root, fever rises with the charge fraction, and the camera zooms
 * out with the ball's distance. On release the camera eases back, fever goes to zero and the
 * charge effect is hidden. The release animation is then chosen by the level reached.
 */
using Assets.Scripts.Battle.Controller;
using Assets.Scripts.Battle.Controller.ActorPackage;
using Assets.Scripts.Battle.Event;
using Assets.Scripts.Battle.Model;
using Assets.Scripts.Battle.View.Effect;
using Assets.Scripts.Battle.View.Effect.FlyPackage;
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Assets.Scripts.Battle.View.ActorPackage.Throw
{
    //機動隊(角色攻擊)
    public class SoliderThrowView4 : ThrowView
    {
        /// <summary>
        /// Created once from the first charge prefab and afterwards only toggled, so repeated
        /// throws reuse one instance.
        /// </summary>
        private GameObject gbCharge;

        void Awake ()
        {
            feverType = FeverType.ChargeFever;

            maxChargeLevel = 2;
        }

        public override void ThrowStart(Vector3 point, bool isZoom)
        {
            base.ThrowStart(point, isZoom);
            
            var pos = actorView.GetEffectRoot().transform.position;
            var prefab = effectView.chargeEffect[0];
            if (gbCharge == null)
            {
                gbCharge = CreateUtils.CreateByPrefab(prefab,
                    hero.GetEffectRoot().transform);
            }
            else
            {
                gbCharge.SetActive(true);
            }
        }

        public override void Throwing()
        {
            base.Throwing();
            var model = hero.GetModel();
            // Fever mirrors charge progress: with a maximum of 100 and 40% of chargeTime elapsed,
            // fever is set to 40.
            model.SetFever(model.GetFeverMax() * TimePercent());

            //飛行中一直看著球
            var pos = EffectManager.Instance.feverTarget.transform.position;
            // Keeps the hero turned toward the fever target on every frame of the charge.
            actorMove.FaceToTarget(pos);

            ThrownBallZooming();
        }

        /// <summary>
        /// Base ThrowEnd runs first, then the charge-specific release handling follows.
        /// </summary>
        public override void ThrowEnd()
        {
            base.ThrowEnd();
            StartCoroutine(CameraFieldOfViewRoutine(CameraManager.instance.FovOriginal, 1f));
            hero.GetModel().SetFever(0);
            
            if (gbCharge != null)
            {
                gbCharge.SetActive(false);
            }
            // tempLevel holds the last value GetThrowBoom gave while charging; level 0 plays Idle
            // instead of a release animation.
            if (tempLevel == 1)
            {
                actorView.AnimatorPlay("DragRelease1");
            }
            else if (tempLevel == 2)
            {
                actorView.AnimatorPlay("DragRelease2");
            }
            else
            {
                actorView.AnimatorPlay("Idle");
            }
        }

        /// <summary>
        /// The exact comparison with 1 works because UpdateChargeLevel caps elapsed time at
        /// chargeTime, which makes the fraction exactly 1. With chargeTime 2, 1.2 s gives 0.6 and
        /// level 1, while 1.0 s gives 0.5 and stays at level 0.
        /// </summary>
        public override int GetThrowBoom()
        {
            float time = TimePercent();
            
            //計時使用積累爆炸
            if (time == 1 ) {
                return 2;
            }
            else if (time > 0.5) {
                return 1;
            }
            return 0;
            
        }
    }
}

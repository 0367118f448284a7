/*
 * Runs the same two-level charge throw as SoliderThrowView4, but the hero also moves while
 * charging. Run speed is halved at throw start, and the hero follows each throw target point. On
 * release the hero stops and gets its normal run speed back; the camera, fever, charge effect and
 * release animation are then handled as in the other charge view.
 */
using Assets.Scripts.Battle.Controller.ActorPackage;
using Assets.Scripts.Battle.View.Effect;
using UnityEngine;

namespace Assets.Scripts.Battle.View.ActorPackage.Throw
{
    //迅攻戰隊(角色攻擊)
    public class SoliderThrowView5 : ThrowView
    {
        private GameObject gbCharge;

        void Awake ()
        {
            feverType = FeverType.ChargeFever;

            maxChargeLevel = 2;
        }

        public override void ThrowStart(Vector3 point, bool isZoom)
        {
            base.ThrowStart(point, isZoom);

            // Halves the hero's base run speed, so 6 becomes 3, rather than its current move
            // speed.
            actorMove.SetRunSpeed(hero.GetRunSpeed() / 2.0f);
            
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
            // Sets fever to the maximum times the charge fraction, so half a charge shows half the
            // fever maximum.
            model.SetFever(model.GetFeverMax() * TimePercent());

            //飛行中一直看著球
            var pos = EffectManager.Instance.feverTarget.transform.position;
            actorMove.FaceToTarget(pos);

            ThrownBallZooming();
        }

        public override void ThrowEnd()
        {
            base.ThrowEnd();

            // Stops first, so the hero does not keep heading for the last target once its speed is
            // restored.
            actorMove.StopMove();
            actorMove.SetRunSpeed(hero.GetRunSpeed());
            
            StartCoroutine(CameraFieldOfViewRoutine(CameraManager.instance.FovOriginal, 1f));
            hero.GetModel().SetFever(0);
            
            if (gbCharge != null)
            {
                gbCharge.SetActive(false);
            }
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
        /// Full charge gives 2, more than half gives 1, and anything else gives 0. The result
        /// becomes tempLevel, which picks DragRelease1, DragRelease2 or Idle.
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
        
        public override void MoveTarget(Vector3 point)
        {
            base.MoveTarget(point);

            // Each new target point also becomes the hero's move target, so the hero walks after
            // the ball while charging.
            actorMove.SetMoveTarget(point);
        }
    }
}

/*
 * Turns the throw into a dash. At throw start the hero calls SetDistanceMinTarget; on release it
 * shows the Att01 range and runs at five times its current speed toward its attack target.
 * PlayCombo stops the dash and plays the combo animation at double speed. IsReleaseEnd then waits
 * for the End state or a lost target before restoring run and animator speed.
 */
using Assets.Scripts.Battle.Controller;
using Assets.Scripts.Battle.Controller.ActorPackage;
using Assets.Scripts.Battle.Event;
using Assets.Scripts.Battle.Model;
using Assets.Scripts.Battle.View.Effect;
using Assets.Scripts.Battle.View.Effect.FlyPackage;
using UnityEngine;

namespace Assets.Scripts.Battle.View.ActorPackage.Throw
{
    //噴射戰士(角色輔助)
    public class SoliderThrowView2 : ThrowView
    {
        private FindRange range;

        void Awake ()
        {
            feverType = FeverType.HitFever;
        }

        public override void ThrowStart(Vector3 point, bool isZoom)
        {
            base.ThrowStart(point,isZoom);

            hero.SetDistanceMinTarget();
        }

        public override void ThrowEnd()
        {
            base.ThrowEnd();

            hero.GetModel().SubBaseFeverCost();

            EffectManager.Instance.ShowMovePoint(false);

            //Range
            range = hero.GetActorView().GetRange(FindRange.RangeType.Att01);
            range.gameObject.SetActive(true);

            actorMove.SetRunSpeed(GetSpeed());

            Actor target = hero.GetAttackTarget();
            if (target != null)
            {
                actorMove.SetMoveTarget(target.transform.position);
            }
        }
        
        public void PlayCombo()
        {
            actorMove.StopMove();

            actorView.AnimatorPlay("DragCombo");
            actorView.GetAnimator().speed = 2;
        }

        public override bool IsReleaseEnd()
        {
            // The Unity object test is false both for no target and for a destroyed one, and
            // either case ends the release.
            if (!hero.GetAttackTarget () || actorView.IsAnimatorName ("End")) {
                actorMove.SetRunSpeed(hero.GetRunSpeed());

                // Undoes the doubled animator speed set in PlayCombo.
                actorView.GetAnimator().speed = 1;

                return true;
            }
            return false;
        }

        private float GetSpeed()
        {
            // Multiplies the speed current at release, so 4 becomes 20; IsReleaseEnd puts back
            // hero.GetRunSpeed().
            return actorMove.speed * 5;
        }

        /// <summary>
        /// Replaces the base per-frame step entirely: no fever drain and no auto-aim, only turning
        /// the hero toward its attack target.
        /// </summary>
        public override void Throwing()
        {
            actorMove.FaceToTarget(hero.GetAttackTarget());
        }

        /// <summary>
        /// Left empty, so joystick finger-down events do not move the fever target during this
        /// throw.
        /// </summary>
        public override void OnNotification(object sender, System.EventArgs e)
        {

        }
    }
}

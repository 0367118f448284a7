/*
 * Runs a hit-type throw in which the hero itself moves toward the throw target at a scaled run
 * speed. It gets its normal speed back when released.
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
    //診療軍科學家(角色能力)
    public class SoliderThrowView : ThrowView
    {
        public float thrownMoveSpeed = 1f;

        void Awake ()
        {
            feverType = FeverType.HitFever;
        }

        public override void ThrowStart(Vector3 point, bool isZoom)
        {
            base.ThrowStart(point, isZoom);


            // Set after base.ThrowStart, which has already stopped the hero; with the default
            // thrownMoveSpeed of 1 the current speed is kept.
            actorMove.SetRunSpeed(GetSpeed());

            hero.GetActorView ().GetEffectView ().PlayThrow(hero);
        }

        public override void ThrowEnd()
        {
            base.ThrowEnd();

            hero.GetModel().SubBaseFeverCost();

            actorMove.SetRunSpeed(hero.GetRunSpeed());
        }

        private float GetSpeed()
        {
            return actorMove.speed * thrownMoveSpeed;
        }

        public override void MoveTarget(Vector3 point)
        {
            base.MoveTarget(point);

            // Besides placing the fever target, this moves the hero toward it, so the hero follows
            // every point set by auto-aim or the joystick.
            actorMove.SetMoveTarget(point);
        }

        /// <summary>
        /// Returns true at once, so the release does not wait for the Idle state that the base
        /// checks for.
        /// </summary>
        public override bool IsReleaseEnd()
        {
            //play animator next league
            return true;
        }
    }
}

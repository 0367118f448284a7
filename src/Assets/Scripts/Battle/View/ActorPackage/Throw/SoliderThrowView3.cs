/*
 * Runs a hit-type throw where the hero slows to a fraction of its speed and follows the throw
 * target while dragging. It plays the drag start and drag release animations around the throw.
 */
using Assets.Scripts.Battle.Model;
using Assets.Scripts.Battle.Controller.ActorPackage;
using Assets.Scripts.Battle.View.Effect;
using UnityEngine;
using Assets.Scripts.Battle.View;

namespace Assets.Scripts.Battle.View.ActorPackage.Throw
{
    //突擊戰士(角色攻擊)
    public class SoliderThrowView3 : ThrowView
    {
        public float thrownMoveSpeed = 1f;

        private void Awake()
        {
            feverType = FeverType.HitFever;
        }

        public override void ThrowStart(Vector3 point, bool isZoom)
        {
            base.ThrowStart(point, isZoom);

            actorMove.SetRunSpeed(GetSpeed());

            actorView.AnimatorPlay ("DragStart");
        }

        public override void ThrowEnd()
        {
            base.ThrowEnd();

            hero.GetModel().SubBaseFeverCost();
            
            actorMove.SetRunSpeed(hero.GetRunSpeed());
            
            actorView.AnimatorPlay ("DragRelease");
        }

        private float GetSpeed()
        {
            // Dividing by 100 makes thrownMoveSpeed a percentage: with speed 6 and the default of
            // 1, the hero moves at 0.06.
            return actorMove.speed * thrownMoveSpeed / 100.0f;
        }

        public override void MoveTarget(Vector3 point)
        {
            base.MoveTarget(point);

            // Each new target point also becomes the hero's move target, in addition to placing
            // the fever target.
            actorMove.SetMoveTarget(point);
        }
    }
}

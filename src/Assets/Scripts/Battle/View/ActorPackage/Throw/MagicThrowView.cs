using UnityEngine;

namespace Assets.Scripts.Battle.View.ActorPackage.Throw
{
    //魔法師
    /// <summary>
    /// The mage steers a ball to the target point while the skill is held, the camera widening as
    /// the ball goes away; on release the ball bursts there.
    /// </summary>
    public class MagicThrowView : ThrowView
    {
        protected virtual void Awake()
        {
            feverType = FeverType.HitFever;
        }

        public override void Throwing()
        {
            base.Throwing();

            actorMove.FaceToTarget(GetThrowTarget());
            ThrownBallZooming();
        }

        public override void ThrowEnd()
        {
            base.ThrowEnd();

            // A charged throw spends the whole fever and releases at the reached level.
            if (IsChargeFever())
            {
                hero.GetModel().SetFever(0);
                Burst(tempLevel);
            }
            else
            {
                hero.GetModel().SubBaseFeverCost();
                Burst(0);
            }
        }

        /// <summary>
        /// Plays the release animation and the burst of the level at the ball, and brings the
        /// camera back.
        /// </summary>
        protected void Burst(int level)
        {
            actorView.AnimatorPlay(level > 0 ? "DragRelease" + level : "DragRelease");
            if (effectView.boomEffect != null && effectView.boomEffect.Length > 0)
            {
                int index = Mathf.Clamp(level, 0, effectView.boomEffect.Length - 1);
                if (effectView.boomEffect[index] != null)
                {
                    PlayReleaseEffect(effectView.boomEffect[index].name, GetThrowTarget());
                }
            }
            if (mainCamera != null)
            {
                StartCoroutine(CameraFieldOfViewRoutine(CameraManager.instance.FovOriginal, 1f));
            }
        }
    }
}

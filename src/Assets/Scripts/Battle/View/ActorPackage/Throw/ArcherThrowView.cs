using Assets.Scripts.Battle.Controller.ActorPackage;
using UnityEngine;

namespace Assets.Scripts.Battle.View.ActorPackage.Throw
{
    //弓箭手
    /// <summary>
    /// The archer stands and aims at the target point while the skill is held; on release it
    /// shoots its release item at the point. Hitting monsters pays for it (hit fever).
    /// </summary>
    public class ArcherThrowView : ThrowView
    {
        protected virtual void Awake()
        {
            feverType = FeverType.HitFever;
        }

        public override void ThrowStart(Vector3 point, bool isZoom)
        {
            base.ThrowStart(point, isZoom);

            hero.SetDistanceMinTarget();
        }

        public override void Throwing()
        {
            base.Throwing();

            // Keeps aiming at the target point.
            actorMove.FaceToTarget(GetThrowTarget());
        }

        public override void ThrowEnd()
        {
            base.ThrowEnd();

            // A charged throw spends the whole fever and releases at the reached level.
            if (IsChargeFever())
            {
                hero.GetModel().SetFever(0);
                Release(tempLevel);
            }
            else
            {
                hero.GetModel().SubBaseFeverCost();
                Release(0);
            }
        }

        /// <summary>
        /// Plays the release animation of the level (1 and up add the level to its name) and fires
        /// the release item at the target point.
        /// </summary>
        protected void Release(int level)
        {
            actorMove.FaceToTarget(GetThrowTarget());
            actorView.AnimatorPlay(level > 0 ? "DragRelease" + level : "DragRelease");

            string assetId = GetReleaseAssetId(level);
            if (assetId != null)
            {
                PlayReleaseEffect(assetId, GetThrowTarget());
            }
        }

        /// <summary>
        /// The actor's shoot item, else its fly item, else the boom effect of the level.
        /// </summary>
        protected string GetReleaseAssetId(int level)
        {
            if (effectView.shootItems != null)
            {
                foreach (var item in effectView.shootItems)
                {
                    if (item != null)
                        return item.name;
                }
            }
            if (effectView.flyItems != null)
            {
                foreach (var item in effectView.flyItems)
                {
                    if (item != null)
                        return item.name;
                }
            }
            if (effectView.boomEffect != null && effectView.boomEffect.Length > 0)
            {
                int index = Mathf.Clamp(level, 0, effectView.boomEffect.Length - 1);
                if (effectView.boomEffect[index] != null)
                    return effectView.boomEffect[index].name;
            }
            return null;
        }
    }
}

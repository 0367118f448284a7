using UnityEngine;

namespace Assets.Scripts.Battle.View.ActorPackage.Throw
{
    //弓箭手(蓄力)
    /// <summary>
    /// Charging archer: holding the skill charges it over chargeTime up to level 2; the release
    /// uses the reached level and spends the whole fever.
    /// </summary>
    public class ArcherThrowView2 : ArcherThrowView
    {
        protected override void Awake()
        {
            feverType = FeverType.ChargeFever;
            maxChargeLevel = 2;
        }

        public override void ThrowStart(Vector3 point, bool isZoom)
        {
            base.ThrowStart(point, isZoom);

            actorMove.StopMove();
        }

        public override void Throwing()
        {
            base.Throwing();

            var model = hero.GetModel();
            // The fever bar shows the charge.
            model.SetFever(model.GetFeverMax() * TimePercent());
        }

        public override int GetThrowBoom()
        {
            float time = TimePercent();
            if (time >= 1)
                return 2;
            if (time > 0.5f)
                return 1;
            return 0;
        }
    }
}

namespace Assets.Scripts.Battle.View.ActorPackage.Throw
{
    //魔法師(蓄力)
    /// <summary>
    /// Charging mage: holding the skill charges the ball over chargeTime up to level 2; the burst
    /// uses the reached level and spends the whole fever.
    /// </summary>
    public class MagicThrowView2 : MagicThrowView
    {
        protected override void Awake()
        {
            feverType = FeverType.ChargeFever;
            maxChargeLevel = 2;
        }

        public override void Throwing()
        {
            base.Throwing();

            var model = hero.GetModel();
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

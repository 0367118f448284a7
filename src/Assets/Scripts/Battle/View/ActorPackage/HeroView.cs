using Assets.Scripts.Battle.Model;

namespace Assets.Scripts.Battle.View.ActorPackage
{
    /// <summary>
    /// The view of a hero actor.
    /// </summary>
    public class HeroView : ActorView
    {
        /// <summary>
        /// Plays the death; the hero's shadow goes with it.
        /// </summary>
        public void ShowDie()
        {
            AnimatorPlay(AnimStateName.Dead);
            if (shadow != null)
                shadow.SetActive(false);
        }
    }
}

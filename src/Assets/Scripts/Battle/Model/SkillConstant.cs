namespace Assets.Scripts.Battle.Model
{
    public class SkillConstant
    {
        /// <summary>
        /// The sides of a trial tower fight as Actor.group numbers them: the player's heroes are
        /// group 1, the defending heroes group 2.
        /// </summary>
        public enum SkillCamp
        {
            PLAYER = 1,
            ENEMY = 2,
        }
    }
}

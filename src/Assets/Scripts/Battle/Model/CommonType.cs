namespace Assets.Scripts.Battle.Model
{
    /// <summary>
    /// Codes for which defense a hit goes through. 3 and 4 are the penetrating kinds.
    /// </summary>
    public class AtkPropertyType
    {
        /// <summary>
        /// 物理
        /// </summary>
        public const int AtkPhysic = 1;
        /// <summary>
        /// 魔法
        /// </summary>
        public const int AtkMagic = 2;
        /// <summary>
        /// 物法穿
        /// </summary>
        public const int AtkPenetrate = 3;
        /// <summary>
        /// 全部屬性穿透
        /// </summary>
        public const int AtkAll = 4;
    }

    /// <summary>
    /// Side codes. Self is 1 and Enemy is 2, the same numbers SkillTarget uses.
    /// </summary>
    public class GroupList
    {
        /// <summary>
        /// 己方
        /// </summary>
        public const int Self = 1;
        /// <summary>
        /// 敵方
        /// </summary>
        public const int Enemy = 2;
    }

    /// <summary>
    /// Skill side codes, matching GroupList: 1 is our side and 2 is the enemy.
    /// </summary>
    public class SkillTarget
    {
        /// <summary>
        /// 我方
        /// </summary>
        public const int Our = 1;

        /// <summary>
        /// 敵方
        /// </summary>
        public const int Enemy = 2;
    }
}

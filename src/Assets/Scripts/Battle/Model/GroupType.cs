namespace Assets.Scripts.Battle.Model
{
    /// <summary>
    /// Values of Actor.group: the player's heroes are group 1 (ActorManager counts heroes of group
    /// 1 as its own).
    /// </summary>
    public static class GroupType
    {
        public const int Player = 1;
    }
}

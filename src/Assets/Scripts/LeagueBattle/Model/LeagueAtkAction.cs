namespace Assets.Scripts.LeagueBattle.Model
{
    /// <summary>
    /// The action of a LeagueBattleSetGridAtkPacket; the first two match the packet's own
    /// Action (ATK, WILL_ATK), 2 gives a grid up and 4 takes an empty one.
    /// </summary>
    public enum LeagueAtkAction
    {
        GridAtk = 0,
        GridWillAtk = 1,
        GridGiveUp = 2,
        GridDef = 3,
        GridOccupied = 4,
        GridResult = 5,
    }
}

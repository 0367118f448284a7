/// <summary>
/// The result value BattleResultPacket.result carries to the server; the same numbers as BattleResult
/// (MissionService sends 1 for a won mission).
/// </summary>
public enum BattleResultStatus
{
    NONE = 0,
    WIN = 1,
    LOSE = 2,
    QUIT = 3,
}

namespace Assets.Scripts.LeagueBattle.Model
{
    /// <summary>
    /// The data of a league PVP fight, handed to LeagueBattleModel.FightEnemy and kept in
    /// LeagueBattleModel.pvpData.
    /// </summary>
    public class PVPData
    {
    }
}

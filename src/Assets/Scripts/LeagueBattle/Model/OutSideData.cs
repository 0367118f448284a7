/*
 * Reads the player's coins, nickname, league foundation and league battle partners straight from
 * the game's services on each call and keeps nothing, so the values are as current as the
 * services. TeldatiaModuleManager.dataModule must be set before use.
 */
namespace Assets.Scripts.LeagueBattle.Model
{
    /// <summary>
    /// Player data the league battle reads from the game's services.
    /// </summary>
    public class OutSideData
    {
        public static int GetCoin()
        {
            return TeldatiaModuleManager.dataModule.playerService.ECoin;
        }

        public static int GetLeagueMoney()
        {
            return TeldatiaModuleManager.dataModule.leagueService.Foundation;
        }

        public static string GetPlayerName()
        {
            return TeldatiaModuleManager.dataModule.playerService.Nickname;
        }

        public static PartnerData GetPartnerDataById(long partnerId)
        {
            return TeldatiaModuleManager.dataModule.leagueBattlePartnerService.GetPartnerDataByID(partnerId);
        }
    }
}

/*
 * Supplies the league battle's display texts through static methods. Error texts come from the
 * error code table and the fighting text comes from the game text table by key. The rest are fixed
 * literals in this class, so changing them means editing the code.
 */
namespace Assets.Scripts.LeagueBattle
{
    /// <summary>
    /// The texts of the league battle's messages.
    /// </summary>
    public class GameTextManager
    {
        public static string GetErrorCodeMessage(int errorCode)
        {
            // Looks the code up in the error code table, not in the game text table.
            return ErrorCodeData.FindErrorText(errorCode);
        }

        public static string GetFighting()
        {
            // Read from the game text table by key on each call, unlike the fixed texts below.
            return TeldatiaModuleManager.dataModule.GetGameText("LEAGUE_BATTLE_FIGHTING");
        }

        public static string GetGridDisconnect()
        {
            return "此據點未與我方據點相連";
        }

        public static string GetBuySuccess()
        {
            return "購買成功";
        }

        public static string GetDefSuccess()
        {
            return "駐守成功";
        }

        public static string GetGiveUpSuccess()
        {
            return "撤退成功";
        }

        /// <summary>
        /// The league position of a team's player.
        /// </summary>
        public static string GetJobName(Packet.LeagueBattleTeamData teamData)
        {
            // Only the two leading classes get their own titles; any other class falls through to
            // the member text.
            switch (teamData.leagueMemberClass)
            {
                case Packet.LeagueBattleTeamData.LeagueMemberClass.PRESIDENT:
                    return "會長";
                case Packet.LeagueBattleTeamData.LeagueMemberClass.VICE_PRESIDENT:
                    return "副會長";
                default:
                    return "成員";
            }
        }

        /// <summary>
        /// Who holds a grid, by its state.
        /// </summary>
        public static string GetGridStateMessage(Packet.LeagueBattleGridData gridData)
        {
            // The state is a plain int compared with the InitPlayerData.STATE values, so any state
            // not listed here shows the unoccupied text.
            switch (gridData.state)
            {
                case (int)Model.InitPlayerData.STATE.START:
                    return "我方起點";
                case (int)Model.InitPlayerData.STATE.ENEMY_START:
                    return "敵方起點";
                case (int)Model.InitPlayerData.STATE.RESIDENT:
                    return "怪物駐守";
                case (int)Model.InitPlayerData.STATE.PQ:
                    return "敵方佔領";
                case (int)Model.InitPlayerData.STATE.JY:
                    return "我方佔領";
                case (int)Model.InitPlayerData.STATE.WAIT_OTHER_REMOVE:
                    return "戰鬥中";
                default:
                    return "無人佔領";
            }
        }

        /// <summary>
        /// The tips that scroll through the league battle's message bar.
        /// </summary>
        public static string[] GetTipMessage()
        {
            // A new array is built on each call, so a caller may change it without affecting later
            // callers.
            return new string[]
            {
                "點選與我方據點相連的據點即可發動進攻",
                "佔領據點可獲得資源，資源較多的公會獲勝",
                "行動點數會隨時間恢復，也可以使用道具恢復",
                "旗幟所在的據點可讓公會成員集中進攻",
            };
        }
    }
}

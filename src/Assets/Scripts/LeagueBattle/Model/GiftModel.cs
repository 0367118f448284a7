using System.Linq;

namespace Assets.Scripts.LeagueBattle.Model
{
    /// <summary>
    /// Keeps the last ranking reply and tells which players got the lucky gift.
    /// </summary>
    public class GiftModel
    {
        private Packet.LeagueBattleGetRankingPacketRes rankData;

        public void SetData(Packet.LeagueBattleGetRankingPacketRes res)
        {
            rankData = res;
        }

        /// <summary>
        /// The gift text of the player whose team leader is leaderId; empty when that player has
        /// no lucky gift or is not in the ranking.
        /// </summary>
        public string GetGiftString(int leaderId)
        {
            if (rankData == null)
                return string.Empty;
            Packet.LeagueBattleRankData data = rankData.playerResultList.FirstOrDefault(x => x.leaderPartnerId == leaderId);
            if (data == null || !data.isGetLuckyGift)
                return string.Empty;
            return data.playerName + " 獲得幸運禮物";
        }
    }
}

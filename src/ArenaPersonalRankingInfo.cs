/*
 * Requests the local player's arena info from the server and fills the ranking panel when the
 * reply arrives. Rank and points come from the arena service, while the badge, class name, win
 * rate, win and loss counts and win streak come from the reply packet. The reply handler also
 * wires the bonus button to open the rank bonus window, so the button does nothing until a reply
 * has come back.
 */
using UnityEngine;

public class ArenaPersonalRankingInfo : MonoBehaviour
{
    [SerializeField]
    private UILabel ranking;
    [SerializeField]
    private UILabel pt;
    [SerializeField]
    private UISprite classBadge;
    [SerializeField]
    private UISprite className;
    [SerializeField]
    private UILabel winPercent;
    [SerializeField]
    private UILabel winCount;
    [SerializeField]
    private UILabel loseCount;
    [SerializeField]
    private UILabel currentWinStraight;
    [SerializeField]
    private UIButton rankBonusButton;
    [SerializeField]
    private ArenaRankBonusWindow rankBonusWindow;

    public void UpdatePersonalRankingInfo()
    {
        Packet.ArenaGetPlayerInfoPacket reqPacket = new Packet.ArenaGetPlayerInfoPacket();
        reqPacket.playerId = TeldatiaModuleManager.dataModule.playerService.playerId;

        View.SendPacketToServer<Packet.ArenaGetPlayerInfoPacketRes>(reqPacket, OnReceiveArenaGetPlayerInfoPacket, true);
    }

    private void OnReceiveArenaGetPlayerInfoPacket(Packet.ArenaGetPlayerInfoPacketRes _packetRes)
    {
        IArenaService arenaService = TeldatiaModuleManager.dataModule.arenaService;
        ranking.text = arenaService.NowRanking.ToString();
        pt.text = arenaService.PvpPoint.ToString();
        // The class is looked up from the packet's rankPoint. Both badge sprites then combine that
        // class with the packet's rank.
        ArenaClassScoreData classData = arenaService.GetClassData(_packetRes.playerBasicInfo.rankPoint);

        GUIModule.SetSprite(classBadge, arenaService.GetBadgeSpriteName(_packetRes.playerBasicInfo.rank, classData));
        GUIModule.SetSprite(className, arenaService.GetBadgeNickNameSprite(_packetRes.playerBasicInfo.rank, classData));

        // Worked example: 2 wins and 1 loss gives 2/3 = 0.6667. Multiplying by 10000 gives
        // 6666.67, which rounds to 6667, and dividing by 100 gives 66.67, a percentage with two
        // decimals. Summing into a float keeps the division fractional.
        float total = _packetRes.winCount + _packetRes.loseCount;
        // With no games played, the rate is shown as 0 rather than dividing by zero.
        if (total != 0)
        {
            float percent = _packetRes.winCount / total;
            percent *= 100;
            percent *= 100;
            percent = Mathf.Round(percent);
            percent /= 100;
            winPercent.text = percent.ToString();
        }
        else
        {
            winPercent.text = "0";
        }

        winCount.text = _packetRes.winCount.ToString();
        loseCount.text = _packetRes.loseCount.ToString();
        currentWinStraight.text = _packetRes.continueWinTime.ToString();

        EventDelegate.Set(rankBonusButton.onClick, OnRankBonusButtonClicked);
    }

    private void OnRankBonusButtonClicked()
    {
        rankBonusWindow.OpenByScene();
    }
}

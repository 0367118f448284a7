/*
 * Fills one row of the global player ranking from a ChartsPlayerInfo: a rank number or top-three
 * sprite, the team leader icon, level, nickname and rank points, plus a marker on the local
 * player's own row. The leader icon comes from partner data looked up by leaderId. Depending on
 * that data, the icon is hidden, set through the InfiniteRank list, or loaded asynchronously as a
 * texture. Tapping the icon opens the player's friend info.
 */
using Packet;
using UnityEngine;

public class ChartsGlobalPlayerInfoObject : TeldatiaWrapItem {

    private const string PLAYER_RANK = "RANK.{0}";

    private ChartsPlayerInfo chartsPlayerInfo;

    [SerializeField]
    private GameObject[] topThreeRankSprites;
    [SerializeField]
    private UILabel rankText;
    [SerializeField]
    private UITexture playerTeamLeaderIcon;
    [SerializeField]
    private UILabel playerRankText;
    [SerializeField]
    private UISprite rankSprite;
    [SerializeField]
    private UILabel playerNicknameText;
    [SerializeField]
    private UILabel playerContributionText;
    [SerializeField]
    private GameObject currentHint;

    /// <summary>
    /// Optional; when assigned, setting the icon is delegated to it instead of loading the texture
    /// here.
    /// </summary>
    public InfiniteRankList InfiniteRank;

    protected override void SetItem(object _chartsPlayerInfo) {
        chartsPlayerInfo = (ChartsPlayerInfo)_chartsPlayerInfo;

        // Any rank of 3 or less, including zero or negative values, clears the number text, but
        // only ranks 1, 2 and 3 activate one of the three sprites; for example, rank 2 shows the
        // second sprite and hides rankSprite.
        bool isTopThreeRank = chartsPlayerInfo.rank <= 3;
        if (isTopThreeRank) {
            GUIModule.SetupText(rankText, string.Empty);
        } else {
            GUIModule.SetupText(rankText, chartsPlayerInfo.rank.ToString());
        }

        topThreeRankSprites[0].SetActive(chartsPlayerInfo.rank == 1);
        topThreeRankSprites[1].SetActive(chartsPlayerInfo.rank == 2);
        topThreeRankSprites[2].SetActive(chartsPlayerInfo.rank == 3);

        rankSprite.gameObject.SetActive(!isTopThreeRank);

        PartnerData partnerData = TeldatiaModuleManager.dataModule.partnerService.GetPartnerDataByID(chartsPlayerInfo.leaderId);

        if (partnerData == null) {
            playerTeamLeaderIcon.enabled = false;
            TeldatiaDebug.LogError("ChartsGlobalPlayerInfoObject.Show()：ChartsPlayerInfo.partnerId「" + chartsPlayerInfo.partnerId + "」不在 Settings 內！！");
        } else if (partnerData.icon == "-1") {
            playerTeamLeaderIcon.enabled = false;
            TeldatiaDebug.LogWarning("ChartsGlobalPlayerInfoObject.Show()：此Partner「" + partnerData.name + "」的iconAtlas 或 icon = -1");
        } else if (InfiniteRank != null) {
            playerTeamLeaderIcon.enabled = true;
            InfiniteRank.SetRankIcon(partnerData.icon, playerTeamLeaderIcon);
        } else {
            StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset(partnerData.icon, (Texture2D tex) => {
                playerTeamLeaderIcon.mainTexture = tex;
                // Resets the UV rect so the whole loaded texture is drawn.
                playerTeamLeaderIcon.uvRect = new Rect(Vector2.zero, Vector2.one);
            }));
        }

        // The PLAYER_RANK format is filled with the player's level, not the rank.
        playerRankText.text = string.Format(PLAYER_RANK, chartsPlayerInfo.playerLv);
        playerNicknameText.text = chartsPlayerInfo.nickname;
        playerContributionText.text = ChartsSystem.ChartsService.GetThousands(chartsPlayerInfo.rankPoint);

        if (currentHint != null) {
            currentHint.SetActive(chartsPlayerInfo.id == TeldatiaModuleManager.dataModule.playerService.playerId);
        }
    }

    public void OnTeamLeaderIcon() {
        // Ids of zero or below do not open friend info.
        if (chartsPlayerInfo.id > 0) {
            FriendInfoWindow.OpenByResources(chartsPlayerInfo.id);
        }
    }

}

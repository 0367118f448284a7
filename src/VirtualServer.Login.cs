using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using Packet;

/// <summary>
/// What the client asks as its login's init packets arrive: the battle helpers (other players'
/// partners that can join a mission: the friends and the players the server lists) and, after
/// the init packets, the mini-game coins earned while the soft update downloaded
/// (LoginService.SendFlipGamePacket).
/// </summary>
public partial class VirtualServer : INetwork
{
    /// <summary>
    /// The mini-game's coins are the account's shop coins (ECoin); the client forgets them once
    /// sent, so the server keeps them.
    /// </summary>
    IEnumerator OnFlipGamePacket(FlipGamePacket packet)
    {
        var resPacket = new FlipGamePacketRes()
        {
            errorCode = 0
        };
        yield return null;
        GrantToBag(NewAcquisition(Constants.ItemId.SHOP_COIN, packet.count));
        AddPacket(resPacket);
    }

    /// <summary>
    /// Each other player with a partner to lend: a friend (state 0) or a player the search and the
    /// recommend list find (a stranger, state -1), as BattleService.UpdateBattleHelperState sets
    /// the state.
    /// </summary>
    IEnumerator OnGetBattleHelperListPacket(GetBattleHelperListPacket packet)
    {
        GetBattleHelperListPacketRes resPacket = new GetBattleHelperListPacketRes();
        foreach (Friend player in friends.Concat(friendPlayers.Where(x => !IsFriend(x.id))).Where(x => x.partnerId > 0))
        {
            RivalPartnerInfo info = NewBattleHelperInfo(player);
            Partner partner = info.partnerDatas[0];
            resPacket.battleHelperList.Add(new BattleHelper
            {
                playerId = player.id,
                name = player.name,
                playerLv = player.playerLv,
                lastLoginTime = player.lastLoginTime,
                partnerId = partner.id,
                partnerLv = partner.lv,
                partnerRank = partner.starRank,
                partnerPower = GetBattleHelperPower(info),
                state = IsFriend(player.id) ? 0 : -1
            });
        }
        yield return null;
        AddPacket(resPacket);
    }

    /// <summary>
    /// The partner the chosen helper lends to a battle (the battle packets' rivalPartnerInfo), or
    /// null with no helper chosen or none such.
    /// </summary>
    private RivalPartnerInfo GetBattleHelperInfo(long battleHelperId)
    {
        Friend helper = battleHelperId > 0 ? friends.Concat(friendPlayers).FirstOrDefault(x => x.id == battleHelperId) : null;
        return helper != null && helper.partnerId > 0 ? NewBattleHelperInfo(helper) : null;
    }

    private static RivalPartnerInfo NewBattleHelperInfo(Friend helper)
    {
        RivalPartnerInfo helperInfo = new RivalPartnerInfo();
        helperInfo.partnerDatas.Add(new Partner
        {
            id = helper.partnerId,
            lv = helper.partnerLv,
            starRank = Math.Max(1, helper.partnerStarRank),
            treasureSid = -1,
            holyTreasureSid = -1
        });
        helperInfo.starSum = Math.Max(1, helper.partnerStarRank);
        return helperInfo;
    }

    /// <summary>
    /// The battle power of a helper's partner (NewBattleHelperInfo).
    /// </summary>
    private static int GetBattleHelperPower(RivalPartnerInfo info)
    {
        return TeldatiaModuleManager.dataModule.partnerService.GetRivalPartnerTotalAbility(info.partnerDatas[0], info.equipments, info.treasures, info.holyTreasures, info.starSum, info.leagueResearchs).battlePower;
    }

    /// <summary>
    /// CompleteBattleTutorialPacket.tutorialType of the advanced battle tutorial; the login's
    /// TutorialInitPacket.advancedId is 0 until it is done (TutorialService offers it while 0),
    /// then 1.
    /// </summary>
    private const int TUTORIAL_TYPE_ADVANCED = 1;
    private const string TUTORIAL_ADVANCED_KEY = "tutorial_advanced";

    /// <summary>
    /// A battle tutorial played to its end; the server keeps the advanced one for the next login.
    /// </summary>
    IEnumerator OnCompleteBattleTutorialPacket(CompleteBattleTutorialPacket packet)
    {
        if (packet.tutorialType == TUTORIAL_TYPE_ADVANCED)
        {
            PlayerPrefs.SetInt(TUTORIAL_ADVANCED_KEY, 1);
            PlayerPrefs.Save();
        }
        yield return null;
        AddPacket(new CompleteBattleTutorialPacketRes { errorCode = 0 });
    }
}

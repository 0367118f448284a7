using System.Collections;
using UnityEngine;
using Packet;

/// <summary>
/// What the client asks as its login's init packets arrive: the battle helpers (other players'
/// partners that can join a mission; this server has one player, so there are none) and, after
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

    IEnumerator OnGetBattleHelperListPacket(GetBattleHelperListPacket packet)
    {
        yield return null;
        AddPacket(new GetBattleHelperListPacketRes());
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

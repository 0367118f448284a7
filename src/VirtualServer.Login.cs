using System.Collections;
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
}

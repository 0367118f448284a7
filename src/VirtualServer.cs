/*
 * Dispatches each packet object given to SendPacket, either to two other server objects or to
 * handlers in this class. SendPacket first looks at the runtime class name and forwards Album and
 * Chat packets to albumServer or chatroomServer. It then switches on the type reported by
 * GamePacket.GetPacketType, and both steps run for the same packet. Most cases build a handler
 * enumerator and hand it to TeldatiaThread.Start, so SendPacket returns before the handler body
 * runs. A few cases call a method directly or forward instead. OnLoopbackPacket and OnPingPacket
 * follow the same iterator shape: they wait, then give a packet to AddPacket.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class VirtualServer : INetwork
{
    /// <summary>
    /// Accepts any object as the packet. A null argument throws NullReferenceException at the first
    /// GetType call, before any forwarding or dispatch happens. Forwarding and the switch are not
    /// exclusive: a packet whose class name starts with Chat is first passed to chatroomServer and
    /// is still looked up by its packet type afterwards. Nothing is returned, so callers learn the
    /// outcome only through whatever the forwarded server or the started handler produces later.
    /// </summary>
    public void SendPacket(object packet)
    {
        // Tests the simple name of the runtime class: Type.Name carries no namespace and no
        // enclosing type, so a nested class Packet.ChatSendPacket is seen as ChatSendPacket. This
        // StartsWith overload is case-sensitive and culture-sensitive, so ChatSendPacket matches
        // and chatSendPacket does not. The Cobattle branch is empty: it ends the else-if chain
        // without forwarding, and Cobattle packets reach only their cases in the switch. Because
        // the tests form one else-if chain, at most one forward happens per call.
        if (packet.GetType().Name.StartsWith("Cobattle"))
        {
        }
        else if (packet.GetType().Name.StartsWith("Album"))
        {
            // Runs synchronously before the switch. Whatever albumServer does with this object has
            // therefore already happened by the time any handler below is built or started.
            albumServer.SendPacket(packet);
        }
        else if (packet.GetType().Name.StartsWith("Chat"))
        {
            // chatroomServer receives the same object that the switch then evaluates, so both
            // sides may act on one packet. The switch has no test on the Chat prefix; it sees only
            // the value that GetPacketType returns.
            chatroomServer.SendPacket(packet);
        }
        // A type with no case here produces no reply from this class. So does a case that only
        // breaks. Handling for such a type can come only from the forwarding above.
        switch (GamePacket.GetPacketType(packet))
        {
            // Each case casts with "as". If GetPacketType reports a type that differs from the
            // runtime class, the handler receives null instead of an exception being thrown here.
            // Handlers are iterator methods, so none of their body, including any use of the
            // packet, runs until TeldatiaThread.Start begins enumerating them.
            case PacketType.LoginPacket:
                // Calling OnLoginPacket only builds an enumerator, and Start takes that enumerator
                // rather than a result. SendPacket therefore returns as soon as Start does. A
                // caller that needs the handler's effect has to wait for it to arrive later and
                // cannot read it right after SendPacket returns. The same holds for every case
                // written in this shape.
                TeldatiaThread.Start(OnLoginPacket(packet as Packet.LoginPacket));
                break;
            case PacketType.FlipGamePacket:
                TeldatiaThread.Start(OnFlipGamePacket(packet as Packet.FlipGamePacket));
                break;
            case PacketType.GetBattleHelperListPacket:
                TeldatiaThread.Start(OnGetBattleHelperListPacket(packet as Packet.GetBattleHelperListPacket));
                break;
            case PacketType.AddExpByItemPacket:
                TeldatiaThread.Start(OnAddExpByItemPacket(packet as Packet.AddExpByItemPacket));
                break;
            case PacketType.StarRankUpPacket:
                TeldatiaThread.Start(OnStarRankUpPacket(packet as Packet.StarRankUpPacket));
                break;
            // MixPacket is its own type, with its own handler. It is separate from
            // MixEquipmentPacket and MixTreasurePacket further down, so a change to mixing rules
            // may need to touch up to three handlers.
            case PacketType.MixPacket:
                TeldatiaThread.Start(OnMixPacket(packet as Packet.MixPacket));
                break;
            // ChangeTreasurePacket and ChangeHolyTreasurePacket, further down, are distinct packet
            // types and start distinct handlers.
            case PacketType.ChangeTreasurePacket:
                TeldatiaThread.Start(OnChangeTreasurePacket(packet as Packet.ChangeTreasurePacket));
                break;
            // The two open-time requests, for rookie missions and for packages, are separate
            // types. Each one starts its own handler.
            case PacketType.RookieMissionOpenTimePacket:
                TeldatiaThread.Start(OnRookieMissionOpenTimePacket(packet as Packet.RookieMissionOpenTimePacket));
                break;
            case PacketType.PackageOpenTimePacket:
                TeldatiaThread.Start(OnPackageOpenTimePacket(packet as Packet.PackageOpenTimePacket));
                break;
            case PacketType.GetActivityListPacket:
                TeldatiaThread.Start(OnGetActivityListPacket(packet as Packet.GetActivityListPacket));
                break;
            case PacketType.GetActivityRewardPacket:
                TeldatiaThread.Start(OnGetActivityRewardPacket(packet as Packet.GetActivityRewardPacket));
                break;
            case PacketType.ChangeEquipmentPacket:
                TeldatiaThread.Start(OnChangeEquipmentPacket(packet as Packet.ChangeEquipmentPacket));
                break;
            // The mail cases from here through ReceiveMailAttachmentPacket each start a separate
            // enumerator. For two requests sent back to back, such as read then delete, this
            // switch only starts the two handlers and does not order their completions.
            // GetAllMailAttachmentPacket is handled much further down, apart from this group.
            case PacketType.MailListPacket:
                TeldatiaThread.Start(OnMailListPacket(packet as Packet.MailListPacket));
                break;
            case PacketType.GetMailAmountPacket:
                TeldatiaThread.Start(OnGetMailAmountPacket(packet as Packet.GetMailAmountPacket));
                break;
            case PacketType.ReadMailPacket:
                TeldatiaThread.Start(OnReadMailPacket(packet as Packet.ReadMailPacket));
                break;
            case PacketType.DeleteMailPacket:
                TeldatiaThread.Start(OnDeleteMailPacket(packet as Packet.DeleteMailPacket));
                break;
            // The handler is named OnReceiveAttachmentPacket, without Mail, so searching for the
            // packet type's name will not find it.
            case PacketType.ReceiveMailAttachmentPacket:
                TeldatiaThread.Start(OnReceiveAttachmentPacket(packet as Packet.ReceiveMailAttachmentPacket));
                break;
            case PacketType.DailyRewardListPacket:
                TeldatiaThread.Start(OnDailyRewardListPacket(packet as Packet.DailyRewardListPacket));
                break;
            case PacketType.DailyRewardPacket:
                TeldatiaThread.Start(OnDailyRewardPacket(packet as Packet.DailyRewardPacket));
                break;
            // The handler name is spelled OnSerialLogingRewardPacket. A rename of either the case
            // or the method has to keep the two matched by hand.
            case PacketType.SerialLoginRewardPacket:
                TeldatiaThread.Start(OnSerialLogingRewardPacket(packet as Packet.SerialLoginRewardPacket));
                break;
            // BattlePacket and BattleResultPacket are separate types with separate handlers. Any
            // pairing of a battle with its result is left to those handlers, because this switch
            // keeps no state between calls.
            case PacketType.BattlePacket:
                TeldatiaThread.Start(OnBattlePacket(packet as Packet.BattlePacket));
                break;
            case PacketType.BattleResultPacket:
                TeldatiaThread.Start(OnBattleResultPacket(packet as Packet.BattleResultPacket));
                break;
            case PacketType.FindKingdomPacket:
                TeldatiaThread.Start(OnFindKingdomPacket(packet as Packet.FindKingdomPacket));
                break;
            case PacketType.FindCountryPacket:
                TeldatiaThread.Start(OnFindCountryPacket(packet as Packet.FindCountryPacket));
                break;
            case PacketType.UseCdClearPacket:
                TeldatiaThread.Start(OnUseCdClearPacket(packet as Packet.UseCdClearPacket));
                break;
            case PacketType.ResetProgressPacket:
                TeldatiaThread.Start(OnResetProgressPacket(packet as Packet.ResetProgressPacket));
                break;
            case PacketType.MissionProgressInitPacket:
                TeldatiaThread.Start(OnMissionProgressInitPacket(packet as Packet.MissionProgressInitPacket));
                break;
            case PacketType.FindNodePacket:
                TeldatiaThread.Start(OnFindNodePacket(packet as Packet.FindNodePacket));
                break;
            case PacketType.FindMissionListPacket:
                TeldatiaThread.Start(OnFindMissionListPacket(packet as Packet.FindMissionListPacket));
                break;
            // The AngelEye cases from SelectCountry to GetDiary are interrupted by
            // SynthesisGemPacket and UseItemPacket. More AngelEye cases, for one-touch runs,
            // guarders and robbing, sit near the end of the switch. AngelEye handling is therefore
            // spread over several places.
            case PacketType.AngelEyeSelectCountryPacket:
                TeldatiaThread.Start(OnAngelEyeSelectCountryPacket(packet as Packet.AngelEyeSelectCountryPacket));
                break;
            case PacketType.AngelEyeGetGridPacket:
                TeldatiaThread.Start(OnAngelEyeGetGridPacket(packet as Packet.AngelEyeGetGridPacket));
                break;
            case PacketType.AngelEyeStartPacket:
                TeldatiaThread.Start(OnAngelEyeStartPacket(packet as Packet.AngelEyeStartPacket));
                break;
            case PacketType.AngelEyeFinishPacket:
                TeldatiaThread.Start(OnAngelEyeFinishPacket(packet as Packet.AngelEyeFinishPacket));
                break;
            case PacketType.AngelEyeSpeedUpPacket:
                TeldatiaThread.Start(OnAngelEyeSpeedUpPacket(packet as Packet.AngelEyeSpeedUpPacket));
                break;
            case PacketType.AngelEyeGetRewardPacket:
                TeldatiaThread.Start(OnAngelEyeGetRewardPacket(packet as Packet.AngelEyeGetRewardPacket));
                break;
            case PacketType.AngelEyeGetBossHPPacket:
                TeldatiaThread.Start(OnAngelEyeGetBossHPPacket(packet as Packet.AngelEyeGetBossHPPacket));
                break;
            case PacketType.AngelEyeBossBattlePacket:
                TeldatiaThread.Start(OnAngelEyeBossBattlePacket(packet as Packet.AngelEyeBossBattlePacket));
                break;
            case PacketType.AngelEyeBossBattleResultPacket:
                TeldatiaThread.Start(OnAngelEyeBossBattleResultPacket(packet as Packet.AngelEyeBossBattleResultPacket));
                break;
            case PacketType.AngelEyeGetAllMinePacket:
                TeldatiaThread.Start(OnAngelEyeGetAllMinePacket(packet as Packet.AngelEyeGetAllMinePacket));
                break;
            case PacketType.AngelEyeGetMinePacket:
                TeldatiaThread.Start(OnAngelEyeGetMinePacket(packet as Packet.AngelEyeGetMinePacket));
                break;
            case PacketType.AngelEyeMiningPacket:
                TeldatiaThread.Start(OnAngelEyeMiningPacket(packet as Packet.AngelEyeMiningPacket));
                break;
            case PacketType.AngelEyeGetMineRewardPacket:
                TeldatiaThread.Start(OnAngelEyeGetMineRewardPacket(packet as Packet.AngelEyeGetMineRewardPacket));
                break;
            // SynthesisGemPacket sits inside the AngelEye run, but its handler takes only the gem
            // synthesis packet type.
            case PacketType.SynthesisGemPacket:
                TeldatiaThread.Start(OnSynthesisGemPacket(packet as Packet.SynthesisGemPacket));
                break;
            case PacketType.AngelEyeGetDiaryPacket:
                TeldatiaThread.Start(OnAngelEyeGetDiaryPacket(packet as Packet.AngelEyeGetDiaryPacket));
                break;
            case PacketType.UseItemPacket:
                TeldatiaThread.Start(OnUseItemPacket(packet as Packet.UseItemPacket));
                break;
            case PacketType.ChangeNicknamePacket:
                TeldatiaThread.Start(OnChangeNicknamePacket(packet as Packet.ChangeNicknamePacket));
                break;
            case PacketType.GetBannerPacket:
                TeldatiaThread.Start(OnGetBannerPacket(packet as Packet.GetBannerPacket));
                break;
            // Unlike most cases, the broadcast types HintPacketBc and RefreshBannerPacketBc call a
            // method directly and do not use TeldatiaThread.Start. That method runs inside this
            // SendPacket call. The incoming packet is not passed to it, so none of the packet's
            // fields affect what it does.
            case PacketType.HintPacketBc:
                SendHintPacketBc();
                break;
            case PacketType.RefreshBannerPacketBc:
                SendRefreshBannerPacketBc();
                break;
            case PacketType.GetMonsterTreasurePacket:
                TeldatiaThread.Start(OnGetMonsterTreasurePacket(packet as Packet.GetMonsterTreasurePacket));
                break;
            case PacketType.CheckSystemSwitchPacket:
                TeldatiaThread.Start(OnCheckSystemSwitchPacket(packet as Packet.CheckSystemSwitchPacket));
                break;
            case PacketType.GetTreasureMonsterConditionPacket:
                TeldatiaThread.Start(OnGetTreasureMonsterConditionPacket(packet as Packet.GetTreasureMonsterConditionPacket));
                break;
            case PacketType.GetRankingListPacket:
                TeldatiaThread.Start(OnGetRankingListPacket(packet as Packet.GetRankingListPacket));
                break;
            case PacketType.ExchangeCodePacket:
                TeldatiaThread.Start(OnExchangeCodePacket(packet as Packet.ExchangeCodePacket));
                break;
            // The handler for GetBulletinUrlPacket is named OnGetBulletinPacket, without Url.
            case PacketType.GetBulletinUrlPacket:
                TeldatiaThread.Start(OnGetBulletinPacket(packet as Packet.GetBulletinUrlPacket));
                break;
            case PacketType.GetInviteInfoPacket:
                TeldatiaThread.Start(OnGetInviteInfoPacket(packet as Packet.GetInviteInfoPacket));
                break;
            case PacketType.GetInviteRewardPacket:
                TeldatiaThread.Start(OnGetInviteRewardPacket(packet as Packet.GetInviteRewardPacket));
                break;
            // The handler name is OnGetInvitedAchievedRewardPacket, with Invited, while the packet
            // type uses Invite.
            case PacketType.GetInviteAchievedRewardPacket:
                TeldatiaThread.Start(OnGetInvitedAchievedRewardPacket(packet as Packet.GetInviteAchievedRewardPacket));
                break;
            case PacketType.GetInviteAchievedCountPacket:
                TeldatiaThread.Start(OnGetInviteAchievedCountPacket(packet as Packet.GetInviteAchievedCountPacket));
                break;
            case PacketType.ChartsGetActivityPacket:
                TeldatiaThread.Start(OnChartsGetActivityPacket(packet as Packet.ChartsGetActivityPacket));
                break;
            case PacketType.ChartsGetMyContributionPacket:
                TeldatiaThread.Start(OnChartsGetMyContributionPacket(packet as Packet.ChartsGetMyContributionPacket));
                break;
            case PacketType.ChartsGetActivityRewardListPacket:
                TeldatiaThread.Start(OnChartsGetActivityRewardListPacket(packet as Packet.ChartsGetActivityRewardListPacket));
                break;
            case PacketType.ChartsGetExchangeListPacket:
                TeldatiaThread.Start(OnChartsGetExchangeListPacket(packet as Packet.ChartsGetExchangeListPacket));
                break;
            case PacketType.ChartsExchangeRewardPacket:
                TeldatiaThread.Start(OnChartsExchangeRewardPacket(packet as Packet.ChartsExchangeRewardPacket));
                break;
            case PacketType.GetChartsPacket:
                TeldatiaThread.Start(OnGetChartsPacket(packet as Packet.GetChartsPacket));
                break;
            // The kacha cases are split: the main request, the version check and the data fetch
            // are here, and KachaGetCoursePacket is handled further down in the shop group.
            case PacketType.KachaPacket:
                TeldatiaThread.Start(OnKachaPacket(packet as Packet.KachaPacket));
                break;
            case PacketType.KachaVerCheckPacket:
                TeldatiaThread.Start(OnKachaVerCheckPacket(packet as Packet.KachaVerCheckPacket));
                break;
            case PacketType.KachaGetDataPacket:
                TeldatiaThread.Start(OnKachaGetDataPacket(packet as Packet.KachaGetDataPacket));
                break;
            case PacketType.ArenaInfoInitPacket:
                TeldatiaThread.Start(OnArenaInfoInitPacket(packet as Packet.ArenaInfoInitPacket));
                break;
            case PacketType.ArenaGetMatchListPacket:
                TeldatiaThread.Start(OnArenaGetMatchListPacket(packet as Packet.ArenaGetMatchListPacket));
                break;
            // ArenaGetRankingListPacket is handled by OnArenaGetTopTenListPacket. The handler name
            // does not follow the packet name, and ArenaGetRankingRewardPacket further down goes
            // to a different handler.
            case PacketType.ArenaGetRankingListPacket:
                TeldatiaThread.Start(OnArenaGetTopTenListPacket(packet as Packet.ArenaGetRankingListPacket));
                break;
            case PacketType.ArenaGetPlayerInfoPacket:
                TeldatiaThread.Start(OnArenaGetPlayerInfoPacket(packet as Packet.ArenaGetPlayerInfoPacket));
                break;
            case PacketType.ArenaStartFightPacket:
                TeldatiaThread.Start(OnArenaStartFightPacket(packet as Packet.ArenaStartFightPacket));
                break;
            case PacketType.ArenaEndFightPacket:
                TeldatiaThread.Start(OnArenaEndFightPacket(packet as Packet.ArenaEndFightPacket));
                break;
            case PacketType.ArenaSetDefeatTeamPacket:
                TeldatiaThread.Start(OnArenaSetDefeatTeamPacket(packet as Packet.ArenaSetDefeatTeamPacket));
                break;
            case PacketType.ArenaRefreshMatchListPacket:
                TeldatiaThread.Start(OnArenaRefreshMatchListPacket(packet as Packet.ArenaRefreshMatchListPacket));
                break;
            case PacketType.ChangeLeaderPartnerPacket:
                TeldatiaThread.Start(OnChangeLeaderPartnerPacket(packet as Packet.ChangeLeaderPartnerPacket));
                break;
            case PacketType.GetAchievementCardRewardPacket:
                TeldatiaThread.Start(OnGetAchievementCardRewardPacket(packet as Packet.GetAchievementCardRewardPacket));
                break;
            case PacketType.GetAchievementVipRewardPacket:
                TeldatiaThread.Start(OnGetAchievementVipRewardPacket(packet as Packet.GetAchievementVipRewardPacket));
                break;
            // Of the buy requests for points, money, ap and bp start handlers here. BuyWpPacket
            // and BuyCpPacket start handlers further down. BuyLpPacket alone is not handled in
            // this class and is forwarded to chatroomServer instead.
            case PacketType.BuyMoneyPacket:
                TeldatiaThread.Start(OnBuyMoneyPacket(packet as Packet.BuyMoneyPacket));
                break;
            case PacketType.BuyApPacket:
                TeldatiaThread.Start(OnBuyApPacket(packet as Packet.BuyApPacket));
                break;
            case PacketType.BuyBpPacket:
                TeldatiaThread.Start(OnBuyBpPacket(packet as Packet.BuyBpPacket));
                break;
            case PacketType.TrialTowerGetInfoPacket:
                TeldatiaThread.Start(OnTrialTowerGetInfoPacket(packet as Packet.TrialTowerGetInfoPacket));
                break;
            case PacketType.TrialTowerStartBattlePacket:
                TeldatiaThread.Start(OnTrialTowerStartBattlePacket(packet as Packet.TrialTowerStartBattlePacket));
                break;
            case PacketType.TrialTowerEndBattlePacket:
                TeldatiaThread.Start(OnTrialTowerEndBattlePacket(packet as Packet.TrialTowerEndBattlePacket));
                break;
            // The handler name ends in Enemypacket, with a lowercase p, and must be referenced
            // with that exact spelling.
            case PacketType.TrialTowerGetEnemyPacket:
                TeldatiaThread.Start(OnTrialTowerGetEnemypacket(packet as Packet.TrialTowerGetEnemyPacket));
                break;
            case PacketType.TrialTowerStartSearchPacket:
                TeldatiaThread.Start(OnTrialTowerStartSearchPacket(packet as Packet.TrialTowerStartSearchPacket));
                break;
            case PacketType.TrialTowerResetPacket:
                TeldatiaThread.Start(OnTrialTowerResetPacket(packet as Packet.TrialTowerResetPacket));
                break;
            case PacketType.TrialTowerGetFloorRewardPacket:
                TeldatiaThread.Start(OnTrialTowerGetFloorRewardPacket(packet as Packet.TrialTowerGetFloorRewardPacket));
                break;
            // TrialTowerRewardEndPacket and TrialTowerSearchRewardPacket go to handlers whose
            // names add Get: OnTrialTowerGetRewardEndPacket and OnTrialTowerGetSearchRewardPacket.
            case PacketType.TrialTowerRewardEndPacket:
                TeldatiaThread.Start(OnTrialTowerGetRewardEndPacket(packet as Packet.TrialTowerRewardEndPacket));
                break;
            case PacketType.TrialTowerSearchRewardPacket:
                TeldatiaThread.Start(OnTrialTowerGetSearchRewardPacket(packet as Packet.TrialTowerSearchRewardPacket));
                break;
            // The version checks for store, kacha and cash are three different packet types, each
            // with its own handler, so there is no shared version-check path in this switch.
            case PacketType.StoreVerCheckPacket:
                TeldatiaThread.Start(OnStoreVerCheckPacket(packet as Packet.StoreVerCheckPacket));
                break;
            case PacketType.GetStorePacket:
                TeldatiaThread.Start(OnGetStorePacket(packet as Packet.GetStorePacket));
                break;
            case PacketType.RefreshGoodsPacket:
                TeldatiaThread.Start(OnRefreshGoodsPacket(packet as Packet.RefreshGoodsPacket));
                break;
            case PacketType.BuyGoodsPacket:
                TeldatiaThread.Start(OnBuyGoodsPacket(packet as Packet.BuyGoodsPacket));
                break;
            case PacketType.InfiniteInitPacket:
                TeldatiaThread.Start(OnInfiniteInitPacket(packet as Packet.InfiniteInitPacket));
                break;
            // The PacketType member and the packet class are both spelled InfiniteBuyTiekctPacket,
            // and the handler is spelled OnInfiniteBuyTicketPacket. The case label and the cast
            // must keep the Tiekct spelling to match their declarations.
            case PacketType.InfiniteBuyTiekctPacket:
                TeldatiaThread.Start(OnInfiniteBuyTicketPacket(packet as Packet.InfiniteBuyTiekctPacket));
                break;
            case PacketType.InfiniteGetChartsPacket:
                TeldatiaThread.Start(OnInfiniteGetChartsPacket(packet as Packet.InfiniteGetChartsPacket));
                break;
            // OnInfiniteBattlePacket is reached from three cases: this one,
            // InfiniteHalfBattlePacket and InfiniteBattleResultPacket. The method each call binds
            // to is chosen at compile time from the static type of its cast. Changing a cast can
            // therefore move a case to a different OnInfiniteBattlePacket overload without any
            // other edit.
            case PacketType.InfiniteBattlePacket:
                TeldatiaThread.Start(OnInfiniteBattlePacket(packet as Packet.InfiniteBattlePacket));
                break;
            case PacketType.InfiniteGetPlayerChartsPacket:
                TeldatiaThread.Start(OnInfiniteGetPlayerChartsPacket(packet as Packet.InfiniteGetPlayerChartsPacket));
                break;
            // The InfinitePurify packet types are handled by methods named OnBingoInitPacket and
            // OnBingoPacket, so these handlers are found by those names rather than by the packet
            // names.
            case PacketType.InfinitePurifyInitPacket:
                TeldatiaThread.Start(OnBingoInitPacket(packet as Packet.InfinitePurifyInitPacket));
                break;
            case PacketType.InfinitePurifyPacket:
                TeldatiaThread.Start(OnBingoPacket(packet as Packet.InfinitePurifyPacket));
                break;
            // Only the half-battle result type reaches OnInfiniteHalfBattleResultPacket. The other
            // two Infinite battle types below share OnInfiniteBattlePacket with
            // InfiniteBattlePacket.
            case PacketType.InfiniteHalfBattleResultPacket:
                TeldatiaThread.Start(OnInfiniteHalfBattleResultPacket(packet as Packet.InfiniteHalfBattleResultPacket));
                break;
            case PacketType.InfiniteHalfBattlePacket:
                TeldatiaThread.Start(OnInfiniteBattlePacket(packet as Packet.InfiniteHalfBattlePacket));
                break;
            // The full battle result does not get a result-specific handler. It goes to
            // OnInfiniteBattlePacket, like InfiniteBattlePacket and InfiniteHalfBattlePacket.
            case PacketType.InfiniteBattleResultPacket:
                TeldatiaThread.Start(OnInfiniteBattlePacket(packet as Packet.InfiniteBattleResultPacket));
                break;
            case PacketType.SetTutorialProgressPacket:
                TeldatiaThread.Start(OnSetTutorialProgressPacket(packet as Packet.SetTutorialProgressPacket));
                break;
            // The three achievement requests here, for state, reward and list, are separate from
            // the card and vip achievement rewards above. Each starts its own handler.
            case PacketType.GetAchievementStatePacket:
                TeldatiaThread.Start(OnGetAchievementStatePacket(packet as Packet.GetAchievementStatePacket));
                break;
            case PacketType.GetAchievementRewardPacket:
                TeldatiaThread.Start(OnGetAchievementRewardPacket(packet as Packet.GetAchievementRewardPacket));
                break;
            case PacketType.GetAchievementListPacket:
                TeldatiaThread.Start(OnGetAchievementListPacket(packet as Packet.GetAchievementListPacket));
                break;
            case PacketType.CashVerCheckPacket:
                TeldatiaThread.Start(OnCashVerCheckPacket(packet as Packet.CashVerCheckPacket));
                break;
            case PacketType.CashGetBasicInfoPacket:
                TeldatiaThread.Start(OnCashGetBasicInfoPacket(packet as Packet.CashGetBasicInfoPacket));
                break;
            case PacketType.CashGetGoodsListPacket:
                TeldatiaThread.Start(OnCashGetGoodsListPacket(packet as Packet.CashGetGoodsListPacket));
                break;
            case PacketType.CashBuyPacket:
                TeldatiaThread.Start(OnCashBuyPacket(packet as Packet.CashBuyPacket));
                break;
            case PacketType.CashGetTimeLeftPacket:
                TeldatiaThread.Start(OnCashGetTimeLeftPacket(packet as Packet.CashGetTimeLeftPacket));
                break;
            case PacketType.VipBuyRewardPacket:
                TeldatiaThread.Start(OnVipBuyRewardPacket(packet as Packet.VipBuyRewardPacket));
                break;
            case PacketType.VipGetInfoPacket:
                TeldatiaThread.Start(OnVipGetInfoPacket(packet as Packet.VipGetInfoPacket));
                break;
            // OnCashInfoFromBackendToClientPacket takes no argument. Only the packet's type
            // selects this case, and none of its contents reach the handler, which is still
            // started through TeldatiaThread.Start.
            case PacketType.CashInfoFromBackendToClientPacket:
                TeldatiaThread.Start(OnCashInfoFromBackendToClientPacket());
                break;
            case PacketType.LeagueCreatePacket:
                TeldatiaThread.Start(OnLeagueCreatePacket(packet as Packet.LeagueCreatePacket));
                break;
            case PacketType.LeagueGetListPacket:
                TeldatiaThread.Start(OnLeagueGetListPacket(packet as Packet.LeagueGetListPacket));
                break;
            // LeagueSearchPacket is handled by OnLeagueSearchListPacket, whose name adds List.
            case PacketType.LeagueSearchPacket:
                TeldatiaThread.Start(OnLeagueSearchListPacket(packet as Packet.LeagueSearchPacket));
                break;
            case PacketType.LeagueJoinPacket:
                TeldatiaThread.Start(OnLeagueJoinPacket(packet as Packet.LeagueJoinPacket));
                break;
            case PacketType.LeagueCancelJoinPacket:
                TeldatiaThread.Start(OnLeagueCancelJoinPacket(packet as Packet.LeagueCancelJoinPacket));
                break;
            case PacketType.LeagueGetInfomationPacket:
                TeldatiaThread.Start(OnLeagueGetInfomationPacket(packet as Packet.LeagueGetInfomationPacket));
                break;
            // Disband, vice-president changes, exit and president transfer each start an
            // independent handler. Two conflicting requests sent in a row, such as exit then
            // disband, are both started, and this switch does not order their completions.
            case PacketType.LeagueDisbandPacket:
                TeldatiaThread.Start(OnLeagueDisbandPacket(packet as Packet.LeagueDisbandPacket));
                break;
            case PacketType.LeagueAppointVicePresidentPacket:
                TeldatiaThread.Start(OnLeagueAppointVicePresidentPacket(packet as Packet.LeagueAppointVicePresidentPacket));
                break;
            case PacketType.LeagueDismissVicePresidentPacket:
                TeldatiaThread.Start(OnLeagueDismissVicePresidentPacket(packet as Packet.LeagueDismissVicePresidentPacket));
                break;
            case PacketType.LeagueExitPacket:
                TeldatiaThread.Start(OnLeagueExitPacket(packet as Packet.LeagueExitPacket));
                break;
            case PacketType.LeagueTransferPresidentPacket:
                TeldatiaThread.Start(OnLeagueTransferPresidentPacket(packet as Packet.LeagueTransferPresidentPacket));
                break;
            case PacketType.LeagueJoinListPacket:
                TeldatiaThread.Start(OnLeagueJoinListPacket(packet as Packet.LeagueJoinListPacket));
                break;
            case PacketType.LeagueJoinAnswerPacket:
                TeldatiaThread.Start(OnLeagueJoinAnswerPacket(packet as Packet.LeagueJoinAnswerPacket));
                break;
            case PacketType.LeagueGetMemberListPacket:
                TeldatiaThread.Start(OnLeagueGetMemberListPacket(packet as Packet.LeagueGetMemberListPacket));
                break;
            case PacketType.LeagueRemoveMemberPacket:
                TeldatiaThread.Start(OnLeagueRemoveMemberPacket(packet as Packet.LeagueRemoveMemberPacket));
                break;
            case PacketType.LeagueGetResearchListPacket:
                TeldatiaThread.Start(OnLeagueGetResearchListPacket(packet as Packet.LeagueGetResearchListPacket));
                break;
            case PacketType.LeagueStudyResearchPacket:
                TeldatiaThread.Start(OnLeagueStudyResearchPacket(packet as Packet.LeagueStudyResearchPacket));
                break;
            case PacketType.LeagueWorshipPacket:
                TeldatiaThread.Start(OnLeagueWorshipPacket(packet as Packet.LeagueWorshipPacket));
                break;
            case PacketType.LeagueGetTaskListPacket:
                TeldatiaThread.Start(OnLeagueGetTaskListPacket(packet as Packet.LeagueGetTaskListPacket));
                break;
            case PacketType.LeagueExecuteTaskPacket:
                TeldatiaThread.Start(OnLeagueExecuteTaskPacket(packet as Packet.LeagueExecuteTaskPacket));
                break;
            case PacketType.LeagueEditDescriptionPacket:
                TeldatiaThread.Start(OnLeagueEditDescriptionPacket(packet as Packet.LeagueEditDescriptionPacket));
                break;
            case PacketType.LeagueEditAnnouncementPacket:
                TeldatiaThread.Start(OnLeagueEditAnnouncementPacket(packet as Packet.LeagueEditAnnouncementPacket));
                break;
            case PacketType.LeagueUpgradeLvPacket:
                TeldatiaThread.Start(OnLeagueUpgradeLvPacket(packet as Packet.LeagueUpgradeLvPacket));
                break;
            case PacketType.LeagueBuyResearchPacket:
                TeldatiaThread.Start(OnLeagueBuyResearchPacket(packet as Packet.LeagueBuyResearchPacket));
                break;
            case PacketType.LeagueOpenFeastPacket:
                TeldatiaThread.Start(OnLeagueOpenFeastPacket(packet as Packet.LeagueOpenFeastPacket));
                break;
            case PacketType.LeagueEatFeastPacket:
                TeldatiaThread.Start(OnLeagueEatFeastPacket(packet as Packet.LeagueEatFeastPacket));
                break;
            // Like the cash case above, this broadcast type calls a handler with no argument, so
            // the packet's contents are dropped. Unlike HintPacketBc, the handler is still started
            // through TeldatiaThread.Start and so runs after SendPacket returns.
            case PacketType.LeagueOpenFeastPacketBc:
                TeldatiaThread.Start(OnLeagueOpenFeastPacketBc());
                break;
            // This ByLeague type is handled by OnLeagueBattleGetBattleOpenStatePacket. The type
            // actually named LeagueBattleGetBattleOpenStatePacket, further down, goes to
            // OnLeagueWarOpenStatePacket. When changing either one, match handlers by their case
            // label rather than by their names.
            case PacketType.LeagueBattleGetBattleOpenStateByLeaguePacket:
                TeldatiaThread.Start(OnLeagueBattleGetBattleOpenStatePacket(packet as Packet.LeagueBattleGetBattleOpenStateByLeaguePacket));
                break;
            // The friend cases cover search, invite, confirm, delete, gifts and the list. Each
            // starts its own handler, and sending a gift to every friend is its own type, not a
            // repeat of the single-gift case.
            case PacketType.SearchFriendPacket:
                TeldatiaThread.Start(OnSearchFriendPacket(packet as Packet.SearchFriendPacket));
                break;
            case PacketType.InviteFriendPacket:
                TeldatiaThread.Start(OnInviteFriendPacket(packet as Packet.InviteFriendPacket));
                break;
            case PacketType.ConfirmInvitePacket:
                TeldatiaThread.Start(OnConfirmInvitePacket(packet as Packet.ConfirmInvitePacket));
                break;
            case PacketType.DeleteFriendPacket:
                TeldatiaThread.Start(OnDeleteFriendPacket(packet as Packet.DeleteFriendPacket));
                break;
            case PacketType.SendGiftToFriendPacket:
                TeldatiaThread.Start(OnSendGiftToFriendPacket(packet as Packet.SendGiftToFriendPacket));
                break;
            case PacketType.FriendSendAllGiftPacket:
                TeldatiaThread.Start(OnFriendSendAllGiftPacket(packet as Packet.FriendSendAllGiftPacket));
                break;
            case PacketType.ReceiveFriendGiftPacket:
                TeldatiaThread.Start(OnReceiveFriendGiftPacket(packet as Packet.ReceiveFriendGiftPacket));
                break;
            case PacketType.FriendGetListPacket:
                TeldatiaThread.Start(OnFriendGetListPacket(packet as Packet.FriendGetListPacket));
                break;
            // The handler is spelled OnCommunityBingAccountPacket and must be referenced with that
            // spelling.
            case PacketType.CommunityBindingAccountPacket:
                TeldatiaThread.Start(OnCommunityBingAccountPacket(packet as Packet.CommunityBindingAccountPacket));
                break;
            case PacketType.CommunityGetFriendDataPacket:
                TeldatiaThread.Start(OnCommunityGetFriendDataPacket(packet as Packet.CommunityGetFriendDataPacket));
                break;
            case PacketType.CommunityGetRewardPacket:
                TeldatiaThread.Start(OnCommunityGetRewardPacket(packet as Packet.CommunityGetRewardPacket));
                break;
            case PacketType.GetDoubleRewardPacket:
                TeldatiaThread.Start(OnGetDoubleRewardPacket(packet as Packet.GetDoubleRewardPacket));
                break;
            // The handler is spelled OnGetBattlerServerInfoPacket, with Battler, and must be
            // referenced with that spelling.
            case PacketType.GetBattleServerInfoPacket:
                TeldatiaThread.Start(OnGetBattlerServerInfoPacket(packet as Packet.GetBattleServerInfoPacket));
                break;
            // equip: summon, bonding, talents, forge, identify, evolve, gems, composite, decompose, treasures
            case PacketType.SummonPartnerPacket:
                TeldatiaThread.Start(OnSummonPartnerPacket(packet as Packet.SummonPartnerPacket));
                break;
            case PacketType.UpPartnerBondingPacket:
                TeldatiaThread.Start(OnUpPartnerBondingPacket(packet as Packet.UpPartnerBondingPacket));
                break;
            case PacketType.UpgradeTalentNodePacket:
                TeldatiaThread.Start(OnUpgradeTalentNodePacket(packet as Packet.UpgradeTalentNodePacket));
                break;
            case PacketType.UpgradeTalentNodeStarRankPacket:
                TeldatiaThread.Start(OnUpgradeTalentNodeStarRankPacket(packet as Packet.UpgradeTalentNodeStarRankPacket));
                break;
            // The one-touch talent cases start their own handlers. They are separate from
            // UpgradeTalentNodePacket and UpgradeTalentNodeStarRankPacket above, so changes to
            // talent rules may need to reach both sets.
            case PacketType.OneTouchOpenTalentNodePacket:
                TeldatiaThread.Start(OnOneTouchOpenTalentNodePacket(packet as Packet.OneTouchOpenTalentNodePacket));
                break;
            case PacketType.OneTouchUpgradeTalentNodePacket:
                TeldatiaThread.Start(OnOneTouchUpgradeTalentNodePacket(packet as Packet.OneTouchUpgradeTalentNodePacket));
                break;
            case PacketType.OneTouchUpgradeTalentNodeStarRankPacket:
                TeldatiaThread.Start(OnOneTouchUpgradeTalentNodeStarRankPacket(packet as Packet.OneTouchUpgradeTalentNodeStarRankPacket));
                break;
            case PacketType.ForgeEquipmentPacket:
                TeldatiaThread.Start(OnForgeEquipmentPacket(packet as Packet.ForgeEquipmentPacket));
                break;
            case PacketType.IdentifyEquipmentPacket:
                TeldatiaThread.Start(OnIdentifyEquipmentPacket(packet as Packet.IdentifyEquipmentPacket));
                break;
            case PacketType.EquipmentEvolvePacket:
                TeldatiaThread.Start(OnEquipmentEvolvePacket(packet as Packet.EquipmentEvolvePacket));
                break;
            // Punching, inlaying and removing gems are three separate packet types, each with its
            // own handler. Any order among them, such as punching before inlaying, is not enforced
            // here.
            case PacketType.PunchEquipmentPacket:
                TeldatiaThread.Start(OnPunchEquipmentPacket(packet as Packet.PunchEquipmentPacket));
                break;
            case PacketType.InlaidGemPacket:
                TeldatiaThread.Start(OnInlaidGemPacket(packet as Packet.InlaidGemPacket));
                break;
            case PacketType.RemoveGemPacket:
                TeldatiaThread.Start(OnRemoveGemPacket(packet as Packet.RemoveGemPacket));
                break;
            case PacketType.MixEquipmentPacket:
                TeldatiaThread.Start(OnMixEquipmentPacket(packet as Packet.MixEquipmentPacket));
                break;
            case PacketType.DecomposeEquipmentPacket:
                TeldatiaThread.Start(OnDecomposeEquipmentPacket(packet as Packet.DecomposeEquipmentPacket));
                break;
            // Refining and toggling a refine attribute's lock are separate requests. Each toggle
            // starts its own handler, so two toggles sent quickly are two independent enumerators.
            case PacketType.RefineTreasurePacket:
                TeldatiaThread.Start(OnRefineTreasurePacket(packet as Packet.RefineTreasurePacket));
                break;
            case PacketType.ToggleRefineAttributeLockStatePacket:
                TeldatiaThread.Start(OnToggleRefineAttributeLockStatePacket(packet as Packet.ToggleRefineAttributeLockStatePacket));
                break;
            case PacketType.MixTreasurePacket:
                TeldatiaThread.Start(OnMixTreasurePacket(packet as Packet.MixTreasurePacket));
                break;
            case PacketType.ChangeHolyTreasurePacket:
                TeldatiaThread.Start(OnChangeHolyTreasurePacket(packet as Packet.ChangeHolyTreasurePacket));
                break;
            // start: the partners' sync has no reply; the server reads the partners from the account itself
            case PacketType.PartnerSyncPacket:
                break;
            // social: a player's card, buying chat tickets, the league's feast time and event log, the
            // arena's ranking reward, the charts' rank reward, and the league battle server's requests.
            case PacketType.GetPlayerTeamInfoPacket:
                TeldatiaThread.Start(OnGetPlayerTeamInfoPacket(packet as Packet.GetPlayerTeamInfoPacket));
                break;
            // This forwarding is keyed on the packet type and not on the class name, and no
            // handler in this class is started. The chatroomServer call runs inside SendPacket. A
            // packet that reached this case and whose class name also started with Chat would be
            // handed to chatroomServer twice, once on each path.
            case PacketType.BuyLpPacket:
                chatroomServer.SendPacket(packet);
                break;
            case PacketType.ArenaGetRankingRewardPacket:
                TeldatiaThread.Start(OnArenaGetRankingRewardPacket(packet as Packet.ArenaGetRankingRewardPacket));
                break;
            case PacketType.ChartsGetRankRewardPacket:
                TeldatiaThread.Start(OnChartsGetRankRewardPacket(packet as Packet.ChartsGetRankRewardPacket));
                break;
            case PacketType.LeagueSetFeastOpenTimePacket:
                TeldatiaThread.Start(OnLeagueSetFeastOpenTimePacket(packet as Packet.LeagueSetFeastOpenTimePacket));
                break;
            case PacketType.LeagueGetEventLogPacket:
                TeldatiaThread.Start(OnLeagueGetEventLogPacket(packet as Packet.LeagueGetEventLogPacket));
                break;
            // Logging in to the battle server is routed like any other request. It starts its own
            // handler and does not depend on GetBattleServerInfoPacket having been sent first.
            case PacketType.LoginBattleServerPacket:
                TeldatiaThread.Start(OnLoginBattleServerPacket(packet as Packet.LoginBattleServerPacket));
                break;
            // This type goes to OnLeagueWarOpenStatePacket. The handler carrying this type's name
            // serves the ByLeague type handled earlier.
            case PacketType.LeagueBattleGetBattleOpenStatePacket:
                TeldatiaThread.Start(OnLeagueWarOpenStatePacket(packet as Packet.LeagueBattleGetBattleOpenStatePacket));
                break;
            case PacketType.LeagueBattleJoinBattlePacket:
                TeldatiaThread.Start(OnLeagueBattleJoinBattlePacket(packet as Packet.LeagueBattleJoinBattlePacket));
                break;
            case PacketType.LeagueBattleGridInitPacket:
                TeldatiaThread.Start(OnLeagueBattleGridInitPacket(packet as Packet.LeagueBattleGridInitPacket));
                break;
            case PacketType.LeagueBattleGetRankingPacket:
                TeldatiaThread.Start(OnLeagueBattleGetRankingPacket(packet as Packet.LeagueBattleGetRankingPacket));
                break;
            case PacketType.LeagueBattleGetWpPacket:
                TeldatiaThread.Start(OnLeagueBattleGetWpPacket(packet as Packet.LeagueBattleGetWpPacket));
                break;
            // BuyWpPacket sits among the league battle cases but is routed like the other buy
            // requests, starting its own handler.
            case PacketType.BuyWpPacket:
                TeldatiaThread.Start(OnBuyWpPacket(packet as Packet.BuyWpPacket));
                break;
            case PacketType.LeagueBattleSetGridAtkPacket:
                TeldatiaThread.Start(OnLeagueBattleSetGridAtkPacket(packet as Packet.LeagueBattleSetGridAtkPacket));
                break;
            case PacketType.LeagueBattleGetGridStatePacket:
                TeldatiaThread.Start(OnLeagueBattleGetGridStatePacket(packet as Packet.LeagueBattleGetGridStatePacket));
                break;
            case PacketType.LeagueBattleSetFlagPacket:
                TeldatiaThread.Start(OnLeagueBattleSetFlagPacket(packet as Packet.LeagueBattleSetFlagPacket));
                break;
            case PacketType.LeagueBattleGetInitialPartnerPacket:
                TeldatiaThread.Start(OnLeagueBattleGetInitialPartnerPacket(packet as Packet.LeagueBattleGetInitialPartnerPacket));
                break;
            // shop: kacha history, store, packages, buying points, mail
            case PacketType.KachaGetCoursePacket:
                TeldatiaThread.Start(OnKachaGetCoursePacket(packet as Packet.KachaGetCoursePacket));
                break;
            // The tutorial business get and end requests are placed in this group and start
            // separate handlers, so ending is not tied to an earlier get by this switch.
            case PacketType.GetTutorialBusinessPacket:
                TeldatiaThread.Start(OnGetTutorialBusinessPacket(packet as Packet.GetTutorialBusinessPacket));
                break;
            case PacketType.EndTutorialBusinessPacket:
                TeldatiaThread.Start(OnEndTutorialBusinessPacket(packet as Packet.EndTutorialBusinessPacket));
                break;
            case PacketType.BuyCpPacket:
                TeldatiaThread.Start(OnBuyCpPacket(packet as Packet.BuyCpPacket));
                break;
            case PacketType.PackageBuyTypePacket:
                TeldatiaThread.Start(OnPackageBuyTypePacket(packet as Packet.PackageBuyTypePacket));
                break;
            case PacketType.PackageBuyLvUpPacket:
                TeldatiaThread.Start(OnPackageBuyLvUpPacket(packet as Packet.PackageBuyLvUpPacket));
                break;
            case PacketType.GetValuePackageByTypePacket:
                TeldatiaThread.Start(OnGetValuePackageByTypePacket(packet as Packet.GetValuePackageByTypePacket));
                break;
            // Collecting all mail attachments is a separate type from the single
            // ReceiveMailAttachmentPacket near the top, with its own handler.
            case PacketType.GetAllMailAttachmentPacket:
                TeldatiaThread.Start(OnGetAllMailAttachmentPacket(packet as Packet.GetAllMailAttachmentPacket));
                break;
            // account: tutorial, story, daily and activity missions, achievements
            case PacketType.CompleteBattleTutorialPacket:
                TeldatiaThread.Start(OnCompleteBattleTutorialPacket(packet as Packet.CompleteBattleTutorialPacket));
                break;
            // The story, daily and activity raid types are each separate from their matching
            // battle types and start their own handlers.
            case PacketType.RaidPacket:
                TeldatiaThread.Start(OnRaidPacket(packet as Packet.RaidPacket));
                break;
            case PacketType.DailyBattlePacket:
                TeldatiaThread.Start(OnDailyBattlePacket(packet as Packet.DailyBattlePacket));
                break;
            case PacketType.ActivityBattlePacket:
                TeldatiaThread.Start(OnActivityBattlePacket(packet as Packet.ActivityBattlePacket));
                break;
            case PacketType.DailyRaidPacket:
                TeldatiaThread.Start(OnDailyRaidPacket(packet as Packet.DailyRaidPacket));
                break;
            case PacketType.ActivityRaidPacket:
                TeldatiaThread.Start(OnActivityRaidPacket(packet as Packet.ActivityRaidPacket));
                break;
            // OnBattleExitPacket is called directly inside SendPacket. It is not handed to
            // TeldatiaThread.Start like the neighbouring battle cases, so what it does happens
            // before SendPacket returns.
            case PacketType.BattleExitPacket:
                OnBattleExitPacket(packet as Packet.BattleExitPacket);
                break;
            // The star-gather list and star-gather reward requests are two separate types with
            // separate handlers.
            case PacketType.GetStarGatherListPacket:
                TeldatiaThread.Start(OnGetStarGatherListPacket(packet as Packet.GetStarGatherListPacket));
                break;
            case PacketType.GetStarGatherRewardPacket:
                TeldatiaThread.Start(OnGetStarGatherRewardPacket(packet as Packet.GetStarGatherRewardPacket));
                break;
            // modes: mine guarders and robbing, Angel Eye one-touch, cobattle rooms
            case PacketType.CobattleInitPacket:
                // Cobattle packets arrive here because the Cobattle branch of the name test above
                // forwards nothing. These cases are their only handling in this class.
                TeldatiaThread.Start(OnCobattleInitPacket(packet as Packet.CobattleInitPacket));
                break;
            case PacketType.CobattleCreatePacket:
                TeldatiaThread.Start(OnCobattleCreatePacket(packet as Packet.CobattleCreatePacket));
                break;
            case PacketType.CobattleJoinRoomPacket:
                TeldatiaThread.Start(OnCobattleJoinRoomPacket(packet as Packet.CobattleJoinRoomPacket));
                break;
            case PacketType.CobattleChangeReadyStatePacket:
                TeldatiaThread.Start(OnCobattleChangeReadyStatePacket(packet as Packet.CobattleChangeReadyStatePacket));
                break;
            case PacketType.CobattleChangePartnerPacket:
                TeldatiaThread.Start(OnCobattleChangePartnerPacket(packet as Packet.CobattleChangePartnerPacket));
                break;
            case PacketType.CobattleChangeRoomTypePacket:
                TeldatiaThread.Start(OnCobattleChangeRoomTypePacket(packet as Packet.CobattleChangeRoomTypePacket));
                break;
            case PacketType.CobattleStartPacket:
                TeldatiaThread.Start(OnCobattleStartPacket(packet as Packet.CobattleStartPacket));
                break;
            case PacketType.CobattleExitPacket:
                TeldatiaThread.Start(OnCobattleExitPacket(packet as Packet.CobattleExitPacket));
                break;
            // Every action sync starts its own enumerator, and nothing in this switch merges or
            // drops repeated syncs.
            case PacketType.CobattleActionSyncPacket:
                TeldatiaThread.Start(OnCobattleActionSyncPacket(packet as Packet.CobattleActionSyncPacket));
                break;
            // The one-touch AngelEye start and combined finish-and-reward requests have their own
            // handlers. They are separate from AngelEyeStartPacket, AngelEyeFinishPacket and
            // AngelEyeGetRewardPacket above.
            case PacketType.AngelEyeOneTouchStartPacket:
                TeldatiaThread.Start(OnAngelEyeOneTouchStartPacket(packet as Packet.AngelEyeOneTouchStartPacket));
                break;
            case PacketType.AngelEyeOneTouchFinishAndGetRewardPacket:
                TeldatiaThread.Start(OnAngelEyeOneTouchFinishAndGetRewardPacket(packet as Packet.AngelEyeOneTouchFinishAndGetRewardPacket));
                break;
            case PacketType.AngelEyeGetGuarderInfoPacket:
                TeldatiaThread.Start(OnAngelEyeGetGuarderInfoPacket(packet as Packet.AngelEyeGetGuarderInfoPacket));
                break;
            case PacketType.AngelEyeSetGuarderPacket:
                TeldatiaThread.Start(OnAngelEyeSetGuarderPacket(packet as Packet.AngelEyeSetGuarderPacket));
                break;
            // The rob-mine cases cover fetching a mine, a guarder's hp, exploring, free and normal
            // battles, and the battle result. Each is an independent request started in its own
            // enumerator.
            case PacketType.AngelEyeRobGetMinePacket:
                TeldatiaThread.Start(OnAngelEyeRobGetMinePacket(packet as Packet.AngelEyeRobGetMinePacket));
                break;
            case PacketType.AngelEyeGetRobMineGuarderHpPacket:
                TeldatiaThread.Start(OnAngelEyeGetRobMineGuarderHpPacket(packet as Packet.AngelEyeGetRobMineGuarderHpPacket));
                break;
            case PacketType.AngelEyeExploreMinePacket:
                TeldatiaThread.Start(OnAngelEyeExploreMinePacket(packet as Packet.AngelEyeExploreMinePacket));
                break;
            case PacketType.AngelEyeRobMineFreeBattlePacket:
                TeldatiaThread.Start(OnAngelEyeRobMineFreeBattlePacket(packet as Packet.AngelEyeRobMineFreeBattlePacket));
                break;
            case PacketType.AngelEyeRobMineBattlePacket:
                TeldatiaThread.Start(OnAngelEyeRobMineBattlePacket(packet as Packet.AngelEyeRobMineBattlePacket));
                break;
            // The rob-mine battle result has its own handler. Any link to an earlier rob-mine
            // battle is kept by the handlers, because this switch holds no state between calls.
            case PacketType.AngelEyeRobMineBattleResultPacket:
                TeldatiaThread.Start(OnAngelEyeRobMineBattleResultPacket(packet as Packet.AngelEyeRobMineBattleResultPacket));
                break;
        }
    }
    
    /// <summary>
    /// Echoes the request object itself. After a 0.1-second WaitForSeconds it passes the same
    /// reference to AddPacket, with no copy and no response type. Any change made to the object
    /// after it was sent, but before the wait ends, is what comes back.
    /// </summary>
    private IEnumerator OnLoopbackPacket(Packet.LoopbackPacket packet)
    {
        // The pause takes effect only if the code enumerating this iterator treats WaitForSeconds
        // as a delay. A Unity coroutine does, and measures it in scaled game time.
        yield return new WaitForSeconds(0.1f);
        AddPacket(packet);
    }

    /// <summary>
    /// Answers a ping with a newly built PingPacketRes that carries the request's time. If both
    /// waits are honoured, a ping and a loopback sent at the same moment come back about 1.9
    /// seconds apart, because this handler waits 2 seconds and the loopback waits 0.1 seconds.
    /// </summary>
    private IEnumerator OnPingPacket(Packet.PingPacket packet)
    {
        var resPacket = new Packet.PingPacketRes();
        // The value is copied before the wait. Reassigning packet.time during the 2 seconds does
        // not change what the response carries.
        resPacket.time = packet.time;
        yield return new WaitForSeconds(2f);
        // The response, not the request, is queued. The request object is not touched after its
        // time is read.
        AddPacket(resPacket);
    }
}

/// <summary>
/// Declares the player service contract: currencies and points as settable ints with read-only
/// maxima such as ApMax and ArenaPointMax, level and experience with AddExp and a per-level
/// maximum, and nickname and friend limits. It also carries connection fields (ip, port, token,
/// sid, server ID), VIP level, previous level and experience with the current and next VipData, and
/// a settable playerIconID beside read-only icon name, job, level and star values. Recovery times
/// for AP, BP, IP and co-battle tickets are TimeSpans, each in a single and an all form, and
/// ShowAppraisalWindow takes an optional one-time flag and callback.
/// </summary>
public interface IPlayerService
{
    int playerId { get; set; }

    int Money { get; set; }

    int ECoin { get; set; }

    int AP { get; set; }

    int FriendPoint { get; set; }

    int Honor { get; set; }

    int Trial { get; set; }

    int Purify { get; set; }

    int ArenaPoint { get; set; }

    int ArenaPointMax { get; }

    int InfiniteTicket { get; set; }

    int ApMax { get; }

    int Level { get; set; }

    int Exp { get; set; }

    int MaxExp { get; }

    int GetPlayerExpMax(int level);

    void AddExp(int expValue);

    string Nickname { get; set; }

    int NicknameLength { get; }

    int SendGiftCount { get; set; }

    int DeleteFriendCount { get; set; }

    int FriendsLimit { get; }

    string ip { get; set; }

    int port { get; set; }

    string inviteCode { get; set; }

    string token { get; set; }

    string sid { get; set; }

    int serverId { get; set; }

    bool playerIsNewAccount { get; set; }

    int vipLevel { get; set; }

    int oldVipLevel { get; set; }

    int vipExp { get; set; }

    VipData vipData { get; }

    VipData vipNextData { get; }

    long playerIconID { get; set; }

    string playerIconName { get; }

    string playerBattleIconName { get; }

    string[] playerIconJob { get; }

    int playerIconLevel { get; }

    int playerIconStar { get; }

    string[] GetBanWord();

    string[] GetRandomFirstName();

    string[] GetRandomSecondName();

    bool HasToken();

    int Clover { get; set; }

    int CobattleTicket { get; }

    int CobattleSupportTicket { get; }

    System.TimeSpan RecoverAp { get; }

    System.TimeSpan RecoverAllAp { get; }

    System.TimeSpan RecoverBp { get; }

    System.TimeSpan RecoverAllBp { get; }

    System.TimeSpan RecoverIp { get; }

    System.TimeSpan RecoverAllIp { get; }

    System.TimeSpan RecoverCobattleTicket { get; }

    System.TimeSpan RecoverAllCobattleTicket { get; }

    bool IsBatting { get; }

    void ShowAppraisalWindow(bool isOneTime = false, System.Action callback = null);
}

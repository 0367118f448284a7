/*
 * Arena contract covering team setup, rival lists, fights, records, rankings and class rewards.
 * Most network calls take an Action<object> callback, so each handler receives an untyped result
 * and has to cast it to the type it expects. Read-only stats such as PvpPoint and NowRanking sit
 * beside settable selection state, such as RecordPlayerId and SelectRivalPlayerId, on the same
 * instance.
 */
using System;
using System.Collections.Generic;
using Packet;


public interface IArenaService
{
    void GetArenaInfo(Action<object> callback);

    void SetupAttackTeam(long[] attackTeam);

    long[] GetAttackTeamIds();

    Partner[] GetDefendTeam();

    TimeSpan GetRefreshFreeWaitTime();

    void GetEnemyList(Action<object> callback);

    ItemAmount GetRefreshNeedItem();

    /// <summary>
    /// There are two rival lookups, one by position in the rival list and one by id, and both take
    /// an int, so the compiler cannot catch an index passed where an id belongs.
    /// </summary>
    ChartsPlayerInfo GetRivalInfo(int index);
    ChartsPlayerInfo GetRivalInfoByID(int id);

    void GetTopTenList(Action<object> callback);

    int RecordPlayerId { get; set; }

    void GetPlayerRecord(Action<object> callback);

    void GetSelfRecord(Action<object> callback);

    int SelectRivalPlayerId { get; set; }

    MissionData mMissionData { get; }

    /// <summary>
    /// This overload reports through a callback, while SetupDefendTeamNoSend takes the same ids and
    /// has no callback at all.
    /// </summary>
    void SetupDefendTeam(long[] teamIds, Action<object> callback);

    void SetupDefendTeamNoSend(long[] teamIds);

    long[] GetDefendTeamSelf();

    void StartFight(List<long> bufferIds);

    void SetupPlayerWinLose(int result, Action<object> callback);

    bool IsPlayerWin { get; }

    int mBattleResultType { get; set; }

    DateTime GetFinishedTime();

    DateTime GetStartTime();

    ArenaData FindNowStage();

    bool IsNoFightStage();

    DateTime GetNextStartTime();

    void SendRefreshRivalList(bool free, Action<object> callback);

    ArenaClassRewardData[] GetClassRewardList();

    ArenaRankRewardData[] GetRankingDatas();

    ArenaRankRewardData GetRankingIndex(int nowRanking);

    ArenaClassScoreData GetNowClassData();

    ArenaClassScoreData GetNowClassDataWithoutOne();

    /// <summary>
    /// Class data is fetched by point total here and by position in GetClassDataByIndex, and both
    /// return ArenaClassScoreData.
    /// </summary>
    ArenaClassScoreData GetClassData(int pvpPoint);

    ArenaStartFightPacketRes FightResponce { get; }

    ArenaClassScoreData GetClassDataByIndex(int index);

    long NextAddBPTime { get; set; }

    void ClearData();

    /// <summary>
    /// 获得排名小徽章组图名称
    /// </summary>
    /// <returns></returns>
    string GetBadgeSpriteName(int rank, ArenaClassScoreData data);

    /// <summary>
    /// 获得排名小徽章图片名称
    /// </summary>
    /// <returns></returns>
    string GetBadgeNickname(int rank, ArenaClassScoreData data);

    /// <summary>
    /// 获得排名小徽章文本图片名称
    /// </summary>
    /// <returns></returns>
    string GetBadgeNickNameSprite(int rank, ArenaClassScoreData data);

    void SendGetRankingRewardPacket();

    int OldPvpPoint { get; }

    int WinCount { get; }

    int PvpPoint { get; }

    int ContinueWinCount { get; }

    int NowRanking { get; }

    Acquisition RewardPackItem { get; }

    List<Equipment> EnemyEquips { get; }

    List<Treasure> EnemyTreasures { get; }

    List<HolyTreasure> EnemyHolyTreasures { get; }

    int EnemyStarSum { get; }

    List<LeagueResearch> EnemyLeagueResearchList { get; }

    /// <summary>
    /// This check returns nothing, unlike the bool hint checks on other services.
    /// </summary>
    void CheckHomepageHint();
}

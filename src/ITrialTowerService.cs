/*
 * Declares the trial tower contract: reset and search counts with maxima, the current floor and
 * its enemy info, attack and defend teams with HP lists before and after battle, battle and search
 * rewards, and many bool state checks. Actions that send packets take callbacks, mostly
 * Action<int>, and several Set... members take only a callback.
 */
using UnityEngine;
using Packet;
using System.Collections.Generic;

public interface ITrialTowerService {
    int ResetCount { get; }
    int SearchCount { get; }
    int ResetMaxCount { get; }
    int SearchMaxCount { get; }
    MissionData mMissionData {get;}
    /// <summary>
    /// Enemy info for the given level arrives through the callback as a
    /// TrialTowerService.FloorEnemyInfo.
    /// </summary>
    void GetLevelEnemyInfo(int level, System.Action<TrialTowerService.FloorEnemyInfo> callback);
    TrialTowerService.RewardState RewardItemState { get; }
    bool IsCanFightClick();
    bool IsCanGetReward();
    bool IsCanReset();
    bool IsCanStartSearch();
    bool IsCanSearchClick();
    bool IsSearchButAcountEmpty();
    bool IsSearching();
    bool IsSearchFinished();
    bool IsSearchState();
    bool IsGetSearchRewardFinished();
    bool IsAllPass();
    bool IsAllClear();
    bool IsTopFloorNow();
    bool IsNextFloorTop();
    bool IsNextFloorNotReady { get;}
    bool IsVipAddCount();
    System.TimeSpan GetSearchTime();
    void SetGetEnemyCallback(System.Action getEnemyCallback);
    void SetReset(System.Action<int> resetCallback);
    void SetSearchState();
    void SetSearchCallback(System.Action<int> searchCallback);
    void SetSearchFinishedCallback(System.Action searchFinisheCallback);
    /// <summary>
    /// Takes the buff IDs chosen for the battle; SendBattleEndPacket reports only whether it was
    /// won.
    /// </summary>
    void SendBattleStartPacket(List<long> buffIds, System.Action<int> battleCallback);
    int GetPlayerPartnerHP(long partnerId);
    int GetDefendPartnerHP(long partnerId);
    int FloorNow { get; }
    void SetupAttackTeam(long[] attackTeam);
    long[] GetAttackTeamIds();
    void GetTrialTowerInfo(System.Action callback = null);
    TrialTowerService.FloorEnemyInfo FloorInfo { get; }
    TrialTowerRewardData GetRewardDataNow();
    TrialTowerRewardData GetOldRewardData();
    TrialTowerRewardData GetNextRewardData();
    Package RewardPackage { get; }
    void GetBattleReward(System.Action<int> getRewardCallback);
    void GetSearchReward(System.Action<int> getSearchRewardCallback);
    Partner[] AttackTeam { get; }
    PartnerHP[] AttackTeamHpList { get; }
    Partner[] DefendTeam { get; }
    PartnerHP[] DefendTeamHpList { get; }
    void SendGetRewardEndPacket(System.Action<int> getRewardEndCallback);
    List<string> SearchRewardTitles { get;}
    List<Package> SearchRewardPackages { get; }
    void SendBattleEndPacket(bool bWin);
    bool IsNewDead(long partnerId);
    PartnerHP[] EndAttackTeamHpList { get; }
    PartnerHP[] EndDefendTeamHpList { get; }
    /// <summary>
    /// End HP for each side has a setter here and a read-only list in EndAttackTeamHpList and
    /// EndDefendTeamHpList.
    /// </summary>
    void SetupBattleEndAttackHp(PartnerHP[] attackHp);
    void SetupBattleEndDefendHp(PartnerHP[] defendHp);
    /// <summary>
    /// Enemy equipment, treasures, holy treasures, star sum and league research match the inputs
    /// that IPartnerService's rival total methods take.
    /// </summary>
    List<Equipment> EnemyEquips { get; }
    List<Treasure> EnemyTreasures { get; }
    List<HolyTreasure> EnemyHolyTreasures { get; }
    int EnemyStarSum { get; }
    List<LeagueResearch> EnemyLeagueResearchList { get; }
}

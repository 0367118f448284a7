using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Packet;
using static Constants;

/// <summary>
/// The trial tower: ten floors, each guarded by a team the server makes from the master data's
/// partners (stronger on each floor above TRIAL_STANDARD_FLOOR), whose HP and the player's
/// partners' HP carry over between battles (TrialTowerInfo, with OnTrialTowerEndBattlePacket in
/// VirtualServer.Session.cs); a passed floor's reward (the tower mission's drops, TrialTowerRewardData's
/// reward type times), the sweep of the passed floors on a timer, and the daily reset.
/// </summary>
public partial class VirtualServer : INetwork
{
    private const int TRIAL_ERROR_FLOOR_NOT_FOUND = -170001;
    private const int TRIAL_ERROR_NOT_PASSED = -170002;
    private const int TRIAL_ERROR_REWARD_TAKEN = -170003;
    private const int TRIAL_ERROR_TEAM_EMPTY = -170004;
    private const int TRIAL_ERROR_TEAM_DEAD = -170005;
    private const int TRIAL_ERROR_SEARCH_NOT_ALLOWED = -170006;
    private const int TRIAL_ERROR_SEARCH_NOT_FINISHED = -170007;
    private const int TRIAL_ERROR_RESET_MAX = -170008;
    private const int TRIAL_ERROR_IN_SEARCH = -170009;

    private const int TRIAL_TOP_FLOOR = 10;

    /// <summary>
    /// The mission whose battle the tower's fights are (TrialTowerService.mMissionData).
    /// </summary>
    private const long TRIAL_MISSION_ID = 1300000458;

    /// <summary>
    /// TrialTowerGetInfoPacketRes.trialTowerState: fighting floors, or sweeping them.
    /// </summary>
    private const int TRIAL_STATE_BATTLE = 0;
    private const int TRIAL_STATE_SEARCH = 1;

    /// <summary>
    /// TrialTowerFloorInfo.hasReward as TrialTowerService reads it.
    /// </summary>
    private const int TRIAL_FLOOR_FIGHTING = 0;
    private const int TRIAL_FLOOR_PASSED = 1;
    private const int TRIAL_FLOOR_ALL_CLEAR = 2;

    /// <summary>
    /// The time a sweep takes for each floor swept, in milliseconds.
    /// </summary>
    private const long TRIAL_SEARCH_FLOOR_TIME = 60000L;

    private int trialTowerState = TRIAL_STATE_BATTLE;
    private int trialResetCount;
    private int trialSearchCount;
    /// <summary>
    /// The rewards doubled today (GetDoubleRewardPacket), which every reward package carries as its doubleCount.
    /// </summary>
    private int trialDoubleCount;
    private DateTime trialCountDay = DateTime.MinValue;
    private long trialSearchEndTime;
    private int trialSearchFloors;
    private int trialBattleId;
    private List<int> trialRewardsTaken = new List<int>();
    private bool trialTowerLoaded;

    /// <summary>
    /// The tower is kept between runs under this PlayerPrefs key prefix.
    /// </summary>
    private const string TRIAL_TOWER_KEY = "virtual_server_trial_tower_";

    /// <summary>
    /// Reads the tower back from the last run on the first request; on later ones keeps what the
    /// battles ended since (OnTrialTowerEndBattlePacket) changed.
    /// </summary>
    private void SyncTrialTower()
    {
        if (trialTowerLoaded)
        {
            SaveTrialTower();
            return;
        }
        trialTowerLoaded = true;
        int floorId = PlayerPrefs.GetInt(TRIAL_TOWER_KEY + "floor", -1);
        if (floorId <= 0)
        {
            return;
        }
        trialTowerInfo.floorId = floorId;
        trialTowerInfo.floorInfoList.Clear();
        for (int i = 1; i <= TRIAL_TOP_FLOOR; i++)
        {
            TrialTowerFloorInfo floor = LoadRecord<TrialTowerFloorInfo>(TRIAL_TOWER_KEY + "floor_" + i);
            if (floor != null)
            {
                trialTowerInfo.floorInfoList.Add(floor);
            }
        }
        trialTowerInfo.PartnerHpList.Clear();
        TrialTowerGetInfoPacketRes hps = LoadRecord<TrialTowerGetInfoPacketRes>(TRIAL_TOWER_KEY + "partner_hp");
        if (hps != null)
        {
            trialTowerInfo.PartnerHpList.AddRange(hps.partnerHpList);
        }
        trialTowerState = PlayerPrefs.GetInt(TRIAL_TOWER_KEY + "state", TRIAL_STATE_BATTLE);
        trialResetCount = PlayerPrefs.GetInt(TRIAL_TOWER_KEY + "reset_count", 0);
        trialSearchCount = PlayerPrefs.GetInt(TRIAL_TOWER_KEY + "search_count", 0);
        trialDoubleCount = PlayerPrefs.GetInt(TRIAL_TOWER_KEY + "double_count", 0);
        long day;
        trialCountDay = long.TryParse(PlayerPrefs.GetString(TRIAL_TOWER_KEY + "count_day", string.Empty), out day) ? new DateTime(day) : DateTime.MinValue;
        long.TryParse(PlayerPrefs.GetString(TRIAL_TOWER_KEY + "search_end", "0"), out trialSearchEndTime);
        trialSearchFloors = PlayerPrefs.GetInt(TRIAL_TOWER_KEY + "search_floors", 0);
        trialRewardsTaken = SplitRecord(PlayerPrefs.GetString(TRIAL_TOWER_KEY + "rewards_taken", string.Empty))
            .Select(x => { int id; return int.TryParse(x, out id) ? id : 0; }).Where(x => x > 0).ToList();
    }

    private void SaveTrialTower()
    {
        PlayerPrefs.SetInt(TRIAL_TOWER_KEY + "floor", trialTowerInfo.floorId);
        for (int i = 1; i <= TRIAL_TOP_FLOOR; i++)
        {
            TrialTowerFloorInfo floor = trialTowerInfo.GetFloorInfo(i);
            if (floor != null)
            {
                SaveRecord(TRIAL_TOWER_KEY + "floor_" + i, floor);
            }
            else
            {
                PlayerPrefs.DeleteKey(TRIAL_TOWER_KEY + "floor_" + i);
            }
        }
        // The partners' HP is kept as the reply that carries it.
        TrialTowerGetInfoPacketRes hps = new TrialTowerGetInfoPacketRes();
        hps.partnerHpList.AddRange(trialTowerInfo.PartnerHpList);
        SaveRecord(TRIAL_TOWER_KEY + "partner_hp", hps);
        PlayerPrefs.SetInt(TRIAL_TOWER_KEY + "state", trialTowerState);
        PlayerPrefs.SetInt(TRIAL_TOWER_KEY + "reset_count", trialResetCount);
        PlayerPrefs.SetInt(TRIAL_TOWER_KEY + "search_count", trialSearchCount);
        PlayerPrefs.SetInt(TRIAL_TOWER_KEY + "double_count", trialDoubleCount);
        PlayerPrefs.SetString(TRIAL_TOWER_KEY + "count_day", trialCountDay.Ticks.ToString());
        PlayerPrefs.SetString(TRIAL_TOWER_KEY + "search_end", trialSearchEndTime.ToString());
        PlayerPrefs.SetInt(TRIAL_TOWER_KEY + "search_floors", trialSearchFloors);
        PlayerPrefs.SetString(TRIAL_TOWER_KEY + "rewards_taken", string.Join("\n", trialRewardsTaken.Select(x => x.ToString()).ToArray()));
        PlayerPrefs.Save();
    }

    private void StartTrialTowerDay()
    {
        DateTime today = TeldatiaModuleManager.timeModule.Now.Date;
        if (trialCountDay != today)
        {
            trialResetCount = 0;
            trialSearchCount = 0;
            trialDoubleCount = 0;
            trialCountDay = today;
        }
    }

    /// <summary>
    /// The floor the tower is at, made when first reached.
    /// </summary>
    private TrialTowerFloorInfo GetTrialFloor(int floorId)
    {
        TrialTowerFloorInfo floor = trialTowerInfo.GetFloorInfo(floorId);
        if (floor == null)
        {
            floor = NewTrialFloor(floorId);
            trialTowerInfo.floorInfoList.Add(floor);
        }
        return floor;
    }

    /// <summary>
    /// A floor's guard: a player made by the server, at the level of the player's partners raised
    /// by TRIAL_ENHANCE_RATIO percent for each floor above TRIAL_STANDARD_FLOOR, with his partners'
    /// full HP.
    /// </summary>
    private TrialTowerFloorInfo NewTrialFloor(int floorId)
    {
        int standardFloor = (int)ParameterData.Find(ParameterEnum.TRIAL_STANDARD_FLOOR);
        int ratio = (int)ParameterData.Find(ParameterEnum.TRIAL_ENHANCE_RATIO);
        int level = GetPlayerTeamLevel();
        level = Mathf.Max(1, level + level * ratio * (floorId - standardFloor) / 100);
        ServerRival guard = NewServerRival(level, 0);
        var playerService = TeldatiaModuleManager.dataModule.playerService;
        TrialTowerFloorInfo floor = new TrialTowerFloorInfo
        {
            floorId = floorId,
            playerId = guard.info.id,
            nickName = guard.info.nickname,
            leaderId = guard.info.leaderId,
            vip = UnityEngine.Random.Range(0, playerService.vipLevel + 1),
            rank = TRIAL_TOP_FLOOR + 1 - floorId,
            rivalPartnerInfo = guard.team,
            hasReward = TRIAL_FLOOR_FIGHTING
        };
        foreach (Partner partner in guard.team.partnerDatas)
        {
            floor.hpList.Add(Mathf.Max(1, (int)GetRivalAbility(partner, guard.team).hp));
        }
        return floor;
    }

    private static bool IsTrialFloorPassed(TrialTowerFloorInfo floor)
    {
        return floor.hpList.Sum() <= 0;
    }

    /// <summary>
    /// The floor as the client reads it: being fought, passed with its reward waiting, or the
    /// top floor cleared and claimed.
    /// </summary>
    private TrialTowerFloorInfo CopyOfTrialFloor(TrialTowerFloorInfo floor)
    {
        TrialTowerFloorInfo copy = CopyOf(floor);
        if (IsTrialFloorPassed(floor))
        {
            copy.hasReward = trialRewardsTaken.Contains(floor.floorId) && floor.floorId >= TRIAL_TOP_FLOOR ? TRIAL_FLOOR_ALL_CLEAR : TRIAL_FLOOR_PASSED;
        }
        else
        {
            copy.hasReward = TRIAL_FLOOR_FIGHTING;
        }
        return copy;
    }

    /// <summary>
    /// The floors a sweep goes over, as the client's question counts them: those below the current
    /// floor, and the top floor too once cleared and claimed.
    /// </summary>
    private int GetTrialPassedFloors()
    {
        TrialTowerFloorInfo floor = GetTrialFloor(trialTowerInfo.floorId);
        return CopyOfTrialFloor(floor).hasReward == TRIAL_FLOOR_ALL_CLEAR ? trialTowerInfo.floorId : trialTowerInfo.floorId - 1;
    }

    /// <summary>
    /// A floor's reward: the tower mission's drops, rolled once for each step of the floor's
    /// reward type, and its silver coin for each floor.
    /// </summary>
    private Package NewTrialFloorReward(int floorId, Dictionary<long, int> packIds)
    {
        MissionData mission = FindData<MissionData>(x => x.id == TRIAL_MISSION_ID);
        TrialTowerRewardData rewardData = FindData<TrialTowerRewardData>(x => x.floorId == floorId);
        int rolls = Math.Max(1, rewardData == null ? 1 : rewardData.rewardType);
        var rewards = new List<KeyValuePair<long, int>>();
        if (mission != null && mission.battle != null)
        {
            for (int i = 0; i < rolls; i++)
            {
                rewards.AddRange(RollDrops(mission.battle.drop));
            }
            if (mission.battle.dropSliverCoin > 0)
            {
                rewards.Add(new KeyValuePair<long, int>(ItemId.MONEY, mission.battle.dropSliverCoin * floorId));
            }
        }
        var merged = rewards.GroupBy(x => x.Key).Select(x => new KeyValuePair<long, int>(x.Key, x.Sum(y => y.Value)));
        return new Package
        {
            packageId = floorId,
            doubleCount = trialDoubleCount,
            acquisition = NewAcquisition(merged, packIds)
        };
    }

    /// <summary>
    /// The tower's rewards doubled (GetDoubleRewardPacket, whose only senders are its reward windows) count toward the day's doubles.
    /// </summary>
    private void CountTrialDoubles(int count)
    {
        SyncTrialTower();
        StartTrialTowerDay();
        trialDoubleCount += count;
        SaveTrialTower();
    }

    private IEnumerator OnTrialTowerGetInfoPacket(TrialTowerGetInfoPacket packet)
    {
        SyncTrialTower();
        StartTrialTowerDay();
        TrialTowerFloorInfo floor = GetTrialFloor(trialTowerInfo.floorId);
        TrialTowerGetInfoPacketRes resPacket = new TrialTowerGetInfoPacketRes
        {
            nowFloorInfo = CopyOfTrialFloor(floor),
            trialTowerState = trialTowerState,
            endTime = trialTowerState == TRIAL_STATE_SEARCH ? trialSearchEndTime : 0,
            resetTime = trialResetCount,
            searchTime = trialSearchCount,
            usedTime = 0
        };
        resPacket.partnerHpList.AddRange(trialTowerInfo.PartnerHpList.Select(x => CopyOf(x)));
        SaveTrialTower();
        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// The guard of a floor the tower has reached.
    /// </summary>
    private IEnumerator OnTrialTowerGetEnemypacket(TrialTowerGetEnemyPacket packet)
    {
        SyncTrialTower();
        TrialTowerGetEnemyPacketRes resPacket = new TrialTowerGetEnemyPacketRes();
        if (packet.floorId <= 0 || packet.floorId > TRIAL_TOP_FLOOR || packet.floorId > trialTowerInfo.floorId)
        {
            resPacket.errorCode = TRIAL_ERROR_FLOOR_NOT_FOUND;
        }
        else
        {
            resPacket.errorCode = 0;
            resPacket.floorInfo = CopyOfTrialFloor(GetTrialFloor(packet.floorId));
        }
        SaveTrialTower();
        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// A battle on the current floor: the team's partners come with the HP they kept (full HP for
    /// one not hurt yet), the guards with theirs, in the floor's order.
    /// </summary>
    private IEnumerator OnTrialTowerStartBattlePacket(TrialTowerStartBattlePacket packet)
    {
        SyncTrialTower();
        TrialTowerStartBattlePacketRes resPacket = new TrialTowerStartBattlePacketRes();
        var partnerService = TeldatiaModuleManager.dataModule.partnerService;
        List<long> team = packet.partnerIds.Where(x => x > 0 && partnerService.HasPartner(x)).ToList();
        Func<long, int> hpOf = id =>
        {
            PartnerHP kept = trialTowerInfo.PartnerHpList.FirstOrDefault(x => x.partnerId == id);
            return kept == null ? GetMyPartnerHpMax(id) : kept.HP;
        };
        TrialTowerFloorInfo floor = trialTowerInfo.GetFloorInfo(packet.floorId);

        if (trialTowerState != TRIAL_STATE_BATTLE)
        {
            resPacket.errorCode = TRIAL_ERROR_IN_SEARCH;
        }
        else if (packet.floorId != trialTowerInfo.floorId || floor == null || IsTrialFloorPassed(floor))
        {
            resPacket.errorCode = TRIAL_ERROR_FLOOR_NOT_FOUND;
        }
        else if (team.Count == 0)
        {
            resPacket.errorCode = TRIAL_ERROR_TEAM_EMPTY;
        }
        else if (team.All(x => hpOf(x) <= 0))
        {
            resPacket.errorCode = TRIAL_ERROR_TEAM_DEAD;
        }
        else
        {
            resPacket.errorCode = 0;
            resPacket.battleId = ++trialBattleId;
            foreach (long id in team)
            {
                PartnerHP kept = trialTowerInfo.PartnerHpList.FirstOrDefault(x => x.partnerId == id);
                resPacket.partnerHpList.Add(new PartnerHP { partnerId = id, HP = hpOf(id), SP = kept == null ? 0 : kept.SP });
            }
            for (int i = 0; i < floor.hpList.Count; i++)
            {
                Partner guard = i < floor.rivalPartnerInfo.partnerDatas.Count ? floor.rivalPartnerInfo.partnerDatas[i] : null;
                resPacket.enemyHPList.Add(new PartnerHP { partnerId = guard == null ? -1 : guard.id, HP = floor.hpList[i], SP = 0 });
            }
        }
        SaveTrialTower();
        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// The reward of the current floor once its guards are beaten, once; TrialTowerService puts it
    /// in the bag.
    /// </summary>
    private IEnumerator OnTrialTowerGetFloorRewardPacket(TrialTowerGetFloorRewardPacket packet)
    {
        SyncTrialTower();
        StartTrialTowerDay();
        TrialTowerGetFloorRewardPacketRes resPacket = new TrialTowerGetFloorRewardPacketRes();
        TrialTowerFloorInfo floor = trialTowerInfo.GetFloorInfo(packet.floorIndex);
        if (floor == null || packet.floorIndex != trialTowerInfo.floorId)
        {
            resPacket.errorCode = TRIAL_ERROR_FLOOR_NOT_FOUND;
        }
        else if (!IsTrialFloorPassed(floor))
        {
            resPacket.errorCode = TRIAL_ERROR_NOT_PASSED;
        }
        else if (trialRewardsTaken.Contains(floor.floorId))
        {
            resPacket.errorCode = TRIAL_ERROR_REWARD_TAKEN;
        }
        else
        {
            resPacket.errorCode = 0;
            trialRewardsTaken.Add(floor.floorId);
            resPacket.Reward = new TrialTowerFloorReward
            {
                floorId = floor.floorId,
                rewardPackage = NewTrialFloorReward(floor.floorId, new Dictionary<long, int>())
            };
        }
        SaveTrialTower();
        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// After a floor's reward, the tower goes up to the next floor; the top floor stays, cleared.
    /// </summary>
    private IEnumerator OnTrialTowerGetRewardEndPacket(TrialTowerRewardEndPacket packet)
    {
        SyncTrialTower();
        TrialTowerRewardEndPacketRes resPacket = new TrialTowerRewardEndPacketRes();
        if (!trialRewardsTaken.Contains(trialTowerInfo.floorId))
        {
            resPacket.errorCode = TRIAL_ERROR_NOT_PASSED;
        }
        else
        {
            resPacket.errorCode = 0;
            if (trialTowerInfo.floorId < TRIAL_TOP_FLOOR)
            {
                trialTowerInfo.floorId++;
            }
            resPacket.nextFloorInfo = CopyOfTrialFloor(GetTrialFloor(trialTowerInfo.floorId));
        }
        SaveTrialTower();
        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// Sweeps the floors passed so far, a sweep a day for each VIP sweep; it takes its time for
    /// each floor and ends the fighting until the next reset.
    /// </summary>
    private IEnumerator OnTrialTowerStartSearchPacket(TrialTowerStartSearchPacket packet)
    {
        SyncTrialTower();
        StartTrialTowerDay();
        TrialTowerStartSearchPacketRes resPacket = new TrialTowerStartSearchPacketRes();
        int floors = GetTrialPassedFloors();
        int searchMax = TeldatiaModuleManager.dataModule.playerService.vipData.trialTowerSearchTime;

        if (floors <= 0 || trialSearchCount >= searchMax)
        {
            resPacket.errorCode = TRIAL_ERROR_SEARCH_NOT_ALLOWED;
        }
        else if (trialTowerState == TRIAL_STATE_SEARCH && trialSearchEndTime > 0)
        {
            resPacket.errorCode = TRIAL_ERROR_IN_SEARCH;
        }
        else
        {
            resPacket.errorCode = 0;
            trialTowerState = TRIAL_STATE_SEARCH;
            trialSearchCount++;
            trialSearchFloors = floors;
            trialSearchEndTime = ServerNow + floors * TRIAL_SEARCH_FLOOR_TIME;
            resPacket.rewardTime = trialSearchEndTime;
        }
        SaveTrialTower();
        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// The rewards of a finished sweep, one for each floor swept; TrialTowerService puts them in
    /// the bag.
    /// </summary>
    private IEnumerator OnTrialTowerGetSearchRewardPacket(TrialTowerSearchRewardPacket packet)
    {
        SyncTrialTower();
        StartTrialTowerDay();
        TrialTowerSearchRewardPacketRes resPacket = new TrialTowerSearchRewardPacketRes();
        if (trialTowerState != TRIAL_STATE_SEARCH || trialSearchEndTime <= 0)
        {
            resPacket.errorCode = TRIAL_ERROR_SEARCH_NOT_ALLOWED;
        }
        else if (trialSearchEndTime > ServerNow)
        {
            resPacket.errorCode = TRIAL_ERROR_SEARCH_NOT_FINISHED;
        }
        else
        {
            resPacket.errorCode = 0;
            var packIds = new Dictionary<long, int>();
            for (int floorId = 1; floorId <= trialSearchFloors; floorId++)
            {
                resPacket.rewardList.Add(new TrialTowerFloorReward
                {
                    floorId = floorId,
                    rewardPackage = NewTrialFloorReward(floorId, packIds)
                });
            }
            trialSearchEndTime = 0;
            trialSearchFloors = 0;
        }
        SaveTrialTower();
        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// Starts the tower over from the first floor with new guards and the partners healed, once a
    /// day; the day's sweeps start over too.
    /// </summary>
    private IEnumerator OnTrialTowerResetPacket(TrialTowerResetPacket packet)
    {
        SyncTrialTower();
        StartTrialTowerDay();
        TrialTowerResetPacketRes resPacket = new TrialTowerResetPacketRes();
        if (trialResetCount >= 1)
        {
            resPacket.errorCode = TRIAL_ERROR_RESET_MAX;
        }
        else if (trialTowerState == TRIAL_STATE_SEARCH && trialSearchEndTime > 0)
        {
            resPacket.errorCode = TRIAL_ERROR_IN_SEARCH;
        }
        else
        {
            resPacket.errorCode = 0;
            trialResetCount++;
            trialSearchCount = 0;
            trialTowerState = TRIAL_STATE_BATTLE;
            trialSearchEndTime = 0;
            trialRewardsTaken.Clear();
            trialTowerInfo.floorInfoList.Clear();
            trialTowerInfo.PartnerHpList.Clear();
            trialTowerInfo.floorId = 1;
            resPacket.nextFloorInfo = CopyOfTrialFloor(GetTrialFloor(trialTowerInfo.floorId));
        }
        SaveTrialTower();
        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }
}

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Packet;
using static Constants;

/// <summary>
/// Mission progress (kingdom, country, node, mission list, as MissionService keeps it) and the
/// battles of the missions: their cost (BattleData.costItem), drops (DropData), rewards, stars,
/// cooldowns (DailyData.coolDown), play counts and resets (ResetMissionCostData).
/// </summary>
public partial class VirtualServer : INetwork
{
    /// <summary>
    /// Mission answers: an id not in the tables, a cost the player cannot pay, a mission still
    /// cooling down, no plays left, no resets left, a result for no running battle, nothing to
    /// clear. The client shows each through its error-code window.
    /// </summary>
    private const int MISSION_ERROR_NOT_FOUND = -130001;
    private const int MISSION_ERROR_COST_NOT_ENOUGH = -130002;
    private const int MISSION_ERROR_COOLING = -130003;
    private const int MISSION_ERROR_NO_PLAYS_LEFT = -130004;
    private const int MISSION_ERROR_RESET_MAX = -130005;
    private const int MISSION_ERROR_NO_BATTLE = -130006;
    private const int MISSION_ERROR_NOT_COOLING = -130007;

    /// <summary>
    /// A sweep of a mission without its three stars, a star reward the country's stars do not
    /// reach, a star reward taken already, a daily or activity mission not open now.
    /// </summary>
    private const int MISSION_ERROR_NO_STARS = -130008;
    private const int MISSION_ERROR_TAKEN = -130009;
    private const int MISSION_ERROR_NOT_OPEN = -130010;

    /// <summary>
    /// BattleResultPacket.result of a won battle (a story read to its end counts as won).
    /// </summary>
    private const int BATTLE_RESULT_WIN = 1;

    private const string MISSION_PROGRESS_KEY = "virtual_server_mission_progress";
    private const string MISSION_DAY_KEY = "virtual_server_mission_day";

    /// <summary>
    /// A battle the server started and waits for the result of, with the drops its monsters
    /// carry.
    /// </summary>
    private class RunningBattle
    {
        public int battleId;
        public MissionData mission;
        public List<KeyValuePair<long, int>> drops;
    }

    private MissionProgressInitPacketRes missionProgress = new MissionProgressInitPacketRes();
    private HashSet<string> starGatherTaken = new HashSet<string>();
    private RunningBattle runningBattle;
    private int lastBattleId;

    private void LoadMissionProgress()
    {
        missionProgress = LoadRecord<MissionProgressInitPacketRes>(MISSION_PROGRESS_KEY) ?? new MissionProgressInitPacketRes();
    }

    private void SaveMissionProgress()
    {
        SaveRecord(MISSION_PROGRESS_KEY, missionProgress);
        PlayerPrefs.SetString(MISSION_DAY_KEY, TeldatiaModuleManager.timeModule.Now.Date.Ticks.ToString());
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Plays and resets are counted per day: on the first request of a new day every list's
    /// counts start again.
    /// </summary>
    private void StartMissionDay()
    {
        long today = TeldatiaModuleManager.timeModule.Now.Date.Ticks;
        long day;
        if (long.TryParse(PlayerPrefs.GetString(MISSION_DAY_KEY, string.Empty), out day) && day == today)
        {
            return;
        }
        foreach (MissionList missionList in missionProgress.kingdoms.SelectMany(x => x.countryArray).SelectMany(x => x.nodeArray).SelectMany(x => x.missionListArray))
        {
            missionList.completeTimes = 0;
            missionList.resetCount = 0;
        }
        SaveMissionProgress();
    }

    #region Progress records
    private Kingdom GetKingdomRecord(KingdomData data, bool create)
    {
        Kingdom kingdom = missionProgress.kingdoms.FirstOrDefault(x => x.kingdomId == data.id);
        if (kingdom == null && create)
        {
            kingdom = new Kingdom { kingdomId = data.id };
            missionProgress.kingdoms.Add(kingdom);
        }
        return kingdom;
    }

    private Country GetCountryRecord(CountryData data, bool create)
    {
        Kingdom kingdom = data.belong == null ? null : GetKingdomRecord(data.belong, create);
        if (kingdom == null)
        {
            return null;
        }
        Country country = kingdom.countryArray.FirstOrDefault(x => x.countryId == data.id);
        if (country == null && create)
        {
            country = new Country { countryId = data.id };
            kingdom.countryArray.Add(country);
        }
        return country;
    }

    private Node GetNodeRecord(NodeData data, bool create)
    {
        Country country = data.belong == null ? null : GetCountryRecord(data.belong, create);
        if (country == null)
        {
            return null;
        }
        Node node = country.nodeArray.FirstOrDefault(x => x.nodeId == data.id);
        if (node == null && create)
        {
            node = new Node { nodeId = data.id };
            country.nodeArray.Add(node);
        }
        return node;
    }

    private MissionList GetMissionListRecord(MissionListData data, bool create)
    {
        Node node = data.belong == null ? null : GetNodeRecord(data.belong, create);
        if (node == null)
        {
            return null;
        }
        MissionList missionList = node.missionListArray.FirstOrDefault(x => x.missionListId == data.id);
        if (missionList == null && create)
        {
            missionList = new MissionList { missionListId = data.id, mission = new Mission() };
            node.missionListArray.Add(missionList);
        }
        return missionList;
    }

    private static T FindData<T>(Func<T, bool> match) where T : class, new()
    {
        T[] datas = TeldatiaModuleManager.dataModule.LoadSourceData<T>();
        return datas == null ? null : datas.FirstOrDefault(match);
    }
    #endregion

    private IEnumerator OnMissionProgressInitPacket(MissionProgressInitPacket packet)
    {
        StartMissionDay();
        OpenFirstStory();
        MissionProgressInitPacketRes resPacket = CopyOf(missionProgress);

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// A player with no progress yet starts with the first country's story open: the first large
    /// node (in the data's order) holding a story list, so MissionService finds its master mission.
    /// </summary>
    private void OpenFirstStory()
    {
        if (missionProgress.kingdoms.Count > 0)
        {
            return;
        }
        foreach (CountryData country in TeldatiaModuleManager.dataModule.LoadSourceData<CountryData>() ?? new CountryData[0])
        {
            NodeData node = country.nodeGroup == null ? null : country.nodeGroup.FirstOrDefault(x => x.IsNodeType_Large() && x.missionListGroup != null && x.GetMasterMissions().Count > 0);
            if (node != null)
            {
                GetNodeRecord(node, true);
                SaveMissionProgress();
                return;
            }
        }
    }

    private IEnumerator OnFindKingdomPacket(FindKingdomPacket packet)
    {
        StartMissionDay();
        FindKingdomPacketRes resPacket = new FindKingdomPacketRes();
        KingdomData data = FindData<KingdomData>(x => x.id == packet.kingdomId);
        if (data == null)
        {
            resPacket.errorCode = MISSION_ERROR_NOT_FOUND;
        }
        else
        {
            resPacket.kingdom = CopyOf(GetKingdomRecord(data, false)) ?? new Kingdom { kingdomId = data.id };
        }

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// type only tells why the client asks (a missing country, or its mission lists); the answer is
    /// the country's progress either way.
    /// </summary>
    private IEnumerator OnFindCountryPacket(FindCountryPacket packet)
    {
        StartMissionDay();
        FindCountryPacketRes resPacket = new FindCountryPacketRes();
        CountryData data = FindData<CountryData>(x => x.id == packet.countryId);
        if (data == null)
        {
            resPacket.errorCode = MISSION_ERROR_NOT_FOUND;
        }
        else
        {
            resPacket.country = CopyOf(GetCountryRecord(data, false)) ?? new Country { countryId = data.id };
        }

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    private IEnumerator OnFindNodePacket(FindNodePacket packet)
    {
        StartMissionDay();
        FindNodePacketRes resPacket = new FindNodePacketRes();
        NodeData data = FindData<NodeData>(x => x.id == packet.nodeId);
        if (data == null)
        {
            resPacket.errorCode = MISSION_ERROR_NOT_FOUND;
        }
        else
        {
            resPacket.node = CopyOf(GetNodeRecord(data, false)) ?? new Node { nodeId = data.id };
        }

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    private IEnumerator OnFindMissionListPacket(FindMissionListPacket packet)
    {
        StartMissionDay();
        FindMissionListPacketRes resPacket = new FindMissionListPacketRes();
        MissionListData data = FindData<MissionListData>(x => x.id == packet.missionListId);
        if (data == null)
        {
            resPacket.errorCode = MISSION_ERROR_NOT_FOUND;
        }
        else
        {
            resPacket.missionList = CopyOf(GetMissionListRecord(data, false)) ?? new MissionList { missionListId = data.id, mission = new Mission() };
        }

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// Starts a mission's battle (or story): checks that it is open and that the player can pay,
    /// rolls the drops its monsters carry and lends the chosen helper's partner (the daily and
    /// activity battles come through here too). An error goes back as a negative battleId. The cost
    /// is paid with the result (useItem); the paid battle types' diamonds and tickets the client
    /// takes itself.
    /// </summary>
    private IEnumerator OnBattlePacket(BattlePacket packet)
    {
        StartMissionDay();
        BattlePacketRes resPacket = new BattlePacketRes();
        MissionData mission = FindData<MissionData>(x => x.id == packet.missionId);
        MissionList record = (mission == null || mission.belong == null) ? null : GetMissionListRecord(mission.belong, false);
        BattleData battle = mission == null ? null : mission.battle;

        if (mission == null || mission.belong == null)
        {
            resPacket.battleId = MISSION_ERROR_NOT_FOUND;
        }
        else if (record != null && record.nextBattleTime > ServerNow)
        {
            resPacket.battleId = MISSION_ERROR_COOLING;
        }
        else if (mission.belong.IsType_ExploreHard() && record != null && record.completeTimes >= GetMissionPlayLimit(mission.belong))
        {
            resPacket.battleId = MISSION_ERROR_NO_PLAYS_LEFT;
        }
        else if (battle != null && battle.costItem != null && GetItemAmount(battle.costItem.id) < battle.costItemAmount)
        {
            resPacket.battleId = MISSION_ERROR_COST_NOT_ENOUGH;
        }
        else if (packet.type == (int)BattleType.ECoin && GetItemAmount(ItemId.SHOP_COIN) < mission.GetRequireECoin())
        {
            resPacket.battleId = MISSION_ERROR_COST_NOT_ENOUGH;
        }
        else if (packet.type == (int)BattleType.Challenge && GetItemAmount(ItemId.CHALLENGE_TICKET) < 1)
        {
            resPacket.battleId = MISSION_ERROR_COST_NOT_ENOUGH;
        }
        else
        {
            runningBattle = new RunningBattle
            {
                battleId = ++lastBattleId,
                mission = mission,
                drops = RollDrops(battle == null ? null : battle.drop)
            };
            resPacket.battleId = runningBattle.battleId;
            resPacket.rivalPartnerInfo = GetBattleHelperInfo(packet.battleHelperId);
            foreach (var drop in runningBattle.drops)
            {
                resPacket.reward.Add(new Pack { itemId = drop.Key, amount = drop.Value });
            }
        }

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// How many times a hard explore list may be played before a reset.
    /// </summary>
    private static int GetMissionPlayLimit(MissionListData missionListData)
    {
        if (missionListData.IsType_DailyExploreHard())
        {
            return TeldatiaModuleManager.dataModule.playerService.vipData.maxDailyLimitMissionTimes;
        }
        return (int)ParameterData.Find(ParameterEnum.HARD_MISSION_EXPLORE_TIMES);
    }

    /// <summary>
    /// The drops of a drop table: every must-drop row, then dropTimes rolls that pick the kind
    /// (none, normal, material, equipment) by its weight and the row by that kind's weight.
    /// </summary>
    private static List<KeyValuePair<long, int>> RollDrops(DropData drop)
    {
        var drops = new List<KeyValuePair<long, int>>();
        if (drop == null)
        {
            return drops;
        }
        if (drop.mustDropGroup != null)
        {
            foreach (MustDropGroupData must in drop.mustDropGroup)
            {
                if (must != null && must.dropItem != null && must.amount > 0)
                {
                    drops.Add(new KeyValuePair<long, int>(must.dropItem.id, must.amount));
                }
            }
        }
        if (drop.dropGroup == null || drop.dropGroup.Length == 0)
        {
            return drops;
        }
        for (int i = 0; i < drop.dropTimes; i++)
        {
            int kind = PickWeighted(new[] { drop.noDropPr, drop.normalPr, drop.materialPr, drop.equipmentPr });
            if (kind <= 0)
            {
                continue;
            }
            int row = PickWeighted(drop.dropGroup.Select(x => x == null ? 0 : (kind == 1 ? x.normalPr : kind == 2 ? x.materialPr : x.equipmentPr)).ToArray());
            if (row < 0)
            {
                continue;
            }
            DropGroupData group = drop.dropGroup[row];
            ItemData item = kind == 1 ? group.normalDropID : kind == 2 ? group.materialDropID : group.equipmentDropID;
            int amount = kind == 1 ? group.normalDropAmount : kind == 2 ? group.materialDropAmount : group.equipmentAmount;
            if (item != null && amount > 0)
            {
                drops.Add(new KeyValuePair<long, int>(item.id, amount));
            }
        }
        return drops;
    }

    /// <summary>
    /// An index drawn in proportion to the weights; -1 when none is positive.
    /// </summary>
    private static int PickWeighted(int[] weights)
    {
        int total = weights.Where(x => x > 0).Sum();
        if (total <= 0)
        {
            return -1;
        }
        int roll = UnityEngine.Random.Range(0, total);
        for (int i = 0; i < weights.Length; i++)
        {
            if (weights[i] <= 0)
            {
                continue;
            }
            if (roll < weights[i])
            {
                return i;
            }
            roll -= weights[i];
        }
        return -1;
    }

    /// <summary>
    /// Ends the running battle. Its cost is paid either way (useItem, which the client takes out of
    /// the bag); a won one records progress, stars, plays and the cooldown, and pays the drops,
    /// silver, experience, the three-star bonus and, when it completes its list, the list's bonus (and
    /// opens the nodes of the lists it names next).
    /// </summary>
    private IEnumerator OnBattleResultPacket(BattleResultPacket packet)
    {
        StartMissionDay();
        BattleResultPacketRes resPacket = new BattleResultPacketRes();
        RunningBattle running = runningBattle;
        if (running == null || running.battleId != packet.battleId)
        {
            resPacket.errorCode = MISSION_ERROR_NO_BATTLE;
        }
        else
        {
            runningBattle = null;
            resPacket.errorCode = 0;
            MissionData mission = running.mission;
            MissionListData missionListData = mission.belong;
            BattleData battle = mission.battle;
            var packIds = new Dictionary<long, int>();

            if (battle != null && battle.costItem != null && battle.costItemAmount > 0)
            {
                resPacket.useItem = new Acquisition();
                resPacket.useItem.packs.Add(new Pack { itemId = battle.costItem.id, amount = battle.costItemAmount });
            }

            if (packet.result == BATTLE_RESULT_WIN)
            {
                CountAchievement(ACHIEVEMENT_COUNT_MISSION_WIN, 1);
                MissionList record = GetMissionListRecord(missionListData, true);
                int length = missionListData.missionGroup == null ? 0 : missionListData.missionGroup.Length;
                bool wasComplete = record.progress >= length;
                record.progress = Math.Max(record.progress, mission.progress + 1);
                if (record.mission == null)
                {
                    record.mission = new Mission();
                }
                int oldRank = record.mission.rank & 7;
                record.mission.rank = oldRank | (packet.rank & 7);
                record.completeTimes++;

                DailyData daily = FindData<DailyData>(x => x.missionListData != null && x.missionListData.id == missionListData.id);
                if (daily != null && daily.coolDown > 0)
                {
                    // coolDown is in seconds; server times are in milliseconds.
                    record.nextBattleTime = ServerNow + daily.coolDown * 1000L;
                }

                // The report reads the three-star bonus of every win: empty when there is none.
                resPacket.threeStarTreasure = new Acquisition();
                if (battle != null)
                {
                    if (battle.costItem != null && battle.costItem.id == ItemId.ACTION_POINT)
                    {
                        resPacket.exp = (int)(battle.costItemAmount * ParameterData.Find(ParameterEnum.AP_EXCHANGE_PLAYER_EXP));
                        GrantLevelUpAp(resPacket.exp);
                    }
                    resPacket.partnerExp = battle.partnerExp;
                    if (battle.dropSliverCoin > 0)
                    {
                        resPacket.money = NewPack(ItemId.MONEY, battle.dropSliverCoin, packIds);
                    }
                    resPacket.items = new Package
                    {
                        packageId = running.battleId,
                        acquisition = NewAcquisition(running.drops, packIds)
                    };
                    if (oldRank != 7 && record.mission.rank == 7 && battle.fullStarBonus != null)
                    {
                        resPacket.threeStarTreasure = NewAcquisition(new[] { new KeyValuePair<long, int>(battle.fullStarBonus.id, battle.fullStarBonusAmount) }, packIds);
                    }
                }

                if (!wasComplete && record.progress >= length && record.bonusReceive == 0 && missionListData.bonus != null)
                {
                    record.bonusReceive = 1;
                    resPacket.bouns = NewAcquisition(new[] { new KeyValuePair<long, int>(missionListData.bonus.id, missionListData.bonusAmount) }, packIds);
                }
                if (!wasComplete && record.progress >= length && missionListData.nextMissionList != null)
                {
                    // A completed list opens the nodes of its next lists, which the client then asks for (FindNodePacket).
                    foreach (string nextId in missionListData.nextMissionList)
                    {
                        MissionListData next = FindData<MissionListData>(x => x.id.ToString() == nextId);
                        if (next != null && next.belong != null)
                        {
                            GetNodeRecord(next.belong, true);
                        }
                    }
                }
                SaveMissionProgress();
                SetTravelMerchant(resPacket);
                CompleteRookieMission(mission);
            }
        }

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// Resets a hard list's play count, up to the VIP level's resets, if the player can pay the
    /// next reset's diamonds (which the client takes itself).
    /// </summary>
    private IEnumerator OnResetProgressPacket(ResetProgressPacket packet)
    {
        StartMissionDay();
        ResetProgressPacketRes resPacket = new ResetProgressPacketRes();
        MissionListData data = FindData<MissionListData>(x => x.id == packet.missionListId);
        MissionList record = data == null ? null : GetMissionListRecord(data, false);
        if (record == null)
        {
            // A list never played has nothing to reset.
            resPacket.errorCode = MISSION_ERROR_NOT_FOUND;
        }
        else
        {
            var vipData = TeldatiaModuleManager.dataModule.playerService.vipData;
            int resetLimit = data.IsType_DailyExploreHard() ? vipData.dailyResetMissionTimes : vipData.hardMissionResetTimes;
            if (record.resetCount >= resetLimit)
            {
                resPacket.errorCode = MISSION_ERROR_RESET_MAX;
            }
            else if (GetItemAmount(ItemId.SHOP_COIN) < GetResetCost(record.resetCount))
            {
                resPacket.errorCode = MISSION_ERROR_COST_NOT_ENOUGH;
            }
            else
            {
                resPacket.errorCode = 0;
                record.resetCount++;
                record.completeTimes = 0;
                SaveMissionProgress();
                resPacket.missionList = CopyOf(record);
            }
        }

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// The diamonds of the next reset: the row of that reset's number, else the row of 0.
    /// </summary>
    private static int GetResetCost(int resetCount)
    {
        ResetMissionCostData[] datas = TeldatiaModuleManager.dataModule.LoadSourceData<ResetMissionCostData>() ?? new ResetMissionCostData[0];
        ResetMissionCostData row = datas.FirstOrDefault(x => x.resetTimes == resetCount + 1) ?? datas.FirstOrDefault(x => x.resetTimes == 0);
        return row == null ? 0 : row.resetCost;
    }

    /// <summary>
    /// Ends a list's cooldown with a CD clear ticket (which the client takes itself).
    /// </summary>
    private IEnumerator OnUseCdClearPacket(UseCdClearPacket packet)
    {
        StartMissionDay();
        UseCdClearPacketRes resPacket = new UseCdClearPacketRes();
        MissionListData data = FindData<MissionListData>(x => x.id == packet.missionListId);
        MissionList record = data == null ? null : GetMissionListRecord(data, false);
        long now = ServerNow;
        if (data == null)
        {
            resPacket.errorCode = MISSION_ERROR_NOT_FOUND;
        }
        else if (record == null || record.nextBattleTime <= now)
        {
            resPacket.errorCode = MISSION_ERROR_NOT_COOLING;
        }
        else if (GetItemAmount(ItemId.CD_CLEAR_TICKET) < 1)
        {
            resPacket.errorCode = MISSION_ERROR_COST_NOT_ENOUGH;
        }
        else
        {
            resPacket.errorCode = 0;
            record.nextBattleTime = now;
            SaveMissionProgress();
            resPacket.nextBattleTime = record.nextBattleTime;
        }

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// Daily and activity missions' battles and sweeps: only while the daily mission is open or
    /// the activity shown (as MissionService lists them), and of that daily list or activity node.
    /// </summary>
    private IEnumerator OnDailyBattlePacket(DailyBattlePacket packet)
    {
        return IsDailyMission(packet.dailyDataId, packet.battlePacket.missionId) ? OnBattlePacket(packet.battlePacket) : Reply(new BattlePacketRes { battleId = MISSION_ERROR_NOT_OPEN });
    }

    private IEnumerator OnActivityBattlePacket(ActivityBattlePacket packet)
    {
        return IsActivityMission(packet.activityDataId, packet.battlePacket.missionId) ? OnBattlePacket(packet.battlePacket) : Reply(new BattlePacketRes { battleId = MISSION_ERROR_NOT_OPEN });
    }

    private IEnumerator OnDailyRaidPacket(DailyRaidPacket packet)
    {
        return IsDailyMission(packet.dailyDataId, packet.raidPacket.missionId) ? OnRaidPacket(packet.raidPacket) : Reply(new RaidPacketRes { errorCode = MISSION_ERROR_NOT_OPEN });
    }

    private IEnumerator OnActivityRaidPacket(ActivityRaidPacket packet)
    {
        return IsActivityMission(packet.activityDataId, packet.raidPacket.missionId) ? OnRaidPacket(packet.raidPacket) : Reply(new RaidPacketRes { errorCode = MISSION_ERROR_NOT_OPEN });
    }

    private static bool IsDailyMission(long dailyDataId, long missionId)
    {
        DailyData daily = TeldatiaModuleManager.dataModule.missionService.GetDailyDataList().FirstOrDefault(x => x.id == dailyDataId);
        MissionData mission = FindData<MissionData>(x => x.id == missionId);
        return daily != null && mission != null && mission.belong != null && mission.belong == daily.missionListData;
    }

    private static bool IsActivityMission(long activityDataId, long missionId)
    {
        ActivityData activity = TeldatiaModuleManager.dataModule.missionService.GetActivityDataList().FirstOrDefault(x => x.id == activityDataId);
        MissionData mission = FindData<MissionData>(x => x.id == missionId);
        return activity != null && mission != null && mission.belong != null && mission.belong.belong == activity.nodeData;
    }

    private IEnumerator Reply(object resPacket)
    {
        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// Sweeps a mission won with three stars count times: a raid ticket and the battle's cost
    /// each time (the client takes the tickets and the cost other than AP itself), a play each
    /// time, and each time's drops and silver in a package of its own.
    /// </summary>
    private IEnumerator OnRaidPacket(RaidPacket packet)
    {
        StartMissionDay();
        RaidPacketRes resPacket = new RaidPacketRes();
        MissionData mission = FindData<MissionData>(x => x.id == packet.missionId);
        MissionList record = (mission == null || mission.belong == null) ? null : GetMissionListRecord(mission.belong, false);
        BattleData battle = mission == null ? null : mission.battle;
        int count = packet.count;
        if (battle == null || mission.belong == null || count <= 0)
        {
            resPacket.errorCode = MISSION_ERROR_NOT_FOUND;
        }
        else if (record == null || record.mission == null || CountBits(record.mission.rank & 7) < 3)
        {
            resPacket.errorCode = MISSION_ERROR_NO_STARS;
        }
        else if (GetItemAmount(ItemId.RAID_TICKET) < count || (battle.costItem != null && GetItemAmount(battle.costItem.id) < battle.costItemAmount * count))
        {
            resPacket.errorCode = MISSION_ERROR_COST_NOT_ENOUGH;
        }
        else if (mission.belong.IsType_ExploreHard() && record.completeTimes + count > GetMissionPlayLimit(mission.belong))
        {
            resPacket.errorCode = MISSION_ERROR_NO_PLAYS_LEFT;
        }
        else
        {
            resPacket.errorCode = 0;
            var packIds = new Dictionary<long, int>();
            for (int i = 0; i < count; i++)
            {
                List<KeyValuePair<long, int>> items = RollDrops(battle.drop);
                items.Add(new KeyValuePair<long, int>(ItemId.MONEY, battle.dropSliverCoin));
                resPacket.rewards.Add(new Package { packageId = i + 1, acquisition = NewAcquisition(items, packIds) });
            }
            if (battle.costItem != null && battle.costItem.id == ItemId.ACTION_POINT)
            {
                resPacket.exp = (int)(battle.costItemAmount * count * ParameterData.Find(ParameterEnum.AP_EXCHANGE_PLAYER_EXP));
                GrantLevelUpAp(resPacket.exp);
                PayFromBag(ItemId.ACTION_POINT, battle.costItemAmount * count);
            }
            record.completeTimes += count;
            SaveMissionProgress();
            CountAchievement(ACHIEVEMENT_COUNT_MISSION_WIN, count);
        }

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// A battle left before its end (the player lost or quit): it ends with no result.
    /// </summary>
    private void OnBattleExitPacket(BattleExitPacket packet)
    {
        runningBattle = null;
    }

    /// <summary>
    /// The stars the player won in a country: those of each of its normal and difficult lists played, which the
    /// star button counts (MissionService.GetStartGatherCount).
    /// </summary>
    private int CountCountryStars(CountryData data)
    {
        Country country = GetCountryRecord(data, false);
        if (country == null)
        {
            return 0;
        }
        return country.nodeArray.SelectMany(x => x.missionListArray)
            .Where(x => FindData<MissionListData>(y => y.id == x.missionListId && (y.type == (int)MissionListData.MissionListType.Normal || y.type == (int)MissionListData.MissionListType.Difficult)) != null)
            .Sum(x => x.mission == null ? 0 : CountBits(x.mission.rank & 7));
    }

    /// <summary>
    /// The country's star rewards (StarGatherData of its starGatherGroup), state 1 once taken.
    /// </summary>
    private IEnumerator OnGetStarGatherListPacket(GetStarGatherListPacket packet)
    {
        GetStarGatherListPacketRes resPacket = new GetStarGatherListPacketRes();
        CountryData data = FindData<CountryData>(x => x.id == packet.countryId);
        if (data == null || data.starGatherGroup == null)
        {
            resPacket.errorCode = MISSION_ERROR_NOT_FOUND;
        }
        else
        {
            foreach (StarGatherData row in data.starGatherGroup)
            {
                resPacket.startGatherList.Add(new StarGather { startCount = row.starCount, state = starGatherTaken.Contains(data.id + ":" + row.starCount) ? 1 : 0 });
            }
        }

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// Gives a star reward once the country's stars reach it, once; the client puts it in the bag.
    /// </summary>
    private IEnumerator OnGetStarGatherRewardPacket(GetStarGatherRewardPacket packet)
    {
        GetStarGatherRewardPacketRes resPacket = new GetStarGatherRewardPacketRes();
        CountryData data = FindData<CountryData>(x => x.id == packet.countryId);
        StarGatherData row = (data == null || data.starGatherGroup == null) ? null : data.starGatherGroup.FirstOrDefault(x => x.starCount == packet.startCount);
        string key = packet.countryId + ":" + packet.startCount;
        if (row == null)
        {
            resPacket.errorCode = MISSION_ERROR_NOT_FOUND;
        }
        else if (starGatherTaken.Contains(key))
        {
            resPacket.errorCode = MISSION_ERROR_TAKEN;
        }
        else if (CountCountryStars(data) < row.starCount)
        {
            resPacket.errorCode = MISSION_ERROR_NO_STARS;
        }
        else
        {
            resPacket.errorCode = 0;
            starGatherTaken.Add(key);
            var items = new[] { row.item1, row.item2, row.item3, row.item4, row.item5 }
                .Zip(new[] { row.amount1, row.amount2, row.amount3, row.amount4, row.amount5 }, (item, amount) => new KeyValuePair<long, int>(item == null ? 0 : item.id, amount));
            resPacket.reward = NewAcquisition(items, new Dictionary<long, int>());
        }

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }
}

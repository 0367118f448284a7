using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Packet;
using static Constants;

/// <summary>
/// The arena: the player's rank points, class (ArenaClassScoreData) and streak, the rivals the
/// server pairs him with, fights paid with arena points (BP), class rewards (ArenaClassRewardData
/// of the open stage in ArenaData), the ranking and the defence team. The other players are made
/// by the server from the master data's partners, at the strength of the player's own partners.
/// </summary>
public partial class VirtualServer : INetwork
{
    private const int ARENA_ERROR_RIVAL_NOT_FOUND = -160001;
    private const int ARENA_ERROR_BP_NOT_ENOUGH = -160002;
    private const int ARENA_ERROR_TEAM_EMPTY = -160003;
    private const int ARENA_ERROR_REFRESH_NOT_YET = -160004;
    private const int ARENA_ERROR_REFRESH_COST_NOT_ENOUGH = -160005;
    private const int ARENA_ERROR_NO_BATTLE = -160006;
    private const int ARENA_ERROR_CLOSED = -160007;

    /// <summary>
    /// ArenaEndFightPacket.winner as ArenaService sends it: 0 when the player won.
    /// </summary>
    private const int ARENA_WINNER_PLAYER = 0;

    /// <summary>
    /// The stage ArenaService shows between seasons, when no fight is held.
    /// </summary>
    private const int ARENA_NO_FIGHT_STAGE_ID = 150000;

    /// <summary>
    /// Rivals in the ranking the server keeps beside the player.
    /// </summary>
    private const int ARENA_RIVAL_POOL_SIZE = 30;

    /// <summary>
    /// The player's arena record is kept between runs under this PlayerPrefs key prefix.
    /// </summary>
    private const string ARENA_KEY = "virtual_server_arena_";

    /// <summary>
    /// Another player as the server knows him: his public info, his team and his arena record.
    /// </summary>
    private class ServerRival
    {
        public ChartsPlayerInfo info;
        public RivalPartnerInfo team;
        public int winCount;
        public int loseCount;
        public int continueWinTime;
    }

    private List<ServerRival> arenaRivals;
    private List<int> arenaMatchIds = new List<int>();
    private int lastRivalId = 100000;

    private int arenaRankPoint = -1;
    private int arenaWinCount;
    private int arenaLoseCount;
    private int arenaContinueWin;
    private long arenaNextRefreshTime;
    private long arenaNextAddBpTime;
    private List<long> arenaDefendTeam = new List<long>();
    private long arenaBattleId;
    private int arenaBattleRivalId;

    #region Rivals made by the server
    /// <summary>
    /// The level of the player's strongest partners, which the server's rivals are made around.
    /// </summary>
    private static int GetPlayerTeamLevel()
    {
        Partner[] partners = TeldatiaModuleManager.dataModule.partnerService.partners;
        if (partners == null || partners.Length == 0)
        {
            return 1;
        }
        return Math.Max(1, (int)partners.OrderByDescending(x => x.lv).Take(3).Average(x => x.lv));
    }

    /// <summary>
    /// A team of count partners drawn from the master data's partners, at about the given level.
    /// </summary>
    private static RivalPartnerInfo NewRivalTeam(int level, int count)
    {
        RivalPartnerInfo team = new RivalPartnerInfo();
        PartnerData[] datas = TeldatiaModuleManager.dataModule.LoadSourceData<PartnerData>();
        if (datas == null || datas.Length == 0)
        {
            return team;
        }
        List<PartnerData> pool = datas.ToList();
        for (int i = 0; i < count && pool.Count > 0; i++)
        {
            PartnerData data = pool[UnityEngine.Random.Range(0, pool.Count)];
            pool.Remove(data);
            Partner partner = new Partner
            {
                id = data.id,
                lv = Mathf.Max(1, level + UnityEngine.Random.Range(-2, 3)),
                exp = 0,
                starRank = UnityEngine.Random.Range(1, 4),
                treasureSid = -1,
                holyTreasureSid = -1
            };
            if (data.talent != null)
            {
                foreach (var talent in data.talent)
                {
                    partner.talentTrees.Add(new TalentTree { lv = 1, sequence = talent.location, starRank = 1 });
                }
            }
            if (data.talentType != null)
            {
                foreach (var talentType in data.talentType)
                {
                    partner.talentTrees.Add(new TalentTree { lv = 1, sequence = talentType.location, starRank = 1 });
                }
            }
            team.partnerDatas.Add(partner);
        }
        team.starSum = team.partnerDatas.Sum(x => x.starRank);
        return team;
    }

    /// <summary>
    /// A rival partner's full ability with what his team carries.
    /// </summary>
    private static PartnerTotalAbility GetRivalAbility(Partner partner, RivalPartnerInfo team)
    {
        return TeldatiaModuleManager.dataModule.partnerService.GetRivalPartnerTotalAbility(partner, team.equipments, team.treasures, team.holyTreasures, team.starSum, team.leagueResearchs);
    }

    /// <summary>
    /// A rival made by the server: a random name, a team at about level and the given rank points.
    /// </summary>
    private ServerRival NewServerRival(int level, int rankPoint)
    {
        RivalPartnerInfo team = NewRivalTeam(level, 3);
        var playerService = TeldatiaModuleManager.dataModule.playerService;
        string[] firstNames = playerService.GetRandomFirstName();
        string[] secondNames = playerService.GetRandomSecondName();
        string nickname = (firstNames != null && firstNames.Length > 0 ? firstNames[UnityEngine.Random.Range(0, firstNames.Length)] : string.Empty)
            + (secondNames != null && secondNames.Length > 0 ? secondNames[UnityEngine.Random.Range(0, secondNames.Length)] : string.Empty);
        ChartsPlayerInfo info = new ChartsPlayerInfo
        {
            id = ++lastRivalId,
            nickname = nickname,
            playerLv = Mathf.Max(1, level),
            rankPoint = rankPoint,
            leaderId = team.partnerDatas.Count > 0 ? team.partnerDatas[0].id : 0,
            leaderTreasure = -1,
            leaderHolyTreasure = -1
        };
        foreach (Partner partner in team.partnerDatas)
        {
            info.partnerId.Add(partner.id);
            info.partnerlv.Add(partner.lv);
            info.partnerStarRank.Add(partner.starRank);
            info.partnerPower.Add(GetRivalAbility(partner, team).battlePower);
        }
        info.power = info.partnerPower.Sum();
        return new ServerRival { info = info, team = team };
    }
    #endregion

    #region Arena state
    private static int ArenaMinRankPoint
    {
        get { return (int)ParameterData.Find(ParameterEnum.ARENA_MIN_RANK_POINT); }
    }

    private static int ArenaMaxRankPoint
    {
        get { return (int)ParameterData.Find(ParameterEnum.ARENA_MAX_RANK_POINT); }
    }

    /// <summary>
    /// Starts the arena on first use: the player's record as kept between runs, else the bottom of
    /// the lowest class; and the ranking's other players spread over the classes.
    /// </summary>
    private void StartArena()
    {
        if (arenaRivals != null)
        {
            return;
        }
        ArenaClassScoreData[] classes = TeldatiaModuleManager.dataModule.LoadSourceData<ArenaClassScoreData>() ?? new ArenaClassScoreData[0];
        int lowest = Mathf.Clamp(Math.Max(classes.Length > 0 ? classes.Min(x => x.scoreMin) : 0, ArenaMinRankPoint), ArenaMinRankPoint, ArenaMaxRankPoint);
        LoadArenaRecord();
        if (arenaRankPoint < 0)
        {
            arenaRankPoint = lowest;
            arenaDefendTeam = TeldatiaModuleManager.dataModule.partnerService.partners
                .OrderByDescending(x => x.lv).Take(3).Select(x => x.id).ToList();
        }

        int highest = classes.Length > 0 ? classes.Where(x => x.scoreMax < 100000000).Select(x => x.scoreMax).DefaultIfEmpty(lowest + 1000).Max() : lowest + 1000;
        int level = GetPlayerTeamLevel();
        arenaRivals = new List<ServerRival>();
        for (int i = 0; i < ARENA_RIVAL_POOL_SIZE; i++)
        {
            int point = UnityEngine.Random.Range(lowest, Math.Max(lowest + 1, highest) + 1);
            arenaRivals.Add(NewServerRival(level + (point - arenaRankPoint) * 10 / Math.Max(1, highest - lowest), point));
        }
        MakeArenaMatchList();
    }

    /// <summary>
    /// Reads back the player's arena record kept between runs; rank points stay -1 when none was
    /// kept.
    /// </summary>
    private void LoadArenaRecord()
    {
        arenaRankPoint = PlayerPrefs.GetInt(ARENA_KEY + "rank_point", -1);
        arenaWinCount = PlayerPrefs.GetInt(ARENA_KEY + "win", 0);
        arenaLoseCount = PlayerPrefs.GetInt(ARENA_KEY + "lose", 0);
        arenaContinueWin = PlayerPrefs.GetInt(ARENA_KEY + "continue_win", 0);
        long.TryParse(PlayerPrefs.GetString(ARENA_KEY + "next_refresh", "0"), out arenaNextRefreshTime);
        long.TryParse(PlayerPrefs.GetString(ARENA_KEY + "next_add_bp", "0"), out arenaNextAddBpTime);
        var partnerService = TeldatiaModuleManager.dataModule.partnerService;
        arenaDefendTeam = SplitRecord(PlayerPrefs.GetString(ARENA_KEY + "defend_team", string.Empty))
            .Select(x => { long id; return long.TryParse(x, out id) ? id : -1; })
            .Where(x => partnerService.HasPartner(x)).ToList();
    }

    private void SaveArenaRecord()
    {
        PlayerPrefs.SetInt(ARENA_KEY + "rank_point", arenaRankPoint);
        PlayerPrefs.SetInt(ARENA_KEY + "win", arenaWinCount);
        PlayerPrefs.SetInt(ARENA_KEY + "lose", arenaLoseCount);
        PlayerPrefs.SetInt(ARENA_KEY + "continue_win", arenaContinueWin);
        PlayerPrefs.SetString(ARENA_KEY + "next_refresh", arenaNextRefreshTime.ToString());
        PlayerPrefs.SetString(ARENA_KEY + "next_add_bp", arenaNextAddBpTime.ToString());
        PlayerPrefs.SetString(ARENA_KEY + "defend_team", string.Join("\n", arenaDefendTeam.Select(x => x.ToString()).ToArray()));
        PlayerPrefs.Save();
    }

    /// <summary>
    /// The place of the player among the ranking's players, by rank points.
    /// </summary>
    private int GetArenaRanking()
    {
        return 1 + arenaRivals.Count(x => x.info.rankPoint > arenaRankPoint);
    }

    /// <summary>
    /// The open stage of ArenaData; the stage between seasons while it is open or when no other is.
    /// </summary>
    private static int GetArenaStageId()
    {
        ArenaData[] stages = TeldatiaModuleManager.dataModule.LoadSourceData<ArenaData>() ?? new ArenaData[0];
        ArenaData noFight = stages.FirstOrDefault(x => x.id == ARENA_NO_FIGHT_STAGE_ID);
        if (noFight != null && noFight.time != null && noFight.time.IsOpening())
        {
            return ARENA_NO_FIGHT_STAGE_ID;
        }
        ArenaData open = stages.FirstOrDefault(x => x.id != ARENA_NO_FIGHT_STAGE_ID && x.time != null && x.time.IsOpening());
        return open != null ? open.id : ARENA_NO_FIGHT_STAGE_ID;
    }

    /// <summary>
    /// The class of the given rank points, as ArenaService reckons it.
    /// </summary>
    private static ArenaClassScoreData GetArenaClass(int rankPoint)
    {
        ArenaClassScoreData[] classes = TeldatiaModuleManager.dataModule.LoadSourceData<ArenaClassScoreData>();
        if (classes == null || classes.Length == 0)
        {
            return null;
        }
        return classes.FirstOrDefault(x => x.scoreMin <= rankPoint && rankPoint <= x.scoreMax)
            ?? (rankPoint > classes.Max(x => x.scoreMax) ? classes.OrderByDescending(x => x.scoreMax).First() : classes[0]);
    }

    /// <summary>
    /// Pairs the player with ARENA_PAIR_NUMBER rivals whose rank points lie within
    /// ARENA_RANK_POINT_SEARCH of his, making new players where the ranking has too few.
    /// </summary>
    private void MakeArenaMatchList()
    {
        int pairNumber = (int)ParameterData.Find(ParameterEnum.ARENA_PAIR_NUMBER);
        int search = (int)ParameterData.Find(ParameterEnum.ARENA_RANK_POINT_SEARCH);
        List<ServerRival> near = arenaRivals.Where(x => Math.Abs(x.info.rankPoint - arenaRankPoint) <= search)
            .OrderBy(x => UnityEngine.Random.value).Take(pairNumber).ToList();
        int level = GetPlayerTeamLevel();
        while (near.Count < pairNumber)
        {
            int point = Mathf.Clamp(arenaRankPoint + UnityEngine.Random.Range(-search, search + 1), ArenaMinRankPoint, ArenaMaxRankPoint);
            ServerRival rival = NewServerRival(level, point);
            arenaRivals.Add(rival);
            near.Add(rival);
        }
        arenaMatchIds = near.Select(x => x.info.id).ToList();
    }

    private List<ChartsPlayerInfo> GetArenaMatchList()
    {
        return arenaMatchIds.Select(id => arenaRivals.First(x => x.info.id == id)).Select(x => CopyOfRivalInfo(x)).ToList();
    }

    private ChartsPlayerInfo CopyOfRivalInfo(ServerRival rival)
    {
        ChartsPlayerInfo info = CopyOf(rival.info);
        info.rank = 1 + arenaRivals.Count(x => x.info.rankPoint > rival.info.rankPoint) + (arenaRankPoint > rival.info.rankPoint ? 1 : 0);
        return info;
    }

    /// <summary>
    /// The player as the ranking shows him: his defence team, or his strongest partners.
    /// </summary>
    private ChartsPlayerInfo GetArenaSelfInfo()
    {
        var dataModule = TeldatiaModuleManager.dataModule;
        var partnerService = dataModule.partnerService;
        List<Partner> team = arenaDefendTeam.Select(x => partnerService.GetMyPartnerByID(x)).Where(x => x != null).ToList();
        ChartsPlayerInfo info = new ChartsPlayerInfo
        {
            id = dataModule.playerService.playerId,
            nickname = dataModule.playerService.Nickname,
            playerLv = dataModule.playerService.Level,
            leaderId = dataModule.playerService.playerIconID,
            rank = GetArenaRanking(),
            rankPoint = arenaRankPoint,
            leaderTreasure = -1,
            leaderHolyTreasure = -1
        };
        foreach (Partner partner in team)
        {
            info.partnerId.Add(partner.id);
            info.partnerlv.Add(partner.lv);
            info.partnerStarRank.Add(partner.starRank);
            info.partnerPower.Add(partnerService.GetMyPartnerTotalAbility(partner).battlePower);
        }
        info.power = info.partnerPower.Sum();
        return info;
    }

    /// <summary>
    /// Arena points come back one every ARENA_PVP_COIN_ADD_TIME minutes while below the most the
    /// player may hold; the clock runs from the first point spent.
    /// </summary>
    private long GetArenaNextAddBpTime()
    {
        long step = ParameterData.Find(ParameterEnum.ARENA_PVP_COIN_ADD_TIME) * 60000L;
        long now = ServerNow;
        if (arenaNextAddBpTime <= 0)
        {
            arenaNextAddBpTime = now + step;
        }
        else if (step > 0)
        {
            while (arenaNextAddBpTime <= now)
            {
                arenaNextAddBpTime += step;
            }
        }
        return arenaNextAddBpTime;
    }
    #endregion

    private IEnumerator OnArenaInfoInitPacket(ArenaInfoInitPacket packet)
    {
        StartArena();
        ResetBuyCounts();
        ArenaInfoInitPacketRes resPacket = new ArenaInfoInitPacketRes
        {
            alreadyBuyBpCount = buyBpCount,
            continueWinTime = arenaContinueWin,
            nextRefreshTime = arenaNextRefreshTime,
            nowRanking = GetArenaRanking(),
            nowRankPoint = arenaRankPoint,
            serverArenaId = GetArenaStageId()
        };
        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    private IEnumerator OnArenaGetMatchListPacket(ArenaGetMatchListPacket packet)
    {
        StartArena();
        ArenaGetMatchListPacketRes resPacket = new ArenaGetMatchListPacketRes { errorCode = 0 };
        resPacket.matchTeamList.AddRange(GetArenaMatchList());
        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// A new list of rivals: free once ARENA_REFRESH_MATCH_TIME minutes have passed since the last
    /// free one (free = 0), else paid with ARENA_REFRESH_COST of ARENA_REFRESH_COST_TYPE
    /// (free = 1), which ArenaService takes from the bag itself.
    /// </summary>
    private IEnumerator OnArenaRefreshMatchListPacket(ArenaRefreshMatchListPacket packet)
    {
        StartArena();
        ArenaRefreshMatchListPacketRes resPacket = new ArenaRefreshMatchListPacketRes();
        bool paid = packet.free != 0;
        long costItem = ParameterData.Find(ParameterEnum.ARENA_REFRESH_COST_TYPE);
        int cost = (int)ParameterData.Find(ParameterEnum.ARENA_REFRESH_COST);

        if (!paid && arenaNextRefreshTime > ServerNow)
        {
            resPacket.errorCode = ARENA_ERROR_REFRESH_NOT_YET;
        }
        else if (paid && GetItemAmount(costItem) < cost)
        {
            resPacket.errorCode = ARENA_ERROR_REFRESH_COST_NOT_ENOUGH;
        }
        else
        {
            resPacket.errorCode = 0;
            if (!paid)
            {
                arenaNextRefreshTime = ServerNow + ParameterData.Find(ParameterEnum.ARENA_REFRESH_MATCH_TIME) * 60000L;
            }
            MakeArenaMatchList();
            resPacket.matchTeamList.AddRange(GetArenaMatchList());
            SaveArenaRecord();
        }
        resPacket.nextRefreshTime = arenaNextRefreshTime;

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// The ten best of the ranking, the player among them when his points place him there.
    /// </summary>
    private IEnumerator OnArenaGetTopTenListPacket(ArenaGetRankingListPacket packet)
    {
        StartArena();
        ArenaGetRankingListPacketRes resPacket = new ArenaGetRankingListPacketRes();
        List<ChartsPlayerInfo> all = arenaRivals.Select(x => CopyOf(x.info)).ToList();
        all.Add(GetArenaSelfInfo());
        int playerId = TeldatiaModuleManager.dataModule.playerService.playerId;
        all = all.OrderByDescending(x => x.rankPoint).ThenBy(x => x.id == playerId ? 0 : 1).Take(10).ToList();
        for (int i = 0; i < all.Count; i++)
        {
            all[i].rank = i + 1;
        }
        resPacket.playerBasicInfo.AddRange(all);
        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    private IEnumerator OnArenaGetPlayerInfoPacket(ArenaGetPlayerInfoPacket packet)
    {
        StartArena();
        ArenaGetPlayerInfoPacketRes resPacket = new ArenaGetPlayerInfoPacketRes();
        ServerRival rival = arenaRivals.FirstOrDefault(x => x.info.id == packet.playerId);
        if (packet.playerId == TeldatiaModuleManager.dataModule.playerService.playerId)
        {
            resPacket.errorCode = 0;
            resPacket.playerBasicInfo = GetArenaSelfInfo();
            resPacket.winCount = arenaWinCount;
            resPacket.loseCount = arenaLoseCount;
            resPacket.continueWinTime = arenaContinueWin;
        }
        else if (rival != null)
        {
            resPacket.errorCode = 0;
            resPacket.playerBasicInfo = CopyOfRivalInfo(rival);
            resPacket.winCount = rival.winCount;
            resPacket.loseCount = rival.loseCount;
            resPacket.continueWinTime = rival.continueWinTime;
        }
        else
        {
            resPacket.errorCode = ARENA_ERROR_RIVAL_NOT_FOUND;
        }
        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// A fight costs one arena point. ArenaService reads a positive errorCode as the battle id,
    /// takes the points down to nowBP itself and fights the rival's team sent back.
    /// </summary>
    private IEnumerator OnArenaStartFightPacket(ArenaStartFightPacket packet)
    {
        StartArena();
        ArenaStartFightPacketRes resPacket = new ArenaStartFightPacketRes();
        var dataModule = TeldatiaModuleManager.dataModule;
        ServerRival rival = arenaRivals.FirstOrDefault(x => x.info.id == packet.playerId);
        int bp = GetItemAmount(ItemId.PVP_COIN);
        bool hasTeam = packet.partnerIds.Any(x => dataModule.partnerService.HasPartner(x));

        if (GetArenaStageId() == ARENA_NO_FIGHT_STAGE_ID)
        {
            resPacket.errorCode = ARENA_ERROR_CLOSED;
        }
        else if (rival == null)
        {
            resPacket.errorCode = ARENA_ERROR_RIVAL_NOT_FOUND;
        }
        else if (!hasTeam)
        {
            resPacket.errorCode = ARENA_ERROR_TEAM_EMPTY;
        }
        else if (bp < 1)
        {
            resPacket.errorCode = ARENA_ERROR_BP_NOT_ENOUGH;
        }
        else
        {
            if (bp >= dataModule.playerService.ArenaPointMax)
            {
                // The point clock starts when the player drops below the most he may hold.
                arenaNextAddBpTime = 0;
            }
            arenaBattleId = (arenaBattleId % int.MaxValue) + 1;
            arenaBattleRivalId = rival.info.id;
            resPacket.errorCode = (int)arenaBattleId;
            resPacket.nowBP = NewPack(ItemId.PVP_COIN, bp - 1, new Dictionary<long, int>());
            resPacket.nextAddBPTime = GetArenaNextAddBpTime();
            resPacket.rivalPartnerInfo = CopyOf(rival.team);
            arenaDefendTeam = packet.partnerIds.Where(x => dataModule.partnerService.HasPartner(x)).ToList();
            SaveArenaRecord();
        }
        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// Scores the fight: rank points won (ARENA_RANKPOINT_ADD, less against a rival of fewer points,
    /// more on a streak) or lost (ARENA_RANKPOINT_SUB), within the arena's bounds, and on a win the
    /// class reward of the open stage: its fixed row and one of its random rows. ArenaService puts
    /// the reward in the bag.
    /// </summary>
    private IEnumerator OnArenaEndFightPacket(ArenaEndFightPacket packet)
    {
        StartArena();
        ArenaEndFightPacketRes resPacket = new ArenaEndFightPacketRes();
        ServerRival rival = arenaRivals.FirstOrDefault(x => x.info.id == arenaBattleRivalId);
        if (packet.battleId != arenaBattleId || rival == null)
        {
            TeldatiaDebug.LogWarning("VirtualServer: arena fight " + packet.battleId + " was not started");
        }
        else
        {
            arenaBattleRivalId = 0;
            bool win = packet.winner == ARENA_WINNER_PLAYER;
            if (win)
            {
                int add = rival.info.rankPoint < arenaRankPoint
                    ? (int)ParameterData.Find(ParameterEnum.ARENA_RANK_POINT_WIN_INFERIOR_OPPONENT)
                    : (int)ParameterData.Find(ParameterEnum.ARENA_RANKPOINT_ADD);
                arenaContinueWin++;
                int maxStreak = (int)ParameterData.Find(ParameterEnum.ARENA_MAX_COUNTINU_WIN_TIME);
                if (arenaContinueWin > 1)
                {
                    add += (int)ParameterData.Find(ParameterEnum.ARENA_RANK_POINT_STRAIGHT_WIN_ADD) * (maxStreak > 0 ? Math.Min(arenaContinueWin - 1, maxStreak) : arenaContinueWin - 1);
                }
                arenaWinCount++;
                arenaRankPoint = Mathf.Clamp(arenaRankPoint + add, ArenaMinRankPoint, ArenaMaxRankPoint);
                rival.loseCount++;
                rival.continueWinTime = 0;
                rival.info.rankPoint = Mathf.Clamp(rival.info.rankPoint - (int)ParameterData.Find(ParameterEnum.ARENA_RANKPOINT_SUB), ArenaMinRankPoint, ArenaMaxRankPoint);
                resPacket.getReword = RollArenaClassReward();
            }
            else
            {
                arenaContinueWin = 0;
                arenaLoseCount++;
                arenaRankPoint = Mathf.Clamp(arenaRankPoint - (int)ParameterData.Find(ParameterEnum.ARENA_RANKPOINT_SUB), ArenaMinRankPoint, ArenaMaxRankPoint);
                rival.winCount++;
                rival.continueWinTime++;
                rival.info.rankPoint = Mathf.Clamp(rival.info.rankPoint + (int)ParameterData.Find(ParameterEnum.ARENA_RANKPOINT_ADD), ArenaMinRankPoint, ArenaMaxRankPoint);
            }
            // The player is paired anew after every fight.
            MakeArenaMatchList();
            SaveArenaRecord();
        }
        resPacket.continueWinTime = arenaContinueWin;
        resPacket.winCount = arenaWinCount;
        resPacket.nowRankPoint = arenaRankPoint;
        resPacket.nextRefreshTime = arenaNextRefreshTime;

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// A win's reward for the player's class in the open stage: the fixed row (type 1) and one
    /// random row (type 0).
    /// </summary>
    private Acquisition RollArenaClassReward()
    {
        ArenaClassScoreData arenaClass = GetArenaClass(arenaRankPoint);
        ArenaData[] stages = TeldatiaModuleManager.dataModule.LoadSourceData<ArenaData>() ?? new ArenaData[0];
        ArenaData stage = stages.FirstOrDefault(x => x.id == GetArenaStageId());
        if (arenaClass == null || stage == null || stage.rewardGroup == null)
        {
            return null;
        }
        List<ArenaClassRewardData> rows = stage.rewardGroup.Where(x => x != null && x.item != null && x.classType == arenaClass.classType).ToList();
        var rewards = new List<KeyValuePair<long, int>>();
        ArenaClassRewardData fixedRow = rows.LastOrDefault(x => x.type == (int)ArenaService.ClassBonusType.ConstantItem);
        if (fixedRow != null)
        {
            rewards.Add(new KeyValuePair<long, int>(fixedRow.item.id, fixedRow.amount));
        }
        List<ArenaClassRewardData> randomRows = rows.Where(x => x.type == (int)ArenaService.ClassBonusType.Random).ToList();
        if (randomRows.Count > 0)
        {
            ArenaClassRewardData row = randomRows[UnityEngine.Random.Range(0, randomRows.Count)];
            rewards.Add(new KeyValuePair<long, int>(row.item.id, row.amount));
        }
        return NewAcquisition(rewards, new Dictionary<long, int>());
    }

    private IEnumerator OnArenaSetDefeatTeamPacket(ArenaSetDefeatTeamPacket packet)
    {
        StartArena();
        ArenaSetDefeatTeamPacketRes resPacket = new ArenaSetDefeatTeamPacketRes();
        var partnerService = TeldatiaModuleManager.dataModule.partnerService;
        List<long> team = packet.partnerIds.Where(x => partnerService.HasPartner(x)).ToList();
        if (team.Count == 0)
        {
            resPacket.errorCode = ARENA_ERROR_TEAM_EMPTY;
        }
        else
        {
            resPacket.errorCode = 0;
            arenaDefendTeam = team;
            SaveArenaRecord();
        }
        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// ArenaService claims the ranking reward of the stage (ArenaData) it saw before the stage changed: the season's
    /// stage gives way each day to the no-fight stage, whose hours end the day's season. The rewards of the player's
    /// ranking (the stage's ArenaRankRewardData, their items ArenaRankingRewardData) come by mail, once a day for a
    /// stage that is no longer the open one. The reply carries nothing for it to show.
    /// </summary>
    private IEnumerator OnArenaGetRankingRewardPacket(ArenaGetRankingRewardPacket packet)
    {
        StartArena();
        ArenaData stage = (TeldatiaModuleManager.dataModule.LoadSourceData<ArenaData>() ?? new ArenaData[0]).FirstOrDefault(x => x.id == packet.activityId);
        int rank = GetArenaRanking();
        ArenaRankRewardData reward = stage == null || stage.rankRewardGroup == null || GetArenaStageId() == stage.id ? null
            : stage.rankRewardGroup.FirstOrDefault(x => x.rankStart <= rank && rank <= x.rankEnd);
        string paidKey = ARENA_KEY + "ranking_reward_" + packet.activityId + "_" + TeldatiaModuleManager.timeModule.Now.ToString("yyyyMMdd");
        if (reward != null && reward.itemGroup != null && PlayerPrefs.GetInt(paidKey, 0) == 0)
        {
            PlayerPrefs.SetInt(paidKey, 1);
            PlayerPrefs.Save();
            SendMail(MailSenderType.System, string.Empty, "競技場排名獎勵", rank.ToString(),
                reward.itemGroup.Where(x => x.item != null).Select(x => new MailAttachment { itemId = x.item.id, amount = x.amount }));
        }
        yield return new WaitForSeconds(0.1f);
        AddPacket(new ArenaGetRankingRewardPacketRes());
    }
}

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Packet;
using static Constants;

/// <summary>
/// The infinite battle: the seasons of InfiniteInfoData, the week's best run and the ranking
/// (its other players made by the server), battles from the first stage or a jump
/// (InfiniteRaidData), the cards of a finished run (the season's battle rewards and point
/// ratios), raids paid with infinite tickets, tickets recovered over time and bought
/// (InfiniteBuyData), the ranking rewards mailed at a season's end, and the purify bingo boards
/// (InfinitePurifyData).
/// </summary>
public partial class VirtualServer : INetwork
{
    private const int INFINITE_ERROR_CLOSED = -180001;
    private const int INFINITE_ERROR_TEAM_EMPTY = -180002;
    private const int INFINITE_ERROR_JUMP_NOT_ALLOWED = -180003;
    private const int INFINITE_ERROR_COST_NOT_ENOUGH = -180004;
    private const int INFINITE_ERROR_NO_BATTLE = -180005;
    private const int INFINITE_ERROR_NO_RECORD = -180006;
    private const int INFINITE_ERROR_BOARD_NOT_FOUND = -180007;
    private const int INFINITE_ERROR_BOARD_FULL = -180008;

    /// <summary>
    /// InfiniteInitPacket.state that asks the server to check the season (InfoState.ServerCheck).
    /// </summary>
    private const int INFINITE_STATE_SERVER_CHECK = 1;

    /// <summary>
    /// A bingo board is five rows of five cells; bit i of InfiniteBingo.detail is cell i.
    /// </summary>
    private const int BINGO_SIDE = 5;

    private const int INFINITE_CARD_COUNT = 4;
    private const int INFINITE_RIVAL_COUNT = 30;

    /// <summary>
    /// The season, the week's record, the ticket clock, the day's purchases and the bingo boards
    /// are kept between runs under this PlayerPrefs key prefix.
    /// </summary>
    private const string INFINITE_KEY = "virtual_server_infinite_";

    /// <summary>
    /// A run being fought: where it started, the furthest round and the points reported.
    /// </summary>
    private class InfiniteRun
    {
        public long battleId;
        public int round;
        public int rankPoint;
        public long remainTime;
    }

    private bool infiniteLoaded;
    private int infiniteSeasonId = -1;
    private InfinitePlayerInfo infiniteRecord = new InfinitePlayerInfo();
    private List<ServerRival> infiniteRivals;
    private long infiniteLastAddTicketTime;
    private InfiniteRun infiniteRun;
    private long lastInfiniteBattleId;
    private int infiniteBuyCount;
    private DateTime infiniteBuyDay = DateTime.MinValue;
    private List<Packet.InfiniteBingo> infiniteBingos;

    #region Seasons and record
    /// <summary>
    /// The open season; else the last one that has started; null when the table has none.
    /// </summary>
    private static InfiniteInfoData GetInfiniteSeason()
    {
        InfiniteInfoData[] datas = TeldatiaModuleManager.dataModule.LoadSourceData<InfiniteInfoData>();
        if (datas == null || datas.Length == 0)
        {
            return null;
        }
        InfiniteInfoData open = datas.FirstOrDefault(x => x.time != null && x.time.IsOpening());
        if (open != null)
        {
            return open;
        }
        DateTime now = TeldatiaModuleManager.timeModule.Now;
        return datas.Where(x => x.time != null && x.time.Any(t => t != null && t.GetStartDateTime() <= now))
            .OrderByDescending(x => x.id).FirstOrDefault();
    }

    private static bool IsInfiniteOpen()
    {
        InfiniteInfoData season = GetInfiniteSeason();
        return season != null && season.time != null && season.time.IsOpening();
    }

    private static List<InfiniteStageData> GetInfiniteStages(InfiniteInfoData season)
    {
        if (season != null && season.stageGroup != null && season.stageGroup.Length > 0)
        {
            return season.stageGroup.Where(x => x != null).OrderBy(x => x.stage).ToList();
        }
        InfiniteStageData[] datas = TeldatiaModuleManager.dataModule.LoadSourceData<InfiniteStageData>();
        return datas == null ? new List<InfiniteStageData>() : datas.OrderBy(x => x.stage).ToList();
    }

    /// <summary>
    /// Moves on to the current season: the ranking rewards of the one that ended are mailed, and
    /// the record and ranking start over. The record is read back from the last run first.
    /// </summary>
    private void StartInfiniteSeason()
    {
        if (!infiniteLoaded)
        {
            infiniteLoaded = true;
            LoadInfiniteRecord();
        }
        InfiniteInfoData season = GetInfiniteSeason();
        int seasonId = season == null ? -1 : season.id;
        if (seasonId != infiniteSeasonId)
        {
            if (infiniteSeasonId != -1 && infiniteRecord.rankPoint > 0)
            {
                MailInfiniteRankReward(infiniteSeasonId, GetInfiniteRank());
            }
            infiniteSeasonId = seasonId;
            infiniteRecord = new InfinitePlayerInfo();
            infiniteRun = null;
            infiniteRivals = null;
            SaveInfiniteRecord();
        }
        if (infiniteRivals == null)
        {
            List<InfiniteStageData> stages = GetInfiniteStages(season);
            int maxPoint = stages.Sum(x => x.baseRankPoint + x.bossRankPoint + x.monsterRankPoint * (x.monsterInfo == null ? 0 : x.monsterInfo.Length));
            int level = GetPlayerTeamLevel();
            infiniteRivals = new List<ServerRival>();
            for (int i = 0; i < INFINITE_RIVAL_COUNT; i++)
            {
                infiniteRivals.Add(NewServerRival(level, UnityEngine.Random.Range(0, Math.Max(1, maxPoint) + 1)));
            }
        }
    }

    private void LoadInfiniteRecord()
    {
        infiniteSeasonId = PlayerPrefs.GetInt(INFINITE_KEY + "season", -1);
        infiniteRecord = LoadRecord<InfinitePlayerInfo>(INFINITE_KEY + "record") ?? new InfinitePlayerInfo();
        long.TryParse(PlayerPrefs.GetString(INFINITE_KEY + "last_add_ticket", "0"), out infiniteLastAddTicketTime);
        infiniteBuyCount = PlayerPrefs.GetInt(INFINITE_KEY + "buy_count", 0);
        long buyDay;
        infiniteBuyDay = long.TryParse(PlayerPrefs.GetString(INFINITE_KEY + "buy_day", string.Empty), out buyDay) ? new DateTime(buyDay) : DateTime.MinValue;
        InfinitePurifyInitPacketRes bingos = LoadRecord<InfinitePurifyInitPacketRes>(INFINITE_KEY + "bingos");
        infiniteBingos = bingos == null ? null : bingos.bingos.ToList();
    }

    private void SaveInfiniteRecord()
    {
        PlayerPrefs.SetInt(INFINITE_KEY + "season", infiniteSeasonId);
        SaveRecord(INFINITE_KEY + "record", infiniteRecord);
        PlayerPrefs.SetString(INFINITE_KEY + "last_add_ticket", infiniteLastAddTicketTime.ToString());
        PlayerPrefs.SetInt(INFINITE_KEY + "buy_count", infiniteBuyCount);
        PlayerPrefs.SetString(INFINITE_KEY + "buy_day", infiniteBuyDay.Ticks.ToString());
        if (infiniteBingos != null)
        {
            // The boards are kept as the reply that carries them.
            InfinitePurifyInitPacketRes bingos = new InfinitePurifyInitPacketRes();
            bingos.bingos.AddRange(infiniteBingos);
            SaveRecord(INFINITE_KEY + "bingos", bingos);
        }
        PlayerPrefs.Save();
    }

    private void MailInfiniteRankReward(int seasonId, int rank)
    {
        InfiniteInfoData[] datas = TeldatiaModuleManager.dataModule.LoadSourceData<InfiniteInfoData>();
        InfiniteInfoData season = datas == null ? null : datas.FirstOrDefault(x => x.id == seasonId);
        InfiniteRankData[] ranks = (season != null && season.rankRewardGroup != null) ? season.rankRewardGroup : TeldatiaModuleManager.dataModule.LoadSourceData<InfiniteRankData>();
        InfiniteRankData rankData = ranks == null ? null : ranks.FirstOrDefault(x => x.rankStart <= rank && rank <= x.rankEnd);
        if (rankData == null || rankData.rewardGroup == null)
        {
            return;
        }
        var dataModule = TeldatiaModuleManager.dataModule;
        SendMail(MailSenderType.System, string.Empty, dataModule.GetGameText("INFINITE_CLEARING"), rank.ToString(),
            rankData.rewardGroup.Where(x => x != null && x.item != null && x.amount > 0).Select(x => new MailAttachment { itemId = x.item.id, amount = x.amount }));
    }

    /// <summary>
    /// The player's place in the ranking by the week's best points; 0 before his first run.
    /// </summary>
    private int GetInfiniteRank()
    {
        if (infiniteRecord.rankPoint <= 0)
        {
            return 0;
        }
        return 1 + infiniteRivals.Count(x => x.info.rankPoint > infiniteRecord.rankPoint);
    }

    private InfinitePlayerInfo CopyOfInfiniteRecord()
    {
        InfinitePlayerInfo info = CopyOf(infiniteRecord);
        info.rank = GetInfiniteRank();
        return info;
    }

    /// <summary>
    /// The ranking with the player in it, best first, ranks numbered.
    /// </summary>
    private List<ChartsPlayerInfo> GetInfiniteCharts()
    {
        List<ChartsPlayerInfo> all = infiniteRivals.Select(x => CopyOf(x.info)).ToList();
        if (infiniteRecord.rankPoint > 0)
        {
            var dataModule = TeldatiaModuleManager.dataModule;
            ChartsPlayerInfo self = new ChartsPlayerInfo
            {
                id = dataModule.playerService.playerId,
                nickname = dataModule.playerService.Nickname,
                playerLv = dataModule.playerService.Level,
                leaderId = dataModule.playerService.playerIconID,
                rankPoint = infiniteRecord.rankPoint,
                leaderTreasure = -1,
                leaderHolyTreasure = -1
            };
            all.Add(self);
        }
        int playerId = TeldatiaModuleManager.dataModule.playerService.playerId;
        all = all.OrderByDescending(x => x.rankPoint).ThenBy(x => x.id == playerId ? 0 : 1).ToList();
        for (int i = 0; i < all.Count; i++)
        {
            all[i].rank = i + 1;
        }
        return all;
    }

    /// <summary>
    /// Adds the infinite tickets recovered since the last one, one every INFINITE_RECOVER_MIN
    /// minutes up to the VIP level's most, as the account page counts them down.
    /// </summary>
    private void RecoverInfiniteTickets()
    {
        long step = ParameterData.Find(ParameterEnum.INFINITE_RECOVER_MIN) * 60000L;
        long now = ServerNow;
        if (infiniteLastAddTicketTime <= 0)
        {
            infiniteLastAddTicketTime = now;
            return;
        }
        int steps = (int)Math.Min(int.MaxValue, (now - infiniteLastAddTicketTime) / step);
        if (steps <= 0)
        {
            return;
        }
        infiniteLastAddTicketTime += steps * step;
        int add = Math.Min(steps, Math.Max(0, TeldatiaModuleManager.dataModule.playerService.vipData.maxInfiniteTicket - GetItemAmount(ItemId.INFINITE_TICKET)));
        if (add > 0)
        {
            GrantToBag(NewAcquisition(ItemId.INFINITE_TICKET, add));
        }
        SaveInfiniteRecord();
    }
    #endregion

    private IEnumerator OnInfiniteInitPacket(InfiniteInitPacket packet)
    {
        StartInfiniteSeason();
        RecoverInfiniteTickets();
        ResetInfiniteBuyCount();
        InfiniteInitPacketRes resPacket = new InfiniteInitPacketRes
        {
            result = 0,
            serverSerialId = infiniteSeasonId,
            playerInfo = CopyOfInfiniteRecord(),
            ticketAmount = GetItemAmount(ItemId.INFINITE_TICKET),
            lastAddTicketTime = infiniteLastAddTicketTime,
            buyTimes = infiniteBuyCount
        };
        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    private void ResetInfiniteBuyCount()
    {
        DateTime today = TeldatiaModuleManager.timeModule.Now.Date;
        if (infiniteBuyDay != today)
        {
            infiniteBuyCount = 0;
            infiniteBuyDay = today;
        }
    }

    /// <summary>
    /// Sells a row of InfiniteBuyData for diamonds, as many times a day as the VIP level allows.
    /// BuyItemService takes the diamonds and adds the tickets itself; the reply names the ticket.
    /// </summary>
    private IEnumerator OnInfiniteBuyTicketPacket(InfiniteBuyTiekctPacket packet)
    {
        StartInfiniteSeason();
        ResetInfiniteBuyCount();
        InfiniteBuyTiekctPacketRes resPacket = new InfiniteBuyTiekctPacketRes();
        var dataModule = TeldatiaModuleManager.dataModule;
        InfiniteBuyData buyData = FindData<InfiniteBuyData>(x => x.id == packet.id);

        if (infiniteBuyCount >= dataModule.playerService.vipData.buyInfiniteTicketCount)
        {
            resPacket.errorCode = BUY_ERROR_COUNT_MAX;
        }
        else if (buyData == null)
        {
            resPacket.errorCode = BUY_ERROR_NO_DATA;
        }
        else if (GetItemAmount(ItemId.SHOP_COIN) < buyData.costShopCoin)
        {
            resPacket.errorCode = BUY_ERROR_COIN_NOT_ENOUGH;
        }
        else
        {
            infiniteBuyCount++;
            resPacket.errorCode = 0;
            resPacket.ticket = NewTotalPack(ItemId.INFINITE_TICKET, buyData.ticket + buyData.plusTicket);
            SaveInfiniteRecord();
        }
        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    private IEnumerator OnInfiniteGetChartsPacket(InfiniteGetChartsPacket packet)
    {
        StartInfiniteSeason();
        InfiniteGetChartsPacketRes resPacket = new InfiniteGetChartsPacketRes();
        resPacket.chartsPlayerInfos.AddRange(GetInfiniteCharts().Take(10));
        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// The player's record and the ranks just above and below his.
    /// </summary>
    private IEnumerator OnInfiniteGetPlayerChartsPacket(InfiniteGetPlayerChartsPacket packet)
    {
        StartInfiniteSeason();
        InfiniteGetPlayerChartsPacketRes resPacket = new InfiniteGetPlayerChartsPacketRes
        {
            errorCode = 0,
            playerInfo = CopyOfInfiniteRecord()
        };
        List<ChartsPlayerInfo> charts = GetInfiniteCharts();
        int playerId = TeldatiaModuleManager.dataModule.playerService.playerId;
        int index = charts.FindIndex(x => x.id == playerId);
        if (index >= 0)
        {
            int start = Math.Max(0, index - 2);
            resPacket.chartsPlayerInfos.AddRange(charts.Skip(start).Take(5));
        }
        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// Starts a run while the season is open: from the first stage, or from a jump the week's
    /// record reached, paid with the jump's cost. The run brings INFINITE_SCORE_ITEM_AMOUNT_MIN to
    /// _MAX score items.
    /// </summary>
    private IEnumerator OnInfiniteBattlePacket(InfiniteBattlePacket packet)
    {
        StartInfiniteSeason();
        InfiniteBattlePacketRes resPacket = new InfiniteBattlePacketRes();
        var partnerService = TeldatiaModuleManager.dataModule.partnerService;
        InfiniteRaidData jump = packet.jumpId > 0 ? FindData<InfiniteRaidData>(x => x.id == packet.jumpId) : null;

        if (!IsInfiniteOpen())
        {
            resPacket.errorCode = INFINITE_ERROR_CLOSED;
        }
        else if (!packet.partnerIds.Any(x => partnerService.HasPartner(x)))
        {
            resPacket.errorCode = INFINITE_ERROR_TEAM_EMPTY;
        }
        else if (packet.jumpId > 0 && (jump == null || jump.id > infiniteRecord.maxRound))
        {
            resPacket.errorCode = INFINITE_ERROR_JUMP_NOT_ALLOWED;
        }
        else if (jump != null && jump.costItem != null && GetItemAmount(jump.costItem.id) < jump.costAmount)
        {
            resPacket.errorCode = INFINITE_ERROR_COST_NOT_ENOUGH;
        }
        else
        {
            if (jump != null && jump.costItem != null)
            {
                PayFromBag(jump.costItem.id, jump.costAmount);
            }
            resPacket.errorCode = 0;
            infiniteRun = new InfiniteRun
            {
                battleId = ++lastInfiniteBattleId,
                round = Math.Max(0, packet.jumpId)
            };
            resPacket.battleId = infiniteRun.battleId;
            int min = (int)ParameterData.Find(ParameterEnum.INFINITE_SCORE_ITEM_AMOUNT_MIN);
            int max = (int)ParameterData.Find(ParameterEnum.INFINITE_SCORE_ITEM_AMOUNT_MAX);
            resPacket.bonusItemAmount = UnityEngine.Random.Range(min, max + 1);
        }
        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// The next stage of a run begins; the client waits for no reply.
    /// </summary>
    private IEnumerator OnInfiniteBattlePacket(InfiniteHalfBattlePacket packet)
    {
        if (infiniteRun != null && infiniteRun.battleId == packet.battleId)
        {
            infiniteRun.round = Math.Max(infiniteRun.round, packet.round);
        }
        yield break;
    }

    /// <summary>
    /// The points of the stage just fought.
    /// </summary>
    private IEnumerator OnInfiniteHalfBattleResultPacket(InfiniteHalfBattleResultPacket packet)
    {
        InfiniteHalfBattleResultPacketRes resPacket = new InfiniteHalfBattleResultPacketRes();
        if (infiniteRun == null || infiniteRun.battleId != packet.battleId)
        {
            resPacket.errorCode = INFINITE_ERROR_NO_BATTLE;
        }
        else
        {
            resPacket.errorCode = 0;
            infiniteRun.round = Math.Max(infiniteRun.round, packet.round);
            infiniteRun.rankPoint = Math.Max(0, packet.rankPoint);
            infiniteRun.remainTime = packet.remineTime;
        }
        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// The end of a run, or a raid (battle id 0) that replays the week's best for
    /// INFINITE_TICKET_REQUIRE_COUNT tickets, which InfiniteBattleService takes itself. Four cards
    /// are dealt from the season's rewards of the furthest stage and its point ratios; the one the
    /// server draws is the player's: its ratio raises the run's points and its item is his (the
    /// clearing view puts it in the bag). A better run becomes the week's record.
    /// </summary>
    private IEnumerator OnInfiniteBattlePacket(InfiniteBattleResultPacket packet)
    {
        StartInfiniteSeason();
        InfiniteBattleResultPacketRes resPacket = new InfiniteBattleResultPacketRes();
        bool raid = packet.battleId == 0;
        int ticketCost = (int)ParameterData.Find(ParameterEnum.INFINITE_TICKET_REQUIRE_COUNT);
        InfiniteRun run = raid ? null : infiniteRun;

        if (raid && infiniteRecord.maxRound <= 0)
        {
            resPacket.errorCode = INFINITE_ERROR_NO_RECORD;
        }
        else if (raid && GetItemAmount(ItemId.INFINITE_TICKET) < ticketCost)
        {
            resPacket.errorCode = INFINITE_ERROR_COST_NOT_ENOUGH;
        }
        else if (!raid && (run == null || run.battleId != packet.battleId))
        {
            resPacket.errorCode = INFINITE_ERROR_NO_BATTLE;
        }
        else
        {
            resPacket.errorCode = 0;
            int round = raid ? infiniteRecord.maxRound : Math.Max(run.round, packet.round);
            int rankPoint = raid ? infiniteRecord.rankPoint : Math.Max(run.rankPoint, packet.rankPoint);
            var packIds = new Dictionary<long, int>();
            InfiniteInfoData season = GetInfiniteSeason();
            for (int i = 0; i < INFINITE_CARD_COUNT; i++)
            {
                resPacket.cards.Add(NewInfiniteCard(season, round));
            }
            InfiniteCard drawn = resPacket.cards[UnityEngine.Random.Range(0, resPacket.cards.Count)];
            resPacket.ratio = drawn.ratio;
            resPacket.reward = NewPack(drawn.item.itemId, drawn.item.amount, packIds);

            if (!raid)
            {
                infiniteRun = null;
                int points = (int)(rankPoint * drawn.ratio / 100f);
                if (points > infiniteRecord.rankPoint)
                {
                    infiniteRecord.rankPoint = points;
                    long roundTime = ParameterData.Find(ParameterEnum.INFINITE_ROUND_TIME);
                    infiniteRecord.costTime = Math.Max(0, roundTime - packet.remineTime);
                }
                infiniteRecord.maxRound = Math.Max(infiniteRecord.maxRound, round);
                SaveInfiniteRecord();
            }
        }
        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// A card: an item of the season's reward for the furthest stage reached (the last reward row
    /// at or below it; InfiniteBattle.BattleRound rounds a stage, as the client counts), and a point
    /// ratio in percent drawn from the season's ratio table (100 when it gives none).
    /// </summary>
    private static InfiniteCard NewInfiniteCard(InfiniteInfoData season, int round)
    {
        InfiniteCard card = new InfiniteCard { ratio = 100 };
        if (season != null && season.rankPointRatio != null)
        {
            var ratios = RollDrops(season.rankPointRatio);
            if (ratios.Count > 0 && ratios[0].Value >= 100)
            {
                card.ratio = ratios[0].Value;
            }
        }
        InfiniteBattleRewardData[] rows = (season != null && season.battleRewardGroup != null) ? season.battleRewardGroup.Where(x => x != null).ToArray() : new InfiniteBattleRewardData[0];
        InfiniteBattleRewardData row = rows.Where(x => x.stage <= round / InfiniteBattle.BattleRound + 1).OrderByDescending(x => x.stage).FirstOrDefault()
            ?? rows.OrderBy(x => x.stage).FirstOrDefault();
        List<KeyValuePair<long, int>> drops = new List<KeyValuePair<long, int>>();
        for (int i = 0; i < 5 && drops.Count == 0 && row != null; i++)
        {
            drops = RollDrops(row.reward);
        }
        KeyValuePair<long, int> drop = drops.Count > 0 ? drops[UnityEngine.Random.Range(0, drops.Count)] : new KeyValuePair<long, int>(ItemId.PURIFY, 1);
        card.item = new ItemAmount { itemId = drop.Key, amount = drop.Value };
        return card;
    }

    #region Purify bingo
    /// <summary>
    /// The boards of the purify table for the player's level (all of them when none fits), in
    /// the table's order, made on first use.
    /// </summary>
    private List<Packet.InfiniteBingo> GetInfiniteBingos()
    {
        StartInfiniteSeason();
        if (infiniteBingos == null)
        {
            InfinitePurifyData[] datas = TeldatiaModuleManager.dataModule.LoadSourceData<InfinitePurifyData>() ?? new InfinitePurifyData[0];
            int level = TeldatiaModuleManager.dataModule.playerService.Level;
            List<InfinitePurifyData> boards = datas.Where(x => x.minLv <= level && level <= x.maxLv).ToList();
            if (boards.Count == 0)
            {
                boards = datas.ToList();
            }
            infiniteBingos = boards.OrderBy(x => x.id).Select(x => new Packet.InfiniteBingo { id = x.id, linkCount = 0, detail = 0 }).ToList();
        }
        return infiniteBingos;
    }

    /// <summary>
    /// The full lines of a board: rows, columns and both diagonals.
    /// </summary>
    private static int CountBingoLinks(int detail)
    {
        Func<int, int, bool> cleared = (row, col) => (detail & (1 << (row * BINGO_SIDE + col))) != 0;
        int links = 0;
        for (int i = 0; i < BINGO_SIDE; i++)
        {
            if (Enumerable.Range(0, BINGO_SIDE).All(j => cleared(i, j)))
            {
                links++;
            }
            if (Enumerable.Range(0, BINGO_SIDE).All(j => cleared(j, i)))
            {
                links++;
            }
        }
        if (Enumerable.Range(0, BINGO_SIDE).All(j => cleared(j, j)))
        {
            links++;
        }
        if (Enumerable.Range(0, BINGO_SIDE).All(j => cleared(j, BINGO_SIDE - 1 - j)))
        {
            links++;
        }
        return links;
    }

    private IEnumerator OnBingoInitPacket(InfinitePurifyInitPacket packet)
    {
        InfinitePurifyInitPacketRes resPacket = new InfinitePurifyInitPacketRes();
        resPacket.bingos.AddRange(GetInfiniteBingos().Select(x => CopyOf(x)));
        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// Purifies times cells of a board (by its place in the list, as InfiniteBattleService sends
    /// it), each for INFINITE_PURIFY_REQUIRE_COUNT purify items that the client takes itself. Every
    /// cell gives the board's purify drops; every link reward whose line count is newly reached
    /// is added. The reward window only shows them, so the server puts them in the bag.
    /// </summary>
    private IEnumerator OnBingoPacket(InfinitePurifyPacket packet)
    {
        InfinitePurifyPacketRes resPacket = new InfinitePurifyPacketRes();
        List<Packet.InfiniteBingo> bingos = GetInfiniteBingos();
        Packet.InfiniteBingo bingo = (packet.bingosId >= 0 && packet.bingosId < bingos.Count) ? bingos[packet.bingosId] : null;
        InfinitePurifyData purify = bingo == null ? null : FindData<InfinitePurifyData>(x => x.id == bingo.id);
        int cost = packet.times * (int)ParameterData.Find(ParameterEnum.INFINITE_PURIFY_REQUIRE_COUNT);
        int cells = BINGO_SIDE * BINGO_SIDE;
        List<int> free = bingo == null ? new List<int>() : Enumerable.Range(0, cells).Where(i => (bingo.detail & (1 << i)) == 0).ToList();

        if (bingo == null || purify == null)
        {
            resPacket.errorCode = INFINITE_ERROR_BOARD_NOT_FOUND;
        }
        else if (packet.times <= 0 || GetItemAmount(ItemId.PURIFY) < cost)
        {
            resPacket.errorCode = INFINITE_ERROR_COST_NOT_ENOUGH;
        }
        else if (free.Count == 0)
        {
            resPacket.errorCode = INFINITE_ERROR_BOARD_FULL;
        }
        else
        {
            resPacket.errorCode = 0;
            var rewards = new List<KeyValuePair<long, int>>();
            int oldLinks = bingo.linkCount;
            for (int i = 0; i < packet.times && free.Count > 0; i++)
            {
                int cell = free[UnityEngine.Random.Range(0, free.Count)];
                free.Remove(cell);
                bingo.detail |= 1 << cell;
                resPacket.index.Add(cell);
                rewards.AddRange(RollDrops(purify.purifyReward));
            }
            bingo.linkCount = CountBingoLinks(bingo.detail);
            if (purify.begonLinkReward != null)
            {
                foreach (InfiniteBigonLinkRewardData link in purify.begonLinkReward.Where(x => x != null && x.link > oldLinks && x.link <= bingo.linkCount))
                {
                    resPacket.newRewardLink++;
                    if (link.rewardGroup != null)
                    {
                        rewards.AddRange(link.rewardGroup.Where(x => x != null && x.item != null).Select(x => new KeyValuePair<long, int>(x.item.id, x.amount)));
                    }
                }
            }
            resPacket.linkCount = bingo.linkCount;
            var merged = rewards.GroupBy(x => x.Key).Select(x => new KeyValuePair<long, int>(x.Key, x.Sum(y => y.Value)));
            resPacket.reward = NewAcquisition(merged, new Dictionary<long, int>());
            GrantToBag(resPacket.reward);
            SaveInfiniteRecord();
        }
        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }
    #endregion
}

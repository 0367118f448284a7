using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Packet;
using static Constants;

/// <summary>
/// Angel Eye: the map of an open country (CountryData) whose tiles the player's partners cleanse
/// on a timer, paid with purify items (ANGEL_EYE_PURIFY_TICKET_COST);
/// what a cleansed tile reveals by the chances of the country level's AngelEyeData (gift, gold
/// chest, nothing, and in the rest monsters and the two mines); speeding a timer up with clear
/// tickets or diamonds; the rewards of tiles and mines; and the bosses of monster tiles, whose HP
/// carries over between fights. The server's clock is the server time the client syncs to.
/// </summary>
public partial class VirtualServer : INetwork
{
    private const int ANGEL_EYE_ERROR_COUNTRY_NOT_OPEN = -191501;
    private const int ANGEL_EYE_ERROR_GRID_NOT_FOUND = -191502;
    private const int ANGEL_EYE_ERROR_GRID_BUSY = -191503;
    private const int ANGEL_EYE_ERROR_PARTNER_BUSY = -191504;
    /// <summary>
    /// The two AngelEyeService tells apart: the cost is lacking, and no partner joins the fight.
    /// </summary>
    private const int ANGEL_EYE_ERROR_COST_NOT_ENOUGH = -191505;
    private const int ANGEL_EYE_ERROR_PARTNER_NOT_JOIN = -191506;
    private const int ANGEL_EYE_ERROR_NOT_FINISHED = -191507;
    private const int ANGEL_EYE_ERROR_PARTNER_LIMIT = -191508;
    private const int ANGEL_EYE_ERROR_NO_BATTLE = -191509;
    private const int ANGEL_EYE_ERROR_ALREADY_FINISHED = -191510;

    /// <summary>
    /// AngelEyeSpeedUpPacket.type: paid with clear tickets, or with diamonds.
    /// </summary>
    private const int ANGEL_EYE_SPEED_UP_TICKET = 0;
    private const int ANGEL_EYE_SPEED_UP_SHOP_COIN = 1;

    /// <summary>
    /// A grid's id when nothing stands on it (a cleared tile).
    /// </summary>
    private const long ANGEL_EYE_NO_ID = -1;

    /// <summary>
    /// The map is kept between runs under this PlayerPrefs key prefix.
    /// </summary>
    private const string ANGEL_EYE_KEY = "virtual_server_angel_eye_";

    private bool angelEyeLoaded;
    private long angelEyeCountryId = -1;
    private Dictionary<int, AngelEyeGrid> angelEyeGrids = new Dictionary<int, AngelEyeGrid>();
    private Dictionary<int, long> angelEyeBossHp = new Dictionary<int, long>();
    private int angelEyeExploreCount;
    private long angelEyeBattleId;
    private int angelEyeBattleIndex = -1;

    #region Map
    /// <summary>
    /// Reads the map back from the last run on the first request.
    /// </summary>
    private void LoadAngelEye()
    {
        if (angelEyeLoaded)
        {
            return;
        }
        angelEyeLoaded = true;
        long countryId;
        angelEyeCountryId = long.TryParse(PlayerPrefs.GetString(ANGEL_EYE_KEY + "country", "-1"), out countryId) ? countryId : -1;
        angelEyeExploreCount = PlayerPrefs.GetInt(ANGEL_EYE_KEY + "explore_count", 0);
        angelEyeGrids.Clear();
        AngelEyeGetGridPacketRes grids = LoadRecord<AngelEyeGetGridPacketRes>(ANGEL_EYE_KEY + "grids");
        if (grids != null)
        {
            foreach (AngelEyeGrid grid in grids.gridDatas)
            {
                angelEyeGrids[grid.index] = grid;
            }
        }
        angelEyeBossHp.Clear();
        foreach (string entry in SplitRecord(PlayerPrefs.GetString(ANGEL_EYE_KEY + "boss_hp", string.Empty)))
        {
            string[] parts = entry.Split(':');
            int index;
            long hp;
            if (parts.Length == 2 && int.TryParse(parts[0], out index) && long.TryParse(parts[1], out hp))
            {
                angelEyeBossHp[index] = hp;
            }
        }
    }

    private void SaveAngelEye()
    {
        PlayerPrefs.SetString(ANGEL_EYE_KEY + "country", angelEyeCountryId.ToString());
        PlayerPrefs.SetInt(ANGEL_EYE_KEY + "explore_count", angelEyeExploreCount);
        // The grids are kept as the reply that carries them.
        AngelEyeGetGridPacketRes grids = new AngelEyeGetGridPacketRes();
        grids.gridDatas.AddRange(angelEyeGrids.Values.OrderBy(x => x.index));
        SaveRecord(ANGEL_EYE_KEY + "grids", grids);
        PlayerPrefs.SetString(ANGEL_EYE_KEY + "boss_hp", string.Join("\n", angelEyeBossHp.Select(x => x.Key + ":" + x.Value).ToArray()));
        PlayerPrefs.Save();
    }

    private static CountryData GetAngelEyeCountry(long countryId)
    {
        return FindData<CountryData>(x => x.id == countryId);
    }

    /// <summary>
    /// Whether a tile of the chosen country's map can be cleansed: on the map, and not part of a
    /// large node.
    /// </summary>
    private bool IsAngelEyeTile(int index)
    {
        CountryData country = GetAngelEyeCountry(angelEyeCountryId);
        Dictionary<int, MissionGridDetail> map = country == null ? null : country.GetMapData();
        MissionGridDetail detail;
        if (map == null || !map.TryGetValue(index, out detail) || detail.GridType <= -10)
        {
            return false;
        }
        if (detail.NodeID > 0)
        {
            NodeData node = FindData<NodeData>(x => x.id == detail.NodeID);
            if (node != null && node.IsNodeType_Large())
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// The row of AngelEyeData for the country's level: the highest level at or below it.
    /// </summary>
    private AngelEyeData GetAngelEyeData()
    {
        AngelEyeData[] datas = TeldatiaModuleManager.dataModule.LoadSourceData<AngelEyeData>();
        if (datas == null || datas.Length == 0)
        {
            return null;
        }
        CountryData country = GetAngelEyeCountry(angelEyeCountryId);
        int level = country == null ? 0 : country.level;
        return datas.Where(x => x.level <= level).OrderByDescending(x => x.level).FirstOrDefault()
            ?? datas.OrderBy(x => x.level).First();
    }

    /// <summary>
    /// The missions of the chosen country that end with a boss: the monsters its tiles hide.
    /// </summary>
    private List<MissionData> GetAngelEyeBossMissions()
    {
        CountryData country = GetAngelEyeCountry(angelEyeCountryId);
        if (country == null || country.nodeGroup == null)
        {
            return new List<MissionData>();
        }
        return country.nodeGroup.Where(x => x != null && x.missionListGroup != null)
            .SelectMany(x => x.missionListGroup)
            .Where(x => x != null && x.missionGroup != null)
            .SelectMany(x => x.missionGroup)
            .Where(x => x != null && x.battle != null && x.battle.bossInfo != null)
            .ToList();
    }

    private static long GetAngelEyeBossHpMax(MissionData mission)
    {
        return (mission == null || mission.battle == null || mission.battle.bossInfo == null) ? 0 : mission.battle.bossInfo.hp;
    }

    /// <summary>
    /// What a cleansed tile reveals: a gift, a gold chest or nothing by the AngelEyeData chances
    /// (in percent); the rest of the hundred goes in equal parts to a monster (when the country
    /// has one) and the two mines.
    /// </summary>
    private AngelEyeGrid RevealAngelEyeGrid(int index)
    {
        AngelEyeData data = GetAngelEyeData();
        List<MissionData> bosses = GetAngelEyeBossMissions();
        int gift = data == null ? 1 : Math.Max(0, data.giftPr);
        int chest = data == null ? 0 : Math.Max(0, data.goldenChestPr);
        int nothing = data == null ? 0 : Math.Max(0, data.nothingPr);
        int rest = Math.Max(0, 100 - gift - chest - nothing);
        int share = rest / (bosses.Count > 0 ? 3 : 2);
        int[] weights = { gift, chest, nothing, bosses.Count > 0 ? share : 0, share, share };
        AngelEyeService.AngelEyeGridType[] types =
        {
            AngelEyeService.AngelEyeGridType.Gift,
            AngelEyeService.AngelEyeGridType.GoldChest,
            AngelEyeService.AngelEyeGridType.None_Event,
            AngelEyeService.AngelEyeGridType.Monster,
            AngelEyeService.AngelEyeGridType.Mine_Money,
            AngelEyeService.AngelEyeGridType.Mine_ShopCoin
        };
        int pick = PickWeighted(weights);
        AngelEyeService.AngelEyeGridType type = pick < 0 ? AngelEyeService.AngelEyeGridType.None_Event : types[pick];

        AngelEyeGrid grid = new AngelEyeGrid { index = index, id = ANGEL_EYE_NO_ID, time = 0, type = (int)type };
        switch (type)
        {
            case AngelEyeService.AngelEyeGridType.Monster:
                MissionData mission = bosses[UnityEngine.Random.Range(0, bosses.Count)];
                grid.id = mission.id;
                angelEyeBossHp[index] = GetAngelEyeBossHpMax(mission);
                break;
            case AngelEyeService.AngelEyeGridType.Mine_Money:
            case AngelEyeService.AngelEyeGridType.Mine_ShopCoin:
                grid.time = ServerNow + ParameterData.Find(ParameterEnum.ANGEL_EYE_TREASURE_SPEND_TIME) * 60000L;
                break;
        }
        return grid;
    }

    /// <summary>
    /// The reward of a revealed tile: a mine's silver or diamonds (AngelEyeData's amounts), the
    /// silver of an empty tile, or the drops of a gift or gold chest (the country's boss missions'
    /// drops where the table gives none).
    /// </summary>
    private Package NewAngelEyeReward(AngelEyeGrid grid)
    {
        AngelEyeData data = GetAngelEyeData();
        var rewards = new List<KeyValuePair<long, int>>();
        switch ((AngelEyeService.AngelEyeGridType)grid.type)
        {
            case AngelEyeService.AngelEyeGridType.Mine_Money:
                if (data != null)
                {
                    rewards.Add(new KeyValuePair<long, int>(ItemId.MONEY, UnityEngine.Random.Range(data.sliverCoinAmountMin, Math.Max(data.sliverCoinAmountMin, data.sliverCoinAmountMax) + 1)));
                }
                break;
            case AngelEyeService.AngelEyeGridType.Mine_ShopCoin:
                if (data != null)
                {
                    rewards.Add(new KeyValuePair<long, int>(ItemId.SHOP_COIN, UnityEngine.Random.Range(data.diamondAmountMin, Math.Max(data.diamondAmountMin, data.diamondAmountMax) + 1)));
                }
                break;
            case AngelEyeService.AngelEyeGridType.None_Event:
                if (data != null)
                {
                    rewards.Add(new KeyValuePair<long, int>(ItemId.MONEY, data.nothingSliver));
                }
                break;
            case AngelEyeService.AngelEyeGridType.Gift:
            case AngelEyeService.AngelEyeGridType.GoldChest:
                DropData drop = data == null ? null : (grid.type == (int)AngelEyeService.AngelEyeGridType.Gift ? data.giftDrop : data.goldenChestDrop);
                if (drop == null)
                {
                    List<MissionData> bosses = GetAngelEyeBossMissions();
                    drop = bosses.Count > 0 ? bosses[UnityEngine.Random.Range(0, bosses.Count)].battle.drop : null;
                }
                rewards.AddRange(RollDrops(drop));
                break;
        }
        var merged = rewards.Where(x => x.Value > 0).GroupBy(x => x.Key).Select(x => new KeyValuePair<long, int>(x.Key, x.Sum(y => y.Value)));
        return new Package
        {
            packageId = grid.index,
            acquisition = NewAcquisition(merged, new Dictionary<long, int>())
        };
    }

    /// <summary>
    /// The purify items a cleansing costs, as its window shows: ANGEL_EYE_PURIFY_TICKET_COST
    /// (AngelEyeExploreCost is the mine explore's, MineService.GetExploreCost).
    /// </summary>
    private int GetAngelEyeStartCost()
    {
        return AngelEyeConst.START_CLEANSING_COST_AMOUNT;
    }

    private AngelEyeGrid GetAngelEyeGridAt(int index)
    {
        AngelEyeGrid grid;
        return angelEyeGrids.TryGetValue(index, out grid) ? grid : null;
    }

    private void ClearAngelEyeGrid(AngelEyeGrid grid)
    {
        grid.id = ANGEL_EYE_NO_ID;
        grid.time = 0;
        grid.type = (int)AngelEyeService.AngelEyeGridType.Clear;
        angelEyeBossHp.Remove(grid.index);
    }
    #endregion

    /// <summary>
    /// Chooses the country whose map is explored; a new map starts with every tile under fog, and
    /// the old one is left as it was (the same country chosen again keeps its map).
    /// </summary>
    private IEnumerator OnAngelEyeSelectCountryPacket(AngelEyeSelectCountryPacket packet)
    {
        LoadAngelEye();
        AngelEyeSelectCountryPacketRes resPacket = new AngelEyeSelectCountryPacketRes();
        CountryData country = GetAngelEyeCountry(packet.countryId);
        if (country == null || country.angelEyeLockStatus != 1)
        {
            resPacket.errorCode = ANGEL_EYE_ERROR_COUNTRY_NOT_OPEN;
        }
        else
        {
            resPacket.errorCode = 0;
            if (packet.countryId != angelEyeCountryId)
            {
                angelEyeCountryId = packet.countryId;
                angelEyeGrids.Clear();
                angelEyeBossHp.Clear();
                angelEyeExploreCount = 0;
            }
        }
        SaveAngelEye();
        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    private IEnumerator OnAngelEyeGetGridPacket(AngelEyeGetGridPacket packet)
    {
        LoadAngelEye();
        AngelEyeGetGridPacketRes resPacket = new AngelEyeGetGridPacketRes { errorCode = 0 };
        resPacket.gridDatas.AddRange(angelEyeGrids.Values.OrderBy(x => x.index).Select(x => CopyOf(x)));
        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// Sends a partner to cleanse a tile under fog, for ANGEL_EYE_PURIFY_TIME minutes, as many at
    /// once as the VIP level allows; the purify items are taken here, as the client does not.
    /// </summary>
    private IEnumerator OnAngelEyeStartPacket(AngelEyeStartPacket packet)
    {
        AngelEyeStartPacketRes resPacket = StartAngelEyeGrid(packet);
        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// A one-touch start sends every idle partner, as many as the free tiles, and pairs the replies by
    /// position: the VIP level's number of cleansing partners binds a single start only.
    /// </summary>
    private AngelEyeStartPacketRes StartAngelEyeGrid(AngelEyeStartPacket packet, bool oneTouch = false)
    {
        LoadAngelEye();
        AngelEyeStartPacketRes resPacket = new AngelEyeStartPacketRes();
        var dataModule = TeldatiaModuleManager.dataModule;
        Partner partner = dataModule.partnerService.GetMyPartnerByID(packet.partnerId);
        int cleansing = angelEyeGrids.Values.Count(x => x.type == (int)AngelEyeService.AngelEyeGridType.Cleansing);
        int cost = GetAngelEyeStartCost();

        if (angelEyeCountryId == -1 || !IsAngelEyeTile(packet.index))
        {
            resPacket.errorCode = ANGEL_EYE_ERROR_GRID_NOT_FOUND;
        }
        else if (angelEyeGrids.ContainsKey(packet.index))
        {
            resPacket.errorCode = ANGEL_EYE_ERROR_GRID_BUSY;
        }
        else if (partner == null || partner.lv < AngelEyeConst.CLEANSING_LV)
        {
            resPacket.errorCode = ANGEL_EYE_ERROR_PARTNER_NOT_JOIN;
        }
        else if (angelEyeGrids.Values.Any(x => x.type == (int)AngelEyeService.AngelEyeGridType.Cleansing && x.id == packet.partnerId))
        {
            resPacket.errorCode = ANGEL_EYE_ERROR_PARTNER_BUSY;
        }
        else if (!oneTouch && cleansing >= dataModule.playerService.vipData.angelEyePurifyPartnerAmount)
        {
            resPacket.errorCode = ANGEL_EYE_ERROR_PARTNER_LIMIT;
        }
        else if (GetItemAmount(ItemId.PURIFY) < cost)
        {
            resPacket.errorCode = ANGEL_EYE_ERROR_COST_NOT_ENOUGH;
        }
        else
        {
            PayFromBag(ItemId.PURIFY, cost);
            angelEyeExploreCount++;
            resPacket.errorCode = 0;
            resPacket.finishTime = ServerNow + ParameterData.Find(ParameterEnum.ANGEL_EYE_PURIFY_TIME) * 60000L;
            angelEyeGrids[packet.index] = new AngelEyeGrid
            {
                index = packet.index,
                id = packet.partnerId,
                time = resPacket.finishTime,
                type = (int)AngelEyeService.AngelEyeGridType.Cleansing
            };
        }
        SaveAngelEye();
        return resPacket;
    }

    /// <summary>
    /// A cleansing whose time is up reveals what the tile hides.
    /// </summary>
    private IEnumerator OnAngelEyeFinishPacket(AngelEyeFinishPacket packet)
    {
        AngelEyeFinishPacketRes resPacket = FinishAngelEyeGrid(packet);
        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    private AngelEyeFinishPacketRes FinishAngelEyeGrid(AngelEyeFinishPacket packet)
    {
        LoadAngelEye();
        AngelEyeFinishPacketRes resPacket = new AngelEyeFinishPacketRes();
        AngelEyeGrid grid = GetAngelEyeGridAt(packet.index);
        if (grid == null || grid.type != (int)AngelEyeService.AngelEyeGridType.Cleansing)
        {
            resPacket.errorCode = ANGEL_EYE_ERROR_GRID_NOT_FOUND;
        }
        else if (grid.time > ServerNow)
        {
            resPacket.errorCode = ANGEL_EYE_ERROR_NOT_FINISHED;
        }
        else
        {
            resPacket.errorCode = 0;
            AngelEyeGrid revealed = RevealAngelEyeGrid(packet.index);
            angelEyeGrids[packet.index] = revealed;
            resPacket.gridData = CopyOf(revealed);
        }
        SaveAngelEye();
        return resPacket;
    }

    /// <summary>
    /// Shortens a cleansing or a mine's dig: each SPEED_UP_TICKET_COST_UNIT clear tickets take
    /// SPEED_UP_TIME_UNIT minutes off (the client sends as many as it has, up to what the rest of
    /// the time needs), or diamonds end it at once at SPEED_UP_SHOP_COIN_COST_UNIT for each unit of
    /// time left. AngelEyeService takes the cost itself.
    /// </summary>
    private IEnumerator OnAngelEyeSpeedUpPacket(AngelEyeSpeedUpPacket packet)
    {
        LoadAngelEye();
        AngelEyeSpeedUpPacketRes resPacket = new AngelEyeSpeedUpPacketRes();
        AngelEyeGrid grid = GetAngelEyeGridAt(packet.index);
        long now = ServerNow;
        float timeUnit = AngelEyeConst.SPEED_UP_TIME_UNIT;
        bool timed = grid != null && (grid.type == (int)AngelEyeService.AngelEyeGridType.Cleansing
            || grid.type == (int)AngelEyeService.AngelEyeGridType.Mine_Money
            || grid.type == (int)AngelEyeService.AngelEyeGridType.Mine_ShopCoin);
        int units = !timed ? 0 : Mathf.CeilToInt(Mathf.CeilToInt((grid.time - now) / 60000f) / timeUnit);

        if (!timed)
        {
            resPacket.errorCode = ANGEL_EYE_ERROR_GRID_NOT_FOUND;
        }
        else if (grid.time <= now)
        {
            resPacket.errorCode = ANGEL_EYE_ERROR_ALREADY_FINISHED;
        }
        else if (packet.type == ANGEL_EYE_SPEED_UP_TICKET)
        {
            int needed = units * AngelEyeConst.SPEED_UP_TICKET_COST_UNIT;
            int tickets = Math.Min(GetItemAmount(ItemId.CD_CLEAR_TICKET), needed);
            int ticketUnit = AngelEyeConst.SPEED_UP_TICKET_COST_UNIT;
            if (tickets < ticketUnit)
            {
                resPacket.errorCode = ANGEL_EYE_ERROR_COST_NOT_ENOUGH;
            }
            else
            {
                resPacket.errorCode = 0;
                grid.time = tickets >= needed ? now : grid.time - (long)(tickets / ticketUnit * timeUnit * 60000f);
                resPacket.gridData = CopyOf(grid);
            }
        }
        else if (packet.type == ANGEL_EYE_SPEED_UP_SHOP_COIN)
        {
            if (GetItemAmount(ItemId.SHOP_COIN) < units * AngelEyeConst.SPEED_UP_SHOP_COIN_COST_UNIT)
            {
                resPacket.errorCode = ANGEL_EYE_ERROR_COST_NOT_ENOUGH;
            }
            else
            {
                resPacket.errorCode = 0;
                grid.time = now;
                resPacket.gridData = CopyOf(grid);
            }
        }
        else
        {
            resPacket.errorCode = ANGEL_EYE_ERROR_COST_NOT_ENOUGH;
        }
        SaveAngelEye();
        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// Takes what a revealed tile holds and clears it: a gift or an empty tile at once, a gold
    /// chest for a key (else its diamonds), a mine once its dig is done. AngelEyeService takes
    /// the chest's cost and the view puts the reward in the bag.
    /// </summary>
    private IEnumerator OnAngelEyeGetRewardPacket(AngelEyeGetRewardPacket packet)
    {
        AngelEyeGetRewardPacketRes resPacket = GetAngelEyeGridReward(packet);
        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    private AngelEyeGetRewardPacketRes GetAngelEyeGridReward(AngelEyeGetRewardPacket packet)
    {
        LoadAngelEye();
        AngelEyeGetRewardPacketRes resPacket = new AngelEyeGetRewardPacketRes();
        AngelEyeGrid grid = GetAngelEyeGridAt(packet.index);
        AngelEyeService.AngelEyeGridType type = grid == null ? AngelEyeService.AngelEyeGridType.None : (AngelEyeService.AngelEyeGridType)grid.type;
        bool mine = type == AngelEyeService.AngelEyeGridType.Mine_Money || type == AngelEyeService.AngelEyeGridType.Mine_ShopCoin;

        if (type != AngelEyeService.AngelEyeGridType.Gift && type != AngelEyeService.AngelEyeGridType.None_Event
            && type != AngelEyeService.AngelEyeGridType.GoldChest && !mine)
        {
            resPacket.errorCode = ANGEL_EYE_ERROR_GRID_NOT_FOUND;
        }
        else if (mine && grid.time > ServerNow)
        {
            resPacket.errorCode = ANGEL_EYE_ERROR_NOT_FINISHED;
        }
        else if (type == AngelEyeService.AngelEyeGridType.GoldChest
            && GetItemAmount(ItemId.ANGEL_EYE_GOLD_CHEST_KEY) < AngelEyeConst.GOLD_CHEST_OPEN_NEED_KEY_AMOUNT
            && GetItemAmount(ItemId.SHOP_COIN) < AngelEyeConst.GOLD_CHEST_OPEN_NEED_SHOP_COIN_AMOUNT)
        {
            resPacket.errorCode = ANGEL_EYE_ERROR_COST_NOT_ENOUGH;
        }
        else
        {
            resPacket.errorCode = 0;
            resPacket.rewards = NewAngelEyeReward(grid);
            ClearAngelEyeGrid(grid);
            resPacket.gridDatas = CopyOf(grid);
        }
        SaveAngelEye();
        return resPacket;
    }

    /// <summary>
    /// One touch sends the idle partners to free tiles, one a tile, in the order asked; the first
    /// start refused ends the batch with its error.
    /// </summary>
    private IEnumerator OnAngelEyeOneTouchStartPacket(AngelEyeOneTouchStartPacket packet)
    {
        AngelEyeOneTouchStartPacketRes resPacket = new AngelEyeOneTouchStartPacketRes();
        // All or none: the purify items for every tile first.
        if (GetItemAmount(ItemId.PURIFY) < GetAngelEyeStartCost() * packet.packets.Count)
        {
            resPacket.errorCode = ANGEL_EYE_ERROR_COST_NOT_ENOUGH;
            packet.packets.Clear();
        }
        foreach (AngelEyeStartPacket start in packet.packets)
        {
            AngelEyeStartPacketRes res = StartAngelEyeGrid(start, true);
            if (res.errorCode < 0)
            {
                resPacket.errorCode = res.errorCode;
                break;
            }
            resPacket.packets.Add(res);
        }
        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// One touch ends the cleansings whose time is up and takes at once what needs no more: gifts,
    /// empty tiles and gold chests (mines dig on, monsters wait for their fight).
    /// </summary>
    private IEnumerator OnAngelEyeOneTouchFinishAndGetRewardPacket(AngelEyeOneTouchFinishAndGetRewardPacket packet)
    {
        AngelEyeOneTouchFinishAndGetRewardPacketRes resPacket = new AngelEyeOneTouchFinishAndGetRewardPacketRes();
        foreach (AngelEyeFinishPacket finish in packet.packets)
        {
            AngelEyeFinishPacketRes res = FinishAngelEyeGrid(finish);
            if (res.errorCode < 0)
            {
                continue;
            }
            resPacket.finishPackets.Add(res);
            AngelEyeGetRewardPacketRes reward = GetAngelEyeGridReward(new AngelEyeGetRewardPacket { index = finish.index });
            if (reward.errorCode >= 0)
            {
                resPacket.rewardPackets.Add(reward);
            }
        }
        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// The HP a monster tile's boss has left.
    /// </summary>
    private IEnumerator OnAngelEyeGetBossHPPacket(AngelEyeGetBossHPPacket packet)
    {
        LoadAngelEye();
        AngelEyeGetBossHPPacketRes resPacket = new AngelEyeGetBossHPPacketRes();
        AngelEyeGrid grid = GetAngelEyeGridAt(packet.index);
        if (grid == null || grid.type != (int)AngelEyeService.AngelEyeGridType.Monster)
        {
            resPacket.errorCode = ANGEL_EYE_ERROR_GRID_NOT_FOUND;
        }
        else
        {
            resPacket.errorCode = 0;
            long hp;
            if (!angelEyeBossHp.TryGetValue(packet.index, out hp))
            {
                hp = GetAngelEyeBossHpMax(FindData<MissionData>(x => x.id == grid.id));
                angelEyeBossHp[packet.index] = hp;
            }
            resPacket.bossHp = hp;
        }
        SaveAngelEye();
        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// A fight against a monster tile's boss with the player's partners and, when one is chosen,
    /// a helper's partner. AngelEyeService reads a negative battleId as the error.
    /// </summary>
    private IEnumerator OnAngelEyeBossBattlePacket(AngelEyeBossBattlePacket packet)
    {
        LoadAngelEye();
        AngelEyeBossBattlePacketRes resPacket = new AngelEyeBossBattlePacketRes();
        AngelEyeGrid grid = GetAngelEyeGridAt(packet.index);
        var partnerService = TeldatiaModuleManager.dataModule.partnerService;
        List<long> team = packet.partnerIds.Where(x => x > 0 && partnerService.HasPartner(x)).ToList();

        if (grid == null || grid.type != (int)AngelEyeService.AngelEyeGridType.Monster)
        {
            resPacket.battleId = ANGEL_EYE_ERROR_GRID_NOT_FOUND;
        }
        else if (team.Count == 0)
        {
            resPacket.battleId = ANGEL_EYE_ERROR_PARTNER_NOT_JOIN;
        }
        else
        {
            angelEyeBattleId++;
            angelEyeBattleIndex = packet.index;
            resPacket.battleId = angelEyeBattleId;
            resPacket.rivalPartnerInfo = GetBattleHelperInfo(packet.battleHelperId);
        }
        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// Keeps the HP the boss was left with. A beaten boss clears its tile and gives its mission's
    /// drops and silver, with the full-star bonus.
    /// </summary>
    private IEnumerator OnAngelEyeBossBattleResultPacket(AngelEyeBossBattleResultPacket packet)
    {
        LoadAngelEye();
        AngelEyeBossBattleResultPacketRes resPacket = new AngelEyeBossBattleResultPacketRes();
        AngelEyeGrid grid = GetAngelEyeGridAt(packet.index);
        if (packet.battleId != angelEyeBattleId || packet.index != angelEyeBattleIndex || grid == null
            || grid.type != (int)AngelEyeService.AngelEyeGridType.Monster)
        {
            resPacket.errorCode = ANGEL_EYE_ERROR_NO_BATTLE;
        }
        else
        {
            resPacket.errorCode = 0;
            angelEyeBattleIndex = -1;
            MissionData mission = FindData<MissionData>(x => x.id == grid.id);
            var packIds = new Dictionary<long, int>();
            resPacket.rewards = new Package { packageId = (int)packet.battleId, acquisition = new Acquisition() };
            resPacket.threeStartTreasure = new Acquisition();
            long hp = Math.Max(0, packet.bossRemainHp);
            angelEyeBossHp[packet.index] = hp;
            if (hp <= 0)
            {
                var rewards = new List<KeyValuePair<long, int>>();
                if (mission != null && mission.battle != null)
                {
                    rewards.AddRange(RollDrops(mission.battle.drop));
                    if (mission.battle.dropSliverCoin > 0)
                    {
                        rewards.Add(new KeyValuePair<long, int>(ItemId.MONEY, mission.battle.dropSliverCoin));
                    }
                    if (mission.battle.fullStarBonus != null && mission.battle.fullStarBonusAmount > 0)
                    {
                        resPacket.threeStartTreasure = NewAcquisition(new[] { new KeyValuePair<long, int>(mission.battle.fullStarBonus.id, mission.battle.fullStarBonusAmount) }, packIds);
                    }
                }
                var merged = rewards.GroupBy(x => x.Key).Select(x => new KeyValuePair<long, int>(x.Key, x.Sum(y => y.Value)));
                resPacket.rewards.acquisition = NewAcquisition(merged, packIds);
                // All three stars: the boss is beaten.
                resPacket.rank = 7;
                ClearAngelEyeGrid(grid);
            }
        }
        SaveAngelEye();
        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }
}

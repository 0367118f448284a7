using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Packet;
using static Constants;

/// <summary>
/// Mines (MineService): the player's two treasure mines, one of silver and one of diamonds. Mining
/// starts a dig of ANGEL_EYE_TREASURE_SPEND_TIME minutes whose output is the AngelEyeData amount of
/// the chosen country's level; the reward is taken once the dig is done, and the mine is free to dig
/// again. The player's friends guard the mines; a rival the server makes owns the mine an explore
/// finds, guarded by one of his players until a robbing battle beats it, and then robbed freely for
/// a part of its output.
/// </summary>
public partial class VirtualServer : INetwork
{
    private const int MINE_ERROR_NOT_FOUND = -192701;
    private const int MINE_ERROR_MINING = -192702;
    private const int MINE_ERROR_NOT_FINISHED = -192703;
    private const int MINE_ERROR_NO_GUARDER = -192704;
    private const int MINE_ERROR_NO_ROB_MINE = -192705;
    private const int MINE_ERROR_GUARDED = -192706;
    private const int MINE_ERROR_NO_BATTLE = -192707;
    private const int MINE_ERROR_COST_NOT_ENOUGH = -192708;

    /// <summary>
    /// A robbery takes this share (in percent) of the rival mine's output.
    /// </summary>
    private const int MINE_ROB_PERCENT = 20;

    /// <summary>
    /// Mine.type: a silver mine, a diamond mine (as the Angel Eye tiles' types, which the mine rows read).
    /// </summary>
    private const int MINE_TYPE_MONEY = (int)AngelEyeService.AngelEyeGridType.Mine_Money;
    private const int MINE_TYPE_SHOP_COIN = (int)AngelEyeService.AngelEyeGridType.Mine_ShopCoin;

    /// <summary>
    /// The mines are kept between runs under this PlayerPrefs key.
    /// </summary>
    private const string MINE_KEY = "virtual_server_mines";

    private List<Mine> mines;

    /// <summary>
    /// The rival's mine the last explore found, the HP its guarders have left by position, the
    /// explores and robberies done, the robbing battle being fought, and the diary of the robberies.
    /// </summary>
    private Mine robMine;
    private Dictionary<int, List<PartnerHP>> robGuarderHp = new Dictionary<int, List<PartnerHP>>();
    private int robExploreTimes;
    private int robbedTimes;
    private long robBattleId;
    private List<Diary> diarys = new List<Diary>();

    private List<Mine> LoadMines()
    {
        if (mines == null)
        {
            AngelEyeGetAllMinePacketRes record = LoadRecord<AngelEyeGetAllMinePacketRes>(MINE_KEY);
            mines = record != null && record.mines.Count > 0 ? record.mines : new List<Mine>
            {
                new Mine { mineId = 1, mineSerial = 1, type = MINE_TYPE_MONEY },
                new Mine { mineId = 2, mineSerial = 2, type = MINE_TYPE_SHOP_COIN }
            };
        }
        return mines;
    }

    private void SaveMines()
    {
        AngelEyeGetAllMinePacketRes record = new AngelEyeGetAllMinePacketRes();
        record.mines.AddRange(LoadMines());
        SaveRecord(MINE_KEY, record);
    }

    private IEnumerator OnAngelEyeGetAllMinePacket(AngelEyeGetAllMinePacket packet)
    {
        AngelEyeGetAllMinePacketRes resPacket = new AngelEyeGetAllMinePacketRes();
        resPacket.mines.AddRange(LoadMines().Select(CopyOf));
        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    private IEnumerator OnAngelEyeGetMinePacket(AngelEyeGetMinePacket packet)
    {
        AngelEyeGetMinePacketRes resPacket = new AngelEyeGetMinePacketRes();
        Mine mine = LoadMines().FirstOrDefault(x => x.mineId == packet.mineId);
        resPacket.errorCode = mine == null ? MINE_ERROR_NOT_FOUND : 0;
        resPacket.mine = CopyOf(mine);
        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// Starts a dig on an idle mine.
    /// </summary>
    private IEnumerator OnAngelEyeMiningPacket(AngelEyeMiningPacket packet)
    {
        AngelEyeMiningPacketRes resPacket = new AngelEyeMiningPacketRes();
        Mine mine = LoadMines().FirstOrDefault(x => x.mineId == packet.mineId);
        if (mine == null)
        {
            resPacket.errorCode = MINE_ERROR_NOT_FOUND;
        }
        else if (mine.finishTime > 0)
        {
            resPacket.errorCode = MINE_ERROR_MINING;
        }
        else
        {
            LoadAngelEye();
            AngelEyeData data = GetAngelEyeData();
            mine.output = data == null ? 0 : (mine.type == MINE_TYPE_MONEY ? data.sliverCoinAmountMin : data.diamondAmountMin);
            // The clock's own value at least, so that a dig of no length still reads as started.
            mine.finishTime = Math.Max(1, ServerNow + ParameterData.Find(ParameterEnum.ANGEL_EYE_TREASURE_SPEND_TIME) * 60000L);
            resPacket.errorCode = 0;
            resPacket.mine = CopyOf(mine);
            SaveMines();
        }
        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// Pays a finished dig's output and leaves the mine idle. MineService puts the reward in the bag.
    /// </summary>
    private IEnumerator OnAngelEyeGetMineRewardPacket(AngelEyeGetMineRewardPacket packet)
    {
        AngelEyeGetMineRewardPacketRes resPacket = new AngelEyeGetMineRewardPacketRes();
        Mine mine = LoadMines().FirstOrDefault(x => x.mineId == packet.mineId);
        if (mine == null)
        {
            resPacket.errorCode = MINE_ERROR_NOT_FOUND;
        }
        else if (mine.finishTime <= 0 || mine.finishTime > ServerNow)
        {
            resPacket.errorCode = MINE_ERROR_NOT_FINISHED;
        }
        else
        {
            resPacket.errorCode = 0;
            resPacket.reward = NewAcquisition(mine.type == MINE_TYPE_MONEY ? ItemId.MONEY : ItemId.SHOP_COIN, mine.output);
            mine.finishTime = 0;
            mine.output = 0;
            SaveMines();
        }
        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// The diary of the player's mines: the player's own robberies, newest first (robberies by other
    /// players this single-player server has none of).
    /// </summary>
    private IEnumerator OnAngelEyeGetDiaryPacket(AngelEyeGetDiaryPacket packet)
    {
        AngelEyeGetDiaryPacketRes resPacket = new AngelEyeGetDiaryPacketRes();
        resPacket.diarys.AddRange(diarys.Select(CopyOf));
        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// The players who may guard a mine: the player's friends (the guild page has none here).
    /// </summary>
    private IEnumerator OnAngelEyeGetGuarderInfoPacket(AngelEyeGetGuarderInfoPacket packet)
    {
        AngelEyeGetGuarderInfoPacketRes resPacket = new AngelEyeGetGuarderInfoPacketRes();
        if (packet.type == 0)
        {
            resPacket.guarders.AddRange(friends.Select(x => new GuarderInfo { id = x.id, name = x.name, lv = x.playerLv, leaderId = x.partnerId }));
        }
        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// A friend guards one of the player's mines at a position, in place of the one there.
    /// </summary>
    private IEnumerator OnAngelEyeSetGuarderPacket(AngelEyeSetGuarderPacket packet)
    {
        AngelEyeSetGuarderPacketRes resPacket = new AngelEyeSetGuarderPacketRes();
        Mine mine = LoadMines().FirstOrDefault(x => x.mineId == packet.mineId);
        Friend friend = friends.FirstOrDefault(x => x.id == packet.guarderId);
        if (mine == null)
        {
            resPacket.errorCode = MINE_ERROR_NOT_FOUND;
        }
        else if (friend == null)
        {
            resPacket.errorCode = MINE_ERROR_NO_GUARDER;
        }
        else
        {
            Guarder guarder = new Guarder { locate = packet.locate, name = friend.name, lv = friend.playerLv };
            guarder.leader = new LeaderPartnerDisplay { leaderId = friend.partnerId, leaderStar = friend.partnerStarRank, treasureId = -1, holyTreasureId = -1 };
            guarder.partners.Add(new Partner { id = friend.partnerId, lv = friend.partnerLv, starRank = friend.partnerStarRank, treasureSid = -1, holyTreasureSid = -1 });
            mine.guarders.RemoveAll(x => x.locate == packet.locate);
            mine.guarders.Add(guarder);
            SaveMines();
            resPacket.guarder = CopyOf(guarder);
        }
        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// The robbing page: the rival mine found, the explores and robberies done.
    /// </summary>
    private IEnumerator OnAngelEyeRobGetMinePacket(AngelEyeRobGetMinePacket packet)
    {
        AngelEyeRobGetMinePacketRes resPacket = new AngelEyeRobGetMinePacketRes
        {
            exploreTimes = robExploreTimes,
            robbedTimes = robbedTimes,
            mines = CopyOf(robMine)
        };
        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// Finds a rival's digging mine, guarded at the left by one of his players; refused without the
    /// explore's tickets (MineService.GetExploreCost), which the client takes itself.
    /// </summary>
    private IEnumerator OnAngelEyeExploreMinePacket(AngelEyeExploreMinePacket packet)
    {
        AngelEyeExploreMinePacketRes resPacket = new AngelEyeExploreMinePacketRes();
        if (GetItemAmount(ItemId.EXPAND_TICKET) < MineService.GetExploreCost(robExploreTimes))
        {
            resPacket.errorCode = MINE_ERROR_COST_NOT_ENOUGH;
            yield return new WaitForSeconds(0.1f);
            AddPacket(resPacket);
            yield break;
        }
        LoadAngelEye();
        AngelEyeData data = GetAngelEyeData();
        ServerRival owner = NewServerRival(GetPlayerTeamLevel(), 0);
        ServerRival guard = NewServerRival(GetPlayerTeamLevel(), 0);
        int type = UnityEngine.Random.Range(MINE_TYPE_MONEY, MINE_TYPE_SHOP_COIN + 1);
        robMine = new Mine
        {
            mineId = (int)(ServerNow % 100000000),
            type = type,
            exploerMineOwnerName = owner.info.nickname,
            output = data == null ? 0 : (type == MINE_TYPE_MONEY ? data.sliverCoinAmountMin : data.diamondAmountMin),
            finishTime = ServerNow + ParameterData.Find(ParameterEnum.ANGEL_EYE_TREASURE_SPEND_TIME) * 60000L
        };
        Guarder guarder = new Guarder { locate = 0, name = guard.info.nickname, lv = guard.info.playerLv, power = guard.info.power };
        guarder.leader = new LeaderPartnerDisplay { leaderId = guard.info.leaderId, leaderStar = guard.team.partnerDatas[0].starRank, treasureId = -1, holyTreasureId = -1 };
        guarder.partners.AddRange(guard.team.partnerDatas);
        robMine.guarders.Add(guarder);
        robGuarderHp.Clear();
        robGuarderHp[0] = guard.team.partnerDatas.Select(x => new PartnerHP { partnerId = x.id, HP = Mathf.Max(1, (int)GetRivalAbility(x, guard.team).hp) }).ToList();
        robExploreTimes++;
        resPacket.mine = CopyOf(robMine);
        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// The HP the rival mine's guarder at a position has left; none when no one guards there.
    /// </summary>
    private IEnumerator OnAngelEyeGetRobMineGuarderHpPacket(AngelEyeGetRobMineGuarderHpPacket packet)
    {
        AngelEyeGetRobMineGuarderHpPacketRes resPacket = new AngelEyeGetRobMineGuarderHpPacketRes();
        List<PartnerHP> hps;
        if (robMine == null)
        {
            resPacket.errorCode = MINE_ERROR_NO_ROB_MINE;
        }
        else if (robGuarderHp.TryGetValue(packet.locate, out hps))
        {
            resPacket.guarderHpList.AddRange(hps.Select(CopyOf));
        }
        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// Robs an unguarded rival mine: its share of the output, and the mine is gone.
    /// </summary>
    private IEnumerator OnAngelEyeRobMineFreeBattlePacket(AngelEyeRobMineFreeBattlePacket packet)
    {
        AngelEyeRobMineFreeBattlePacketRes resPacket = new AngelEyeRobMineFreeBattlePacketRes();
        if (robMine == null)
        {
            resPacket.errorCode = MINE_ERROR_NO_ROB_MINE;
        }
        else if (robMine.guarders.Count > 0)
        {
            resPacket.errorCode = MINE_ERROR_GUARDED;
        }
        else
        {
            int amount = Math.Max(1, robMine.output * MINE_ROB_PERCENT / 100);
            resPacket.reward = NewAcquisition(robMine.type == MINE_TYPE_MONEY ? ItemId.MONEY : ItemId.SHOP_COIN, amount);
            AddRobDiary(amount);
            robbedTimes++;
            robMine = null;
        }
        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// Keeps a robbery of the rival's mine in the diary (diaryType 1: the player robbed), with the
    /// mine's type, by which Diary names what was taken.
    /// </summary>
    private void AddRobDiary(int amount)
    {
        diarys.Insert(0, new Diary { diaryType = 1, mineType = robMine.type, mineSerial = robMine.mineSerial, playerName = robMine.exploerMineOwnerName, amount = amount, time = ServerNow });
    }

    /// <summary>
    /// A robbing battle against the guarder at a position who still stands, with the player's own
    /// partners, for the rob's tickets (MineService.GetRobCost), which the server takes.
    /// </summary>
    private IEnumerator OnAngelEyeRobMineBattlePacket(AngelEyeRobMineBattlePacket packet)
    {
        AngelEyeRobMineBattlePacketRes resPacket = new AngelEyeRobMineBattlePacketRes();
        List<PartnerHP> hps;
        var partnerService = TeldatiaModuleManager.dataModule.partnerService;
        int cost = TeldatiaModuleManager.dataModule.mineService.GetRobCost();
        if (robMine == null || !robGuarderHp.TryGetValue(packet.attackGuarderLocate, out hps) || !hps.Any(x => x.HP > 0))
        {
            resPacket.errorCode = MINE_ERROR_NO_ROB_MINE;
        }
        else if (packet.partnerIds.Count == 0 || packet.partnerIds.Any(x => partnerService.GetMyPartnerByID(x) == null))
        {
            resPacket.errorCode = MINE_ERROR_NO_GUARDER;
        }
        else if (GetItemAmount(ItemId.EXPAND_TICKET) < cost)
        {
            resPacket.errorCode = MINE_ERROR_COST_NOT_ENOUGH;
        }
        else
        {
            PayFromBag(ItemId.EXPAND_TICKET, cost);
            robBattleId = ServerNow;
            resPacket.battleId = robBattleId;
        }
        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// The robbing battle's HP changes of the guarders; a guarder with no HP left leaves the mine.
    /// The battle is a robbery in the diary, of nothing taken: the mine's output is taken by the
    /// free robbery once no guarder is left.
    /// </summary>
    private IEnumerator OnAngelEyeRobMineBattleResultPacket(AngelEyeRobMineBattleResultPacket packet)
    {
        AngelEyeRobMineBattlePacketResultRes resPacket = new AngelEyeRobMineBattlePacketResultRes();
        if (robMine == null || robBattleId == 0)
        {
            resPacket.errorCode = MINE_ERROR_NO_BATTLE;
        }
        else
        {
            robBattleId = 0;
            AddRobDiary(0);
            foreach (var guarderHp in robGuarderHp.ToList())
            {
                foreach (PartnerHP hp in guarderHp.Value)
                {
                    hp.HP = Math.Max(0, hp.HP + packet.guarderHpList.Where(x => x.partnerId == hp.partnerId).Sum(x => x.HP));
                }
                if (guarderHp.Value.All(x => x.HP <= 0))
                {
                    robGuarderHp.Remove(guarderHp.Key);
                    robMine.guarders.RemoveAll(x => x.locate == guarderHp.Key);
                }
            }
        }
        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }
}

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Packet;
using MemberClass = Packet.LeagueMemberInfo.LeagueMemberClass;
using TimeState = Packet.LeagueBattleGetBattleOpenStatePacketRes.LeagueTimeState;

/// <summary>
/// The league battle (territory war) server. NetworkModule switches to a VirtualServer of its own
/// for it, so what the war keeps is shared by every instance: the player's league signs up, then
/// fights on the TerritoryWarData grids against one league the server pairs it with. A war is held
/// every day: sign-up until LEAGUE_WAR_PAIR_HOUR, pairing until LEAGUE_WAR_OPEN_HOUR, the fight
/// until LEAGUE_WAR_END_HOUR. The player's league is the one the account's league service holds.
/// </summary>
public partial class VirtualServer : INetwork
{
    /// <summary>
    /// War answers: no league, not the sign-up time, signed up already, not the president; not
    /// fighting now (the client reloads the grids); too few WP; a grid not joined to one of the
    /// league's; the league did not sign up for this war.
    /// </summary>
    private const int LEAGUE_WAR_ERROR_NO_LEAGUE = -420101;
    private const int LEAGUE_WAR_ERROR_NOT_JOIN_TIME = -420102;
    private const int LEAGUE_WAR_ERROR_JOINED = -420103;
    private const int LEAGUE_WAR_ERROR_NOT_PRESIDENT = -420104;
    private const int LEAGUE_WAR_ERROR_NOT_FIGHTING = -420109;
    private const int LEAGUE_WAR_ERROR_WP = -421101;
    private const int LEAGUE_WAR_ERROR_NOT_LINKED = -421104;
    private const int LEAGUE_WAR_ERROR_NOT_JOINED = -421503;

    /// <summary>
    /// Buying WP: no BuyWpData row, too few shop coins (the code the client shows).
    /// </summary>
    private const int BUY_WP_ERROR_NO_DATA = -300601;
    private const int BUY_WP_ERROR_COIN_NOT_ENOUGH = -300602;

    private const int LEAGUE_WAR_PAIR_HOUR = 19;
    private const int LEAGUE_WAR_OPEN_HOUR = 20;
    private const int LEAGUE_WAR_END_HOUR = 22;

    /// <summary>
    /// The league the server pairs the player's with.
    /// </summary>
    private const int LEAGUE_WAR_RIVAL_ID = -1;
    private const string LEAGUE_WAR_RIVAL_NAME = "敵方公會";

    /// <summary>
    /// One day's war of the player's league: signed up, the grids (the first row the league's
    /// start, the last the rival's), the flags, the player's WP, score and WP bought.
    /// </summary>
    private class LeagueWar
    {
        public DateTime day;
        public int leagueId;
        public bool joined;
        public LeagueBattleGridInitPacketRes grids;
        public int wp;
        public DateTime lastAddWp;
        public int wpBought;
        public int score;
        public int breakCount;
    }

    private static LeagueWar leagueWar;

    private static LeagueWar GetLeagueWar()
    {
        var leagueService = TeldatiaModuleManager.dataModule.leagueService;
        DateTime today = TeldatiaModuleManager.timeModule.Now.Date;
        if (leagueWar == null || leagueWar.day != today || leagueWar.leagueId != leagueService.LeagueId)
        {
            leagueWar = new LeagueWar
            {
                day = today,
                leagueId = leagueService.LeagueId,
                wp = (int)ParameterData.Find(ParameterEnum.TERRITORYWAR_WP_LIMIT),
                lastAddWp = TeldatiaModuleManager.timeModule.Now
            };
        }
        AddLeagueWarWp(leagueWar);
        return leagueWar;
    }

    private static DateTime LeagueWarTime(int hour)
    {
        return TeldatiaModuleManager.timeModule.Now.Date.AddHours(hour);
    }

    private static TimeState GetLeagueWarState()
    {
        DateTime now = TeldatiaModuleManager.timeModule.Now;
        return now < LeagueWarTime(LEAGUE_WAR_PAIR_HOUR) ? TimeState.Join
            : now < LeagueWarTime(LEAGUE_WAR_OPEN_HOUR) ? TimeState.Pair
            : now < LeagueWarTime(LEAGUE_WAR_END_HOUR) ? TimeState.Fight : TimeState.Over;
    }

    /// <summary>
    /// WP comes back by TERRITORYWAR_WP_ADD every TERRITORYWAR_WP_ADD_TIME seconds up to the limit.
    /// </summary>
    private static void AddLeagueWarWp(LeagueWar war)
    {
        int limit = (int)ParameterData.Find(ParameterEnum.TERRITORYWAR_WP_LIMIT);
        long seconds = ParameterData.Find(ParameterEnum.TERRITORYWAR_WP_ADD_TIME);
        DateTime now = TeldatiaModuleManager.timeModule.Now;
        if (seconds <= 0 || war.wp >= limit)
        {
            war.lastAddWp = now;
            return;
        }
        int times = (int)((now - war.lastAddWp).TotalSeconds / seconds);
        war.lastAddWp = war.lastAddWp.AddSeconds(times * seconds);
        war.wp = Math.Min(limit, war.wp + times * (int)ParameterData.Find(ParameterEnum.TERRITORYWAR_WP_ADD));
    }

    private static LeagueBattleLeagueData NewLeagueWarLeagueData()
    {
        var dataModule = TeldatiaModuleManager.dataModule;
        return new LeagueBattleLeagueData
        {
            leagueName = dataModule.leagueService.LeagueName,
            isLeader = dataModule.leagueService.SelfClass == MemberClass.PRESIDENT,
            leaguePartnerId = dataModule.playerService.playerIconID
        };
    }

    /// <summary>
    /// The war's grids: each TerritoryWarData row, the first held by the player's league and the
    /// last by the rival, which also holds the one before it with a defending team.
    /// </summary>
    private LeagueBattleGridInitPacketRes NewLeagueWarGrids()
    {
        var dataModule = TeldatiaModuleManager.dataModule;
        int leagueId = dataModule.leagueService.LeagueId;
        List<int> ids = (dataModule.LoadSourceData<TerritoryWarData>() ?? new TerritoryWarData[0]).Select(x => (int)x.id).OrderBy(x => x).ToList();
        LeagueBattleGridInitPacketRes grids = new LeagueBattleGridInitPacketRes { errorCode = 0 };
        LeagueBattleGridLeague mine = new LeagueBattleGridLeague { leagueSid = leagueId, leagueName = dataModule.leagueService.LeagueName, showPartnerId = dataModule.playerService.playerIconID, presidentSid = dataModule.leagueService.SelfClass == MemberClass.PRESIDENT ? dataModule.playerService.playerId : 0 };
        LeagueBattleGridLeague rival = new LeagueBattleGridLeague { leagueSid = LEAGUE_WAR_RIVAL_ID, leagueName = LEAGUE_WAR_RIVAL_NAME };
        foreach (int id in ids)
        {
            LeagueBattleGridInfo grid = new LeagueBattleGridInfo { gridId = id, flagIndex = -1 };
            if (id == ids.First())
            {
                grid.occupyLeagueSid = leagueId;
                mine.startGridIndex.Add(id);
            }
            else if (id == ids.Last())
            {
                grid.occupyLeagueSid = LEAGUE_WAR_RIVAL_ID;
                rival.startGridIndex.Add(id);
            }
            else if (ids.Count > 2 && id == ids[ids.Count - 2])
            {
                grid.occupyLeagueSid = LEAGUE_WAR_RIVAL_ID;
                AddLeagueWarRivalTeam(grids, grid);
            }
            grids.gridInfo.Add(grid);
        }
        grids.leagueInfo.Add(mine);
        grids.leagueInfo.Add(rival);
        grids.leaguePlayer.Add(new LeagueBattleGridPlayer { leagueSid = leagueId, playerId = dataModule.playerService.playerId, playerName = dataModule.playerService.Nickname });
        return grids;
    }

    /// <summary>
    /// The rival league's defending team on a grid it holds: two partners of a server-made player
    /// (as the arena's rivals, at about the player's team level), who joins the war's players.
    /// </summary>
    private void AddLeagueWarRivalTeam(LeagueBattleGridInitPacketRes grids, LeagueBattleGridInfo grid)
    {
        ServerRival rival = NewServerRival(GetPlayerTeamLevel(), 0);
        grids.leaguePlayer.Add(new LeagueBattleGridPlayer { leagueSid = LEAGUE_WAR_RIVAL_ID, playerId = rival.info.id, playerName = rival.info.nickname });
        LeagueBattleGridTeam team = new LeagueBattleGridTeam { gridIndex = grid.gridId, playerId = rival.info.id, teamId = rival.info.id, totalPower = rival.info.partnerPower.Take(2).Sum() };
        team.usePartnerId.AddRange(rival.info.partnerId.Take(2));
        grid.gridTeam.Add(team);
    }

    /// <summary>
    /// Whether a grid touches one the league holds, on the hex map GridMapModel lays out.
    /// </summary>
    private static bool IsLeagueWarGridLinked(LeagueWar war, int gridIndex)
    {
        var map = new Assets.Scripts.LeagueBattle.Model.GridMapModel();
        return map.GetNeighbors(gridIndex).Any(n => war.grids.gridInfo.Any(g => g.gridId == n.gridIndex && g.occupyLeagueSid == war.leagueId));
    }

    /// <summary>
    /// The battle server's login: a player whose league has reached LEAGUE_FUNTION_OPEN_TERRITORYWAR.
    /// </summary>
    private IEnumerator OnLoginBattleServerPacket(LoginBattleServerPacket packet)
    {
        var leagueService = TeldatiaModuleManager.dataModule.leagueService;
        LoginBattleServerPacketRes resPacket = new LoginBattleServerPacketRes();
        resPacket.erroeCode = leagueService.LeagueId <= 0 || leagueService.LeagueLevel < ParameterData.Find(ParameterEnum.LEAGUE_FUNTION_OPEN_TERRITORYWAR) ? LEAGUE_WAR_ERROR_NO_LEAGUE : 0;

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// Today's war times; once today's war is over, the sign-up time is tomorrow's, the next one.
    /// </summary>
    private IEnumerator OnLeagueWarOpenStatePacket(LeagueBattleGetBattleOpenStatePacket packet)
    {
        LeagueWar war = GetLeagueWar();
        var timeModule = TeldatiaModuleManager.timeModule;
        LeagueBattleGetBattleOpenStatePacketRes resPacket = new LeagueBattleGetBattleOpenStatePacketRes
        {
            errorCode = 0,
            joinTime = timeModule.ConvertToServerTime(LeagueWarTime(GetLeagueWarState() == TimeState.Over ? 24 : 0)),
            pairTime = timeModule.ConvertToServerTime(LeagueWarTime(LEAGUE_WAR_PAIR_HOUR)),
            openTime = timeModule.ConvertToServerTime(LeagueWarTime(LEAGUE_WAR_OPEN_HOUR)),
            endTime = timeModule.ConvertToServerTime(LeagueWarTime(LEAGUE_WAR_END_HOUR)),
            isJoin = war.joined,
            leagueMoney = TeldatiaModuleManager.dataModule.leagueService.Foundation,
            state = GetLeagueWarState(),
            leagueData = NewLeagueWarLeagueData()
        };

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// The president signs the league up during the sign-up time, once.
    /// </summary>
    private IEnumerator OnLeagueBattleJoinBattlePacket(LeagueBattleJoinBattlePacket packet)
    {
        LeagueWar war = GetLeagueWar();
        LeagueBattleJoinBattlePacketRes resPacket = new LeagueBattleJoinBattlePacketRes();
        if (war.leagueId <= 0)
        {
            resPacket.errorCode = LEAGUE_WAR_ERROR_NO_LEAGUE;
        }
        else if (GetLeagueWarState() != TimeState.Join)
        {
            resPacket.errorCode = LEAGUE_WAR_ERROR_NOT_JOIN_TIME;
        }
        else if (war.joined)
        {
            resPacket.errorCode = LEAGUE_WAR_ERROR_JOINED;
        }
        else if (TeldatiaModuleManager.dataModule.leagueService.SelfClass != MemberClass.PRESIDENT)
        {
            resPacket.errorCode = LEAGUE_WAR_ERROR_NOT_PRESIDENT;
        }
        else
        {
            resPacket.errorCode = 0;
            war.joined = true;
            war.grids = NewLeagueWarGrids();
        }

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    private IEnumerator OnLeagueBattleGridInitPacket(LeagueBattleGridInitPacket packet)
    {
        LeagueWar war = GetLeagueWar();
        LeagueBattleGridInitPacketRes resPacket = war.joined ? CopyOf(war.grids) : new LeagueBattleGridInitPacketRes { errorCode = LEAGUE_WAR_ERROR_NOT_JOINED };

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// The war's ranking: the player, the league and the rival; the league wins an ended war
    /// holding more grids than the rival.
    /// </summary>
    private IEnumerator OnLeagueBattleGetRankingPacket(LeagueBattleGetRankingPacket packet)
    {
        LeagueWar war = GetLeagueWar();
        var dataModule = TeldatiaModuleManager.dataModule;
        LeagueBattleGetRankingPacketRes resPacket = new LeagueBattleGetRankingPacketRes
        {
            errorCode = 0,
            sortNumber = war.joined ? 1 : 0,
            myLeagueData = NewLeagueWarLeagueData(),
            pkLeagueData = new LeagueBattleLeagueData { leagueName = LEAGUE_WAR_RIVAL_NAME },
            finalResult = LeagueBattleGetRankingPacketRes.FinalResult.TIE,
            fightingDate = TeldatiaModuleManager.timeModule.ConvertToServerTime(LeagueWarTime(LEAGUE_WAR_OPEN_HOUR))
        };
        if (war.joined)
        {
            resPacket.playerResultList.Add(new LeagueBattleRankData
            {
                rank = 1,
                leaderPartnerId = dataModule.playerService.playerIconID,
                playerName = dataModule.playerService.Nickname,
                playerLv = dataModule.playerService.Level,
                leagueName = dataModule.leagueService.LeagueName,
                score = war.score,
                breakTeamNumber = war.breakCount
            });
            int held = war.grids.gridInfo.Count(x => x.occupyLeagueSid == war.leagueId);
            int rivalHeld = war.grids.gridInfo.Count(x => x.occupyLeagueSid == LEAGUE_WAR_RIVAL_ID);
            if (GetLeagueWarState() == TimeState.Over && held != rivalHeld)
            {
                resPacket.finalResult = held > rivalHeld ? LeagueBattleGetRankingPacketRes.FinalResult.WIN : LeagueBattleGetRankingPacketRes.FinalResult.LOSE;
            }
        }

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    private IEnumerator OnLeagueBattleGetWpPacket(LeagueBattleGetWpPacket packet)
    {
        LeagueWar war = GetLeagueWar();
        LeagueBattleGetWpPacketRes resPacket = new LeagueBattleGetWpPacketRes
        {
            wpAmount = war.wp,
            nextRecoverTime = TeldatiaModuleManager.timeModule.ConvertToServerTime(war.lastAddWp.AddSeconds(ParameterData.Find(ParameterEnum.TERRITORYWAR_WP_ADD_TIME)))
        };

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// The WP recovery tickets that FightBuyWpView offers (TICKET_ID_WP_RECOVER_*).
    /// </summary>
    private static bool IsWpRecoverTicket(long itemId)
    {
        return itemId == ParameterData.Find(ParameterEnum.TICKET_ID_WP_RECOVER_SMALL)
            || itemId == ParameterData.Find(ParameterEnum.TICKET_ID_WP_RECOVER_MEDIUN)
            || itemId == ParameterData.Find(ParameterEnum.TICKET_ID_WP_RECOVER_BIG);
    }

    /// <summary>
    /// Buys WP with shop coins by the BuyWpData row of the war's next purchase (the last row once
    /// past them).
    /// </summary>
    private IEnumerator OnBuyWpPacket(BuyWpPacket packet)
    {
        LeagueWar war = GetLeagueWar();
        BuyWpData[] rows = (TeldatiaModuleManager.dataModule.LoadSourceData<BuyWpData>() ?? new BuyWpData[0]).OrderBy(x => x.id).ToArray();
        BuyWpData row = rows.Length == 0 ? null : rows[Math.Min(war.wpBought, rows.Length - 1)];
        BuyWpPacketRes resPacket = new BuyWpPacketRes();
        if (row == null)
        {
            resPacket.errorCode = BUY_WP_ERROR_NO_DATA;
        }
        else if (GetItemAmount(Constants.ItemId.SHOP_COIN) < row.shopCoin)
        {
            resPacket.errorCode = BUY_WP_ERROR_COIN_NOT_ENOUGH;
        }
        else
        {
            resPacket.errorCode = 0;
            PayFromBag(Constants.ItemId.SHOP_COIN, row.shopCoin);
            war.wp += row.wp + row.plusWp;
            war.wpBought++;
        }
        resPacket.wpAmount = war.wp;
        resPacket.shopCoinLast = GetItemAmount(Constants.ItemId.SHOP_COIN);

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// A team acts on a grid during the fight: announcing an attack locks it (the grid must touch
    /// one the league holds), attacking costs the grid's wpCostAttack, and a won result takes the
    /// grid for the league and scores TERRITORYWAR_MVP_SCORE_LAND. An attack on a rival team (PVP)
    /// is judged here: the attacking partners' battle power against the team's.
    /// </summary>
    private IEnumerator OnLeagueBattleSetGridAtkPacket(LeagueBattleSetGridAtkPacket packet)
    {
        LeagueWar war = GetLeagueWar();
        LeagueBattleSetGridAtkPacketRes resPacket = new LeagueBattleSetGridAtkPacketRes();
        LeagueBattleGridInfo grid = war.grids == null ? null : war.grids.gridInfo.FirstOrDefault(x => x.gridId == packet.gridIndex);
        TerritoryWarData data = TeldatiaModuleManager.dataModule.LoadSourceData<TerritoryWarData>().FirstOrDefault(x => x.id == packet.gridIndex);
        int action = packet.action;
        bool attack = action == (int)Assets.Scripts.LeagueBattle.Model.LeagueAtkAction.GridAtk;
        LeagueBattleGridUpdatePacketBc taken = null;
        LeagueBattleGridTeam rivalTeam = !attack || grid == null || grid.occupyLeagueSid == war.leagueId ? null : grid.gridTeam.FirstOrDefault(x => x.teamId == packet.teamId);
        var partnerService = TeldatiaModuleManager.dataModule.partnerService;
        if (!war.joined || grid == null || data == null || GetLeagueWarState() != TimeState.Fight)
        {
            resPacket.errorCode = LEAGUE_WAR_ERROR_NOT_FIGHTING;
        }
        else if (grid.occupyLeagueSid != war.leagueId && !IsLeagueWarGridLinked(war, grid.gridId))
        {
            resPacket.errorCode = LEAGUE_WAR_ERROR_NOT_LINKED;
        }
        else if (attack && war.wp < data.wpCostAttack)
        {
            resPacket.errorCode = LEAGUE_WAR_ERROR_WP;
        }
        else
        {
            resPacket.errorCode = 0;
            bool won = packet.result;
            if (rivalTeam != null)
            {
                resPacket.myResult = new LeagueBattlePvpResultPower { totalBasic = (partnerService.partners ?? new Partner[0]).Where(x => packet.partnerId.Contains(x.id)).Sum(x => partnerService.GetMyPartnerTotalAbility(x).battlePower) };
                resPacket.pkResult = new LeagueBattlePvpResultPower { totalBasic = rivalTeam.totalPower };
                won = resPacket.myResult.totalBasic > resPacket.pkResult.totalBasic;
            }
            // An attack reports the fight's result (the monster beaten, or the rival team as judged); the other actions succeed.
            resPacket.result = !attack || won;
            if (attack)
            {
                war.wp -= data.wpCostAttack;
            }
            if ((attack || action == (int)Assets.Scripts.LeagueBattle.Model.LeagueAtkAction.GridResult) && won && grid.occupyLeagueSid != war.leagueId)
            {
                grid.occupyLeagueSid = war.leagueId;
                grid.gridTeam.Clear();
                LeagueBattleGridTeam team = new LeagueBattleGridTeam { gridIndex = grid.gridId, playerId = TeldatiaModuleManager.dataModule.playerService.playerId, teamId = packet.teamId };
                team.usePartnerId.AddRange(packet.partnerId);
                grid.gridTeam.Add(team);
                war.score += (int)ParameterData.Find(ParameterEnum.TERRITORYWAR_MVP_SCORE_LAND);
                war.breakCount++;
                // The league's map learns the grid taken from the grid update broadcast.
                war.grids.actionIndex++;
                taken = new LeagueBattleGridUpdatePacketBc { actionIndex = war.grids.actionIndex };
                taken.action.Add(new LeagueBattleGridAction { gridInfo = CopyOf(grid), actionType = action, actionResult = 1, actionPlayerId = TeldatiaModuleManager.dataModule.playerService.playerId, actionPlayerScore = war.score, rivalPlayerId = rivalTeam != null ? rivalTeam.playerId : 0 });
                taken.leagueInfo.AddRange(war.grids.leagueInfo.Select(x => CopyOf(x)));
            }
        }
        resPacket.wpAmount = war.wp;
        resPacket.lastRecoverTime = TeldatiaModuleManager.timeModule.ConvertToServerTime(war.lastAddWp);

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
        if (taken != null)
        {
            AddPacket(taken);
        }
    }

    /// <summary>
    /// A grid's state and the teams on it.
    /// </summary>
    private IEnumerator OnLeagueBattleGetGridStatePacket(LeagueBattleGetGridStatePacket packet)
    {
        LeagueWar war = GetLeagueWar();
        LeagueBattleGridInfo grid = war.grids == null ? null : war.grids.gridInfo.FirstOrDefault(x => x.gridId == packet.gridIndex);
        TerritoryWarData data = TeldatiaModuleManager.dataModule.LoadSourceData<TerritoryWarData>().FirstOrDefault(x => x.id == packet.gridIndex);
        LeagueBattleGetGridStatePacketRes resPacket = new LeagueBattleGetGridStatePacketRes();
        if (!war.joined || grid == null || data == null)
        {
            resPacket.errorCode = LEAGUE_WAR_ERROR_NOT_FIGHTING;
        }
        else
        {
            resPacket.errorCode = 0;
            resPacket.gridData = new LeagueBattleGridData { gridIndex = grid.gridId, missionId = data.pveMissionId, teamNumbers = data.teamNumbers, type = data.type, coolTime = grid.cooldownTime, powerPlusPercent = grid.gridAtkCount };
            foreach (LeagueBattleGridTeam team in grid.gridTeam)
            {
                LeagueBattleGridPlayer player = war.grids.leaguePlayer.FirstOrDefault(x => x.playerId == team.playerId);
                LeagueBattleTeamData teamData = new LeagueBattleTeamData { teamId = team.teamId, playerName = player != null ? player.playerName : string.Empty, own = team.playerId == TeldatiaModuleManager.dataModule.playerService.playerId, totalPower = team.totalPower };
                teamData.partnerIds.AddRange(team.usePartnerId);
                resPacket.teamData.Add(teamData);
            }
        }

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// The president plants a flag on a grid the league holds; the league learns it from the flag
    /// broadcast.
    /// </summary>
    private IEnumerator OnLeagueBattleSetFlagPacket(LeagueBattleSetFlagPacket packet)
    {
        LeagueWar war = GetLeagueWar();
        LeagueBattleGridInfo grid = war.grids == null ? null : war.grids.gridInfo.FirstOrDefault(x => x.gridId == packet.gridIndex);
        LeagueBattleSetFlagPacketRes resPacket = new LeagueBattleSetFlagPacketRes();
        if (!war.joined || grid == null || GetLeagueWarState() != TimeState.Fight)
        {
            resPacket.errorCode = LEAGUE_WAR_ERROR_NOT_FIGHTING;
        }
        else if (grid.occupyLeagueSid != war.leagueId)
        {
            resPacket.errorCode = LEAGUE_WAR_ERROR_NOT_LINKED;
        }
        else
        {
            resPacket.errorCode = 0;
            LeagueBattleGridLeague league = war.grids.leagueInfo.First(x => x.leagueSid == war.leagueId);
            while (league.flagGridIndex.Count <= packet.flagIndex)
            {
                league.flagGridIndex.Add(-1);
            }
            league.flagGridIndex[packet.flagIndex] = grid.gridId;
            grid.flagIndex = packet.flagIndex;
        }

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
        if (resPacket.errorCode == 0)
        {
            AddPacket(new LeagueBattleFlagBcPacket { flagIndex = packet.flagIndex, gridIndex = packet.gridIndex });
        }
    }

    /// <summary>
    /// The power of each of the player's partners, which the war's teams fight with.
    /// </summary>
    private IEnumerator OnLeagueBattleGetInitialPartnerPacket(LeagueBattleGetInitialPartnerPacket packet)
    {
        var partnerService = TeldatiaModuleManager.dataModule.partnerService;
        LeagueBattleGetInitialPartnerPacketRes resPacket = new LeagueBattleGetInitialPartnerPacketRes { errorCode = 0 };
        foreach (Partner partner in partnerService.partners ?? new Partner[0])
        {
            resPacket.partnerPower.Add(new LeagueBattlePartnerPower { partnerId = partner.id, partnerPower = partnerService.GetMyPartnerTotalAbility(partner).battlePower });
        }

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }
}

/*
 * Builds the two arena teams inside one coroutine. Attacker partners are looked up by the IDs the
 * arena service returns, created as player-group heroes and kept in prepHeros, which Attackers
 * exposes. Defenders come from the arena service's defend team, are created with the enemy
 * equipment, treasure, star and research data, and are stored in Defenders. Both teams get AI
 * chosen by job type and are left paused and inactive with model size 2, and InitTeam is notified
 * only after both teams exist. The class also moves the camera off a dying hero and strips buffs
 * from both teams.
 */
using System.Collections;
using System.Collections.Generic;

using System.Linq;
using UnityEngine;

using Assets.Scripts.Battle.Controller.ActorPackage;

using Assets.Scripts.Battle.Event;
using Assets.Scripts.Battle.Model;
using Packet;

public class ArenaBattleActorManager : ActorManager
{
    /// <summary>
    /// Starts as three empty slots; CreateTeamRoutine replaces it with an array sized to the defend
    /// team.
    /// </summary>
    public Hero[] Defenders = new Hero[3];

    public Hero[] Attackers
    {
        get { return prepHeros; }
    }

    public override IEnumerator CreateTeamRoutine(Packet.Partner[] pteam = null)
    {
        IArenaService arenaService = TeldatiaModuleManager.dataModule.arenaService;

        long[] teamId = arenaService.GetAttackTeamIds();

        Partner[] attackTeam = new Partner[teamId.Length];
        // An ID with no matching partner leaves a null slot, so attackTeam indices stay aligned
        // with teamId.
        for (int i = 0; i < attackTeam.Length; i++)
        {
            Partner p = TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerByID(teamId[i]);
            if (p == null) continue;
            attackTeam[i] = p;
        }

        Hero[] heros = new Hero[teamId.Length];
        // Each creation coroutine is awaited before the loop moves on, so heroes are created one
        // at a time in slot order and null partner slots stay null in heros.
        for (int i = 0; i < attackTeam.Length; i++)
        {
            if (attackTeam[i] == null) continue;
            int id = NextID();
            yield return StartCoroutine(CreateHeroRoutine(true, attackTeam[i], id, null, null, null, 0, null, false, x =>
            {
                x.group = GroupType.Player;
                x.InitAI(GetAiData(x));
                heros[i] = x;
            }));
        }

        // The first slot becomes the used hero; it is null when the first attack ID had no
        // partner.
        SetUseHero(heros[0]);
        prepHeros = heros;

        // prepHeros is assigned before this call, so the lock step receives the finished attacker
        // array.
        yield return StartCoroutine(CreatOurHeroLock(prepHeros));

        for (int i = 0; i < heros.Length; i++)
        {
            if (heros[i] == null) continue;
            // Heroes stay paused and hidden until ArenaBattleStageManager places and activates
            // them.
            heros[i].model.size = 2;
            heros[i].Pause();
            heros[i].gameObject.SetActive(false);
        }


        Partner[] defendTeam = arenaService.GetDefendTeam();

        heros = new Hero[defendTeam.Length];
        for (int i = 0; i < defendTeam.Length; i++)
        {
            if (defendTeam[i] == null) continue;
            int id = NextID();
            // Unlike attackers, defenders are built with the enemy's equipment, treasures, holy
            // treasures, star sum and research list taken from the arena service.
            yield return StartCoroutine(CreateHeroRoutine(false, defendTeam[i], id, arenaService.EnemyEquips, arenaService.EnemyTreasures, arenaService.EnemyHolyTreasures, arenaService.EnemyStarSum, arenaService.EnemyLeagueResearchList, false, x =>
            {
                x.group = 2;
                x.InitAI(GetAiData(x));
                heros[i] = x;
            }));
        }

        Defenders = heros;
        for (int i = 0; i < heros.Length; i++)
        {
            if (heros[i] == null) continue;
            heros[i].model.size = 2;
            heros[i].Pause();
            heros[i].gameObject.SetActive(false);
        }

        notify(MvEventArgs.GetInstance(MvEventArgs.Action.InitTeam));
    }

    /// <summary>
    /// Maps the hero's job type id to an AI group (1 to 101, 2 and 3 to 102) and returns every
    /// AIData row of that group. Any other job id keeps aiGroup at -1, so only rows whose aiGroup
    /// is -1 are returned, possibly none.
    /// </summary>
    private AIData[] GetAiData(Hero hero)
    {
        var jobType = hero.GetPartnerData().jobType;
        var aiGroup = -1;
        switch (jobType.id)
        {
            case 1:
                aiGroup = 101;
                break;
            case 2:
                aiGroup = 102;
                break;
            case 3:
                aiGroup = 102;
                break;
        }
        var aiDataAll = TeldatiaModuleManager.dataModule.LoadSourceData<AIData>();
        return aiDataAll.Where(x => x.aiGroup == aiGroup).ToArray();
    }

    /// <summary>
    /// Marks the dead hero on the arena icons first. If the camera was following that hero, the
    /// camera moves to the last living attacker in prepHeros order, or null if none is alive. It
    /// always returns null, so no replacement hero is handed back.
    /// </summary>
    public override Hero GetNextCanHero(Hero DieHero)
    {
        ((ArenaBattleView)BattleView.instance).SetHeroDieUI(DieHero);
        if (CameraManager.instance.actor == DieHero)
        {
            Hero attackHero = null;
            foreach (var hero in prepHeros)
            {
                if (hero != null && !hero.IsDie())
                {
                    attackHero = hero;
                }
            }
            CameraManager.instance.EnableMoving(attackHero);
        }
        return null;
    }


    /// <summary>
    /// Null slots in either team are skipped.
    /// </summary>
    public void RemoveAllHeroBuff()
    {
        foreach (var attacker in prepHeros)
        {
            if (attacker != null) attacker.GetModel().RemoveAllBuff();
        }
        foreach (var defender in Defenders)
        {
            if (defender != null) defender.GetModel().RemoveAllBuff();
        }
    }
}

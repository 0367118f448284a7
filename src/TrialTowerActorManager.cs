/*
 * Builds both trial-tower battle teams from the trial service and adjusts hero switching so
 * defenders are managed here. Attackers are created one at a time and kept in prepHeros, with
 * icons filled and the first hero made active. Defenders are reordered living before dead, created
 * with enemy gear, indexed after attackers and stored in Defenders. The team-init event and the
 * per-model notification hooks are sent only after Defenders is assigned. ChangeHero and
 * GetNextCanHero defer to the base class for group 1 and handle group 2 through Defenders.
 */
using Assets.Scripts.Battle.Controller;
using Assets.Scripts.Battle.Controller.ActorPackage;
using Assets.Scripts.Battle.Event;
using Assets.Scripts.Battle.Model;
using System.Collections;
using System.Linq;
using UnityEngine;

public class TrialTowerActorManager : ActorManager
{
    /// <summary>
    /// Replaced as a whole in CreateTeamRoutine, after which its length equals the defend team's
    /// length.
    /// </summary>
    public Hero[] Defenders = new Hero[3];

    public Hero[] Attackers
    {
        get { return prepHeros; }
    }

    /// <summary>
    /// The pteam argument is not used; both teams come from the trial service.
    /// </summary>
    public override IEnumerator CreateTeamRoutine(Packet.Partner[] pteam = null)
    {
        // 隊伍的
        var dataModule = TeldatiaModuleManager.dataModule;
        var attackTeam = dataModule.trialService.AttackTeam;
        var heros = new Hero[attackTeam.Length];
        for (int i = 0; i < attackTeam.Length; i++)
        {
            if (attackTeam[i] == null) { continue; }
            var id = NextID();
            // Each creation is awaited before the next starts. The callback stores the hero at its
            // source index, so null gaps in the team stay aligned with the icon slots.
            yield return StartCoroutine(ActorManager.instance.CreateHeroRoutine(true, attackTeam[i], id, null, null, null, 0, null, false, hero =>
            {
                hero.group = 1;
                // Type 1 and type 2 AI sets are both attached to attackers, while defenders get
                // only type 2.
                var friendAi = GetAiData(hero.GetParacleteData(), 1);
                var atkAi = GetAiData(hero.GetParacleteData(), 2);
                hero.InitAiData(friendAi, atkAi, OutSideData.ControlType);

                heros[i] = hero;
            }));
        }
        SetUseHero(heros[0]);
        prepHeros = heros;
        yield return StartCoroutine(CreatOurHeroLock(heros));

        var friend = ((TrialTowerBattleView)BattleView.instance).actorUI.friendIcon;
        friend.gameObject.SetActive(false);
        var icons = ((TrialTowerBattleView)BattleView.instance).actorUI.icons;
        // Icons are indexed by hero position, so the icon array must be at least as long as the
        // attack team.
        for (int i = 0; i < heros.Length; i++)
        {
            if (heros[i] == null)
            {
                icons[i].gameObject.SetActive(false);
                continue;
            }
            heros[i].index = i;
            heros[i].gameObject.SetActive(false);
            icons[i].UpdateHeroIcon(heros[i]);
            heros[i].model.size = 2;
        }

        // 防守隊的
        var defendTeam = dataModule.trialService.DefendTeam;
        heros = new Hero[defendTeam.Length];
        var enemyEquips = dataModule.trialService.EnemyEquips;
        var enemyTreasures = dataModule.trialService.EnemyTreasures;
        var enemyHolyTreasures = dataModule.trialService.EnemyHolyTreasures;
        var enemyStarSum = dataModule.trialService.EnemyStarSum;
        var enemyLeagueResearchList = dataModule.trialService.EnemyLeagueResearchList;
        var defendTeamHpList = dataModule.trialService.DefendTeamHpList;
        // Reordering happens only if someone is dead. Example: HP list A:0, B:50, C:20 becomes B,
        // C, A. The team is then rebuilt from the HP list, so its length follows that list and ids
        // not found in the team become null.
        var deadList = defendTeamHpList.Where(x => x.HP <= 0).ToArray();
        if (deadList.Length > 0) //有死亡的夥伴
        {
            //亡騎 sort : 活 => 死
            var sortHP = defendTeamHpList.Where(x => x.HP > 0).ToList();
            sortHP.AddRange(deadList);
            var sortTeam = new Packet.Partner[sortHP.Count];
            for (int i = 0; i < sortHP.Count; i++)
            {
                sortTeam[i] = defendTeam.FirstOrDefault(x => x.id == sortHP[i].partnerId);
            }
            defendTeam = sortTeam;
        }
        for (int i = 0; i < defendTeam.Length; i++)
        {
            if (defendTeam[i] == null)
            {
                continue;
            }

            var id = NextID();
            yield return StartCoroutine(ActorManager.instance.CreateHeroRoutine(false, defendTeam[i], id, enemyEquips, enemyTreasures, enemyHolyTreasures, enemyStarSum, enemyLeagueResearchList, false, hero =>
            {
                hero.group = 2;
                var atkAi = GetAiData(hero.GetParacleteData(), 2);
                hero.InitAI(atkAi);
                heros[i] = hero;
            }));
        }


        var revalIcons = ((TrialTowerBattleView)BattleView.instance).trialTowerBattleViewTop.revalIcons;
        for (int i = 0; i < heros.Length; i++)
        {
            if (heros[i] == null)
            {
                revalIcons[i].gameObject.SetActive(false);
                continue;
            }
            // Defender indices start at 3, after the attacker indices.
            heros[i].index = i + 3;
            heros[i].Pause();
            heros[i].gameObject.SetActive(false);
            revalIcons[i].UpdateHeroIcon(heros[i]);
            heros[i].model.size = 2;
        }
        // Surplus enemy icons are hidden from the end backwards. With 5 icons and 3 defenders,
        // indices 4 and 3 are hidden.
        if (revalIcons.Length > heros.Length)
        {
            var dir = revalIcons.Length - heros.Length;
            for (int i = 1; i <= dir; i++)
            {
                revalIcons[revalIcons.Length - i].gameObject.SetActive(false);
            }
        }
        Defenders = heros;

        //init team
        notify(MvEventArgs.GetInstance(MvEventArgs.Action.InitTeam));

        foreach (var hero in Defenders)
        {
            if (hero != null)
            {
                // Each living defender's model reports to the battle controller's notification
                // handler.
                hero.GetModel().addNotify(BattleController.instance.OnNotification);
            }
        }
    }

    /// <summary>
    /// Returns every AI entry whose group equals the id chosen by GetAiId, which may be none.
    /// </summary>
    private AIData[] GetAiData(ParacleteData paracleteData, int type)
    {
        var allAi = TeldatiaModuleManager.dataModule.LoadSourceData<AIData>();
        var id = GetAiId(paracleteData, type);


        return allAi.Where(x => x.aiGroup == id).ToArray();
    }

    /// <summary>
    /// Soldiers get 107 for type 1 and 101 for type 2. Magicians and archers get 108 and 102. Any
    /// other class or type keeps 101.
    /// </summary>
    private int GetAiId(ParacleteData paracleteData, int type)
    {
        //1:物理，2：魔法，3:混合
        var id = 101;//默認
        if (paracleteData.paracleteType == Constants.ParacleteType.Soldier)
        {
            if (type == 1)
            {
                id = 107;
            }
            else if (type == 2)
            {
                id = 101;
            }
        }
        else if (paracleteData.paracleteType == Constants.ParacleteType.Magician || paracleteData.paracleteType == Constants.ParacleteType.Archer)
        {
            if (type == 1)
            {
                id = 108;
            }
            else if (type == 2)
            {
                id = 102;
            }
        }
        return id;
    }

    public void InitEnemyHeroIcon()
    {
        ((TrialTowerBattleView)BattleView.instance).UpdateEnemyHeroIcon(Defenders);
    }

    /// <summary>
    /// For defenders, the two heroes swap places in Defenders. The stage manager's defender AI is
    /// set to hero1 and the enemy icons are redrawn.
    /// </summary>
    public override void ChangeHero(Hero hero1, Hero hero2)
    {
        if (hero1.group == 1)
        {
            base.ChangeHero(hero1, hero2);
        }
        else
        {
            int i = Defenders.IndexOf(x => x == hero1);
            int j = Defenders.IndexOf(x => x == hero2);
            Defenders[i] = hero2;
            Defenders[j] = hero1;

            ((TrialTowerStageManager)StageManager.instance).thisDefendersAI = hero1;

            ((TrialTowerBattleView)BattleView.instance).UpdateEnemyHeroIcon(Defenders);
        }
    }

    /// <summary>
    /// The game-over check runs first for every death. For a defender it returns null during the
    /// versus show, otherwise the first living defender in array order.
    /// </summary>
    public override Hero GetNextCanHero(Hero DieHero)
    {
        ((TrialTowerStageManager)StageManager.instance).CheckGameOverStatus(DieHero);
        if (DieHero.group == 1)
        {
            return base.GetNextCanHero(DieHero);
        }
        else
        {
            if (((TrialTowerStageManager)StageManager.instance).isVsShow)
            {
                return null;
            }
            foreach (Hero hero in Defenders)
            {
                if (hero != null && !hero.IsDie())
                {
                    return hero;
                }
            }
            return null;
        }
    }

    /// <summary>
    /// Clears buffs on every non-null hero of both teams, living or dead.
    /// </summary>
    public void RemoveAllHeroBuff()
    {
        foreach (Hero item in prepHeros)
        {
            if (item != null)
            {
                item.GetModel().RemoveAllBuff();
            }

        }
        foreach (Hero item in Defenders)
        {
            if (item != null)
            {
                item.GetModel().RemoveAllBuff();
            }
        }
    }

    /// <summary>
    /// Only living heroes are made invincible, attackers first, then defenders.
    /// </summary>
    public void SetAllHeroInvincible()
    {
        PrepHerosSetInvincible();
        DefendersSetInvincible();
    }

    public void PrepHerosSetInvincible()
    {
        foreach (Hero item in prepHeros)
        {
            if (item != null && !item.IsDie())
            {
                item.GetModel().SetInvincible(true);
            }
        }
    }

    public void DefendersSetInvincible()
    {
        foreach (Hero item in Defenders)
        {
            if (item != null && !item.IsDie())
            {
                item.GetModel().SetInvincible(true);
            }
        }
    }
}

/*
 * Builds the player's team for an advanced battle: each non-null partner becomes a Hero, one at a
 * time. Each hero is tagged as a player unit and given two AI lists chosen by its paraclete type.
 * It is then stored in prepHeros at the partner's index and hidden. After the loop the hero in
 * slot 0 becomes the hero in use, and an InitTeam notification is sent.
 */
using System.Collections;
using System.Linq;

using Assets.Scripts.Battle.Controller.ActorPackage;
using Assets.Scripts.Battle.Event;
using Assets.Scripts.Battle.Model;
using Packet;

public class BattleAdvancedActorManager : ActorManager
{
    public override IEnumerator CreateTeamRoutine(Partner[] team = null)
    {
        DataModule dataModule = TeldatiaModuleManager.dataModule;

        for (int i = 0; i < team.Length; i++)
        {
            if (team[i] == null)
                continue;

            int id = NextID();

            BattleAdvancedView _battleView = (BattleAdvancedView)BattleView.instance;
            // Waiting on the creation coroutine keeps i unchanged until the callback has stored
            // the hero, so the callback fills the same slot that is deactivated right after.
            yield return StartCoroutine(CreateHeroRoutine(false, team[i], id, _battleView.equipList, _battleView.treasureList, _battleView.holyTreasureList, 0, null, false, (Hero hero) => {

                hero.group = GroupType.Player;
            
                var ai = GetAiData(hero.GetParacleteData(), 1);
                var ai2 = GetAiData(hero.GetParacleteData(), 2);
                hero.InitAiData(ai, ai2, OutSideData.ControlType);

                prepHeros[i] = hero;
            }));

            prepHeros[i].gameObject.SetActive(false);
        }

        SetUseHero(prepHeros[0]);


        notify(MvEventArgs.GetInstance(
            MvEventArgs.Action.InitTeam));
    }

    private AIData[] GetAiData(ParacleteData paracleteData,int type)
    {
        var aiList = TeldatiaModuleManager.dataModule.LoadSourceData<AIData>();

        var aiId = GetAiId(paracleteData, type);

        // Returns every AIData whose aiGroup equals the chosen id, or an empty array if none
        // match.
        return aiList.Where(x => x.aiGroup == aiId).ToArray();
    }

    private int GetAiId(ParacleteData paracleteData, int type)
    {
        // Types other than Soldier, Archer and Magician, and any type value other than 1 or 2,
        // fall back to 101; for example, an Archer asking for type 2 gets 102.
        int aiId = 101;
        switch (paracleteData.paracleteType)
        {
            case Constants.ParacleteType.Soldier:
                if (type == 1)
                    aiId = 107;
                else if (type == 2)
                    aiId = 101;
                break;
            case Constants.ParacleteType.Archer:
            case Constants.ParacleteType.Magician:
                if (type == 1)
                    aiId = 108;
                else if (type == 2)
                    aiId = 102;
                break;
        }

        return aiId;
    }




    public override Hero GetNextCanHero(Hero DieHero)
    {
		((InfiniteBattleStageManager)StageManager.instance).CheckGameOverStatus(DieHero);

        return base.GetNextCanHero(DieHero);
    }
}

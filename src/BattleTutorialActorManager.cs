using System.Collections;

using Assets.Scripts.Battle.Controller.ActorPackage;
using Assets.Scripts.Battle.Event;
using Assets.Scripts.Battle.Model;

/// <summary>
/// Actor manager of the first battle tutorial: its heroes are not the player's own, so they are
/// built with the equipment, treasures and holy treasures the tutorial view made up for them.
/// BattleTutorialView gives them their AI afterwards.
/// </summary>
public class BattleTutorialActorManager : ActorManager
{
    public override IEnumerator CreateTeamRoutine(Packet.Partner[] team = null)
    {
        BattleTutorialView battleView = (BattleTutorialView)BattleView.instance;

        for (int i = 0; i < team.Length; i++)
        {
            if (team[i] == null)
                continue;

            int id = NextID();
            yield return StartCoroutine(CreateHeroRoutine(false, team[i], id, battleView.equipList, battleView.treasureList, battleView.holyTreasureList, 0, null, false, (Hero hero) =>
            {
                prepHeros[i] = hero;
            }));

            // Every hero starts hidden in the player's group; SetUseHero picks the active one.
            prepHeros[i].gameObject.SetActive(false);
            prepHeros[i].group = GroupType.Player;
        }

        SetUseHero(prepHeros[0]);
        notify(MvEventArgs.GetInstance(MvEventArgs.Action.InitTeam));
    }
}

/*
 * Stage manager for league PVE battles. BattleLoading creates the monsters for the battle model's
 * rounds. ReportRoutine ends the game once, disables the clickable battle UI and records the
 * outcome on LeagueBattleModel.monsterWin. It then re-enables the finger gesture module if one
 * exists and loads the league battle view.
 */
using System.Collections;
using Packet;
using Assets.Scripts.LeagueBattle;
using Assets.Scripts.LeagueBattle.Model;
using Assets.Scripts.Battle.Model;
using Assets.Scripts.Battle.View;

public class LeaguePVEBattleStageManager : StageManager
{
    public IEnumerator BattleLoading()
    {
        ActorManager actorManager = ActorManager.instance;
        RoundData[] roundGroup = BattleModel.instance.GetRoundDataArray();
        IBattleService battleService = TeldatiaModuleManager.dataModule.battleService;
        // An empty reward array is passed, so CreateMonsters receives no reward ids.
        long[] rewards = new long[0];
        yield return StartCoroutine(actorManager.CreateMonsters(roundGroup, rewards));
    }

    public IEnumerator ReportRoutine(bool isGameOver)
    {
        // Returns at once if the game has already ended, so a repeated report does no further
        // work.
        if (isEndGame)
            yield break;

        // EndGame runs before the cast on the next line, which requires BattleView.instance to be
        // a LeaguePVEBattleView. monsterWin is then stored as the inverse of isGameOver, so
        // isGameOver false gives monsterWin true.
        EndGame();
        ((LeaguePVEBattleView)BattleView.instance).SetClickedUIActived(false);

        //return to league battle view
        LeagueBattleModel.monsterWin = !isGameOver;
        ViewManager.ClearPrevViewIds();
        if (TeldatiaModuleManager.fingerGesturesModule != null)
        {
            TeldatiaModuleManager.fingerGesturesModule.gameObject.SetActive(true);
        }
        ViewManager.LoadView("LeagueBattleView");
    }
}

using System.Linq;
using Assets.Scripts.Battle.Controller.ActorPackage;

/// <summary>
/// Stage manager of the infinite battle: it counts the rank points of the monsters killed in the
/// current stage and ends the run when the whole team has fallen.
/// </summary>
public class InfiniteBattleStageManager : StageManager
{
    /// <summary>
    /// Points of the run so far, this stage's kills included.
    /// </summary>
    public int rankPoint { get; private set; }

    public override void Awake()
    {
        base.Awake();
        rankPoint = TeldatiaModuleManager.dataModule.infiniteService.battleRankPoint;
    }

    /// <summary>
    /// A killed monster gives the stage's points for a monster, or for the boss.
    /// </summary>
    public void AddRankPoint(Actor actor)
    {
        InfiniteStageData stage = TeldatiaModuleManager.dataModule.infiniteService.infiniteStageData;
        if (stage == null || !(actor is Monster))
        {
            return;
        }
        rankPoint += (actor is Boss) ? stage.bossRankPoint : stage.monsterRankPoint;

        InfiniteBattleView view = BattleView.instance as InfiniteBattleView;
        if (view != null)
        {
            view.UpdateRankPoint(rankPoint);
        }
    }

    /// <summary>
    /// Called when a hero falls, before the next one is chosen: with no other hero of the team
    /// left alive, the run is over.
    /// </summary>
    public void CheckGameOverStatus(Hero dieHero)
    {
        Hero friend = ActorManager.instance.GetFriend();
        bool anyAlive = ActorManager.instance.prepHeros.Any(x => x != null && x != dieHero && x != friend && !x.IsDie());
        if (anyAlive || isEndGame)
        {
            return;
        }
        TeldatiaModuleManager.dataModule.infiniteService.battleResult = false;
    }

    /// <summary>
    /// A won stage reports its points, the round reached and the time left.
    /// </summary>
    public override void SendResultPacket()
    {
        IInfiniteBattleService infiniteService = TeldatiaModuleManager.dataModule.infiniteService;
        InfiniteStageData stage = infiniteService.infiniteStageData;
        infiniteService.battleResult = true;
        if (stage != null)
        {
            infiniteService.SetCurrentRound(stage.stage * Constants.InfiniteBattle.BattleRound);
        }
        if (BattleView.instance != null && BattleView.instance.stageUI != null && BattleView.instance.stageUI.timeAlarm != null)
        {
            infiniteService.battleRemainingTime = BattleView.instance.stageUI.timeAlarm.GetLeftTime();
        }
        infiniteService.SendBattleMidwayEndPacket(rankPoint, null);
    }
}

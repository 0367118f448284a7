/*
 * Arena variant of the fever-time component whose Start, FeverMax and fever-time start and stop
 * methods are all empty, so it does no fever-time setup.
 */
using UnityEngine;
using Assets.Scripts.Battle.Controller.ActorPackage;
using Packet;

public class ArenaBattleFeverTime : BattleFeverTime
{
    private ArenaBattleActorManager arenaActorManager;
    protected void Start()
    {
        //竞技场的FeverTime初始化方式不一样
    }

    protected void FeverMax()
    {
        //文档规定防守玩家奖励低于攻防,所以竞技场没有目前固定的FeverMax
    }

    protected void StartFeverTimeSet()
    {
    }

    protected void StopFeverTimeSet()
    {
    }
}

/*
 * Initializer for league PVE battles, built on the infinite battle initializer, with an empty
 * CreateStageManager.
 */
using Assets.Scripts.Battle.Model;
using Assets.Scripts.LeagueBattle;
using Packet;

public class LeaguePVEBattleInitializer : InfiniteBattleInitializer
{
    protected void CreateStageManager()
    { 
        
    }
}

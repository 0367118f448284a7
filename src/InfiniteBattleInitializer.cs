using UnityEngine;
using StageBattle;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Endless-mode initializer whose only addition is an empty CreateStageManager.
/// </summary>
public class InfiniteBattleInitializer : BattleInitializer {

    protected void CreateStageManager()
    { 
    }
}

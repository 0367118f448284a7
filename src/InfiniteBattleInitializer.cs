/*
 * Declares a BattleInitializer subclass with an empty protected CreateStageManager.
 */
using UnityEngine;

public class InfiniteBattleInitializer : BattleInitializer {

    protected void CreateStageManager()
    { 
    }
}

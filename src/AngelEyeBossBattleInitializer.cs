/*
 * Gives BattleInitializer a CreateStageManager method with an empty body.
 */
using UnityEngine;

public class AngelEyeBossBattleInitializer : BattleInitializer {
    protected void CreateStageManager()
    {
    }
}

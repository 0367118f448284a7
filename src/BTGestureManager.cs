using Assets.Scripts.Battle.Controller;

/// <summary>
/// Gesture manager of the tutorial battles: taps on an actor reach the hero only while the
/// tutorial lets the player act, as the tutorial controllers gate every other input.
/// </summary>
public class BTGestureManager : GestureManager
{
    protected override void TapTargetAttack(int id)
    {
        if (!IsInputActivated())
        {
            return;
        }
        base.TapTargetAttack(id);
    }

    private static bool IsInputActivated()
    {
        BattleController controller = BattleController.instance;
        if (controller is BattleTutorialController)
        {
            return ((BattleTutorialController)controller).isActivation;
        }
        if (controller is BattleAdvancedController)
        {
            return ((BattleAdvancedController)controller).isActivation;
        }
        return true;
    }
}

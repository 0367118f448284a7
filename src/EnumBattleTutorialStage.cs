/// <summary>
/// Battle tutorial types as TutorialService.CheckAndSendBattleTutorial takes them: 0 is the first
/// battle tutorial, 1 the advanced one.
/// </summary>
public static class EnumBattleTutorialStage
{
    public const int TutorialBattleFinish = 1;
}

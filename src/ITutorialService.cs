/// <summary>
/// Declares the tutorial contract: a settable progress value, Init taking a value and an advanced
/// value, read-only flags for each tutorial stage, and the mission data for the battle and advanced
/// tutorials. Complete... methods exist for the battle, first story, second story and name-change
/// tutorials; battle tutorials can be quit from pause or report or set to a BattleTutorialProcess
/// step, and CheckProgress runs the progress check.
/// </summary>
public interface ITutorialService {
    int progress { get; set; }
	bool isHomepageLaunch { get; }
    bool isFirstStoryTutorial { get; }
    bool isSecondStoryTutorial { get; }
    bool isAdvancedTutorial { get; }
    bool isFirstNodeTutorial { get; }
	bool isLockSheamey { get;} //促銷商店
	bool isChangeNameTutorial { get; }
	bool isOpenBattleFailGuideWindow { get; }
    MissionData battleTutorialMissionData { get; }
    MissionData battleAdvancedMissionData { get; }

    void Init(int value, int advancedValue);
    long FindFirstStoryId();

    /// <summary>
    /// 取得第二次故事的MissionData
    /// </summary>
    /// <returns></returns>
    MissionData FindSecondMissionData();

    void CompleteBattleTutorial();

    void CompleteFirstStoryTutorial();

    void CompleteSecondStoryTutorial();

    bool IsBattleFromAccountView { get; set; }

    CommonBattleType BattleTutorialType { get; set; }

    void CheckAndSendBattleTutorial(int type);

    void CompleteChangeNameTutorial();

    /// <summary>
    /// 進入系統
    /// </summary>
    /// <param name="systemIdEnum"></param>
    void ChangeViewBySystemId(SystemIdEnum systemIdEnum);

    void QuitBattleTutorialFromPause();

    void QuitBattleTutorialFromReport();

    void SetBattleTutorialFromStep(BattleTutorialProcess.tutorialStage step);

    /// <summary>
    /// 教學進度檢測
    /// </summary>
    void CheckProgress();
}

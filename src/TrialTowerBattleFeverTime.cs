/// <summary>
/// Fever-time component for the trial tower that caches the actor manager cast to
/// TrialTowerActorManager in Start and leaves its four fever methods empty.
/// </summary>
public class TrialTowerBattleFeverTime : BattleFeverTime
{
    private TrialTowerActorManager trialTowerActorManager;

    protected void Start()
    {
        this.trialTowerActorManager = (TrialTowerActorManager)ActorManager.instance;
    }

    protected void FeverMax()
    {
    }

    protected void FeverMaxPlaySound()
    {
    }

    protected void StartFeverTimeSet()
    {
    }

    protected void StopFeverTimeSet()
    {
    }
}

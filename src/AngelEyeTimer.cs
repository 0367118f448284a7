using System;
using System.Collections;

/// <summary>
/// Counter of an angel eye grid's exploration: when its time comes, the grid is marked finished
/// and the homepage shows the angel eye hint.
/// </summary>
public class AngelEyeTimer : BaseCounter
{
    /// <summary>
    /// Index of the grid being explored.
    /// </summary>
    public int index { get; private set; }

    public AngelEyeTimer(TimeSpan targetTime, int gridIndex) : base(targetTime)
    {
        index = gridIndex;
    }

    /// <summary>
    /// Moves the finish time, e.g. after a speed-up.
    /// </summary>
    public void UpdataTargetTime(TimeSpan targetTime)
    {
        TargetTime = targetTime;
    }

    public override IEnumerator TimeUp()
    {
        TeldatiaModuleManager.dataModule.angelEyeService.AddFinishGrid(index);
        TeldatiaModuleManager.dataModule.homepageService.SetupHints(SystemIdEnum.ANGEL_EYE, true);
        yield break;
    }
}

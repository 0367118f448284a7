/// <summary>
/// Plain value enums with no behavior: a three-way banner status, then the tween types for playback
/// direction, when to disable or enable an object, and which input event starts playback.
/// </summary>
public enum activityBannerStatus
{
    inactive = 0,
    active = 1,
    activeAndOpen = 2,
    /// <summary>
    /// Alias for zero, so a switch cannot hold cases for both none and inactive.
    /// </summary>
    none = inactive,
}

namespace AnimationOrTween
{

    public enum Direction
    {
        Reverse = -1,
        Toggle = 0,
        Forward = 1,
    }

    public enum DisableCondition
    {
        DisableAfterReverse = -1,
        DoNotDisable = 0,
        DisableAfterForward = 1,
    }

    public enum EnableCondition
    {
        DoNothing = 0,
        EnableThenPlay = 1,
        IgnoreDisabledState = 2,
    }

    public enum Trigger
    {
        OnClick = 0,
        OnHover = 1,
        OnPress = 2,
        OnHoverTrue = 3,
        OnHoverFalse = 4,
        OnPressTrue = 5,
        OnPressFalse = 6,
        OnActivate = 7,
        OnActivateTrue = 8,
        OnActivateFalse = 9,
        OnDoubleClick = 10,
        OnSelect = 11,
        OnSelectTrue = 12,
        OnSelectFalse = 13,
    }
}

/// <summary>
/// The overlay LoadingAnimation shows: Background and Battle cover the screen, NoMask shows only
/// the animation, TransparentMask blocks input without hiding the screen.
/// </summary>
public enum LoadingAnimationType
{
    NoMask,
    FullScreen,
    Battle,
    Background,
    TransparentMask,
}

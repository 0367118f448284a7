using System.Collections;

/// <summary>
/// The opening movie, which the device's player shows full screen (a touch skips it).
/// </summary>
public static class TeldatiaFullScreenMovie
{
    public const string OpVideoFileName = "op.mp4";

    public static IEnumerator PlayOpVideo()
    {
        // The device's full-screen player (Handheld in Unity) is not part of the engine stand-in,
        // so the movie is only named; the game goes on from the next frame.
        TeldatiaDebug.Log("Opening movie: " + OpVideoFileName);
        yield return null;
    }
}

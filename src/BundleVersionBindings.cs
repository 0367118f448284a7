using UnityEngine;

/// <summary>
/// The version of the installed application package, as the player settings give it.
/// </summary>
public static class BundleVersionBindings
{
    public static string GetVersionInfo()
    {
        return Application.version;
    }
}

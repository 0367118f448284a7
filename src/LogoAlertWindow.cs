/*
 * Static helpers that open the shared LogoMessageWindow_Basic with warning-style titles and no
 * close button; IsOpening reports whether that window is currently active.
 */
using System;
using UnityEngine;

public class LogoAlertWindow : MonoBehaviour
{

    public LogoAlertWindow()
    {

    }

    public static bool IsOpening
    {
        get
        {
            return LogoMessageWindow_Basic.activeSelf;
        }
    }

    /// <summary>
    /// Confirming opens the version's store_url and then quits the application.
    /// </summary>
    public static void Redirect(VersionInfo versionInfo)
    {
        LogoMessageWindow_Basic.Open(
              TeldatiaLocalization.Get("WARNING_TITLE"),
              versionInfo.msg, false,
              () => {
                  Application.OpenURL(versionInfo.store_url);
                  Application.Quit();
              },
              TeldatiaLocalization.Get("WARNING_BUTTON_TEXT")
          );
    }

    /// <summary>
    /// The optional action runs when confirm is pressed; when it is null, confirming only closes
    /// the window.
    /// </summary>
    public static void Open(string message, System.Action action = null)
    {
        LogoMessageWindow_Basic.Open(
                TeldatiaLocalization.Get("WARNING_TITLE"),
                message, false, action,
                TeldatiaLocalization.Get("WARNING_BUTTON_TEXT")
            );
    }

    /// <summary>
    /// Uses the binding-failure title, and confirming only closes the window.
    /// </summary>
    public static void OpenBindError(string message)
    {
        LogoMessageWindow_Basic.Open(
			TeldatiaLocalization.Get("BINDING_FAIL_TITLE"),
			message, false, null,
			TeldatiaLocalization.Get("WARNING_BUTTON_TEXT")
		);
    }
}

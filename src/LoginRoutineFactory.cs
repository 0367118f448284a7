/*
 * Starts one login routine at a time. Start records the login type, attaches the matching routine
 * component to the logo view, opens the loading window and runs the routine. It passes OnFailEvent
 * so the routine's failure becomes a string error for the caller. The routine and failure callback
 * are static, so a new Start replaces the previous ones.
 */
using System;
using UnityEngine;

public class LoginRoutineFactory
{
  private static Action<string> onFailureEvent_;
  private static LoginRoutineBase routine;

  public static void Start(LoginType loginType, Action onSuccessEvent, Action<string> onFailureEvent)
  {
    WebLoginService.Inst.accounts.LoginType = loginType;
    switch (loginType)
    {
      case LoginType.Try:
        routine = LogoView.Inst.gameObject.AddComponent<TryLoginRoutine>();
        break;

      case LoginType.Register:
        routine = LogoView.Inst.gameObject.AddComponent<RegisterLoginRoutine>();
        break;

      case LoginType.Google:
        routine = LogoView.Inst.gameObject.AddComponent<LoginGoogleRoutine>();
        break;

      case LoginType.Facebook:
        routine = LogoView.Inst.gameObject.AddComponent<LoginFacebookRoutine>();
        break;

      case LoginType.FacebookBind:
        routine = LogoView.Inst.gameObject.AddComponent<BindFacebookRoutine>();
        break;

      case LoginType.GoogleBind:
        routine = LogoView.Inst.gameObject.AddComponent<BindGoogleRoutine>();
        break;

      case LoginType.GameCenter:
        routine = LogoView.Inst.gameObject.AddComponent<LoginGameCenterRoutine>();
        break;

      case LoginType.GameCenterBind:
        routine = LogoView.Inst.gameObject.AddComponent<BindGameCenterRoutine>();
        break;

      // Unlisted types fall back to the try-login routine.
      default:
        routine = LogoView.Inst.gameObject.AddComponent<TryLoginRoutine>();
        break;
    }
    LogoLoadingWindow.Open();
    onFailureEvent_ = onFailureEvent;
    TeldatiaThread.Start(routine.Run(onSuccessEvent, OnFailEvent));
  }

  private static void OnFailEvent()
  {
    string errorCode = string.Empty;
    if (routine != null)
    {
      // The error text is read before Destroy removes the component.
      errorCode = routine.GetErrorMsg();
      UnityEngine.Object.Destroy(routine);
    }
    routine = null;

    if (onFailureEvent_ != null)
    {
      onFailureEvent_(errorCode);
    }
  }

  /// <summary>
  /// Clears the static references only; the routine component is not removed.
  /// </summary>
  public static void Destroy()
  {
    onFailureEvent_ = null;
    routine = null;
  }
}

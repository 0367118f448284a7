/*
 * Base for login routines: the default Run finishes at once, and WebLoginResult turns a web login
 * response into saved session data or a failure call.
 */
using System;
using System.Collections;
using UnityEngine;

public class LoginRoutineBase : MonoBehaviour
{
  public virtual string GetErrorMsg()
  {
    return string.Empty;
  }

  public virtual IEnumerator Run(Action successEvent, Action failureEvent)
  {
    yield break;
  }

  protected void WebLoginResult(WebLoginService webLoginService, Action successEvent, Action failureEvent)
  {
    // The loading window that the factory opened is closed before either outcome.
    LogoLoadingWindow.Close();
    if (webLoginService.GetResponse_Success())
    {
      LoginData.sid = webLoginService.GetResponse_Sid();
      LoginData.token = webLoginService.GetResponse_Token();
      LoginData.isNotCheck = webLoginService.GetResponse_NotCheck();
      successEvent();
    }
    else
    {
      failureEvent();
    }
  }
}

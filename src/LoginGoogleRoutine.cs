/*
 * Logs in with Google. Run starts the sign-in, waits for a status callback, then polls for the
 * token with WaitToken. If no Google account name is stored, it creates a fast account from the
 * token and saves it. LoginToGameServer then logs in and passes the response to WebLoginResult.
 * The fields are shared with the bind subclass.
 */
using System;
using System.Collections;
using UnityEngine;

public class LoginGoogleRoutine : LoginRoutineBase
{
  protected bool isWaitLogin;
  protected bool bSuccess;
  protected Action successEvent;
  protected Action failureEvent;
  protected string loginToken = string.Empty;

  public override IEnumerator Run(Action successEvent_, Action failureEvent_)
  {
    successEvent = successEvent_;
    failureEvent = failureEvent_;

    WebLoginService webLoginService = WebLoginService.Inst;

    LoginAccountManager accounts = WebLoginService.Inst.accounts;
    isWaitLogin = true;
    bSuccess = false;

    GooglePlusLogin();

    while (isWaitLogin)
    {
      yield return new WaitForFixedUpdate();
    }

    if (bSuccess)
    {
      yield return StartCoroutine(WaitToken());
      if (accounts.GoogleAccount.Account == null
        || accounts.GoogleAccount.Account == string.Empty)
      {
        yield return StartCoroutine(webLoginService.HttpAddFastAccount("2", loginToken));
        if (webLoginService.GetResponse_Success())
        {
          accounts.SaveGoogleAccount(webLoginService.GetResponse_Sid(), webLoginService.GetResponse_Account(), string.Empty, SocialModule.GetGoogleName());
        }
        else
        {
          failureEvent();
          yield break;
        }
      }
      yield return StartCoroutine(LoginToGameServer(accounts));
    }
    else
    {
      failureEvent();
      yield break;
    }
  }

  /// <summary>
  /// Waits one fixed update, then retries GetGoogleToken every 0.5 s up to 10 times, about 5 s at
  /// most. loginToken takes whatever the last read returned, which can still be null or empty.
  /// </summary>
  public IEnumerator WaitToken()
  {
    yield return new WaitForFixedUpdate();
    int count = 0;
    var token_ = SocialModule.GetGoogleToken();
    while ( (token_ == null || token_ == string.Empty) && count < 10)
    {
      yield return new WaitForSeconds(0.5f);
      token_ = SocialModule.GetGoogleToken();
      count++;
    }

    loginToken = token_;
  }

  protected void GooglePlusLogin()
  {
    SocialModule.LoginGoogleAccount(
      (string success) =>
      {
        // Only "0" and "-1" end the wait; any other status leaves isWaitLogin true, so Run keeps
        // waiting for a later callback.
        if (success == "0")
        {
          isWaitLogin = false;
          bSuccess = true;
        }
        else if (success == "-1")
        {
          bSuccess = false;
          isWaitLogin = false;
        }
      });
  }

  protected IEnumerator LoginToGameServer(LoginAccountManager accounts)
  {
    TeldatiaDebug.LogWarning("Google login in " + accounts.GoogleAccount.Account + ".");
    // Pairs the stored account name with the token obtained by WaitToken.
    yield return StartCoroutine(WebLoginService.Inst.HttpFastLogin(accounts.GoogleAccount.Account, loginToken));

    Action _successEvent = () =>
    {
      successEvent();
    };

    Action _failureEvent = () =>
    {
      WebLoginService.Inst.ReloadLoginAccountManager();
      failureEvent();
    };

    WebLoginResult(WebLoginService.Inst, _successEvent, _failureEvent);
  }
}

/*
 * Logs in with Game Center. Run starts the sign-in and waits for a callback to clear isWaitLogin.
 * When no Game Center account name is stored, it creates a fast account from the Game Center token
 * and saves the returned Sid and account. LoginToGameServer then logs in and passes the response
 * to WebLoginResult. The fields are protected so the bind subclass can reuse them.
 */
using System;
using System.Collections;
using UnityEngine;

public class LoginGameCenterRoutine : LoginRoutineBase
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
    LoginAccountManager accounts = webLoginService.accounts;

    isWaitLogin = true;
    bSuccess = false;

    // GetErrorMsg is not overridden, so a failure here reaches the factory with an empty error
    // string.
    GameCenterLogin();

    while (isWaitLogin)
    {
      yield return new WaitForFixedUpdate();
    }

    if (bSuccess)
    {
      loginToken = SocialModule.GetGameCenterToken();
      //如果本地端沒有、或沒有帳號資訊，就進行註冊流程
      if (accounts.GameCenterAccount.Account == null
        || accounts.GameCenterAccount.Account == string.Empty)
      {
        // GameCenterAccount itself must be non-null; only its Account is checked.
        yield return StartCoroutine(webLoginService.HttpAddFastAccount("5", loginToken));
        if(webLoginService.GetResponse_Success())
        {
          accounts.SaveGameCenterAccount(webLoginService.GetResponse_Sid(), webLoginService.GetResponse_Account(), string.Empty, SocialModule.GetGameCenterName());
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

  protected void GameCenterLogin()
  {
    SocialModule.LoginGameCenterAccount(
      (string successMsg) =>
      {
        isWaitLogin = false;
        bSuccess = true;
      },
      (string errorCode) =>
      {
        bSuccess = false;
        isWaitLogin = false;
      });
  }

  protected IEnumerator LoginToGameServer(LoginAccountManager accounts)
  {
    TeldatiaDebug.LogWarning("GameCenter login in " + accounts.GameCenterAccount.Account + ".");
    // Logs in with either the stored account name or the one just saved above.
    yield return StartCoroutine(WebLoginService.Inst.HttpFastLogin(accounts.GameCenterAccount.Account, loginToken));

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

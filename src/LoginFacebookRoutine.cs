/*
 * Logs in with Facebook. Run starts the sign-in and polls on each fixed update until a callback
 * clears isWaitLogin. If no Facebook account is stored, it creates a fast account on the server
 * from the token and saves it, then calls LoginToGameServer. The fields are reset at the start of
 * each Run and shared with the bind subclass. The sign-in message is kept for GetErrorMsg.
 */
using System;
using System.Collections;
using UnityEngine;

public class LoginFacebookRoutine : LoginRoutineBase
{
  protected bool isWaitLogin;
  protected bool bSuccess;
  protected Action successEvent;
  protected Action failureEvent;
  protected string loginToken = string.Empty;
  protected string errorMSg = string.Empty;

  public override IEnumerator Run(Action successEvent_, Action failureEvent_)
  {
    successEvent = successEvent_;
    failureEvent = failureEvent_;

    isWaitLogin = true;
    bSuccess = false;
    errorMSg = string.Empty;
    FacebookLogin();

    // Only FacebookLogin's callbacks clear isWaitLogin; until one fires, the coroutine keeps
    // waiting.
    while (isWaitLogin)
    {
      yield return new WaitForFixedUpdate();
    }

    if (bSuccess)
    {
      loginToken = SocialModule.GetFacebookToken();

      WebLoginService webLoginService = WebLoginService.Inst;
      LoginAccountManager accounts = webLoginService.accounts;
      //如果本地端沒有、或沒有帳號資訊，就進行註冊流程
      if (  accounts.FacebookAccount == null
        || accounts.FacebookAccount.Account == null
        || accounts.FacebookAccount.Account == string.Empty)
      {
        yield return StartCoroutine(webLoginService.HttpAddFastAccount("1", loginToken));
        if (webLoginService.GetResponse_Success())
        {
          // Sid and account come from the server's response to the add call.
          accounts.SaveFacebookAccount(webLoginService.GetResponse_Sid(), webLoginService.GetResponse_Account(), string.Empty, SocialModule.GetFacebookName());
        }
        else
        {
          if (failureEvent != null)
          {
            failureEvent();
          }
          yield break;
        }
      }

      yield return StartCoroutine(LoginToGameServer(accounts));
    }
    else
    {
      TeldatiaDebug.Log("Facebook login failed " + errorMSg);
      if (failureEvent != null)
      {
        failureEvent();
      }
    }

    yield break;
  }

  protected void FacebookLogin()
  {
    SocialModule.LoginFacebookAccount(
      (string msg) =>
      {
        isWaitLogin = false;
        bSuccess = true;
      },
      (string msg) =>
      {
        isWaitLogin = false;
        bSuccess = false;
        errorMSg = msg;
      });
  }

  protected IEnumerator LoginToGameServer(LoginAccountManager accounts)
  {
    TeldatiaDebug.LogWarning("Facebook login in " + accounts.FacebookAccount.Account + ".");
    // Logs in with the stored Facebook account name and the fresh token.
    yield return StartCoroutine(WebLoginService.Inst.HttpFastLogin(accounts.FacebookAccount.Account, loginToken));

    Action _successEvent = () =>
    {
      successEvent();
    };

    Action _failureEvent = () =>
    {
      WebLoginService.Inst.ReloadLoginAccountManager();
      failureEvent();
    };

    // WebLoginResult chooses which wrapper runs based on the HttpFastLogin response just received.
    WebLoginResult(WebLoginService.Inst, _successEvent, _failureEvent);
  }

  public override string GetErrorMsg()
  {
    // The factory's failure handler reads this before it destroys the component.
    return errorMSg;
  }
}

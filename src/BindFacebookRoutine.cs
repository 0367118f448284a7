/*
 * Links the current try account to a Facebook login. It runs the inherited Facebook sign-in. If no
 * Facebook account is stored locally, it binds the try account's Sid to the Facebook token on the
 * server and saves the result as the Facebook account. It then logs in through the inherited
 * LoginToGameServer.
 */
using System;
using System.Collections;
using UnityEngine;

public class BindFacebookRoutine : LoginFacebookRoutine
{
  public override IEnumerator Run(Action successEvent_, Action failureEvent_)
  {
    this.successEvent = successEvent_;
    this.failureEvent = failureEvent_;
    isWaitLogin = true;
    bSuccess = false;
    errorMSg = string.Empty;

    FacebookLogin();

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
      if (accounts.FacebookAccount == null
        || accounts.FacebookAccount.Account == null
        || accounts.FacebookAccount.Account == string.Empty)
      {
        yield return StartCoroutine(webLoginService.HttpOpenidBinding(accounts.TryAccount.Sid, "1", loginToken));
        if (webLoginService.GetResponse_Success())
        {
          // Sid and Account are read from TryAccount before the call runs, which matters because
          // SaveFacebookAccount sets TryAccount to null. The bound account keeps the try account's
          // name.
          accounts.SaveFacebookAccount(accounts.TryAccount.Sid, accounts.TryAccount.Account, string.Empty, SocialModule.GetFacebookName());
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
}

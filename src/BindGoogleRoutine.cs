/*
 * Google version of the bind flow. After sign-in it waits for the Google token through WaitToken.
 * When no Google account is stored locally, it binds that token to the try account's Sid and saves
 * the try account's Sid and name as the Google account. It then logs in with that account.
 */
using System;
using System.Collections;
using UnityEngine;

public class BindGoogleRoutine : LoginGoogleRoutine
{
  public override IEnumerator Run(Action successEvent_, Action failureEvent_)
  {
    this.successEvent = successEvent_;
    this.failureEvent = failureEvent_;

    WebLoginService webLoginService = WebLoginService.Inst;
    LoginAccountManager accounts = webLoginService.accounts;

    isWaitLogin = true;
    bSuccess = false;

    GooglePlusLogin();

    while (isWaitLogin)
    {
      yield return new WaitForFixedUpdate();
    }

    if (bSuccess)
    {
      // Binding needs loginToken, which WaitToken fills only after polling; the token can still be
      // empty if it never arrives.
      yield return StartCoroutine(WaitToken());
      //如果本地端沒有、或沒有帳號資訊，就進行註冊流程
      if(  accounts.GoogleAccount.Account == null 
        || accounts.GoogleAccount.Account == string.Empty)
      {
        yield return StartCoroutine(webLoginService.HttpOpenidBinding(accounts.TryAccount.Sid, "2", loginToken));
        if (webLoginService.GetResponse_Success())
        {
          accounts.SaveGoogleAccount(accounts.TryAccount.Sid, accounts.TryAccount.Account, string.Empty, SocialModule.GetGoogleName());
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
}

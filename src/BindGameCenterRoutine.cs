/*
 * Game Center version of the bind flow. After the inherited Game Center sign-in succeeds, an empty
 * stored Game Center account is filled by binding the try account's Sid to the Game Center token.
 * The try account's Sid and name are saved under Game Center before the game-server login.
 */
using System;
using System.Collections;
using UnityEngine;

public class BindGameCenterRoutine : LoginGameCenterRoutine
{
  public override IEnumerator Run(Action successEvent_, Action failureEvent_)
  {
    this.successEvent = successEvent_;
    this.failureEvent = failureEvent_;

    WebLoginService webLoginService = WebLoginService.Inst;
    LoginAccountManager accounts = webLoginService.accounts;

    isWaitLogin = true;
    bSuccess = false;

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
        // Binding uses the try account's Sid, so TryAccount must be set before this routine runs.
        yield return StartCoroutine(webLoginService.HttpOpenidBinding(accounts.TryAccount.Sid, "5", loginToken));
        if (webLoginService.GetResponse_Success())
        {
          accounts.SaveGameCenterAccount(accounts.TryAccount.Sid, accounts.TryAccount.Account, string.Empty, SocialModule.GetGameCenterName());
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

/*
 * Logs in with the trial account and creates one first if none is stored. Creation asks the server
 * for a new account, puts the returned sid and account name into a new trial entry and saves the
 * store. If creation fails, failureEvent is called and the routine stops without trying to log in.
 * The login response is then judged by WebLoginResult with the caller's two actions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TryLoginRoutine : LoginRoutineBase
{
    public override IEnumerator Run(Action successEvent, Action failureEvent)
    {
        var webLoginService = WebLoginService.Inst;
        var loginAccounts = webLoginService.accounts;

        // 沒有試玩帳號則新增一組
        if (!loginAccounts.HasTryAccount)
        {
            yield return StartCoroutine(webLoginService.HttpAddTryAccount());

            if (webLoginService.GetResponse_Success())
            {
                LoginAccount tempAccount = loginAccounts.NewTryAccount();
                tempAccount.Sid = webLoginService.GetResponse_Sid();
                tempAccount.Account = webLoginService.GetResponse_Account();
                loginAccounts.Save();
            }
            else
            {
                failureEvent();
                yield break;
            }
        }

        LoginAccount tryAccount = loginAccounts.TryAccount;

        yield return StartCoroutine(webLoginService.HttpTryLogin(tryAccount.Account));
        WebLoginResult(webLoginService,successEvent, failureEvent);
    }
}

/*
 * Logs in over HTTP with the stored register account and passes the response to WebLoginResult. On
 * success, the account store is saved before the caller's success action runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class RegisterLoginRoutine : LoginRoutineBase
{
    public override IEnumerator Run(Action successEvent, Action failureEvent)
    {
        var webLoginService = WebLoginService.Inst;
        LoginAccount registerAccount = webLoginService.accounts.RegisterAccount;

        yield return StartCoroutine(webLoginService.HttpLogin(registerAccount.Account, registerAccount.Password));

        Action _successEvent = () =>
        {
            WebLoginService.Inst.accounts.Save();
            successEvent();
        };

        // A failure only forwards to the caller's action and saves nothing.
        Action _failureEvent = () =>
        {
            failureEvent();
        };
        
        WebLoginResult(webLoginService, _successEvent, _failureEvent);
    }
}

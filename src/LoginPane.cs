/*
 * Logs in with an email account and password, checking only the account format before a coroutine
 * awaits the login request. On success it copies sid, token and the not-check flag into LoginData.
 * It also records the account as a Register login, saves it, closes the web login view and updates
 * the platform message. On failure it shows the ERROR_PASSWORD alert.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LoginPane : MonoBehaviour
{
    [SerializeField]
    private UIInput account;

    [SerializeField]
    private UIInput password;

    // Use this for initialization
    void Start()
    {
        LoginAccountManager accounts = WebLoginService.Inst.accounts;
    }

    public void OnChange_Top_Account()
    {
    }

    public void OnChange_Top_Password()
    {
    }

    public void OnClickRegisterLoginButton()
    {
        if (!WebLoginView.CheckAccountFormat(account.value))
            return;
        StartCoroutine(RegisterRoutine());
    }

    private IEnumerator RegisterRoutine()
    {
        WebLoginService loginService = WebLoginService.Inst;
        yield return StartCoroutine(loginService.HttpLogin(account.value, password.value));

        LogoLoadingWindow.Close();

        // Success is judged by GetResponse_Success rather than by a check code as in the other
        // panes.
        if (loginService.GetResponse_Success())
        {
            LoginData.sid = loginService.GetResponse_Sid();
            LoginData.token = loginService.GetResponse_Token();
            LoginData.isNotCheck = loginService.GetResponse_NotCheck();

            var loginAccountManager = WebLoginService.Inst.accounts;
            loginAccountManager.LoginType = LoginType.Register;
            loginAccountManager.RegisterAccount.Account = account.value;
            loginAccountManager.RegisterAccount.Password = password.value;
            loginAccountManager.Save();
            LogoView.Inst.webLogin.Close();
            LogoView.Inst.SetLoginPlatformMessage();
        }
        else
        {
            LogoLoadingWindow.Close();
            LogoAlertWindow.Open(TeldatiaLocalization.Get("ERROR_PASSWORD"), null);
        }
    }
}

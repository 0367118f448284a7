/*
 * Creates a new email account. The button handler validates account, password and confirmation,
 * then a coroutine sends the add-account request and reads the check code. Code "0" shows an
 * alert. Code "1" saves the credentials through the account manager, hides the pane and its
 * parent, and calls LogoView.RegisterLogin.
 */
using UnityEngine;
using System.Collections;

public class RegisterPane : MonoBehaviour
{
    [SerializeField]
    private UIInput accountInput;

    [SerializeField]
    private UIInput passwordInput;

    [SerializeField]
    private UIInput confirmPasswordInput;

    // Use this for initialization
    void Start()
    {
        
    }

    public void OnClick_RegisterButton()
    {
        // The checks short-circuit, so only the first failing one shows its alert.
        if (!WebLoginView.CheckAccountFormat(accountInput.value) ||
            !WebLoginView.CheckPasswardFormat(passwordInput.value, confirmPasswordInput.value) ||
            !WebLoginView.ConfirmPassword(passwordInput.value, confirmPasswordInput.value))
            return;
        StartCoroutine(RegisterRoutine());
    }

    private IEnumerator RegisterRoutine()
    {
        LogoLoadingWindow.Open();
        WebLoginService loginService = WebLoginService.Inst;
        var routine = loginService.HttpAddAccount(accountInput.value, passwordInput.value, "3", string.Empty);
        yield return StartCoroutine(routine);        
        LogoLoadingWindow.Close();
        // Codes other than "0" and "1" leave the pane open without a message.
        switch (loginService.GetResponse_Check())
        {
            case "0":// 信箱已重複註冊
                LogoAlertWindow.Open("此帳號已被註冊", null);
                break;
            case "1":// 信箱還沒有因此創號
                // Save Account and Password
                loginService.accounts.SaveRegisterAccount(accountInput.value, passwordInput.value);
                // Close Pane
                gameObject.SetActive(false);
                transform.parent.gameObject.SetActive(false);

                OpenRegisterSuccessWindow();
                break;
        }
    }

    private void OpenRegisterSuccessWindow()
    {       
        LogoView.RegisterLogin();
    }
}

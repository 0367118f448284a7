/*
 * Binds the trial account to an email and password. The button handler runs WebLoginView's three
 * static checks on the inputs. A coroutine then sends the binding request with the trial account's
 * Sid and waits for it. On success it saves the account, hides the pane and its parent, and calls
 * LogoView.RegisterLogin.
 */
using UnityEngine;
using System.Collections;

public class BindingPane : MonoBehaviour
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

    public void OnClick_BindingButton()
    {
        // The checks short-circuit, so only the first one that fails shows its alert and no
        // request is sent.
        if (!WebLoginView.CheckAccountFormat(accountInput.value) ||
            !WebLoginView.CheckPasswardFormat(passwordInput.value, confirmPasswordInput.value) ||
            !WebLoginView.ConfirmPassword(passwordInput.value, confirmPasswordInput.value))
            return;
        StartCoroutine(AccountBindingRoutine());
    }

    private IEnumerator AccountBindingRoutine()
    {
        LogoLoadingWindow.Open();
        WebLoginService loginService = WebLoginService.Inst;
        var routine = loginService.HttpAccountBinding(loginService.accounts.TryAccount.Sid, accountInput.value, passwordInput.value, "3", string.Empty);
        yield return StartCoroutine(routine);
        LogoLoadingWindow.Close();
        // Only codes "0", "1" and "2" are handled; any other code leaves the pane open with no
        // message after the loading window closes.
        switch (loginService.GetResponse_Check())
        {
            case "0":// 綁定失敗
                LogoAlertWindow.Open("綁定失敗", null);
                break;
            case "1":// 綁定成功
                loginService.accounts.SaveRegisterAccount(accountInput.value, passwordInput.value);
                // Close Pane
                gameObject.SetActive(false);
                transform.parent.gameObject.SetActive(false);

                OpenBindingSuccessWindow();
                break;
            case "2":// 綁定失敗_已有相近資料
                LogoAlertWindow.Open("綁定失敗！該帳號已有資料，請選擇其他帳號", null);
                break;
        }
    }

    private void OpenBindingSuccessWindow()
    {
        LogoView.RegisterLogin();
    }
}

/*
 * Changes a password. The button handler validates the account and the new password pair. A
 * coroutine then sends the account, old and new password, waits for the request and reads the
 * response code. On success the pane and its parent are hidden.
 */
using UnityEngine;
using System.Collections;

public class ChangePasswordPane : MonoBehaviour
{
    [SerializeField]
    private UIInput accountInput;

    [SerializeField]
    private UIInput oldPasswordInput;

    [SerializeField]
    private UIInput newPasswordInput;

    [SerializeField]
    private UIInput confirmNewPasswordInput;

    // Use this for initialization
    void Start()
    {

    }

    public void OnClick_ChangePasswordButton()
    {
        // The old password is not validated here; it goes to the request as typed.
        if (!WebLoginView.CheckAccountFormat(accountInput.value) ||
            !WebLoginView.CheckPasswardFormat(newPasswordInput.value, confirmNewPasswordInput.value) ||
            !WebLoginView.ConfirmPassword(newPasswordInput.value, confirmNewPasswordInput.value))
            return;
        StartCoroutine(ChangePasswordRoutine());
    }

    private IEnumerator ChangePasswordRoutine()
    {
        LogoLoadingWindow.Open();
        WebLoginService loginService = WebLoginService.Inst;
        var routine = loginService.HttpChangePassword(accountInput.value, oldPasswordInput.value, newPasswordInput.value);       
        yield return StartCoroutine(routine);        
        LogoLoadingWindow.Close();
        switch (loginService.GetResponse_Check())
        {
            case "0":// 帳號或信箱有誤
                LogoAlertWindow.Open("帳號或密碼有誤，請再次確認", null);
                break;
            case "1":// 成功
                // The new password is saved locally only when the changed account is the stored
                // register account, so the saved login for that account stays current and no other
                // account overwrites it.
                if (accountInput.value.Equals(loginService.accounts.RegisterAccount.Account))
                {
                    loginService.accounts.SaveRegisterAccount(accountInput.value, newPasswordInput.value);
                }
                // Close Pane
                gameObject.SetActive(false);
                transform.parent.gameObject.SetActive(false);
                OpenChangePasswordSuccessWindow();
                break;
        }
    }

    private void OpenChangePasswordSuccessWindow()
    {

    }
}

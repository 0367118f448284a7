/*
 * Requests password recovery for an email account. After the account format check, a coroutine
 * sends the request and waits for it. It shows an alert on code "0" and hides the pane and its
 * parent on code "1".
 */
using UnityEngine;
using System.Collections;

public class ForgetPane : MonoBehaviour
{
    [SerializeField]
    private UIInput accountInput;

    // Use this for initialization
    void Start()
    {

    }

    public void OnClick_SubmitButton()
    {
        if (!WebLoginView.CheckAccountFormat(accountInput.value))
            return;
        StartCoroutine(ForgetPasswordRoutine());
    }

    private IEnumerator ForgetPasswordRoutine()
    {
        LogoLoadingWindow.Open();
        WebLoginService loginService = WebLoginService.Inst;
        var routine = loginService.HttpForgetPassword(accountInput.value);
        yield return StartCoroutine(routine);
        LogoLoadingWindow.Close();
        // Codes other than "0" and "1" leave the pane open with no message.
        switch (loginService.GetResponse_Check())
        {
            case "0":// 查詢失敗
                LogoAlertWindow.Open("查詢失敗", null);
                break;
            case "1":// 成功
                // Close Pane
                gameObject.SetActive(false);
                transform.parent.gameObject.SetActive(false);

                OpenFindPasswordSuccessWindow();
                break;
        }
    }

    private void OpenFindPasswordSuccessWindow()
    {
    }
}

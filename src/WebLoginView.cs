/*
 * Switches the web login panel between its five pages and routes the top buttons for trial,
 * register, Facebook and Google login. Platform buttons pass a login action and a binding action
 * to OnClick_Platform_Button. When a trial account exists, it takes the binding path behind a
 * confirmation. Otherwise it runs the login path directly on a first login, or behind a
 * change-account confirmation. The static checks below are shared by the account panes; each opens
 * its own alert on failure and returns false, so callers only need to stop.
 */
using UnityEngine;
using System;
using System.Text.RegularExpressions;
using System.Text;

public class WebLoginView : MonoBehaviour
{
    [SerializeField]
    private GameObject login;
    [SerializeField]
    private GameObject register;
    [SerializeField]
    private GameObject changePassword;
    [SerializeField]
    private GameObject forgetPassword;
    [SerializeField]
    private GameObject binding;

    /// <summary>
    /// On a first login the trial starts directly; otherwise the player must confirm the account
    /// change first.
    /// </summary>
    public void OnClick_Top_TryPlayButton()
    {
        bool isFirstLogin = WebLoginService.Inst.accounts.IsFirstLogin;
        if (isFirstLogin)
        {
            LogoView.TryLogin();
        }
        else
        {
            OpenCheckChangeWindow(LogoView.TryLogin);
        }
    }

    public enum WebLoginPage
    {
        Login,
        Register,
        ChangePassword,
        ForgetPassword,
        Binding
    }

    /// <summary>
    /// The register button opens the login page, or the binding page after confirmation when a
    /// trial account exists.
    /// </summary>
    public void OnClick_Top_RegisterButton()
    {
        OnClick_Platform_Button(
            loginFunc: () =>
            {
                Open(WebLoginPage.Login);
            }, 
            bindingFunc: () =>
            {
                Open(WebLoginPage.Binding);
            });
    }

    public void OnClick_Top_FbButton()
    {
        OnClick_Platform_Button(
            loginFunc: () =>
            {
                // The Facebook account entry is replaced with a fresh LoginAccount before login or
                // binding starts.
                WebLoginService.Inst.accounts.FacebookAccount = new LoginAccount();
                LogoView.FacebookLogin();
            }, 
            bindingFunc: () =>
            {
                WebLoginService.Inst.accounts.FacebookAccount = new LoginAccount();
                LogoView.FacebookBind();
            });
    }

    public void OnClick_Top_GoogleButton()
    {
        OnClick_Platform_Button(
            loginFunc: () =>
            {
                WebLoginService.Inst.accounts.GoogleAccount = new LoginAccount();
                LogoView.GoogleLogin();
            }, 
            bindingFunc: () =>
            {
                WebLoginService.Inst.accounts.GoogleAccount = new LoginAccount();
                LogoView.GoogleBind();
            });
    }

    /// <summary>
    /// Either action may be null; the wrapping lambdas then do nothing after the confirmation.
    /// </summary>
    private void OnClick_Platform_Button(Action loginFunc, Action bindingFunc)
    {
        if (WebLoginService.Inst.accounts.HasTryAccount)
        {
            OpenCheckBindingWindow(() =>
            {
                if (bindingFunc != null)
                {
                    bindingFunc();
                }
            });
        }
        else
        {
            bool isFirstLogin = WebLoginService.Inst.accounts.IsFirstLogin;
            Action loginEndFunc = () =>
            {
                if (loginFunc != null)
                {
                    loginFunc();
                }
            };

            if (isFirstLogin)
            {
                loginEndFunc();
            }
            else
            {
                OpenCheckChangeWindow(loginEndFunc);
            }
        }
    }

    /// <summary>
    /// Activates this view and leaves exactly one child page active, the one matching page.
    /// </summary>
    public void Open(WebLoginPage page)
    {
        gameObject.SetActive(true);
        login.SetActive(page.Equals(WebLoginPage.Login));
        register.SetActive(page.Equals(WebLoginPage.Register));
        changePassword.SetActive(page.Equals(WebLoginPage.ChangePassword));
        forgetPassword.SetActive(page.Equals(WebLoginPage.ForgetPassword));
        binding.SetActive(page.Equals(WebLoginPage.Binding));
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    private void OpenCheckBindingWindow(Action confirmEndFunc)
    {
        // Passes null as the cancel action, so cancelling runs no callback from this view.
        LogoMessageWindow_Subtitle.Open(
            TeldatiaLocalization.Get("CHECK_BINDING_TITLE"),
            TeldatiaLocalization.Get("CHECK_BINDING_MESSAGE"),
            TeldatiaLocalization.Get("CHECK_BINDING_SUBMESSAGE"),
            true,
            confirmEndFunc,
            null,
            TeldatiaLocalization.Get("CHECK_BINDING_CONFIRM_BUTTON"),
            TeldatiaLocalization.Get("CHECK_BINDING_CANCEL_BUTTON"));
    }

    private void OpenCheckChangeWindow(Action confirmEndFunc)
    {
        LogoMessageWindow_TwoButton.Open(TeldatiaLocalization.Get("CHECK_CHANGE_TITLE"), TeldatiaLocalization.Get("CHECK_CHANGE_MESSAGE"), true, confirmEndFunc, null,
        TeldatiaLocalization.Get("CHECK_CHANGE_CONFIRM_BUTTON"), TeldatiaLocalization.Get("CHECK_CHANGE_CANCEL_BUTTON"));
    }

    #region Check Text


    /// <summary>
    /// The checks run in order: empty, email pattern, then byte length over 45, each with its own
    /// alert.
    /// </summary>
    public static bool CheckAccountFormat(string account)
    {
        if (string.IsNullOrEmpty(account))
        {
            LogoAlertWindow.Open(TeldatiaLocalization.Get("WARNING_FIELD"), null);
            return false;
        }

        if (!Regex.IsMatch(account, RegexFormat.Email))
        {
            LogoAlertWindow.Open(TeldatiaLocalization.Get("WARNING_MAIL"), null);
            return false;
        }

        // The limit counts bytes in Encoding.Default, not characters, so characters encoded in
        // several bytes use more of the 45.
        int len = Encoding.Default.GetBytes(account).Length;
        if (len > 45)
        {
            LogoAlertWindow.Open(TeldatiaLocalization.Get("WARNING_MAIL_LEN"), null);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Every item must pass the letter-and-digit check before any length check runs, so an
    /// empty-field or character alert comes before a length alert.
    /// </summary>
    public static bool CheckPasswardFormat(params string[] checkItems)
    {
        bool result;
        result = CheckAlphaNumeric(checkItems);
        if (!result)
            return false;

        result = CheckPasswardLength(checkItems);
        if (!result)
            return false;

        return true;
    }

    /// <summary>
    /// Stops at the first item that fails, showing one alert.
    /// </summary>
    private static bool CheckAlphaNumeric(params string[] checkItems)
    {
        foreach (var item in checkItems)
        {
            if (string.IsNullOrEmpty(item))
            {
                LogoAlertWindow.Open(TeldatiaLocalization.Get("WARNING_FIELD"), null);
                return false;
            }

            if (!Regex.IsMatch(item, RegexFormat.NumericOrLetter))
            {
                LogoAlertWindow.Open(TeldatiaLocalization.Get("WARNING_NUMERIC_OR_LETTER"), null);
                return false;
            }
        }
        return true;
    }

    private static bool CheckPasswardLength(params string[] checkItems)
    {
        foreach (var item in checkItems)
        {
            if (string.IsNullOrEmpty(item))
            {
                LogoAlertWindow.Open(TeldatiaLocalization.Get("WARNING_FIELD"), null);
                return false;
            }

            int len = Encoding.Default.GetBytes(item).Length;
            // Accepts 5 to 12 bytes inclusive: "abcd" fails and "abcde" passes.
            if (len < 5 || 12 < len)
            {
                LogoAlertWindow.Open(TeldatiaLocalization.Get("WARNING_PWD_LEN"), null);
                return false;
            }
        }
        return true;
    }

    public static bool ConfirmPassword(string password1, string password2)
    {
        if (string.IsNullOrEmpty(password1) || string.IsNullOrEmpty(password2))
        {
            LogoAlertWindow.Open(TeldatiaLocalization.Get("WARNING_FIELD"), null);
            return false;
        }

        // Ordinal string comparison, so case matters: "Abc12" and "abc12" do not match.
        if (password1 != password2)
        {
            LogoAlertWindow.Open(TeldatiaLocalization.Get("WARNING_PWD_INCONSISTENT"), null);
            return false;
        }

        return true;
    }
    #endregion

    private struct RegexFormat
    {
        /// <summary>
        /// Letters A-Z, a-z and digits only, with at least one character.
        /// </summary>
        public const string NumericOrLetter = @"^[A-Za-z0-9]+$";
        public const string Email = @"^[\w-]+(\.[\w-]+)*@[\w-]+(\.[\w-]+)+$";
    }
}

/*
 * Talks to a web login service. Each public Http method builds a form of account, game and device
 * fields and returns a coroutine that posts it to one page and parses the JSON reply. The reply
 * and an isDone flag live in shared instance state. A caller therefore runs one request at a time,
 * waits for isDone, then reads fields through the GetResponse methods. Initialize creates the
 * single instance and Destroy clears it; on construction the instance restores saved login
 * accounts from PlayerPrefs.
 */
using System.Collections;
using UnityEngine;
using Newtonsoft.Json.Linq;

public class WebLoginService
{
    #region Singleton
    public static WebLoginService Inst { get; protected set; }

    public LoginAccountManager accounts { get; protected set; }

    public WebLoginService()
    {
        ReloadLoginAccountManager();
    }

    public static void Initialize()
    {
        Inst = new WebLoginService();
    }

    public static void Destroy()
    {
        Inst = null;
    }

    public void ReloadLoginAccountManager()
    {
        // Accounts are stored as JSON under "login_account". If none are saved, an empty manager
        // is used.
        var account_json = PlayerPrefs.GetString("login_account", string.Empty);
        if (string.IsNullOrEmpty(account_json))
        {
            accounts = new LoginAccountManager();
        }
        else
        {
            accounts = Newtonsoft.Json.JsonConvert.DeserializeObject<LoginAccountManager>(account_json);
        }
    }
    #endregion

    #region HTTP POST

    /// <summary>
    /// 正常電郵登入
    /// </summary>
    /// <param name="account">電郵</param>
    /// <param name="password">密碼</param>
    /// <returns></returns>
    public IEnumerator HttpLogin(string account, string password)
    {
        // Nothing is sent until the returned enumerator is run, for example by StartCoroutine. The
        // three login requests also send the IP and advertising id.
        var form = new WWWForm();
        form.AddField(ACCOUNT, account);
        form.AddField(PASSWORD, password);
        AddField_Game(form);
        AddField_DeviceInfo(form);
        AddField_DeviceOS(form);
        AddField_DeviceID(form);
        AddField_IP(form);
        Add_AdvertisingID(form);

        return HttpPost(form, "login.jsp");
    }

    /// <summary>
    /// 快速登入
    /// </summary>
    /// <param name="account">電郵</param>
    /// <param name="bind_info">當初綁定時回傳的值，</param>
    /// <returns></returns>
    public IEnumerator HttpFastLogin(string account, string bind_info)
    {
        var form = new WWWForm();
        form.AddField(ACCOUNT, account);
        AddField_Game(form);
        AddField_DeviceInfo(form);
        AddField_DeviceOS(form);
        AddField_DeviceID(form);
        AddField_IP(form);
        form.AddField(BIND_INFO, bind_info);
        Add_AdvertisingID(form);

        return HttpPost(form, "fast_login.jsp");
    }

    /// <summary>
    /// 綁定電郵
    /// </summary>
    /// <param name="account">電郵</param>
    /// <param name="password">密碼</param>
    /// <param name="bind_type">1代表綁定google，2代表綁定facebook，3代表直接註冊電郵</param>
    /// <param name="bind_info">當初綁定時回傳的值，若綁定類型為3，則沒有值可填</param>
    /// <returns></returns>
    public IEnumerator HttpAddAccount(string account, string password, string bind_type, string bind_info)
    {
        var form = new WWWForm();
        form.AddField(ACCOUNT, account);
        form.AddField(PASSWORD, password);
        AddField_Game(form);
        form.AddField(BIND_TYPE, bind_type);
        form.AddField(BIND_INFO, bind_info);
        AddField_DeviceInfo(form);
        AddField_DeviceOS(form);
        AddField_DeviceID(form);

        return HttpPost(form, "add_account.jsp");
    }

    /// <summary>
    /// 綁定Google或Facebook連線
    /// </summary>
    /// <param name="bind_type">1代表綁定google，2代表綁定facebook，3代表直接註冊電郵</param>
    /// <param name="bind_info">當初綁定時回傳的值，若綁定類型為3，則沒有值可填</param>
    /// <returns></returns>
    public IEnumerator HttpAddFastAccount(string bind_type, string bind_info)
    {
        // Unlike HttpAddAccount, no account or password is sent here; the bind fields identify the
        // user.
        var form = new WWWForm();
        AddField_Game(form);
        form.AddField(BIND_TYPE, bind_type);
        form.AddField(BIND_INFO, bind_info);
        AddField_DeviceInfo(form);
        AddField_DeviceOS(form);
        AddField_DeviceID(form);

        return HttpPost(form, "add_fast_account.jsp");
    }

    /// <summary>
    /// 試玩新增帳號
    /// </summary>
    /// <returns></returns>
    public IEnumerator HttpAddTryAccount()
    {
        // Sends only the game and device fields. The reply is read through the same GetResponse
        // methods.
        var form = new WWWForm();
        AddField_Game(form);
        AddField_DeviceInfo(form);
        AddField_DeviceOS(form);
        AddField_DeviceID(form);

        return HttpPost(form, "try_account.jsp");
    }

    /// <summary>
    /// 試玩登入
    /// </summary>
    /// <param name="account">試玩帳號</param>
    /// <returns></returns>
    public IEnumerator HttpTryLogin(string account)
    {
        var form = new WWWForm();
        AddField_Game(form);
        form.AddField(ACCOUNT, account);
        AddField_DeviceInfo(form);
        AddField_DeviceOS(form);
        AddField_DeviceID(form);
        AddField_IP(form);
        Add_AdvertisingID(form);

        return HttpPost(form, "try_login.jsp");
    }

    /// <summary>
    /// 忘記密碼
    /// </summary>
    /// <param name="account">電郵</param>
    /// <returns></returns>
    public IEnumerator HttpForgetPassword(string account)
    {
        // Sends the account alone, with no game or device fields.
        var form = new WWWForm();
        form.AddField(ACCOUNT, account);

        return HttpPost(form, "check_mail.jsp");
    }

    /// <summary>
    /// 修改密碼
    /// </summary>
    /// <param name="account">電郵</param>
    /// <param name="old_password">舊密碼</param>
    /// <param name="new_password">新密碼</param>
    /// <returns></returns>
    public IEnumerator HttpChangePassword(string account, string old_password, string new_password)
    {
        // No device fields are sent with this request.
        var form = new WWWForm();
        form.AddField(ACCOUNT, account);
        AddField_Game(form);
        form.AddField(OLD_PASSWORD, old_password);
        form.AddField(NEW_PASSWORD, new_password);

        return HttpPost(form, "change_password.jsp");
    }

    /// <summary>
    /// 切換帳號
    /// </summary>
    /// <param name="sid">登入後的session id</param>
    /// <param name="account">電郵</param>
    /// <param name="password">密碼</param>
    /// <param name="bind_type">1代表綁定google，2代表綁定facebook</param>
    /// <param name="bind_info">當初綁定時回傳的值，若綁定類型不是1或2，則沒有值可填</param>
    /// <returns></returns>
    public IEnumerator HttpAccountBinding(string sid, string account, string password, string bind_type, string bind_info)
    {
        var form = new WWWForm();
        form.AddField(SID, sid);
        // Here the account is posted under "account_id", not under the ACCOUNT field name the
        // other requests use.
        form.AddField("account_id", account);
        form.AddField(PASSWORD, password);
        AddField_Game(form);
        form.AddField(BIND_TYPE, bind_type);
        form.AddField(BIND_INFO, bind_info);

        return HttpPost(form, "account_binding.jsp");
    }

    /// <summary>
    /// 綁定Google或Facebook連線
    /// </summary>
    /// <param name="sid">登入後的session id</param>
    /// <param name="bind_type">1代表綁定google，2代表綁定facebook</param>
    /// <param name="bind_info">當初綁定時回傳的值，若綁定類型不是1或2，則沒有值可填</param>
    /// <returns></returns>
    public IEnumerator HttpOpenidBinding(string sid, string bind_type, string bind_info)
    {
        // The session id from an earlier login identifies the user, and no account or password is
        // sent.
        var form = new WWWForm();
        form.AddField(SID, sid);
        AddField_Game(form);
        form.AddField(BIND_TYPE, bind_type);
        form.AddField(BIND_INFO, bind_info);

        return HttpPost(form, "openid_binding.jsp");
    }

    private IEnumerator HttpPost(WWWForm form, string pageName)
    {
        // Cleared first so that a caller polling isDone waits for this request, not an earlier
        // one.
        isDone = false;

        var www = new WWW(Domain + pageName, form);

        // Yielding the WWW suspends the coroutine until the download ends.
        yield return www;

        // On a transport error the fallback JSON is used instead. Its check of "0" makes
        // GetResponse_Success false.
        string text = (www.error == null ? www.text : RESPONSE_ERROR);

        try
        {
            response = JObject.Parse(text);
        }
        catch (Newtonsoft.Json.JsonReaderException)
        {
            // A reply that is not valid JSON gets the same fallback.
            response = JObject.Parse(RESPONSE_ERROR);
        }

        isDone = true;
    }

    public string GetResponse_Sid()
    {
        // These readers index response directly, so call them only after isDone is true. They
        // return null when the key is absent.
        JToken result = response[SID];
        return result == null ? null : result.ToString();
    }

    public string GetResponse_Account()
    {
        JToken result = response[ACCOUNT];
        return result == null ? null : result.ToString();
    }

    public string GetResponse_Token()
    {
        JToken result = response[TOKEN];
        return result == null ? null : result.ToString();
    }

    public string GetResponse_Check()
    {
        // This is the only reader that copes with no response yet, returning null in that case.
        if (response == null) return null;

        JToken result = response[CHECK];
        return result == null ? null : result.ToString();
    }

    public bool GetResponse_NotCheck()
    {
        JToken result = response[NOT_CHECK];
        // True only when not_check is exactly "1". A missing key gives false.
        return result == null ? false : result.ToString().Equals("1");
    }

    public bool GetResponse_Success()
    {
        // "1" means success, and "2" (see IsResponse_failed_already) is a separate failure state.
        // The fallback's "0" matches neither.
        return GetResponse_Check() == RESPONSE_SUCCESS;
    }

    public bool IsResponse_failed_already()
    {
        return GetResponse_Check() == RESPONSE_FAILED_ALREADY;
    }
    #endregion


    #region HTTP POST Utility
    private void AddField_Game(WWWForm form)
    {
        // Sent by every request except HttpForgetPassword.
        form.AddField(GAME, game);
    }

    private void AddField_DeviceID(WWWForm form)
    {
        // Unity's per-device identifier. It is sent, with the device model and OS, by the login,
        // trial and add-account requests.
        form.AddField(DEVICE_ID, SystemInfo.deviceUniqueIdentifier);
    }

    private void AddField_IP(WWWForm form)
    {
        form.AddField(IP, Network.player.ipAddress);
    }

    private void AddField_DeviceInfo(WWWForm form)
    {
        form.AddField(DEVICE_INFO, SystemInfo.deviceModel);
    }

    private void AddField_DeviceOS(WWWForm form)
    {
        form.AddField(DEVICE_OS, SystemInfo.operatingSystem);
    }

    private void Add_AdvertisingID(WWWForm from)
    {
        // The advertising id comes from LoginAccountManager.
        from.AddField(ADVERTISING_ID, LoginAccountManager.GetAdsID());
    }

    /// <summary>
    /// Set false as a request starts and true once the response arrives and has been parsed.
    /// </summary>
    public bool isDone { get; private set; }
    #endregion

    #region HTTP POST Fields
    /// <summary>
    /// Each page name is appended to this base to build the request URL.
    /// </summary>
    private const string Domain = "https://login.example/";
    /// <summary>
    /// Fallback reply with an empty sid and token and a check of "0". It is used on network errors
    /// and on replies that cannot be parsed.
    /// </summary>
    private const string RESPONSE_ERROR = "{\"sid\": \"\",\"token\": \"\",\"check\": \"0\"}";
    private const string RESPONSE_SUCCESS = "1";
    private const string RESPONSE_FAILED_ALREADY = "2";

    private const string game = "1";

    private const string ACCOUNT = "account";
    private const string PASSWORD = "password";
    private const string GAME = "game";

    private const string DEVICE_ID = "device_identifier";
    private const string IP = "ip";
    private const string BIND_INFO = "bind_info";

    private const string BIND_TYPE = "bind_type";
    private const string DEVICE_INFO = "device_info";
    private const string DEVICE_OS = "device_os";

    private const string OLD_PASSWORD = "old_password";
    private const string NEW_PASSWORD = "new_password";
    private const string ADVERTISING_ID = "ad_id";


    /// <summary>
    /// SID, ACCOUNT, TOKEN and CHECK serve both as request field names and as reply keys.
    /// </summary>
    private const string SID = "sid";
    private const string TOKEN = "token";

    private const string CHECK = "check";
    private const string NOT_CHECK = "not_check";

    /// <summary>
    /// Shared by all requests, and each finished post replaces it.
    /// </summary>
    JObject response = null;

    #endregion
}

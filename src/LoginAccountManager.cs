/*
 * Keeps one LoginAccount per login method plus the selected LoginType, and persists the whole
 * manager as JSON in PlayerPrefs. Each Save*Account method sets LoginType, fills that account,
 * drops TryAccount and calls Save. CurrentAccount resolves the active account from LoginType.
 */
using System.Text;
using UnityEngine;

public class LoginAccountManager
{
  public LoginAccountManager()
  {
    this.IsFirstLogin = true;
    // Only RegisterAccount is created here. TryAccount and the Google, Facebook and Game Center
    // accounts stay null until they are set or deserialized, so their Save methods need them to
    // already exist.
    this.RegisterAccount = new LoginAccount();
  }

  /// <summary>
  /// 否是第一次登入
  /// 嘗試和註冊時=true，其他時候=false
  /// 登入遊戲時，要根據這個變數來判斷是否要顯示名稱輸入頁面
  /// </summary>
  public bool IsFirstLogin { get; set; }
  public LoginType LoginType { get; set; }

  public LoginAccount TryAccount { get; set; }
  public LoginAccount RegisterAccount { get; set; }
  public LoginAccount GoogleAccount { get; set; }
  public LoginAccount FacebookAccount { get; set; }
  public LoginAccount GameCenterAccount { get; set; }

  public LoginAccount CurrentAccount
  {
    get
    {
      // Each bind type shares the account of its matching login type, so a bind writes the same
      // entry that a later plain login reads. An unlisted type logs an error and falls back to
      // TryAccount.
      switch (LoginType)
      {
        case LoginType.Try:
          return TryAccount;

        case LoginType.Register:
          return RegisterAccount;

        case LoginType.Facebook:
          return FacebookAccount;

        case LoginType.Google:
          return GoogleAccount;

        case LoginType.FacebookBind:
          return FacebookAccount;

        case LoginType.GoogleBind:
          return GoogleAccount;

        case LoginType.GameCenter:
          return GameCenterAccount;

        case LoginType.GameCenterBind:
          return GameCenterAccount;
      }
      Debug.LogError("無法獲取正確的登入型態:" + LoginType);
      return TryAccount;
    }
  }

  public bool HasTryAccount
  {
    get
    {
      return TryAccount != null;
    }
  }

  public LoginAccount NewTryAccount()
  {
    TryAccount = new LoginAccount();
    return TryAccount;
  }

  public void SaveRegisterAccount(string account, string password)
  {
    LoginType = LoginType.Register;
    RegisterAccount.Account = account;
    RegisterAccount.Password = password;
    // Clearing TryAccount makes HasTryAccount report false once a real account is saved.
    TryAccount = null;
    this.Save();
  }

  public void Save()
  {
    // This must run before the PlayerPrefs write, because it reads the previously saved JSON to
    // compare against.
    CheckChangeAccountAndLogoutSocialAccount();
    this.IsFirstLogin = false;
    var json = Newtonsoft.Json.JsonConvert.SerializeObject(this);
    PlayerPrefs.SetString("login_account", json);
  }

  private void CheckChangeAccountAndLogoutSocialAccount()
  {
    var json = PlayerPrefs.GetString("login_account");
    if (!string.IsNullOrEmpty(json))
    {
      var account = Newtonsoft.Json.JsonConvert.DeserializeObject<LoginAccountManager>(json);
      // Only the Account strings are compared, each resolved through its own LoginType. For
      // example, moving from a saved Google account to a different Facebook account logs out every
      // social account except the current type.
      if (account.CurrentAccount.Account != this.CurrentAccount.Account)
      {
        SocialModule.LogoutAccountExcept(LoginType);
      }
    }
  }

  public void SaveGoogleAccount(string sid, string account, string password, string name)
  {
    // LoginType is set first because Save's account-change check reads CurrentAccount through it.
    LoginType = LoginType.Google;
    GoogleAccount.Sid = sid;
    GoogleAccount.Account = account;
    GoogleAccount.Password = password;
    GoogleAccount.ShowName = name;
    TryAccount = null;
    this.Save();
  }

  public void SaveFacebookAccount(string sid, string account, string password, string name)
  {
    LoginType = LoginType.Facebook;
    FacebookAccount.Sid = sid;
    FacebookAccount.Account = account;
    FacebookAccount.Password = password;
    FacebookAccount.ShowName = name;
    TryAccount = null;
    this.Save();
  }

  public void SaveGameCenterAccount(string sid, string account, string password, string name)
  {
    LoginType = LoginType.GameCenter;
    GameCenterAccount.Sid = sid;
    GameCenterAccount.Account = account;
    GameCenterAccount.Password = password;
    GameCenterAccount.ShowName = name;
    TryAccount = null;
    this.Save();
  }

  public static string GetAdsID()
  {
    // Any exception while creating or calling the Java class returns an empty string; the finally
    // block disposes the class handle either way.
    AndroidJavaClass plugin = null;
    try
    {
      plugin = new AndroidJavaClass("com.teldatia.plugin.googleadid.googleAd");
      return plugin.CallStatic<string>("GetAdsId");
    }
    catch
    {
      return string.Empty;
    }
    finally
    {
      if (plugin != null) plugin.Dispose();
    }
  }
}

/*
 * Runs the launcher's logo screen: two reusable modal dialogs, a panel for overriding the update
 * node, and the LogoView component that drives startup and login. LogoView.Start loads language
 * settings, waits for a language choice if none is stored, shows the code and bundle versions,
 * downloads version info and then shows the provision pane, whose agree callback builds the login
 * platform UI. Touch-to-start runs a login routine unless a session id and token already exist,
 * then downloads version info again and either stops, redirects or loads the update scenes
 * depending on its status. Each dialog keeps one static instance, created on first Open and
 * cleared when destroyed, and the Escape key closes the first showing dialog in a fixed order
 * before doing anything else.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using Newtonsoft.Json;

/// <summary>
/// Modal window with a title, a message and a sub-message; one instance is built on the first Open
/// from a Resources prefab named after the class and reused after that.
/// </summary>
public class LogoMessageWindow_Subtitle : MonoBehaviour
{
	/// <summary>
	/// Null until the first Open and again after the window object is destroyed; Close and the
	/// click handlers assume Open has already run.
	/// </summary>
	private static LogoMessageWindow_Subtitle Inst;

	[SerializeField]
	private UILabel titleLabel;
	[SerializeField]
	private UILabel messageLabel;
	[SerializeField]
	private UILabel submessageLabel;
	[SerializeField]
	private GameObject cancelButton;
	[SerializeField]
	private GameObject confirmButton;
	[SerializeField]
	private GameObject closeButton;

	/// <summary>
	/// Stored by Open; a null callback means the button only hides the window.
	/// </summary>
	private Action confirmEndFunc;
	private Action cancelEndFunc;

	private void Start()
	{
	}

	void OnDestroy()
	{
		// Clearing the static makes the next Open rebuild the window from the prefab instead of
		// touching a destroyed object.
		Inst = null;
	}

	#region Public Interface
	/// <summary>
	/// Calling Open while the window is showing overwrites its texts and callbacks, and the earlier
	/// callbacks are dropped without running. The window is parented under the first root in
	/// UIRoot.list.
	/// </summary>
	public static void Open(string title, string message, string subMessage, bool showClose = true, Action confirmAction = null, Action cancelAction = null, string confirmButtonName = "", string cancelButtonName = "")
	{
		if (Inst == null)
		{
			// The prefab is looked up by the class name, so the Resources asset must carry exactly
			// that name.
			var prefab = UnityEngine.Resources.Load<GameObject>(typeof(LogoMessageWindow_Subtitle).Name);
			var go = NGUITools.AddChild(UIRoot.list[0].gameObject, prefab);
			LogoMessageWindow_Subtitle.Inst = go.GetComponent<LogoMessageWindow_Subtitle>();
			// The label initializer runs once on the new hierarchy, right after creation, and not
			// on later reopens.
			TeldatiaUILabel.InitTeldatiaUILabel(go);
		}

		// Only the exact empty string is replaced with the localized default; a null name is
		// passed through unchanged.
		if (confirmButtonName == string.Empty)
		{
			confirmButtonName = TeldatiaLocalization.Get("BUTTON_CONFIRM_TEXT");
		}

		if (cancelButtonName == string.Empty)
		{
			cancelButtonName = TeldatiaLocalization.Get("BUTTON_CANCEL_TEXT");
		}

		// The window is activated before its labels are filled, because GetComponentInChildren
		// without includeInactive skips inactive objects and the button label lookups below would
		// otherwise return nothing.
		Inst.gameObject.SetActive(true);

		Inst.titleLabel.text = title;
		Inst.messageLabel.text = message;
		Inst.submessageLabel.text = subMessage;

		Inst.confirmEndFunc = confirmAction;

		Inst.cancelEndFunc = cancelAction;

		Inst.cancelButton.GetComponentInChildren<UILabel>().text = cancelButtonName;
		Inst.confirmButton.GetComponentInChildren<UILabel>().text = confirmButtonName;


		// Only the close button's visibility is set here; the confirm and cancel buttons keep
		// whatever active state they already have.
		Inst.closeButton.SetActive(showClose);
	}

	/// <summary>
	/// Hides the window without clearing the stored callbacks, so neither runs; they stay until a
	/// button click consumes them or the next Open replaces them.
	/// </summary>
	public static void Close()
	{
		LogoMessageWindow_Subtitle.Inst.gameObject.SetActive(false);
	}

	public void OnClick_Close()
	{
		LogoMessageWindow_Subtitle.Close();
	}

	public void OnClick_Confirm()
	{
		Action func = confirmEndFunc;
		// The callback is cleared before running, so a later click cannot fire a stale action. It
		// runs after Close, so it may reopen this window.
		confirmEndFunc = null;

		LogoMessageWindow_Subtitle.Close();
		if (func != null)
		{
			func();
		}
	}

	public void OnClick_Cancel()
	{
		Action func = cancelEndFunc;
		// The same order as confirm applies here: clear, hide, then run.
		cancelEndFunc = null;

		LogoMessageWindow_Subtitle.Close();
		if (func != null)
		{
			func();
		}
	}

	/// <summary>
	/// isActiveAndEnabled is true only while the object is active in the hierarchy and the
	/// component is enabled.
	/// </summary>
	public static bool IsShowing()
	{
		if (Inst == null)
		{
			return false;
		}

		return Inst.isActiveAndEnabled;
	}
	#endregion Public Interface
}

/// <summary>
/// Same lifecycle and callback handling as the subtitle window, with a title and message but no
/// sub-message label.
/// </summary>
public class LogoMessageWindow_TwoButton : MonoBehaviour
{
	private static LogoMessageWindow_TwoButton Inst;

	[SerializeField]
	private UILabel titleLabel;
	[SerializeField]
	private UILabel messageLabel;
	[SerializeField]
	private GameObject confirmButton;
	[SerializeField]
	private GameObject cancelButton;
	[SerializeField]
	private GameObject closeButton;

	private Action confirmEndFunc;
	private Action cancelEndFunc;

	private void Start()
	{
	}

	void OnDestroy()
	{
		Inst = null;
	}

	#region Public Interface
	/// <summary>
	/// Confirm comes before cancel in the parameter list; LogoView's Escape handler passes a null
	/// confirm action and a quit action as cancel.
	/// </summary>
	public static void Open(string title, string message, bool showClose = true, Action confirmAction = null, Action cancelAction = null, string confirmButtonName = "", string cancelButtonName = "")
	{
		//create
		if (Inst == null)
		{
			var prefab = UnityEngine.Resources.Load<GameObject>(typeof(LogoMessageWindow_TwoButton).Name);
			var go = NGUITools.AddChild(UIRoot.list[0].gameObject, prefab);
			LogoMessageWindow_TwoButton.Inst = go.GetComponent<LogoMessageWindow_TwoButton>();
			TeldatiaUILabel.InitTeldatiaUILabel(go);
		}

		if (confirmButtonName == string.Empty)
		{
			confirmButtonName = TeldatiaLocalization.Get("BUTTON_CONFIRM_TEXT");
		}

		if (cancelButtonName == string.Empty)
		{
			cancelButtonName = TeldatiaLocalization.Get("BUTTON_CANCEL_TEXT");
		}

		//set
		Inst.gameObject.SetActive(true);
		
		Inst.titleLabel.text = title;

		Inst.messageLabel.text = message;

		Inst.confirmEndFunc = confirmAction;
		// This lookup depends on the window having been activated above, for the same reason as in
		// the subtitle window.
		Inst.confirmButton.GetComponentInChildren<UILabel>().text = confirmButtonName;

		Inst.cancelEndFunc = cancelAction;
		Inst.cancelButton.GetComponentInChildren<UILabel>().text = cancelButtonName;

		Inst.closeButton.SetActive(showClose);
	}

	public static void Close()
	{
		LogoMessageWindow_TwoButton.Inst.gameObject.SetActive(false);
	}

	//***********
	//* 按鈕事件
	//********************************************º
	public void OnClick_Close()
	{
		LogoMessageWindow_TwoButton.Close();
	}

	public void OnClick_Confirm()
	{
		Action func = confirmEndFunc;
		// The callback is cleared and the window hidden before it runs once, so it may reopen
		// this window.
		confirmEndFunc = null;

		LogoMessageWindow_TwoButton.Close();
		if (func != null)
		{
			func();
		}
	}

	public void OnClick_Cancel()
	{
		Action func = cancelEndFunc;
		// The cancel callback is likewise cleared and run once after hiding.
		cancelEndFunc = null;

		LogoMessageWindow_TwoButton.Close();
		if (func != null)
		{
			func();
		}
	}

	public static bool IsShowing()
	{
		if (Inst == null)
		{
			return false;
		}

		return Inst.isActiveAndEnabled;
	}
	#endregion Public Interface
}

/// <summary>
/// Panel that lets the user type an update node number before moving on to the update scene, and
/// shows the device id from the GCM manager.
/// </summary>
public class LogoNodeSetting : MonoBehaviour
{
	[SerializeField]
	private UIInput input;
	[SerializeField]
	private UILabel uuid;
	
	private void Start()
	{

	}

	/// <summary>
	/// OnEnable runs every time the panel is activated, so the current node and the id are
	/// refreshed on each showing.
	/// </summary>
	void OnEnable()
	{
		input.value = SoftUpdateManager.Node.ToString();

		string txt = string.Empty;

		// When no GCM manager exists, the id label is set to an empty string.
		if(TeldatiaGCMManager.Inst != null)
		{
			txt += TeldatiaGCMManager.Inst.udid;
		}

		if( uuid != null )
		{
			uuid.text = txt;
		}
	}

	/// <summary>
	/// Input that does not parse leaves the node unchanged, yet the scene still advances: "abc"
	/// keeps the old node, "3" sets node 3, and "-2" is accepted as -2.
	/// </summary>
	public void OnClick_ChangeNode()
	{
		int nodeNumber = -1;
		if (int.TryParse(input.value, out nodeNumber))
		{
			SoftUpdateManager.Node = nodeNumber;
		}

		LogoView.Inst.NextScene();
	}
}

//***********
//* 此類別用來管理啟動器的Logo畫面
//********************************************º
public class LogoView : MonoBehaviour
{
	#region STATIC VARIABLE
	/// <summary>
	/// Set in Awake and cleared in OnDestroy; the static login methods use it inside their
	/// callbacks, so the view must still exist when a login routine finishes.
	/// </summary>
	public static LogoView Inst { get; protected set; }
	#endregion

	#region INSPECTOR VARIABLES
	public MenderProvisionPane menderProvision;
	public UILabel codeVersion;
	public UILabel abVersion;

	public LogoAnnouncementWindow announcementWindow;

	public UIGrid loginPlatform;
	public UILabel loginPlatformMessageText;
	public UISprite loginPlatformIcon;
	public UILabel loginPlatformAccountText;
	public GameObject touchStartButton;
	
	public GameObject bindingAccountButton;
	public UILabel bindingAccountButtonText;
	public GameObject changeAccountButton;
	public UILabel changeAccountButtonText;

	public GameObject tryLoginButton;
	
	public WebLoginView webLogin;
	public UIButton touchToStartButton;
	[SerializeField]
	private GameObject trackingSdkManagerOriginal;
	[SerializeField]
	private GameObject logoNodeSetting;

	public GameObject logoAnim;
	public GameObject googleLoginButton;
	public GameObject clearButton;
	#endregion

	#region Member Variables.
	private string version;
	private VersionInfo.Platform platform;
	/// <summary>
	/// Localized button captions cached in Start after the language is chosen; they stay null until
	/// then.
	/// </summary>
	private string BINDING_TEXT;
	private string CHANGE_TEXT;
	private string LOGIN_TEXT;
	#endregion
	
	#region Member Variables.
	/// <summary>
	/// Blocks a second touch-to-start while one is running; it is cleared on press and set back to
	/// true on each failure path (login error, version download error, missing version, stop
	/// status).
	/// </summary>
	private bool canTouchToStart = true;
	#endregion

	#region MonoBehaviour
	/// <summary>
	/// -1 is Unity's SleepTimeout.NeverSleep. The tracking SDK object is created from its prefab
	/// only when no instance exists and is kept across scene loads, so reloading LogoScene does not
	/// duplicate it. A stored language is read back as an int and cast to the enum.
	/// </summary>
	protected virtual void Awake()
	{
		//Set Instance.
		LogoView.Inst = this;

		//清空Sleep time.
		Screen.sleepTimeout = -1;

		//Sound Manager
		SoundManager.CreateInstance();

		//TeldatiaDebug
		TeldatiaDebug.Init();

		//TrackingSdkManager
		if( TrackingSdkManager.Inst == null)
		{
			GameObject trackingSdkManagerObject = GameObject.Instantiate(trackingSdkManagerOriginal);
			GameObject.DontDestroyOnLoad(trackingSdkManagerObject);
		}

		//讀取上次設定的i18n
		if (PlayerPrefs.HasKey("i18n"))
		{
			Config.i18n = (Config.I18n)PlayerPrefs.GetInt("i18n");
		}

		//WebLoginService
		WebLoginService.Initialize();

		TeldatiaThread.Initialize();

		logoAnim.SetActive(false);

		SoundManager.Inst.PlayBGMFromResources("default_bgm_login");
	}

	void OnDestroy()
	{
		// Releases the login routine state along with the view.
		LoginRoutineFactory.Destroy();
		LogoView.Inst = null;
	}

	/// <summary>
	/// The order matters: the language must be settled before TeldatiaUILabel.InitTeldatiaUILabel
	/// and the TeldatiaLocalization.Get calls, so that labels and cached captions use the chosen
	/// language. TeldatiaGCMManager.Inst is used without a null check here.
	/// </summary>
	protected virtual IEnumerator Start()
	{
		GameObject.DontDestroyOnLoad(TeldatiaGCMManager.Inst.gameObject);
		TeldatiaGCMManager.Inst.Register();

		//載入i18n設定
		version = BundleVersionBindings.GetVersionInfo();
		// Waits for the i18n button data to load before deciding whether to ask for a language.
		yield return StartCoroutine(LoginData.LoadI18nBtnsRoutine(this.version));

		//如果尚未設定i18n，則顯示語言選擇視窗。
		if (!PlayerPrefs.HasKey("i18n"))
		{
			LogoLocalization.Show(true);

			// Polls once per frame until the language window reports it is closed.
			while (LogoLocalization.IsShowing)
			{
				yield return null;
			}
		}

		TeldatiaUILabel.InitTeldatiaUILabel(this.gameObject);

		BINDING_TEXT = TeldatiaLocalization.Get("BINDING_TEXT");
		CHANGE_TEXT = TeldatiaLocalization.Get("CHANGE_TEXT");
		LOGIN_TEXT = TeldatiaLocalization.Get("LOGIN_TEXT");

		//Start Loading
		LogoLoadingWindow.Open();

		this.codeVersion.text = TeldatiaLocalization.Get("CODE_VERSION_TITLE") + "v" + this.version;
		this.codeVersion.gameObject.SetActive(true);

		TeldatiaTrackingManager.Initialize(version);

		Config.areaCode = "tw";

        string verFilePath = Path.Combine(SoftUpdateManager.softUpdatesPath, "version.txt");

		// A null result leaves the bundle version label empty; otherwise the file is read again
		// and trimmed, so "1.2.3\n" shows as the title followed by "1.2.3".
		string fileText = TeldatiaFile.ReadAllText(verFilePath);
		if (fileText == null)
		{
			this.abVersion.text = string.Empty;
		}
		else
		{
			string verText = System.IO.File.ReadAllText(verFilePath);
			this.abVersion.text = TeldatiaLocalization.Get("AB_VERSION_TITLE") + verText.Trim();
		}
		this.abVersion.gameObject.SetActive(true);

		// The platform is fixed to Android here and shared with TeldatiaInactive.
		this.platform = VersionInfo.Platform.Android;
		TeldatiaInactive.platform = this.platform;
		// This is the first version info download; touch-to-start downloads it again before
		// choosing a scene.
		yield return StartCoroutine(GetVersionInfo());

		//如果是FirstReg，則自動用TRY_LOGIN登入。
		if(!BackendButtons.GetOption(8) && WebLoginService.Inst.accounts.IsFirstLogin)
		{
			// Automatic try-login happens only when option 8 is off and the account has never
			// logged in; its success callback rebuilds the login UI.
			TryLogin();
		}

		// The login platform UI is built only once the provision pane reports agreement, through
		// OnAgreeMenderProvision.
		menderProvision.Show(OnAgreeMenderProvision);

		bindingAccountButtonText.text = BINDING_TEXT;
		changeAccountButtonText.text = CHANGE_TEXT;
	}

	void Update()
	{

		// Escape acts on the first match only: the basic, subtitle and two-button dialogs are
		// closed in that order, the web login form swallows the key, an open platform panel is
		// toggled, and otherwise the exit prompt opens.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (LogoMessageWindow_Basic.IsShowing())
			{
				LogoMessageWindow_Basic.Close();
				return;
			}

			if (LogoMessageWindow_Subtitle.IsShowing())
			{
				LogoMessageWindow_Subtitle.Close();
				return;
			}

			if (LogoMessageWindow_TwoButton.IsShowing())
			{
				LogoMessageWindow_TwoButton.Close();
				return;
			}

			if(webLogin.gameObject.activeInHierarchy)
			{
				return;
			}

			//註冊 or 登入
			if (loginPlatform.gameObject.activeInHierarchy)
			{
				// Runs the handlers assigned to the binding button's onClick, whether or not that
				// button is currently active.
				EventDelegate.Execute(bindingAccountButton.GetComponent<UIButton>().onClick);
				return;
			}

			// Confirm (right caption) has no action and only closes the prompt; cancel (left
			// caption) quits the application.
			LogoMessageWindow_TwoButton.Open(TeldatiaLocalization.Get("EXIT_GAME_WINDOW_TITLE"),
						  TeldatiaLocalization.Get("EXIT_GAME_WINDOW_MESSAGE"),
						  true,
						  null,
						  () =>
						  {
							  Application.Quit();
						  },
						  TeldatiaLocalization.Get("EXIT_GAME_WINDOW_RIGHT_BUTTON"),
						  TeldatiaLocalization.Get("EXIT_GAME_WINDOW_LEFT_BUTTON"));
		}
	}

	protected virtual void OnAgreeMenderProvision()
	{
		//設置Login Platform畫面
		SetLoginPlatformMessage();
	}
	#endregion MonoBehaviour

	#region LoginPlatform
	/// <summary>
	/// On a first registration the platform choice is shown and the account icon, account text and
	/// start button are hidden; otherwise the reverse. The binding button appears only with option
	/// 8 on and a logged-in try account, and the change button only for non-try accounts.
	/// </summary>
	public void SetLoginPlatformMessage()
	{
		this.logoAnim.SetActive(true);

		bool isFirstReg = WebLoginService.Inst.accounts.IsFirstLogin;

		this.SetLoginPlatformVisible(isFirstReg);

		this.loginPlatformIcon.enabled = !isFirstReg;

		this.loginPlatformAccountText.enabled = !isFirstReg;

		this.touchStartButton.SetActive(!isFirstReg);

		if (BackendButtons.GetOption(8))
		{
			this.bindingAccountButton.SetActive(!isFirstReg && WebLoginService.Inst.accounts.LoginType.Equals(LoginType.Try));
		}
		else
		{
			this.bindingAccountButton.SetActive(false);
		}
		this.changeAccountButton.SetActive(!isFirstReg && !WebLoginService.Inst.accounts.LoginType.Equals(LoginType.Try));

		if (isFirstReg == false)
		{
			Action<string, string> setAccount = (iconSpriteName, accountText) =>
			{
				this.loginPlatformIcon.spriteName = iconSpriteName;
				this.loginPlatformAccountText.text = accountText;

				// 將自動調整過的寬蓋掉, 不然畫面卡卡的
				int bytecount = Encoding.Default.GetBytes (accountText).Length;
				// The label width is the byte count halved times the font size: "player01" is 8
				// bytes in a single-byte encoding, so at font size 20 the width is 8 / 2 * 20 =
				// 80. Encoding.Default depends on the platform, so byte counts can differ between
				// devices.
				this.loginPlatformAccountText.width = (int)(bytecount / 2f * this.loginPlatformAccountText.fontSize);
			};

			switch (WebLoginService.Inst.accounts.LoginType)
			{
				case LoginType.Try:
					setAccount("ImgAccountIcon_005", TeldatiaLocalization.Get("TRY_TEXT"));
					break;
				case LoginType.Register:
					setAccount("ImgAccountIcon_004", WebLoginService.Inst.accounts.RegisterAccount.Account);
					break;
				case LoginType.Facebook:
				case LoginType.FacebookBind:
					setAccount("ImgAccountIcon_001", WebLoginService.Inst.accounts.FacebookAccount.ShowName);
					break;
				case LoginType.Google:
				case LoginType.GoogleBind:
					setAccount("ImgGPlusNormal", WebLoginService.Inst.accounts.GoogleAccount.ShowName);
					break;
				case LoginType.GameCenter:
				case LoginType.GameCenterBind:
					setAccount("ImgWing", WebLoginService.Inst.accounts.GameCenterAccount.ShowName);
					break;
				default:
					// Any login type without a case here throws, which stops the UI setup.
					throw new NotSupportedException("未知的登入平台類型！");
			}
		}
	}

	/// <summary>
	/// Shows or hides the platform panel together with the clear button and prompt text. When
	/// shown, the prompt depends on first registration and login type, the try button appears only
	/// on first registration, and the Google button is always hidden.
	/// </summary>
	private void SetLoginPlatformVisible(bool isVisible)
	{
		this.loginPlatform.gameObject.SetActive(isVisible);
		this.clearButton.SetActive(isVisible);

		this.loginPlatformMessageText.enabled = isVisible;
		if (isVisible)
		{
			bool isFirstReg = WebLoginService.Inst.accounts.IsFirstLogin;
			if (isFirstReg)
			{
				loginPlatformMessageText.text = TeldatiaLocalization.Get("SELECT_PLATFORM");
			}
			else
			{
				var binding_login = WebLoginService.Inst.accounts.LoginType;

				switch (binding_login)
				{
					case LoginType.Try:
						loginPlatformMessageText.text = TeldatiaLocalization.Get("SELECT_BINDING_ACCOUNT");
						break;
					default:
						loginPlatformMessageText.text = TeldatiaLocalization.Get("SELECT_SWITCH_ACCOUNT");
						break;
				}
			}

			this.tryLoginButton.SetActive(isFirstReg);
			if (googleLoginButton != null)
			{
				googleLoginButton.SetActive(false);
			}
			// Reposition runs after the children are toggled, so the grid lays out only the
			// buttons that are now active.
			this.loginPlatform.Reposition();
		}
	}

	/// <summary>
	/// The caption is chosen from the panel state before the toggle: if it was hidden, the caption
	/// becomes the login text and the panel opens. The start button then reads the new state, so it
	/// is hidden exactly while the panel is showing.
	/// </summary>
	public void OnClick_BindingAccountButton()
	{
		if (this.loginPlatform.gameObject.activeSelf)
		{
			bindingAccountButtonText.text = BINDING_TEXT;
		}
		else
		{
			bindingAccountButtonText.text = LOGIN_TEXT;
		}

		this.SetLoginPlatformVisible(!this.loginPlatform.gameObject.activeSelf);
		this.touchStartButton.SetActive(!this.loginPlatform.gameObject.activeSelf);
	}

	/// <summary>
	/// Works like the binding toggle, but when closing the panel the caption depends on whether the
	/// account is a try account; each link in that check is guarded against null.
	/// </summary>
	public void OnClick_ChangeAccountButton()
	{
		if (this.loginPlatform.gameObject.activeSelf)
		{
			if(WebLoginService.Inst != null && 
			   WebLoginService.Inst.accounts != null && 
			   WebLoginService.Inst.accounts.LoginType == LoginType.Try)
			{
				changeAccountButtonText.text = BINDING_TEXT;
			}
			else
			{
				changeAccountButtonText.text = CHANGE_TEXT;
			}
		}
		else
		{
			changeAccountButtonText.text = LOGIN_TEXT;
		}

		this.SetLoginPlatformVisible(!this.loginPlatform.gameObject.activeSelf);
		this.touchStartButton.SetActive(!this.loginPlatform.gameObject.activeSelf);
	}

	#endregion LoginPlatform

	#region AnnouncementWindow Process
	public void OnClick_AnnouncementWindow_BtnYes()
	{
		this.announcementWindow.gameObject.SetActive(false);
	}
	#endregion

	#region touchStartButton Process
	/// <summary>
	/// A stored session id and token skip the login routine entirely. loginType is read before the
	/// routine starts, so the error callback switches on the type in use at the moment of the
	/// press.
	/// </summary>
	public virtual void OnClick_TouchToStart()
	{
		if (!canTouchToStart)
		{
			return;
		}
		canTouchToStart = false;

		if (!string.IsNullOrEmpty(LoginData.sid) && !string.IsNullOrEmpty(LoginData.token))
		{
			this.OnEndTouchToStart();
			return;
		}

		var loginType = WebLoginService.Inst.accounts.LoginType;

		LoginRoutineFactory.Start(loginType, () =>
		{
			LogoLoadingWindow.Close();
			
			this.OnEndTouchToStart();
		},
		(errorMsg) =>
		{
			canTouchToStart = true;
			LogoLoadingWindow.Close();

			switch (loginType)
			{
				case LoginType.Facebook:
				case LoginType.Google:
				case LoginType.FacebookBind:
				case LoginType.GoogleBind:
					// For SDK logins a non-empty error message leads to an alert whose callback
					// logs the error, clears global state, logs out of the social account and
					// reloads LogoScene; an empty message only shows the password error.
					if (!string.IsNullOrEmpty(errorMsg))
					{
						LogoAlertWindow.Open(TeldatiaLocalization.Get("LOGIN_SDK_FAIL"), () =>
						{
							TeldatiaDebug.LogError("Login Failed " + loginType.ToString() + ":" + errorMsg);

							Global.Clear();
                            SocialModule.LogoutAccount();

							this.loginPlatformAccountText.text = string.Empty;

							TeldatiaSceneManager.LoadScene("LogoScene");

							return;
						});
					}
					else
					{
						LogoAlertWindow.Open(TeldatiaLocalization.Get("ERROR_PASSWORD"), null);
					}
					break;
				default:
					LogoAlertWindow.Open(TeldatiaLocalization.Get("ERROR_PASSWORD"), null);
					break;
			}
		});
	}

	private void OnEndTouchToStart()
	{
		// Tracking is sent before the version check, and the scene decision happens inside the
		// coroutine.
		TrackingSdkManager.Inst.TrackingBeforeSoftupdate();
		
		StartCoroutine(this.GetVersionInfoAndNext());
	}

	/// <summary>
	/// Returns VersionInfo.Download's enumerator directly rather than being an iterator itself. The
	/// error closure closes loading, alerts, reloads LogoScene once the alert is dismissed, and
	/// re-enables touch-to-start.
	/// </summary>
	private IEnumerator GetVersionInfo()
	{
		Action onError = () =>
		{
			LogoLoadingWindow.Close();

			LogoAlertWindow.Open("Cannot download VersionInfo.", () =>
			{
				TeldatiaSceneManager.LoadScene("LogoScene");
			});

			this.canTouchToStart = true;
		};

		return VersionInfo.Download(this.platform, this.version, onError);
	}

	private IEnumerator GetVersionInfoAndNext()
	{
		yield return StartCoroutine(this.GetVersionInfo());

		// With isNotCheck set, the node setting panel opens, and its button calls NextScene after
		// any node change. On this path and the Go path, canTouchToStart stays false because a
		// scene change follows.
		if (LoginData.isNotCheck)
		{
			//開啟Node Setting視窗
			logoNodeSetting.SetActive(true);
		}
		else
		{
			if (LoginData.versionInfo == null)
			{
				LogoAlertWindow.Open("版本不存在：" + this.platform + "-" + this.version + ".", null);
				this.canTouchToStart = true;
				yield break;
			}

			switch (LoginData.versionInfo.status)
			{
				// A stop status shows its message, then the announcement, waiting for each to
				// close before touch-to-start is enabled again.
				case VersionInfo.Status.Stop:
					//Game Stop 單純跳出文字訊息。

					//ALERT WINDOW
					yield return StartCoroutine(this.ShowMessage(LoginData.versionInfo.msg));

					// ANNOUNCEMENT WINDOW
					yield return StartCoroutine(this.ShowAnnouncement());

					this.canTouchToStart = true;
					yield break;
				// A new-version status opens the redirect alert and waits for it; touch-to-start
				// stays disabled afterward.
				case VersionInfo.Status.New:
					yield return StartCoroutine(this.Redirect(LoginData.versionInfo));
					yield break;
				case VersionInfo.Status.Go:
				default:
					this.NextScene();
					break;
			}
		}
	}

	/// <summary>
	/// Also reached from LogoNodeSetting; EmptyScene is requested first and SoftupdateScene second.
	/// </summary>
	public void NextScene()
	{
		TeldatiaSceneManager.LoadScene("EmptyScene");
		TeldatiaSceneManager.LoadScene("SoftupdateScene");
	}

	private IEnumerator Redirect(VersionInfo versionInfo)
	{
		LogoAlertWindow.Redirect(versionInfo);

		// Polls once per frame until the redirect alert reports it is no longer open.
		while (LogoAlertWindow.IsOpening)
		{
			yield return null;
		}
	}

	private IEnumerator ShowMessage(string text)
	{
		//產生視窗
		LogoAlertWindow.Open(text, null);

		//等待視窗關閉
		while (LogoAlertWindow.IsOpening)
		{
			yield return null;
		}
	}

	/// <summary>
	/// Downloads the announcement list as a JSON array and takes the first entry matching both the
	/// current platform and the version info's type. A download error shows an alert and ends; no
	/// match shows a different alert. A match fills the window and waits until it is deactivated,
	/// which OnClick_AnnouncementWindow_BtnYes does.
	/// </summary>
	private IEnumerator ShowAnnouncement()
	{
		Announcement announcement;

		// The using block disposes the request once its text has been read or the error handled.
		using (WWW www = new WWW(Config.AnnouncementURL))
		{
			yield return www;

			if (string.IsNullOrEmpty(www.error))
			{
				var announcements = JsonConvert.DeserializeObject<Announcement[]>(www.text);
				announcement = announcements.FirstOrDefault(x => x.platform == this.platform &&
				                                    x.type == LoginData.versionInfo.type);

			}
			else
			{
				LogoAlertWindow.Open("Cannot download Announcement.txt", null);
				yield break;
			}
		}

		if (announcement == null)
		{
			LogoAlertWindow.Open("Cannot find " + this.platform + "-" + LoginData.versionInfo.type + ".", null);
		}
		else
		{
			this.announcementWindow.gameObject.SetActive(true);
			this.announcementWindow.infoText.text = announcement.content;

			while (this.announcementWindow.gameObject.activeSelf)
			{
				yield return null;
			}
		}
	}
	#endregion

	#region WebLogin Process
	/// <summary>
	/// On success the web login form is closed before the platform UI is rebuilt for the newly
	/// registered account.
	/// </summary>
	public static void RegisterLogin()
	{
		LoginRoutineFactory.Start(LoginType.Register, () =>
		{
			LogoView.Inst.webLogin.Close();
			LogoView.Inst.SetLoginPlatformMessage();
		},
		(error) =>
		{
			LogoLoadingWindow.Close();
			LogoAlertWindow.Open(TeldatiaLocalization.Get("ERROR_PASSWORD"), null);
		});
	}

	public static void TryLogin()
	{
		LoginRoutineFactory.Start(LoginType.Try, () =>
		{
			LogoView.Inst.SetLoginPlatformMessage();
		},
		(error) =>
		{
			// Any failure of the try login is reported as a timeout message.
			LogoAlertWindow.Open(TeldatiaLocalization.Get("ERROR_TIMEOUT"), null);
		});
	}

	public static void GoogleLogin()
	{
		LoginRoutineFactory.Start(LoginType.Google, () =>
		{
			LogoView.Inst.SetLoginPlatformMessage();
		},
		(error) =>
		{
			LogoLoadingWindow.Close();
			LogoAlertWindow.Open(TeldatiaLocalization.Get("ERROR_GOOGLE_LOGIN_FAILED"), null);
		});
	}

	public static void FacebookLogin()
	{
		LoginRoutineFactory.Start(LoginType.Facebook, () =>
		{
			LogoView.Inst.SetLoginPlatformMessage();
		},
		(error) =>
		{
			LogoLoadingWindow.Close();
			LogoAlertWindow.Open(TeldatiaLocalization.Get("ERROR_FB_LOGIN_FAILED"), null);
		});
	}
	
	public static void FacebookBind()
	{
		LoginRoutineFactory.Start(LoginType.FacebookBind, () =>
		{
			LogoView.Inst.SetLoginPlatformMessage();
		},
		(error) =>
		{
			LogoLoadingWindow.Close();
			// The login service is asked whether the failure means the account is already bound;
			// if so, the platform name is put into placeholder {0} of the bind error message.
			var isAlreadyBind = WebLoginService.Inst.IsResponse_failed_already();
			if (isAlreadyBind)
			{
				LogoAlertWindow.OpenBindError(string.Format(TeldatiaLocalization.Get("BINDING_FAIL_ALREADY_MESSAGE"), TeldatiaLocalization.Get("BINDING_TYPE_FACEBOOK")));
			}
			else
			{
				LogoAlertWindow.Open(TeldatiaLocalization.Get("ERROR_FB_LOGIN_FAILED"), null);
			}
		});
	}
	
	public static void GoogleBind()
	{
		LoginRoutineFactory.Start(LoginType.GoogleBind, () =>
		{
			LogoView.Inst.SetLoginPlatformMessage();
		},
		(error) =>
		{
			LogoLoadingWindow.Close();
			var isAlreadyBind = WebLoginService.Inst.IsResponse_failed_already();
			if (isAlreadyBind)
			{
				LogoAlertWindow.OpenBindError( string.Format( TeldatiaLocalization.Get("BINDING_FAIL_ALREADY_MESSAGE"), TeldatiaLocalization.Get("BINDING_TYPE_GOOGLE_PLUS")) );
			}
			else
			{
				LogoAlertWindow.Open(TeldatiaLocalization.Get("ERROR_GOOGLE_LOGIN_FAILED"), null);
			}
		});
	}
	#endregion

	#region Play Opening
	public void PlayOpVideo()
	{
		// The coroutine runs on this component, so Unity stops it if the view is destroyed.
		StartCoroutine(TeldatiaFullScreenMovie.PlayOpVideo());
	}
	#endregion
}

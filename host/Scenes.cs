using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Unity's part of the scenes the code loads by name: the engine's scene files can't be had, so when the engine
/// stand-in loads a scene, Build makes the objects that carry the scripts the code finds in it, with the serialized
/// values the code implies and blank ones otherwise (AssetModule.FillFields, Placeholder): the start's scenes, the 3D
/// scenes the views load (the home page's, ArenaMap, Albummap, the trial tower's floors, infinite_battle_map) and, for
/// any other name, a battle map. The first scene of the build is the splash. Resources' prefabs of the logo scene's
/// message windows are blank placeholders too.
/// </summary>
public static class Scenes
{
	public const string Splash = "SplashScene";

	/// <summary>Registers the builder and the build's scenes (the splash first), and the logo windows' prefabs.</summary>
	public static void Register()
	{
		SceneManager.SetBuildScenes(Splash, "LogoScene", Constants.SceneName.EmptySceneName, "SoftupdateScene", Constants.SceneName.GameMainScene);
		SceneManager.builder = Build;
		// The project's layer collision matrix: the UI's buttons are for its camera's touches, and meet no body.
		for (int layer = 0; layer < 32; layer++)
		{
			Physics.IgnoreLayerCollision(LayerMask.NameToLayer(Layers._2D_UI), layer);
		}
		if (Placeholder.fill == null)
		{
			Placeholder.fill = x => AssetModule.FillFields(x, 0);
		}
		Resources.prefabs = (path, type) => path.StartsWith("LogoMessageWindow_") ? Prefab(typeof(GameManager).Assembly.GetType(path)) : null;
	}

	public static void Build(string sceneName)
	{
		switch (sceneName)
		{
			case Splash:
				BuildSplash();
				break;
			case "LogoScene":
				BuildLogo();
				break;
			case "SoftupdateScene":
				// The update's view, with the patch downloader it finds on its own object, and the card game played
				// meanwhile (its 16 cards, eight pairs; the complete button, whose tap goes on, shows when the update is done, counting down
				// from 20 on its label to the complete by itself: SoftUpdateGameButton).
				GameObject softUpdate = Blank<SoftUpdateView>("SoftUpdateView").gameObject;
				softUpdate.AddComponent<PatchDownloader>();
				SoftUpdateGame game = Blank<SoftUpdateGame>("SoftUpdateGame", null, x =>
				{
					x.gameCards = new SoftUpdateGameCard[16];
					for (int i = 0; i < x.gameCards.Length; i++)
					{
						x.gameCards[i] = Blank<SoftUpdateGameCard>("SoftUpdateGameCard" + i, x.gameObject);
					}
					x.completeButton = Button(Blank<SoftUpdateGameButton>("completeButton", x.gameObject).gameObject, null, x.OnClickCompleteButton);
				});
				game.completeButton.SetActive(false);
				UiRoot();
				break;
			case Constants.SceneName.GameMainScene:
				Program.CreateScene();
				break;
			case Constants.SceneName.EmptySceneName:
				break;
			case "ArenaMap":
				Blank<ArenaTopSceneRoot>(sceneName);
				break;
			case "Albummap":
				Blank<AlbumMap>(sceneName);
				break;
			case "TrialTowerMap_Top":
			case "TrialTowerMap_Middle":
				Blank<TrialTowerSceneRoot>(sceneName, null, x => x.IsUpFloor = sceneName == "TrialTowerMap_Top");
				break;
			case "infinite_battle_map":
				Blank<InfiniteScene_Root>(sceneName);
				break;
			default:
				if (sceneName == ParameterStringData.Find(Constants.HomepageSceneName))
				{
					Blank<HomeSceneRoot>(sceneName);
				}
				else
				{
					BuildBattleMap(sceneName);
				}
				break;
		}
	}

	/// <summary>
	/// A battle map (a round's mapAssetId): SceneRoot with its born points and the victory point, the heroes' four
	/// start points (the player's and the friend's, a cobattle's members'), the six places of the team fights (arena,
	/// tower: area 1's end points, the attackers' three, then the defenders'), and the arrow that points the hero in
	/// use to the next area (BattleMoveArrow3D, hidden until shown).
	/// </summary>
	private static void BuildBattleMap(string sceneName)
	{
		SceneRoot root = Blank<SceneRoot>(sceneName);
		Blank<BattleMoveArrow3D>("BattleMoveArrow3D", root.gameObject);
		for (int i = 0; i < 10; i++)
		{
			CrossAreaPoint point = Blank<CrossAreaPoint>("CrossAreaPoint" + i, root.gameObject);
			int end = i - 4;
			point.type = end < 0 ? CrossAreaPoint.Type.Begin : CrossAreaPoint.Type.End;
			point.area = end < 0 ? 0 : 1;
			point.index = end < 0 ? i : end;
			if (end >= 0)
			{
				point.transform.position = new Vector3(end < 3 ? -3 : 3, 0, (end + 2) % 3 * 2);
			}
		}
	}

	/// <summary>count blank children of the component's object, named name0, name1...</summary>
	private static GameObject[] Children(Component component, string name, int count)
	{
		GameObject[] children = new GameObject[count];
		for (int i = 0; i < count; i++)
		{
			children[i] = new GameObject(name + i);
			children[i].transform.parent = component.transform;
		}
		return children;
	}

	/// <summary>One splash shown for a second, then the logo scene.</summary>
	private static void BuildSplash()
	{
		GameObject splash = new GameObject("Splash");
		splash.SetActive(false);
		SplashSceneManager manager = new GameObject("SplashSceneManager").AddComponent<SplashSceneManager>();
		manager.splashList = new[] { splash };
		manager.splashTimeList = new[] { 1f };
		manager.splashDisabledList = new[] { false };
		manager.nextSceneName = "LogoScene";
	}

	/// <summary>
	/// The logo scene: the UI Root, the push manager, the loading window, the language panel, and LogoView with its
	/// panes (the terms, the platform list and its clear button, the web login view and its pages, the announcement,
	/// the node setting) and the tracking SDK's prefab it clones.
	/// </summary>
	private static void BuildLogo()
	{
		UiRoot();
		Blank<TeldatiaGCMManager>("TeldatiaGCMManager");
		LogoLoadingWindow loading = Blank<LogoLoadingWindow>("LogoLoadingWindow");
		loading.pane.SetActive(false);

		// The language panel, hidden until the first start asks: one button a language (the shipped one's, btn0, taps; the
		// others stay hidden, as LoginData.i18nBtns shows only it).
		LogoLocalization localization = Blank<LogoLocalization>("LogoLocalization", null, x => x.btns = Children(x, "btn", Config.I18n_Text.Length));
		Button(localization.btns[0], null, localization.OnClick_ZhtwButton);
		((UIPanel)Field(localization, "panel")).gameObject.SetActive(false);

		GameObject prefabs = Placeholder.Create("Prefabs");
		prefabs.SetActive(false);
		Blank<LogoView>("LogoView", null, x =>
		{
			Set(x, "trackingSdkManagerOriginal", Blank<TrackingSdkManager>("TrackingSdkManager", prefabs).gameObject);
			Set(x, "logoNodeSetting", Blank<LogoNodeSetting>("LogoNodeSetting", x.gameObject).gameObject);
			x.clearButton = Blank<ClearPlayerPrefsButton>("ClearButton", x.gameObject).gameObject;
			// The web login view's pages: sign in, register, change and forget the password, bind a guest.
			x.webLogin = Blank<WebLoginView>("WebLoginView", x.gameObject, y =>
			{
				Set(y, "login", Blank<LoginPane>("LoginPane", y.gameObject, z => Button(z.gameObject, "LoginButton", z.OnClickRegisterLoginButton)).gameObject);
				Set(y, "register", Blank<RegisterPane>("RegisterPane", y.gameObject).gameObject);
				Set(y, "changePassword", Blank<ChangePasswordPane>("ChangePasswordPane", y.gameObject).gameObject);
				Set(y, "forgetPassword", Blank<ForgetPane>("ForgetPane", y.gameObject).gameObject);
				Set(y, "binding", Blank<BindingPane>("BindingPane", y.gameObject, z => Button(z.gameObject, "BindingButton", z.OnClick_BindingButton)).gameObject);
			});
			AssetModule.FillFields(x, 0);
			// The platform list's buttons run the web login view's: the guest's, the sign-in's (a guest's binding) and Facebook's.
			Button(x.tryLoginButton, null, x.webLogin.OnClick_Top_TryPlayButton);
			Button(x.loginPlatform.gameObject, "RegisterButton", x.webLogin.OnClick_Top_RegisterButton);
			Button(x.loginPlatform.gameObject, "FbButton", x.webLogin.OnClick_Top_FbButton);
			// The terms' page buttons.
			Button((GameObject)Field(x.menderProvision, "innerPane"), "LeftButton", x.menderProvision.OnClick_LeftButton);
			Button((GameObject)Field(x.menderProvision, "innerPane"), "RightButton", x.menderProvision.OnClick_RightButton);
			// What opens when the code shows it.
			((GameObject)Field(x, "logoNodeSetting")).SetActive(false);
			x.webLogin.gameObject.SetActive(false);
			x.menderProvision.gameObject.SetActive(false);
			((GameObject)Field(x.menderProvision, "innerPane")).SetActive(false);
			x.announcementWindow.gameObject.SetActive(false);
		});
	}

	/// <summary>
	/// A button of the scene on the object (or on a new child of it of that name), whose tap runs the handler: a scene's
	/// button may run a script that is not above it, and a pane's button that no field names is its part.
	/// </summary>
	private static GameObject Button(GameObject go, string name, EventDelegate.Callback tap)
	{
		if (name != null)
		{
			GameObject child = new GameObject(name);
			child.transform.parent = go.transform;
			go = child;
		}
		EventDelegate.Add(go.AddComponent<UIButton>().onClick, tap);
		return go;
	}

	/// <summary>The NGUI "UI Root" with its camera, on the UI's layer, under which the scene's windows open.</summary>
	public static GameObject UiRoot()
	{
		GameObject uiRoot = new GameObject("UI Root");
		uiRoot.layer = LayerMask.NameToLayer(Layers._2D_UI);
		uiRoot.AddComponent<UIRoot>();
		GameObject camera = NGUITools.AddChild(uiRoot);
		camera.name = "Camera";
		camera.AddComponent<Camera>();
		camera.AddComponent<UICamera>();
		return uiRoot;
	}

	/// <summary>A prefab: a blank object carrying the component, held out of the scene so that it stays unawakened.</summary>
	private static GameObject Prefab(Type type)
	{
		if (type == null)
		{
			return null;
		}
		GameObject holder = Placeholder.Create("Prefabs");
		holder.SetActive(false);
		UnityEngine.Object.DontDestroyOnLoad(holder);
		GameObject go = new GameObject(type.Name);
		go.transform.parent = holder.transform;
		AssetModule.FillFields(go.AddComponent(type), 0);
		return go;
	}

	/// <summary>
	/// A new object carrying T, its serialized fields set (by set) or blank before it wakes, its other lookups answered
	/// with blanks.
	/// </summary>
	private static T Blank<T>(string name, GameObject parent = null, Action<T> set = null) where T : MonoBehaviour
	{
		GameObject go = Placeholder.Create(name);
		go.SetActive(false);
		if (parent != null)
		{
			go.transform.parent = parent.transform;
		}
		T component = go.AddComponent<T>();
		if (set != null)
		{
			set(component);
		}
		AssetModule.FillFields(component, 0);
		go.SetActive(true);
		return component;
	}

	private static void Set(Component component, string field, object value)
	{
		component.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).SetValue(component, value);
	}

	private static object Field(Component component, string field)
	{
		return component.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).GetValue(component);
	}
}

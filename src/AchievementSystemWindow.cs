/// <summary>
/// Achievement system window.
/// </summary>
public class AchievementSystemWindow : FrontView
{
    /// <summary>
    /// Guards OpenByResources against a second call while the window fetch or the asset load is
    /// still pending. The flag is cleared only after ShowView has run.
    /// </summary>
    private static bool isCreating = false;
    private static AchievementSystemWindow inst;

    private AchievementView achievementSystem = null;

    /// <summary>
    /// Opens from resources.
    /// </summary>
    public static void OpenByResources()
    {
        if (isCreating)
            return;

        isCreating = true;

        // The window is fetched again when there is no instance or when OnClose has released its
        // view. The callback resets achievementSystem, so CreateAchievementSystem loads the prefab
        // afresh.
        if (inst == null || inst.achievementSystem == null)
        {
            FrontView.GetFrontView<AchievementSystemWindow>((AchievementSystemWindow achievementWindow) =>
            {
                inst = achievementWindow;
                inst.achievementSystem = null;
                inst.CreateAchievementSystem();
            });
        }
        else
        {
            inst.CreateAchievementSystem();
        }
    }

    private void CreateAchievementSystem()
    {
        // With no view yet, the "AchievementSystem" asset is loaded on the ViewManager's coroutine
        // runner. It is then parented under frontView at unit scale before ShowView runs.
        if (achievementSystem == null)
        {
            ViewManager.Inst.StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset("AchievementSystem", delegate (UnityEngine.GameObject obj_)
            {
                UnityEngine.GameObject objCreate = UnityEngine.Object.Instantiate(obj_);
                objCreate.transform.parent = frontView.transform;
                objCreate.transform.localScale = UnityEngine.Vector3.one;
                inst.achievementSystem = objCreate.GetComponent<AchievementView>();

				ShowView();

                isCreating = false;
            }));
        }
        else
        {
            ShowView();
            isCreating = false;
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        inst = null;
        achievementSystem = null;
    }

    /// <summary>
    /// The hint refresh runs before base.OnClose. The view object is then destroyed at once and the
    /// field cleared, so the next open loads the asset again.
    /// </summary>
    public override void OnClose()
    {
        ViewManager.RemoveOpenWindow();
        CheckAchievementHint();
        base.OnClose();

        NGUITools.DestroyImmediate(achievementSystem.gameObject);
        achievementSystem = null;
    }

    private void ShowView()
    {
        ViewManager.SetupOpenWindow(SystemIdEnum.ACHIEVEMENT, null);

        if (!gameObject.activeInHierarchy)
        {
            gameObject.SetActive(true);
        }

        OpenWithoutFixPos();

        ResetChildDepth();

        // Type 0 opens the view on its daily tab.
        achievementSystem.OpenAchievementSystem(0);
    }

    private void CheckAchievementHint()
    {
        // Asks for fresh achievement state when either update flag is set. It then refreshes the
        // homepage hint if that view exists.
        if (TeldatiaModuleManager.dataModule.achievementService.AchievementUpdateType || TeldatiaModuleManager.dataModule.achievementService.VipRewardUpdateType)
        {
            TeldatiaModuleManager.dataModule.achievementService.AchievementStateInit();
        }

        if (HomepageManager.manager != null && HomepageManager.manager.homepageView != null)
        {
            HomepageManager.manager.homepageView.ResetHomePageHint();
        }
    }
}

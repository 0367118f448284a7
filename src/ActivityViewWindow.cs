/// <summary>
/// Window of the activity (event) system: loads the ActivitySystem prefab into the window and
/// opens its ActivityView; closing the window closes the view and refreshes the homepage hints.
/// </summary>
public class ActivityViewWindow : FrontView
{
    /// <summary>
    /// True from the first OpenByResources call until the prefab is shown or no window is returned,
    /// so repeated calls in between do nothing.
    /// </summary>
    private static bool isCreating = false;
    private static ActivityViewWindow inst;

    private ActivityView activityView = null;

    /// <summary>
    /// Opens from resources.
    /// </summary>
    public static void OpenByResources()
    {
        // A second call while the prefab is still loading is ignored.
        if (isCreating)
            return;

        isCreating = true;

        // A new window is fetched when none is held or its activity view was destroyed; otherwise
        // the held window is reused.
        if (inst == null || inst.activityView == null)
        {
            FrontView.GetFrontView<ActivityViewWindow>((ActivityViewWindow activityWindow) =>
            {
                if (activityWindow == null)
                {
                    isCreating = false;
                    return;
                }
                inst = activityWindow;
                // Cleared so that CreateActivitySystem loads the prefab for the new window.
                inst.activityView = null;
                inst.CreateActivitySystem();
            });
        }
        else
        {
            inst.CreateActivitySystem();
        }
    }

    private void CreateActivitySystem()
    {
        if (activityView == null)
        {
            // Started on ViewManager's object, because this window may still be inactive until
            // ShowView activates it.
            ViewManager.Inst.StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset(Constants.ViewAssetID.ACTIVITY_SYSTEM, delegate (UnityEngine.GameObject obj_)
            {
                UnityEngine.GameObject objCreate = UnityEngine.Object.Instantiate(obj_);
                objCreate.transform.parent = frontView.transform;
                objCreate.transform.localScale = UnityEngine.Vector3.one;
                inst.activityView = objCreate.GetComponent<ActivityView>();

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

    /// <summary>
    /// Clearing the static instance makes the next OpenByResources fetch a new window.
    /// </summary>
    public override void OnDestroy()
    {
        base.OnDestroy();
        inst = null;
        activityView = null;
    }

    public override void OnClose()
    {
        ViewManager.RemoveOpenWindow();
        if (activityView != null)
        {
            // The activity system is closed before the base close, and its instantiated prefab is
            // destroyed afterwards, so the next open loads it again.
            activityView.CloseActivitySystem();
        }
        base.OnClose();

        if (activityView != null)
        {
            NGUITools.DestroyImmediate(activityView.gameObject);
        }
        activityView = null;

        if (HomepageManager.manager != null && HomepageManager.manager.homepageView != null)
        {
            HomepageManager.manager.homepageView.ResetHomePageHint();
        }
    }

    private void ShowView()
    {
        // Registers this window as the open ACTIVITY window; OnClose removes it again.
        ViewManager.SetupOpenWindow(SystemIdEnum.ACTIVITY, null);

        if (!gameObject.activeInHierarchy)
        {
            gameObject.SetActive(true);
        }

        OpenWithoutFixPos();

        ResetChildDepth();

        activityView.OpenActivitySystem();
    }
}

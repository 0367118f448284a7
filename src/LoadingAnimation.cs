/*
 * Shows and hides one persistent loading overlay. Awake stores the instance in a static field and
 * keeps its object across scene loads, so the static Open and Close act on that one instance until
 * OnDestroy clears the field. Opening picks which of three overlay objects is active from the
 * animation type, calls the base view's Open, and starts the typewriter text.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoadingAnimation : FrontView
{
    private static LoadingAnimation Inst;

    [SerializeField]
    private TeldatiaTypeWriter typeWriter;

    [SerializeField]
    private GameObject fullScreen;
    [SerializeField]
    private GameObject noMask;
    [SerializeField]
    private GameObject transparentMask;

    [SerializeField]
    private LoadingCgController fullController;

    private void Awake()
    {
        Inst = this;
        DontDestroyOnLoad(this.gameObject);

        if (fullController != null)
        {
            fullController.OnAwake();
        }
    }

    public static IEnumerator Initialize()
    {
        return GetFrontViewRoutine<LoadingAnimation>(x => { });
    }

    public static void Open(LoadingAnimationType loadingAnimationType)
    {
        // Inst is read without a null check, so Awake must have run before this is called; Close,
        // by contrast, returns quietly when there is no instance.
        Inst.OpenByScene(loadingAnimationType);
    }

    public void OpenByScene(LoadingAnimationType loadingAnimationType)
    {
	    // Background and Battle share the full-screen object and also drive fullController below;
	    // any type other than these four leaves all three objects inactive.
	    this.fullScreen.SetActive(loadingAnimationType == LoadingAnimationType.Background ||
	                         loadingAnimationType == LoadingAnimationType.Battle);
	    this.noMask.SetActive(loadingAnimationType == LoadingAnimationType.NoMask);
	    this.transparentMask.SetActive(loadingAnimationType == LoadingAnimationType.TransparentMask);
	    this.Open();
	    if (this.typeWriter != null)
	        this.typeWriter.StartWriter("Loading...", 11);
        if (loadingAnimationType == LoadingAnimationType.Background || loadingAnimationType == LoadingAnimationType.Battle)
        {
            this.fullController.ShowLoading(loadingAnimationType);
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        // Cleared so that a later Close finds no instance and does nothing.
        Inst = null;
    }

    public static void Close()
    {
        if (Inst == null)
        {
            return;
        }

        Inst.OnClose();
    }
}

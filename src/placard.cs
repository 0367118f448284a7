/*
 * Web page window: OpenByResources opens it on a URL unless the backend disables web pages, in
 * which case the close callback runs at once and nothing opens. The page is shown two end-of-frame
 * waits after Open, sized by Web_Size and drawn with the UI camera, and closed again on close or
 * destroy. Static IsOpen and Close act on the single live instance.
 */
using UnityEngine;
using System.Collections;
using System;

public class placard : FrontView
{

    static private placard inst;
    [Tooltip("視窗大小")]
    public GameObject Web_Size;

    void Awake()
    {
        inst = this;
    }

    private System.Action CloseEvent;
    private string WebUrl = string.Empty;

    public static void OpenByResources(string url, System.Action closeEvent = null)
    {
        if (!BackendButtons.GetOption(BackendButtons.ButtonEnum.EnableWeb))
        {
            if (closeEvent != null)
                closeEvent();
            return;
        }
        if (inst == null)
        {
            GetFrontView<placard>((webWin) =>
            {
                webWin.OpenByScene(url, closeEvent);
            });
        }
        else
        {
            inst.OpenByScene(url, closeEvent);
        }
    }

    public void OpenByScene(string url, System.Action closeEvent = null)
    {
        WebUrl = url;
        CloseEvent = closeEvent;

        Open();

        StartCoroutine(SetupWebPage());
    }

    IEnumerator SetupWebPage()
    {        
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        TeldatiaModuleManager.etceteraModule.ShowWebPage(WebUrl, Web_Size, () => { }, ViewManager.Inst.UI_Camera.GetComponent<Camera>());
    }

    /// <summary>
    /// CloseEvent is cleared before it runs so a second close does not call it again.
    /// </summary>
    public override void OnClose()
    {
        TeldatiaModuleManager.etceteraModule.CloseWebPage();

        // The callback runs only after base.OnClose has finished.
        System.Action callback = CloseEvent;
        CloseEvent = null;
        base.OnClose();
        if (callback != null)
        {
            callback();
        }
    }

    public static bool IsOpen()
    {
        if (inst == null)
            return false;

        // An instance that exists but is inactive in the hierarchy counts as closed.
        return inst.gameObject.activeInHierarchy;
    }

    public static void Close()
    {
        if (inst == null)
            return;

        inst.OnClose();
    }

    public override void OnDestroy()
    {
        // The page is closed here too, for a window destroyed without going through OnClose.
        TeldatiaModuleManager.etceteraModule.CloseWebPage();

        base.OnDestroy();
        inst = null;
    }

}

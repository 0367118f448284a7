/*
 * A lazily created, single message window for the logo scene. On first use, Open loads the prefab
 * named after this class from Resources and adds it under the first UIRoot. Every Open call then
 * refills the title, message, confirm label and callback, so a second Open replaces a pending
 * callback. Confirm clears the stored callback before closing and running it, so an action that
 * reopens the window can set a new callback without it being wiped.
 */
using UnityEngine;

public class LogoMessageWindow_Basic : MonoBehaviour
{

    private static LogoMessageWindow_Basic Inst = null;

    [SerializeField]
    private UILabel titleLabel = null;
    [SerializeField]
    private UILabel messageLabel = null;
    [SerializeField]
    private GameObject confirmButton = null;
    [SerializeField]
    private GameObject closeButton = null;

    private System.Action confirmEndFunc;

    private System.Action cancelEndFunc;

    public static bool activeSelf { get { return Inst.gameObject.activeSelf; } }

    // Methods:
    void Start()
    {
    }

    void OnDestroy()
    {
        Inst = null;
    }

    public static void Open(string title, string message, bool showClose = true, System.Action confirmAction = null, string confirmButtonName = "")
    {
        if (Inst == null)
        {
            var prefab = Resources.Load<GameObject>(typeof(LogoMessageWindow_Basic).Name);
			var windowObject = NGUITools.AddChild(UIRoot.list[0].gameObject, prefab);
			Inst = windowObject.GetComponent<LogoMessageWindow_Basic>();
            TeldatiaUILabel.InitTeldatiaUILabel(windowObject);
        }

        // An empty button name falls back to the localized confirm text.
        if (confirmButtonName == string.Empty)
            confirmButtonName = TeldatiaLocalization.Get("BUTTON_CONFIRM_TEXT");

        Inst.gameObject.SetActive(true);
        Inst.titleLabel.text = title;
        Inst.messageLabel.text = message;
        Inst.confirmEndFunc = confirmAction;

        var label = Inst.confirmButton.GetComponentInChildren<UILabel>();
        label.text = confirmButtonName;

        // Other callers leave showClose at its default, but the LogoAlertWindow helpers all hide
        // the close button.
        Inst.closeButton.SetActive(showClose);
    }

    public static void Close()
    {
        Inst.gameObject.SetActive(false);
    }

    public void OnClick_Close()
    {
        Close();
    }

    public void OnClick_Confirm()
    {
        var func = confirmEndFunc;
        confirmEndFunc = null;
        Close();

        if (func != null)
            func();
    }
    
    public void OnClick_Cancel()
    {
        if (cancelEndFunc != null)
            cancelEndFunc();

        cancelEndFunc = null;
        Close();
    }

    /// <summary>
    /// Unlike activeSelf, this returns false instead of touching a window that was never created.
    /// </summary>
    public static bool IsShowing()
    {
        if (Inst == null)
            return false;

        return Inst.isActiveAndEnabled;
    }
}

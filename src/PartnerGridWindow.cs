using UnityEngine;

using Packet;

/// <summary>
/// Singleton Window.
/// </summary>
public class PartnerGridWindow : FrontView
{
    /// <summary>
    /// The s instance.
    /// </summary>
    private static PartnerGridWindow inst;

    #region unity 
    [SerializeField]
    UIButton CloseWindowButton;
    [SerializeField]
    Transform topLeft, bottomRight;
    #endregion

    #region public method

    /// <summary>
    /// Awake this instance.
    /// </summary>
    void Awake()
    {
        inst = this;
    }

    /// <summary>
    /// Opens the by resources.
    /// </summary>
    /// <param name="_partner">Partner data.</param>
    public static void OpenByResources(Packet.Partner _partner, Camera _sourceCamera, Transform parent = null)
    {
        if (inst == null)
        {
            GetFrontView<PartnerGridWindow>(delegate(PartnerGridWindow partnerGridWin)
            {
                partnerGridWin.OpenByScene(_partner, _sourceCamera, parent);
            });
        }
        else
        {
            inst.OpenByScene(_partner, _sourceCamera, parent);
        }
    }

    /// <summary>
    /// Opens the by scene.
    /// </summary>
    /// <param name="_partner">Partner data.</param>
    public void OpenByScene(Packet.Partner _partner, Camera _sourceCamera, Transform parent = null)
    {
        // Only partners the player owns can open; the window stays closed for any other id.
        if (TeldatiaModuleManager.FindModule<DataModule>().partnerService.GetMyPartnerByID(_partner.id) == null)
        {
            Debug.Log("找不到角色資料 : " + _partner.id);
            return;
        }

        // The handler is added on every open; EventDelegate.Add is expected to skip a delegate
        // already in the list, so repeated opens should not stack close calls.
        EventDelegate.Add(CloseWindowButton.onClick, OnClickCloseWindow);

        // A null second argument leaves the position to Open, unlike MessageWindow which passes
        // Vector3.zero.
        Open(parent, null);
    }


    #endregion

    #region private method
    #endregion

    #region event handler

    /// <summary>
    /// Raises the click close window event.
    /// </summary>
    private void OnClickCloseWindow()
    {
        base.OnClose();
    }

    #endregion

    #region override method
    /// <summary>
    /// Raises the destroy event.
    /// </summary>
    public override void OnDestroy()
    {
        base.OnDestroy();
        // Clears the shared instance so the next open loads a new window.
        inst = null;
    }
    #endregion

    #region static method
    #endregion
}

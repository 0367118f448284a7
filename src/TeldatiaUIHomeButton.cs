using UnityEngine;

/// <summary>
/// Makes the button it is added to return to the homepage when clicked.
/// </summary>
public class TeldatiaUIHomeButton : MonoBehaviour
{
    void OnClick()
    {
        TeldatiaModuleManager.guiModule.ChangeViewToHomepage();
    }
}

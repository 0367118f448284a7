using UnityEngine;

/// <summary>
/// UI Flow Button.
/// </summary>
public class UIFlowButton : UIFlowTexture
{
    /* Field */
    public Texture normalTexture;
    public Texture pressedTexture;

    /* Private Function */
    //----- ----- -----
    void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            // 受壓狀態
            GetComponent<UITexture>().mainTexture = pressedTexture;
            // Flow stops while held and resumes on release; a UITexture must be on the same
            // object.
            SetFlow(false);

        } // end if
        else
        {
            // 一般狀態
            GetComponent<UITexture>().mainTexture = normalTexture;
            SetFlow(true);

        } // end else

    } // end Function

} // end Class

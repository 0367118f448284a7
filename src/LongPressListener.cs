using UnityEngine;

/// <summary>
/// Tells a click from a long press on an NGUI widget. A press held for pressTime seconds calls
/// onLongPress(go, true), and its release onLongPress(go, false); a shorter press calls onClick.
/// </summary>
public class LongPressListener : MonoBehaviour
{
    public delegate void OnLongPress(GameObject pressObj, bool isPress);

    public OnLongPress onLongPress;

    public UIEventListener.VoidDelegate onClick;

    [Tooltip("長按秒數")]
    public float pressTime = 0.5f;

    private bool isPressing;
    private bool isLongPressed;
    private bool lastPressWasLong;
    private float pressStartTime;

    void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            isPressing = true;
            isLongPressed = false;
            lastPressWasLong = false;
            pressStartTime = Time.realtimeSinceStartup;
            return;
        }

        isPressing = false;
        if (isLongPressed)
        {
            isLongPressed = false;
            lastPressWasLong = true;
            if (onLongPress != null)
            {
                onLongPress(gameObject, false);
            }
        }
    }

    void OnClick()
    {
        // NGUI sends OnClick after the release; the release of a long press is not a click.
        if (lastPressWasLong)
        {
            return;
        }
        if (onClick != null)
        {
            onClick(gameObject);
        }
    }

    void Update()
    {
        if (!isPressing || isLongPressed)
        {
            return;
        }
        if (Time.realtimeSinceStartup - pressStartTime >= pressTime)
        {
            isLongPressed = true;
            if (onLongPress != null)
            {
                onLongPress(gameObject, true);
            }
        }
    }

    void OnDisable()
    {
        isPressing = false;
        isLongPressed = false;
    }
}

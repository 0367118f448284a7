using UnityEngine;

/// <summary>
/// The "tap here" mark of a tutorial step. Tapping it passes the tap to its TutorialStep (which
/// may still wait for the mark's delay), and the step then sends the tap on to the real button it
/// covers (target) with SendClickMessage.
/// </summary>
public class TutorialTip : MonoBehaviour
{
    [Tooltip("被提示的目標物件，會收到 OnClick")]
    public GameObject target;
    [Tooltip("提示出現後，多久才能點擊")]
    public float clickDelaySeconds = 0.3f;

    private float activeTime;

    /// <summary>
    /// False until clickDelaySeconds after the mark appeared, so a tap meant for the screen
    /// before does not skip the step.
    /// </summary>
    public bool CanClick
    {
        get { return Time.realtimeSinceStartup - activeTime >= clickDelaySeconds; }
    }

    void OnEnable()
    {
        activeTime = Time.realtimeSinceStartup;
    }

    void OnClick()
    {
        TutorialStep step = GetComponentInParent<TutorialStep>();
        if (step != null)
        {
            step.OnClick(this);
        }
        else
        {
            SendClickMessage();
        }
    }

    /// <summary>
    /// Sends the tap to the target as NGUI would.
    /// </summary>
    public void SendClickMessage()
    {
        if (target != null)
        {
            target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        }
    }
}

using UnityEngine;

/// <summary>
/// Scrolls the UV rect of the UITexture on the same object at a constant speed, so a tiled
/// texture appears to flow. SetFlow pauses and resumes the movement.
/// </summary>
[RequireComponent(typeof(UITexture))]
public class UIFlowTexture : MonoBehaviour
{
    [Tooltip("每秒的UV位移")]
    public Vector2 flowSpeed = new Vector2(0.1f, 0f);

    private bool isFlowing = true;
    private UITexture flowTexture;

    public void SetFlow(bool flow)
    {
        isFlowing = flow;
    }

    void Update()
    {
        if (!isFlowing)
        {
            return;
        }
        if (flowTexture == null)
        {
            flowTexture = GetComponent<UITexture>();
            if (flowTexture == null)
            {
                return;
            }
        }

        Rect rect = flowTexture.uvRect;
        rect.x = Mathf.Repeat(rect.x + flowSpeed.x * Time.deltaTime, 1f);
        rect.y = Mathf.Repeat(rect.y + flowSpeed.y * Time.deltaTime, 1f);
        flowTexture.uvRect = rect;
    }
}

/*
 * Sets the render queue of this object's material once at start. A non-Default type replaces the
 * current queue before value is added, so Transparent with value 10 gives 3010, while Default
 * keeps the material's own queue plus value.
 */
using UnityEngine;

public class ModifyRenderQueue : MonoBehaviour
{
    public enum RenderQueueType
    {
        Default = 0,
        Background = 1000,
        Geometry = 2000,
        AlphaTest = 2450,
        Transparent = 3000,
        Overlay = 4000,
    }

    public RenderQueueType type = RenderQueueType.Default;
    public int value = 0;

    // Use this for initialization
    void Start()
    {
        Renderer m_renderer = GetComponent<Renderer>();

        int queue = m_renderer.material.renderQueue;
        if(type != RenderQueueType.Default)
        {
            queue = (int)type;
        }
        queue += value;

        m_renderer.material.renderQueue = queue;
    }
}

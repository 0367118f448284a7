using UnityEngine;

/// <summary>
/// Lays its active children out in one column from the top down, each below the bounds of the one
/// before plus padding, in the order of their names.
/// </summary>
public class UITableVertical : MonoBehaviour
{
    [Tooltip("間距")]
    public float padding = 0f;

    public void Reposition()
    {
        System.Collections.Generic.List<Transform> children = new System.Collections.Generic.List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if (child.gameObject.activeSelf)
            {
                children.Add(child);
            }
        }
        children.Sort((a, b) => string.CompareOrdinal(a.name, b.name));

        float y = 0f;
        foreach (Transform child in children)
        {
            Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(child);
            Vector3 position = child.localPosition;
            position.y = y - bounds.max.y;
            child.localPosition = position;
            y -= bounds.size.y + padding;
        }
    }
}

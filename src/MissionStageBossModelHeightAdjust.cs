/*
 * Holds a height offset that is set on the component in the Inspector.
 */
using UnityEngine;

public class MissionStageBossModelHeightAdjust : MonoBehaviour
{
    [Tooltip("高度調整值")]
    public float heightAdjust;
}
